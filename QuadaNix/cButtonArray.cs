/*
 * Keeps the buttons placed on a host form in a Hashtable keyed by each button's tag, which is
 * built from the object id, an underscore and a type code. AddButton creates and styles a button,
 * wires its mouse and click handlers, stores it and puts it on the form. The DesignMode flag
 * splits behaviour: while it is set, buttons can be dragged and removed one at a time, and clicks
 * skip the database lookup. While it is clear, a click reads the button's row from
 * t254skjemaknapper and opens the linked form or chart through a ShowObject event. Subscribers to
 * SelectedButton hear every click in both modes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CommonLibraries.DatabaseManager;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Derives from Hashtable, so the collection itself is the button store; keys are tag strings,
    /// values are Button instances, and lookups cast back to Button.
    /// </summary>
    public class cButtonArray : Hashtable
    {
        /// <summary>
        /// Connection used only by the click lookup when not in design mode.
        /// </summary>
        protected DatabaseHandler activeconn;
        /// <summary>
        /// Form whose Controls collection receives every added button and loses it again on
        /// removal.
        /// </summary>
        private readonly cForm HostForm;
        /// <summary>
        /// Cursor position inside the button at the last mouse press, shared by MouseDown and
        /// MouseMove so a drag keeps the grab point under the cursor.
        /// </summary>
        private Point buttonLocation;
        private int cntButton;
        private bool b_desigMode;
        /// <summary>
        /// One ToolTip instance serves all buttons; SetToolTip registers each button with it.
        /// </summary>
        private ToolTip button_tooltip;

        /// <summary>
        /// Raised with the clicked button as the sender, before any database work, and in design
        /// mode as well.
        /// </summary>
        public event SendSelectedButton SelectedButton;

        public cButtonArray(cForm host, DatabaseHandler conn)
        {
            this.activeconn = conn;
            this.HostForm = host;
            // Buttons start in run mode, so clicks query the database until DesignMode is set.
            this.DesignMode = false;
            button_tooltip = new ToolTip();
        }
        public void AddButton(int objid, int i_left, int i_top, string s_text, string s_type,
                              int i_hoyde, int i_bredde, FlatStyle o_style, Color o_color, int i_bordersize, string sTooltiponly)
        {
            Button btn = new Button();
            btn.AutoSize = false;
            btn.Top = i_top;
            btn.Left = i_left;
            btn.Height = i_hoyde;
            btn.Width = i_bredde;
            // The tag doubles as the hashtable key; for objid 42 and type K it is "42_K". Click
            // handling reads the id back from the part before the first underscore.
            btn.Tag = objid + "_" + s_type;
            btn.Cursor = Cursors.Default;
            btn.FlatStyle = o_style;
            // For type K the tooltip always carries s_text, and the face text is blanked only when
            // sTooltiponly equals exactly J; null, blank or any other value leaves s_text on the
            // face. Type T shows its text and sizes itself to it, and any other type gets no text
            // at all.
            if (s_type == "K")
            {
                if (sTooltiponly != null)
                {
                    if (sTooltiponly.Trim() != string.Empty)
                    {
                        if (sTooltiponly == "J")
                        {
                            btn.Text = "";
                        }
                        else
                        {
                            btn.Text = s_text;
                        }
                    }
                    else
                    {
                        btn.Text = s_text;
                    }
                }
                else
                {
                    btn.Text = s_text;
                }
                button_tooltip.SetToolTip(btn, s_text);
            }
            else if (s_type == "T")
            {
                btn.Text = s_text;
                btn.AutoSize = true;
            }
            btn.BackColor = o_color;
            // Setting the hover and press colors to the base color keeps the flat button from
            // changing shade when pointed at or pressed.
            btn.FlatAppearance.MouseOverBackColor = o_color;
            btn.FlatAppearance.MouseDownBackColor = o_color;
            btn.FlatAppearance.BorderSize = i_bordersize;
            btn.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            
            btn.Click += new EventHandler(btnElement_Click);
            btn.MouseDown += new MouseEventHandler(btnElement_MouseDown);
            btn.MouseMove += new MouseEventHandler(btnElement_MouseMove);
            btn.MouseEnter += new EventHandler(btnElement_MouseEnter);
            btn.MouseLeave += new EventHandler(btnElement_MouseLeave);

            // Hashtable.Add throws ArgumentException on a key already present, and because it runs
            // before the form add, a duplicate tag leaves the form unchanged.
            Add(btn.Tag.ToString(), btn);
            HostForm.Controls.Add(btn);
            // Raises the new button above the form's other controls so it is not hidden behind
            // them.
            btn.BringToFront();
            cntButton++;

        }

        /// <summary>
        /// Together with MouseEnter, this gives tags ending in O a one-pixel border only while the
        /// pointer is over the button.
        /// </summary>
        void btnElement_MouseLeave(object sender, EventArgs e)
        {
            if (((Button)sender).Tag.ToString().EndsWith("O"))
            {
                ((Button)sender).FlatAppearance.BorderSize = 0;
            }
        }

        void btnElement_MouseEnter(object sender, EventArgs e)
        {
            if (((Button)sender).Tag.ToString().EndsWith("O"))
            {
                ((Button)sender).FlatAppearance.BorderSize = 1;
            }
        }
        /// <summary>
        /// Works only in design mode. The key must be the tag as it was stored, since the UPDATE
        /// suffix that dragging adds to Tag does not change the hashtable key.
        /// </summary>
        public void RemoveButton(string btnTag)
        {
            if (DesignMode)
            {
                if (Count > 0)
                {
                    HostForm.Controls.Remove((Button)this[btnTag]);
                    Remove(btnTag);
                }
            }
        }
        public void RemoveAllButtons()
        {
            if (Count > 0)
            {
                
                // Controls are removed while enumerating Keys, and Clear runs only after the loop,
                // because changing the table during enumeration would make the enumerator throw.
                foreach (Object oKey in Keys)
                {
                    HostForm.Controls.Remove((Button)this[oKey]);
                }
                Clear();

            }

        }



        /// <summary>
        /// Run-mode path: take the object id from the tag, load its row, then branch on the
        /// hendelse column to open a form or a chart.
        /// </summary>
        void btnElement_Click(object sender, EventArgs e)
        {
            // The database helpers report success by returning the string OK; any other string is
            // an error message.
            string errmsg = "OK";
            try
            {
                
                if (SelectedButton != null)
                {
                    SelectedButton(sender); // throws the event to subscribed event handlers (i.e. mainform {Hovedskjema}  or any other form, but with specific knapper
                }

                string s_tag = ((Button)sender).Tag.ToString();
                string s_objectid = string.Empty;
                string s_hendelse = string.Empty;
                string s_skjemaid = string.Empty;
                string s_kurveid = string.Empty;
                DataSet knappobj = new DataSet();
                if (!DesignMode)
                {
                    // For tag "42_K", IndexOf finds the underscore at 2 and Substring(0, 2) yields
                    // "42".
                    s_objectid = s_tag.Substring(0, s_tag.IndexOf("_"));
                    errmsg = activeconn.GetDataSet(knappobj, "t254skjemaknapper_one", "select knappnr, skjemaid, objectid, " +
                                        "x_pos, y_pos, type, beskrivelse_no, beskrivelse_en, " +
                                        "beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, hoyde, bredde, hendelse, " +
                                        "open_kurveid, open_skjemaid from t254skjemaknapper where objectid = " + s_objectid);
                    if (errmsg != "OK")
                    {
                        throw new DatabaseException(errmsg);
                    }
                    // If several rows match, the last row's values win; with no rows all three
                    // stay empty, so neither the S nor the C branch runs and nothing opens.
                    foreach (DataRow dr in knappobj.Tables["t254skjemaknapper_one"].Rows)
                    {
                        s_hendelse = dr["hendelse"].ToString();
                        s_skjemaid = dr["open_skjemaid"].ToString();
                        s_kurveid = dr["open_kurveid"].ToString();
                    }

                    // The messages are fetched up front so each branch can throw them; the catch
                    // blocks at the end display whatever message a throw carries.
                    string sNoSchema = cJTApplicationText.GetUserMessage("NoSchemaFound");
                    string sNoSchemaRelated = cJTApplicationText.GetUserMessage("NoSchemaRelated");
                    string sNoChart = cJTApplicationText.GetUserMessage("NoChartFound");
                    string sNoChartRelated = cJTApplicationText.GetUserMessage("NoChartRelated");
                    // S opens a form by open_skjemaid and C opens a chart by open_kurveid; any
                    // other hendelse value does nothing beyond the SelectedButton event.
                    if (s_hendelse == "S")
                    {
                        if (s_skjemaid != null && s_skjemaid.Trim() != string.Empty)
                        {
                            // Show form related to button
                            int iCount = 0;
                            int iSkjemaId = 0;
                            // A non-numeric id reports the same not-found message as an id with no
                            // matching row.
                            if (!int.TryParse(s_skjemaid.Trim(), out iSkjemaId))
                            {
                                throw new Exception(sNoSchema);
                            }
                            // The parsed integer, not the raw text, goes into the count query.
                            errmsg = activeconn.GetInteger("select count(*) from t253skjema where skjemaid = " + iSkjemaId.ToString(), ref iCount);
                            if (errmsg != "OK")
                            {
                                throw new Exception(errmsg);
                            }
                            if (iCount > 0)
                            {
                                // ShowObject takes a list of node descriptors; here the list holds
                                // one node whose code is the form id, marked as a graphic object.
                                ArrayList areanodes_fromtree = new ArrayList();
                                cNodeType node = new cNodeType();
                                node.NodeCode = s_skjemaid;
                                node.NodeType = "MDGRAPHIC";
                                node.ObjectCategory = "MDGRAPHIC";
                                node.ObjectCatType = "STD";
                                areanodes_fromtree.Add(node);
                                if (areanodes_fromtree.Count > 0 && s_skjemaid != null && s_skjemaid.Trim() != string.Empty)
                                {
                                    cJTEvent oevent = new cJTEvent();
                                    oevent.PerformEvent("ShowObject", areanodes_fromtree);
                                }
                            }
                            else
                            {
                                throw new Exception(sNoSchema);
                            }
                        }
                        else
                        {
                            throw new Exception(sNoSchemaRelated);
                        }

                    }
                    else if (s_hendelse == "C")
                    {
                        if (s_kurveid != null && s_kurveid.Trim() != string.Empty)
                        {
                            int iCount = 0;
                            int iKurveId = 0;
                            if (!int.TryParse(s_kurveid.Trim(), out iKurveId))
                            {
                                throw new Exception(sNoChart);
                            }
                            // Chart ids are checked against the objectid column of
                            // t256kurve_maler.
                            errmsg = activeconn.GetInteger("select count(*) from t256kurve_maler where objectid = " + iKurveId.ToString(), ref iCount);
                            if (errmsg != "OK")
                            {
                                throw new Exception(errmsg);
                            }
                            if (iCount > 0)
                            {
                                // Show chart related to button
                                ArrayList areanodes_fromtree = new ArrayList();
                                // Same descriptor shape as the form branch, with the chart node
                                // type and category.
                                cNodeType node = new cNodeType();
                                node.NodeCode = s_kurveid;
                                node.NodeType = "KUREVMALER";
                                node.ObjectCategory = "MDCHART";
                                node.ObjectCatType = "STD";
                                areanodes_fromtree.Add(node);
                                if (areanodes_fromtree.Count > 0 && s_kurveid != null && s_kurveid.Trim() != string.Empty)
                                {
                                    cJTEvent oevent = new cJTEvent();
                                    oevent.PerformEvent("ShowObject", areanodes_fromtree);
                                }
                            }
                            else
                            {
                                throw new Exception(sNoChart);
                            }
                        }
                        else
                        {
                            throw new Exception(sNoChartRelated);
                        }
                    }
                }
            }
            catch (DatabaseException D)
            {
                cUserMessage.ShowMessage(D.Message);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }


        }

        private void btnElement_MouseDown(object sender, MouseEventArgs e)
        {
            // e.Location is relative to the button and is kept as the drag offset.
            buttonLocation = e.Location;
        }

        private void btnElement_MouseMove(object sender, MouseEventArgs e)
        {
            if (DesignMode)
            {

                // Because e.X and e.Y are relative to the button, which moves with each step, the
                // difference from the press point is how far the cursor has slipped since the last
                // move; a press at (10,5) and a move reported at (14,5) shift Left by 4.
                if (e.Button == MouseButtons.Left)
                {
                    ((Button)sender).Left += e.X - buttonLocation.X;
                    ((Button)sender).Top += e.Y - buttonLocation.Y;
                    // UPDATE is appended only once: the tag starts with the object id, so UPDATE
                    // never sits at index 0, and any earlier append gives an index of 1 or more.
                    if (((Button)sender).Tag.ToString().IndexOf("UPDATE") < 1)
                    {
                        ((Button)sender).Tag += "UPDATE";
                    }
                }
            }
        }

        /// <summary>
        /// Gates dragging, single removal and the database lookup on click; AddButton and
        /// RemoveAllButtons ignore it.
        /// </summary>
        public bool DesignMode
        {
            get { return b_desigMode; }
            set { b_desigMode = value; }
        }

    }         //slutt klassen


}
