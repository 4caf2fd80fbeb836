/*
 * Presents a report's parameter fields in a detail panel and turns what the user enters into a
 * query list. The constructor builds the panel through SetDetPanel, which calls SetFields to
 * prefill the editors, then either loads a supplied dataset into the data object or starts a new
 * record for the node. SetFields picks its source from the current node: with no SQL text it uses
 * each control's default value, otherwise it uses the extended parameter list derived from that
 * node. Callers can push a list into the panel with SetQuery and read the result back with
 * GetQuery.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using DevExpress.XtraBars;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVDBLobs;
using FDVUserMessage;
using ElneRel;
using SeldaNex;



namespace QuadaNix
{
	public class cReportSortParamForm : cForm
	{
		/// <summary>
		/// Released in Dispose when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Empty context menu created in the constructor and set as the form's menu.
		/// </summary>
		private System.Windows.Forms.ContextMenu mnu_doc;
		/// <summary>
		/// Node the form was opened for; SetFields checks its SQLText to choose between control
		/// defaults and stored parameter values.
		/// </summary>
		private FDVSQL.cNodeType currentRep;

		public cReportSortParamForm(DatabaseHandler conn)
		{
		}

		public cReportSortParamForm(DatabaseHandler conn, FDVSQL.cNodeType jtnode, string s_category,string s_event,DataSet ds_query)
			:base(conn,jtnode,s_category,s_event)
		{
            try
            {
                this.InitializeComponent();

                this.FormObjectVariant = jtnode.ObjectCatType;
                // Must be assigned before SetDetPanel, because SetDetPanel calls SetFields, which
                // reads currentRep.SQLText; if this came later, SetFields would fail inside its
                // catch-all and no field would be filled.
                this.currentRep = jtnode;

                // A panel that cannot be built disposes the form, and execution then continues
                // with the steps below.
                if (!this.SetDetPanel())
                {
                    this.Dispose();
                }
                
                // A dataset whose first table has at least one row goes to the data object; a null
                // dataset or an empty first table starts a new record from the node code.
                // Tables[0] is read directly, so a non-null dataset must hold at least one table.
                if (ds_query != null && ds_query.Tables[0].Rows.Count > 0)
                {
                    ((cUserQuery)(object)this.dbval_object).SetDataSet(ds_query);
                }
                else
                {
                    NewRecord(jtnode.NodeCode, s_category);
                }

                this.mnu_doc = new ContextMenu();
                this.ContextMenu = this.mnu_doc;
            }
            catch (DatabaseException de)
            {
                // Database errors show their message but leave the form open.
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception exc)
            {
                // Known message strings decide the outcome: "FileNotFound" rolls back the form's
                // active connection and then disposes, "DataNotFound" and "NoPrivilegies" only
                // dispose, and any other exception goes to the general handler.
                if (exc.Message == "FileNotFound")
                {
                    this.formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (exc.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (exc.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ExceptionHandling(exc);
                }
            }
		}

        /// <summary>
        /// Adds nothing to the base implementation.
        /// </summary>
        public override string SaveChanges()
		{
			return base.SaveChanges();
		}

        /// <summary>
        /// Splits the list at a "SEPERATOR" entry: items before the first separator count as basic,
        /// items after it as extended, and separator entries are dropped. Only the extended items
        /// reach the panel, passed with true. For example [A, SEPERATOR, B, C] gives basic [A] and
        /// sends [B, C]; a list with no separator sends an empty list.
        /// </summary>
        public void SetQuery(ArrayList qrylist)
        {
            ArrayList basicQuery = new ArrayList();
            ArrayList extendedQuery = new ArrayList();
            cObject.PanQuery panQuery;
            bool isBasicQuery = false;

            for (int i = 0; i < qrylist.Count; i++)
            {
                panQuery = (cObject.PanQuery)qrylist[i];
                if (panQuery.fieldtype == "SEPERATOR")
                {
                    isBasicQuery = true;
                }
                else if (isBasicQuery)
                {
                    extendedQuery.Add(panQuery);
                }
                else
                {
                    basicQuery.Add(panQuery);
                }

            }
            this.pan_detpanel.SetQuery(extendedQuery, true);
        }

        /// <summary>
        /// Reports success without writing anything, so btn_save_Click goes straight on to closing.
        /// </summary>
        public override bool Save()
        {
            return true; 
        }
        
        /// <summary>
        /// Creates a new object only for a non-empty node code; null or "" leaves the data object
        /// untouched. The inherited callingnode is passed along with the category.
        /// </summary>
        public override void NewRecord(string s_nodecode,string scat)
        {
            if (s_nodecode != null && s_nodecode.Length > 0)
            {
                dbval_object.NewObject(s_nodecode, scat,callingnode);
            }
        }

        protected override bool SetDetPanel()
        {
            this.s_image_id = null;

            // The border, the data-updated handler and adding the panel to Controls happen only
            // when the base reports success.
            bool retv = base.SetDetPanel();
            if (retv)
            {
                this.pan_detpanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                this.pan_detpanel.jtdetpaneldataupdated += new System.EventHandler(this.pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(this.pan_detpanel);
            }

            // Runs even when the base call failed; SetFields' own catch-all absorbs any error from
            // an unusable panel.
            this.SetFields();
            return retv;
        }
        
        /// <summary>
        /// Prefills editors in the panel's four control lists (text, check, date, lookup). Each
        /// control's Tag must hold its cControl definition, and controls with a null Tag are
        /// skipped. The whole body sits in a catch-all, so an exception in any step silently stops
        /// every remaining fill.
        /// </summary>
        private void SetFields()
        {
            try
            {
                // No SQL text on the node: fill from each control's DefaultValue.
                if (currentRep.SQLText == null)
                {
                    //funktionelle felter
                    if (pan_detpanel.TextControlsVal != null)
                    {
                        for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                        {
                            if (((Control)pan_detpanel.TextControlsVal[i]).Tag != null)
                            {
                                cControl ctrl_temp = (cControl)((Control)pan_detpanel.TextControlsVal[i]).Tag;
                                // Text-list controls are handled by field type: one containing
                                // "DATO" is treated as a date edit, one containing "CHECKBOX" as a
                                // check edit, anything else as a text edit. The date case has its
                                // own empty catch, so an unparsable date leaves that editor
                                // unchanged and the loop continues.
                                if (ctrl_temp.FieldType.IndexOf("DATO") > -1)
                                {
                                    try
                                    {
                                        if (ctrl_temp.DefaultValue.Length > 0)
                                        { ((cJTDateEdit)pan_detpanel.TextControlsVal[i]).EditValue = (Convert.ToDateTime(ctrl_temp.DefaultValue)); }
                                        else
                                        { ((cJTDateEdit)pan_detpanel.TextControlsVal[i]).EditValue = (null); }
                                    }
                                    catch
                                    { }
                                }
                                else
                                {
                                    if (ctrl_temp.FieldType.IndexOf("CHECKBOX") > -1)
                                    {
                                        // Only the exact value "J" checks the box; "j", "" or any
                                        // other value unchecks it.
                                        if (ctrl_temp.DefaultValue == "J")
                                        { ((cJTCheckEdit)pan_detpanel.TextControlsVal[i]).Checked = true; }
                                        else
                                        { ((cJTCheckEdit)pan_detpanel.TextControlsVal[i]).Checked = false; }
                                    }
                                    else
                                    {
                                        // An empty default leaves the text editor's current value
                                        // in place.
                                        if (ctrl_temp.DefaultValue.Length > 0)
                                        { ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).EditValue = (ctrl_temp.DefaultValue); }
                                    }
                                }
                            }
                        }
                    }
                    if (pan_detpanel.CheckEdits != null)
                    {
                        for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
                        {
                            if (((Control)pan_detpanel.CheckEdits[i]).Tag != null)
                            {
                                if (((cControl)((Control)pan_detpanel.CheckEdits[i]).Tag).DefaultValue == "J")
                                { ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Checked = true; }
                                else
                                { ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Checked = false; }
                            }
                        }
                    }

                    if (pan_detpanel.DateEdits != null)
                    {
                        for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
                        {
                            if (((Control)pan_detpanel.DateEdits[i]).Tag != null)
                            {
                                cControl date_temp = (cControl)((Control)pan_detpanel.DateEdits[i]).Tag;
                                try
                                {
                                    // An empty default clears the date, and an unparsable one is
                                    // caught below and also clears it, unlike the date-typed text
                                    // controls above, which keep their value.
                                    if (date_temp.DefaultValue.Length > 0)
                                    { ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = (Convert.ToDateTime(date_temp.DefaultValue)); }
                                    else
                                    { ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = (null); }
                                }
                                catch
                                { ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = (null); }
                            }
                        }
                    }
                    if (pan_detpanel.LookupEdits != null)
                    {
                        for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                        {
                            if (((Control)pan_detpanel.LookupEdits[i]).Tag != null)
                            {
                                cControl lookup_temp = (cControl)((Control)pan_detpanel.LookupEdits[i]).Tag;
                                // An empty default leaves the lookup's current value in place.
                                if (lookup_temp.DefaultValue.Length > 0)
                                { ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).EditValue = (lookup_temp.DefaultValue); }
                            }
                        }
                    }
                }
                else
                {

                    ArrayList baseQuery = new ArrayList();
                    ArrayList extendedQuery = new ArrayList();
                    // The node's stored parameters are split into base and extended lists; only
                    // the extended list is used below, matched to controls by FieldName.
                    cElneRel.GetParamDetailsFromNode(currentRep, ref baseQuery, ref extendedQuery);


                    if (pan_detpanel.TextControlsVal != null)
                    {
                        for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                        {
                            if (((Control)pan_detpanel.TextControlsVal[i]).Tag != null)
                            {
                                cControl ctrl_temp = (cControl)((Control)pan_detpanel.TextControlsVal[i]).Tag;

                                // Every entry is scanned without stopping, so when several share a
                                // field name the last one wins; a control with no match keeps its
                                // current value.
                                for (int j = 0; j < extendedQuery.Count; j++)
                                {
                                    cObject.PanQuery panQuery = (cObject.PanQuery)extendedQuery[j];

                                    if (panQuery.fieldname == ctrl_temp.FieldName)
                                    {
                                        ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).EditValue = (panQuery.fieldvalue);
                                    }

                                }
                            }
                        }
                    }
                    if (pan_detpanel.CheckEdits != null)
                    {
                        for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
                        {
                            if (((Control)pan_detpanel.CheckEdits[i]).Tag != null)
                            {
                                cControl ctrl_temp = (cControl)((Control)pan_detpanel.CheckEdits[i]).Tag;

                                for (int j = 0; j < extendedQuery.Count; j++)
                                {
                                    cObject.PanQuery panQuery = (cObject.PanQuery)extendedQuery[j];
                                    if (panQuery.fieldname == ctrl_temp.FieldName)
                                    {
                                        // As with defaults, only "J" checks the box and any other
                                        // stored value unchecks it.
                                        if (panQuery.fieldvalue == "J")
                                        { ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Checked = true; }
                                        else
                                        { ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Checked = false; }
                                    }

                                }
                            }
                        }
                    }

                    if (pan_detpanel.DateEdits != null)
                    {
                        for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
                        {
                            if (((Control)pan_detpanel.DateEdits[i]).Tag != null)
                            {
                                cControl date_temp = (cControl)((Control)pan_detpanel.DateEdits[i]).Tag;

                                // Tracks whether any entry matched, so date editors with no stored
                                // value are cleared rather than keeping an old date. A non-empty
                                // value that Convert.ToDateTime cannot parse throws to the outer
                                // catch and ends all later fills.
                                Boolean set = false;
                                for (int j = 0; j < extendedQuery.Count; j++)
                                {
                                    cObject.PanQuery panQuery = (cObject.PanQuery)extendedQuery[j];
                                    if (panQuery.fieldname == date_temp.FieldName)
                                    {
                                        if (panQuery.fieldvalue.Length > 0)
                                        { ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = (Convert.ToDateTime(panQuery.fieldvalue)); }
                                        else
                                        { ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = (null); }
                                        set = true;
                                    }
                                }
                                if (!set)
                                {
                                    ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = (null);
                                }
                            }
                        }
                    }

                    if (pan_detpanel.LookupEdits != null)
                    {
                        for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                        {
                            if (((Control)pan_detpanel.LookupEdits[i]).Tag != null)
                            {
                                cControl lookup_temp = (cControl)((Control)pan_detpanel.LookupEdits[i]).Tag;
                                // Same rule as text controls: the last matching entry wins and
                                // unmatched lookups keep their value.
                                for (int j = 0; j < extendedQuery.Count; j++)
                                {
                                    cObject.PanQuery panQuery = (cObject.PanQuery)extendedQuery[j];
                                    if (panQuery.fieldname == lookup_temp.FieldName)
                                    {
                                        ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).EditValue = (panQuery.fieldvalue);
                                    }
                                }
                            }
                        }
                    }                    

                }
            }
            catch { }

			
		}
		

        /// <summary>
        /// Subscribed in SetDetPanel; the body is empty, so panel updates trigger no action here.
        /// </summary>
        private void pan_detpanel_jtdetpaneldataupdated(object sender, System.EventArgs e)
        {
            
        }
				
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose; base cleanup runs in
			// both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Name = "cSearchForm";
		}
		#endregion
		
		private void btn_save_Click(object sender, System.EventArgs e)
		{
                // Disposing the Parent closes the container that hosts this form, so the form must
                // have a parent when the button is clicked.
                this.Save();
                this.Parent.Dispose();
				
		}

		private void btn_cancel_Click(object sender, System.EventArgs e)
		{
			// Closes without saving by disposing the hosting parent.
			this.Parent.Dispose();
		}

        /// <summary>
        /// Returns the query list built by the panel, or null if building threw. Database errors
        /// show their message and others go to the general handler, so callers must check for null.
        /// </summary>
        internal ArrayList GetQuery()
        {
            ArrayList ja = null;
            string msg = "OK";
            try
            {
                ja = pan_detpanel.BuildQuery();
                if (msg != "OK")
                {
                    throw new DatabaseException(msg);
                }
            }
            catch (DatabaseException de)
            {
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }

            return ja;

        }
        


	}

	
}
