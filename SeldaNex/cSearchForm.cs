using System;
using System.Collections;
using System.Windows.Forms;
using JTLib;
using WELDEBEX;

namespace SeldaNex
{
	/// <summary>
	/// Summary description for cSearchForm.
	/// </summary>
	public class cSearchForm : SeldaNex.cForm
	{
		//These are static variables which keeps track of the last entered settings.
		static private Hashtable prev_queries; 
		/// <summary>
		/// These are static, so they are shared by every search form in the process. Both tables
		/// are keyed by FormCategory and stay null until the first form with a non-empty query is
		/// disposed.
		/// </summary>
		static private Hashtable prev_equipfieldstype;
		static string s_lastcat="";

		private ContextMenu				mnu_doc;						//Holder the MRU docs references for this form
		
		cJTLookUpEdit txb_equiptype;
		string s_oldtype;
		private cJTEquipSearchFields eq_search = null;

        public override bool GetData(string s_nodecode)
        {
            dbval_object.GetData(s_nodecode);
            return true; 
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        
        #region Constructors

		public cSearchForm(JTDBConn.cDBConn conn,WELDEBEX.cNodeType jtnode,string s_category,string s_event):base(conn,jtnode,s_category,s_event)
		{
            bool b_error = false;
			try
			{
				
				InitializeComponent();

				//Set the form category
				FormCategory=s_category;

				//Create and set the detailpanel for this form
				if(!this.SetDetPanel()) 
				{
                    b_error = true;
					this.Dispose();
				}
			
				//Create a new document for this category
				if(jtnode.NodeType=="USERQUERY")
				{
					//In M.U. mode the settings are stored in the object WELDEBEX.cUserQuery
					this.GetData(jtnode.NodeCode);
					this.SetQuery(((WELDEBEX.cUserQuery)dbval_object).QryList);
				}
				else
				{
					this.NewRecord(jtnode.NodeCode,s_category);

					//Remember what kind of fields is shown last time (if there is a "last time")
					if(prev_equipfieldstype!=null)
					{
						string eqtype="";
						
						// The style saved for this category wins. Otherwise the style from the
						// most recently opened search form is used. Only "checked" and "text"
						// switch anything; an empty or other value keeps the style the helper
						// starts with.
						if(prev_equipfieldstype.ContainsKey(s_category)) eqtype=prev_equipfieldstype[s_category].ToString();
						else if(prev_equipfieldstype.ContainsKey(s_lastcat)) eqtype=prev_equipfieldstype[s_lastcat].ToString();

						if(eqtype=="checked") eq_search.SwitchToCheckedFields();
						else if(eqtype=="text") eq_search.SwitchToTextFields();
					}

					if(cStartData.GetJTParameter("UsePreviousSearch")=="J")
					{
						//Try to use the search criterias from the last time.
						//Let category be the most important factor when it comes to putting up search fields
						if(prev_queries!=null)
						{
							// Previous queries are used only when the UsePreviousSearch parameter
							// is "J". The same category is preferred, and then the last opened
							// category as a fallback. A category that has never been disposed with
							// a non-empty query gets nothing.
							if(prev_queries.ContainsKey(s_category))
							{
								//Set from the active category
								this.SetQuery((ArrayList)prev_queries[s_category]);
							}
							else if(prev_queries.ContainsKey(s_lastcat))
							{
								//Set from the last used category
								this.SetQuery((ArrayList)prev_queries[s_lastcat]);
							}
						}
					}
				}

				//Set the last category
				s_lastcat=s_category;

				//Create a context menu-array for this category
				mnu_doc=new ContextMenu();
				this.ContextMenu=mnu_doc;

		
				if(!b_error) 
				{
                    // In the ISYPark application type the form closes itself right after setup.
                    if (cStartData.JTAppType == "ISYPark") this.Dispose();
				}
			}
			catch(JTDBConn.cDBException dbex)
			{
				JTUserMessage.cUserMessage.ShowMessage(dbex.JTMessage);
			}
			catch(System.Exception ex)
			{
				// These exception messages act as signals. Each one closes the form quietly
				// instead of showing an error, and FileNotFound also rolls back the active
				// transaction.
				if(ex.Message=="FileNotFound") 
				{
					formactiveconn.Rollback();
					this.Dispose();
				}
				else if(ex.Message=="DataNotFound") 
				{
					this.Dispose();
				}
				else if(ex.Message=="NoPrivilegies")
				{
					this.Dispose();
				}
				else JTUserMessage.cUserMessage.ExceptionHandling(ex);
			}

			
		}
		#endregion
		#region Save methods
		public override string SaveChanges()
		{
			//Attemt to save the data to the database
			return base.SaveChanges ();
		}

		public void SetQuery(ArrayList qrylist)
		{
			pan_detpanel.SetQuery(qrylist,false);
		}

		public override string ValidateForm(string s_event)
		{
			return "OK";
		}

		public override bool Save()
		{
			bool b_saved=true;
			string validvalue="OK";
			//Save the search if the query is valid
			try
			{
				ArrayList qrylist=pan_detpanel.BuildQuery();

				// An empty query is neither saved nor prompted for, and Save still returns true in
				// that case.
				if(qrylist.Count>0)
				{
					//The query built is OK so it should be saved
					((WELDEBEX.cUserQuery)dbval_object).QryList=qrylist;
					bool b_dialog=true;
					string s_qname=((WELDEBEX.cUserQuery)dbval_object).QueryName;
					if(s_qname==null) s_qname="";
					string s_input="";
					bool save_qry=false;
					while(b_dialog)
					{
						//Let the user give the search a name
						cJTInputBox inpdialog=new cJTInputBox(
							JTLib.cJTApplicationText.GetMenuText("NAMEYOURSAVEDSEARCH"),s_qname);

						//The dialog may have 3 outputs
						//1) OK with a name -> the name is checked and b_dialog is set to false unless it exists
						//2) Cancel -> b_dialog is set to false
						//3) OK with an empty name -> b_dialog is set to true
						if (inpdialog.ShowDialog()==DialogResult.OK)
						{
							s_input = inpdialog.InputValue;
							// An empty name reopens the dialog, and Cancel ends it without saving.
							// Keeping the current name skips the duplicate check, so a stored
							// query can be saved again under its own name.
							if (s_input.Length>0)
							{
								if(s_input!=s_qname)
								{
									//Check the name
									validvalue=((WELDEBEX.cUserQuery)dbval_object).CheckName(s_input);
									// "Exists" is the only result treated as a duplicate. Any
									// other result from CheckName lets the save go ahead.
									if(validvalue=="Exists")
									{
										JTUserMessage.cUserMessage.ShowMessage("Denne spørringen eksisterer allerede");
										b_dialog=true;
									}
									else
									{
										b_dialog=false;
										save_qry=true;
									}
								}
								else
								{
									b_dialog=false;
									save_qry=true;
								}
							}
							else
							{
								b_dialog=true;
								save_qry=false;
							}
						}
						else
						{
							b_dialog=false;
							save_qry=false;
						}
						inpdialog.Dispose();
						inpdialog=null;
					}

					if(save_qry)
					{
						// The name is changed only after the dialog has accepted it, so a
						// cancelled dialog leaves QueryName untouched.
						if(s_input!=s_qname) ((WELDEBEX.cUserQuery)dbval_object).QueryName=s_input;

						//Save might be called several times. To make sure this is the
						//only save (for instance if the user enters a duplicate 
						//name) let the base.save be inside the if statement.
						formactiveconn.BeginTransaction();

						//Save using the standard logic of this class
						b_saved=base.Save();

						// Other forms are told about the new search even when base.Save returned
						// false.
						SendEventFormUpdated("SavedSearchAdded");
					}
					else
					{
						b_saved=false;
					}
				
				}
			}
			catch(System.Exception ex)
			{
				JTUserMessage.cUserMessage.ExceptionHandling(ex);
				b_saved=false;
			}
			return b_saved;
		}
		#endregion 

		#region New record methods
		public override void NewRecord(string s_nodecode,string scat)
		{
			// Without a node code no new data object is started.
			if(dbval_object!=null && s_nodecode!=null && s_nodecode.Length>0) dbval_object.NewObject(s_nodecode,scat,callingnode);
		}
		#endregion
		#region DetPanel methods
		protected override Boolean SetDetPanel()
		{
			//As the creation of a new data->datapanel is the core of this
			//Form-class it has to be defined before the data object is created.

			FormObjectVariant="SEARCH";
			s_image_id=null;

			bool b_retval=base.SetDetPanel();

			if(b_retval)
			{
				//Syncronize the querys and the fields
				pan_detpanel.jtdetpaneldataupdated +=new EventHandler(pan_detpanel_jtdetpaneldataupdated);

				//Add the panel to the tabpage
				this.Controls.Add(pan_detpanel);

				//Set up the valid values for the utstyr_k-field
				if(pan_detpanel.TextControlsVal!=null)
				{
					for(int t=0;t<pan_detpanel.TextControlsVal.Count;t++)
					{
						if(((Control)pan_detpanel.TextControlsVal[t]).Name.ToUpper()=="UTSTYR_K")
						{
							// The exact runtime type name is compared, so a subclass of
							// cJTLookUpEdit does not match.
							if(pan_detpanel.TextControlsVal[t].GetType().ToString()=="SeldaNex.cJTLookUpEdit")
							{
								txb_equiptype=(cJTLookUpEdit)pan_detpanel.TextControlsVal[t];
								txb_equiptype.EditValueChanged += new System.EventHandler(txb_equiptype_Validating);
							}
						}
					}	
				}

				// The equipment fields helper must exist before the constructor restores the field
				// style, because that step calls eq_search directly. SetDetPanel runs first in the
				// constructor for this reason.
				eq_search=new cJTEquipSearchFields(formactiveconn,pan_detpanel,"U");
				eq_search.SetCombos("U");

				if(pan_detpanel.MRUEdits!=null)
				{
					for(int i=0;i<pan_detpanel.MRUEdits.Count;i++)
					{
						cJTMRUEdit mruedit;
						cJTLabel lbl;
						// A level field Kn stays visible only when MaxShownLevel >= n. For
						// example, with MaxShownLevel = 3, K1 to K3 get their level prompts and K4
						// to K10 are hidden together with their labels.
						if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K1")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K1");
							if(cStartData.MaxShownLevel>0) 
							{
								// A missing label only skips the prompt text here. The hiding
								// branch below casts the label without a null check.
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","1");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
						else if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K2")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K2");
							if(cStartData.MaxShownLevel>1) 
							{
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","2");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
						else if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K3")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K3");
							if(cStartData.MaxShownLevel>2) 
							{
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","3");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
						else if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K4")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K4");
							if(cStartData.MaxShownLevel>3) 
							{
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","4");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
						else if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K5")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K5");
							if(cStartData.MaxShownLevel>4) 
							{
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","5");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
						else if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K6")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K6");
							if(cStartData.MaxShownLevel>5) 
							{
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","6");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
						else if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K7")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K7");
							if(cStartData.MaxShownLevel>6) 
							{
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","7");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
						else if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K8")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K8");
							if(cStartData.MaxShownLevel>7) 
							{
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","8");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
						else if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K9")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K9");
							if(cStartData.MaxShownLevel>8) 
							{
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","9");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
						else if(((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper()=="K10")
						{
							mruedit=(cJTMRUEdit)pan_detpanel.MRUEdits[i];
							lbl=(cJTLabel)GetControl("LABEL_K10");
							if(cStartData.MaxShownLevel>9) 
							{
								if(lbl!=null) lbl.Text=cCommonSQL.EquipLevelPrompt(formactiveconn,"U","10");
							}
							else
							{
								((Control)mruedit).Visible=false;
								((Control)lbl).Visible=false;
							}
						}
					}
				}

				if(pan_detpanel.LookupEdits!=null)
				{
					for(int t=0;t<pan_detpanel.LookupEdits.Count;t++)
					{
						// The same field is also looked for among the lookup edits. txb_equiptype
						// ends up holding the last match found across both loops.
						if(((Control)pan_detpanel.LookupEdits[t]).Name.ToUpper()=="UTSTYR_K")
						{
							if(pan_detpanel.LookupEdits[t].GetType().ToString()=="SeldaNex.cJTLookUpEdit")
							{
								txb_equiptype=(cJTLookUpEdit)pan_detpanel.LookupEdits[t];
								txb_equiptype.EditValueChanged += new System.EventHandler(txb_equiptype_Validating);
							}
						}
					}	
				}


				if(pan_detpanel.DateEdits!=null)
				{
					JTLib.cControl jtcon;
					for(int i=0;i<pan_detpanel.DateEdits.Count;i++)
					{
						jtcon=(JTLib.cControl)((Control)pan_detpanel.DateEdits[i]).Tag;
                        try
                        {
                            // A date default that cannot be converted leaves the field empty
                            // instead of failing the form setup.
                            if (jtcon.DefaultValue.Length > 0) ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = System.Convert.ToDateTime(jtcon.DefaultValue);
                            else ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = null;
						}
						catch
						{
                            ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = null;
						}
					}
				}
			}
			
			return b_retval;
		}

		private void txb_equiptype_Validating(object sender, System.EventArgs e)
		{
			string s_newvalue=string.Empty;
			if(txb_equiptype.EditValue!=null) s_newvalue=txb_equiptype.EditValue.ToString();
			// A null or empty value is mapped to "NULL" on both sides, so clearing the field from
			// a null start does not count as a change.
			if(s_newvalue==null || s_newvalue.Length==0) s_newvalue="NULL";
			if(s_oldtype==null || s_oldtype.Length==0) s_oldtype="NULL";

			// The panel data is rebuilt only when the equipment type really changes, because
			// UpdatePanelData reloads the category fields for the new type.
			if(s_newvalue!=s_oldtype)
			{
				pan_detpanel.UpdatePanelData(FormObjectID,FormCategory,s_newvalue,true);
			}
			s_oldtype=s_newvalue;
		}

		private void pan_detpanel_jtdetpaneldataupdated(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Clean up code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			//Store the search in memory so it will be easy to reuse.

			ArrayList qrylist=pan_detpanel.BuildQuery();
			string eqtype="";
			if(eq_search!=null && eq_search.EquipFieldsType!=null) eqtype=eq_search.EquipFieldsType;

			if(qrylist.Count>0)
			{
				//Remember the search fields
				if(prev_queries!=null) 
				{
					if(prev_queries.ContainsKey(FormCategory)) prev_queries[FormCategory]=qrylist;
					else prev_queries.Add(FormCategory,qrylist);
				}
				else
				{
					prev_queries=new Hashtable();
					prev_queries.Add(FormCategory,qrylist);
				}

				//Rember what type of equipment-fields that was used
				if(prev_equipfieldstype!=null)
				{
					if(prev_equipfieldstype.ContainsKey(FormCategory)) prev_equipfieldstype[FormCategory]=eqtype;
					else prev_equipfieldstype.Add(FormCategory,eqtype);
				}
				else
				{
					prev_equipfieldstype=new Hashtable();
					prev_equipfieldstype.Add(FormCategory,eqtype);
				}
			}

			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// cSearchForm
			// 
			this.Name = "cSearchForm";
		}
		#endregion

		#region Private Events

		#endregion

		private void btn_save_Click(object sender, System.EventArgs e)
		{
			//Attemt to save the data to the database
			Save();

			// Closing disposes the hosting parent control, and disposing this form then remembers
			// the current search.
			this.Parent.Dispose();
		}

		private void btn_cancel_Click(object sender, System.EventArgs e)
		{
			this.Parent.Dispose();
		}
	}
}
