/*
 * Base WinForms detail form that binds one data object (dbval_object) to a detail panel
 * (pan_detpanel) of bound editors, rich-text editors and grids, and runs fetch, new, save, close
 * and print for it. The main constructor turns the event string and calling node into a form mode,
 * category and level, and gets the data object from cObject.GetDBValObject. The guarded Form*
 * getters then read through that object and return an empty string or zero when it is absent.
 * Saving validates, posts the panel, writes format columns, lets the data object save its rows,
 * writes rich-text blobs and commits. Rich text is read and written per editor through
 * table-specific key layouts in GetRTFFromDataBase and SaveRTFToDatabase. The equipment section
 * either builds hierarchy fields dynamically (testcode path) or shows, fills and stacks fixed
 * controls in 30-pixel rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;

using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;

using JTDBConn;
using WELDEBEX;
using JTLib;
using JTCharts;
using JTReports;
using JTUserMessage;
using LanviZo;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// Base user control for all detail forms.
	/// </summary>
	public class cForm : QuadaNix.cForm
	{
		/// <summary>
		/// Main group control of the panel. SetDetPanel sets it to the panel child named GRP_MAIN,
		/// or to this form when there is none or the panel is empty; Dispose clears it.
		/// </summary>
		protected Control mainctl = null;
        /// <summary>
        /// Set when a detail-grid row is deleted and cleared by a successful Save. SaveChanges
        /// counts it as a pending change even when the DataSet reports none.
        /// </summary>
        protected bool b_unsaveddata = false;
        /// <summary>
        /// When true, SaveChanges answers "ReadOnly", and HideForm and CloseForm roll back and
        /// close without asking. It is also handed to a newly built cDetPanel.
        /// </summary>
        protected bool b_readonly = false;
        /// <summary>
        /// A subform save skips Commit and AcceptChanges, so the transaction stays open and the
        /// rows stay marked as changed.
        /// </summary>
        protected bool b_subform = false;
		/// <summary>
		/// Backing field of CancelFormShow. The constructor sets it on "NoPrivilegies", and the
		/// Disposed handler sets it too.
		/// </summary>
		protected bool b_cancelshow = false;
		/// <summary>
		/// When false, DetPanelExists reports true even for an empty or absent panel.
		/// </summary>
		protected bool b_usedetpanel = true;
        /// <summary>
        /// Set to true at the end of a successful Save.
        /// </summary>
        protected bool b_jobrtfdatafetched = false;
		protected bool b_reusedbval = false;
        /// <summary>
        /// Gate for both SetEquipmentFields paths: they do nothing until an InitEquipmentFields
        /// path has set it.
        /// </summary>
        protected bool b_equipfieldsinitdone = false;
        /// <summary>
        /// Cleared by SetEquipmentFieldsFENRIVIO when only the proland and parkobj combos are to be
        /// shown.
        /// </summary>
        protected bool b_showstdequipfields = true;

        /// <summary>
        /// Context menu of the form; Dispose disposes it when called with disposing set.
        /// </summary>
        protected ContextMenu mnu_rtf = null;
		/// <summary>
		/// SetDetPanel builds it new or takes it from the static cache. SaveToCache hands it back
		/// to the cache or disposes it, and sets the field to null.
		/// </summary>
		protected cDetPanel pan_detpanel;
		/// <summary>
		/// Data object behind the form. It holds the DataSet, the table and field names, the object
		/// id, the level and the category that the Form* properties expose.
		/// </summary>
		protected cObject dbval_object;

		/// <summary>
		/// Connection constructor at the end of the main constructor chain. iheight and iwidth
		/// start at 1, and iformheight and iformwidth start at the control's current size until
		/// SetDetPanel replaces them with the panel's work size. KeyDown and Disposed are wired
		/// only here.
		/// </summary>
		public cForm(cDBConn conn) 
		{
			formactiveconn = conn;
			b_standard = true;
			iheight = 1;
			iwidth = 1;
			this.Padding = new Padding(0);
			iformheight = Height;
			iformwidth = Width;
            Tag = "JTFormObject";
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormKeyDown);
			Disposed += new EventHandler(cForm_Disposed);
		}  

		/// <summary>
		/// Leaves the connection, the data object and the event handlers unset, so KeyDown and
		/// Disposed are not handled for forms built this way.
		/// </summary>
		public cForm()
		{
		}

		/// <summary>
		/// Chains with the event "NOTVALID" and as a main form.
		/// </summary>
		public cForm(cDBConn conn, cNodeType jtnode, string s_category) : this(conn, jtnode, s_category, "NOTVALID")
		{
		}
		/// <summary>
		/// Same as the full constructor with b_sub false, so Save commits.
		/// </summary>
		public cForm(cDBConn conn, cNodeType jtnode, string s_category, string s_event) : this(conn, jtnode, s_category, s_event, false)
		{
		}
		/// <summary>
		/// Runs the connection constructor first, then maps the inputs. Exceptions are caught at
		/// the end of this constructor and are not passed to the caller.
		/// </summary>
		public cForm(cDBConn conn, cNodeType jtnode, string s_category, string s_event, bool b_sub) : this(conn)
		{
			// Input node is set to null when new forms are opened in the dataobjects treeview
			try
			{
				// Stored before the lookup, so a later save of this subform skips the commit.
				b_subform = b_sub;
				string s_cat = s_category;
				string tempobj = "0";
        
				// The mode comes from the event prefix: "Get_X" gives Get, "New_X" gives New and
				// "SearchX" gives Search. The Length tests keep Substring from throwing on short
				// events such as "Ge".
				if (s_event.Length > 2 && s_event.Substring(0,3) == "Get")
				{
					s_formmode = "Get";
				}
				else if (s_event.Length > 2 && s_event.Substring(0,3) == "New")
				{
					s_formmode = "New";
				}
                else if (s_event.Length > 5 && s_event.Substring(0, 6) == "Search")
                {
                    s_formmode = "Search";
                }
                else if (s_event.Length > 7 && s_event.Substring(0, 3) == "NOTVALID")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("UNVALICCONS"));
                }
                else
                {
                    // Otherwise the whole event text becomes the mode.
                    s_formmode = s_event;
                }
				// The starting mode is kept apart from s_formmode, which Save flips from New to
				// Get. SendEventFormUpdated reads this copy to choose between NodeAdded and
				// NodeUpdated.
				s_initformmode = s_formmode;

				int tempobjlevel = 1;
				// Opened without a node: a fresh node carries the category, and category "U"
				// starts at level 3 on both the node and the form.
				if (jtnode == null)
				{
					callingnode = new cNodeType();
					callingnode.ObjectCategory = s_cat;
					if (s_cat == "U")
					{
						callingnode.NodeLevel = 3;
						tempobjlevel = 3;
						// Set equipment level to min level to save equipment correct
					}
				}
				else
				{
					callingnode = jtnode;
					// A null category is taken from the node. The node's level is used only when
					// the categories match, so category "J" opened from a "U" node at level 5
					// keeps level 1.
					if (s_cat == null)
					{
						s_cat = jtnode.ObjectCategory;
					}
					if (s_cat == jtnode.ObjectCategory)
					{
						tempobjlevel = jtnode.NodeLevel;
					}
					// The node's code becomes the object id; without a node the id stays "0".
					tempobj = jtnode.NodeCode;
				}

				// Defaults that GetDBValObject can replace through its ref parameters before they
				// are copied to the data object below.
				string s_tab = "objekter";
				string s_id = "objectid";
				string s_par = "parent_objectid";
				string s_name = "navn";
				string s_name1 = "navn";

				if (s_formmode != null)
				{
					if (s_formmode == "Search")
					{
						// Search mode creates a cUserQuery first and passes false. UQSearch later
						// depends on this object being a cUserQuery.
						dbval_object = new cUserQuery(formactiveconn);
						cObject.GetDBValObject(formactiveconn, false, ref dbval_object, ref s_tab, s_cat, tempobjlevel, 
								ref s_name1, ref s_name, ref s_id, ref s_par, jtnode, s_event);
					}
					else
					{
						// Other modes pass the still-null field by ref, together with true.
						cObject.GetDBValObject(formactiveconn, true, ref dbval_object, ref s_tab, s_cat, tempobjlevel, 
								ref s_name1, ref s_name, ref s_id, ref s_par, jtnode, s_event);
					}
				}
				if (dbval_object != null)
				{
					// The data object keeps the raw event, not the derived mode.
					dbval_object.ObjectEvent = s_event;
				}

				// A node level of -99 is stored as level 1.
				if (tempobjlevel == -99)
				{
					tempobjlevel = 1;
				}

				// These setters write through dbval_object and are ignored when it is null, so
				// they must follow the GetDBValObject call.
				FormCategory = s_cat;
				FormLevel = tempobjlevel;
				FormObjectID = tempobj;
				FormObjectTableName = s_tab;
				FormObjectFieldName = s_id;
				FormObjectParentFieldName = s_par;
				FormNameFieldName = s_name;
				FormCodeFieldName = s_name1;
				// FormCallingnode keeps the node as passed, which may be null, while callingnode
				// may be the fresh node built above.
				FormCallingnode = jtnode;

			}
			catch (cDBException c_dbe)
			{
				// A database error is shown and the form stays alive.
				cUserMessage.ShowMessage(c_dbe.JTMessage);

			}
			catch (Exception c_e)
			{
				// "DataNotFound" disposes the form without a message, and "NoPrivilegies" also
				// sets CancelFormShow. Other errors are reported and the form is disposed.
				// Disposing raises Disposed, whose handler also sets CancelFormShow.
				if (c_e.Message == "DataNotFound")
				{
					this.Dispose();
				}
				else if (c_e.Message == "NoPrivilegies")
				{
					this.Dispose();
					CancelFormShow = true;
				}
				else
				{
					cUserMessage.ExceptionHandling(c_e);
					this.Dispose();
				}
			}
		}

		/// <summary>
		/// Backed by b_unsaveddata, which SaveChanges treats as a pending change.
		/// </summary>
		public override bool UnsavedData
		{
			get
			{
				return b_unsaveddata;
			}
			set
			{
				b_unsaveddata = value;
			}
		}

		/// <summary>
		/// The constructor sets it on "NoPrivilegies" and the Disposed handler sets it, so a
		/// disposed form reports true.
		/// </summary>
		public override bool CancelFormShow
		{
			get
			{
				return b_cancelshow;
			}
			set
			{
				b_cancelshow = value;
			}
		}

		public override string SubFormName
		{
			get
			{
				return s_subformname;
			}
			set
			{
				s_subformname = value;
			}
		}

		/// <summary>
		/// Backed by s_formtype. DetPanelExists treats types starting with MDGRAPHIC or USER as
		/// having a panel.
		/// </summary>
		public override string DetailType
		{
			get
			{
				return s_formtype;
			}
			set
			{
				s_formtype = value;
			}
		}

		/// <summary>
		/// Backed by b_subform; a true value keeps Save from committing.
		/// </summary>
		public override bool SubForm
		{
			get
			{
				return b_subform;
			}
			set
			{
				b_subform = value;
			}
		}

		/// <summary>
		/// Write-only: the color goes to the panel when one exists and is dropped otherwise.
		/// </summary>
		public override Color FormBackColor
		{
			set
			{
				if (pan_detpanel != null)
					pan_detpanel.SetBackColor(value);
			}
		}

		/// <summary>
		/// Read-only view of s_formmode, which a successful Save turns from "New" into "Get".
		/// </summary>
		public override string FormMode
		{
			get
			{
				return s_formmode;
			}
		}

		/// <summary>
		/// The panel's name wins. Without a panel or a panel name, the application title is used.
		/// </summary>
		public override string FormTitle
		{
			get
			{
				if (pan_detpanel != null)
					if (pan_detpanel.PanFormName != null)
						return pan_detpanel.PanFormName;
					else
						return cStartData.JTFormTitle;
				else
					return cStartData.JTFormTitle;
			}
		}

		/// <summary>
		/// The getter returns null when there is no data object. The setter replaces the object's
		/// DataSet and needs a data object.
		/// </summary>
		public override DataSet FormDataSet
		{
			get
			{
				if (dbval_object != null)
					return dbval_object.DSObject;
				else
					return null;
			}
			set
			{
				dbval_object.DSObject = value;
			}
		}

		/// <summary>
		/// Parent id kept on the data object. GetData resets it to 0 and then reads the parent
		/// column; NewData derives it from the node code.
		/// </summary>
		public override int FormParent
		{
			get
			{
				return dbval_object.ParentID;
			}
			set
			{
				dbval_object.ParentID = value;
			}
		}

		/// <summary>
		/// The name getters return "" instead of null, so callers can test Length directly. The
		/// setters are ignored when there is no data object.
		/// </summary>
		public override string FormCodeFieldName
		{
			get
			{
				if (dbval_object != null)
					if (dbval_object.CodeFieldName != null)
						return dbval_object.CodeFieldName;
					else
						return "";
				else
					return "";
			}
			set
			{
				if (dbval_object != null)
				{
					dbval_object.CodeFieldName = value;
				}
			}
		}

		public override string FormNameFieldName
		{
			get
			{
				if (dbval_object != null)
					if (dbval_object.NameFieldName != null)
						return dbval_object.NameFieldName;
					else
						return "";
				else
					return "";
			}
			set
			{
				if (dbval_object != null)
				{
					dbval_object.NameFieldName = value;
				}
			}
		}

		public override string FormObjectParentFieldName
		{
			get
			{
				if (dbval_object != null)
					if (dbval_object.ObjectParentFieldName != null)
						return dbval_object.ObjectParentFieldName;
					else
						return "";
				else
					return "";
			}
			set
			{
				if (dbval_object != null)
				{
					dbval_object.ObjectParentFieldName = value;
				}
			}
		}
		public override string FormObjectFieldName
		{
			get
			{
				if (dbval_object != null)
					if (dbval_object.ObjectFieldName != null)
						return dbval_object.ObjectFieldName;
					else
						return "";
				else
					return "";
			}
			set
			{
				if (dbval_object != null)
				{
					dbval_object.ObjectFieldName = value;
				}
			}
		}

		/// <summary>
		/// A non-empty s_thisformtablename overrides the data object's table name. The setter
		/// writes only to the data object, so while the override is set, assigning this property
		/// does not change what it returns.
		/// </summary>
		public override string FormObjectTableName
		{
			get
			{
				if (s_thisformtablename != null && s_thisformtablename.Length > 0)
					return s_thisformtablename;
				else
				{
					if (dbval_object != null)
						if (dbval_object.ObjectTableName != null)
							return dbval_object.ObjectTableName;
						else
							return "";
					else
						return "";
				}
			}
			set
			{
				if (dbval_object != null)
				{
					dbval_object.ObjectTableName = value;
				}
			}
		}

		/// <summary>
		/// Row index of the current object in the main table. GetData sets it to 0 and NewRecord to
		/// the last row.
		/// </summary>
		public override int FormDSIndex
		{
			get
			{
				return dbval_object.ObjectDSIndex;
			}
			set
			{
				dbval_object.ObjectDSIndex = value;
			}
		}

		/// <summary>
		/// True when the panel has controls. Without them, a DetailType starting with MDGRAPHIC or
		/// USER, or b_usedetpanel being false, still gives true. For example, DetailType "USERFORM"
		/// with an empty panel returns true, and DetailType null with b_usedetpanel true returns
		/// false.
		/// </summary>
		public override bool DetPanelExists
		{
			get
			{
				if (pan_detpanel == null || pan_detpanel.Controls.Count == 0)
				{
					if (DetailType != null && (DetailType.ToString().StartsWith("MDGRAPHIC") || DetailType.ToString().StartsWith("USER")) || !b_usedetpanel)
						return true;
					else
						return false;
				}
				else
					return true;
			}
		}

		/// <summary>
		/// Node stored on the data object, separate from the callingnode field; returns null
		/// without a data object.
		/// </summary>
		public cNodeType FormCallingnode
		{
			get
			{
				if (dbval_object != null)
					return dbval_object.CallingNode;
				else
					return null;
			}
			set
			{
				if (dbval_object != null)
				{
					dbval_object.CallingNode = value;
				}
			}
		}

		/// <summary>
		/// A null object id is returned as "".
		/// </summary>
		public override string FormObjectID
		{
			get
			{
				if (dbval_object != null)
				{
					string s_f = dbval_object.ObjectID;
					if (s_f == null)
					{
						return "";
					}
					else
					{
						return s_f;
					}
				}
				else
					return "";
			}
			set
			{
				if (dbval_object != null)
				{
					dbval_object.ObjectID = value;
				}
			}
		}

		/// <summary>
		/// SetDetPanel puts this value into the panel cache key, and skips the rich-text load for
		/// the variants SEARCH and EDITOR.
		/// </summary>
		public override string FormObjectVariant
		{
			get
			{
				if (dbval_object != null)
					if (dbval_object.ObjectVariant != null)
						return dbval_object.ObjectVariant;
					else
						return "";
				else
					return "";
			}
			set
			{
				if (dbval_object != null)
				{
					dbval_object.ObjectVariant = value;
				}
			}
		}

		/// <summary>
		/// Passed to the panel in UpdatePanelData and when a new panel is built.
		/// </summary>
		public override string FormObjectPropType
		{
			get
			{
				if (dbval_object != null)
					if (dbval_object.ObjectPropType != null)
						return dbval_object.ObjectPropType;
					else
						return "";
				else
					return "";
			}
			set
			{
				dbval_object.ObjectPropType = value;
			}
		}

		/// <summary>
		/// Save does nothing when this is "", which is also what a form without a data object
		/// reports.
		/// </summary>
		public override string FormCategory
		{
			get
			{
				if (dbval_object != null)
					if (dbval_object.ObjectCategory != null)
						return dbval_object.ObjectCategory;
					else
						return "";
				else
					return "";
			}
			set
			{
				if (dbval_object != null)
					dbval_object.ObjectCategory = value;
			}
		}
		/// <summary>
		/// Zero means either that there is no data object or that the object's level is 0.
		/// </summary>
		public override int FormLevel
		{
			get
			{
				if (dbval_object != null)
					if (dbval_object.ObjectLevel != 0)
						return dbval_object.ObjectLevel;
					else
						return 0;
				else
					return 0;
			}
			set
			{
				if (dbval_object != null)
					dbval_object.ObjectLevel = value;
			}
		}
      
		/// <summary>
		/// A null show code is returned as "".
		/// </summary>
		public override string FormShowCode
		{
			get
			{
				if (dbval_object.ObjShowCode != null)
				{
					return dbval_object.ObjShowCode;
				}
				else
				{
					return "";
				}
			}
		}
      
		public override string FormObjName
		{
			get
			{
				if (dbval_object.ObjectTypeName != null)
				{
					return dbval_object.ObjectTypeName;
				}
				else
				{
					return "";
				}
			}
		}
      
		/// <summary>
		/// The panel's work height once SetDetPanel has built a non-empty panel, otherwise the
		/// control's height at construction.
		/// </summary>
		public override int FormHeight
		{
			get
			{
				return iformheight;
			}
		}

		/// <summary>
		/// The panel's work width after SetDetPanel, otherwise the control's width at construction.
		/// </summary>
		public override int FormWidth
		{
			get
			{
				return iformwidth;
			}
		}

		/// <summary>
		/// True for forms built through the connection constructor.
		/// </summary>
		public override bool StandardForm
		{
			get
			{
				return b_standard;
			}
		}

		// Send a form updated event to the main form
		public void SendEventFormUpdated(string s_event)
		{
			// Does nothing without subscribers. When the data object has an active row, the node
			// is built from that row and takes ListIndex, JSCode and JSCounter from callingnode.
			// Otherwise it is a copy of callingnode, or a DUMMYNODE, filled from the form's id,
			// category, level and variant.
			if (jtformupdated != null)
			{
				cNodeType ct = null;
				DataRow dr = null;

				if (dbval_object != null)
				{
					dr = dbval_object.ActiveObjectRow;
				}

				if (dr != null)
				{
					ct = new cNodeType(formactiveconn, dr, dr.Table.TableName);
					if (callingnode != null)
					{
						ct.ListIndex = callingnode.ListIndex;
						ct.JSCode = callingnode.JSCode;
						ct.JSCounter = callingnode.JSCounter;
					}
				}
				else
				{
					if (callingnode != null)
					{
						ct = cNodeType.CopyNode(callingnode);
						ct.ListIndex = callingnode.ListIndex;
					}
					else
					{
						ct = new cNodeType();
						ct.NodeType = "DUMMYNODE";
					}

					ct.NodeCode = FormObjectID;
					ct.ObjectCategory = FormCategory;
					ct.NodeLevel = FormLevel;
					ct.ObjectCatType = FormObjectVariant;
				}
				string s_ev = s_event;

				// "Save" is translated. A form opened as New reports NodeAdded once and switches
				// its starting mode to Get, so the next save reports NodeUpdated. If s_db_event
				// starts with New_OrderFromJobSpes or New_WorkOrderFromJobSpes, the save reports
				// NodeUpdated and the starting mode stays New. Other events pass through
				// unchanged.
				if (s_event == "Save")
				{
					// New node : insert, Old node : update
					if (s_initformmode == "New")
					{
                        // The 19 and 23 length tests guard the 20- and 24-character Substring
                        // calls.
                        if (s_db_event != null && (s_db_event.Length > 19 && s_db_event.Substring(0, 20) == "New_OrderFromJobSpes" ||
							s_db_event.Length > 23 && s_db_event.Substring(0, 24) == "New_WorkOrderFromJobSpes"))
						{
							s_ev = "NodeUpdated";
						}
						else
						{
							s_ev = "NodeAdded";
							s_initformmode = "Get";
						}
					}
					else
					{
						s_ev = "NodeUpdated";
					}
				}

				jtformupdated(this, new cJTEventArgs(s_ev, ct));
			}
		}

		/// <summary>
		/// The Tag holds the {text id, format} pair that GetOneRTFFieldData stores for texts in
		/// external formats.
		/// </summary>
		private void pic_txt_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			string[] s_parameters = (string[]) ((PictureBox) sender).Tag;
			cShowDocument.ShowLobObject(formactiveconn, s_parameters[0].ToString(), s_parameters[1].ToString());
		}

		// Event object to save data for fields containing rich text
		private void pan_detpanel_jtrtfeditadded(object sender, EventArgs e)
		{
			// The event parameter is passed as the start index into the panel's rich-text field
			// list. Editors from that position onward are reloaded from dataset row 0 of the
			// form's object.
			cJTEventArgs ce = (cJTEventArgs) e;
			if (ce.EventType == "RTFAdded")
			{
				int i_thisrow = System.Convert.ToInt32(ce.EventParameter);
				GetRTFData(0, FormObjectID, i_thisrow);
			}
		}

		// Event request from detpanel that current row in the KvittSkj datatable has been deleted - Try to refresh datatable with updated data
		private void kvittskj_jtcreaterowevent(object sender, EventArgs e)
		{
			// A result other than "OK" is the message text shown to the user.
			string s_return = dbval_object.UpdateSkjemaListe();
			if (s_return != "OK")
			{
				cUserMessage.ShowMessage(s_return);
			}
		}

		private void pan_detpanel_jtrtfeditorchanged(object sender, EventArgs e)
		{
			// "SaveAndShowRTFEditor" runs the full Save, including validation and the updated
			// event. "Get" reloads only the sending editor for row 0 and passes "Get", which makes
			// GetOneRTFFieldData skip the job-spec copy branch.
			cJTEventArgs ce = (cJTEventArgs) e;

			if (ce.EventType == "SaveAndShowRTFEditor")
			{
				Save();
			}
			else if (ce.EventType == "Get")
			{
				// Update the data to reflect the new status on the main_frm
				GetOneRTFFieldData((cJTRichEditControlRibbon) sender, 0, FormObjectID, "Get");
			}
		}

		/// <summary>
		/// Called when the focused row changes in a detail grid. It saves the rich text of the row
		/// being left and loads the text of the new row. A newly added row that is being posted is
		/// skipped, because its key may not exist yet. Deleted rows are never read or written,
		/// since their fields throw. The grid (QuadaNix's) raises FDVSQL's event arguments.
		/// </summary>
		private void pan_detpanel_jtpanelfocuseddetailchanged(object sender, EventArgs e)
		{
			try
			{
				QuadaNix.cDetPanel pan = ((cJTDetailGridControl) sender).GridControlDetPanel;

				if (pan != null)
				{
					if (pan.RTFEditRibbonFields != null)
					{
						// EventParameter is the row being entered and EventParameter2 the row
						// being left; -1 means no row. Both index rows of the editor's table in
						// FormDataSet.
						int i_thisrow = System.Convert.ToInt32(((FDVSQL.cJTEventArgs) e).EventParameter);
						int i_lastrow = System.Convert.ToInt32(((FDVSQL.cJTEventArgs) e).EventParameter2);
						for (int i = 0; i < pan.RTFEditRibbonFields.Count; i++)
						{
							cJTRichEditControlRibbon rtf = (cJTRichEditControlRibbon) pan.RTFEditRibbonFields[i];

							//Save the text for the last position index
							if (i_lastrow > -1)
							{
								if (((FDVSQL.cJTEventArgs) e).EventType == "PostDataChanges" &&
									FormDataSet.Tables[rtf.TableName].Rows[i_lastrow].RowState == DataRowState.Added)
								{
								}
								else
								{
									if (FormDataSet.Tables[rtf.TableName].Rows[i_lastrow].RowState != DataRowState.Deleted)
									{
										// A transaction is opened on the form connection before
										// the row is written. PostRTFFormat must run before
										// SaveRTFText, because SaveRTFText clears RTFTextChanged
										// and PostRTFFormat acts only while that flag is set.
										formactiveconn.BeginTransaction();
										PostRTFFormat(rtf, i_lastrow);
										SaveRTFText(rtf, i_lastrow);
									}
								}
							}

							if (((FDVSQL.cJTEventArgs) e).EventType == "RowDeleted")
							{
								// Each editor is emptied and the form flagged, so SaveChanges
								// counts the deletion.
								rtf.Clear();
								b_unsaveddata = true;
							}

							if (i_thisrow > -1)
							{
								if (FormDataSet.Tables[rtf.TableName].Rows[i_thisrow].RowState != DataRowState.Deleted)
								{
									// "-1" is passed as the object id. DOCUMENTS editors replace
									// it with the row's key value, and keyed tables read their
									// keys from the row instead.
									GetOneRTFFieldData(rtf, i_thisrow, "-1");
								}
							}
						}
					}
				}
				else
				{
					// A grid without its own panel still marks a deletion as unsaved.
					if (((FDVSQL.cJTEventArgs) e).EventType == "RowDeleted")
					{
						b_unsaveddata = true;
					}
				}
			}
			catch (Exception c_e)
			{
				// Errors are shown as their message only, so a failure partway through the loop
				// leaves the later editors neither saved nor loaded.
				cUserMessage.ShowMessage(c_e.Message);
			}
		}

		protected override void FormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only function keys are examined. Keys that JTKeysForm does not handle keep their
			// default processing.
			if (cFunctionKeys.IsFunctionKey(e.KeyCode))
			{
				// Check for general JTKeys
				if (cFunctionKeys.JTKeysForm(e.KeyCode, this))
				{
					// Key is handled - No default processing necessary
					e.Handled = true;
				}
			}
		}

		public override void PerformEvent(string s_event)
		{
			// The calling node is wrapped in a one-item list, the form cJTEvent.PerformEvent
			// takes.
			cJTEvent jte = new cJTEvent(formactiveconn);

			ArrayList a_nodelist = new ArrayList();
			a_nodelist.Add(callingnode);

            jte.PerformEvent(s_event, a_nodelist);
        }

		// Build the query list for a user query
		public cUserQuery UQSearch()
		{
			// The cast needs a Search-mode form, whose constructor made a cUserQuery. Any other
			// data object type throws InvalidCastException here.
			cUserQuery uq = (cUserQuery) dbval_object;
			// Get the SQL
			uq.QryList = pan_detpanel.BuildQuery();

			return uq;
		}

		// Save the current query
		public override void SaveQuery(ref int i_txtobj, string s_name)
		{
			// i_txtobj is passed through to the data object by ref. Results other than "OK" are
			// shown, not thrown.
			string s_return = dbval_object.SaveQuery(ref i_txtobj, s_name);
			if (s_return != "OK")
			{
				cUserMessage.ShowMessage(s_return);
			}
		}

		// Build the search query from the detail panel
		public override ArrayList BuildSearchSQL()
		{
			// Panel edits are posted first, so the query reflects the current input. Returns null
			// when building the query throws.
			ArrayList al_list = null;
			PostFormDataSet();

			string s_return = "OK";

			try
			{
				al_list = pan_detpanel.BuildQuery();

				if (s_return != "OK")
				{
					throw new cDBException(s_return);
				}
			}
			catch (cDBException c_dbe)
			{
				cUserMessage.ShowMessage(c_dbe.JTMessage);
			}
			catch (Exception c_e)
			{
				cUserMessage.ExceptionHandling(c_e);
			}

			return al_list;
		}

		// Perform a search event for the calling node
		public override void Search()
		{
			// Does nothing when the form has no calling node.
			if (callingnode != null)
			{
				cJTEvent jte = new cJTEvent(formactiveconn);

				ArrayList a_nodelist = new ArrayList();
				a_nodelist.Add(callingnode);

				jte.PerformEvent("Search", a_nodelist);
			}
		}

		public override void GetFormData()
		{
			string s_ff = "";
			if (dbval_object.ObjectVariant != null)
			{
				s_ff = dbval_object.ObjectVariant;
			}
			else
			{
				s_ff = dbval_object.ObjectCategory;
			}
		}

		// Get form data from the main form dataset
		public override bool GetData(ref DataSet ds, int i_dsindex)
		{
			// Adopts a DataSet and a row index from the caller without fetching anything, and
			// always returns true.
			FormDataSet = ds;
			FormDSIndex = i_dsindex;
			return true;
		}

		/// <summary>
		/// Fetches one object by node code into the form's DataSet and refreshes the panel. Returns
		/// true only when the main table holds exactly one row, or when the code is "KODER".
		/// </summary>
		public override bool GetData(string s_nodecode)
		{
			// The id is set first, so the data object and the panel calls below see the new code.
			FormObjectID = s_nodecode;
			bool b_return=false;

			try
			{
				if(pan_detpanel != null)
				{
					// Bindings are dropped before the rows are cleared. UpdatePanelBinding
					// restores them at the end, and a not-found throw skips that call.
					pan_detpanel.ClearDataBinding();
				}
				FormParent = 0;

				// Clear all rows in all tables in the dataset before getting new data
				if (FormDataSet.Tables.Count > 0)
				{
					// DataSet.Clear removes the rows from every table but keeps the schemas.
					FormDataSet.Clear();
				}
				
				// Grids are frozen during the fetch. The finally block resumes them even when
				// GetData or resetGraphicForm throws, because a grid left in BeginUpdate would
				// stop repainting.
				DisableGridUpdate();

				try
				{
					dbval_object.GetData(s_nodecode);

					this.resetGraphicForm(s_nodecode);
				}
				finally
				{
					EnableGridUpdate();
				}

				FormDSIndex = 0;
				// Success needs exactly one row in the main table, or the node code "KODER"
				// whatever the row count. Zero or two rows go to the not-found throw.
				if ((FormDataSet.Tables[FormObjectTableName] != null && FormDataSet.Tables[FormObjectTableName].Rows.Count == 1) || s_nodecode == "KODER")
				{
					b_return = true;
					// The parent id is read only when the parent column name is set, the column
					// exists in the table, and its value in the first row is non-empty.
					if (FormObjectParentFieldName != null && FormObjectParentFieldName.Length > 0)
					{
						if (FormDataSet.Tables[FormObjectTableName].Columns.Contains(FormObjectParentFieldName))
						{
							if (FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName].ToString().Length > 0)
							{
								FormParent = cFunctions.ObjectIdToInt(FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName]);
							}
						}
					}
				}
				else
				{
					// The table name is compared in lower case, so the job-spec table gets its own
					// message. Both throws are caught below, so the method returns false without
					// updating panel data or bindings.
					if (FormObjectTableName.ToLower() == "t29jobb_spesifikasjon")
					{
						throw new cDBException(cJTApplicationText.GetUserMessage("JOBSPECNOTFOUND"));
					}
					throw new cDBException("DBE_DATANOTFOUND");
				}
				// Panel data and rich text load only on success.
				if (b_return)
				{
					UpdatePanelData();
				}

				UpdatePanelBinding();
			}
			catch (cDBException)
			{
			}
			return b_return;
		}

		// Empty the dataset before new select
		public override void ClearDataSet()
		{
			// Keeps the panel bindings.
			ClearDataSet(false);
		}

		/// <summary>
		/// Empties every table. Bindings are dropped only when asked, for example before the panel
		/// is rebound to other data.
		/// </summary>
		public override void ClearDataSet(bool b_clearbinding)
		{
			if (FormDataSet != null)
			{
				FormDataSet.Clear();
			}
			if (b_clearbinding)
			{
				if (pan_detpanel != null)
				{
					pan_detpanel.ClearDataBinding();
				}
			}
		}

		/// <summary>
		/// Refreshes the panel values for the current object, then its rich text for row 0. Does
		/// nothing without a panel.
		/// </summary>
		protected void UpdatePanelData()
		{
			if (pan_detpanel != null)
			{
				pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
				GetRTFData(0, FormObjectID);
			}
		}
		/// <summary>
		/// Rebinds the panel controls to the current FormDataSet.
		/// </summary>
		protected void UpdatePanelBinding()
		{
			if (pan_detpanel != null)
			{
				pan_detpanel.UpdatePanelBinding(FormDataSet);
			}
		}

		// Add a new empty row to the dataset
		public override void NewData(string scat, string scode)
		{
			try
			{
				// The arguments are swapped into NewRecord's (code, category) order.
				NewRecord(scode, scat);
				try
				{
					// The parent comes from a numeric code: "123" gives 123, "A1" or "" gives 0,
					// and a conversion failure also gives 0.
					if (scode.Length > 0 && cFunctions.IsIntegerNumber(scode))
					{
						FormParent = System.Convert.ToInt32(scode);
					}
					else
					{
						FormParent = 0;
					}
				}
				catch
				{
					FormParent = 0;
				}
			}
			catch (cDBException c_dbe)
			{
				// Database errors from NewRecord are shown; other exception types propagate to the
				// caller.
				cUserMessage.ShowMessage(c_dbe.JTMessage);
			}
		}

		/// <summary>
		/// Lets the data object add a row for a new record under the calling node.
		/// </summary>
		public override void NewRecord(string s_nodecode, string scat)
		{
			dbval_object.NewObject(s_nodecode, scat, callingnode);
			// The new record is taken to be the last row of the main table, so NewObject has to
			// append it there.
			FormDSIndex = dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count - 1;
		}

		/// <summary>
		/// Shows the list of values for the focused editor and writes the chosen code into it.
		/// Returns true once a list was shown, even if the user picked nothing. The control's Tag
		/// must be a cControl. Another Tag type, or a FieldType that is null or shorter than two
		/// characters, throws; ExceptionHandling reports it and false is returned.
		/// </summary>
		public static bool UseLOV(cDBConn conn, DataSet ds_obj, Control activecontr, string s_formmode)
		{
			bool b_ok = false;
			try
			{
				cNodeType jn = null;
				if (activecontr.Parent != null)
				{
					if ((cControl) activecontr.Tag != null)
					{
						string s_type = ((cControl) activecontr.Tag).ControlLOVType.ToString();
						string s_lov = ((cControl) activecontr.Tag).ControlLOV.ToString();

						// DecodeSQL rewrites the LOV SQL against the form's DataSet and the
						// field's table, replacing the raw text read just above.
						s_lov = cFunctions.DecodeSQL(ds_obj, ((cControl) activecontr.Tag).ControlLOV, ((cControl) activecontr.Tag).FieldTable);

						// Read-only field types (ending with RO) get no LOV in Get mode
						string s_type2 = ((cControl) activecontr.Tag).FieldType;
						bool b_reutrn = false;

						// A FieldType ending in "RO", such as "TEXTRO", gets no list in Get mode;
						// in New mode the list is still offered.
						if (s_type2.Substring(s_type2.Length - 2, 2) == "RO")
						{
							if (s_formmode == "Get")
							{
								b_reutrn = true;
							}
						}

						if (s_type != null && s_type.Length > 0 && !b_reutrn)
						{
							ArrayList al_list = cWinFunctions.ShowLOV(conn, s_lov, s_type);
							b_ok = true;
							// Only the first selected node is used. Its NodeCode becomes the edit
							// value, which needs the control to be a BaseEdit.
							if (al_list != null && al_list.Count > 0)
							{
								jn = (cNodeType) al_list[0];
							}
							if (jn != null)
							{
								((BaseEdit) activecontr).EditValue = jn.NodeCode; // lscode
							}
						}
					}
				}
			}
			catch (System.Exception c_e)
			{
				cUserMessage.ExceptionHandling(c_e);
			}
			return b_ok;
		}
		/// <summary>
		/// Opens the list of values for the focused control and reports any error instead of
		/// throwing.
		/// </summary>
		public override void LOV()
		{
			try
			{
				// Category "KOST" passes the parent of the focused control instead of the control
				// itself.
				if (FormCategory == "KOST")
					UseLOV(formactiveconn, dbval_object.DSObject, base.ActiveControl.Parent, s_formmode);
				else
					UseLOV(formactiveconn, dbval_object.DSObject, base.ActiveControl, s_formmode);
			}
			catch (System.Exception c_e)
			{
				cUserMessage.ExceptionHandling(c_e);
			}
		}

		/// <summary>
		/// Loads with an empty event, so the job-spec copy branch may apply.
		/// </summary>
		protected void GetOneRTFFieldData(cJTRichEditControlRibbon rtf_text, int thisds_index, string s_rtfobjid)
		{
			GetOneRTFFieldData(rtf_text, thisds_index, s_rtfobjid, "");
		}
		/// <summary>
		/// Loads one rich-text editor for the given dataset row. Only BLOB field types are read.
		/// The rtf and text formats load into the editor; other formats hide it and place a
		/// clickable file icon. RTFStatus ends as Loaded, ExternalFile or NoDataFound. TextID
		/// receives the key array used for the read, so a later save addresses the same record.
		/// Errors are reported, not thrown.
		/// </summary>
		protected void GetOneRTFFieldData(cJTRichEditControlRibbon rtf_text, int thisds_index, string s_rtfobjid, string s_rtfevent)
		{
			string rslt = "OK";
			try
			{
				cControl ctltag = (cControl) rtf_text.Tag;
				// The starting key is the passed id; GetRTFFromDataBase may replace the array with
				// the table's real key layout.
				string[] s_params = new string[] { s_rtfobjid };
				if (rtf_text != null)
				{
					rtf_text.Visible = true;
					string s_table = rtf_text.TableName;
					string s_field = rtf_text.DataFieldName;
					string s_key = rtf_text.IDFieldName;
					string s_keytable = rtf_text.IDTableName;
					string s_ftype = rtf_text.FieldType;

					// An editor without its own key table uses the form's main table.
					if (s_keytable == null || s_keytable.Length == 0)
					{
						s_keytable = FormObjectTableName;
					}

					// Other field types are only made visible and left as they are.
					if (s_ftype == "BLOB")
					{
						string s_txt = s_rtfobjid;

						// Fetch objid from datatable
						if (s_table == "DOCUMENTS")
						{
							// For DOCUMENTS, the id comes from the key column of the given row,
							// not from the argument.
							s_txt = FormDataSet.Tables[s_keytable].Rows[thisds_index][s_key].ToString();
						}

						// An empty id or "0" means there is no stored text: the status becomes
						// NoDataFound and nothing is loaded.
						if (s_txt.Length > 0 && s_txt != "0")
						{
							MemoryStream text_stream_mem = new MemoryStream();

							string s_rtfformat = null;
							if (s_table == "DOCUMENTS")
							{
								// DOCUMENTS keep their format in the documents table. Other tables
								// keep it in a <field>_FORMAT column of the row; TEKST_FORRIGE
								// shares TEKST_FORMAT, and an empty value counts as "text".
								rslt = formactiveconn.GetText("select format from documents where document = " + s_txt, ref s_rtfformat);
								if (rslt != "OK")
								{
									throw new cDBException(rslt);
								}
							}
							else
							{
								string s_format = s_field + "_FORMAT";
								if (s_field == "TEKST_FORRIGE")
								{
									s_format = "TEKST_FORMAT";
								}
								s_rtfformat = FormDataSet.Tables[s_table].Rows[thisds_index][s_format].ToString();
								if (s_rtfformat.Length == 0)
								{
									s_rtfformat = "text";
								}
							}
							// GetFileExtension normalises the format before the rtf/text test
							// below.
							s_rtfformat = cFunctions.GetFileExtension(s_rtfformat);
							rtf_text.FileFormat = s_rtfformat;

							if (s_rtfformat.ToLower() == "rtf" || s_rtfformat.ToLower() == "text")
							{
								// Get the data from the database
								string s_jsobj = "0";
								string s_field2 = "";

                                // Copy branch for a new order made from a job specification,
                                // skipped on "Get" reloads. JOBSPES_T reads TEKST, and HMS_TEKST
                                // reads HMS_TEKST, from the specification whose id is js_objectid
                                // in row 0 of t24jobb_historikk. TEKST_FORRIGE reads TEKST of the
                                // job order that GetPreviousJobOrder returns with "JS".
                                if (s_rtfevent != "Get" && s_db_event != null && (s_db_event.Length > 19 && s_db_event.Substring(0, 20) == "New_OrderFromJobSpes" ||
									s_db_event.Length > 23 && s_db_event.Substring(0, 24) == "New_WorkOrderFromJobSpes"))
								{
									if (s_field.ToUpper() == "JOBSPES_T" || s_field.ToUpper() == "HMS_TEKST")
									{
										// Text from specification, fetch it
										s_jsobj = cFunctions.ObjectIdToString(FormDataSet.Tables["t24jobb_historikk"].Rows[0]["js_objectid"]);
										string s_new_s_field = "";
										if (s_field.ToUpper() == "JOBSPES_T")
										{
											s_new_s_field = "TEKST";
										}
										else if (s_field.ToUpper() == "HMS_TEKST")
										{
											s_new_s_field = "HMS_TEKST";
										}
										s_field2 = s_new_s_field;
										s_rtfobjid = s_jsobj;
										s_table = "T29JOBB_SPESIFIKASJON";
										rtf_text.RTFTextChanged = true;
									}
									else if (s_field == "TEKST_FORRIGE")
									{
										s_jsobj = cFunctions.ObjectIdToString(FormDataSet.Tables["t24jobb_historikk"].Rows[thisds_index]["js_objectid"]);
										s_field2 = "TEKST";
										s_rtfobjid = cJob.GetPreviousJobOrder(formactiveconn, s_jsobj, "JS");
										s_table = "T24JOBB_HISTORIKK";
									}
									else
									{
										s_field2 = s_field;
										s_rtfobjid = s_txt;
										s_table = s_table.ToUpper();
									}
								}
								else
								{
									// Normal branch: the table name is upper-cased. TEKST_FORRIGE
									// is resolved from this object with GetPreviousJobOrder and
									// "JH", and is read as TEKST of T24JOBB_HISTORIKK.
									s_field2 = s_field;
									s_rtfobjid = s_txt;
									s_table = s_table.ToUpper();
									if (s_field2 == "TEKST_FORRIGE")
									{
										s_rtfobjid = cJob.GetPreviousJobOrder(formactiveconn, s_rtfobjid, "JH");
										s_field2 = "TEKST";
										s_table = "T24JOBB_HISTORIKK";
									}
								}
                                DataRow dr = null;
                                // DataSet table lookup ignores case when only one table matches,
                                // so "T24JOBB_HISTORIKK" finds "t24jobb_historikk". When no table
                                // matches, a null row is passed.
                                if (FormDataSet.Tables[s_table] != null)
                                {
                                    dr = FormDataSet.Tables[s_table].Rows[thisds_index];
                                }
                                rslt = GetRTFFromDataBase(formactiveconn, ref text_stream_mem, ref s_params, dr, s_table, s_field2, s_rtfobjid);
								// NotFound still sets the status to Loaded and fills TextID, so
								// the empty editor can later be saved to the same key.
								if (rslt == "NotFound")
								{
									rtf_text.Text = "";
									rtf_text.RTFStatus = "Loaded";
									rtf_text.TextID = s_params;
									rtf_text.Clear();
								}
								else
								{
									if (text_stream_mem != null && rtf_text != null)
									{
										// The stream is loaded as RTF whatever the stored format.
										rtf_text.LoadFile(text_stream_mem, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
										// Mark the text as loaded so later modifications are detected
										rtf_text.RTFStatus = "Loaded";
										rtf_text.TextID = s_params;
									}
								}
							}
							else
							{
								rtf_text.TextID = s_params;
								rtf_text.Visible = false;
								rtf_text.RTFStatus = "ExternalFile";
								// The picture box takes the place of the hidden editor: 100 by 75
								// pixels at the editor's position, on the editor's parent. Its Tag
								// carries {id, format} for the double-click handler.
								PictureBox pic_txt = new PictureBox();
								pic_txt.Left = rtf_text.Left;
								pic_txt.Top = rtf_text.Top;
								pic_txt.Width = 100;
								pic_txt.Height = 75;
								pic_txt.Name = "pic_txt";
								pic_txt.Image = cLanviZo.GetJTImage(cDocument.GetFileIcon(s_rtfformat));
								s_params = new string[] {s_txt, s_rtfformat};
								pic_txt.Tag = s_params;
								pic_txt.MouseDoubleClick += new MouseEventHandler(pic_txt_MouseDoubleClick);
								rtf_text.Parent.Controls.Add(pic_txt);
							}
						}
						else
						{
							rtf_text.RTFStatus = "NoDataFound";
						}
					}
				}
			}
			catch (Exception c_e)
			{
				// Any error is reported here and the editor keeps whatever state it had reached.
				cUserMessage.ExceptionHandling(c_e);
			}
		}

		/// <summary>
		/// Reads one text blob into text_stream_mem and returns in s_paramsrtf the key array it
		/// used. Table prefixes pick the keys: T161TILSTANDER_VERDI uses tilst_objectid and
		/// verdinr, and T246JS_TILSTANDER uses tilst_objectid, js_objectid and styring.
		/// T260VEDLKONSEPTER reads T159TILSTANDSPARAM by paramnr, and E_MWOTASKPROC reads TEKST by
		/// mwotaskproc_id. Returns "OK", "NotFound" or the result of GetTextFromDB.
		/// </summary>
		public static string GetRTFFromDataBase(cDBConn formactiveconn, ref MemoryStream text_stream_mem, ref string[] s_paramsrtf, DataRow dr, string s_rtftable, string s_rtffieldname, string s_rtfobjid)
		{
			string s_return = "OK";
			try
			{
				// An empty field name returns "OK" and leaves the stream untouched.
				if (s_rtffieldname.Length > 0)
				{
					// The prefix tests upper-case the table name, so "t161tilstander_verdi"
					// matches, and the Length guard keeps the 20-character Substring from
					// throwing. The exact comparisons further down are case-sensitive.
					if (s_rtftable.Length > 19 && s_rtftable.ToUpper().Substring(0, 20) == "T161TILSTANDER_VERDI")
					{
						string[] s_params = new string[2];
						s_params[0] = cFunctions.ObjectIdToString(dr["tilst_objectid"]);
						s_params[1] = cFunctions.ObjectIdToString(dr["verdinr"]);

						s_paramsrtf = s_params;
						// A key that converts to an empty string gives "NotFound" without a query.
						if (s_paramsrtf[0].Length > 0 && s_paramsrtf[1].Length > 0)
						{
							s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, s_params, "T161TILSTANDER_VERDI", s_rtffieldname);
						}
						else
						{
							s_return = "NotFound";
						}
					}
					else if (s_rtftable.Length > 16 && s_rtftable.ToUpper().Substring(0, 17) == "T246JS_TILSTANDER")
					{
						string[] s_params = new string[3];
						s_params[0] = cFunctions.ObjectIdToString(dr["tilst_objectid"]);
						s_params[1] = cFunctions.ObjectIdToString(dr["js_objectid"]);
						s_params[2] = dr["styring"].ToString();

						s_paramsrtf = s_params;
						if (s_paramsrtf[0].Length > 0 && s_paramsrtf[1].Length > 0)
						{
							s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, s_params, "T246JS_TILSTANDER", s_rtffieldname);
						}
						else
						{
							s_return = "NotFound";
						}
					}
					else if (s_rtftable == "T260VEDLKONSEPTER")
					{
						string[] s_params = new string[1];
						s_params[0] = cFunctions.ObjectIdToString(dr["paramnr"]);
						s_paramsrtf = s_params;
						if (s_paramsrtf[0].Length > 0)
						{
							s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, s_params, "T159TILSTANDSPARAM", s_rtffieldname);
						}
						else
						{
							s_return = "NotFound";
						}
					}
					else if (s_rtftable == "E_MWOTASKPROC")
					{
						string[] s_params = new string[1];
						s_params[0] = s_rtfobjid;
						// For E_MWOTASKPROC the returned key comes from the row's mwotaskproc_id,
						// and the read uses the same key.
						if (dr != null)
						{
							string[] s_params2 = new string[1];
							s_params2[0] = dr["mwotaskproc_id"].ToString();
							s_paramsrtf = s_params2;
						}
						else
						{
							s_paramsrtf = s_params;
						}
						if (s_paramsrtf[0].Length > 0)
						{
							s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, s_paramsrtf, "E_MWOTASKPROC", "TEKST");
						}
						else
						{
							s_return = "NotFound";
						}
					}
					else
					{
						// Any other table is read by the passed object id under the given table
						// and field names.
						string[] s_params = new string[1];
						s_params[0] = s_rtfobjid;
						s_paramsrtf = s_params;
						s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, s_params, s_rtftable, s_rtffieldname);
					}
				}
			}
			catch (Exception c_e)
			{
				// Exceptions are reported and the last assigned result is returned; a null row for
				// one of the keyed tables is one such case.
				cUserMessage.ExceptionHandling(c_e);
			}

			return s_return;
		}

		/// <summary>
		/// Wraps raw text bytes in a minimal RTF document set in 10 pt Courier New (\fs20 is
		/// half-points). The header and trailer are encoded as ASCII, so they join to the raw
		/// bytes unchanged. The returned stream is rewound to position 0.
		/// </summary>
		public static MemoryStream CleanMemoryStream(MemoryStream rtf_stream)
		{
			// Surround the plain text with an RTF header and trailer
			string s_leader = @"{\rtf1\deff0{\fonttbl{\f0 Courier New;}}{\pard{\f0\fs20 ";
			string s_trailer = @"}\par}}";

			var params_header = System.Text.Encoding.ASCII.GetBytes(s_leader);
			byte[] rtfData = new byte[rtf_stream.Length];
			// ToArray copies every byte up to Length, whatever the stream's Position is.
			rtfData = rtf_stream.ToArray();
			var params_trailer = System.Text.Encoding.ASCII.GetBytes(s_trailer);
			// The capacity is exact. The header is 56 bytes and the trailer 7, so 5 text bytes
			// give a 68-byte stream.
			MemoryStream new_rtf_stream = new MemoryStream(params_header.Length + rtfData.Length + params_trailer.Length);
			new_rtf_stream.Write(params_header, 0, params_header.Length);
			new_rtf_stream.Write(rtfData, 0, rtfData.Length);
			new_rtf_stream.Write(params_trailer, 0, params_trailer.Length);
			new_rtf_stream.Position = 0;
			return new_rtf_stream;
		}

		/// <summary>
		/// Rewrites the non-RTF texts of a job-specification DataSet as RTF in the database. For
		/// each row whose tekst_format is not "rtf", the tekst blob is read by objectid, wrapped by
		/// CleanMemoryStream and written back. Other table names do nothing, and the name must be
		/// lower case as written.
		/// </summary>
		public static void CleanBlobTexts(cDBConn conn, string s_table, DataSet ds)
		{
			string s_return = "OK";
			try
			{
				// Convert non-RTF texts of job specifications to RTF
				if (s_table == "t29jobb_spesifikasjon")
				{
					foreach (DataRow dr in ds.Tables["t29jobb_spesifikasjon"].Rows)
					{
						// The format is compared in lower case, so "RTF" counts as rtf and is
						// skipped.
						if (dr["tekst_format"].ToString().ToLower() != "rtf")
						{
							MemoryStream text_stream_mem = new MemoryStream();
							string[] s_params = new string[] { "0" };
							s_return = GetRTFFromDataBase(conn, ref text_stream_mem, ref s_params, dr, s_table, "tekst", dr["objectid"].ToString());
							// Empty blobs are left as they are.
							if (text_stream_mem.Length > 0)
							{
								MemoryStream new_rtf_stream = CleanMemoryStream(text_stream_mem);
								if (new_rtf_stream.Length > 0)
								{
									s_return = SaveRTFToDatabase(conn, ref new_rtf_stream, dr, s_table, "tekst", dr["objectid"].ToString());
								}
							}
						}
					}
				}
			}
			catch (Exception c_e)
			{
				// The first exception ends the loop and is shown as a message.
				cUserMessage.ShowMessage(c_e.Message);
			}
		}
      
		/// <summary>
		/// Starts at editor index 0, so every editor is reloaded.
		/// </summary>
		protected void GetRTFData(int thisds_index, string s_rtfobjid)
		{
			GetRTFData(thisds_index, s_rtfobjid, 0);
		}

		/// <summary>
		/// Reloads rich-text fields from index i_startindex onward and clears their changed flag,
		/// so freshly loaded text does not count as unsaved. Job text copied into a new order stays
		/// marked changed.
		/// </summary>
		protected void GetRTFData(int thisds_index, string s_rtfobjid, int i_startindex)
		{
			try
			{
				// pan_detpanel must be set; a null panel ends up in ExceptionHandling.
				if (pan_detpanel.RTFEditRibbonFields != null)
				{
					for (int ii = 0; ii < pan_detpanel.RTFEditRibbonFields.Count; ii++)
					{
						// For example, a start index of 2 with four editors reloads only editors 2
						// and 3.
						if (ii >= i_startindex)
						{
							cJTRichEditControlRibbon rtf_text = (cJTRichEditControlRibbon) pan_detpanel.RTFEditRibbonFields[ii];
							// The flag must be cleared before the load, because GetOneRTFFieldData
							// can set it again for copied text.
							rtf_text.RTFTextChanged = false;
							GetOneRTFFieldData(rtf_text, thisds_index, s_rtfobjid);
						}
					}
				}
			}
			catch (Exception c_e)
			{
				cUserMessage.ExceptionHandling(c_e);
			}
		}

		protected void ClearRTFData()
		{
			try
			{
			}
			catch (Exception c_e)
			{
				cUserMessage.ExceptionHandling(c_e);
			}
		}

		/// <summary>
		/// Job-specification forms first convert their texts to RTF in the database; then every
		/// editor reloads row 0 to show the result.
		/// </summary>
		public void ConvertRTF()
		{
			if (FormObjectTableName.ToLower() == "t29jobb_spesifikasjon")
			{
				CleanBlobTexts(formactiveconn, "t29jobb_spesifikasjon", FormDataSet);
			}
			GetRTFData(0, FormObjectID);
		}

		/// <summary>
		/// Writes one changed rich-text control to the database and returns "OK" or the error text;
		/// it never throws. Documents whose blob id is "0" or empty get a new blob, and its id is
		/// written back into the key column. Other tables update in place, the row's own column takes
		/// the saved text, and an Unchanged row is marked Modified so that the object save still sees the change.
		/// </summary>
		protected string SaveRTFText(cJTRichEditControlRibbon rtf, int i_dsind)
		{
			string s_return = "OK";

			try
			{
				string s_key = rtf.IDFieldName;
				string s_table = rtf.TableName;
				string s_fileformat = rtf.FileFormat;

				// Unchanged editors are skipped and "OK" is returned.
				if (rtf.RTFTextChanged)
				{
					if (s_table.ToUpper() == "DOCUMENTS")
					{
						// DOCUMENTS take the key from the data object's main table at the row
						// index, not from the editor's table.
						string s_fieldvalue = dbval_object.DSObject.Tables[dbval_object.ObjectTableName].Rows[i_dsind][s_key].ToString();

						// Only the rtf format is written; other formats only copy TextID back into
						// the key column.
						if (s_fileformat != null)
						{
							if (s_fileformat.ToLower() == "rtf")
							{
								MemoryStream text_stream_mem = new MemoryStream();
								rtf.SaveFile(text_stream_mem);
								if (s_fieldvalue.Length > 0 && s_fieldvalue != "0")
								{
									// The stored id must parse as Int32; a FormatException becomes
									// the returned message.
									s_return = cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, System.Convert.ToInt32(s_fieldvalue), "DOCUMENTS", "DATA", "rtf");
									if (s_return != "OK")
									{
										throw new cDBException(s_return);
									}
								}
								else
								{
									int i_rtfval = 0;
									// InsertDBText returns the new blob id through i_rtfval.
									s_return = cDBDoc.InsertDBText(formactiveconn, ref i_rtfval, text_stream_mem, "RTF", "Null");
									if (s_return != "OK")
									{
										throw new cDBException(s_return);
									}
									string[] s_vals = new string[] {i_rtfval.ToString()};
									rtf.TextID = s_vals;

									if (s_return != "OK")
									{
										throw new cDBException(s_return);
									}
								}
							}
						}

						if (rtf.TextID != null && rtf.TextID.Length > 0)
						{
							dbval_object.DSObject.Tables[dbval_object.ObjectTableName].Rows[i_dsind][s_key] = rtf.TextID[0];
						}
					}
					else
					{
						string s_objid = "";
						// The object id is passed only when it is set and not "0". An empty id
						// makes the default branch of SaveRTFToDatabase write nothing, while keyed
						// tables take their keys from the row.
						if (dbval_object.ObjectID != null && dbval_object.ObjectID.Length > 0 && dbval_object.ObjectID != "0")
						{
							s_objid = dbval_object.ObjectID;
						}
						MemoryStream text_stream_mem = new MemoryStream();
						rtf.SaveFile(text_stream_mem);
                        DataRow dr = dbval_object.DSObject.Tables[s_table].Rows[i_dsind];                        
						s_return = SaveRTFToDatabase(formactiveconn, ref text_stream_mem, dr, s_table, s_key, s_objid);
						if (s_return != "OK")
						{
							throw new cDBException(s_return);
						}

						if (dr.Table.Columns.Contains(s_key))
						{
							dr[s_key] = rtf.RTFText;
						}

						if (dr.RowState == DataRowState.Unchanged)
						{
							dr.SetModified();
						}
					}

					// Cleared only after every write succeeded; a throw skips this line, so the
					// editor keeps counting as changed.
					rtf.RTFTextChanged = false;
				}
			}
			catch (cDBException c_dbe)
			{
				s_return = c_dbe.JTMessage;
			}
			catch (Exception c_e)
			{
				s_return = c_e.Message;
			}
			return s_return;
		}

		/// <summary>
		/// True when any editor of the main panel has changed text. Editors inside grid sub-panels
		/// are not checked.
		/// </summary>
		protected bool RTFChanged()
		{
			bool rtfchg = false;
			if (pan_detpanel != null)
			{
				if (pan_detpanel.RTFEditRibbonFields != null)
				{
					for (int i = 0; i < pan_detpanel.RTFEditRibbonFields.Count; i++)
					{
						if (((cJTRichEditControlRibbon) pan_detpanel.RTFEditRibbonFields[i]).RTFTextChanged)
						{
							rtfchg = true;
						}
					}
				}
			}
			return rtfchg;
		}

        /// <summary>
        /// Set fileformat and list of changed rtf fields in FormDataSet
        /// </summary>
        /// <param name="rtf"></param>
        /// <param name="i_dsind"></param>
		protected void PostRTFFormat(cJTRichEditControlRibbon rtf, int i_dsind)
		{
			string s_key = rtf.IDFieldName;
			string s_table = rtf.TableName;
			string s_fileformat = rtf.FileFormat;

			// The format column is touched only for editors whose text was loaded and then
			// changed.
			if (rtf.RTFStatus == "Loaded" && rtf.RTFTextChanged)
			{
				string s_fileformatorg = "";
				// Update the xxx_format-column in the dataset to keep it updated with the current file format
				try
				{
					// A deleted row, or a row or column that cannot be read, leaves the stored
					// format empty instead of throwing.
					if (FormDataSet.Tables[s_table].Rows[i_dsind].RowState != DataRowState.Deleted)
					{
						s_fileformatorg = FormDataSet.Tables[s_table].Rows[i_dsind][s_key + "_FORMAT"].ToString();
					}
				}
				catch {}

				// For example, a stored "text" with the editor format "rtf" writes "rtf"; an empty
				// stored value is always written over.
				if (s_fileformatorg.Length == 0 || s_fileformatorg != rtf.FileFormat)
				{
					if (FormDataSet.Tables[s_table].Rows[i_dsind].RowState != DataRowState.Deleted)
					{
						FormDataSet.Tables[s_table].Rows[i_dsind][s_key + "_FORMAT"] = rtf.FileFormat;
					}
				}
			}

			// Save values in RTF_CHANGED
			if (rtf.RTFTextChanged)
			{
				string s_tbl = s_table;
				// The list goes on the form's main table when it has a name, otherwise on the
				// editor's table, at the same row index.
				if (FormObjectTableName != null && FormObjectTableName.Length > 0)
				{
					s_tbl = FormObjectTableName;
				}

				if (dbval_object.DSObject.Tables[s_tbl].Columns.Contains("rtf_changed"))
				{
					// Keys are appended with ";" on every call, duplicates included: "" then
					// "TEKST" gives ";TEKST", and a second call gives ";TEKST;TEKST".
					dbval_object.DSObject.Tables[s_tbl].Rows[i_dsind]["rtf_changed"] = dbval_object.DSObject.Tables[s_tbl].Rows[i_dsind]["rtf_changed"].ToString() + ";" + s_key;
					// EndEdit ends the pending edit on the row so the new list is part of the
					// row's current values.
					dbval_object.DSObject.Tables[s_tbl].Rows[i_dsind].EndEdit();
				}
			}
		}

		/// <summary>
		/// Writes one RTF stream to the blob column s_fieldname, keyed by table.
		/// T161TILSTANDER_VERDI uses tilst_objectid and verdinr; T246JS_TILSTANDER adds js_objectid
		/// and styring. T159TILSTANDSPARAM uses paramnr, T52TEKST_ARKIV uses tekst_k after an
		/// "arkiv" update-privilege check, E_MWOTASKPROC uses mwotaskproc_id, and others use
		/// s_tempobjid. Returns "OK" or the error text and never throws.
		/// </summary>
		public static string SaveRTFToDatabase(cDBConn formactiveconn, ref MemoryStream text_stream_mem, DataRow dr, string s_fieldtable, string s_fieldname, string s_tempobjid)
		{
			string s_return = "OK";
			try
			{
				// The prefix tests are case-insensitive, and the Length guards keep Substring in
				// range.
				if (s_fieldtable.Length > 19 && s_fieldtable.ToUpper().Substring(0, 20) == "T161TILSTANDER_VERDI")
				{
					string[] s_params = new string[2];
					s_params[0] = cFunctions.ObjectIdToString(dr["tilst_objectid"]);
					s_params[1] = cFunctions.ObjectIdToString(dr["verdinr"]);

					s_return = cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_params, "T161TILSTANDER_VERDI", s_fieldname, "rtf");
					if (s_return != "OK")
					{
						throw new cDBException(s_return);
					}
				}
				else if (s_fieldtable.Length > 16 && s_fieldtable.ToUpper().Substring(0, 17) == "T246JS_TILSTANDER")
				{
					string[] s_params = new string[3];
					s_params[0] = cFunctions.ObjectIdToString(dr["tilst_objectid"]);
					s_params[1] = cFunctions.ObjectIdToString(dr["js_objectid"]);
					s_params[2] = dr["styring"].ToString();
					s_return = cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_params, "T246JS_TILSTANDER", s_fieldname, "rtf");
					if (s_return != "OK")
					{
						throw new cDBException(s_return);
					}
				}
				else if (s_fieldtable.Length > 17 && s_fieldtable.ToUpper().Substring(0, 18) == "T159TILSTANDSPARAM")
				{
					string[] s_params = new string[1];
					s_params[0] = dr["paramnr"].ToString();
					s_return = cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_params, "T159TILSTANDSPARAM", s_fieldname, "rtf");
					if (s_return != "OK")
					{
						throw new cDBException(s_return);
					}
				}
				else if (s_fieldtable.Length > 13 && s_fieldtable.ToUpper().Substring(0, 14) == "T52TEKST_ARKIV")
				{
                    // Without the privilege the NOTPRIV message is returned and nothing is
                    // written.
                    if (!cStartData.CheckUpdatePriv("arkiv"))
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
					string[] s_params = new string[1];
					s_params[0] = dr["tekst_k"].ToString();
					s_return = cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_params, "T52TEKST_ARKIV", s_fieldname, "rtf");
					if (s_return != "OK")
					{
						throw new cDBException(s_return);
					}
				}
				else if (s_fieldtable.ToUpper() == "E_MWOTASKPROC")
				{
					string[] s_params = new string[1];
					s_params[0] = dr["mwotaskproc_id"].ToString();
					s_return = cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_params, "E_MWOTASKPROC", s_fieldname, "rtf");
					if (s_return != "OK")
					{
						throw new cDBException(s_return);
					}
				}
				else
				{
					// Returns OK with no sql executed when no object id is given
					if (s_tempobjid.Length > 0)
					{
						string[] s_params = new string[1];
						s_params[0] = s_tempobjid;
						// The table name is passed upper-cased.
						s_return = cDBDoc.UpdateBlobText(formactiveconn, ref text_stream_mem, s_params, s_fieldtable.ToUpper(), s_fieldname, "rtf");
						if (s_return != "OK")
						{
							throw new cDBException(s_return);
						}
					}
				}
			}
			catch (cDBException c_dbe)
			{
				s_return = c_dbe.JTMessage;
			}
			catch (Exception c_e)
			{
				s_return = c_e.Message;
			}
			return s_return;
		}
      
		// Save the graphics of the form to the database
		public override bool SaveFormGraphics()
		{
			// Errors are shown as messages and false is returned instead of throwing.
			bool b_return = true;
			try
			{
				b_return = SaveFormGraphics(true);
			}
			catch (cDBException c_dbe)
			{
				b_return = false;
				cUserMessage.ShowMessage(c_dbe.JTMessage);
			}
			catch (Exception c_e)
			{
				b_return = false;
				cUserMessage.ExceptionHandling(c_e);
			}
			return b_return;
		}
      
		protected override bool SaveFormGraphics(bool b_commit)
		{
			bool b_return = true;

			return b_return;
		}
      
		// Save the data to the database
		public override bool Save()
		{
			bool b_return = true;
			try
			{
				// On success the main form receives a "Save" event, which SendEventFormUpdated
				// turns into NodeAdded or NodeUpdated.
				b_return = Save(true);
				if (b_return)
				{
					SendEventFormUpdated("Save");
				}
			}
			catch (cDBException c_dbe)
			{
				b_return = false;
				cUserMessage.ShowMessage(c_dbe.JTMessage);
			}
			catch (Exception c_e)
			{
				b_return = false;
				cUserMessage.ExceptionHandling(c_e);
			}
			return b_return;
		}
      
		/// <summary>
		/// Commits and shows the wait form.
		/// </summary>
		public override bool Save(bool b_commit)
		{
			return Save(b_commit, true);
		}

		/// <summary>
		/// Full save sequence: validate, post the panel, write the format and rtf_changed columns,
		/// end row edits, let the data object save its rows, write the rich-text blobs, commit,
		/// then run AfterSave validation. Any failure is shown and returns false; no rollback
		/// happens here.
		/// </summary>
		public override bool Save(bool b_commit, bool b_showwait)
		{
			bool rslt = true;
			// Built on every call, but shown and closed only when b_showwait is set.
			JTWaitForm jt_wait = new JTWaitForm(cJTApplicationText.GetUserMessage("SAVINGDATA"));
			try
			{
				// Unbound fetching of every detail grid is off during the save; the finally block
				// turns it back on whatever the outcome.
				if(pan_detpanel != null && pan_detpanel.ListGrids.Count > 0)
				{
					for(int ii=0; ii< pan_detpanel.ListGrids.Count; ii++)
					{
						((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).FetchUnbound = false;
					}
				}
				// A form without a category saves nothing and returns true.
				if (FormCategory != null)
				{
					if (FormCategory.Length > 0)
					{
						string sReturn = "OK";

						if (b_showwait)
						{
							jt_wait.Show();
							jt_wait.Refresh();
						}

						// Check for valid values
						sReturn = ValidateForm("Save");
						if (sReturn != "OK")
						{
							throw new cDBException(sReturn);
						}

						// Post data from detpanel to dataset
						PostFormDataSet();

						bool b_jsstoragechanged = false;

						// Store text and set file format for all rich text controls in the detpanel
						cJTRichEditControlRibbon rtf;
						// The format and rtf_changed columns must be in the DataSet before
						// dbval_object.Save writes the rows; the blobs are written after that
						// save.
						if (pan_detpanel != null && pan_detpanel.RTFEditRibbonFields != null)
						{
							for (int i = 0; i < pan_detpanel.RTFEditRibbonFields.Count; i++)
							{
                                rtf = (cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[i];
							
								PostRTFFormat(rtf, FormDSIndex);

								// With NORLALIXAgresso, for job-history editors, the plain text of
								// JOBSPES_T goes to the job object's WoText; TEKST is used only
								// when no JOBSPES_T editor came earlier. The text is cut to 600
								// characters: a 750-character text keeps its first 600, and a
								// 200-character text stays whole. The cast requires dbval_object
								// to be a cJob.
								if (cStartData.NORLALIXAgresso && rtf != null && rtf.IDTableName.ToString().ToUpper() == "T24JOBB_HISTORIKK")
								{
									if (rtf.DataFieldName.ToString().ToUpper() == "JOBSPES_T" && rtf.IDTableName.ToString().ToUpper() == "T24JOBB_HISTORIKK")
									{
										b_jsstoragechanged = true;

										MemoryStream m = new MemoryStream();
										rtf.SaveFile(m);
										m.Position = 0;
										// Loading into a RichTextBox drops the formatting, so Text
										// holds only the characters.
										RichTextBox r = new RichTextBox();
										r.LoadFile(m, RichTextBoxStreamType.RichText);
										
										if(r.Text.Length >= 600)
											((cJob) dbval_object).WoText = r.Text.Substring(0, 600);
										else
											((cJob) dbval_object).WoText = r.Text.Substring(0);
									}
									else if (rtf.DataFieldName.ToString().ToUpper() == "TEKST" && rtf.IDTableName.ToString().ToUpper() == "T24JOBB_HISTORIKK" && !b_jsstoragechanged)
									{
										MemoryStream m = new MemoryStream();
										rtf.SaveFile(m);
										m.Position = 0;
										RichTextBox r = new RichTextBox();
										r.LoadFile(m, RichTextBoxStreamType.RichText);
										if(r.Text.Length >= 600)
											((cJob) dbval_object).WoText = r.Text.Substring(0, 600);
										else
											((cJob) dbval_object).WoText = r.Text.Substring(0);
									}
								}
							}
						}

						// Grid sub-panels post only their focused row. Rows that were left earlier
						// were saved by pan_detpanel_jtpanelfocuseddetailchanged when the focus
						// moved.
						if (pan_detpanel != null && pan_detpanel.ListGrids != null && pan_detpanel.ListGrids.Count > 0)
						{
							for (int ii = 0; ii < pan_detpanel.ListGrids.Count; ii++)
							{
								if (((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel != null && ((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel.RTFEditRibbonFields != null)
								{
									if (((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel.RTFEditRibbonFields.Count > 0)
									{
										for (int jj = 0; jj < ((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel.RTFEditRibbonFields.Count; jj++)
										{
											rtf = (cJTRichEditControlRibbon) ((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel.RTFEditRibbonFields[jj];
											int i_lastrow = ((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).FocusedRowDSIndex;
											if (i_lastrow > -1)
											{
												PostRTFFormat(rtf, i_lastrow);
											}
										}
									}
								}
							}
						}

						// End pending edits on all rows before saving
                        foreach (System.Data.DataTable dt in dbval_object.DSObject.Tables)
                        {
                            foreach (System.Data.DataRow dr in dt.Rows)
                            {
                                dr.EndEdit();
                            }
                        }

						// The data object writes the rows; a result other than "OK" aborts before
						// any blob is written.
						sReturn = dbval_object.Save();

						if (sReturn != "OK")
						{
							throw new cDBException(sReturn);
						}

						// Store text for all rich text controls in the detpanel
						if (pan_detpanel != null && pan_detpanel.RTFEditRibbonFields != null)
						{
							for (int i = 0; i < pan_detpanel.RTFEditRibbonFields.Count; i++)
							{
								rtf = (cJTRichEditControlRibbon) pan_detpanel.RTFEditRibbonFields[i];
								// Main-panel editors save against FormDSIndex, the current object
								// row.
								sReturn = SaveRTFText(rtf, FormDSIndex);
								if (sReturn != "OK")
								{
									throw new cDBException(sReturn);
								}
							}
						}

						if (pan_detpanel != null && pan_detpanel.ListGrids != null && pan_detpanel.ListGrids.Count > 0)
						{
							for (int ii = 0; ii < pan_detpanel.ListGrids.Count; ii++)
							{
								if (((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel != null && ((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel.RTFEditRibbonFields != null)
								{
									if (((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel.RTFEditRibbonFields.Count > 0)
									{
										for (int jj = 0; jj < ((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel.RTFEditRibbonFields.Count; jj++)
										{
											rtf = (cJTRichEditControlRibbon) ((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).GridControlDetPanel.RTFEditRibbonFields[jj];
											int i_lastrow = ((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).FocusedRowDSIndex;
											if (i_lastrow > -1)
											{
												sReturn = SaveRTFText(rtf, i_lastrow);
												if (sReturn != "OK")
												{
													throw new cDBException(sReturn);
												}
											}
										}
									}
								}
							}
						}

						// Only a main form with b_commit set commits. AcceptChanges then resets
						// the row states, so HasChanges turns false. Otherwise the transaction
						// stays open and the rows keep their changed states.
						if (b_commit && !b_subform)
						{
							formactiveconn.Commit();
							dbval_object.DSObject.AcceptChanges();
						}
						// Cleared even when no commit happened.
						b_unsaveddata = false;

						if (s_formmode == "New")
						{
							// Later saves act on an existing record; s_initformmode is left for
							// SendEventFormUpdated.
							s_formmode = "Get";
						}
						// Check for valid values
						sReturn = ValidateForm("AfterSave");
						if (sReturn != "OK")
						{
							throw new cDBException(sReturn);
						}
						b_jobrtfdatafetched = true;
					}
				}

            }
			catch (cDBException c_dbe)
			{
				rslt = false;
				cUserMessage.ShowMessage(c_dbe.JTMessage);

			}
			catch (Exception c_e)
			{
				rslt = false;
				cUserMessage.ExceptionHandling(c_e);
			}
			finally
			{
				if (b_showwait)
				{
					jt_wait.Close();
				}

				if (pan_detpanel != null && pan_detpanel.ListGrids.Count > 0)
				{
					for (int ii = 0; ii < pan_detpanel.ListGrids.Count; ii++)
					{
						((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).FetchUnbound = true;
					}
				}
			}

			return rslt;
		}

		private void CheckHasChanges()
		{
			foreach (DataTable table in dbval_object.DSObject.Tables)
			{
				foreach (DataRow dr in table.Rows)
				{
					if (dr.RowState == DataRowState.Added)
					{
						System.Windows.Forms.MessageBox.Show("Debug: Rad lagt til i " + table.TableName + " - " + dr[0].ToString());
					}
					if (dr.RowState == DataRowState.Modified)
					{
						string s_col = "";
						foreach (DataColumn col in table.Columns)
						{
							if (dr[col] != dr[col, DataRowVersion.Original])
							{
								if (s_col.Length == 0)
								{
									s_col = col.ColumnName + " Ny-> " + dr[col].ToString() + " Gammel-> " + dr[col, DataRowVersion.Original].ToString();
								}
								else
								{
									s_col = s_col + ", " + col.ColumnName + " Ny-> " + dr[col].ToString() + " Gammel-> " + dr[col, DataRowVersion.Original].ToString();
								}
							}
						}
						System.Windows.Forms.MessageBox.Show("Debug: Rad modifisert i " + table.TableName + " - " + dr[0].ToString() + "Felter: " + s_col);
					}
					if (dr.RowState == DataRowState.Deleted)
					{
						System.Windows.Forms.MessageBox.Show("Debug: Rad slettet i " + table.TableName + " - " + dr[0].ToString());
					}
				}
			}
		}
		/// <summary>
		/// Asks the user and includes uncommitted transactions.
		/// </summary>
		public override string SaveChanges()
		{
			return SaveChanges(true);
		}

		/// <summary>
		/// Counts an open uncommitted transaction as a change.
		/// </summary>
		public override string SaveChanges(bool b_ask)
		{
			return SaveChanges(b_ask, true);
		}

		/// <summary>
		/// Returns "ReadOnly", "Save", "Cancel", "Reset", "NotChanged", "Null" or an exception
		/// message. HideForm, CloseForm and Print act on these words.
		/// </summary>
		public override string SaveChanges(bool b_ask, bool b_saveuncommitted)
		{
			// Check for changed data and ask if the user wants to save changes
			string s_userinput;
			try
			{
				if (b_readonly)
				{
					s_userinput = "ReadOnly";
				}
				else
				{
					if (FormDataSet != null)
					{
						for (int i=0; i<FormDataSet.Tables.Count; i++)
						{
							// Ends the pending edit of every table's currency manager, so bound
							// edits reach the DataSet before HasChanges is asked.
							this.BindingContext[FormDataSet, FormDataSet.Tables[i].TableName.ToString()].EndCurrentEdit();
						}

						bool b_hasch = FormDataSet.HasChanges();

						// Check for changes in datagrid
						bool b_pan_ch = false;
						if (pan_detpanel != null)
						{
							// The result of the panel's UpdateProperties("Save") counts as a
							// change in its controls.
							b_pan_ch = pan_detpanel.UpdateProperties("Save");

						}

						bool b_subform_ch = false;
						if (pan_detpanel != null)
						{
							b_subform_ch = pan_detpanel.SubFormsHaveChanges();
						}
						bool b_rtf_ch = RTFChanged();

						// Sources of a pending change: DataSet rows, the unsaved flag, main-panel
						// rich text, panel properties, subforms, and, when b_saveuncommitted is
						// set, an uncommitted transaction on the connection.
						if (b_hasch || b_unsaveddata || b_rtf_ch || b_pan_ch || b_subform_ch || b_saveuncommitted && formactiveconn.NeedsCommit())
						{
							// Search forms never prompt and report NotChanged.
							if (s_formmode != "Search")
							{
								s_userinput = "Yes";
								// Without b_ask the answer is "Yes", which becomes "Save".
								if (b_ask)
								{
									s_userinput = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
								}
								if (s_userinput == "Yes")
								{
									s_userinput = "Save";
								}
								else if (s_userinput == "Cancel")
								{
									s_userinput = "Cancel";
								}
								else
								{
									// Any other answer, such as "No", becomes "Reset".
									s_userinput = "Reset";
								}
							}
							else
							{
								s_userinput = "NotChanged";
							}
						}
						else
						{
							s_userinput = "NotChanged";
						}
					}
					else
					{
						s_userinput = "Null";
					}
				}
			}
			catch (Exception c_e)
			{
				// The exception text itself is returned as the answer.
				s_userinput = c_e.Message;
			}

			return s_userinput;
		}

		//Post datasetvalues
		protected bool PostFormDataSet()
		{
			string s_table = "";
			bool b_dummy = false;
			if (pan_detpanel != null)
			{
				// Panel edits are posted first, then each table's binding; the result of the
				// panel's PostDataChanges is returned.
				b_dummy = pan_detpanel.PostDataChanges();
			}
			for (int ii=0; ii<FormDataSet.Tables.Count; ii++)
			{
				s_table = FormDataSet.Tables[ii].TableName.ToString();
				this.BindingContext[FormDataSet, s_table].EndCurrentEdit();
			}
			return b_dummy;
		}

		/// <summary>
		/// Read-only forms roll back and close. Other forms save when SaveChanges answers "Save",
		/// returning "SaveAndClose", or "Cancel" if the save fails. Any other answer rolls back,
		/// clears the DataSet and returns "Close".
		/// </summary>
		public override string HideForm()
		{
			if (b_readonly)
			{
				formactiveconn.Rollback();
				ClearDataSet();
				if (base.ActiveControl != null)
				{
					// The focused control's Tag is cleared after the DataSet is emptied.
					base.ActiveControl.Tag = null;
				}
					
				return "Close";
			}
			else
			{
				if (SaveChanges() == "Save")
				{
					if (Save())
					{
						return "SaveAndClose";
					}
					else
					{
						return "Cancel";
					}
				}
				else
				{
					formactiveconn.Rollback();
					ClearDataSet();
					if (base.ActiveControl != null)
					{
						base.ActiveControl.Tag = null;
					}
						
					return "Close";
				}
			}
		}

		/// <summary>
		/// Works like HideForm, but the event "Close" discards changes without asking, and the
		/// rollback is skipped when the connection is already null.
		/// </summary>
		public override string CloseForm(string s_event)
		{
			if (b_readonly || s_event == "Close")
			{
				if (formactiveconn != null)
				{
					formactiveconn.Rollback();
				}
				ClearDataSet();
				if (base.ActiveControl != null)
				{
					base.ActiveControl.Tag = null;
				}
					
				return "Close";
			}
			else
			{
				if (SaveChanges() == "Save")
				{
					if (Save())
					{
						return "SaveAndClose";
					}
					else
					{
						return "Cancel";
					}
				}
				else
				{
					if (formactiveconn != null)
					{
						formactiveconn.Rollback();
					}
					ClearDataSet();
					if (base.ActiveControl != null)
					{
						base.ActiveControl.Tag = null;
					}

					return "Close";
				}
			}
		}

		public override void Print(string s_event)
		{
			// Prints without an explicit node.
			Print(s_event, (cNodeType)null);
		}

		/// <summary>
		/// Starts the report wizard for the calling node, or for printnode when given. Nothing is
		/// printed while unsaved changes exist.
		/// </summary>
		public virtual void Print(string s_inevent, cNodeType printnode)
		{
			string s_event = s_inevent;

            // With b_ask false, any pending change, including an open transaction, becomes "Save".
            // The user is then told to save first and no report starts.
            string ss_userinput = SaveChanges(false);
			if (ss_userinput == "Save")
			{
				JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEBEFOREREPORT"));
			}
			else
			{
				ArrayList al_list = new ArrayList();
				if (printnode != null)
				{
					al_list.Add(printnode);
				}
				else
				{
					// A node of type UTSTYR on a form whose category is not U prints a node built
					// from the first row of the form's main table instead.
					if (callingnode != null && callingnode.NodeType == "UTSTYR" && FormCategory != "U")
					{
						if (dbval_object.DSObject.Tables[FormObjectTableName] != null)
						{
							if (dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
							{
								DataRow dr = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];
								cNodeType ctmp = new cNodeType(formactiveconn, dr, dr.Table.TableName);
								al_list.Add(ctmp);
							}
						}
					}
					else
					{
						if (callingnode != null)
						{
							al_list.Add(callingnode);
						}
					}
				}
				
				if (al_list.Count > 0)
				{
					string s_category = ((cNodeType) al_list[0]).ObjectCategory;
					string s_cattype = ((cNodeType) al_list[0]).ObjectCatType;
					string s_indobj = ((cNodeType) al_list[0]).NodeCode;

					string s_reporttype = "";
					string s_output = "";
					System.Collections.Hashtable ht_params = new System.Collections.Hashtable();
					bool b_porient = false;

					// Special handling for work orders
					if (s_category == "J")
					{
						// Category J objects whose ObjectCatType2 is neither F nor B run the
						// wizard with "SelectedWorkOrder".
						if (((cNodeType) al_list[0]).ObjectCatType2 != "F" && ((cNodeType) al_list[0]).ObjectCatType2 != "B")
						{
							s_event = "SelectedWorkOrder";
						}
					}
				
					// The using block disposes the wizard once its values have been read.
					using (cJTReportWizard rw = new cJTReportWizard(formactiveconn, null, s_event, s_indobj))
					{
						rw.ShowDialog();

						if (rw.DialogResult == DialogResult.OK)
						{
							s_reporttype = rw.ReportType;
							s_output = rw.ReportOutput;

							// b_porient is true for "Landscape".
							if (rw.RepOrientation == "Landscape")
							{
								b_porient = true;
							}
							if (s_category == "J")
							{
								// Category J reports add three flags from the wizard to the
								// parameter table.
								ht_params.Add("RepShowHours", rw.RepShowHours);
								ht_params.Add("RepPrintConditionReadings", rw.RepPrintConditionReadings);
								ht_params.Add("RepPrintRelatedDocuments", rw.RepPrintRelDocs);
							}

							cJTDetailReportForm jt_dt = new cJTDetailReportForm(formactiveconn, al_list, s_output, b_porient, ht_params);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns "OK" without a panel, otherwise the panel's message; exceptions come back as
		/// their text.
		/// </summary>
		public override string ValidateForm(string s_event)
		{
			string s_return = "OK";
			try
			{
				if (pan_detpanel != null)
				{
					s_return = pan_detpanel.ValidateDetPanel(s_event);
					if (s_return != "OK")
					{
						throw new cDBException(s_return);
					}
				}
			}
			catch (cDBException c_dbe)
			{
				s_return = c_dbe.JTMessage;
			}
			catch (Exception c_e)
			{
				s_return = c_e.Message;
			}
			return s_return;
		}

		//Used for Calling Graphic Methods.
		public override void resetGraphicForm(string s_nodecode)
		{
		}

		/// <summary>
		/// Undoes DisableGridUpdate for every grid and refreshes its data. Calls must pair with
		/// DisableGridUpdate, which GetData ensures with try/finally.
		/// </summary>
		private void EnableGridUpdate()
		{
			if (pan_detpanel != null && pan_detpanel.ListGrids != null)
			{
				for (int ii=0; ii < pan_detpanel.ListGrids.Count; ii++)
				{
					((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).EndUpdate();
					((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).MainView.EndDataUpdate();
					((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).Update();
					((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).MainView.RefreshData();
				}
			}
		}

		/// <summary>
		/// Freezes layout and data updates of every detail grid until EnableGridUpdate.
		/// </summary>
		private void DisableGridUpdate()
		{
			if (pan_detpanel != null && pan_detpanel.ListGrids != null)
			{
				for (int ii=0; ii < pan_detpanel.ListGrids.Count; ii++)
				{
					((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).BeginUpdate();
					((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).MainView.BeginDataUpdate();
				}
			}
		}

		/// <summary>
		/// Replaces the form's children with a detail panel for the current category, variant,
		/// screen resolution and user, reusing a cached panel when caching is on. A non-empty panel
		/// is sized, bound to the data object, wired for rich-text and grid events, and loaded with
		/// rich text. An empty one is disposed and false is returned.
		/// </summary>
		protected override bool SetDetPanel()
		{
			bool b_return = true;

			// Clear references to this form
			for (int ic = this.Controls.Count - 1; ic >= 0; ic--)
			{
				// The loop walks backwards, so removing a control does not shift the ones still to
				// visit; each child is disposed.
				Control ctl = this.Controls[ic];
				this.Controls.Remove(ctl);
				ctl.Dispose();
			}

            // use cache to decrease number of T99_AUTONUM triggers
			bool detailpanelfound = false;
			if (cStartData.UseCache)
			{
				// The cache key joins the four parts with "§": category "J" without a variant
				// gives "J§§", followed by the resolution, "§" and the user.
				string uniquekey = this.FormCategory + "§" + this.FormObjectVariant + "§" + cJTWinLayout.ScreenResolution + "§" + cStartData.JTUser;
				if (cDetPanel.ht_detpaneltypes.ContainsKey(uniquekey))
				{
					// Two lookups: key to panel id, then id to panel. Only a hit in both reuses
					// the panel, whose labels are then refreshed.
					if (cDetPanel.ht_detforms.ContainsKey(cDetPanel.ht_detpaneltypes[uniquekey].ToString()))
					{
						pan_detpanel = (cDetPanel) cDetPanel.ht_detforms[cDetPanel.ht_detpaneltypes[uniquekey].ToString()];
						detailpanelfound = true;
						pan_detpanel.RefreshLabels();
					}
				}
			}
			if (!detailpanelfound)
			{
				// Built with ref dbval_object, so the panel works on this form's data object.
				pan_detpanel = new cDetPanel(formactiveconn, this.GetType().ToString(), b_readonly, s_formmode, FormCategory, FormLevel.ToString(), FormObjectVariant, FormObjectTableName, ref dbval_object, false, FormObjectID, s_image_id, FormObjectPropType);
			}

			if (pan_detpanel.Controls.Count > 0)
			{
				pan_detpanel.Dock = DockStyle.Fill;
				pan_detpanel.Padding = new Padding(0);

				// The form size now follows the panel's work area.
				iformheight = pan_detpanel.WorkHeight;
				iformwidth = pan_detpanel.WorkWidth;

				foreach (Control ctl in pan_detpanel.Controls)
				{
					if (ctl.Name == "GRP_MAIN")
					{
						mainctl = ctl;
					}
				}
				if (mainctl == null)
				{
					mainctl = this;
				}
				// The SEARCH and EDITOR variants skip the rich-text load.
				if (FormObjectVariant != "SEARCH" && FormObjectVariant != "EDITOR")
				{
					GetRTFData(0, FormObjectID);
				}
				b_return = true;

				// SaveToCache detaches these three handlers; the KVITTSKJ handler below is
				// detached in Dispose.
				pan_detpanel.jtpanelfocuseddetailchanged += new EventHandler(pan_detpanel_jtpanelfocuseddetailchanged);
 
				// RTF-edit window button is clicked
				pan_detpanel.jtrtfeditorchanged += new EventHandler(pan_detpanel_jtrtfeditorchanged);

				//RTF-edit, Insert Mode is activated
				pan_detpanel.jtrtfeditadded += new EventHandler(pan_detpanel_jtrtfeditadded);

				// A cached panel is bound here to this form's DataSet.
				pan_detpanel.UpdatePanelBinding(dbval_object.DSObject);

				if (pan_detpanel.ListGrids != null)
				{
					for (int ii = 0; ii < pan_detpanel.ListGrids.Count; ii++)
					{
						// Every grid whose name contains KVITTSKJ, in any letter case, gets the
						// row-created handler.
						if (((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).Name.ToUpper().IndexOf("KVITTSKJ") > -1)
						{
							cJTDetailGridControl jt = (cJTDetailGridControl) pan_detpanel.ListGrids[ii];
							jt.jtcreaterowevent += new EventHandler(kvittskj_jtcreaterowevent);
						}
					}
				}
			}
			else
			{
				// Empty panel: it is disposed and the form itself becomes the main control.
				pan_detpanel.Dispose();
				mainctl = this;
				b_return = false;
			}

			return b_return;
		}

		/// <summary>
		/// Depth-first search by name, ignoring case, that returns the first match in child order
		/// or null. For children [A, B] with the target inside A, A's subtree is searched fully
		/// before B. A control without children runs the loop once, finds nothing and returns null.
		/// </summary>
		private Control GetControlReturn(Control ctl, string s_ctlname)
		{
			int ii = 0;
			bool b_finished = false;
			Control ctl1 = null;
			while (!b_finished)
			{
				if (ii < ctl.Controls.Count)
				{
					if (ctl.Controls[ii].Name.ToUpper() == s_ctlname.ToUpper())
					{
						ctl1 = ctl.Controls[ii];
					}
					else
					{
						ctl1 = GetControlReturn(ctl.Controls[ii], s_ctlname);
					}
				}
				ii++;
				if (ctl1 != null || ii >= ctl.Controls.Count)
				{
					b_finished = true;
				}
			}
			return ctl1;
		}

		public Control GetControl(string s_ctlname)
		{
			// Searches from this form downward.
			return GetControlReturn(this, s_ctlname);
		}

		/// <summary>
		/// With caching on, the handlers are removed and the panel goes into the cache.
		/// Without caching the handlers are removed and the panel is disposed.
		/// </summary>
		public void SaveToCache()
		{
			// Removing works with new delegate instances, because delegates compare equal when
			// their target and method match.
			pan_detpanel.jtpanelfocuseddetailchanged -= new EventHandler(pan_detpanel_jtpanelfocuseddetailchanged);
			pan_detpanel.jtrtfeditorchanged -= new EventHandler(pan_detpanel_jtrtfeditorchanged);
			pan_detpanel.jtrtfeditadded -= new EventHandler(pan_detpanel_jtrtfeditadded);
			if (cStartData.UseCache)
			{
				pan_detpanel.AddDetPanelToCache();
				// On both paths the field is null afterwards, so the panel must not be used again
				// until SetDetPanel runs.
				pan_detpanel = null;
			}
			else
			{
				pan_detpanel.Dispose();
				pan_detpanel = null;
			}
		}

		public override void UpdateParent(string sobjectid, string snewparent, string soldparent)
		{

		}

		/// <summary>
		/// Walk up control tree to find the parent (main) form of the control
		/// </summary>
		/// <param name="ctl"></param>
		/// <returns></returns>
		public static cForm GetParentForm(Control ctl)
		{
			cForm frmparent = null;
			// The type is matched by its full name, and its parent must be a cForm, or the cast
			// throws InvalidCastException.
			string sctltype = ctl.GetType().ToString();
			if (sctltype == "SeldaNex.cDetPanel")
			{
				frmparent = (cForm) ctl.Parent;
			}
			// Otherwise the search walks up; the top of the tree returns null.
			if (frmparent == null && ctl.Parent != null)
			{
				frmparent = GetParentForm(ctl.Parent);
			}
			return frmparent;
		}

		/// <summary>
		/// Marks the form as cancelled once it is disposed.
		/// </summary>
		private void cForm_Disposed(object sender, EventArgs e)
		{
			CancelFormShow = true;
		}

		/// <summary>
		/// Must run before base.Dispose. The panel is cached or disposed first so it is not
		/// disposed together with this control's children. dbval_object is kept when b_reusedbval
		/// marks it as shared. On the finalizer's thread (disposing false) the panel, the data
		/// object, the menu and the node are left to their own finalizers.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Detached on both dispose paths, before the field is cleared below.
			if (txb_lov != null)
				txb_lov.ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_lov_ButtonClick);

			// The KVITTSKJ handlers come off before SaveToCache, which sets pan_detpanel to null.
			if (disposing && pan_detpanel != null && pan_detpanel.ListGrids != null)
			{
				for (int ii = 0; ii < pan_detpanel.ListGrids.Count; ii++)
				{
					if (((cJTDetailGridControl) pan_detpanel.ListGrids[ii]).Name.ToUpper().IndexOf("KVITTSKJ") > -1)
					{
						cJTDetailGridControl jt = (cJTDetailGridControl) pan_detpanel.ListGrids[ii];
						jt.jtcreaterowevent -= new EventHandler(kvittskj_jtcreaterowevent);
					}
				}
			}

			if (disposing && pan_detpanel != null)
			{
				SaveToCache();
			}
			
			if (disposing && !b_reusedbval)
			{
				if (dbval_object != null)
				{
					dbval_object.Dispose();
					dbval_object = null;
				}
			}
			// The connection reference is dropped, not closed.
			formactiveconn = null;

			mainctl = null;
			if (disposing && mnu_rtf != null)
			{
				mnu_rtf.Dispose();
				mnu_rtf = null;
			}

			// callingnode is disposed here even when it is the jtnode passed by the caller.
			if (disposing && callingnode != null)
			{
				callingnode.Dispose();
				callingnode = null;
			}

			// The editor and label references are released.
			txb_fabr = null;
			txb_grp = null;
			txb_lov = null;
			txb_omr = null;
			txb_ser = null;
			txb_typ = null;
			txb_uts = null;

			lab_fabr = null;
			lab_grp = null;
			lab_omr = null;
			lab_ser = null;
			lab_typ = null;
			lab_uts = null;
			
			base.Dispose( disposing );
		}

		/// <summary>
		/// Connection used for every read, transaction, commit and rollback of the form.
		/// </summary>
		protected cDBConn formactiveconn;
		/// <summary>
		/// Node the form was opened from, or the fresh node the constructor built; passed to
		/// events, NewObject and reports.
		/// </summary>
		protected cNodeType callingnode;

		/// <summary>
		/// Set by the connection constructor and read through StandardForm.
		/// </summary>
		protected bool b_standard;
		/// <summary>
		/// "Get", "New", "Search" or the raw event; Save turns "New" into "Get".
		/// </summary>
		protected string s_formmode;
		protected string s_initformmode;
		/// <summary>
		/// Passed to a newly built cDetPanel.
		/// </summary>
		protected string s_image_id;
		protected string s_subformname;
		/// <summary>
		/// A non-empty value overrides FormObjectTableName.
		/// </summary>
		protected string s_thisformtablename;
		// iheight, iwidth and iformheight, iformwidth are used for resize calculations
		protected int iheight;
		protected int iwidth;
		protected int iformheight;
		protected int iformwidth;
		/// <summary>
		/// Backing field of DetailType.
		/// </summary>
		protected string s_formtype;
		/// <summary>
		/// Compared with the New_OrderFromJobSpes and New_WorkOrderFromJobSpes prefixes, and passed
		/// to SetEquipmentFields by the LOV handler.
		/// </summary>
		protected string s_db_event;
        /// <summary>
        /// Raised by SendEventFormUpdated with a cJTEventArgs that carries the event name and the
        /// node.
        /// </summary>
        public override event EventHandler jtformupdated;

		// Panel mode
        protected cJTTextEdit   txb_omr;
        protected cJTLabel      lab_omr;
        protected cJTTextEdit   txb_grp;
        protected cJTLabel      lab_grp;
        protected cJTTextEdit   txb_uts;
        protected cJTLabel      lab_uts;
        protected cJTTextEdit   txb_fabr;
        protected cJTLabel      lab_fabr;
        protected cJTTextEdit   txb_typ;
        protected cJTLabel      lab_typ;
        protected cJTTextEdit   txb_ser;
        protected cJTLabel      lab_ser;
        /// <summary>
        /// Name row: NAVN for non-U forms, with OVSKRIFT as fallback; txb_js and txb_jo are aligned
        /// to its row.
        /// </summary>
        protected cJTTextEdit   txb_navn;
        protected BaseEdit      txb_js;
        protected BaseEdit      txb_jo;
        protected cJTLabel      lab_navn;
        protected cJTCodeTextEdit txb_funksjonssted;
        protected cJTLabel      lab_funksjonssted;

        /// <summary>
        /// Shown instead of the standard rows for proland objects; a change of its value refills
        /// com_parkobj.
        /// </summary>
        protected cJTLookUpEdit com_proland;
        protected cJTLabel      lab_proland;
        protected cJTLookUpEdit com_parkobj;
        protected cJTLabel      lab_parkobj;

        /// <summary>
        /// Text of the grp label, saved when proland, extobj or t243individ objects relabel that
        /// row; deeper utstyr levels put it back.
        /// </summary>
        protected string s_oldlabeluts;
        /// <summary>
        /// Either the panel's LOV_UTS editor, wired to txb_lov_ButtonClick, or, on the testcode
        /// path for a new object, a DSP_OBJ editor wired to SetEquipment.
        /// </summary>
        protected cJTCodeTextEdit txb_lov;

        /// <summary>
        /// Adds one read-only field row: a label at (x, y) with width l_w, the editor right after
        /// it, and a 20-pixel LOV button at the end when ShowLOV is set. With x 10, l_w 90 and w
        /// 300, the label spans 10 to 100, the editor starts at 100 with width 280, and the button
        /// sits at 380. The label and button are tagged "Dynamic" and the editor carries the
        /// FormValues; SetEquipmentFieldsISY uses these tags to find and remove them on its next
        /// run.
        /// </summary>
        private void AddEquipmentField(ISYParentObject.FormValues frmval, int l_w, int w, int x, int y)
		{
			string fieldname = frmval.FieldName;
			string strlabelval = frmval.Label;
			string strbjobbval = frmval.Value;
			string strtttip = frmval.Tooltip;
			// An empty tooltip falls back to the field value.
			if (strtttip == null || strtttip.Length == 0)
			{
				strtttip = strbjobbval;
			}
			bool b_show = frmval.ShowLOV;

			cJTLabel lab1 = new cJTLabel();
			lab1.Name = "LABEL_" + fieldname;
			lab1.Tag = "Dynamic";
			lab1.Text = strlabelval;
			lab1.Location = new Point(x, y);
			lab1.Width = l_w;
			grp_maineq.Controls.Add(lab1);
			cJTTextEdit txc1 = new cJTTextEdit();
			txc1.Name = fieldname;
			txc1.Tag = frmval;
			txc1.Properties.ReadOnly = true;
			txc1.Location = new Point(x + l_w, y);
			txc1.Width = w - (b_show? 20:0);
			txc1.EditValue = strbjobbval;
			txc1.ToolTip = strtttip;
			txc1.DoubleClick += new EventHandler(txb_DoubleClick);

			if (b_show)
			{
				SeldaNex.cJTButton btn_lov = new cJTButton();
				btn_lov.Name = "LOVBTN_" + fieldname;
				btn_lov.Image = cLanviZo.GetJTImage("LOV");
				btn_lov.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
				btn_lov.Tag = "Dynamic";
				btn_lov.Location = new Point(x + l_w + (w - 20), y);
				btn_lov.Width = 20;
				btn_lov.Click += new EventHandler(btnlov_Click);
				grp_maineq.Controls.Add(btn_lov);
			}

			grp_maineq.Controls.Add(txc1);
		}

		/// <summary>
		/// Opens the utstyr object that owns the level of the double-clicked field. The "area" and
		/// "group" fields with a level are mapped to "k&lt;level&gt;", and only k-fields with a
		/// non-empty objid go on.
		/// </summary>
		private void txb_DoubleClick(object sender, EventArgs e)
		{
            if (FormDataSet != null && FormObjectTableName != null && FormObjectTableName.Length > 0 && FormDataSet.Tables.Contains(FormObjectTableName) && FormDataSet.Tables[FormObjectTableName].Rows.Count > 0)
            {
                DataRow dr = FormDataSet.Tables[FormObjectTableName].Rows[0];

                string fieldname = ((Control)sender).Name;
                Int32 i_level = 0;
                if (((Control)sender).Tag != null)
                {
                    i_level = ((ISYParentObject.FormValues)((Control)sender).Tag).FieldLevel;
                }
                string s_objid = "";
                if (dr.Table.Columns.Contains("objid"))
                {
                    s_objid = dr["objid"].ToString();
                }

                if (fieldname == "area" && i_level > 0)
                {
                    fieldname = "k" + i_level.ToString();
                }
                else if (fieldname == "group" && i_level > 0)
                {
                    fieldname = "k" + i_level.ToString();
                }

                if ((i_level > -1 && fieldname.StartsWith("k")) && s_objid.Length > 0)
                {
                    // Find the parent object on the selected level and open it
                    string s_k = "";
                    // Level 3 builds " and u.k1 = o.k1 and u.k2 = o.k2 and u.k3 = o.k3" and
                    // selects the object at nivaa 3 that shares those codes. Level 0 builds
                    // nothing and opens nothing.
                    for(int k = 0; k < i_level; k++)
                    {
                        s_k = s_k + " and u.k" + (k + 1).ToString() + " = o.k" + (k + 1).ToString();
                    }
                    if (s_k.Length > 0)
                    {
                        string s_sql = "select o.objid from utstyr u, utstyr o where u.objid = " + s_objid + s_k + " and o.nivaa = " + i_level.ToString();

                        string s_obj = JTLib.HelpClasses.GetDBInt(s_sql).ToString();

                        cNodeType ct = new cNodeType();
                        ct.ObjectCategory = "U";
                        ct.NodeCode = s_obj;

                        System.Collections.ArrayList al_list = new System.Collections.ArrayList();
                        al_list.Add(ct);

                        // The result is opened as a category "U" node through a "Get" event.
                        cJTEvent jte = new cJTEvent();
                        jte.PerformEvent("Get", al_list);
                    }
                }
            }
		}

		/// <summary>
		/// Moves the fixed controls of the group to row i_ypos and re-aligns them to the new label
		/// width labelw. A control's old label width comes from its cControl.LabelWidth, or is 140
		/// when unknown. labelw is recorded afterwards, so a second run does not shift the control
		/// again. Returns i_ypos, 30 lower when a DSP_OTHEREQUIP control was placed.
		/// </summary>
		private int AdjustExistingFields(System.Collections.ArrayList al_existing, int i_ypos, int labelw, int colw)
		{
			int i_retypos = i_ypos;
			for (int i = 0; i < al_existing.Count; i++)
			{
				Control ctl = (Control) al_existing[i];
				cControl jtc = (cControl) ctl.Tag;
				string ctlname = ctl.Name;

				// IMAGE controls keep their place.
				if (ctlname.StartsWith("IMAGE"))
				{
					// Images keep their position
				}
				else
				{
                    // A control named exactly DSP_OTHEREQUIP goes 30 below, at full column width,
                    // and pushes the returned position down 30; other names ending in it go 10
                    // below.
                    if (ctlname.EndsWith("DSP_OTHEREQUIP"))
					{
						ctl.Left = 10;
						if (ctl.Name == "DSP_OTHEREQUIP")
						{
							ctl.Top = i_ypos + 30;
							ctl.Width = colw - 10;
							i_retypos = i_retypos + 30;
						}
						else
						{
							ctl.Top = i_ypos + 10;
						}
					}
					else if (ctlname == "JOBBORDRE")
						ctl.Top = i_ypos;
					else if (ctlname == "JOBBSPES_K")
					{
						// For example, labelw 100 with no recorded width moves the editor 40 to
						// the left; a recorded 120 moves it 20 to the left.
						if (jtc == null || jtc.LabelWidth == 0)
							ctl.Left = ctl.Left - (140 - labelw);
						else if (jtc.LabelWidth != labelw)
							ctl.Left = ctl.Left - (jtc.LabelWidth - labelw);

						ctl.Top = i_ypos;

					}
					else if (ctlname == "MIRR_OBJID")
						ctl.Top = i_ypos;
					else if (ctlname == "NAVN")
					{
						if (jtc == null || jtc.LabelWidth == 0)
							ctl.Left = ctl.Left - (140 - labelw);
						else if (jtc.LabelWidth != labelw)
							ctl.Left = ctl.Left - (jtc.LabelWidth - labelw);
						// Category U also trims the name field to the column width: labelw 100 and
						// colw 800 change the width by 40 − 105 = −65.
						if (FormCategory == "U")
						{
							ctl.Width = ctl.Width + (140 - labelw) - (905 - colw);
						}
						else
						{
							ctl.Width = ctl.Width + (140 - labelw);
						}
						ctl.Top = i_ypos;
					}
					else if (ctlname == "OVSKRIFT")
					{
						if (jtc == null || jtc.LabelWidth == 0)
							ctl.Left = ctl.Left - (140 - labelw);
						else if (jtc.LabelWidth != labelw)
							ctl.Left = ctl.Left - (jtc.LabelWidth - labelw);
						ctl.Width = ctl.Width + (140 - labelw);
						ctl.Top = i_ypos;
					}
					else if (ctlname == "UTS_KODE")
					{
						if (jtc == null || jtc.LabelWidth == 0)
							ctl.Left = ctl.Left - (140 - labelw);
						else if (jtc.LabelWidth != labelw)
							ctl.Left = ctl.Left - (jtc.LabelWidth - labelw);
						ctl.Top = i_ypos;
					}
					else
					{
						ctl.Top = i_ypos;
						// Labels shrink by the same difference instead of moving; a label without
						// a tag gets a new cControl so its width can be recorded.
						if (ctlname.StartsWith("LABEL"))
						{
							if (jtc == null || jtc.LabelWidth == 0)
							{
								if (jtc == null)
								{
									jtc = new cControl();
									ctl.Tag = jtc;
								}
								ctl.Width = ctl.Width - (140 - labelw);
							}
							else if (jtc.LabelWidth != labelw)
								ctl.Width = ctl.Width - (jtc.LabelWidth - labelw);
						}
					}
				}
				if (jtc != null)
				{
					jtc.LabelWidth = labelw;
				}
			}

			return i_retypos;
		}

        /// <summary>
        /// Group that holds the equipment rows: GRP_MAINEQISY on the testcode path, GRP_MAINEQ
        /// otherwise.
        /// </summary>
        protected System.Windows.Forms.Control grp_maineq;

        /// <summary>
        /// Dynamic layout. It removes the fields of a previous run and adds one row per
        /// ISYParentObject field of the main row, in one or two columns. It then places the
        /// remaining controls below and grows the group, its siblings and its parent to fit. Always
        /// returns "Found".
        /// </summary>
        protected string SetEquipmentFieldsISY(string s_event, string s_adjmain)
        {
            string rtnval = "Found";

            System.Data.DataRow dr = null;

            int i_fieldwidth = 460;
            int i_fieldwidth2 = 0;
            int i_labelw = 140;
            int i_noofcols2 = 1;
            int i_noofcols = 1;
            int i_xpos = 10;
            int i_xpos2 = 0;
            int i_ypos = 25;
            int i_lastypos = 0;

            System.Collections.ArrayList al_ctladj = new System.Collections.ArrayList();
            System.Collections.ArrayList al_ctladj2 = new System.Collections.ArrayList();

            // Nothing happens before InitEquipmentFields or without a group.
            if (b_equipfieldsinitdone && grp_maineq != null)
            {
                bool b_photo = false;
                System.Collections.ArrayList al_ctlremove = new System.Collections.ArrayList();

                // Sort the elements in the panel into dynamic fields and existing fields
                foreach (System.Windows.Forms.Control ctl in grp_maineq.Controls)
                {
                    // IMAGE marks a photo, FormValues or "Dynamic" tags mark controls from an
                    // earlier run, and the rest are kept for AdjustExistingFields.
                    if (ctl.Name.StartsWith("IMAGE"))
                    {
                        b_photo = true;
                    }
                    else if (ctl.Tag != null && (ctl.Tag.GetType() == typeof(ISYParentObject.FormValues) || ctl.Tag.ToString() == "Dynamic"))
                    {
                        al_ctlremove.Add(ctl);
                    }
                    else
                    {
                        al_ctladj.Add(ctl);
                    }
                }
                if (al_ctlremove.Count > 0)
                {
                    for (int ii = 0; ii < al_ctlremove.Count; ii++)
                    {
                        grp_maineq.Controls.Remove((System.Windows.Forms.Control)al_ctlremove[ii]);
                    }
                }
                // Siblings starting at or left of the group's right edge are collected to be
                // pushed down; for ANA categories GRP_SUMMARY is collected as well.
                if (grp_maineq.Parent != null)
                {
                    foreach (System.Windows.Forms.Control ctl in grp_maineq.Parent.Controls)
                    {
                        if (ctl != grp_maineq)
                        {
                            if (ctl.Left <= grp_maineq.Left + grp_maineq.Width)
                            {
                                al_ctladj2.Add(ctl);
                            }
                            else if (FormCategory.StartsWith("ANA"))
                            {
                                if (ctl.Name == "GRP_SUMMARY")
                                {
                                    al_ctladj2.Add(ctl);
                                }
                            }
                        }
                    }
                }
                ISYParentObject ispobj;
                int i_availwidth = grp_maineq.Width - i_xpos;
                if (b_photo)
                {
                    // A photo takes 110 pixels.
                    i_availwidth = i_availwidth - 110;
                }
                // Needs at least one row in the main table.
                dr = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];

                ispobj = new ISYParentObject(dr);
                System.Collections.ArrayList al_ispobj = ispobj.FieldList;

                if (al_ispobj.Count > 0)
                {
                    // More than three fields use two columns with 100-pixel labels. With 790
                    // pixels free, each column gets (790 − 200) / 2 = 295; the first is 375 wide,
                    // and the second is 215 wide and starts at x 485. Rows per column: 3 for 4 to
                    // 6 fields, 4 for 7 to 8, 5 for 9 to 10, 6 for 11 to 12, and 7 beyond.
                    if (al_ispobj.Count > 3)
                    {
                        i_noofcols = 2;
                        i_labelw = i_labelw - 40;
                        i_fieldwidth = ((i_availwidth - (i_labelw * i_noofcols)) / i_noofcols) + 80;
                        i_fieldwidth2 = ((i_availwidth - (i_labelw * i_noofcols)) / i_noofcols) - 80;
                        i_xpos2 = i_xpos + i_labelw + i_fieldwidth;
                        i_noofcols2 = 3;
                        if (al_ispobj.Count > 6)
                        {
                            i_noofcols2 = 4;
                            if (al_ispobj.Count > 8)
                            {
                                i_noofcols2 = 5;
                                if (al_ispobj.Count > 10)
                                {
                                    i_noofcols2 = 6;
                                    if (al_ispobj.Count > 12)
                                    {
                                        i_noofcols2 = 7;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Up to three fields use one column with 140-pixel labels, one row each.
                        i_fieldwidth = i_availwidth - i_labelw;
                        i_noofcols2 = al_ispobj.Count;
                    }

                    int i_currrowno = 1;
                    int i_currcolno = 1;
                    int i_xposadd = i_xpos;
                    int i_fieldwidthadd = i_fieldwidth;

                    bool b_adjwidth = false;

                    for (int i = 0; i < al_ispobj.Count; i++)
                    {
                        ISYParentObject.FormValues frmval = ((ISYParentObject.FormValues)al_ispobj[i]);

                        // The label width passed is 10 less than the column's label slot.
                        AddEquipmentField(frmval, i_labelw - 10, i_fieldwidthadd, i_xposadd, i_ypos);

                        if (i_ypos > i_lastypos)
                        {
                            i_lastypos = i_ypos;
                        }

                        i_currrowno++;
                        i_ypos = i_ypos + 30;
                        // A full column resets to y 25 and continues in the second column.
                        if (i_currrowno > i_noofcols2)
                        {
                            // Move the box to next position
                            i_currrowno = 1;
                            i_currcolno++;

                            i_ypos = 25;
                            i_xposadd = i_xpos2;
                            i_fieldwidthadd = i_fieldwidth2;
                        }
                        else
                        {
                            if (!b_adjwidth)
                            {
                                // In a two-column layout, the first fabrikat, typebet or serienr
                                // field met before column 1 is full ends column 1 after it, so the
                                // following fields start the second column. This happens at most
                                // once.
                                if (frmval.FieldName == "fabrikat" || frmval.FieldName == "typebet" || frmval.FieldName == "serienr")
                                {
                                    if (i_currcolno == 1 && i_noofcols == 2 || i_currcolno == 2 && i_noofcols == 3)
                                    {
                                        i_currrowno = 1;
                                        i_currcolno++;

                                        i_ypos = 25;
                                        i_xposadd = i_xpos2;
                                        i_fieldwidthadd = i_fieldwidth2;
                                    }
                                    b_adjwidth = true;
                                }
                            }
                        }
                    }
                }
                else if (s_event != null && s_event.StartsWith("New"))
                {
                    // New object
                    cJTLabel lab1 = new cJTLabel();
                    lab1.Name = "LABEL_DSP_OBJ";
                    lab1.Text = JTLib.cJTApplicationText.GetUserMessage("REPFUNC");
                    lab1.Location = new Point(10, 25);
                    lab1.Width = 130;
                    grp_maineq.Controls.Add(lab1);

                    cControl jt = new cControl(dbval_object.DSObject.Tables[FormObjectTableName].TableName, "DSP_OBJ", false,
                        "DSP_LOV", "FOLDER_U", null, null, null, null, null, null, null);

                    txb_lov = new cJTCodeTextEdit(JTDBConn.cActiveConn.ActiveConn, jt);
                    txb_lov.RemoveButtonClickEventHandler();
                    txb_lov.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(SetEquipment);
                    txb_lov.Tag = jt;
                    txb_lov.Name = "DSP_OBJ";
                    txb_lov.Left = i_labelw;
                    txb_lov.Top = 25;
                    txb_lov.Width = i_availwidth - i_labelw;
                    grp_maineq.Controls.Add(txb_lov);

                    i_lastypos = 25;
                }

                if (i_lastypos > 0)
                {
                    if (al_ctladj.Count > 0)
                    {
                        // SAVEFROMDEFECTFORM leaves the fixed controls where they are.
                        if (s_adjmain != "SAVEFROMDEFECTFORM")
                        {
                            i_lastypos = AdjustExistingFields(al_ctladj, i_lastypos + 30, i_labelw, i_availwidth);
                        }
                    }
                    // The group only grows, to 30 below the last row, and its parent grows with it
                    // when needed.
                    if (grp_maineq.Height < i_lastypos + 30)
                    {
                        grp_maineq.Height = i_lastypos + 30;
                        if (grp_maineq.Top + grp_maineq.Height > grp_maineq.Parent.Height)
                        {
                            grp_maineq.Parent.Height = grp_maineq.Top + grp_maineq.Height + 10;
                        }
                    }
                }
                int i_bottompos = grp_maineq.Top + grp_maineq.Height;
                if (al_ctladj2 != null)
                {
                    if (al_ctladj2.Count > 0)
                    {
                        for (int ii = 0; ii < al_ctladj2.Count; ii++)
                        {
                            System.Windows.Forms.Control ctl = (System.Windows.Forms.Control)al_ctladj2[ii];
                            // Collected siblings below the group's top that now overlap it are
                            // moved 10 below it, and the lowest bottom is tracked to size the
                            // parent.
                            if (ctl.Top > grp_maineq.Top)
                            {
                                if (ctl.Top < grp_maineq.Top + grp_maineq.Height + 10)
                                {
                                    ctl.Top = grp_maineq.Top + grp_maineq.Height + 10;
                                    if (ctl.Top + ctl.Height > i_bottompos)
                                    {
                                        i_bottompos = ctl.Top + ctl.Height;
                                    }
                                }
                            }
                        }
                    }
                }

                if (i_bottompos + 10 > grp_maineq.Parent.Height)
                {
                    grp_maineq.Parent.Height = i_bottompos + 10;
                }
            }
            return rtnval;
        }

        /// <summary>
        /// Both the dynamic LOV buttons and the DSP_OBJ editor's button end in SetEquipment.
        /// </summary>
        private void btnlov_Click(object sender, EventArgs e)
        {
            SetEquipment();
        }

		private void SetEquipment(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            SetEquipment();
        }

        /// <summary>
        /// Lets the user pick an object from the FOLDER_U list and copies its parent codes into the
        /// main row through SetParentCodes. It then shows the full path in txb_lov and redraws the
        /// dynamic fields.
        /// </summary>
        private void SetEquipment()
        {
            WELDEBEX.cNodeType jtnode = null;
            string s_folder = "FOLDER_U";
            string s_kat;
            // t163rcm_analyse rows use the folder FOLDER_U_<kategori>; other ANA forms keep
            // FOLDER_U.
            if (FormCategory == "ANA" || dbval_object.ObjectTableName == "t163rcm_analyse")
            {
                if (dbval_object.ObjectTableName == "t163rcm_analyse")
                {
                    s_kat = dbval_object.DSObject.Tables[dbval_object.ObjectTableName].Rows[0]["kategori"].ToString();
                    s_folder = "FOLDER_U_" + s_kat;
                }
            }
            System.Collections.ArrayList al_list = cWinFunctions.ShowLOV(formactiveconn, null, s_folder);
            if (al_list != null && al_list.Count > 0)
            {
                jtnode = (cNodeType)al_list[0];
            }
            if (jtnode != null)
            {
                string s_nodecode = jtnode.NodeCode; // lscode
                System.Data.DataRow dr_equipvalues = null;
                string cat = jtnode.ObjectCategory;
                string rslt = cObject.GetObjectData(formactiveconn, s_nodecode, ref dr_equipvalues, true, null, cat);
                DataRow drpar = dbval_object.DSObject.Tables[dbval_object.ObjectTableName].Rows[0];
                ParentCodes pc = new ParentCodes();
                cCommonSQL.SetParentCodes(dr_equipvalues, ref drpar, ref pc);

                ISYParentObject ispo = new ISYParentObject(dr_equipvalues);
                if (txb_lov != null)
                {
                    txb_lov.EditValue = ispo.FullPathName;
                }

                SetEquipmentFieldsISY("Get", null);
            }
        }

		/// <summary>
		/// Chooses the equipment path by cStartData.testcode. SetEquipmentFields reads the same
		/// flag, so the flag must not change between the two calls.
		/// </summary>
		protected void InitEquipmentFields()
		{
            if (JTLib.cStartData.testcode)
            {
                grp_maineq = this.GetControl("GRP_MAINEQISY");
                b_equipfieldsinitdone = true;
            }
            else
            {
                InitEquipmentFieldsGml();
            }
        }

		// Sets the properties of the equipment elements
		protected string SetEquipmentFields(string s_event)
		{
			return SetEquipmentFields(s_event, null);
		}
		/// <summary>
		/// Same dispatch as InitEquipmentFields; the chosen path expects its own init to have run.
		/// </summary>
		protected string SetEquipmentFields(string s_event, string s_adjmain)
		{
            if (JTLib.cStartData.testcode)
                return SetEquipmentFieldsISY(s_event, s_adjmain);
            else
                return SetEquipmentFieldsFENRIVIO(s_event, s_adjmain);
        }

		/// <summary>
		/// Finds the fixed equipment controls by name in the panel and the group, and hooks the LOV
		/// and proland handlers.
		/// </summary>
		protected void InitEquipmentFieldsGml()
        {
            grp_maineq = this.GetControl("GRP_MAINEQ");

            // The lookup runs only while one of the omr, grp or uts editors is still unset. The
            // fabrikat, type and serial editors are taken only when the group exists.
            if (txb_omr == null || txb_grp == null || txb_uts == null)
            {
                // Get specific fields
                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {
                    if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "OMR")
                    {
                        txb_omr = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        lab_omr = (cJTLabel)GetControl("LABEL_OMR");
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "GRP")
                    {
                        txb_grp = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        lab_grp = (cJTLabel)GetControl("LABEL_GRP");
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "UTS")
                    {
                        txb_uts = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        lab_uts = (cJTLabel)GetControl("LABEL_UTS");
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "FABRIKAT" && grp_maineq != null)
                    {
                        txb_fabr = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        lab_fabr = (cJTLabel)GetControl("LABEL_FABRIKAT");
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "TYPE_BET" && grp_maineq != null)
                    {
                        txb_typ = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        lab_typ = (cJTLabel)GetControl("LABEL_TYPE_BET");
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "SERIENR" && grp_maineq != null)
                    {
                        txb_ser = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        lab_ser = (cJTLabel)GetControl("LABEL_SERIENR");
                    }
                }

                if (txb_uts != null)
                {
                    for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                    {
                        // LOV_UTS is looked for only when the uts editor was found, and it gets
                        // txb_lov_ButtonClick.
                        if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "LOV_UTS")
                        {
                            txb_lov = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                            txb_lov.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_lov_ButtonClick);
                        }
                    }
                }

                if (grp_maineq != null)
                {
                    foreach (Control ctl in grp_maineq.Controls)
                    {
                        string s_name = ctl.Name;
                        // Labels are looked up as LABEL_ plus the ControlName of the cControl when
                        // the tag is one, otherwise plus the control's own name.
                        if (ctl.Tag != null && ctl.Tag.GetType() == typeof(cControl))
                        {
                            s_name = ((cControl)ctl.Tag).ControlName;
                        }

                        // The control type of OBJID decides its role: a lookup editor is the
                        // parkobj combo, a code editor the funksjonssted field.
                        if (ctl.Name.ToUpper() == "OBJID")
                        {
                            if (ctl.GetType() == typeof(cJTLookUpEdit))
                            {
                                // New equipment
                                com_parkobj = (cJTLookUpEdit)ctl;
                                lab_parkobj = (cJTLabel)GetControl("LABEL_" + s_name.ToUpper());
                            }
                            else if (ctl.GetType() == typeof(cJTCodeTextEdit))
                            {
                                // New equipment
                                txb_funksjonssted = (SeldaNex.cJTCodeTextEdit)ctl;
                                lab_funksjonssted = (cJTLabel)GetControl("LABEL_" + s_name.ToUpper());
                            }
                        }
                        else if (ctl.Name.ToUpper() == "NAVN")
                        {
                            // For non-U categories, NAVN always becomes the name row. OVSKRIFT
                            // fills it only when no name editor is set yet, and LABEL_JOBBSPES_K
                            // serves as the label when no own label exists.
                            if (FormCategory != "U")
                            {
                                txb_navn = (SeldaNex.cJTTextEdit)ctl;
                                lab_navn = (cJTLabel)GetControl("LABEL_" + s_name.ToUpper());
                                if (lab_navn == null)
                                {
                                    lab_navn = (cJTLabel)GetControl("LABEL_JOBBSPES_K");
                                }
                            }
                        }
                        else if (ctl.Name.ToUpper() == "JOBBSPES_K")
                        {
                            txb_js = (BaseEdit)ctl;
                        }
                        else if (ctl.Name.ToUpper() == "JOBBORDRE")
                        {
                            txb_jo = (BaseEdit)ctl;
                        }
                        else if (ctl.Name.ToUpper() == "OVSKRIFT")
                        {
                            if (txb_navn == null)
                            {
                                txb_navn = (SeldaNex.cJTTextEdit)ctl;
                                lab_navn = (cJTLabel)GetControl("LABEL_" + s_name.ToUpper());
                                if (lab_navn == null)
                                {
                                    lab_navn = (cJTLabel)GetControl("LABEL_JOBBSPES_K");
                                }
                            }
                        }
                        else if (ctl.Name.ToUpper() == "PROLAND_CODE")
                        {
                            com_proland = (cJTLookUpEdit)ctl;
                            com_proland.EditValueChanged += new EventHandler(com_proland_EditValueChanged);
                            lab_proland = (cJTLabel)GetControl("LABEL_" + s_name.ToUpper());
                        }
                    }
                }
            }
            // Set even when no controls were found, so SetEquipmentFieldsFENRIVIO works with
            // whatever is present.
            b_equipfieldsinitdone = true;
        }

        /// <summary>
        /// Refills com_parkobj with the utstyr rows of the chosen proland code, with single quotes
        /// doubled. Names fall back to the objgrptype description in the user's language suffix. An
        /// empty choice leaves the list as it is.
        /// </summary>
        private void com_proland_EditValueChanged(object sender, EventArgs e)
		{
			if (com_proland.EditValue != null && com_proland.EditValue.ToString().Length > 0)
			{
				if (com_parkobj != null)
				{
					com_parkobj.UpdateDataFromSQL("select u.objid kode_skjult, nvl(u.navn, o.description_" + cStartData.LangSuffix + ") navn from utstyr u, objgrptype o where u.proland_code = '" + com_proland.EditValue.ToString().Replace("'", "''") + "' and u.objgrp_code = o.objgrp_code(+) and u.objgrp_type = o.objgrp_type(+)");
				}
			}
		}

		// Does not belong to the generic interface
		protected void RemoveLOVButtonClickHandle()
		{
            if (txb_lov != null)
            {
                txb_lov.ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_lov_ButtonClick);
            }
        }

		/// <summary>
		/// Fixed-control layout. It decides from the main row and the related object which rows
		/// (omr, grp, uts, product fields, proland, parkobj, name) to show and with which texts. It
		/// then stacks the visible ones from y 25 in 30-pixel steps and resizes the group. Returns
		/// "Found" only for utstyr objects, otherwise "NotFound"; nothing happens before
		/// initialisation.
		/// </summary>
		protected string SetEquipmentFieldsFENRIVIO(string s_event, string s_adjmain)
        {
            string rtnval = "NotFound";
            if (b_equipfieldsinitdone)
            {
                System.Data.DataRow dr = null;
                string s_objid = "";
                string s_objcat = "";
                int i_level = 1;

                bool b_procode = false;
                bool b_probld = false;
                bool b_probldfloor = false;
                bool b_probldflat = false;
                bool b_probldrom = false;
                bool b_probldzone = false;
                bool b_proground = false;

                string s_procode = "";
                string s_probldcode = "";
                string s_flat = "";
                string s_floor = "";
                string s_room = "";
                string s_zone = "";

                bool b_proland = false;
                bool b_showomr = false;
                bool b_showgrp = false;
                bool b_showuts = false;
                bool b_showproland = false;
                bool b_showparkobj = false;
                bool b_showfabrikat = false;
                bool b_showtypebet = false;
                bool b_showserienr = false;
                bool b_showlov = false;
                bool b_showfunksjonssted = false;
                bool b_shownavn = true;

                string s_labelomr = "";
                string s_labelgrp = "";
                string s_labeluts = "";
                string s_omr = "";
                string s_grp = "";
                string s_grptooltip = "";
                string s_uts = "";
                string s_fabr = "";
                string s_typ = "";
                string s_ser = "";
                string s_fullpath = "";

                bool b_newrow = false;
                cJTLookUpEdit com_parent = null;

                // Each code column counts as present only when it exists and is non-empty in row
                // 0.
                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("objid") && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objid"].ToString().Length > 0)
                {
                    s_objid = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objid"].ToString();
                }
                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("pro_code") && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["pro_code"].ToString().Length > 0)
                {
                    s_procode = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["pro_code"].ToString();
                    b_procode = true;
                }
                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("probld_code") && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probld_code"].ToString().Length > 0)
                {
                    s_probldcode = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probld_code"].ToString();
                    b_probld = true;
                }
                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("probldfloor_code") && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probldfloor_code"].ToString().Length > 0)
                {
                    s_floor = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probldfloor_code"].ToString();
                    b_probldfloor = true;
                }
                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("probldflat_code") && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probldflat_code"].ToString().Length > 0)
                {
                    s_flat = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probldflat_code"].ToString();
                    b_probldflat = true;
                }
                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("probldrom_code") && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probldrom_code"].ToString().Length > 0)
                {
                    s_room = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probldrom_code"].ToString();
                    b_probldrom = true;
                }
                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("probldzone_code") && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probldzone_code"].ToString().Length > 0)
                {
                    s_zone = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["probldzone_code"].ToString();
                    b_probldzone = true;
                }
                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("proland_code") && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["proland_code"].ToString().Length > 0)
                {
                    b_proland = true;
                }
                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("proground_code") && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["proground_code"].ToString().Length > 0)
                {
                    b_proground = true;
                }

                // An utstyr form uses its own row. Other forms read the related object, whose type
                // name comes back as s_objcat.
                if (FormObjectTableName == "utstyr")
                {
                    dr = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];
                }
                else
                {
                    s_objcat = cObject.GetObjectData(formactiveconn, s_objid, ref dr, true, null, null);
                }

                if (dr != null && dr.Table.Columns.Contains("nivaa"))
                {
                    i_level = System.Convert.ToInt32(dr["nivaa"]);
                }

                string s_ic = "";
                if (dr != null && dr.Table.Columns.Contains("kategori"))
                {
                    s_ic = dr["kategori"].ToString();
                }
                // An utstyr form always counts as "utstyr".
                if (s_objcat.IndexOf("utstyr") == -1 && FormObjectTableName.ToLower() == "utstyr")
                {
                    s_objcat = "utstyr";
                }

                // TaskPerf events behave as proland objects.
                if (s_event != null && s_event.Contains("TaskPerf"))
                {
                    b_proland = true;
                }

                // A proland code without a building code, or kategori UTEOBJ, shows only the
                // proland and parkobj combos.
                if ((b_proland && !b_probld) || s_ic == "UTEOBJ")
                {
                    b_showstdequipfields = false;
                    b_showomr = false;
                    b_showgrp = false;
                    b_showuts = false;
                    b_showfabrikat = false;
                    b_showtypebet = false;
                    b_showserienr = false;
                    b_showlov = false;
                    b_showproland = true;
                    b_showparkobj = true;
                    b_showfunksjonssted = false;
                }
                else
                {
                    b_showproland = false;
                    b_showparkobj = false;
                    if (s_objcat == "utstyr")
                    {
                        // Levels count relative to NoOfEquipLevels (N). Levels up to N − 6 show
                        // the names of levels 1 to N − 6, joined by spaces, in the omr row; when N
                        // is 9 these are levels 1 to 3.
                        if (i_level <= cStartData.NoOfEquipLevels - 6)
                        {
                            // Group equipment only
                            b_showomr = true;

                            if (s_objid.Length > 0 && s_objid != "0")
                            {
                                // Show all levels hierarchically from 1
                                s_omr = "";
                                for (int i = 1; i <= cStartData.NoOfEquipLevels - 6; i++)
                                {
                                    s_omr = (s_omr.Length > 0 ? s_omr + " " : "") + WELDEBEX.cCommonSQL.EquipmentLevelName(formactiveconn, s_objid, i.ToString());
                                }
                            }
                            b_showfunksjonssted = false;
                            b_showlov = true;

                            rtnval = "Found";
                        }
                        else
                        {
                            // Deeper levels show omr (level N − 5), grp (level N − 4) once the
                            // level exceeds N − 5, and uts (from level N − 3) once it exceeds N −
                            // 4. With N = 9, a level-6 object shows all three rows.
                            b_showomr = true;
                            if (i_level > cStartData.NoOfEquipLevels - 5)
                            {
                                if (s_oldlabeluts != null)
                                {
                                    s_labelgrp = s_oldlabeluts;
                                }
                                b_showgrp = true;
                            }
                            else
                            {
                                b_showgrp = false;
                            }

                            if (FormObjectTableName.ToLower() == "utstyr")
                            {
                                // An utstyr record takes its hierarchy from its parent; b_newrow
                                // marks a record that is not saved yet.
                                s_objid = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["parent_objid"].ToString();
                                b_newrow = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0].RowState == DataRowState.Added;
                            }
                            if (s_objid.Length > 0 && s_objid != "0")
                            {
                                // Get the subobject fields
                                s_omr = WELDEBEX.cCommonSQL.EquipmentLevelName(formactiveconn, s_objid, (cStartData.NoOfEquipLevels - 5).ToString());
                                s_fullpath = WELDEBEX.cCommonSQL.EquipmentLevelName(formactiveconn, s_objid, "1", true, cStartData.NoOfEquipLevels - 5);
                                s_grp = WELDEBEX.cCommonSQL.EquipmentLevelName(formactiveconn, s_objid, (cStartData.NoOfEquipLevels - 4).ToString());
                                if (i_level > cStartData.NoOfEquipLevels - 4)
                                {
                                    b_showuts = true;
                                }
                                else
                                {
                                    b_showuts = false;
                                }

                                if (FormCategory == "U")
                                {
                                    string s_level = (cStartData.NoOfEquipLevels - 3).ToString();
                                    int i_maxlevel = 11;
                                    if (txb_uts != null && txb_uts.Tag != null)
                                    {
                                        string s_validatetype = ((cControl)txb_uts.Tag).ControlValidateType;
                                        if (s_validatetype.IndexOf("LEVELNAVN_K") > -1)
                                        {
                                            // "LEVELNAVN_K8" limits the uts path to level 8;
                                            // otherwise the limit is 11.
                                            i_maxlevel = System.Convert.ToInt32(s_validatetype.Substring(11));
                                        }
                                    }
                                    s_uts = WELDEBEX.cCommonSQL.EquipmentLevelName(formactiveconn, s_objid, s_level, true, i_maxlevel);

                                    b_showfabrikat = false;
                                    b_showtypebet = false;
                                    b_showserienr = false;
                                }
                                else
                                {
                                    string s_level = (cStartData.NoOfEquipLevels - 3).ToString();
                                    s_uts = WELDEBEX.cCommonSQL.EquipmentLevelName(formactiveconn, s_objid, s_level, true);
                                    DataSet ds_rel = new DataSet();
                                    if (b_showuts)
                                    {
                                        bool b_found = false;
                                        if (FormObjectTableName.ToLower() == "t24jobb_historikk")
                                        {
                                            string s_st = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["status_k"].ToString();
                                            if (s_st == "U" || s_st == "I" || s_st == "D")
                                            {
                                                string s_h = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objectid"].ToString();
                                                if (s_h != null && s_h.Length > 0)
                                                {
                                                    formactiveconn.GetDataSet(ref ds_rel, "t243individ", "select komp_fabrikat fabrikat, komp_type_bet type_bet, komp_serienr serienr from t24jobb_historikk where objectid = " + s_h);
                                                    b_found = true;
                                                }
                                            }
                                        }
                                        else if (FormObjectTableName.ToLower() == "t119feil")
                                        {
                                            string s_h = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objectid"].ToString();
                                            if (s_h != null && s_h.Length > 0)
                                            {
                                                formactiveconn.GetDataSet(ref ds_rel, "t243individ", "select komp_fabrikat fabrikat, komp_type_bet type_bet, komp_serienr serienr from t119feil where objectid = " + s_h);
                                                b_found = true;
                                            }
                                        }
                                        if (!b_found)
                                        {
                                            formactiveconn.GetDataSet(ref ds_rel, "t243individ", "select fabrikat, type_bet, serienr from t243individ where funksjon_objectid = " + s_objid);
                                        }

                                        if (ds_rel.Tables["t243individ"].Rows.Count > 0)
                                        {
                                            b_showfabrikat = true;
                                            s_fabr = ds_rel.Tables[0].Rows[0][0].ToString();
                                            b_showtypebet = true;
                                            s_typ = ds_rel.Tables[0].Rows[0][1].ToString();
                                            b_showserienr = true;
                                            s_ser = ds_rel.Tables[0].Rows[0][2].ToString();
                                        }
                                    }
                                    else
                                    {
                                        b_showfabrikat = false;
                                        b_showtypebet = false;
                                        b_showserienr = false;
                                    }
                                    b_showlov = true;
                                }
                            }
                            b_showfunksjonssted = false;
                            rtnval = "Found";
                        }
                    }
                    else if (s_objcat == "proland")
                    {
                        b_showfunksjonssted = false;
                        b_showomr = false;
                        b_showgrp = true;
                        b_showuts = false;
                        b_showfabrikat = false;
                        b_showtypebet = false;
                        b_showserienr = false;
                        b_showlov = false;
                        // proland, extobj and t243individ reuse the grp row with the TILHORIGHET
                        // label and save the previous label text.
                        s_labelgrp = JTLib.cJTApplicationText.GetUserMessage("TILHORIGHET") + ":";
                        s_grp = dr["description"].ToString();
                        if (lab_grp != null)
                        {
                            s_oldlabeluts = ((Control)lab_grp).Text;
                        }
                    }
                    else if (s_objcat == "extobj")
                    {
                        b_showfunksjonssted = false;
                        b_showomr = false;
                        b_showgrp = true;
                        b_showuts = false;
                        b_showfabrikat = false;
                        b_showtypebet = false;
                        b_showserienr = false;
                        b_showlov = false;
                        s_labelgrp = JTLib.cJTApplicationText.GetUserMessage("TILHORIGHET") + ":";
                        s_grp = WELDEBEX.cCommonSQL.EquipmentName(formactiveconn, s_objid);
                        s_grptooltip = WELDEBEX.cCommonSQL.EquipmentName(formactiveconn, s_objid, false);

                        if (lab_grp != null)
                        {
                            s_oldlabeluts = ((Control)lab_grp).Text;
                        }
                    }
                    else if (s_objcat == "t243individ")
                    {
                        b_showfunksjonssted = false;
                        b_showomr = false;
                        b_showgrp = true;
                        b_showuts = false;
                        b_showlov = false;
                        s_labelgrp = JTLib.cJTApplicationText.GetUserMessage("TILHORIGHET") + ":";
                        if (lab_grp != null)
                        {
                            s_oldlabeluts = ((Control)lab_grp).Text;
                        }
                        if (txb_grp != null && s_objid.Length > 0)
                        {
                            string strx = "";
                            string rslx = formactiveconn.GetText("select navn from t243individ where objectid = " + s_objid, ref strx);
                            s_grp = strx;

                            DataSet ds_rel = new DataSet();
                            formactiveconn.GetDataSet(ref ds_rel, "t243individ", "select fabrikat, type_bet, serienr from t243individ where objectid = " + s_objid);

                            if (ds_rel.Tables["t243individ"].Rows.Count > 0)
                            {
                                b_showfabrikat = true;
                                b_showtypebet = true;
                                b_showserienr = true;

                                s_fabr = ds_rel.Tables[0].Rows[0][0].ToString();
                                s_typ = ds_rel.Tables[0].Rows[0][1].ToString();
                                s_ser = ds_rel.Tables[0].Rows[0][2].ToString();
                            }
                        }
                    }
                    else if (s_event != null && s_event.StartsWith("New_"))
                    {
                        // New_ events show omr, grp, uts and the LOV.
                        b_showomr = true;
                        b_showgrp = true;
                        b_showuts = true;
                        b_showlov = true;
                    }
                    else if (FormObjectTableName == "t112dok_prosjekt")
                    {
                        b_showomr = true;
                        b_showgrp = true;
                        b_showuts = true;
                        b_showlov = true;

                        b_showfabrikat = false;
                        b_showtypebet = false;
                        b_showserienr = false;
                    }

                    // The ht_parentcodes entries build path texts. proland_code wins over pro_code
                    // and proground is appended; probld_code sets the building path. Floor, zone,
                    // flat, room, equipment name, IFCKonto and IFCPost are joined with " - " in
                    // that order. For example, pro_code P1/Park, probld B2/Hall and room R3/Lab
                    // give "P1 - Park", "B2 - Hall" and "R3 - Lab".
                    if (b_procode || b_probld || b_proground)
                    {
                        // Build the property/building paths from the parent codes
                        string s_propath = "";
                        string s_bldpath = "";
                        string s_subpath = "";
                        bool b_building = true;
                        if (dbval_object.ht_parentcodes != null)
                        {
                            if (dbval_object.ht_parentcodes.ContainsKey("proland_code"))
                            {
                                s_propath = (s_propath.Length == 0 ? "" : s_propath + " - ") + dbval_object.ht_parentcodes["proland_code"].ToString() + " - " + dbval_object.ht_parentcodes["proland_name"].ToString();
                                b_building = false;
                                b_proland = true;
                            }
                            else if (dbval_object.ht_parentcodes.ContainsKey("pro_code"))
                            {
                                s_propath = (s_propath.Length == 0 ? "" : s_propath + " - ") + dbval_object.ht_parentcodes["pro_code"].ToString() + " - " + dbval_object.ht_parentcodes["pro_name"].ToString();
                                b_building = false;
                            }
                            if (dbval_object.ht_parentcodes.ContainsKey("proground_code"))
                            {
                                s_propath = (s_propath.Length == 0 ? "" : s_propath + " - ") + dbval_object.ht_parentcodes["proground_code"].ToString() + " - " + dbval_object.ht_parentcodes["proground_name"].ToString();
                                b_building = false;
                            }
                            if (dbval_object.ht_parentcodes.ContainsKey("probld_code"))
                            {
                                s_bldpath = dbval_object.ht_parentcodes["probld_code"].ToString() + " - " + dbval_object.ht_parentcodes["probld_name"].ToString();
                                b_building = true;
                            }
                            if (dbval_object.ht_parentcodes.ContainsKey("probldfloor_code"))
                            {
                                s_floor = dbval_object.ht_parentcodes["probldfloor_code"].ToString() + " - " + dbval_object.ht_parentcodes["probldfloor_name"].ToString();
                                s_subpath = s_floor;
                                b_building = true;
                            }
                            if (dbval_object.ht_parentcodes.ContainsKey("probldzone_code"))
                            {
                                s_zone = dbval_object.ht_parentcodes["probldzone_code"].ToString() + " - " + dbval_object.ht_parentcodes["probldzone_name"].ToString();
                                s_subpath = (s_subpath.Length == 0 ? "" : s_subpath + " - ") + s_zone;
                                b_building = true;
                            }
                            if (dbval_object.ht_parentcodes.ContainsKey("probldflat_code"))
                            {
                                s_flat = dbval_object.ht_parentcodes["probldflat_code"].ToString() + " - " + dbval_object.ht_parentcodes["probldflat_name"].ToString();
                                s_subpath = (s_subpath.Length == 0 ? "" : s_subpath + " - ") + s_flat;
                                b_building = true;
                            }
                            if (dbval_object.ht_parentcodes.ContainsKey("probldrom_code"))
                            {
                                s_room = dbval_object.ht_parentcodes["probldrom_code"].ToString() + " - " + dbval_object.ht_parentcodes["probldrom_name"].ToString();
                                s_subpath = (s_subpath.Length == 0 ? "" : s_subpath + " - ") + s_room;
                                b_building = true;
                            }
                            if (dbval_object.ht_parentcodes.ContainsKey("equipment_code"))
                            {
                                s_subpath = (s_subpath.Length == 0 ? "" : s_subpath + " - ") + dbval_object.ht_parentcodes["equipment_name"].ToString();
                            }
                            if (dbval_object.ht_parentcodes.ContainsKey("IFCKonto"))
                            {
                                s_subpath = (s_subpath.Length == 0 ? "" : s_subpath + " - ") + dbval_object.ht_parentcodes["IFCKonto"].ToString();
                            }
                            if (dbval_object.ht_parentcodes.ContainsKey("IFCPost"))
                            {
                                s_subpath = (s_subpath.Length == 0 ? "" : s_subpath + " - ") + dbval_object.ht_parentcodes["IFCPost"].ToString();
                            }
                        }

                        // New equipment in a building: let the user choose the parent object
                        if (b_newrow && s_grp.Length == 0 && lab_grp != null && txb_grp != null && s_procode.Length > 0 && s_probldcode.Length > 0)
                        {
                            string s_parentlevel = (cStartData.NoOfEquipLevels - 4).ToString();
                            string s_parentfilter = " and pro_code = '" + s_procode.Replace("'", "''") + "' and probld_code = '" + s_probldcode.Replace("'", "''") + "'";
                            if (JTLib.HelpClasses.GetDBInt("select count(*) from utstyr where nivaa = " + s_parentlevel + s_parentfilter) > 0)
                            {
                                b_showgrp = false;
                                cJTLabel lab_parent = new cJTLabel();
                                lab_parent.Location = lab_grp.Location;
                                lab_parent.Text = lab_grp.Text;
                                lab_parent.Size = lab_grp.Size;
                                lab_grp.Parent.Controls.Add(lab_parent);

                                com_parent = new cJTLookUpEdit(formactiveconn, "select objid as kode_skjult, k" + s_parentlevel + " || ' - ' || navn from utstyr where nivaa = " + s_parentlevel + s_parentfilter);
                                com_parent.DataBindings.Add("EditValue", dbval_object.DSObject, "utstyr.parent_objid");
                                com_parent.Location = txb_grp.Location;
                                com_parent.Size = txb_grp.Size;
                                txb_grp.Parent.Controls.Add(com_parent);
                            }
                        }

                        // Only an empty omr is filled from the paths. s_propath alone gives the
                        // Eiendom label (Uteanlegg for proland); with a grp or building path it
                        // gives Eiendom/Bygning and both texts. Without s_propath, the row shows
                        // s_bldpath labelled Bygning only when s_grp and s_bldpath are both
                        // non-empty.
                        if (s_omr.Length == 0)
                        {
                            if (lab_omr != null && txb_omr != null)
                            {
                                if (s_propath.Length > 0)
                                {
                                    if (s_grp.Length == 0 && s_bldpath.Length == 0)
                                    {
                                        b_showomr = true;
                                        if (b_proland)
                                        {
                                            s_labelomr = "Uteanlegg";
                                        }
                                        else
                                        {
                                            s_labelomr = "Eiendom";
                                        }
                                        s_omr = s_propath;
                                    }
                                    else
                                    {
                                        b_showomr = true;
                                        s_labelomr = "Eiendom/Bygning";
                                        s_omr = s_propath + " - " + s_bldpath;
                                    }
                                }
                                else
                                {
                                    if (s_grp.Length == 0 || s_bldpath.Length == 0)
                                    {
                                        b_showomr = false;
                                    }
                                    else
                                    {
                                        b_showomr = true;
                                        s_labelomr = "Bygning";
                                        s_omr = s_bldpath;
                                    }
                                }
                            }
                        }
                        if (s_grp.Length == 0)
                        {
                            if (lab_grp != null && txb_grp != null)
                            {
                                // grp takes the building path unless the parent lookup replaced
                                // the grp row.
                                if (com_parent == null && s_bldpath.Length > 0)
                                {
                                    b_showgrp = true;
                                    s_labelgrp = "Bygning";
                                    s_grp = s_bldpath;
                                }
                                else
                                {
                                    b_showgrp = false;
                                }
                            }
                        }
                        if (s_uts.Length == 0)
                        {
                            if (lab_uts != null && txb_uts != null)
                            {
                                // uts shows the sub-path, labelled Byggobjekt when building keys
                                // were involved and Parkobjekt otherwise.
                                if (s_subpath.Length > 0)
                                {
                                    b_showuts = true;
                                    if (b_building)
                                    {
                                        s_labeluts = "Byggobjekt";
                                    }
                                    else
                                    {
                                        s_labeluts = "Parkobjekt";
                                    }
                                    s_uts = s_subpath;
                                }
                                else
                                {
                                    b_showuts = false;
                                }
                            }
                        }
                        b_showfabrikat = false;
                        b_showtypebet = false;
                        b_showserienr = false;
                    }

                    if (FormObjectTableName.ToLower() == "t112dok_prosjekt")
                    {
                        b_showfabrikat = false;
                        b_showtypebet = false;
                        b_showserienr = false;
                    }
                }

				// Each visible row adds 30. funksjonssted, omr, grp, the parent lookup, uts,
				// proland, parkobj and the name row are stacked in that order; with omr, grp and
				// name visible they sit at 25, 55 and 85. Hidden rows are moved but do not advance
				// the position.
				int i_ypos = 25;

				if (lab_funksjonssted != null)
				{
                    lab_funksjonssted.Visible = b_showfunksjonssted;
                    lab_funksjonssted.Top = i_ypos;
                }
				if (txb_funksjonssted != null)
				{
                    txb_funksjonssted.Visible = b_showfunksjonssted;
                    txb_funksjonssted.Top = i_ypos;
                    if (txb_funksjonssted.Visible)
						i_ypos += 30;
				}

                if (lab_omr != null)
                {
                    lab_omr.Visible = b_showomr;
                    if (s_labelomr.Length > 0)
                    {
                        lab_omr.Text = s_labelomr;
                    }
                    lab_omr.Top = i_ypos;
                }
                if (txb_omr != null)
                {
                    txb_omr.Visible = b_showomr;
					txb_omr.EditValue = s_omr;
					txb_omr.Top = i_ypos;
					if (b_showomr)
						i_ypos += 30;

                    // Without product fields, non-utstyr forms stretch omr to the group width
                    // minus 150. When omr is the last hierarchy row and a LOV is shown, 40 pixels
                    // go to the LOV placed beside it.
                    if (!b_showfabrikat && !b_showtypebet && !b_showserienr)
                    {
                        if (FormObjectTableName != "utstyr")
                        {
                            txb_omr.Width = grp_maineq.Width - 150;
                            if (!b_showgrp && b_showlov)
                            {
                                txb_omr.Width = txb_omr.Width - 40;
                                txb_lov.Left = txb_omr.Left + txb_omr.Width;
                                txb_lov.Top = txb_omr.Top;
                            }
                        }
                    }
                }
                if (lab_grp != null)
                {
                    lab_grp.Visible = b_showgrp;
					if (s_labelgrp.Length > 0)
					{
						lab_grp.Text = s_labelgrp;
					}
					lab_grp.Top = i_ypos;
				}
                if (txb_grp != null)
                {
					txb_grp.Visible = b_showgrp;
					txb_grp.EditValue = s_grp;
					if (s_grptooltip.Length > 0)
					{
						txb_grp.ToolTip = s_grptooltip;
					}
					txb_grp.Top = i_ypos;
                    if (b_showgrp)
                    {
						i_ypos += 30;

						if (!b_showfabrikat && !b_showtypebet && !b_showserienr)
						{
							if (FormObjectTableName != "utstyr")
							{
								txb_grp.Width = grp_maineq.Width - 150;
								if (!b_showuts && b_showlov)
								{
									txb_grp.Width = txb_grp.Width - 40;
									txb_lov.Left = txb_grp.Left + txb_grp.Width;
									txb_lov.Top = txb_grp.Top;
								}
							}
						}
                    }
                }
                if (com_parent != null)
                {
                    i_ypos += 30;
                }
                if (lab_uts != null)
                {
                    lab_uts.Visible = b_showuts;
                    if (s_labeluts.Length > 0)
                    {
                        lab_uts.Text = s_labeluts;
                    }
                    lab_uts.Top = i_ypos;
                }
                if (txb_uts != null)
                {
                    txb_uts.Visible = b_showuts;
                    txb_uts.EditValue = s_uts;
                    txb_uts.Top = i_ypos;
                    if (b_showuts)
                        i_ypos += 30;

                    if (!b_showfabrikat && !b_showtypebet && !b_showserienr && FormObjectTableName != "utstyr")
                    {
                        txb_uts.Width = grp_maineq.Width - 150;
                    }
                    // The LOV sits beside uts when uts is visible with a LOV (except for
                    // SAVEFROMDEFECTFORM), for FROMRCM with a LOV, and always for
                    // t112dok_prosjekt.
                    if (txb_uts.Visible && b_showlov && s_adjmain != "SAVEFROMDEFECTFORM" || s_adjmain == "FROMRCM" && b_showlov || FormObjectTableName.ToLower() == "t112dok_prosjekt")
                    {
                        txb_lov.Top = txb_uts.Top;
                        txb_uts.Width = txb_uts.Width - 40;
                        txb_lov.Left = txb_uts.Left + txb_uts.Width;
                    }
                }

                if (lab_fabr != null)
                {
                    // Product fields only get visibility and a value; their positions stay.
                    lab_fabr.Visible = b_showfabrikat;
                }
                if (txb_fabr != null)
                {
                    txb_fabr.Visible = b_showfabrikat;
                    txb_fabr.EditValue = s_fabr;
                }
                if (lab_typ != null)
                {
                    lab_typ.Visible = b_showtypebet;
                }
                if (txb_typ != null)
                {
                    txb_typ.Visible = b_showtypebet;
                    txb_typ.EditValue = s_typ;
                }
                if (lab_ser != null)
                {
                    lab_ser.Visible = b_showserienr;
                }
                if (txb_ser != null)
                {
                    txb_ser.Visible = b_showserienr;
                    txb_ser.EditValue = s_ser;
                }

                // Overall management of where to use LOV
                if (txb_lov != null)
                {
                    txb_lov.Visible = b_showlov;
                }

                if (lab_proland != null)
				{
					lab_proland.Visible = b_showproland;
					lab_proland.Top = i_ypos;
				}
				if (com_proland != null)
				{
					com_proland.Visible = b_showproland;
					com_proland.Top = i_ypos;
					if (com_proland.Visible)
						i_ypos += 30;
				}

				if (lab_parkobj != null)
				{
					lab_parkobj.Visible = b_showparkobj;
					lab_parkobj.Top = i_ypos;
				}
				if (com_parkobj != null)
				{
					com_parkobj.Visible = b_showparkobj;
					com_parkobj.Top = i_ypos;
					if (com_parkobj.Visible)
						i_ypos += 30;
				}

				if (lab_navn != null)
				{
					lab_navn.Visible = b_shownavn;
					lab_navn.Top = i_ypos;
				}
                if (txb_navn != null)
                {
                    txb_navn.Visible = b_shownavn;
                    txb_navn.Top = i_ypos;
                    if (b_shownavn)
						i_ypos += 30;

                    if (txb_js != null)
                    {
                        // JOBBSPES_K and JOBBORDRE share the name row.
                        txb_js.Top = txb_navn.Top;
                    }
                    if (txb_jo != null)
                    {
                        txb_jo.Top = txb_navn.Top;
                    }
                }

                cJTTextEdit dspfield;
                cJTLabel lab1;

                if (FormObjectTableName == "utstyr")
                {
                    // utstyr forms add read-only rows for the probldflat, probldfloor, probldrom
                    // and probldzone codes in a second column, with the label at x 485 and the
                    // value at 615, 30 apart from y 25.
                    int i_tmptop = 25;
                    if (b_probldflat)
                    {
                        lab1 = new cJTLabel();
                        lab1.Text = "Leilighet";
                        lab1.Location = new Point(485, i_tmptop);
                        lab1.Width = 130;
                        grp_maineq.Controls.Add(lab1);
                        dspfield = new cJTTextEdit();
                        dspfield.Properties.ReadOnly = true;
                        dspfield.Location = new Point(615, i_tmptop);
                        dspfield.Width = 170;
                        dspfield.EditValue = s_flat;
                        grp_maineq.Controls.Add(dspfield);
                        i_tmptop = i_tmptop + 30;
                    }
                    if (b_probldfloor)
                    {
                        lab1 = new cJTLabel();
                        lab1.Text = "Etasje";
                        lab1.Location = new Point(485, i_tmptop);
                        lab1.Width = 130;
                        grp_maineq.Controls.Add(lab1);
                        dspfield = new cJTTextEdit();
                        dspfield.Properties.ReadOnly = true;
                        dspfield.Location = new Point(615, i_tmptop);
                        dspfield.Width = 170;
                        dspfield.EditValue = s_floor;
                        grp_maineq.Controls.Add(dspfield);
                        i_tmptop = i_tmptop + 30;
                    }
                    if (b_probldrom)
                    {
                        lab1 = new cJTLabel();
                        lab1.Text = "Rom";
                        lab1.Location = new Point(485, i_tmptop);
                        lab1.Width = 130;
                        grp_maineq.Controls.Add(lab1);
                        dspfield = new cJTTextEdit();
                        dspfield.Properties.ReadOnly = true;
                        dspfield.Location = new Point(615, i_tmptop);
                        dspfield.Width = 170;
                        dspfield.EditValue = s_room;
                        grp_maineq.Controls.Add(dspfield);
                        i_tmptop = i_tmptop + 30;
                    }
                    if (b_probldzone)
                    {
                        lab1 = new cJTLabel();
                        lab1.Text = "Sone";
                        lab1.Location = new Point(485, i_tmptop);
                        lab1.Width = 130;
                        grp_maineq.Controls.Add(lab1);
                        dspfield = new cJTTextEdit();
                        dspfield.Properties.ReadOnly = true;
                        dspfield.Location = new Point(615, i_tmptop);
                        dspfield.Width = 170;
                        dspfield.EditValue = s_zone;
                        grp_maineq.Controls.Add(dspfield);
                        i_tmptop = i_tmptop + 30;
                    }
                }

                AdjustGrpMainEqHeight(s_adjmain);
            }
            return rtnval;
        }

        /// <summary>
        /// Adjusts without a special mode, so only visible children count.
        /// </summary>
        protected void AdjustGrpMainEqHeight()
        {
            AdjustGrpMainEqHeight(null);
        }
        /// <summary>
        /// Sets the group height to the lowest child Top plus 30, counting only visible children
        /// unless the mode is FROMRCM. Tops 25, 55 and 85 give 115; a lowest top under 80 is raised
        /// to 80, giving 110. The panel's tab control is pushed 15 below the group when it would
        /// overlap.
        /// </summary>
        protected void AdjustGrpMainEqHeight(string s_adjmaintype)
        {
            if (grp_maineq != null)
            {
                int i_max = 0;
                foreach (Control ctl in grp_maineq.Controls)
                {
                    if (ctl.Visible || s_adjmaintype == "FROMRCM")
                    {
                        if (ctl.Top > i_max)
                        {
                            i_max = ctl.Top;
                        }
                    }
                }
                if (i_max > 0)
                {
                    if (i_max < 80)
                    {
                        i_max = 80;
                    }
                    grp_maineq.Height = i_max + 30;
                }

                // Adjust panel distances
                if(pan_detpanel != null && pan_detpanel.PanTabControl != null)
				{
					if(pan_detpanel.PanTabControl.Top + 15 < grp_maineq.Height)
					{
						// For example, a group height of 110 and a tab top of 50 (50 + 15 < 110)
						// move the tab to 125.
						pan_detpanel.PanTabControl.Top = grp_maineq.Height + 15;
					}
				}
			}
		}

        /// <summary>
        /// Moves the record to the picked equipment or administrative object by writing objid, then
        /// redraws the hierarchy. When NORLALIXAgresso is set, orders, specifications and defects
        /// cannot be moved to AREA or EQUIPGROUP objects.
        /// </summary>
        private void txb_lov_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (txb_lov != null)
            {
                // The Tag must be a cControl that supplies the list type and SQL.
                string ctlvald = ((cControl)txb_lov.Tag).ControlLOVType.ToString();
                string ctltype = ((cControl)txb_lov.Tag).ControlLOV.ToString();
                cNodeType ctmp = null;
                System.Collections.ArrayList al_list = cWinFunctions.ShowLOV(formactiveconn, ctltype, ctlvald);
                if (al_list != null && al_list.Count > 0)
                {
                   ctmp = (cNodeType)al_list[0];
                }
                if (ctmp != null)
                {
                    // Only an object already found in the database is moved.
                    if (dbval_object.ObjectFound)
                    {
                        // Other categories change nothing, but the row edit is still ended and the
                        // fields are redrawn.
                        if (ctmp.ObjectCategory == "U" || ctmp.ObjectCategory == "ADM")
                        {
                            bool b_move = true;
                            if (cStartData.NORLALIXAgresso && (FormObjectTableName.ToUpper() == "T24JOBB_HISTORIKK" || FormObjectTableName.ToUpper() == "T29JOBB_SPESIFIKASJON" || FormObjectTableName.ToUpper() == "T119FEIL"))
                            {
                                string s_type = "";
                                // The chosen object's utstyr_k decides whether the move is
                                // refused.
                                formactiveconn.GetText("select utstyr_k from utstyr where objid = " + ctmp.NodeCode, ref s_type);
                                if (s_type == "AREA" || s_type == "EQUIPGROUP")
                                {
                                    JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTMOVEOBJECT"), cStartData.JTFormTitle);
                                    b_move = false;
                                }
                            }
                            if (b_move)
                            {
                                dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objid"] = ctmp.NodeCode;
                            }
                        }
                        dbval_object.DSObject.Tables[FormObjectTableName].Rows[0].EndEdit();
                        // Redraws with the form's database event.
                        SetEquipmentFields(s_db_event);
                    }
                }
            }
        }
	}
}
