/*
 * Represents one box of a yes/no flow layout built from a DataRow: its position and size, the ids
 * of its yes and no targets, and the direction each exit leaves in. The caller must resolve those
 * ids and assign YesElement and NoElement. The Start coordinates need only this element's own
 * geometry and exit direction. The Stop coordinates read the linked element and return -1 while it
 * is null. Together the Start and Stop properties give both ends of each connector line.
 */
using System;
using System.Linq;
using System.Data;

namespace FDVLib
{
    public class cDecisionElement
    {
        private string s_id;
        private string s_tekst;
        private string s_type;
        private string s_verdikode;
        private string s_jaid;
        private string s_neiid;
        private string s_jautgang;
        private string s_neiutgang;
        private string s_oversikt;
        /// <summary>
        /// Starts as an empty string rather than null, so CurrentAnswer reads "" until something
        /// sets it; nothing else in this class reads or writes it.
        /// </summary>
        private string s_currentvalue = "";
        private string s_startboks;
        private string s_farge;
        private string s_farge1;
        private string s_farge2;
        private string s_fargebetingelse;
        private string s_viderebetingelse;
        private string s_videreboxidsjekk;
        private string s_hjelpetekst;
        private string s_klikkhendelse;
        private string s_sqltekst;
        private int i_hoyde;
        private int i_bredde;
        private int i_x_koordinat;
        private int i_y_koordinat;
        /// <summary>
        /// Linked boxes reached by the yes and no exits. The constructor does not set them, so they
        /// stay null until assigned through YesElement and NoElement, and the Stop coordinate
        /// properties depend on them.
        /// </summary>
        private cDecisionElement s_yeselement;
        private cDecisionElement s_noelement;
        /// <summary>
        /// Backs IsEditable; it is not read from the row, so it is false until set.
        /// </summary>
        private bool b_enabled;

        public bool IsEditable
        {
            get { return b_enabled; }
            set { b_enabled = value; }
        }
        public string Startboks
        {
            get { return s_startboks; }
        }
        public string Farge
        {
            get { return s_farge; }
        }
        public string Farge1
        {
            get { return s_farge1; }
        }
        public string Farge2
        {
            get { return s_farge2; }
        }
        public string FargeBetingelse
        {
            get { return s_fargebetingelse; }
        }
        public string VidereBetingelse
        {
            get { return s_viderebetingelse; }
        }
        public string VidereBoxidSjekk
        {
            get { return s_videreboxidsjekk; }
        }
        public string HjelpeTekst
        {
            get { return s_hjelpetekst; }
        }
        public string SQLTekst
        {
            get { return s_sqltekst; }
        }
        public string KlikkHendelse
        {
            get { return s_klikkhendelse; }
        }

        public string CurrentAnswer
        {
            get { return s_currentvalue; }
            set { s_currentvalue = value; }
        }

        public string ID
        {
            get { return s_id; }
            set { s_id = value; }
        }
        public string Text
        {
            get { return s_tekst; }
            set { s_tekst = value; }
        }

        public string Type
        {
            get { return s_type; }
            set { s_type = value; }
        }

        public string ValueCode
        {
            get { return s_verdikode; }
            set { s_verdikode = value; }
        }

        public string YesID
        {
            get { return s_jaid; }
            set { s_jaid = value; }
        }

        public string NoID
        {
            get { return s_neiid; }
            set { s_neiid = value; }
        }

        public string YesExitDirection
        {
            get { return s_jautgang; }
            set { s_jautgang = value; }
        }

        public string NoExitDirection
        {
            get { return s_neiutgang; }
            set { s_neiutgang = value; }
        }

        public string Overview
        {
            get { return s_oversikt; }
            set { s_oversikt = value; }
        }

        public int Height
        {
            get { return i_hoyde; }
            set { i_hoyde = value; }
        }

        public int Width
        {
            get { return i_bredde; }
            set { i_bredde = value; }
        }

        public int XCoordinate
        {
            get { return i_x_koordinat; }
            set { i_x_koordinat = value; }
        }

        public int YCoordinate
        {
            get { return i_y_koordinat; }
            set { i_y_koordinat = value; }
        }

        public int MidpointWidth
        {
            // Half the width is added as a double before flooring, so x=10 and width=25 give
            // floor(22.5) = 22.
            get { return (int)Math.Floor(i_x_koordinat + i_bredde / 2.0); }

        }
        public int MidpointHeight
        {
            // Same rule vertically: y=40 and height=31 give floor(55.5) = 55.
            get { return (int)Math.Floor(i_y_koordinat + i_hoyde / 2.0); }

        }
        /// <summary>
        /// Only an exact upper-case "V" or "H" matches, since the comparison is ordinal; lower
        /// case, empty or any other value leaves -1. With y=40 and height=31, "V" gives the bottom
        /// edge 71 and "H" gives the floored centre 40+15 = 55.
        /// </summary>
        public int NoStartYCoordinate
        {
            get
            {
                //NoExitDirection is either V or H. If V (Vertical) then start from bottom of element
                //if H (Horisontal) start from center of the element
                int i_ycoord = -1;
                if (this.s_neiutgang == "V")
                    i_ycoord = YCoordinate + this.Height;
                else if (this.s_neiutgang == "H")
                    i_ycoord = YCoordinate + (int)Math.Floor(Convert.ToDouble(i_hoyde) / 2.0);
                return i_ycoord;
            }
        }

        /// <summary>
        /// With x=10 and width=25, "V" gives the floored centre 10+12 = 22 and "H" gives the right
        /// edge 35; any other direction gives -1.
        /// </summary>
        public int NoStartXCoordinate
        {
            get
            {
                //NoExitDirection is either V or H. If V (Vertical) then start from center of element
                //if H (Horisontal) start from right of the element
                int i_xcoord = -1;
                if (this.s_neiutgang == "V")
                    i_xcoord = XCoordinate + (int)Math.Floor(Convert.ToDouble(this.i_bredde) / 2.0);
                else if (this.s_neiutgang == "H")
                    i_xcoord = XCoordinate + this.Width;
                return i_xcoord;
            }
        }

        /// <summary>
        /// Mirrors NoStartYCoordinate but tests the yes exit direction, so the two exits of one box
        /// can leave from different sides.
        /// </summary>
        public int YesStartYCoordinate
        {
            get
            {
                //YesExitDirection is either V or H. If V (Vertical) then start from bottom of element
                //if H (Horisontal) start from center of the element
                int i_ycoord = -1;
                if (s_jautgang == "V")
                    i_ycoord = YCoordinate + Height;
                else if (s_jautgang == "H")
                    i_ycoord = YCoordinate + (int)Math.Floor(Convert.ToDouble(i_hoyde) / 2.0);
                return i_ycoord;
            }
        }

        /// <summary>
        /// Mirrors NoStartXCoordinate for the yes exit: the same x=10 and width=25 yield 22 for "V"
        /// and 35 for "H".
        /// </summary>
        public int YesStartXCoordinate
        {
            get
            {
                //YesExitDirection is either V or H. If V (Vertical) then start from center of element
                //if H (Horisontal) start from right of the element
                int i_xcoord = -1;
                if (s_jautgang == "V")
                    i_xcoord = XCoordinate + (int)Math.Floor(Convert.ToDouble(i_bredde) / 2.0);
                else if (this.s_jautgang == "H")
                    i_xcoord = XCoordinate + this.Width;
                return i_xcoord;
            }
        }


        /// <summary>
        /// The end point lies on the no target's box, but the direction tested is this element's
        /// own NoExitDirection. A "KONK" target always gives its vertical centre, whatever the
        /// direction. Otherwise "H" gives the centre and "V" gives the top edge, so a target at
        /// y=100 with height 20 gives 110 or 100. A null target, or an unmatched direction, yields
        /// -1.
        /// </summary>
        public int NoStopYCoordinate
        {
            get
            {
                //If the connected element is of type KONK then use height and y coord 
                // else use
                //if v vertical (v)
                //else Horisontal (h)
                int i_xcoord = -1;
                if (this.NoElement != null && this.NoElement.Type == "KONK")
                    i_xcoord = NoElement.YCoordinate + (int)Math.Floor(Convert.ToDouble(NoElement.i_hoyde) / 2.0);
                else if (this.NoElement != null)
                {
                    if (NoExitDirection == "H")
                        i_xcoord = NoElement.YCoordinate + (int)Math.Floor(Convert.ToDouble(NoElement.i_hoyde) / 2.0);
                    else if (NoExitDirection == "V")
                        i_xcoord = NoElement.YCoordinate;
                }
                return i_xcoord;
            }
        }


        /// <summary>
        /// Same choice as NoStopYCoordinate, applied to the yes target and YesExitDirection; the
        /// local is named for x but holds a y value.
        /// </summary>
        public int YesStopYCoordinate
        {
            get
            {
                //If the connected element is of type KONK then use height and y coord 
                // else use
                //if v vertical
                //else Horisontal
                int i_xcoord = -1;
                if (this.YesElement != null && this.YesElement.Type == "KONK")
                    i_xcoord = YesElement.YCoordinate + (int)Math.Floor(Convert.ToDouble(YesElement.i_hoyde) / 2.0);
                else if (this.YesElement != null)
                {
                    if (YesExitDirection == "H")
                        i_xcoord = YesElement.YCoordinate + (int)Math.Floor(Convert.ToDouble(YesElement.i_hoyde) / 2.0);
                    else if (YesExitDirection == "V")
                        i_xcoord = YesElement.YCoordinate;
                }
                return i_xcoord;
            }
        }

        /// <summary>
        /// A "KONK" target or an "H" exit ends on the target's left edge, and a "V" exit ends on
        /// its floored horizontal centre: a target at x=50 with width 41 gives 50 or 70. A null
        /// target, or a non-"KONK" target with an unmatched direction, yields -1.
        /// </summary>
        public int YesStopXCoordinate
        {
            get
            {
                //If the connected element is of type KONK then use width and x coord 
                // else use
                //if v vertical
                //else Horisontal
                int i_ycoord = -1;
                if (this.YesElement != null && this.YesElement.Type == "KONK")
                    i_ycoord = YesElement.XCoordinate;
                else if (this.YesElement != null)
                {
                    if (YesExitDirection == "H")
                        i_ycoord = YesElement.XCoordinate;
                    else if (YesExitDirection == "V")
                        i_ycoord = YesElement.XCoordinate + (int)Math.Floor(Convert.ToDouble(YesElement.i_bredde) / 2.0);
                }
                return i_ycoord;
            }
        }

        /// <summary>
        /// Same rule as YesStopXCoordinate, applied to the no target and NoExitDirection.
        /// </summary>
        public int NoStopXCoordinate
        {
            get
            {
                //If the connected element is of type KONK then use width and x coord 
                // else use
                //if v vertical
                //else Horisontal
                int i_ycoord = -1;
                if (this.NoElement != null && this.NoElement.Type == "KONK")
                    i_ycoord = NoElement.XCoordinate;
                else if (this.NoElement != null)
                {
                    if (NoExitDirection == "H")
                        i_ycoord = NoElement.XCoordinate;
                    else if (NoExitDirection == "V")
                        i_ycoord = NoElement.XCoordinate + (int)Math.Floor(Convert.ToDouble(NoElement.i_bredde) / 2.0);
                }
                return i_ycoord;
            }
        }

        public cDecisionElement YesElement
        {
            get { return s_yeselement; }
            set { s_yeselement = value; }
        }

        public cDecisionElement NoElement
        {
            get { return s_noelement; }
            set { s_noelement = value; }
        }

        /// <summary>
        /// Fills the fields from one row, in order, with the numeric columns last. When reading any
        /// required column throws, the fill stops at that point. Fields already assigned keep their
        /// values, later ones stay null or 0, and the catch drops the exception, so construction
        /// completes anyway. Columns holding DBNull become empty strings through ToString.
        /// </summary>
        public cDecisionElement(DataRow dr)
        {

            try
            {
                s_id = dr["id"].ToString();
                // The text column name is built from cStartData.LangSuffix, so the row must carry
                // a text column for the current suffix. If that column is absent, id is set but
                // every field after it stays unset.
                s_tekst = dr["tekst_" + cStartData.LangSuffix].ToString();
                s_type = dr["obj_type"].ToString();
                s_verdikode = dr["obj_verdikode"].ToString();
                s_jaid = dr["ja_id"].ToString();
                s_neiid = dr["nei_id"].ToString();
                s_jautgang = dr["ja_utgang"].ToString();
                s_neiutgang = dr["nei_utgang"].ToString();
                s_oversikt = dr["oversikt"].ToString();
                s_startboks = dr["startboks"].ToString();
                // A single farge column wins outright. Only when it is absent are farge1 to farge3
                // read, shifted one place: farge1 feeds Farge, farge2 feeds Farge1 and farge3
                // feeds Farge2. With neither column present, all three stay null.
                if (dr.Table.Columns.Contains("farge")) s_farge = dr["farge"].ToString();
                else if (dr.Table.Columns.Contains("farge1")) 
                {
                    s_farge = dr["farge1"].ToString();
                    s_farge1 = dr["farge2"].ToString();
                    s_farge2 = dr["farge3"].ToString();
                }
                // These columns are optional. An absent column leaves its property null, whereas a
                // present column holding DBNull gives an empty string.
                if (dr.Table.Columns.Contains("fargebetingelse")) s_fargebetingelse = dr["fargebetingelse"].ToString();
                if (dr.Table.Columns.Contains("viderebetingelse")) s_viderebetingelse = dr["viderebetingelse"].ToString();
                if (dr.Table.Columns.Contains("videreboxidsjekk")) s_videreboxidsjekk = dr["videreboxidsjekk"].ToString();
                if (dr.Table.Columns.Contains("klikkhendelse")) s_klikkhendelse = dr["klikkhendelse"].ToString();
                if (dr.Table.Columns.Contains("sqltekst")) s_sqltekst = dr["sqltekst"].ToString();
                if (dr.Table.Columns.Contains("hjelpetekst")) s_hjelpetekst = dr["hjelpetekst"].ToString();
                // Convert.ToInt32 throws on DBNull or non-numeric text. That ends the fill here,
                // leaving the size and any later coordinates at 0.
                i_hoyde = Convert.ToInt32(dr["hoyde"]);
                i_bredde = Convert.ToInt32(dr["bredde"]);
                i_x_koordinat = Convert.ToInt32(dr["koord_x"]);
                i_y_koordinat = Convert.ToInt32(dr["koord_y"]);
            }
            catch
            {
            }

        }

    }
}
