/*
 * Builds one positioned box of a decision diagram from a DataRow and computes where its two
 * outgoing connector lines start and end. The constructor copies text, type, link ids and geometry
 * from the row. YesElement and NoElement must be assigned from outside afterwards, because the
 * Stop coordinate properties read the target box's position and size. Start coordinates depend
 * only on this box and its exit direction strings, while Stop coordinates also depend on the
 * linked box. Coordinate properties fall back to -1 when no case matches, for example an
 * unrecognised direction string or a null target.
 */
namespace JTLib
{
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;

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
        /// <summary>
        /// Starts as an empty string rather than null, so CurrentAnswer reads as empty before any
        /// answer is stored.
        /// </summary>
        private string s_currentvalue = "";
        private int i_hoyde;
        private int i_bredde;
        private int i_x_koordinat;
        private int i_y_koordinat;
        /// <summary>
        /// Link targets for the two branches. The constructor leaves them null, and every Stop
        /// coordinate property returns -1 while its target is null.
        /// </summary>
        private cDecisionElement s_yeselement;
        private cDecisionElement s_noelement;
        private bool b_enabled = false;

        public bool IsEditable
        {
            get => this.b_enabled;
            set => this.b_enabled = value;
        }

        public string Startboks => this.s_startboks;

        public string Farge => this.s_farge;

        public string Farge1 => this.s_farge1;

        public string Farge2 => this.s_farge2;

        public string FargeBetingelse => this.s_fargebetingelse;

        public string VidereBetingelse => this.s_viderebetingelse;

        public string VidereBoxidSjekk => this.s_videreboxidsjekk;

        public string HjelpeTekst => this.s_hjelpetekst;

        public string SQLTekst => this.s_sqltekst;

        public string KlikkHendelse => this.s_klikkhendelse;

        public string CurrentAnswer
        {
            get => this.s_currentvalue;
            set => this.s_currentvalue = value;
        }

        public string ID
        {
            get => this.s_id;
            set => this.s_id = value;
        }

        public string Text
        {
            get => this.s_tekst;
            set => this.s_tekst = value;
        }

        public string Type
        {
            get => this.s_type;
            set => this.s_type = value;
        }

        public string ValueCode
        {
            get => this.s_verdikode;
            set => this.s_verdikode = value;
        }

        public string YesID
        {
            get => this.s_jaid;
            set => this.s_jaid = value;
        }

        public string NoID
        {
            get => this.s_neiid;
            set => this.s_neiid = value;
        }

        public string YesExitDirection
        {
            get => this.s_jautgang;
            set => this.s_jautgang = value;
        }

        public string NoExitDirection
        {
            get => this.s_neiutgang;
            set => this.s_neiutgang = value;
        }

        public string Overview
        {
            get => this.s_oversikt;
            set => this.s_oversikt = value;
        }

        public int Height
        {
            get => this.i_hoyde;
            set => this.i_hoyde = value;
        }

        public int Width
        {
            get => this.i_bredde;
            set => this.i_bredde = value;
        }

        public int XCoordinate
        {
            get => this.i_x_koordinat;
            set => this.i_x_koordinat = value;
        }

        public int YCoordinate
        {
            get => this.i_y_koordinat;
            set => this.i_y_koordinat = value;
        }

        /// <summary>
        /// Centre of the box, rounded down: X 10 and width 25 give floor(10 + 12.5) = 22.
        /// </summary>
        public int MidpointWidth => (int)Math.Floor(this.i_x_koordinat + (this.i_bredde / 2.0));

        /// <summary>
        /// Same rounding on the vertical axis: Y 7 and height 5 give floor(7 + 2.5) = 9.
        /// </summary>
        public int MidpointHeight => (int)Math.Floor(this.i_y_koordinat + (this.i_hoyde / 2.0));

        /// <summary>
        /// Start point of the no branch line, taken from this box alone. "V" gives the middle of
        /// the edge at Y + height, and "H" gives the middle of the edge at X + width. With X 100, Y
        /// 50, width 40 and height 20, "V" gives (120, 70) and "H" gives (140, 60). Any other
        /// NoExitDirection gives -1.
        /// </summary>
        public int NoStartYCoordinate
        {
            get
            {
                int coordinate = -1;
                // The string comparison is ordinal and case sensitive, so "v" or " V" falls
                // through to -1.
                if (this.s_neiutgang == "V")
                {
                    return (this.i_y_koordinat + this.i_hoyde);
                }
                if (this.s_neiutgang == "H")
                {
                    coordinate = this.i_y_koordinat + ((int)Math.Floor(this.i_hoyde / 2.0));
                }
                return coordinate;
            }
        }

        /// <summary>
        /// X half of the no branch start point. "V" halves the width, while "H" uses the full
        /// width, matching NoStartYCoordinate.
        /// </summary>
        public int NoStartXCoordinate
        {
            get
            {
                int coordinate = -1;
                if (this.s_neiutgang == "V")
                {
                    return (this.i_x_koordinat + ((int)Math.Floor(this.i_bredde / 2.0)));
                }
                if (this.s_neiutgang == "H")
                {
                    coordinate = this.i_x_koordinat + this.i_bredde;
                }
                return coordinate;
            }
        }

        /// <summary>
        /// Same computation as the no branch start point, driven by YesExitDirection instead of
        /// NoExitDirection.
        /// </summary>
        public int YesStartYCoordinate
        {
            get
            {
                int coordinate = -1;
                if (this.s_jautgang == "V")
                {
                    return (this.i_y_koordinat + this.i_hoyde);
                }
                if (this.s_jautgang == "H")
                {
                    coordinate = this.i_y_koordinat + ((int)Math.Floor(this.i_hoyde / 2.0));
                }
                return coordinate;
            }
        }

        /// <summary>
        /// X half of the yes branch start point, with the same rules as NoStartXCoordinate.
        /// </summary>
        public int YesStartXCoordinate
        {
            get
            {
                int coordinate = -1;
                if (this.s_jautgang == "V")
                {
                    return (this.i_x_koordinat + ((int)Math.Floor(this.i_bredde / 2.0)));
                }
                if (this.s_jautgang == "H")
                {
                    coordinate = this.i_x_koordinat + this.i_bredde;
                }
                return coordinate;
            }
        }

        /// <summary>
        /// End point of the no branch line on NoElement. A target whose Type is "KONK" takes
        /// priority and yields its vertical midpoint whatever NoExitDirection holds. Otherwise "H"
        /// yields the same midpoint and "V" yields the target's own Y. Example: target Y 200 and
        /// height 30 give 215 for "KONK" or "H", and 200 for "V".
        /// </summary>
        public int NoStopYCoordinate
        {
            get
            {
                int coordinate = -1;
                if ((this.NoElement != null) && (this.NoElement.Type == "KONK"))
                {
                    return (this.NoElement.YCoordinate + ((int)Math.Floor(this.NoElement.i_hoyde / 2.0)));
                }
                if (this.NoElement != null)
                {
                    if (this.s_neiutgang == "H")
                    {
                        return (this.NoElement.YCoordinate + ((int)Math.Floor(Convert.ToDouble(this.NoElement.i_hoyde) / 2.0)));
                    }
                    if (this.s_neiutgang == "V")
                    {
                        coordinate = this.NoElement.YCoordinate;
                    }
                }
                return coordinate;
            }
        }

        /// <summary>
        /// Same rules as NoStopYCoordinate, applied to YesElement and YesExitDirection.
        /// </summary>
        public int YesStopYCoordinate
        {
            get
            {
                int coordinate = -1;
                if ((this.YesElement != null) && (this.YesElement.Type == "KONK"))
                {
                    return (this.YesElement.YCoordinate + ((int)Math.Floor(this.YesElement.i_hoyde / 2.0)));
                }
                if (this.YesElement != null)
                {
                    if (this.s_jautgang == "H")
                    {
                        return (this.YesElement.YCoordinate + ((int)Math.Floor(this.YesElement.i_hoyde / 2.0)));
                    }
                    if (this.s_jautgang == "V")
                    {
                        coordinate = this.YesElement.YCoordinate;
                    }
                }
                return coordinate;
            }
        }

        /// <summary>
        /// X end point on YesElement. A "KONK" target or an "H" exit ends at the target's X. A "V"
        /// exit ends at the target's X plus half its width rounded down, so X 300 and width 50 give
        /// 325. Paired with YesStopYCoordinate, a "V" exit ends at the middle of the target's edge
        /// at its Y.
        /// </summary>
        public int YesStopXCoordinate
        {
            get
            {
                int coordinate = -1;
                if ((this.YesElement != null) && (this.YesElement.Type == "KONK"))
                {
                    return this.YesElement.XCoordinate;
                }
                if (this.YesElement != null)
                {
                    if (this.s_jautgang == "H")
                    {
                        return this.YesElement.XCoordinate;
                    }
                    if (this.s_jautgang == "V")
                    {
                        coordinate = this.YesElement.XCoordinate + ((int)Math.Floor(Convert.ToDouble(this.YesElement.i_bredde) / 2.0));
                    }
                }
                return coordinate;
            }
        }

        /// <summary>
        /// Same rules as YesStopXCoordinate, applied to NoElement and NoExitDirection.
        /// </summary>
        public int NoStopXCoordinate
        {
            get
            {
                int coordinate = -1;
                if ((this.NoElement != null) && (this.NoElement.Type == "KONK"))
                {
                    return this.NoElement.XCoordinate;
                }
                if (this.NoElement != null)
                {
                    if (this.s_neiutgang == "H")
                    {
                        return this.NoElement.XCoordinate;
                    }
                    if (this.s_neiutgang == "V")
                    {
                        coordinate = this.NoElement.XCoordinate + ((int)Math.Floor(Convert.ToDouble(this.NoElement.i_bredde) / 2.0));
                    }
                }
                return coordinate;
            }
        }

        public cDecisionElement YesElement
        {
            get => this.s_yeselement;
            set => this.s_yeselement = value;
        }

        public cDecisionElement NoElement
        {
            get => this.s_noelement;
            set => this.s_noelement = value;
        }

        /// <summary>
        /// Reads required columns unconditionally and optional ones only when the table has them.
        /// Any exception, such as a missing required column or a DBNull in a numeric column, is
        /// caught here. The fields not yet assigned at that point keep their defaults: null strings
        /// and zero sizes.
        /// </summary>
        public cDecisionElement(DataRow dr)
        {
            try
            {
                // DBNull.ToString() returns an empty string, so null database values become ""
                // rather than null.
                this.s_id = dr["id"].ToString();
                // The column name is built from cStartData.LangSuffix. If the table has no
                // matching tekst_ column, reading stops here with only ID filled.
                this.s_tekst = dr["tekst_" + cStartData.LangSuffix].ToString();
                this.s_type = dr["obj_type"].ToString();
                this.s_verdikode = dr["obj_verdikode"].ToString();
                this.s_jaid = dr["ja_id"].ToString();
                this.s_neiid = dr["nei_id"].ToString();
                this.s_jautgang = dr["ja_utgang"].ToString();
                this.s_neiutgang = dr["nei_utgang"].ToString();
                this.s_oversikt = dr["oversikt"].ToString();
                this.s_startboks = dr["startboks"].ToString();
                // Two colour layouts are accepted. A single "farge" column fills only Farge,
                // leaving Farge1 and Farge2 null. Otherwise "farge1", "farge2" and "farge3" fill
                // Farge, Farge1 and Farge2 in that order, and once "farge1" exists the other two
                // are required. With neither layout, all three stay null.
                if (dr.Table.Columns.Contains("farge"))
                {
                    this.s_farge = dr["farge"].ToString();
                }
                else if (dr.Table.Columns.Contains("farge1"))
                {
                    this.s_farge = dr["farge1"].ToString();
                    this.s_farge1 = dr["farge2"].ToString();
                    this.s_farge2 = dr["farge3"].ToString();
                }
                // Each optional column left out of the table leaves its field null, not empty; a
                // present column holding DBNull gives "".
                if (dr.Table.Columns.Contains("fargebetingelse"))
                {
                    this.s_fargebetingelse = dr["fargebetingelse"].ToString();
                }
                if (dr.Table.Columns.Contains("viderebetingelse"))
                {
                    this.s_viderebetingelse = dr["viderebetingelse"].ToString();
                }
                if (dr.Table.Columns.Contains("videreboxidsjekk"))
                {
                    this.s_videreboxidsjekk = dr["videreboxidsjekk"].ToString();
                }
                if (dr.Table.Columns.Contains("klikkhendelse"))
                {
                    this.s_klikkhendelse = dr["klikkhendelse"].ToString();
                }
                if (dr.Table.Columns.Contains("sqltekst"))
                {
                    this.s_sqltekst = dr["sqltekst"].ToString();
                }
                if (dr.Table.Columns.Contains("hjelpetekst"))
                {
                    this.s_hjelpetekst = dr["hjelpetekst"].ToString();
                }
                // Convert.ToInt32 throws on DBNull or non-numeric text. Because these reads come
                // last, such a failure still leaves every string field filled. Only the size or
                // coordinate that fails and those after it stay zero.
                this.i_hoyde = Convert.ToInt32(dr["hoyde"]);
                this.i_bredde = Convert.ToInt32(dr["bredde"]);
                this.i_x_koordinat = Convert.ToInt32(dr["koord_x"]);
                this.i_y_koordinat = Convert.ToInt32(dr["koord_y"]);
            }
            catch { }
        }

    }
}
