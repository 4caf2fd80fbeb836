/*
 * Moves values between the panel's editor lists and outside data. BuildQuery turns filled editors
 * into a list of PanQuery criteria, SetQuery writes such a list back, and ClearControlValues
 * blanks the editors. UpdatePanelData loads one object into every part of the panel in a fixed
 * order: sub forms, properties, detail grids, lookup sources, list grids, button edits and styles.
 * PostDataChanges saves properties before sub forms. A sub form is swapped for a new form instance
 * when the detail type for its node changes. The binding methods attach each data-bound editor to
 * a DataSet column or to a grid BindingSource, choosing the bound property from the field type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using System.Text.RegularExpressions;
using SeldaNex;

namespace QuadaNix
{
	public partial class cDetPanel : cJTPanelControl
	{
		/// <summary>
		/// Collects one PanQuery per editor that holds a non-empty value. It walks the lists in a
		/// fixed order (text, memo, special combo, MRU, date, lookup, checked combo, button, check
		/// edits), so the result follows that order rather than the screen layout. Editors with a
		/// null or empty value are left out. An empty panel gives an empty list unless the category
		/// rule at the end adds its fixed criterion.
		/// </summary>
		public ArrayList BuildQuery()
		{
			ArrayList a_qry=new ArrayList();
			for (int i=0;i<a_txb_tags.Count;i++)
			{
				// GetOneQryField describes the editor as a criterion; only those with a non-empty
				// fieldvalue are kept.
				cObject.PanQuery ot_pq=GetOneQryField((Control)a_txb_tags[i]);
				if (ot_pq.fieldvalue!= null &&ot_pq.fieldvalue.Length>0) {a_qry.Add(ot_pq);}
			}
			for (int i=0;i<a_memoedits.Count;i++)
			{
				cObject.PanQuery ot_pq=GetOneQryField((Control)a_memoedits[i]);
				if (ot_pq.fieldvalue!=null &&ot_pq.fieldvalue.Length>0) {a_qry.Add(ot_pq);}
			}
			for (int i=0;i<a_specialcomboboxes.Count;i++)
			{
				cObject.PanQuery ot_pq=GetOneQryField((Control)a_specialcomboboxes[i]);
				if (ot_pq.fieldvalue!=null &&ot_pq.fieldvalue.Length>0) {a_qry.Add(ot_pq);}
			}
			for (int i=0;i<a_mruedits.Count;i++)
			{
				cObject.PanQuery ot_pq=GetOneQryField((Control)a_mruedits[i]);
				if (ot_pq.fieldvalue!=null &&ot_pq.fieldvalue.Length>0) {a_qry.Add(ot_pq);}
			}
			for (int i=0;i<a_dateedits.Count;i++)
			{
				cObject.PanQuery ot_pq=GetOneQryField((Control)a_dateedits[i]);
				if (ot_pq.fieldvalue!=null &&ot_pq.fieldvalue.Length>0) {a_qry.Add(ot_pq);}
			}
			for (int i=0;i<a_lookupedits.Count;i++)
			{
				cObject.PanQuery ot_pq=GetOneQryField((Control)a_lookupedits[i]);
				if (ot_pq.fieldvalue!=null &&ot_pq.fieldvalue.Length>0)
				{
					try
					{
						// Lookups keep the shown text and the underlying EditValue apart, so the
						// criterion can display one value and query on the other.
						ot_pq.fielddisplayvalue=((DevExpress.XtraEditors.LookUpEdit)a_lookupedits[i]).Text.ToString();
						// If EditValue is null this throws, and the catch below keeps the value
						// from GetOneQryField as the display text.
						ot_pq.fieldvalue=((DevExpress.XtraEditors.LookUpEdit)a_lookupedits[i]).EditValue.ToString();
						
						// Matches field names with a K followed by a digit anywhere. For example,
						// "k2_id" upper-cases to "K2_ID" and matches. For these fields the
						// selected row's navn and kode columns replace the name and the value.
						if (IsFieldNameContainingKLevelValue(ot_pq.fieldname) == true)
						{
							ot_pq.fieldValueName = GetValueFromLookUpEdit((DevExpress.XtraEditors.LookUpEdit)a_lookupedits[i], "navn");

							// With no row selected, GetValueFromLookUpEdit returns an empty
							// string, so fieldvalue becomes "" and the criterion is still added
							// below.
							ot_pq.fieldvalue = GetValueFromLookUpEdit((DevExpress.XtraEditors.LookUpEdit)a_lookupedits[i], "kode");
						}
					}
					catch
					{
						// On any failure the display text falls back to the value already read, so
						// the criterion is never without display text.
						ot_pq.fielddisplayvalue=ot_pq.fieldvalue;	
					}
					// Added whether or not the try block finished, because the filled-value check
					// above already passed.
					a_qry.Add(ot_pq);
				}
			}
			for (int i=0;i<a_checkedcomboboxes.Count;i++)
			{
				cObject.PanQuery ot_pq=GetOneQryField((Control)a_checkedcomboboxes[i]);
				if (ot_pq.fieldvalue!=null &&ot_pq.fieldvalue.Length>0) {a_qry.Add(ot_pq);}
			}
			for (int i=0;i<a_buttonedits.Count;i++)
			{
				cObject.PanQuery ot_pq=GetOneQryField((Control)a_buttonedits[i]);
				if (ot_pq.fieldvalue!=null &&ot_pq.fieldvalue.Length>0) {a_qry.Add(ot_pq);}
			}
			for (int i=0;i<a_checkedits.Count;i++)
			{
				// The field description comes entirely from the cControl tag, so check edits
				// without a Tag are skipped.
				if (((Control)a_checkedits[i]).Tag!=null)
				{
					cObject.PanQuery ot_pq=new cObject.PanQuery();
					ot_pq.tablename=((cControl)((Control)a_checkedits[i]).Tag).FieldTable;
					ot_pq.fieldname=((cControl)((Control)a_checkedits[i]).Tag).FieldName;
					ot_pq.fieldtext=((cControl)((Control)a_checkedits[i]).Tag).FieldCaption;
					ot_pq.fieldtype="CheckEdit";
					ot_pq.validatetype=((cControl)((Control)a_checkedits[i]).Tag).ControlValidateType;
					ot_pq.validatesql=((cControl)((Control)a_checkedits[i]).Tag).ControlValidate;
					// Only a ticked box becomes a criterion, carrying the editor's ValueChecked as
					// its value. An unchecked box adds nothing to the list.
					if (((DevExpress.XtraEditors.CheckEdit)a_checkedits[i]).Checked)
					{
						ot_pq.fieldvalue=((DevExpress.XtraEditors.CheckEdit)a_checkedits[i]).Properties.ValueChecked.ToString();	
						a_qry.Add(ot_pq);
					}
					else
					{
						ot_pq.fieldvalue=((DevExpress.XtraEditors.CheckEdit)a_checkedits[i]).Properties.ValueUnchecked.ToString();	
					}

				}
			}
			// For the categories "R", "K" and "BRUKSRETT", a fixed criterion nivaa = 3 on table
			// utstyr is appended last, even when no editor was filled.
			if (s_pancategory=="R" || s_pancategory=="K" || s_pancategory=="BRUKSRETT")
			{
				cObject.PanQuery ot_pq=new cObject.PanQuery();
				ot_pq.tablename="utstyr";
				ot_pq.fieldname="nivaa";
				ot_pq.fieldtype="NUMBER";
				ot_pq.fieldvalue="3";;
				ot_pq.validatetype="TEKST";
				a_qry.Add(ot_pq);
			}

			return a_qry;
		}
		/// <summary>
		/// Reads one column of the lookup's data source at its current ItemIndex. Returns an empty
		/// string when there is no lookup, the value is null or empty, no row is selected
		/// (ItemIndex -1), or the column is not found under either spelling.
		/// </summary>
		private string GetValueFromLookUpEdit(DevExpress.XtraEditors.LookUpEdit lookUpEdit, string columnName)
		{
			string value = string.Empty;
			if (lookUpEdit != null && lookUpEdit.EditValue != null && lookUpEdit.EditValue.ToString().Length > 0 && lookUpEdit.ItemIndex > -1)
			{	
				object tempValue = lookUpEdit.Properties.GetDataSourceValue(columnName, lookUpEdit.ItemIndex);
				if (tempValue == null)
				{
					// Retries with the upper-cased name, e.g. "kode" then "KODE", for data sources
					// whose column names differ in case.
					tempValue = lookUpEdit.Properties.GetDataSourceValue(columnName.ToUpper(), lookUpEdit.ItemIndex);
				}

				if (tempValue != null)
				{
					value = tempValue.ToString();
				}
			}

			return value;
		}
		private bool IsFieldNameContainingKLevelValue(string fieldName)
		{
			// The pattern is unanchored and runs on the upper-cased name, so lower-case names such
			// as "abk3" also match.
			Regex aRegex = new Regex(@"K\d");
			if (aRegex.Match(fieldName.ToUpper()).Success == true)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Puts saved search criteria back into the editors they were taken from: every criterion is
		/// tried against every editor, and CheckQueryField decides whether they match (b_rep lets
		/// hidden editors match too). A check edit is ticked for "J" or "-1". A null list does nothing.
		/// </summary>
		public void SetQuery(ArrayList qry_list, bool b_rep)
		{
			if (qry_list == null)
				return;
			// Every criterion is tried against every editor, so a later criterion that matches the
			// same editor overwrites an earlier one.
			for (int i=0;i<qry_list.Count;i++)
			{
				cObject.PanQuery qry = (cObject.PanQuery)qry_list[i];
				for (int ind=0;ind<a_txb_tags.Count;ind++)
				{
					if (CheckQueryField(qry, (Control)a_txb_tags[ind], b_rep))
						((DevExpress.XtraEditors.BaseEdit)a_txb_tags[ind]).EditValue=qry.fieldvalue;
				}
				for (int ind=0;ind<a_checkedits.Count;ind++)
				{
					// This only ever ticks a box; a criterion with any other value leaves the box
					// in its current state.
					if (CheckQueryField(qry, (Control)a_checkedits[ind], b_rep) && (qry.fieldvalue == "J" || qry.fieldvalue == "-1"))
						((DevExpress.XtraEditors.CheckEdit)a_checkedits[ind]).Checked=true;
				}
				for (int ind=0;ind<a_lookupedits.Count;ind++)
				{
					// Lookups without a Tag are skipped before CheckQueryField is called.
					if (((Control)a_lookupedits[ind]).Tag != null && CheckQueryField(qry, (Control)a_lookupedits[ind], b_rep))
						((DevExpress.XtraEditors.BaseEdit)a_lookupedits[ind]).EditValue=qry.fieldvalue;
				}
				for (int ind=0;ind<a_checkedcomboboxes.Count;ind++)
				{
					// Checked combo boxes must also match on table and field name themselves.
					if (CheckQueryField(qry, (Control)a_checkedcomboboxes[ind], b_rep)
						&& qry.tablename.ToLower() == ((cControl)((Control)a_checkedcomboboxes[ind]).Tag).FieldTable.ToLower()
						&& qry.fieldname.ToLower() == ((cControl)((Control)a_checkedcomboboxes[ind]).Tag).FieldName.ToLower())
						((DevExpress.XtraEditors.BaseEdit)a_checkedcomboboxes[ind]).EditValue=qry.fieldvalue;
				}
				for (int ind=0;ind<a_mruedits.Count;ind++)
				{
					if (CheckQueryField(qry, (Control)a_mruedits[ind], b_rep))
						((DevExpress.XtraEditors.BaseEdit)a_mruedits[ind]).EditValue=qry.fieldvalue;
				}
				for (int ind=0;ind<a_specialcomboboxes.Count;ind++)
				{
					if (CheckQueryField(qry, (Control)a_specialcomboboxes[ind], b_rep))
						((DevExpress.XtraEditors.BaseEdit)a_specialcomboboxes[ind]).EditValue=qry.fieldvalue;
				}
				for (int ind=0;ind<a_buttonedits.Count;ind++)
				{
					if (CheckQueryField(qry, (Control)a_buttonedits[ind], b_rep))
						((DevExpress.XtraEditors.BaseEdit)a_buttonedits[ind]).EditValue=qry.fieldvalue;
				}
				for (int ind=0;ind<a_dateedits.Count;ind++)
				{
					if (CheckQueryField(qry, (Control)a_dateedits[ind], b_rep))
						((DevExpress.XtraEditors.BaseEdit)a_dateedits[ind]).EditValue=qry.fieldvalue;
				}
			}
		}
		/// <summary>
		/// Sets every editor's value to null. Check edits go to the Indeterminate state rather than
		/// unchecked, so a cleared panel shows neither yes nor no.
		/// </summary>
		public void ClearControlValues()
		{
			for (int i=0;i<a_txb_tags.Count;i++)
			{
				((DevExpress.XtraEditors.BaseEdit)a_txb_tags[i]).EditValue=null;
			}
			for (int i=0;i<a_checkedits.Count;i++)
			{
				((DevExpress.XtraEditors.CheckEdit)a_checkedits[i]).CheckState=System.Windows.Forms.CheckState.Indeterminate;
			}
			for (int i=0;i<a_lookupedits.Count;i++)
			{
				((DevExpress.XtraEditors.BaseEdit)a_lookupedits[i]).EditValue=null;
			}
			for (int i=0;i<a_checkedcomboboxes.Count;i++)
			{
				((DevExpress.XtraEditors.BaseEdit)a_checkedcomboboxes[i]).EditValue=null;
			}
			for (int i=0;i<a_mruedits.Count;i++)
			{
				((DevExpress.XtraEditors.BaseEdit)a_mruedits[i]).EditValue=null;
			}
			for (int i=0;i<a_specialcomboboxes.Count;i++)
			{
				((DevExpress.XtraEditors.BaseEdit)a_specialcomboboxes[i]).EditValue=null;
			}
			for (int i=0;i<a_buttonedits.Count;i++)
			{
				((DevExpress.XtraEditors.BaseEdit)a_buttonedits[i]).EditValue=null;
			}
			for (int i=0;i<a_dateedits.Count;i++)
			{
				((DevExpress.XtraEditors.BaseEdit)a_dateedits[i]).EditValue=null;
			}
			for (int i=0;i<a_memoedits.Count;i++)
			{
				((DevExpress.XtraEditors.BaseEdit)a_memoedits[i]).EditValue=null;
			}
		}
		#region Utility functions for post of panel objects

		/// <summary>
		/// Posts the detail grids, saves property data, and then saves each sub form that reports
		/// pending changes. Returns true if any sub form reported "Save", even when its Save call
		/// returned false.
		/// </summary>
		public bool PostDataChanges()
		{
			bool b_dataupdated=false;
			//ikke nødvendig, egentlig
			for (int i=0;i<a_detgrids.Count;i++)
			{
				((cJTDetailGridControl)a_detgrids[i]).PostDataChanges();
			}

			//Have to save properties before child nodes since this could be an EGENHETGR with EGENHETENHET
			//children that have hendblogg which all are EGENHETGR children - too messy
			//Hendelsesinfo has to be saved first since saving this replaces all logg and proerties fosr a primary variant
			if (b_properties)
			{
				DataTable dt_properties=GetPropertyData();
				// Properties are written in "Save" mode before the sub form loop below, for the
				// ordering reason given in the comment above.
				UpdateProperties(dt_properties,"Save");
			}

			for (int i=0;i<a_subforms.Count;i++)
			{
				// Only sub forms whose SaveChanges(false) answers "Save" are saved and announced;
				// the others are left untouched.
				if (((cForm)a_subforms[i]).SaveChanges(false)=="Save") 
				{
					b_dataupdated=true;
					
					// AcceptChanges runs only after a successful Save, so a failed save leaves the
					// DataSet's changes pending for a later attempt.
					if (((cForm)a_subforms[i]).Save())
					{
						((cForm)a_subforms[i]).FormDataSet.AcceptChanges();
					}

					//5.4.08 Nytt, fyller ut formulæret med det som ble lagret ////////////////
					if (jtdetpaneldataupdated != null)
					{ 
						// Raised once for each sub form that had changes, whatever Save returned,
						// with the sub form as the sender.
						jtdetpaneldataupdated(a_subforms[i], new cJTEventArgs("SubFormUpdated"));
					}
				}
			}

			return b_dataupdated;
		}
		/// <summary>
		/// Stores the id first, so later calls to the parameterless overload keep using it.
		/// </summary>
		public void UpdatePicture(string simage_id)
		{
			s_image_id=simage_id;
			UpdatePicture();
		}

		/// <summary>
		/// Chooses the image by the picture box's Name. "DOC_TYPE" shows the file icon for the
		/// first document row's file name. "IMAGE_ID" loads a thumbnail from the database, or the
		/// default image when the id is empty or "0". Any other name, or missing data, clears the
		/// picture.
		/// </summary>
		public void UpdatePicture()
		{
			//når ny tegning eller ved ny panel data
			if (pic_thb!=null)
			{
				System.Drawing.Image img=null;
					
				if (pic_thb.Name=="DOC_TYPE")	//for tegning i ny panel mode bare
				{
					// Only the first row of t110dok_dokument is used; a missing table or one with
					// no rows leaves img null.
					if (ds_object!= null && ds_object.Tables["t110dok_dokument"]!=null && ds_object.Tables["t110dok_dokument"].Rows.Count>0)
					{

						string s_filename=ds_object.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
						
						if (s_filename.Length>0)
						{
							img=WelriLix.cFDVImageRes.GetJTImage(cDocument.GetFileIcon(s_filename));						
						}
					}
				}
				else if (pic_thb.Name=="IMAGE_ID" && s_image_id!=null)
				{
					//kan være s_image_id=0 fra definisjon av default
					if (s_image_id.Length>0 && s_image_id!="0")
					{
						// The thumbnail is fetched through activeconn, so this needs an open
						// connection whenever an id is set.
						img=FDVLib.cImages.GetThbForListFromDB(activeconn,s_image_id);
					}
					else if (s_image_id.Length==0 || s_image_id=="0")
					{
						if (pic_thb.Name=="IMAGE_ID")
						{
							img=HelpClasses.DefaultImageI();
						}
					}
				}

				// A null img still clears the picture, so the previous object's image does not
				// stay on screen.
				if (img!=null)
				{
					pic_thb.Image=img;
				}
				else
				{
					pic_thb.Image=null;
				}
			}
		}

		/// <summary>
		/// Returns the active node of the list grid at the given index. Returns null when list
		/// grids are off or the index is at or past the end of the list.
		/// </summary>
		public cNodeType GetActiveGridNode(int i_gridindex)
		{
			if (b_listgrid && a_listgrids.Count>i_gridindex)
			{
				return ((cJTDetailListGrid)a_listgrids[i_gridindex]).GetActiveListNode();
			}
			return null;
		}

		/// <summary>
		/// Asks each sub form for its pending state with SaveChanges(false). Unlike
		/// PostDataChanges, nothing is saved here. Returns true if at least one form answers
		/// "Save".
		/// </summary>
		public bool SubFormsHaveChanges()
		{
			//Dette er grunnen til at form må selectes i editen og ikke trenger å zk LOSTFOCUS!!!!!
			//Events som kanselerer
			//Valg av annen node, lukke vindu, lagring av data for tab base
			//Ved valg av annen <form må ha en SAVE eller RESET feilmelding
			bool b_dataupdated=false;
			for (int i=0;i<a_subforms.Count;i++)
			{
				if (((cForm)a_subforms[i]).SaveChanges(false)=="Save") 
				{
					b_dataupdated=true;
				}
			}
			return b_dataupdated;
		}
		#endregion

		#region Data

		/// <summary>
		/// Convenience overload for a normal load, not a search.
		/// </summary>
		public void UpdatePanelData(string sobject, string scategory, string sproptype)
		{
			UpdatePanelData(sobject, scategory, sproptype, false);
		}
		/// <summary>
		/// Loads one object into the panel in this order: sub forms, properties, detail grids,
		/// lookup, MRU and checked combo sources, list grids, button edit arguments, then styles. A
		/// DatabaseException shows its database message and any other exception goes to
		/// ExceptionHandling. In both cases the remaining steps are skipped.
		/// </summary>
		public void UpdatePanelData(string sobject, string scategory, string sproptype, bool b_search)
		{
			try
			{
				// Must be set before the sub form loop, because UpdateOneSubForm reads s_panobjid
				// to find each sub form's node.
				s_panobjid=sobject;

				for (int i=0;i<a_subforms.Count;i++)
				{
					UpdateOneSubForm(i);
				}

				if (b_properties)
				{
					//pan og PropertyDock har samme Jtype når panel benyttet til subform
					//Når en panel er oppe som egen form, eks mangel, så er der ikke noen widow.I_type

					DataTable dt_properties=GetPropertyData();
					// In search mode the property controls are prepared even when there is no
					// property data.
					if (dt_properties!=null || b_search)
					{
						if (sproptype != null && grp_properties != null)
						{
							// grp_properties.Tag holds a string array: element 1 is compared with
							// the requested property type, and element 0 is passed to
							// CreateObjectProperties. Controls are rebuilt only when the type
							// changed or the property panel is empty.
							if (sproptype != ((string[])grp_properties.Tag)[1].ToString() || pan_properties.Controls.Count==0)
							{
								CreateObjectProperties(((string[])grp_properties.Tag)[0].ToString(), sproptype, false);
							}
						}
						// Fill from data only when property indexes exist; otherwise reset the
						// property controls.
						if (al_propertyindexes.Count>0)
						{
							UpdateProperties(dt_properties,"Get");
						}
						else
						{
							ClearProperties();
						}
					}
					else
					{
						ClearProperties();
					}
				}
				for (int i=0;i<a_detgrids.Count;i++)
				{
					((cJTDetailGridControl)a_detgrids[i]).UpdateData(sobject);
				}
				for (int i=0;i<a_lookupedits.Count;i++)
				{
					cJTLookUpEdit lu_edit=(cJTLookUpEdit)a_lookupedits[i];
					FillLookUpEdit(ref lu_edit);
				}
				for (int i=0;i<a_mruedits.Count;i++)
				{
					cJTMRUEdit dl_edit=(cJTMRUEdit)a_mruedits[i];
					FillMRUEdit(ref dl_edit);
				}
				for (int i=0;i<a_checkedcomboboxes.Count;i++)
				{
					cJTCheckedComboBoxEdit cb_edit=(cJTCheckedComboBoxEdit)a_checkedcomboboxes[i];
					FillCheckedComboBoxEdit(ref cb_edit);
				}
				for (int i=0;i<a_listgrids.Count;i++)
				{
					((cJTDetailListGrid)a_listgrids[i]).UpdateData(sobject);
				}
				for (int i=0;i<a_buttonedits.Count;i++)
				{
					((cJTCodeTextEdit)a_buttonedits[i]).CustomArg=sobject;
				}
				if (s_tablename!=null && s_tablename.Length>0)
				{
                    // Styles are driven by the first row of the panel's own table in
                    // DBValObject.DSObject; they are skipped when that table is missing or has no
                    // rows.
                    if (DBValObject.DSObject.Tables[s_tablename] != null && DBValObject.DSObject.Tables[s_tablename].Rows.Count > 0)
                    {
						DataRow d_row=DBValObject.DSObject.Tables[s_tablename].Rows[0];
						for (int i=0;i<a_styles.Count;i++)
						{
							((GaldeVik.JTStyleView)a_styles[i]).UpdateStyle(d_row);
						}
                    }
				}
			}
			catch (DatabaseException ex)
			{
				cUserMessage.ShowMessage(ex.DatabaseMessage);
			}
			catch (Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}
		}
		#endregion

		#region Sub Forms

		/// <summary>
		/// //To be used with resolution setting. Edited older version from QuadaNix
		/// </summary>
		/// <param name="i_subformindex"></param>
		public void UpdateOneSubForm(int i_subformindex)
		{
			// Finds the node for this sub form's name and the current object id, so s_panobjid
			// must already hold the new object.
			cNodeType updnode=GridSupport.GetSubFormNode(((cForm)a_subforms[i_subformindex]).SubFormName,s_panobjid);
			UpdateOneSubForm(i_subformindex,updnode);
		}
		/// <summary>
		/// First offers to save the current form's pending changes, unless the application is
		/// read-only. It then compares the wanted detail type with the form's own type. On a
		/// mismatch, the form is replaced in the same parent, keeping its name and text. Otherwise
		/// the form reloads data for the node. The form in the slot is validated in "Get" mode at
		/// the end.
		/// </summary>
		public void UpdateOneSubForm(int i_subformindex,cNodeType updnode)
		{
			//Bundet til panelformene som er renessede eller dem som er benyttet til å vise
			//panel widowene, noe de kan benyttes til
			//Later det some forskjell hva type-form som brukes. Egne form eller FDV standar udermenyer

			//Hvis det gjøres mye her må det tas vurderinger før det skrives data til det nye formet

            cForm or_curform = (cForm)a_subforms[i_subformindex];
            if (or_curform != null && !cStartData.JTReadOnly)
            {
                // "Save" saves, "Reset" or "Cancel" leave the form as it is, and any other answer
                // clears its data set before the reload.
                string s_return = or_curform.SaveChanges(true, false);
                if (s_return == "Save")
                {
                    or_curform.Save();
                }
                else if (s_return == "Reset" || s_return == "Cancel")
                {
                }
                else
                {	// Hvis ikke avbrutt eller reset av changes
                    or_curform.ClearDataSet();	// kan være kall andre steder også
                }
            }

			string s_frmtype=null;
			// A null node always maps to the "EMPTY" type, so the code below never reads from a
			// null node.
			if (updnode==null)
			{
				s_frmtype="EMPTY";	//den eneste måten å fikse den på
			}
			else
			{
				s_frmtype=cDetails.GetDetailFormType(activeconn,updnode.ObjectCategory,updnode,"Get");
			}
			// For example, a form of type "EMPTY" meeting a node of another type is replaced. Two
			// equal types keep the existing instance.
			if (s_frmtype!=or_curform.DetailType)
			{
				Control tmp_parent=((Control)or_curform).Parent;
				string s_name=or_curform.SubFormName;
				string s_text=((Control)or_curform).Text;

				// Clears every control of the parent, so the parent is expected to host only this
				// sub form.
				tmp_parent.Controls.Clear();

				cForm or_newform=null;
				if (s_frmtype=="EMPTY")
				{
					or_newform=new cEmptyForm(activeconn);
				}
				else
				{
					or_newform=cDetails.DetailType(activeconn,updnode,"Get",true);
				}
				or_newform.SubForm=true;
				((Control)or_newform).Text=s_text;
				((Control)or_newform).Name=s_name;
				or_newform.SubFormName=s_name;
				((Control)or_newform).Dock=DockStyle.Fill;
				tmp_parent.Controls.Add(((Control)or_newform));
				// The list slot is pointed at the new form before the old one is disposed, so the
				// panel keeps no reference to a disposed form.
				a_subforms[i_subformindex]=or_newform;
				or_curform.Dispose();
				or_curform=or_newform;
			}
			else if (or_curform.DetailType!="EMPTY")
			{
				// Reaching here means the type equals DetailType and is not "EMPTY", which rules
				// out the null node case, so updnode is non-null.
				or_curform.GetData(updnode.NodeCode);
			}

			if (or_curform!=null)
			{	//Validerer formet 1.7.2010 pga egne Lagerform som dt_knytn til lagerb, deadline er bare satt hvis dt_knytn>'G'
				or_curform.ValidateForm("Get");
			}
		}
		/// <summary>
		/// Removes each sub form from its parent, disposes it, and clears its slot. The list is
		/// left empty, and an empty list is left as it is.
		/// </summary>
		public void ReleaseSubForms()
		{
			if (a_subforms.Count>0)
			{
				for (int i=0;i<a_subforms.Count;i++)
				{
					((Control)((cForm)a_subforms[i])).Parent.Controls.Remove(((Control)((cForm)a_subforms[i])));
					((Component)((cForm)a_subforms[i])).Dispose();
					a_subforms[i]=null;
				}
				a_subforms.Clear();
			}
		}

		#endregion
				
		#region Reading Panel Properties

		/// <summary>
		/// Builds the Select String for the objektledetekster table
		/// </summary>
		private string GetSelectSQL()
		{
			// cStartData.KonfTableSuffix is appended to the table name, so the same column list is
			// read from whichever objektledetekster table the suffix selects.
			return "select kategori, nivaa, variant, skjermopplosning, brukerid, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, tabellnavn, felttype, listtype, lovtype, lovsql, validatetype, validatesql, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, webcol, webrow, vis, obligatorisk, font, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, feltlengde, oppdaterbart, defaultverdi, modul, sortering from objektledetekster"+cStartData.KonfTableSuffix;
		}
		/// <summary>
		/// Returns a condition without the "where" keyword, with every value quoted through
		/// SqlText. When b_extratabs is set, it also requires metadata = 'J' and stores svariant in
		/// s_dettype as a side effect.
		/// </summary>
		private string GetWhereSQL(string sfelttype, string s_userid, string scategory, string svariant)
		{
			string s_where="";
			if (b_extratabs)
			{ 	//for grunndata saa velges variant istedet for brukerid
				s_where=" brukerid = '"+SqlText(s_userid)+"' and felttype <> 'FORMSPECIFIC' and (visformreport = 'B' or visformreport = 'F') and vis <> 'N' and tabpage = '"+SqlText(sfelttype)+"' and kategori = '"+SqlText(scategory)+"' and variant = '"+SqlText(svariant)+"' and skjermopplosning = '"+SqlText(s_screenresolution)+"' and metadata = 'J'";
				s_dettype=svariant;
			}
			else
			{
				s_where=" brukerid = '"+SqlText(s_userid)+"' and felttype <> 'FORMSPECIFIC' and (visformreport = 'B' or visformreport = 'F') and vis <> 'N' and tabpage = '"+SqlText(sfelttype)+"' and kategori = '"+SqlText(scategory)+"' and variant = '"+SqlText(svariant)+"' and skjermopplosning = '"+SqlText(s_screenresolution)+"'";
			}
			return s_where;
		}
		private static string SqlText(string s_value)
		{
			// Doubles single quotes, so ab'c becomes ab''c inside the literal. A null value
			// becomes an empty string.
			return s_value==null ? "" : s_value.Replace("'","''");
		}
		#endregion

		#region Databinding Stuff
		/// <summary>
		/// Binds every editor list to the grid's BindingSource. Unlike UpdatePanelBinding, this
		/// uses each control's Name as the data member.
		/// </summary>
		public void UpdatePanelBindingFromGrid(System.Windows.Forms.BindingSource grid_binding)
		{
			for (int i=0;i<a_txb_tags.Count;i++)
			{
				Control obj_field=((Control)a_txb_tags[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_lookupedits.Count;i++)
			{
				Control obj_field=((Control)a_lookupedits[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_checkedcomboboxes.Count;i++)
			{
				Control obj_field=((Control)a_checkedcomboboxes[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_mruedits.Count;i++)
			{
				Control obj_field=((Control)a_mruedits[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_buttonedits.Count;i++)
			{
				Control obj_field=((Control)a_buttonedits[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_checkedits.Count;i++)
			{
				Control obj_field=((Control)a_checkedits[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_dateedits.Count;i++)
			{
				Control obj_field=((Control)a_dateedits[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_specialcomboboxes.Count;i++)
			{
				Control obj_field=((Control)a_specialcomboboxes[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_memoedits.Count;i++)
			{
				Control obj_field=((Control)a_memoedits[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_timeedits.Count;i++)
			{
				Control obj_field=((Control)a_timeedits[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
			for (int i=0;i<a_imagecontrols.Count;i++)
			{
				Control obj_field=((Control)a_imagecontrols[i]);
				UpdateOneGridBinding(grid_binding,obj_field);
			}
		}
		/// <summary>
		/// Acts only on controls whose cControl tag has DataBinded set. A FieldType starting with
		/// "LISTBOX" binds SelectedValue, one starting with "IMAGE" binds Image, and any other
		/// binds EditValue. The length checks keep Substring within range, e.g. "IMAGE" has length
		/// 5 and passes the check Length &gt; 4. Any error is shown as a message, and the caller
		/// moves on to the next control.
		/// </summary>
		private static void UpdateOneGridBinding(System.Windows.Forms.BindingSource grid_binding, Control obj_field)
		{
            try
            {
                cControl ot_parm = (cControl)obj_field.Tag;
                if (ot_parm.DataBinded)
                {
                    string s_cold = "EditValue";
                    if (ot_parm.FieldType.Length > 6 && ot_parm.FieldType.Substring(0, 7) == "LISTBOX")
                    {
                        s_cold = "SelectedValue";
                    }
                    else if (ot_parm.FieldType.Length > 4 && ot_parm.FieldType.Substring(0, 5) == "IMAGE")
                    {
                        s_cold = "Image";
                    }

                    // Existing bindings are removed first, because DataBindings.Add throws when
                    // the same property is already bound.
                    obj_field.DataBindings.Clear();
                    obj_field.DataBindings.Add(s_cold, grid_binding, obj_field.Name);
                }
            }
            catch (Exception ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
		}

		/// <summary>
		/// Removes all bindings from every editor list. Lists that are null are skipped, so this is
		/// safe to call before the lists exist.
		/// </summary>
		public void ClearDataBinding()
		{
			if (a_txb_tags!=null)
			{
				for (int i=0;i<a_txb_tags.Count;i++)
				{
					((Control)a_txb_tags[i]).DataBindings.Clear();
				}
			}
			if (a_lookupedits!=null)
			{
				for (int i=0;i<a_lookupedits.Count;i++)
				{
					((Control)a_lookupedits[i]).DataBindings.Clear();
				}
			}
			if (a_checkedcomboboxes!=null)
			{
				for (int i=0;i<a_checkedcomboboxes.Count;i++)
				{
					((Control)a_checkedcomboboxes[i]).DataBindings.Clear();
				}
			}
			if (a_specialcomboboxes!=null)
			{
				for (int i=0;i<a_specialcomboboxes.Count;i++)
				{
					((Control)a_specialcomboboxes[i]).DataBindings.Clear();
				}
			}
			if (a_mruedits!=null)
			{
				for (int i=0;i<a_mruedits.Count;i++)
				{
					((Control)a_mruedits[i]).DataBindings.Clear();
				}
			}
			if (a_buttonedits!=null)
			{
				for (int i=0;i<a_buttonedits.Count;i++)
				{
					((Control)a_buttonedits[i]).DataBindings.Clear();
				}
			}
			if (a_checkedits!=null)
			{
				for (int i=0;i<a_checkedits.Count;i++)
				{
					((Control)a_checkedits[i]).DataBindings.Clear();
				}
			}
			if (a_dateedits!=null)
			{
				for (int i=0;i<a_dateedits.Count;i++)
				{
					((Control)a_dateedits[i]).DataBindings.Clear();
				}
			}
			if (a_memoedits!=null)
			{
				for (int i=0;i<a_memoedits.Count;i++)
				{
					((Control)a_memoedits[i]).DataBindings.Clear();
				}
			}
			if (a_timeedits!=null)
			{	
				for (int i=0;i<a_timeedits.Count;i++)
				{
					((Control)a_timeedits[i]).DataBindings.Clear();
				}
			}
			if (a_imagecontrols!=null)
			{	
				for (int i=0;i<a_imagecontrols.Count;i++)
				{
					((Control)a_imagecontrols[i]).DataBindings.Clear();
				}
			}
		}
		/// <summary>
		/// Same property choice as UpdateOneGridBinding, but the data member is "table.field" in
		/// the DataSet. For example, FieldTable t110dok_dokument and FieldName dok_filnavn bind to
		/// "t110dok_dokument.dok_filnavn". A missing table or column surfaces as a message from the
		/// catch.
		/// </summary>
		public void UpdateOneBinding(DataSet FormDataSet, Control obj_field)
		{
			try
			{
				cControl ot_parm=(cControl)obj_field.Tag;
				if (ot_parm.DataBinded)
				{
					string s_cold="EditValue";
					if (ot_parm.FieldType.Length>6 && ot_parm.FieldType.Substring(0,7)=="LISTBOX")
					{
						s_cold="SelectedValue";						
					}
					else if (ot_parm.FieldType.Length>4 && ot_parm.FieldType.Substring(0,5)=="IMAGE")
					{
						s_cold="Image";	
					}

					obj_field.DataBindings.Clear();
					obj_field.DataBindings.Add(s_cold, FormDataSet, ot_parm.FieldTable+"."+ot_parm.FieldName);
				}
			}
			catch (Exception ex)
			{
				FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
			}

		}
		/// <summary>
		/// Does nothing in "Search" mode, so the editors stay unbound and free to hold search
		/// criteria.
		/// </summary>
		public void UpdatePanelBinding(DataSet FormDataSet)
		{
			if (s_formmode!="Search")
			{
				if (a_txb_tags!=null)
				{
					for (int i=0;i<a_txb_tags.Count;i++)
					{
						Control obj_field=((Control)a_txb_tags[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_lookupedits!=null)
				{
					for (int i=0;i<a_lookupedits.Count;i++)
					{
						Control obj_field=((Control)a_lookupedits[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_checkedcomboboxes!=null)
				{
					for (int i=0;i<a_checkedcomboboxes.Count;i++)
					{
						Control obj_field=((Control)a_checkedcomboboxes[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_specialcomboboxes!=null)
				{
					for (int i=0;i<a_specialcomboboxes.Count;i++)
					{
						Control obj_field=((Control)a_specialcomboboxes[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_mruedits!=null)
				{
					for (int i=0;i<a_mruedits.Count;i++)
					{
						Control obj_field=((Control)a_mruedits[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_buttonedits!=null)
				{
					for (int i=0;i<a_buttonedits.Count;i++)
					{
						Control obj_field=((Control)a_buttonedits[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_checkedits!=null)
				{
					for (int i=0;i<a_checkedits.Count;i++)
					{
						Control obj_field=((Control)a_checkedits[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_dateedits!=null)
				{
					for (int i=0;i<a_dateedits.Count;i++)
					{
						Control obj_field=((Control)a_dateedits[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_memoedits!=null)
				{
					for (int i=0;i<a_memoedits.Count;i++)
					{
						Control obj_field=((Control)a_memoedits[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_timeedits!=null)
				{	// Setter lik som de andre, binder en control til en database verdi
					// Det som ble spesielt laget for timeedits var null setting som er i update binding
					for (int i=0;i<a_timeedits.Count;i++)
					{
						Control obj_field=((Control)a_timeedits[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
				if (a_imagecontrols!=null)
				{	
					for (int i=0;i<a_imagecontrols.Count;i++)
					{
						Control obj_field=((Control)a_imagecontrols[i]);
						UpdateOneBinding(FormDataSet,obj_field);
					}
				}
			}

		}

		#endregion
	}
}
