/*
 * Keeps the buttons and text labels placed on a form, keyed by a tag built from object id and
 * type, and adds each one to the host form's controls. Outside design mode, a click reads the
 * button's row from t254skjemaknapper and, by its event code, opens a related schema or chart
 * through a ShowObject event. In design mode the same buttons can be dragged with the left mouse
 * button: MouseDown stores the grab point and MouseMove shifts the button and marks its tag with
 * UPDATE. Buttons whose tag ends in O get a one-pixel border while hovered.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using WELDEBEX;
using JTDBConn;
using JTUserMessage;
using JTLib;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// matrise av skjemaknapper 
	/// </summary>
	public class cButtonArray:Hashtable
	{
        /// <summary>
        /// Connection used by the click handler for its lookups in t254skjemaknapper, t253skjema
        /// and t256kurve_maler.
        /// </summary>
        protected JTDBConn.cDBConn activeconn;

		/// <summary>
		/// Counts every button added; removals do not decrease it.
		/// </summary>
		private int cntButton=0;
		private readonly cForm HostForm;  //host of the form

		/// <summary>
		/// Raised at the start of every click, in design mode too, with the clicked button as
		/// argument.
		/// </summary>
		public event SendSelectedButton SelectedButton;

		/// <summary>
		/// Cursor position in button coordinates at the last mouse press, used as the drag anchor.
		/// </summary>
		private Point buttonLocation;
		private bool b_desigMode;
		/// <summary>
		/// One shared tooltip component serves all K buttons.
		/// </summary>
		private ToolTip        button_tooltip;

		public cButtonArray(cForm host, cDBConn conn ) 
		{
			activeconn=conn;
			HostForm=host;
			DesignMode=false;
			button_tooltip     =new ToolTip();
		}//cButtonArray

		/// <summary>
		/// The tag is objid and type joined by an underscore, e.g. objid 42 and type K give 42_K.
		/// That tag is the hashtable key, so adding the same pair twice makes Hashtable.Add throw
		/// before the button reaches the form.
		/// </summary>
		public void AddButton(int objid,int i_left, int i_top, string s_text, string s_type, int i_hoyde,int i_bredde, FlatStyle o_style, Color o_color, int i_bordersize, string sTooltiponly)
		{
			Button btnElement=new Button();
			
			btnElement.AutoSize=false;
			btnElement.Top = i_top;
			btnElement.Left = i_left;
			btnElement.Height=i_hoyde;
			btnElement.Width =i_bredde;
			btnElement.Tag = objid.ToString() + "_" + s_type;
			btnElement.Cursor=System.Windows.Forms.Cursors.Default;
			btnElement.FlatStyle=o_style;
			// For K buttons a tooltip flag of J leaves the face empty and the text only in the
			// tooltip; any other or blank flag shows the text as well.
			if (s_type=="K") //knapp
			{       
				if(sTooltiponly!=null && sTooltiponly.Trim() != string.Empty)
				{
					if(sTooltiponly=="J")
						btnElement.Text="";
					else btnElement.Text=s_text;

				}else
				{
					btnElement.Text=s_text;
				}               
				this.button_tooltip.SetToolTip(btnElement, s_text);
			}
			else if(s_type=="T") //tekst
			{
				// T entries size themselves to their text; types other than K and T get no text at
				// all.
				btnElement.Text=s_text;
				btnElement.AutoSize=true;
			}

			btnElement.BackColor=o_color;
			// Hover and press colours equal the normal colour, so the flat button keeps one shade
			// under the mouse.
			btnElement.FlatAppearance.MouseOverBackColor=o_color;
			btnElement.FlatAppearance.MouseDownBackColor=o_color;
			btnElement.FlatAppearance.BorderSize=i_bordersize;
			btnElement.FlatAppearance.BorderColor=System.Drawing.Color.LightGray;

			btnElement.Click			+=new System.EventHandler(btnElement_Click);

			btnElement.MouseDown		+=new System.Windows.Forms.MouseEventHandler(btnElement_MouseDown);
			btnElement.MouseMove		+=new System.Windows.Forms.MouseEventHandler(btnElement_MouseMove);

			btnElement.MouseEnter		+=new System.EventHandler(btnElement_MouseEnter);
			btnElement.MouseLeave		+=new System.EventHandler(btnElement_MouseLeave);

			this.Add(btnElement.Tag.ToString(),btnElement);
			HostForm.Controls.Add(btnElement);

			btnElement.BringToFront();  
			cntButton++;
		}//AddButton

		private void btnElement_MouseLeave(object sender, System.EventArgs e)
		{
			// A drag appends UPDATE to the tag, so a moved O button no longer matches here or in
			// MouseEnter.
			if(((Button)sender).Tag.ToString().EndsWith("O"))
			{
				((Button)sender).FlatAppearance.BorderSize=0;
			}
            
		}//btnElement_MouseLeave

		private void btnElement_MouseEnter(object sender, System.EventArgs e)
		{
			if(((Button)sender).Tag.ToString().EndsWith("O"))
			{
				((Button)sender).FlatAppearance.BorderSize=1;
			}
		}//btnElement_MouseEnter

		/// <summary>
		/// Acts only in design mode. The argument must be the original key, since a drag changes
		/// the button's Tag but not its key.
		/// </summary>
		public void RemoveButton(string btnTag)
		{
			if(DesignMode)
			{
				if(this.Count>0)
				{
					HostForm.Controls.Remove((Button)this[btnTag]);
					this.Remove(btnTag);
				}
			}
		}//RemoveButton

		public void RemoveAllButtons()
		{
			if(this.Count>0)
			{
				// Controls are removed while enumerating the keys and the table is cleared only
				// afterwards, because removing Hashtable entries during enumeration would throw.
				foreach(Object btnTag in this.Keys)
				{
					HostForm.Controls.Remove((Button)this[btnTag]);
				}
				this.Clear();
			}
		}//RemoveAllButtons

        private void btnElement_Click(object sender, System.EventArgs e)   //knappen trykket - brukes for å konfigurere knapp og innhold i knappefeltet
		{
			string okstring="OK";

			try
			{
				if (null!=this.SelectedButton)
					this.SelectedButton(sender);

				string btnTag=((Button)sender).Tag.ToString();
				string objectID=string.Empty;
				string s_hendelse=string.Empty;
				string s_schemaid=string.Empty;
				string s_chartid=string.Empty;
				DataSet ds_bk=new DataSet();

				// In design mode the click only raises SelectedButton.
				if(!DesignMode)
				{
					// The object id is the tag text before the first underscore, e.g. 42_KUPDATE
					// yields 42.
					objectID=btnTag.Substring(0,btnTag.IndexOf("_"));

					okstring=activeconn.GetDataSet(ref ds_bk,"t254skjemaknapper_one",
						"select knappnr, skjemaid, objectid, x_pos, y_pos, type, " + 
						"beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, "+ 
						"hoyde, bredde, hendelse, open_kurveid, open_skjemaid "+
						"from t254skjemaknapper " +
						"where objectid = " + objectID);

					if(okstring!="OK")
					{
					    throw new cDBException(okstring);
					}

					// If several rows come back, the last row's values are kept; with none, all
					// three stay empty and nothing opens.
					foreach (DataRow row in ds_bk.Tables["t254skjemaknapper_one"].Rows)
					{
						s_hendelse=row["hendelse"].ToString();
						s_schemaid=row["open_skjemaid"].ToString();
						s_chartid=row["open_kurveid"].ToString();
					}


					string s_message_noschema=cJTApplicationText.GetUserMessage("NoSchemaFound");
					string s_message_err_noschema=cJTApplicationText.GetUserMessage("NoSchemaRelated");

					string s_message_nochart=cJTApplicationText.GetUserMessage("NoChartFound");
					string s_message_err_nochart=cJTApplicationText.GetUserMessage("NoChartRelated");

					
					// S opens the schema in open_skjemaid, C the chart template in open_kurveid;
					// any other event code does nothing.
					if(s_hendelse=="S")
					{
						if (s_schemaid!=null && s_schemaid.Trim() != string.Empty)
						{
							int cnt=0;

							okstring=activeconn.GetInteger(
								"select count(*) from t253skjema "+
								"where skjemaid = '" + s_schemaid.Replace("'", "''") + "'",ref cnt);

							if(okstring!="OK")
							{
							    throw new System.Exception(okstring);
							}

							// The schema opens only if t253skjema holds it; otherwise the
							// NoSchemaFound text is thrown and shown by the catch below.
							if(cnt >0)
							{
								ArrayList al = new ArrayList();

								cNodeType jtnode = new cNodeType();  

								jtnode.NodeCode=s_schemaid;
								jtnode.NodeType="MDGRAPHIC";
								jtnode.ObjectCategory="MDGRAPHIC";
								jtnode.ObjectCatType="STD";

								al.Add(jtnode);

								if(al.Count>0 && (s_schemaid!=null && s_schemaid.Trim() != string.Empty))
								{
									cJTEvent jev = new cJTEvent();
									jev.PerformEvent("ShowObject", al);
								}
							}
							else
							{
							    throw new System.Exception(JTLib.cJTApplicationText.GetUserMessage("NoSchemaFound"));
							}
						}
						else
							throw new System.Exception(JTLib.cJTApplicationText.GetUserMessage("NoSchemaRelated"));

					}
					else if(s_hendelse=="C")
					{
						if (s_chartid!=null && s_chartid.Trim() != string.Empty)
						{
							int cnt=0;

							okstring=activeconn.GetInteger(
								"select count(*) from t256kurve_maler "+
								"where objectid = '" + s_chartid.Replace("'", "''") + "'",ref cnt);

							if(okstring!="OK")
							{
							    throw new System.Exception(okstring);
							}


							// Same pattern for charts, checked against t256kurve_maler, with
							// NoChartFound when absent.
							if(cnt >0)
							{
								ArrayList al = new ArrayList();

								cNodeType jtnode = new cNodeType();  

								jtnode.NodeCode=s_chartid;
								jtnode.NodeType="KUREVMALER";
								jtnode.ObjectCategory="MDCHART";
								jtnode.ObjectCatType="STD";

								al.Add(jtnode);

								if(al.Count>0 && (s_chartid!=null && s_chartid.Trim() != string.Empty))
								{
									cJTEvent jev = new cJTEvent();
									jev.PerformEvent("ShowObject", al);
								}
							}
							else
							{
							    throw new System.Exception(JTLib.cJTApplicationText.GetUserMessage("NoChartFound"));
							}
						}
						else
							throw new System.Exception(JTLib.cJTApplicationText.GetUserMessage("NoChartRelated"));

					}

				}//else
			}
			catch(cDBException ex)
			{
			  // Both catches show only the message text; the cDBException comes from a non-OK
			  // status of GetDataSet.
			  cUserMessage.ShowMessage(ex.Message);
			}
			catch(Exception ex)
			{
              cUserMessage.ShowMessage(ex.Message);
			}

		}//btnElement_Click


		private void btnElement_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		    // Set the starting point.
 	        this.buttonLocation = e.Location;

		}//btnElement_MouseDown

		/// <summary>
		/// Example: pressed at (10,5) and now at (14,3), the button moves 4 right and 2 up. The
		/// anchor stays valid because the button follows the cursor, keeping the grab point under
		/// it.
		/// </summary>
		private void btnElement_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		  if(this.DesignMode==true)
		  {
		    string stag=string.Empty;

			if (e.Button == MouseButtons.Left)
			{
			  // Move the button based on the mouse's position.
			  ((Button)sender).Left += e.X - this.buttonLocation.X;
			  ((Button)sender).Top  += e.Y - this.buttonLocation.Y;
			  stag=((Button)sender).Tag.ToString() ;
			  // UPDATE is appended once; tags start with the object id, so the word never sits at
			  // index 0 and a result below 1 means absent.
			  if(stag.IndexOf("UPDATE")<1)
			  {
				  ((Button)sender).Tag=((Button)sender).Tag + "UPDATE";
			  }
			}
		  }//designmode
		}//btnElement_MouseMove

		public bool DesignMode
		{
			get {return b_desigMode;}
			set {b_desigMode=value;}
		}//DesignMode

	}//class cButtonArray
}//namespace
