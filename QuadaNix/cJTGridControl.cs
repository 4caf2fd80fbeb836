using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Globalization;
using System.Threading;

using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraGrid;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors.Controls;

using GaldeVik;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using DevExpress.XtraPrintingLinks;
using FDVUserMessage;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraScheduler;
using System.Collections.Generic;
using SeldaNex;

namespace QuadaNix
{
	/// <summary>
	/// Behaviour is steered by protected state that derived list grids fill in: the view-kind
	/// flags, s_listmode, s_tablename and s_gridtype. Many members cast MainView to ColumnView,
	/// GridView or LayoutView, so a main view of the matching kind must be in place before they
	/// run.
	/// </summary>
	public class cJTGridControl : DevExpress.XtraGrid.GridControl
	{		
        #region "Struct og classes"
        /// <summary>
        /// One entry of the shared equipment caption table: the caption and extended caption
        /// AddColumms may put on a column, whether the column is shown, an object type code ("U",
        /// "E" or "P" as the constructor sets it) and a component flag.
        /// </summary>
        protected class colinfo
        {
            /// <summary>
            /// False makes AddColumms leave the column out of the view altogether instead of just
            /// hiding it.
            /// </summary>
            public bool Visible;
            public string Caption;
            public string ExtCaption;
            public string ObjectType;
            /// <summary>
            /// Set by the constructor to true for levels at or above its computed minimum extended
            /// level.
            /// </summary>
            public bool Component;

            public colinfo( string caption, string extcaption, string objecttype, bool visible, bool component )
            {
                this.Caption = caption;
                this.ExtCaption = extcaption;
                this.ObjectType = objecttype;
                this.Visible = visible;
                this.Component = component;
            }
        }

        /// <summary>
        /// One entry returned by GetColumnSetup. ColType is "Column", "Column_" plus the calculate
        /// setting, "Band", "BandChild" or "EmptySpace"; Col holds the matching GridColumn,
        /// LayoutViewColumn, GridBand or EmptySpaceItem.
        /// </summary>
        protected struct NewColums
        {
            public string ColType;
            public object Col;
        }
        #endregion

        #region "Variabler"
        /// <summary>
        /// Set when a STYLE column is built in GetColumnSetup.
        /// </summary>
        protected bool b_customdrawcell;
        /// <summary>
        /// When true, AddColumms takes the extended caption from the equipment table instead of the
        /// plain one.
        /// </summary>
        protected bool b_ext;
        /// <summary>
        /// Connection used for lookups, LOVs and saves; the constructor sets it and Dispose only
        /// drops the reference.
        /// </summary>
        private DatabaseHandler activeconn;
        /// <summary>
        /// Tree node behind the list; Save reads its ObjectCategory as the object type for
        /// equipment saves, using "U" when it is null.
        /// </summary>
        protected cNodeType selectedTreeNode;
        /// <summary>
        /// Shared by every instance; the constructor rebuilds it and AddColumms reads it by
        /// lower-case field name, with "_equiplist" appended for equipment lists.
        /// </summary>
        protected static Hashtable ht_equipcaptions = new Hashtable();
        /// <summary>
        /// Context menu assigned as ContextMenuStrip in the constructor and rebuilt by
        /// ShowPopUpMenu each time it opens.
        /// </summary>
        protected cJTPopupMenu mnu_popup_list;
        protected string s_gridobjectid;
        protected string s_gridcategory;
        protected string s_gridvariant;
        /// <summary>
        /// Type of the hosting form; a value starting with "Home" adds the home menu, and any
        /// non-empty value suppresses the node menu for the PROBLD grid types.
        /// </summary>
        protected string s_parentformtype;
        /// <summary>
        /// List type code used for LOV variants, the objektklassedefinisjon lookup in Save, the
        /// stored layout key and the popup menus.
        /// </summary>
        protected string s_gridtype;
        /// <summary>
        /// Name of the shown table; the value "cNodeTypes" means rows are cNodeType objects.
        /// GetColumnSetup fills it from the indeks 0 configuration row when it is empty.
        /// </summary>
        protected string s_tablename;
        protected string s_showedlisttype;
        private string s_coltablename;
        /// <summary>
        /// Set when any column needs per-row editors: dynamic combos, SPESIAL columns, and display
        /// SQL DYNAMICCOMBOBOX or VARCOLEDIT.
        /// </summary>
        protected bool b_varcolexists;
        /// <summary>
        /// These flags describe the kind of MainView (banded grid, plain grid, card, layout);
        /// GetColumnSetup picks the column class from them and the key, menu and print code casts
        /// the view by them.
        /// </summary>
        protected bool banded;
        protected bool grided;
        protected bool carded;
        protected bool layouted;
        /// <summary>
        /// Like s_tablename "cNodeTypes", true means each row is a cNodeType object rather than a
        /// DataRow.
        /// </summary>
        protected bool b_folderview;
        /// <summary>
        /// Read-only lists get no edit menu and pass the flag on to the node popup menu.
        /// </summary>
        protected bool b_readonly;
        protected bool b_editrows;
        protected bool b_dynamiccomboexists;
        /// <summary>
        /// Editors whose choices depend on the row (Dynamic set), gathered while GetColumnSetup
        /// builds the columns.
        /// </summary>
        protected ArrayList al_dynamiccombos;
        /// <summary>
        /// SPESIAL column editors keyed by upper-case field name; the first editor per name is
        /// kept.
        /// </summary>
        protected Hashtable ht_spesial_rep_items;
        protected ArrayList al_searchparams;
        protected string s_searchtype;
        protected int i_layoutxmlid;
        protected bool b_multiselect;
        /// <summary>
        /// While true, reCheckBox_QueryCheckStateByValue does nothing and the check editor's own
        /// value mapping applies.
        /// </summary>
        protected bool b_updatecheckboxvalue;
        protected string checkisyecolumns = "U";
        protected string s_datasourcetablename;
        /// <summary>
        /// True when the grid sits in a detail panel; it hides the window menu and, for VIEW grid
        /// types, clears the popup menu.
        /// </summary>
        protected bool indetpanel;
        /// <summary>
        /// List mode; "EDIT" means the data source is a DataTable edited in place, enables Save and
        /// direct row insertion in AddNewRow, and shows the edit menu.
        /// </summary>
        protected string s_listmode = "FOLDER";
        /// <summary>
        /// With "Details" and list type FOLDER, GetColumnSetup puts a folder icon column first.
        /// </summary>
        protected string s_activeview = "Details";
        protected bool b_userdefinededit;
        /// <summary>
        /// Cache of the jtprioritet table, read on first use by GetFormatConditionValue and kept
        /// for later calls.
        /// </summary>
        protected DataTable formatConditionValueTable;
        #endregion

        public string ParentFormType { get { return this.s_parentformtype; } set { this.s_parentformtype = value; } }  
        /// <summary>
        /// Card size for layout views; GetColumnSetup replaces it from the width and height of the
        /// indeks 0 row or a CARDLAYOUT row.
        /// </summary>
        protected int i_cardwidth = 400;
        protected int i_cardheight = 200;
        
        #region "Properties"
        /// <summary>
        /// The getter returns true in every case; the setter reaches the view only when it is a
        /// grid view, which must then be a cJTGridView.
        /// </summary>
        public bool FetchUnbound { get { return true; } set { if (this.grided) ((cJTGridView)this.MainView).FetchUnbound = value; } }
        /// <summary>
        /// List type code as shown; the value "U" makes AddColumms use the "_equiplist" captions.
        /// </summary>
        public string ShowedListtype { get { return this.s_showedlisttype; } }
        /// <summary>
        /// ColTableName is used to get the columns caption.
        /// </summary>
		public string ColTableName { get { return this.s_coltablename; } set { this.s_coltablename = value; } }
        /// <summary>
        /// Gets the datasource index for the active row.
        /// </summary>
        public int FirstSelectedRowIndex
        {
            // Returns the view row handle of the first selected row in MainView, or -1 when
            // nothing is selected; FocusedRowDSIndex shows how a handle maps to a data source
            // index.
            get
            {
                int[] i_selectedrowind = ((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).GetSelectedRows();
                if( i_selectedrowind.Length > 0 )
                    return i_selectedrowind[0];
                return -1;
            }
        }
        /// <summary>
        /// Gets the number of rows (grid view row).
        /// </summary>
        public int RowsCount { get { if( this.MainView != null ) return this.MainView.RowCount; return 0; } }
        /// <summary>
        /// Gets the number of selected rows (grid view row).
        /// </summary>
        public int SelectedRowsCount { get { if( this.MainView != null ) return ((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).SelectedRowsCount; return 0; } }
        /// <summary>
        /// Gets the DataRow index for the active row.
        /// </summary>
        public int FocusedRowDSIndex
        {
            get
            {
                // GetDataSourceRowIndex turns the focused row handle into the row's position in
                // the data source, which differs from the handle once the view is sorted or
                // filtered.
                if( this.MainView != null )
                    return ((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).GetDataSourceRowIndex( ((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).FocusedRowHandle );
                else
                    return -1;
            }
        }        
        /// <summary>
        /// Gets the cNodeType that belongs to the current row.
        /// </summary>
        public cNodeType FocusedRowNode
        {
            get
            {
                // The focused view is preferred so a focused detail view answers for its own rows;
                // the main view is the fallback.
                ColumnView cv = null;
                if( this.FocusedView != null)
                    cv = (ColumnView)this.FocusedView;
                else if (this.MainView != null)
                    cv = (ColumnView)this.MainView;

                // Negative handles, such as a group row or no focused row, give null.
                if (cv != null && cv.FocusedRowHandle > -1) 
                {
                    if (( s_tablename == "cNodeTypes" ) || ( b_folderview ) )
                    {
                        // In node lists the row object is the node itself, so ListIndex is written
                        // onto the object held in the data source.
                        cNodeType cnt = (cNodeType)cv.GetFocusedRow();
                        cnt.ListIndex = cv.FocusedRowHandle;
                        return cnt;
                    }
                    else 
                    {
                        // Table lists wrap the DataRow in a new node on each call, named after the
                        // row's table and tagged with the grid type.
                        DataRow dr = cv.GetFocusedDataRow();                    
                        cNodeType node = null;
                        if (dr != null) {
                            node = new cNodeType(activeconn, dr, dr.Table.TableName, this.s_gridtype);
                            node.ListIndex = cv.FocusedRowHandle;
                        }
                        return node;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the cNodeType that belongs to the first selected row.
        /// </summary>
        public cNodeType FirstSelectedRowNode
        {
            get                            
            {
                // Same view choice as FocusedRowNode; the first entry of GetSelectedRows decides
                // which row is used.
                ColumnView cv = null;
                if( this.FocusedView != null)
                    cv = (ColumnView)this.FocusedView;
                else if( this.MainView != null )
                    cv = (ColumnView)this.MainView;

                if( cv != null ) 
                {
                    int[] i_selectedrowind = ((DevExpress.XtraGrid.Views.Base.ColumnView)cv).GetSelectedRows();
                    if( i_selectedrowind.Length > 0 ) 
                    {
                        if( ( this.s_tablename == "cNodeTypes" ) || b_folderview )
                        {
                            cNodeType cnt = (cNodeType)cv.GetRow(i_selectedrowind[0]);
                            cnt.ListIndex = i_selectedrowind[0];
                            return cnt;
                        }
                        else 
                        {
                            // Table rows also take ObjectCategory and NodeCode from isykategori
                            // and isykode when the table has isykategori; isykode must then exist
                            // as well.
                            DataRow dr = cv.GetDataRow(i_selectedrowind[0]);
                            cNodeType node = null;              
                            if (dr != null) {
                                node = new cNodeType(activeconn, cv.GetDataRow(i_selectedrowind[0]), cv.GetDataRow(i_selectedrowind[0]).Table.TableName, this.s_gridtype);
                                node.ListIndex = i_selectedrowind[0];
                                if (dr != null)
                                {
                                    if (dr.Table.Columns.Contains("isykategori"))
                                    {
                                        node.ObjectCategory = dr["isykategori"].ToString();
                                        node.NodeCode = dr["isykode"].ToString();
                                    }
                                }
                            }
                            return node;
                        }
                    }
                    else
                        return null;
                }
                return null;
            }
        }
        /// <summary>
        /// Gets all the cNodeTypes in the grid.
        /// </summary>
        public ArrayList NodeItems
        {
            get
            {
                // Walks every row handle of MainView, not of a focused detail view.
                ArrayList nodes = new ArrayList();
                int rc = ((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).RowCount;
                for (int i=0;i<rc; i++) 
                {
                    if (( s_tablename == "cNodeTypes" ) || ( b_folderview ) ) 
                    {
                        cNodeType cnt = (cNodeType)((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).GetRow(i);
                        cnt.ListIndex = i;
                        nodes.Add(cnt);
                    }
                    else 
                    {
                        // Table-list nodes use DataSource.ToString() as the table name, which for
                        // a DataTable is its table name, and carry in Det the display text of each
                        // column from the second one on.
                        cNodeType node = new cNodeType(activeconn, ((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).GetDataRow(i), DataSource.ToString());
                        node.ListIndex = i;
                        ArrayList dets = new ArrayList();
                        ColumnView cv = (ColumnView)this.MainView;
                        for (int j=1; j<cv.Columns.Count; j++)
                            dets.Add (cv.GetRowCellDisplayText(i, cv.Columns[j]));
                        node.Det = dets;
                        nodes.Add(node);
                    }
                }
                return nodes;
            }
        }

        
        /// <summary>
        /// Gets all the selected rows indexes in the active view. 
        /// </summary>
        public int[] SelectRowsIndexes
        {
            get
            {
                // Returns null when no view exists, otherwise the selected row handles of the
                // focused or main view, which may be an empty array.
                ColumnView cv = null;
                int[] i_selectedrowind = null;
                if( this.FocusedView != null)
                    cv = (ColumnView)this.FocusedView;
                else if( this.MainView != null )
                    cv = (ColumnView)this.MainView;

                if( cv != null )
                {
                    i_selectedrowind = ((DevExpress.XtraGrid.Views.Base.ColumnView)cv).GetSelectedRows();
                }
                return i_selectedrowind;
            }
        }
        /// <summary>
        /// Gets all selected cNodeTypes in the grid.
        /// </summary>
        public ArrayList SelectedRowNodes
        {
            get
            {
                // Each node is marked with this control's Name in ShownIn.
                ArrayList nodes = new ArrayList();
                ColumnView cv = null;
                if( this.FocusedView != null)
                    cv = (ColumnView)this.FocusedView;
                else if( this.MainView != null )
                    cv = (ColumnView)this.MainView;

                if( cv != null )
                {
                    int[] i_selectedrowind = ((DevExpress.XtraGrid.Views.Base.ColumnView)cv).GetSelectedRows();
                    for ( int i=0;i<i_selectedrowind.Length; i++) 
                    {
                        if( ( s_tablename == "cNodeTypes" ) || ( b_folderview ) )
                        {
                            cNodeType cnt = (cNodeType)((DevExpress.XtraGrid.Views.Base.ColumnView)cv).GetRow(i_selectedrowind[i]);
                            cnt.ListIndex = i_selectedrowind[i];
                            cnt.ShownIn = this.Name;
                            nodes.Add(cnt);
                        }
                        else 
                        {
                            // All table nodes take the table name of the first selected row; Det
                            // holds the display text from the second column on, as in NodeItems.
                            cNodeType node = new cNodeType(activeconn, cv.GetDataRow(i_selectedrowind[i]), cv.GetDataRow(i_selectedrowind[0]).Table.TableName, this.s_gridtype);
                            node.ListIndex = i_selectedrowind[i];
                            ArrayList dets = new ArrayList();
                            for (int j=1; j<cv.Columns.Count; j++)
                                dets.Add (cv.GetRowCellDisplayText(i_selectedrowind[i], cv.Columns[j]));
                            node.Det = dets;
                            node.ShownIn = this.Name;
                            if (node.NodeRow != null)                            
                                if (node.NodeRow.Table.Columns.Contains("isykategori"))
                                {
                                    node.ObjectCategory = node.NodeRow["isykategori"].ToString();
                                    node.NodeCode = node.NodeRow["isykode"].ToString();
                                }
                            nodes.Add(node);
                        }
                    }
                }
                return nodes;
            }
        }
        /// <summary>
        /// Gets/Sets the search parameters.
        /// </summary>
        public ArrayList SearchParams { get { return this.al_searchparams; } set { this.al_searchparams = value; } }
        public string SearchType { get { return this.s_searchtype; } set { this.s_searchtype = value; } }

        /// <summary>
        /// Only grid and layout views carry the option; other views read false, though
        /// b_multiselect still records the value that was set.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                if (grided)
                    return ((GridView)this.MainView).OptionsSelection.MultiSelect;
                else if (layouted)
                {
                    LayoutView cardview = (LayoutView)this.MainView; 
                    return cardview.OptionsSelection.MultiSelect;
                }
                else
                    return false;
            }
            set
            {
                if (grided)
                    ((GridView)this.MainView).OptionsSelection.MultiSelect = value;
                else if (layouted)
                {
                    LayoutView cardview = (LayoutView)this.MainView;
                    cardview.OptionsSelection.MultiSelect = value;
                }
                b_multiselect = value;
            }
        }

        #endregion        
        #region "Events"
        /// <summary>
        /// Raised when a button-edit cell's cControl action is not matched by PerformColumnAction.
        /// </summary>
        public event System.EventHandler jtbuttoneditclicked;
        /// <summary>
        /// Raised for the ShowUserQuery and HyperLinkClick column actions.
        /// </summary>
        public event System.EventHandler jthyperlinkclicked;
        /// <summary>
        /// Raised on the EditValueChanging of hooked editors and on popup-container combo changes.
        /// </summary>
        public event System.EventHandler jteditvaluechangingcolumn;
        /// <summary>
        /// Raised on the EditValueChanged of the editors hooked in GetColumnSetup.
        /// </summary>
        public event System.EventHandler jteditvaluechangedcolumn;
        /// <summary>
        /// Raised when a lookup, checked combo, button or similar editor is entered.
        /// </summary>
        public event System.EventHandler jtgridcolumnenter;
        /// <summary>
        /// Raised by AddNewRow outside EDIT mode with the requested insert position.
        /// </summary>
        public event System.EventHandler jtgrideditdata;
        /// <summary>
        /// Raised on double-click of non-DSP image cells; without a listener DoubleClickEvent runs
        /// instead.
        /// </summary>
        public event System.EventHandler jtimagedoubleclick;
        /// <summary>
        /// Raised after a popup-container editor returned its value.
        /// </summary>
        public event System.EventHandler jtgridcombochanged;
        /// <summary>
        /// Raised on Ctrl+V; with a listener the grid does not paste on its own.
        /// </summary>
        public event System.EventHandler jtfiledropped;
        /// <summary>
        /// Raised when a checkbox cell changes.
        /// </summary>
        public event System.EventHandler jtcheckboxchanged;
        #endregion

        #region "Print List on file"

        /// <summary>
        /// Target path and format code ("XLS", "XLSX", "PDF", "HTML" or "RTF") from the last
        /// PrintGridToFile call.
        /// </summary>
        private string s_filepath = "";
        private string s_fileexpformat = "";
        private MemoryStream dataStream = new MemoryStream();
        private string GetFilePath()
        {            
            string filepath = "";
            
            using (SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog())
            {            
                dlg.Title = "Eksporter rapport til fil";
                dlg.OverwritePrompt = false;
                dlg.AddExtension = true;
                if (cStartData.ExcelExtension == "XLS")
                {
                    dlg.DefaultExt = "xls";
                    dlg.Filter = "Microsoft Excel Files (*.xls)|*.xls";
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    dlg.DefaultExt = "xlsx";
                    dlg.Filter = "Microsoft Excel Files (*.xlsx)|*.xlsx";
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                    filepath = dlg.FileName;
            }
            return filepath;
        }
        
        /// <summary>
        /// Exports with the GridControl exporter chosen by the format code, then opens the file
        /// through StartExportedReport; any exception is shown as a message instead of propagating.
        /// </summary>
        public void PrintGridToFile(string s_fp, string s_ff)
        {
            try
            {
                this.s_filepath = s_fp;
                this.s_fileexpformat = s_ff;
                bool isykprint = false;
                if (this.GetType() == typeof(cJTListGrid))
                    isykprint = false;
                
                
                if (isykprint)
                {
                    if (this.s_filepath != null && this.s_filepath.Length > 0)
                    {
                        this.dataStream = new MemoryStream();
                        MainView.SaveLayoutToStream(this.dataStream, OptionsLayoutBase.FullLayout);
                        dataStream.Seek(0, SeekOrigin.Begin);
                        this.exportThread = new Thread(GenerateExport);
                        this.exportThread.Start(this);
                    }
                }
                else
                {
                    // Format codes are upper-case and compared exactly.
                    if (this.s_fileexpformat == "XLS")
                        this.ExportToXls(this.s_filepath);
                    else if (this.s_fileexpformat == "XLSX")
                        this.ExportToXlsx(this.s_filepath);
                    else if (this.s_fileexpformat == "PDF")
                        this.ExportToPdf(this.s_filepath);
                    else if (this.s_fileexpformat == "HTML")
                        this.ExportToHtml(this.s_filepath);
                    else if (this.s_fileexpformat == "RTF")
                        this.ExportToRtf(this.s_filepath);
                    cFunctions.StartExportedReport(this.s_filepath);
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        private Thread exportThread;

        void GenerateExport(object thisoriginal)
        {
            try
            {
                cJTListGrid old = (cJTListGrid)thisoriginal;
                ((GridView)old.MainView).OptionsView.ColumnAutoWidth = false;
                ((GridView)old.MainView).OptionsPrint.AutoWidth = false;

                DatabaseHandler conn = DatabaseHandler.CloneCurrentConnection(cStartData.IsOsUser, activeconn.DatabaseUser, activeconn.DatabaseName, activeconn.Password, activeconn.ProviderType, activeconn.Provider);
                cJTListGrid newview = new cJTListGrid(conn);
                newview.AllowDrop = false;

                newview.DataSource = old.DataSource;
                newview.DataMember = old.DataMember;
                Form f = new Form ();
                f.Controls.Add(newview);
                newview.ForceInitialize();
                newview.Dock = System.Windows.Forms.DockStyle.Fill;
                newview.MainView.Assign(old.MainView, true);
                newview.PopulateList(old.LastPop.S_type, old.LastPop.Ds, old.LastPop.S_listtable, old.LastPop.B_edit);
                newview.MainView.RestoreLayoutFromStream(this.dataStream, OptionsLayoutBase.FullLayout);

                ((GridView)newview.MainView).OptionsPrint.AutoWidth = false;
                ((GridView)newview.MainView).OptionsView.ColumnAutoWidth = false;
                this.dataStream.Close();
                ((GridView)newview.MainView).OptionsPrint.PrintSelectedRowsOnly = ((GridView)old.MainView).OptionsPrint.PrintSelectedRowsOnly;
                if (((GridView)newview.MainView).OptionsPrint.PrintSelectedRowsOnly)
                {
                    int[] selectedrows = ((GridView)old.MainView).GetSelectedRows();
                    for (int i = 0; i < selectedrows.Length; i++)
                    {
                        ((GridView)newview.MainView).SelectRow(selectedrows[i]);
                    }
                }
                if (this.s_fileexpformat == "XLS")
                {
                    XlsExportOptions options = new XlsExportOptions();
                    options.ShowGridLines = true;
                    options.TextExportMode = TextExportMode.Value;                                        
                    newview.ExportToXls(this.s_filepath, options);
                }
                else if (this.s_fileexpformat == "XLSX")
                {
                    XlsxExportOptions options = new XlsxExportOptions();
                    options.ShowGridLines = true;
                    options.TextExportMode = TextExportMode.Value;
                    newview.ExportToXlsx(this.s_filepath, options);
                }
                else if (this.s_fileexpformat == "PDF")
                    newview.ExportToPdf(this.s_filepath);
                else if (this.s_fileexpformat == "HTML")
                    newview.ExportToHtml(this.s_filepath);
                else if (this.s_fileexpformat == "RTF")
                    newview.ExportToRtf(this.s_filepath);
                
                cFunctions.StartExportedReport(this.s_filepath);
                conn.CloseDatabaseConnection();
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Prints current listview to Excel.
        /// </summary>
        public void PrintGridToExcel()
        {
            // The dialog filter follows the configured Excel extension, but the exporter follows
            // the extension of the name chosen, so picking All files with another extension writes
            // nothing.
            using (SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog())
            {
                string s_defext = cStartData.ExcelExtension.ToLower();
                if (s_defext == "xls")
                    sfd.Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*";
                else if (s_defext == "xlsx")
                    sfd.Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string s_file = sfd.FileName;
                    string s_ext = Path.GetExtension(s_file).ToLower();
                    if (s_ext == ".xls")
                        this.ExportToXls(s_file);
                    else if (s_ext == ".xlsx")
                        this.ExportToXlsx(s_file);

                    // The file is opened only when one is on disk at that path after the export.
                    if (File.Exists(s_file))
                    {
                        cFunctions.StartExportedReport(s_file);
                    }
                }
            }
        }
        #endregion

        #region "Selectet row, visible or updated"
        /// <summary>
        /// Marks a x-datarow as the active row, based on the parameter.
        /// </summary>
        /// <param name="idsindex"></param>
        public void SetSelectedRow(int idsindex)
        {
            // idsindex is a data source index; GetRowHandle maps it to the view's row handle, so
            // the same record gets focus however the view is sorted.
            ColumnView cv = null;
            if (this.FocusedView != null)
                cv = (ColumnView)this.FocusedView;
            else if (this.MainView != null)
                cv = (ColumnView)this.MainView;

            if (cv != null)
            {
                cv.FocusedRowHandle = cv.GetRowHandle(idsindex);
            }
        }
        /// <summary>
        /// Updates one row from one cNodeType object.
        /// </summary>
        /// <param name="updatednode"></param>
        public void UpdateOneRow(cNodeType updatednode)
        {
            try
            {
                bool shallupdate = false;
                string tablename = "";

                if (updatednode != null && updatednode.ListIndex > -1)
                {
                    // The node now at that row is compared with the updated one; equal NodeCode
                    // qualifies, and M_A and PTASK nodes also name their category as the table to
                    // read.
                    cNodeType node = this.GetNode(updatednode.ListIndex);
                    if (updatednode.NodeCode == node.NodeCode)
                    {
                        shallupdate = true;
                        if (updatednode.ObjectCategory == "M_A" || updatednode.ObjectCategory == "PTASK")
                            tablename = updatednode.ObjectCategory;
                    }
                    else if (updatednode.ObjectCategory == "J")
                    {
                        if (updatednode.JSCode == node.NodeCode && updatednode.JSCounter == node.JSCounter)
                            shallupdate = true;
                        else if (updatednode.NodeCode == updatednode.JSCode && updatednode.NodeCode == node.JSCode)
                        {
                            shallupdate = true;
                            tablename = updatednode.ObjectCatType;
                        }
                    }

                    DataRow dr = null;
                    // Fresh data is read before the match result is acted on; dr receives the row
                    // and the returned string is compared with s_tablename to decide whether
                    // columns can be copied.
                    string s_obj = cObject.GetObjectData(activeconn, updatednode, ref dr, true, s_tablename, tablename);

                    if (shallupdate)
                    {
                        if ((s_tablename == "cNodeTypes") || (b_folderview))
                        {
                            if (dr != null)
                            {
                                cNodeType newnode = new cNodeType(activeconn, dr, dr.Table.TableName);
                                // In node lists the data source is an ArrayList of cNodeType, and
                                // the row is replaced as a whole. An ArrayList tells the grid of no
                                // change, so the grid is refreshed, as AddOneItem does.
                                ArrayList rows = (ArrayList)((ColumnView)MainView).DataSource;
                                rows[((ColumnView)MainView).GetDataSourceRowIndex(updatednode.ListIndex)] = newnode;
                                RefreshDataSource();
                            }
                        }
                        else if (s_obj == s_tablename && dr != null)
                        {
                            ColumnView cv = (ColumnView)this.MainView;
                            if (cv != null && DataSource != null)
                            {
                                // ListIndex is a row handle; its data source index locates the row
                                // in the underlying table. The view's DataSource must be a
                                // DataView here.
                                int i = cv.GetDataSourceRowIndex(updatednode.ListIndex);
                                DataTable dt = ((DataView)cv.DataSource).Table;
                                DataRow thisrow = dt.Rows[i];
                                foreach (DataColumn c in dt.Columns)
                                    if (dr.Table.Columns.Contains(c.ColumnName))
                                        if (thisrow.Table.Columns.Contains(c.ColumnName))
                                            thisrow[c.ColumnName] = dr[c.ColumnName];
                            }
                        }
                        else if (updatednode.ObjectCategory == "J" && updatednode.NodeType != "ESTIMATEDJOB" && s_tablename == "t100jobbplan")
                        {
                            ColumnView cv = (ColumnView)this.MainView;
                            if (cv != null && DataSource != null)
                            {
                                int i = cv.GetDataSourceRowIndex(updatednode.ListIndex);
                                DataTable dt = ((DataView)cv.DataSource).Table;
                                DataRow thisrow = dt.Rows[i];
                                if (dt.Columns.Contains("status_k"))
                                {
                                    string stat = "";
                                    // NodeCode passes through SqlNumber, so a non-numeric code
                                    // throws FormatException and ends in the general catch.
                                    activeconn.GetText("select status_k from t24jobb_historikk where objectid = " + SqlNumber(updatednode.NodeCode), ref stat);
                                    thisrow["status_k"] = stat;
                                }
                                if (dt.Columns.Contains("dsp_status"))
                                {
                                    string bstat = "";
                                    activeconn.GetText("select status_k from t24jobb_historikk where objectid = " + SqlNumber(updatednode.NodeCode), ref bstat);
                                    // The shown status is the language-specific description for
                                    // that status code.
                                    thisrow["dsp_status"] = FDVLib.HelpClasses.GetDBText("select beskrivelse_" + cStartData.LangSuffix + " from jtjobbstatusnavn where kode = '" + SqlText(bstat) + "'").ToString();
                                }
                                if (dt.Columns.Contains("dsp_systemstatus"))
                                {
                                    string systat = "";
                                    activeconn.GetText("select systemstatus from t24jobb_historikk where objectid = " + SqlNumber(updatednode.NodeCode), ref systat);
                                    // Description keys for system statuses are "SYS" joined in SQL
                                    // with the status, so status 10 is looked up as SYS10.
                                    thisrow["dsp_systemstatus"] = FDVLib.HelpClasses.GetDBText("select beskrivelse_" + cStartData.LangSuffix + " from jtjobbstatusnavn where kode = 'SYS' || '" + SqlText(systat) + "'").ToString();
                                }
                            }
                        }
                        else if (updatednode.RowType.ToLower() == "t142mottak" && updatednode.NodeRow != null)
                        {
                            DataRow drsort = updatednode.NodeRow;
                            if (drsort.Table.Columns.Contains("melding_id"))
                            {
                                DataTable dtsort = new DataTable("Temp");
                                activeconn.GetDataTable(dtsort, "select * from t142mottak where melding_id = " + SqlNumber(drsort["melding_id"].ToString()));
                                if (dtsort.Rows.Count == 1)
                                {
                                    foreach (DataColumn c in drsort.Table.Columns)
                                        if (dtsort.Columns.Contains(c.ColumnName))
                                            drsort[c.ColumnName] = dtsort.Rows[0][c.ColumnName];
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dex)
            {
                cUserMessage.ExceptionHandling(dex);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }
        #endregion

        #region "Retrieve stuff"
        /// <summary>
        /// Gets the node for the row index from the parameter.
        /// </summary>
        /// <param name="i_rowno"></param>
        /// <returns></returns>
        public cNodeType GetNode(int i_rowno)
        {
            if (i_rowno > -1)
            {
                if ((this.s_tablename == "cNodeTypes") || (this.b_folderview))
                    return (cNodeType)((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).GetRow(i_rowno);
                else if (((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView != null) && (DataSource != null))
                    return new cNodeType(activeconn, ((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).GetDataRow(i_rowno), DataSource.ToString());
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal: it's becomes
        /// it''s; null becomes the empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Re-renders the value as an invariant-culture decimal for splicing into SQL: " 42 " gives
        /// "42" and "1,234.50" gives "1234.50"; anything non-numeric, empty or null throws
        /// FormatException.
        /// </summary>
        private static string SqlNumber(string value)
        {
            return decimal.Parse((value ?? "").Trim(), NumberStyles.Number, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
        #region "LOV and Save"
        /// <summary>
        /// Prompts a lov-form, based on current FocusedColumns Tag-property.
        /// </summary> 
        protected void LOV()
        {
            ColumnView cview = (ColumnView)this.MainView;
            if (cview.FocusedColumn != null)
            {
                cControl thiscontrolhlp = ((cControl)cview.FocusedColumn.Tag);
                LOV(thiscontrolhlp);
            }
        }

        /// <summary>
        /// Dispatches on ctl_tag.ControlLOVType; each branch shows a picker and writes the choice
        /// into the focused row, through the active editor when one is open, otherwise straight
        /// into the DataRow. Errors go to ExceptionHandling.
        /// </summary>
        protected void LOV(cControl ctl_tag)
        {
            try
            {
                ColumnView cview = (ColumnView)this.MainView;
                cNodeType selectednode = null;
                bool invalidlov = false;

                if (cview.FocusedColumn != null)
                {
                    string s_controllovtype = ctl_tag.ControlLOVType;
                    string s_controllov = ctl_tag.ControlLOV;
                    string s_fieldtype = ctl_tag.FieldType;
                    // The field written to is the focused column's bound field name.
                    string s_fieldname = cview.FocusedColumn.FieldName;

                    #region "lov types"
                    // Generic LOV types (starting with "LOV" or containing "FOLDER_U") run the
                    // configured LOV SQL after its placeholders are filled from the focused row.
                    if ((s_controllovtype != null && s_controllovtype.Length > 2 && s_controllovtype.Substring(0, 3) == "LOV") || s_controllovtype.IndexOf("FOLDER_U") > -1)
                    {
                        int row = cview.FocusedRowHandle;
                        string lovwhere = string.Empty;
                        string replacestring = string.Empty;

                        // Every column's Tag must be a cControl. Each placeholder p_<field>_p is
                        // replaced with that column's value, e.g. p_omrade_k_p becomes A1 when the
                        // row's omrade_k is A1.
                        foreach (GridColumn gc in cview.Columns)
                        {
                            replacestring = "p_" + ((cControl)gc.Tag).FieldName.ToString() + "_p";
                            // An empty or null cell becomes "dummy"; if its placeholder actually
                            // occurs in the SQL, the LOV is marked invalid and no dialog opens.
                            if (cview.GetRowCellValue(row, gc) == null || cview.GetRowCellValue(row, gc).ToString().Length == 0)
                                lovwhere = "dummy";
                            else
                                lovwhere = cview.GetRowCellValue(row, gc).ToString();
                            if (lovwhere == "dummy" && s_controllov.CompareTo(s_controllov.Replace(replacestring, lovwhere)) != 0)
                                invalidlov = true;
                            else
                                s_controllov = s_controllov.Replace(replacestring, lovwhere);
                        }
                        if (!invalidlov)
                        {
                            ArrayList selectedNodes = new ArrayList();
                            // PRIV_A grids pass ShowLOV an extra text built from the ALLAREASVIS
                            // message.
                            if (s_gridtype == "PRIV_A")
                                selectedNodes = cWinFunctions.ShowLOV(activeconn, s_controllov, s_controllovtype, null, "%.(" + cJTApplicationText.GetUserMessage("ALLAREASVIS") + ")", false);
                            else
                                selectedNodes = cWinFunctions.ShowLOV(activeconn, s_controllov, s_controllovtype);
                            // Only the first chosen node is used.
                            if (selectedNodes != null && selectedNodes.Count > 0)
                                selectednode = (cNodeType)selectedNodes[0];

                            if (selectednode != null)
                            {
                                // Formatted text fields store NodeCode; the PRIV_O_U and
                                // PRIV_O_ADM grids store DspCode in the cell and fill kategori (U
                                // or ADM), nivaa and omrade_k from the node; other grids only
                                // refresh the row.
                                if (s_fieldtype == "TEKST_FORMATTED" || s_fieldtype == "TEKST_FORMATTED_EDIT")
                                {
                                    cview.SetFocusedValue(selectednode.NodeCode);
                                }
                                else if (s_gridtype == "PRIV_O_U")
                                {
                                    cview.SetFocusedValue(selectednode.DspCode);
                                    DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);
                                    dr["kategori"] = "U";
                                    dr["nivaa"] = selectednode.NodeLevel;
                                    dr["omrade_k"] = selectednode.NodeCode;
                                }
                                else if (s_gridtype == "PRIV_O_ADM")
                                {
                                    cview.SetFocusedValue(selectednode.DspCode);
                                    DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);
                                    dr["kategori"] = "ADM";
                                    dr["nivaa"] = selectednode.NodeLevel;
                                    dr["omrade_k"] = selectednode.NodeCode;
                                }
                                // RefreshRow redraws the row after its DataRow was changed
                                // directly.
                                cview.RefreshRow(cview.FocusedRowHandle);
                            }
                        }
                    }
                    #endregion
                    #region "parameter sql"
                    else if (s_controllovtype == "JOBTOBJ" || s_controllovtype == "JOBTOBJC")
                    {
                        // Object picker opened on folder 130.
                        string s_usefolder = "130";
                        cJTObjectLOV OLOV = new cJTObjectLOV(activeconn, s_usefolder);

                        OLOV.ShowDialog();
                        if (OLOV.DialogResult == DialogResult.OK && OLOV.SelectedNodes != null && OLOV.SelectedNodes.Count > 0)
                        {
                            DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);

                            string s_newvalue = ((cNodeType)OLOV.SelectedNodes[0]).NodeCode;
                            string s_dispvalue = ((cNodeType)OLOV.SelectedNodes[0]).NodeCode;

                            // t156konteringselement rows store the object id and a code of the
                            // form <code> {<id>}, e.g. P-1 {42}, built with
                            // jobt_dbpk.finnutstyrkode; that text is also what the editor shows.
                            if (dr.Table.TableName.ToLower().IndexOf("t156konteringselement") > -1)
                            {
                                dr["jobt_objectid"] = s_newvalue;
                                string utstyrkode = "";
                                activeconn.GetText("select jobt_dbpk.finnutstyrkode(" + SqlNumber(s_newvalue) + ") from dual", ref utstyrkode);
                                dr["jobt_kode"] = utstyrkode + " {" + s_newvalue + "}";
                                s_dispvalue = utstyrkode + " {" + s_newvalue + "}";

                            }
                            else if (dr.Table.TableName.ToLower().IndexOf("t10bestillings_linje") > -1)
                            {
                                // t10bestillings_linje rows keep the chosen id in rel_objectid.
                                dr["rel_objectid"] = s_newvalue;
                            }

                            // An open editor takes the display value so the grid posts it itself;
                            // otherwise the field is written directly when the row has it.
                            if (cview.ActiveEditor != null)
                                cview.ActiveEditor.EditValue = s_dispvalue;
                            else if (dr.Table.Columns.Contains(s_fieldname))
                                dr[s_fieldname] = ((cNodeType)OLOV.SelectedNodes[0]).NodeCode;
                        }
                        // The picker is disposed whatever the dialog result.
                        OLOV.Dispose();
                        OLOV = null;
                    }
                    else if (s_controllovtype == "OPENDI_IMG")
                    {
                        OpenFileDialog imagefilesearchdlg = new OpenFileDialog();
                        imagefilesearchdlg.Filter = "Alle filer (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|Windows-punktgrafikk (*.bmp)|*.bmp|Graphics Interchange Format (*.gif)|*.gif|JPEG-format (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Tag Image File (*.tif;*.tiff)|*.tif;*.tiff";
                        imagefilesearchdlg.Multiselect = false;

                        DialogResult dres = imagefilesearchdlg.ShowDialog();
                        if (dres == DialogResult.OK)
                        {
                            // Multiselect is off, so FileNames[0] is the single chosen file; its
                            // full path is stored.
                            string filename = imagefilesearchdlg.FileNames[0];
                            DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);
                            if (cview.ActiveEditor != null)
                                cview.ActiveEditor.EditValue = filename;
                            else if (dr.Table.Columns.Contains(s_fieldname))
                                dr[s_fieldname] = filename;
                        }
                        imagefilesearchdlg.Dispose();
                        imagefilesearchdlg = null;
                    }
                    else if (s_controllovtype == "RESDELLOV")
                    {
                        // RESDELLOV is scoped to the grid's object id; ANMODN and BESTORDER grids
                        // use the row's rel_objectid instead, or ALL when that is empty.
                        string objtoshow = this.s_gridobjectid;
                        if (this.s_gridcategory == "ANMODN" || this.s_gridcategory == "BESTORDER")
                        {
                            DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);
                            if (dr["rel_objectid"].ToString().Length > 0)
                                objtoshow = dr["rel_objectid"].ToString();
                            else
                                objtoshow = "ALL";
                        }
                        cJTObjectLOV OLOV = new cJTObjectLOV(activeconn, "133", "RESDELLOV", objtoshow);
                        OLOV.Text = cJTApplicationText.GetUserMessage(s_controllovtype);
                        OLOV.ShowDialog();
                        if (OLOV.DialogResult == DialogResult.OK && OLOV.SelectedNodes != null && OLOV.SelectedNodes.Count > 0)
                        {
                            DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);
                            if (cview.ActiveEditor != null)
                                cview.ActiveEditor.EditValue = ((cNodeType)OLOV.SelectedNodes[0]).NodeCode;
                            else if (dr.Table.Columns.Contains(s_fieldname))
                                dr[s_fieldname] = ((cNodeType)OLOV.SelectedNodes[0]).NodeCode;
                            // When the row has an enh column, its value is read from
                            // t45reserve_del for the chosen code.
                            if (dr.Table.Columns.Contains("enh"))
                                dr["enh"] = HelpClasses.GetDBText("select enhet from t45reserve_del where resdel_k = '" + SqlText(((cNodeType)OLOV.SelectedNodes[0]).NodeCode) + "'");
                        }
                        OLOV.Dispose();
                        OLOV = null;
                    }
                    else if (s_controllovtype == "TOOLLOV")
                    {
                        // TOOLLOV picker is scoped to the grid's object id.
                        cJTObjectLOV OLOV = new cJTObjectLOV(activeconn, "134", "TOOLLOV", this.s_gridobjectid);
                        OLOV.Text = cJTApplicationText.GetUserMessage(s_controllovtype);
                        OLOV.ShowDialog();
                        if (OLOV.DialogResult == DialogResult.OK && OLOV.SelectedNodes != null && OLOV.SelectedNodes.Count > 0)
                        {
                            DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);
                            if (cview.ActiveEditor != null)
                                cview.ActiveEditor.EditValue = ((cNodeType)OLOV.SelectedNodes[0]).NodeCode;
                            else if (dr.Table.Columns.Contains(s_fieldname))
                                dr[s_fieldname] = ((cNodeType)OLOV.SelectedNodes[0]).NodeCode;
                        }
                        OLOV.Dispose();
                        OLOV = null;
                    }
                    else if (s_controllovtype == "BESTLOV")
                    {
                        // BESTLOV takes two steps: pick an order, then one of its lines; data from
                        // the line then fills the row.
                        cJTObjectLOV OLOV1 = new cJTObjectLOV(activeconn, "135", "BESTLOV", this.s_gridobjectid);
                        OLOV1.Text = cJTApplicationText.GetUserMessage(s_controllovtype);
                        OLOV1.ShowDialog();
                        if (OLOV1.DialogResult == DialogResult.OK && OLOV1.SelectedNodes != null && OLOV1.SelectedNodes.Count > 0)
                        {
                            string bestilling = ((cNodeType)OLOV1.SelectedNodes[0]).NodeCode;
                            cJTObjectLOV OLOV2 = new cJTObjectLOV(activeconn, "", "BESTLINELOV", bestilling);
                            OLOV2.Text = cJTApplicationText.GetUserMessage("BESTLINELOV");
                            OLOV2.ShowDialog();
                            if (OLOV2.DialogResult == DialogResult.OK)
                            {
                                DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);
                                string s_bestlindj = ((cNodeType)OLOV2.SelectedNodes[0]).NodeCode;
                                string s_dberr = "OK";
                                DataTable dt = new DataTable();
                                // GetRelatedCostLineInfo must return "OK", otherwise its text is
                                // thrown as a DatabaseException. Its first row supplies eight of
                                // the copied values; bestref_k_indeks takes the chosen line code.
                                s_dberr = cOrder.GetRelatedCostLineInfo(activeconn, bestilling, s_bestlindj, ref dt);
                                if (s_dberr != "OK")
                                    throw new DatabaseException(s_dberr);

                                dr["aktivitets_kode"] = dt.Rows[0]["konto"];
                                dr["objekt_kode"] = dt.Rows[0]["kostnadssted"];
                                dr["prosj_ref"] = dt.Rows[0]["prosj_ref"];
                                dr["firma_k"] = dt.Rows[0]["firma_k"];
                                dr["person_k"] = dt.Rows[0]["person_k"];
                                dr["jobt_objectid"] = dt.Rows[0]["rel_objectid"];
                                dr["oko_aar"] = dt.Rows[0]["oko_aar"];
                                dr["oko_periode"] = dt.Rows[0]["oko_periode"];
                                dr["bestref_k_indeks"] = s_bestlindj;
                                if (cview.ActiveEditor != null)
                                    cview.ActiveEditor.EditValue = bestilling;
                                else if (dr.Table.Columns.Contains(s_fieldname))
                                    dr[s_fieldname] = bestilling;
                            }
                            OLOV2.Dispose();
                            OLOV2 = null;
                        }
                        OLOV1.Dispose();
                        OLOV1 = null;
                    }
                    #endregion
                    #region "questionable lov types"
                    else if (s_controllovtype == "TILST_KN")
                    {
                        // Yes picks an object from folder 131 into objectid and shows its full
                        // name in the cell; No asks for free text stored in plassering; Cancel
                        // does nothing.
                        string choice = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("RELPLANT"), cStartData.JTAppMainName);
                        if (choice == "Yes")
                        {
                            cJTObjectLOV OLOV = new cJTObjectLOV(activeconn, "131");
                            OLOV.ShowDialog();
                            if (OLOV.DialogResult == DialogResult.OK && OLOV.SelectedNodes != null && OLOV.SelectedNodes.Count > 0)
                            {
                                DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);
                                dr["objectid"] = ((cNodeType)OLOV.SelectedNodes[0]).NodeCode;
                                cview.SetFocusedValue(((cNodeType)OLOV.SelectedNodes[0]).NodeFullName);
                            }
                            OLOV.Dispose();
                            OLOV = null;
                        }
                        else if (choice == "No")
                        {
                            cJTInputBox OIB = new cJTInputBox(cJTApplicationText.GetUserMessage("INPPLACE"));
                            if (OIB.ShowDialog() == DialogResult.OK)
                            {
                                DataRow dr = cview.GetDataRow(cview.FocusedRowHandle);
                                dr["plassering"] = OIB.InputValue;
                            }
                            OIB.Dispose();
                            OIB = null;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }
        /// <summary>
        /// Adds a new row to the list.
        /// </summary>
        public void AddNewRow()
        {
            // -1 means: insert after the first selected row.
            AddNewRow(-1);
        }
        /// <summary>
        /// Adds a new row at the spesified index.
        /// </summary>
        /// <param name="i_newrowind"></param>
        public void AddNewRow(int i_newrowind)
        {
            // The position is 0 with nothing selected, else the selected row's ListIndex plus one;
            // a selection at handle 4 inserts at 5.
            int i_newrowclicknow = 0;
            if (i_newrowind == -1)
            {
                if (this.FirstSelectedRowNode != null)
                    i_newrowclicknow = this.FirstSelectedRowNode.ListIndex + 1;
            }
            else
            {
                i_newrowclicknow = i_newrowind;
            }
            // In EDIT mode the data source must be a DataTable, and the blank row is inserted
            // straight into it at that position.
            if (this.s_listmode == "EDIT")
            {
                DataRow dr = ((DataTable)this.DataSource).NewRow();
                ((DataTable)this.DataSource).Rows.InsertAt(dr, i_newrowclicknow);
            }
            else
            {
                // Outside EDIT mode listeners get the request as "AddNewRow_<index>", e.g.
                // AddNewRow_5; with no listener nothing happens.
                if (this.jtgrideditdata != null)
                    this.jtgrideditdata(this, new cJTEventArgs("AddNewRow_" + i_newrowclicknow));
            }
        }
        /// <summary>
        /// Update the database table. This method handles some listtypes spesially.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            string s_dberr = "OK";
            bool b_ret = true;
            bool specialsave = false;

            try
            {

                if (this.s_listmode == "EDIT")
                {
                    if (this.MainView != null)
                    {
                        this.activeconn.BeginTransaction();
                        // FocusedView is used for posting and must be a ColumnView.
                        ColumnView cview = (ColumnView)this.FocusedView;

                        // A failed post or row validation rolls the transaction back and returns
                        // false.
                        if (!cview.PostEditor() || !cview.UpdateCurrentRow())
                        {
                            this.activeconn.Rollback();
                            return false;
                        }

                        // Four tables have their own list savers, each returning "OK" or an error
                        // text that is thrown as DatabaseException and handled by the catch below.
                        if (this.s_tablename.ToLower() == "utstyr")
                        {
                            specialsave = true;
                            DataSet ds = ((DataTable)this.DataSource).DataSet;
                            string s_objecttype = "U";
                            // Equipment saves use the tree node's category, or "U" without a tree
                            // node.
                            if (this.selectedTreeNode != null)
                                s_objecttype = this.selectedTreeNode.ObjectCategory;
                            s_dberr = WELDEBEX.cEquipment.SaveEquipmentList(activeconn, ref ds, s_objecttype);
                            if (s_dberr != "OK")
                                throw new DatabaseException(s_dberr);
                        }
                        else if (this.s_tablename.ToLower() == "t29jobb_spesifikasjon")
                        {
                            DataSet ds = ((DataTable)this.DataSource).DataSet;
                            // Only t29jobb_spesifikasjon tables that carry a k1 column take their
                            // own saver; the others fall to the generic save.
                            if (((DataTable)this.DataSource).Columns.Contains("k1"))
                            {
                                specialsave = true;
                                string s_objecttype = "JS";
                                s_dberr = cJobSpes.SaveJobSpesList(activeconn, ref ds, s_objecttype);
                                if (s_dberr != "OK")
                                    throw new DatabaseException(s_dberr);
                            }
                        }
                        else if (this.s_tablename.ToLower() == "t45reserve_del")
                        {
                            specialsave = true;
                            DataSet ds = ((DataTable)this.DataSource).DataSet;
                            string s_objecttype = "";
                            if (this.selectedTreeNode != null)
                                s_objecttype = this.selectedTreeNode.ObjectCategory;
                            s_dberr = cArticle.SaveArticleList(activeconn, ref ds);
                            if (s_dberr != "OK")
                                throw new DatabaseException(s_dberr);
                        }
                        else if (this.s_tablename.ToLower() == "t142mottak")
                        {
                            specialsave = true;
                            DataSet ds = ((DataTable)this.DataSource).DataSet;
                            string s_objecttype = "";
                            if (this.selectedTreeNode != null)
                                s_objecttype = this.selectedTreeNode.ObjectCategory;
                            s_dberr = cHendelse.SaveEventList(activeconn, ref ds);
                            if (s_dberr != "OK")
                                throw new DatabaseException(s_dberr);

                            // Event rows are accepted on the whole DataSet here, before the common
                            // commit.
                            ds.AcceptChanges();
                        }

                        if (!specialsave)
                        {
                            // The generic path needs an objektklassedefinisjon row whose kategori
                            // and child_kategori both equal the grid type and whose listsql is
                            // set.
                            string debssql = "select listnavn, listsql, db_tabellnavn, pk_felt from objektklassedefinisjon where kategori = '"+SqlText(this.s_gridtype)+"' and child_kategori = '"+SqlText(this.s_gridtype)+"'";
                            DataSet dss = new DataSet ();
                            activeconn.GetDataSet(dss, "objektklassedefinisjon", debssql);
                            if (dss.Tables[0] != null && dss.Tables[0].Rows.Count > 0 &&  dss.Tables[0].Rows[0]["listsql"].ToString().Length > 0)
                            {
                                DataSet ds = ((DataTable)this.DataSource).DataSet;
                                // The whole DataSet of the bound table is handed to the generic
                                // object for the grid type.
                                cObject iobj = new cISYObject (activeconn, this.s_gridtype);
                                iobj.DSObject = ds;
                                // This joins the open transaction. Its commit is followed by the
                                // outer Commit below; a failed save rolls it back.
                                activeconn.BeginTransaction();
                                if (iobj.Save() == "OK")
                                    activeconn.Commit();
                                else
                                {
                                    activeconn.Rollback();
                                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDSAVE"));
                                    return false;
                                }
                            }
                            else
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVENOTVALID"));
                        }
                        // AcceptChanges clears the pending changes from the grid after the commit.
                        this.activeconn.Commit();
                        ((DataTable)this.DataSource).AcceptChanges();
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                // Any error rolls back and makes Save return false.
                this.activeconn.Rollback();
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
                b_ret = false;
            }
            catch (Exception ex)
            {
                this.activeconn.Rollback();
                cUserMessage.ExceptionHandling(ex);
                b_ret = false;
            }

            return b_ret;
        }
        #endregion        
        #region "List specific functions"
        /// <summary>
        /// Matches column captions with information on more specific equipcaptions.
        /// </summary>
        /// <param name="s_fieldname"></param>
        /// <param name="b_addcol"></param>
        /// <param name="s_caption"></param>
        /// <param name="s_extcaption"></param>
        /// <returns></returns>
        protected bool SetEquipKColumn( string s_fieldname, out bool b_addcol, out string s_caption, out string s_extcaption, bool b_addext )
        {
            bool b_ret = false;
            b_addcol = true;
            s_caption = "";
            s_extcaption = "";
            if (s_fieldname == "dsp_k1" || s_fieldname == "dsp_k2" || s_fieldname == "dsp_k3" || s_fieldname == "dsp_k4" ||
				s_fieldname == "dsp_k5" || s_fieldname == "dsp_k6" || s_fieldname == "dsp_k7" || s_fieldname == "dsp_k8" ||
                s_fieldname == "dsp_k9" || s_fieldname == "dsp_k10" ||
                s_fieldname == "k1_n" || s_fieldname == "k2_n" || s_fieldname == "k3_n" || s_fieldname == "k4_n" || 
                s_fieldname == "k5_n" || s_fieldname == "k6_n" || s_fieldname == "k7_n" || s_fieldname == "k8_n" || 
                s_fieldname == "k9_n" || s_fieldname == "k10_n" ||
                s_fieldname == "k1" || s_fieldname == "k2" || s_fieldname == "k3" || s_fieldname == "k4" ||
				s_fieldname == "k5" || s_fieldname == "k6" || s_fieldname == "k7" || s_fieldname == "k8" ||
                s_fieldname == "k9" || s_fieldname == "k10") 
			{
                // Level from the name: dsp_k7 gives Substring(5) = 7; k3_n gives the single digit
                // 3; k10 and k10_n would read 1, hence the override to 10.
                int i_level = 0;
                if (s_fieldname.IndexOf("dsp") > -1)
                    i_level = Convert.ToInt32(s_fieldname.Substring( 5 ));
                else
                {
                    i_level = Convert.ToInt32(s_fieldname.Substring(1, 1));
                    if (s_fieldname == "k10_n" || s_fieldname == "k10")
                        i_level = 10;
                }

                // Level range by code plan: EBL with at least 6 levels uses the configured min and
                // max shown levels, TFM allows 1 to 8, and EBA and every other plan, EBL with
                // fewer levels included, 1 to 6.
                int i_minlevel = 1;
                int i_maxlevel = 10;
                if (cStartData.CodePlanName == "EBL" && cStartData.NoOfEquipLevels >= 6)
                {
                    i_minlevel = cStartData.MinShownLevel;
                    i_maxlevel = cStartData.MaxShownLevel;
                }
                else if (cStartData.CodePlanName == "EBA")
                {
                    i_minlevel = 1;
                    i_maxlevel = 6;
                }
                else if (cStartData.CodePlanName == "TFM")
                {
                    i_minlevel = 1;
                    i_maxlevel = 8;
                }
                else
                {
                    i_minlevel = 1;
                    i_maxlevel = 6;
                }
                // Outside the range the column is dropped, but the name still counts as
                // recognised.
                if (i_level < i_minlevel || i_level > i_maxlevel)
                    b_addcol = false;
                else
                {
                    // ISYParentColumns chooses the caption: E uses the PROOBJECT prompt, U the
                    // equipment prompt, B both joined by a slash such as A/B, any other value the
                    // equipment prompt.
                    string s_usecaption = cStartData.GetJTParameter( "ISYParentColumns" );
                    string s_proprompt = cCommonSQL.EquipLevelPrompt( activeconn, "PROOBJECT", i_level.ToString() );
                    string s_equipprompt = cCommonSQL.EquipLevelPrompt( activeconn, "U", i_level.ToString() );
                    if (s_usecaption == "E")
                    {
                        // Under TFM, E also adds the equipment prompt, but only from level 4 up.
                        if (cStartData.CodePlanName == "TFM")
                        {
                            if (i_level < 4)
                                s_equipprompt = "";
                            if (s_proprompt.Length > 0 && s_equipprompt.Length > 0)
                                s_caption = s_proprompt + "/" + s_equipprompt;
                            else
                                s_caption = s_proprompt + s_equipprompt;
                        }
                        else
                            s_caption = s_proprompt;
                    }
                    else if (s_usecaption == "U")
                        s_caption = s_equipprompt;
                    else if (s_usecaption == "B")
                    {
                        if (cStartData.CodePlanName == "TFM")
                        {
                            // Under TFM with B, a level below 4 keeps its equipment prompt only if
                            // some U-category row in utstyr not coded PRO% has a value other than
                            // '.' in that level's k column, nulls counting as '.'.
                            if (s_equipprompt.Length > 0 && i_level < 4 && HelpClasses.GetDBInt("select count(*) from utstyr where kategori = 'U' and utstyr_k not like 'PRO%' and nivaa = " + i_level + " and " + isyDBC.isyNvl("k" + i_level, "'.'") + " <> '.'") == 0)
                                s_equipprompt = "";
                        }
                        if (s_proprompt.Length > 0 && s_equipprompt.Length > 0)
                            s_caption = s_proprompt + "/" + s_equipprompt;
                        else
                            s_caption = s_proprompt + s_equipprompt;
                    }
                    else
                        s_caption = s_equipprompt;
                    // The extended caption comes from the EXTEQ prompt for the level.
                    s_extcaption = cCommonSQL.EquipLevelPrompt( activeconn, "EXTEQ", i_level.ToString() );
				}
                b_ret = true;
			}
            return b_ret;
        }
        /// <summary>
        /// Adds gridcolumns to the given gridview.
        /// </summary>
        /// <param name="thiscolview"></param>
        /// <param name="columns"></param>
        /// <param name="b_lay"></param>
        /// <param name="b_usecheckbox"></param>
        public void AddColumms( ColumnView thiscolview, ArrayList columns, bool b_lay, bool b_usecheckbox )
        {
            LayoutViewCard layout = null;
			int i_sortind = -1;
            string s_sortorder = "ASC";
            if( b_lay )
            {
                layout = new LayoutViewCard();
            }            
            for( int i = 0; i < columns.Count; i++ )
            {
                NewColums newcolumn = (NewColums)columns[i];
                if( b_lay )
                {
                    if( ((LayoutViewColumn)newcolumn.Col).Tag != null )
                    {
                       int width = i_cardwidth;
                        int height = i_cardheight;
                        if( width < 1 )
                            width = 100;
                        if( height < 1 )
                            height = 75;
                        if( ((cControl)((LayoutViewColumn)newcolumn.Col).Tag).FieldType == "DSP_IMAGE" )
                        {
                            ((LayoutViewColumn)newcolumn.Col).LayoutViewField.Size = new Size( width, height );
                            ((LayoutViewColumn)newcolumn.Col).LayoutViewField.MaxSize = new Size( width, height );
                        }
                        else
                        {
                            ((LayoutViewColumn)newcolumn.Col).LayoutViewField.Size = new Size( width, 20 );
                            ((LayoutViewColumn)newcolumn.Col).LayoutViewField.MaxSize = new Size( width, 20 );
                        }
                    }                    
                    // Fields without a cControl tag keep their own size but still go on the card.
                    layout.Add( ((LayoutViewColumn)newcolumn.Col).LayoutViewField );                    
                    thiscolview.Columns.Add( (LayoutViewColumn)newcolumn.Col );
                }
                else
                {
                    bool b_visible = true;
                    // Sort index and order are read before the column is added and applied to the
                    // added column afterwards.
                    i_sortind = ((GridColumn)newcolumn.Col).SortIndex;
                    s_sortorder = ((GridColumn)newcolumn.Col).SortOrder.ToString();
                    // With a checkbox column in front, every column moves one place right and
                    // becomes read-only.
                    if( b_usecheckbox )
                    {
                        ((GridColumn)newcolumn.Col).VisibleIndex = ((GridColumn)newcolumn.Col).VisibleIndex + 1;
                        ((GridColumn)newcolumn.Col).OptionsColumn.ReadOnly = true;
                    }

					string s_fieldname = ((cControl)((GridColumn)newcolumn.Col).Tag).FieldName.ToLower();
                   
                    #region "equipment colums captions"
                    //Denne endrer feltnavn i kolonneoverskriften for utstyr basert på navn på nivååtyper osv.
					string s_saveext = "";
					string s_ext = "";
                    // Equipment lists read the _equiplist variant of a key: k3 in an UTSTYR grid
                    // looks up k3_equiplist.
                    if (this.s_gridtype == "EQUIPACC" || this.s_gridtype == "UTSTYR" || (this.s_showedlisttype != null && this.s_showedlisttype == "U"))
                        s_saveext = "_equiplist";
					// A non-empty caption in the shared table overrides the column caption; a
					// stored Visible of false keeps the column out of the view.
					if( cJTGridControl.ht_equipcaptions.ContainsKey(s_fieldname + s_saveext ) ) 
					{
						colinfo ci = (colinfo)cJTGridControl.ht_equipcaptions[s_fieldname + s_saveext];
						if( b_ext ) 
						{
							if( ci.ExtCaption.Length > 0 )
								s_ext = ci.ExtCaption;
						}
						else
						{
							if( ci.Caption.Length > 0 )
								s_ext = ci.Caption;
						}
                        b_visible = ci.Visible;
					}
					if( s_ext.Length > 0 )
						((GridColumn)newcolumn.Col).Caption = s_ext;
					//slutt --
                    #endregion

                    if (b_visible)
					{
                        thiscolview.Columns.Add( (GridColumn)newcolumn.Col );

                        thiscolview.Columns[thiscolview.Columns.Count - 1].SortIndex = i_sortind;
                        if (s_sortorder == "Descending")
                            thiscolview.Columns[thiscolview.Columns.Count - 1].SortOrder = ColumnSortOrder.Descending;
                        else if (s_sortorder == "Ascending")
                            thiscolview.Columns[thiscolview.Columns.Count - 1].SortOrder = ColumnSortOrder.Ascending;

						// ColType "Column_Sum" or "Column_PlainSum" adds a group-footer sum and a
						// column footer sum; Substring(7) strips "Column_". Sum shows currency
						// with two decimals, PlainSum the bare number.
						if( newcolumn.ColType.Length > 6 ) 
						{
							if( newcolumn.ColType.Substring( 7 ) == "Sum" || newcolumn.ColType.Substring(7) == "PlainSum" ) 
							{
								GridView grview = (GridView)thiscolview;

								grview.OptionsView.ShowFooter = true;
								grview.GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;

								GridGroupSummaryItem curentItem = new GridGroupSummaryItem();
								curentItem.FieldName = ((GridColumn)newcolumn.Col).FieldName;
                                curentItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                if( newcolumn.ColType.Substring( 7 ) == "Sum" )
									curentItem.DisplayFormat = "Totalt {0:c2}";
                                else
                                    curentItem.DisplayFormat = "Totalt {0}";
                                curentItem.ShowInGroupColumnFooter = grview.Columns[grview.Columns.Count - 1];
								grview.GroupSummary.Add( curentItem );

								grview.Columns[grview.Columns.Count - 1].SummaryItem.FieldName = ((GridColumn)newcolumn.Col).FieldName; 
                                if( newcolumn.ColType.Substring( 7 ) == "Sum" )
									grview.Columns[grview.Columns.Count - 1].SummaryItem.DisplayFormat = "Totalt {0:c2}";
                                else
									grview.Columns[grview.Columns.Count - 1].SummaryItem.DisplayFormat = "Totalt {0}";
								grview.Columns[grview.Columns.Count - 1].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
							}
							else if( newcolumn.ColType.Substring( 7 ) == "Group" ) 
							{
								GridView grview = (GridView)thiscolview;
								grview.Columns[grview.Columns.Count - 1].GroupInterval = ColumnGroupInterval.Default;
                                grview.Columns[grview.Columns.Count - 1].SortOrder = ColumnSortOrder.Ascending;
                            }
						}
                    }
                }
            }
            // After all fields are placed, the template card replaces the view's card, with the
            // card size as minimum, no caption and multi-column mode; every column is then made
            // visible.
            if( b_lay )
            {
                ((cJTLayoutView)this.MainView).TemplateCard = layout;
                ((cJTLayoutView)this.MainView).CardMinSize = new Size( this.i_cardwidth, this.i_cardheight );
                ((cJTLayoutView)this.MainView).OptionsView.ShowCardCaption = false;
                ((cJTLayoutView)this.MainView).OptionsView.ViewMode = LayoutViewMode.MultiColumn;

                foreach (LayoutViewColumn column in ((cJTLayoutView)thiscolview).Columns)
                    column.Visible = true;
            }                        
        }
        /// <summary>
        /// Retrieve setup for a given list.
        /// Column captions get language-specific.
        /// </summary>
        /// <param name="s_listtype"></param>
        /// <param name="s_listnavn"></param>
        /// <param name="b_uppercase"></param>
        /// <returns></returns>
        internal ArrayList GetColumnSetup (string s_listtype, string s_listnavn, bool b_uppercase)
        {
            // Convenience overload that discards the detail panel name and orientation.
            string s_detname = "";
            string s_orientation = "";
            return GetColumnSetup(s_listtype, s_listnavn, b_uppercase, ref s_detname, ref s_orientation);
        }
        /// <summary>
        /// Retrieve setup for a given list
        /// Column captions get language-specific.!
        /// </summary>
        /// <param name="s_listtype"></param>
        /// <param name="s_listnavn"></param>
        /// <param name="b_uppercase"></param>
        /// <param name="s_detname"></param>
        /// <param name="s_orientation"></param>
        /// <returns></returns>
        internal ArrayList GetColumnSetup( string s_listtype, string s_listnavn, bool b_uppercase, ref string s_detname, ref string s_orientation )
        {
            // Reads the configuration from the database and discards the folder-icon output.
            bool b_userfoldericon = true;
            return GetColumnSetup(s_listtype, s_listnavn, b_uppercase, ref s_detname, ref s_orientation, null, out b_userfoldericon);
        }
        /// <summary>
        /// Retrieve setup for a given list.
        /// Column captions get language-specific.
        /// </summary>
        /// <param name="s_listtype"></param>
        /// <param name="s_listnavn"></param>
        /// <param name="b_uppercase"></param>
        /// <param name="s_detname"></param>
        /// <param name="s_orientation"></param>
        /// <param name="dtcolumns"></param>
        /// <returns></returns>
		internal ArrayList GetColumnSetup( string s_listtype, string s_listnavn, bool b_uppercase, ref string s_detname, ref string s_orientation, DataTable dtcolumns , out bool b_userfoldericon)
		{
            ArrayList columns = new ArrayList();
            // Stays true unless an IMAGE column is built.
            b_userfoldericon = true;
            try
			{
				string s_dberr = "OK";
                string s_dspsql = "";
                DataTable dt;
                if (dtcolumns == null)
                {
                    DataSet ds = new DataSet();
                    // The ISYE prefix is cut off and the rest is read with the EBA code plan.
                    if (s_listnavn.StartsWith("ISYE")) //denne er lagd for å unngå hardkodingen av utstyrsattr...
                        s_dberr = cISYEReadConfig.GetListsISYE(activeconn, ref ds, s_listnavn.Substring(4), "EBA");
                    else
                    {
                        string s_tables2get = "select listnavn, indeks, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tabellnavn, feltnavn, felttype, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, dspsql, listsql, defaultvalue, obligatorisk, validatetype, validatesql, lovtype, lovsql, maxlength, ikonnavn, calculate, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, radindeks, sorteringsindeks, sorteringsretning, vis, modul, column_filter_mode from listledetekster";
                        string s_whereexp = " listtype = '" + SqlText(s_listtype) + "' and listnavn = '" + SqlText(s_listnavn) + "'";
                        string s_order = "order by indeks";
                        s_dberr = activeconn.GetConfigDataSet(ds, "listledetekster", s_tables2get, s_whereexp, s_order);
                        if (s_dberr != "OK")
                            throw new DatabaseException(s_dberr);
                    }
                    dt = ds.Tables[0];
                }
                else
                    dt = dtcolumns;

                string s_match = "";
				string s_feltnavn;
				string s_caption;
				string s_fieldtype;
				string s_calculate;
				string s_defaultvalue;
				string s_validatetype;
				string s_validatesql;
				string s_lovtype;
				string s_lovsql;
				string s_obligatorisk;
				string s_tooltip;
				string s_format;
                string s_ikonnavn;
                string s_sorteringsretning = string.Empty;
                string s_filtermode = string.Empty;
				int i_rowind = 0;
				int i_width = 0;
                int i_maxlength = 0;
                int i_xpos = -1;
                int i_ypos = -1;
                int u_width = -1;
                int i_colind = -1;
                int i_radind = -1;

                // An empty configuration returns an empty list and leaves s_tablename to the
                // fallback below.
                if (dt.Rows.Count > 0)
				{
                    // The icon column goes first, so it is entry 0 of the list; it is unbound and
                    // tagged with a cControl.
                    if (s_listtype == "FOLDER" && s_activeview == "Details")
                    {
                        //denne er lagt til for at det alltid skal bli ved den kolonnefeltbredden som skal være der..
                        DevExpress.XtraGrid.Columns.GridColumn iconcol = new DevExpress.XtraGrid.Columns.GridColumn();
                        iconcol.FieldName = "foldericon";
                        iconcol.Caption = " ";
                        iconcol.Width = 50;
                        iconcol.VisibleIndex = 0;
                        DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit iconimage = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
                        iconcol.ColumnEdit = iconimage;
                        iconcol.Tag = new cControl("foldericon", "pictureedit");
                        iconcol.UnboundType = DevExpress.Data.UnboundColumnType.Object;
                        NewColums newcol;
                        newcol.ColType = "Column";
                        newcol.Col = iconcol;
                        columns.Add(newcol);
                    }

                    foreach (DataRowView drv in dt.DefaultView)
                    {
                        bool b_dbonly = false;
                        string s_vis = drv["vis"].ToString();
                        string s_modul = drv["modul"].ToString();
                        bool show = true;
                        // Visibility codes: a row whose module fails CheckModule becomes N; L
                        // shows in every view but a layout view; P shows, with a blank caption in
                        // layout views; C shows only in layout or card views; only J builds a
                        // column.
                        if (s_modul.Length > 0)
                        {
                            if (!cStartData.CheckModule(s_modul))
                                s_vis = "N";
                        }
                        if (s_vis == "L")
                        {
                            if (!layouted)
                                s_vis = "J";
                        }
                        if (s_vis == "P")
                        {
                            s_vis = "J";
                            if (this.layouted)
                                show = false;
                        }
                        if (s_vis == "C")
                        {
                            if (layouted || carded)
                                s_vis = "J";
                        }
                        s_feltnavn = drv["feltnavn"].ToString();
                        string s_tabellnavn = drv["tabellnavn"].ToString();

                        // t135 rows: for grid variants ending in U or D, EXECUTEJOB and the two
                        // ART_USED lists, antall_est and timer_est become read-only; elsewhere,
                        // except PERS_U, antall and timer are hidden.
                        if (s_tabellnavn.ToLower().StartsWith("t135"))
                        {
                            if (s_gridvariant != null && (s_gridvariant.EndsWith("U") || s_gridvariant.EndsWith("D") ||  s_gridvariant == "EXECUTEJOB" || s_listnavn == "ART_USED_STORE" || s_listnavn == "ART_USED_RESDEL"))
                            {
                                if (s_feltnavn.ToLower() == "antall_est" || s_feltnavn.ToLower() == "timer_est")
                                    b_dbonly = true;
                            }
                            else if (s_listnavn != "PERS_U")
                            {
                                if (s_feltnavn.ToLower() == "antall" || s_feltnavn.ToLower() == "timer")
                                    s_vis = "N";
                            }
                        }

                        if (s_vis == "J")
                        {
                            GridColumn newcolumn = null;
                            HorzAlignment h_align = HorzAlignment.Near;
                            s_sorteringsretning = drv["sorteringsretning"].ToString();
                            s_filtermode = drv["column_filter_mode"].ToString();
                            DataRow cnt = (DataRow)drv.Row;
                            // indeks gives the visible position; indeks 0 also marks the row that
                            // names the table and the card size.
                            int s_columnind = cFunctions.ObjectIdToInt(cnt["indeks"]);
                            if (show)
                                s_caption = cnt["overskrift_" + cStartData.LangSuffix].ToString();
                            else
                                s_caption = "";
                            // Language fields take the current suffix: navn_lang becomes navn_no
                            // when the suffix is no.
                            if (s_feltnavn.EndsWith("_lang"))
                                s_feltnavn = s_feltnavn.Replace("_lang", "_" + cStartData.LangSuffix);

                            s_fieldtype = cnt["felttype"].ToString();
                            // A trailing _RO is stripped and turned into b_dbonly, so DATE_RO
                            // builds a DATE editor made read-only; branches below that name _RO
                            // types see the stripped name and rely on b_dbonly.
                            if (s_fieldtype.EndsWith("_RO"))
                            {
                                s_fieldtype = s_fieldtype.Replace("_RO", "");
                                b_dbonly = true;
                            }
                            s_dspsql = cnt["dspsql"].ToString();
                            s_defaultvalue = cnt["defaultvalue"].ToString();
                            s_validatetype = cnt["validatetype"].ToString();
                            s_validatesql = cnt["validatesql"].ToString();
                            s_lovtype = cnt["lovtype"].ToString();
                            s_lovsql = cnt["lovsql"].ToString();
                            s_tooltip = cnt["tooltip_" + cStartData.LangSuffix].ToString();
                            s_ikonnavn = cnt["ikonnavn"].ToString();
                            s_calculate = cnt["calculate"].ToString();
                            s_obligatorisk = cnt["obligatorisk"].ToString();
                            // Width defaults to 50 when bredde is empty; a non-numeric value in
                            // any of these number fields throws and ends the setup through the
                            // catch.
                            if (cnt["bredde"].ToString().Length > 0)
                                i_width = Convert.ToInt32(cnt["bredde"].ToString());
                            else
                                i_width = 50;
                            // With AUT_MOTTAK on, bestref_k on order lines is read-only text.
                            if (s_tabellnavn == "t10bestillings_linje" && s_feltnavn == "bestref_k" && cStartData.GetJTParameter("AUT_MOTTAK") == "true")
                            {
                                s_fieldtype = "TEKST_RO";
                                b_dbonly = true;
                            }
                            if (cnt["xpos"].ToString().Length > 0)
                                i_xpos = Convert.ToInt32(cnt["xpos"].ToString());
                            if (cnt["ypos"].ToString().Length > 0)
                                i_ypos = Convert.ToInt32(cnt["ypos"].ToString());
                            if (cnt["bredde"].ToString().Length > 0)
                                u_width = Convert.ToInt32(cnt["bredde"].ToString());
                            // hoyde is kept as the field height for layout views and as the memo
                            // row height.
                            if (cnt["hoyde"].ToString().Length > 0)
                                i_colind = Convert.ToInt32(cnt["hoyde"].ToString());
                            if (cnt["xpos_l"].ToString().Length > 0)
                                Convert.ToInt32(cnt["xpos_l"].ToString());
                            if (cnt["ypos_l"].ToString().Length > 0)
                                Convert.ToInt32(cnt["ypos_l"].ToString());
                            if (cnt["bredde_l"].ToString().Length > 0)
                                Convert.ToInt32(cnt["bredde_l"].ToString());
                            if (cnt["hoyde_l"].ToString().Length > 0)
                                Convert.ToInt32(cnt["hoyde_l"].ToString());
                            // sorteringsindeks and radindeks mean -1 when empty.
                            if (cnt["sorteringsindeks"].ToString().Length > 0)
                                i_rowind = Convert.ToInt32(cnt["sorteringsindeks"].ToString());
                            else
                                i_rowind = -1;
                            if (cnt["radindeks"].ToString().Length > 0)
                                i_radind = Convert.ToInt32(cnt["radindeks"].ToString());
                            else
                                i_radind = -1;

                            i_maxlength = 0;
                            if (cnt["maxlength"] != null && cnt["maxlength"].ToString().Length > 0)
                                i_maxlength = Convert.ToInt32(cnt["maxlength"].ToString());

                            // The indeks 0 row names the table for s_tablename and ColTableName
                            // and sets the card size from its width and height.
                            if (cnt["indeks"].ToString() == "0")
                            {
                                s_match = cnt["tabellnavn"].ToString();
                                s_coltablename = cnt["tabellnavn"].ToString();
                                i_cardwidth = u_width;
                                i_cardheight = i_colind;
                            }

                            #region "Setup navn, feltnavn, bredde i kolonnene"

                            bool spesialcol = false;
                            // SPESIAL_ is cut off (SPESIAL_DESIMAL2 builds DESIMAL2); such
                            // columns, EMPTYSPACE and CARDLAYOUT rows are kept out of the returned
                            // list as normal columns.
                            if (s_fieldtype.IndexOf("SPESIAL_") > -1)
                            {
                                spesialcol = true;
                                s_fieldtype = s_fieldtype.Substring(8);
                            }
                            if (s_fieldtype.IndexOf("EMPTYSPACE") > -1) //mellomrom i cardview..
                                spesialcol = true;

                            // CARDLAYOUT rows also set the card size.
                            if (s_fieldtype.IndexOf("CARDLAYOUT") > -1) //kortview-mal eller mellomrom
                            {
                                spesialcol = true;
                                i_cardheight = i_colind;
                                i_cardwidth = u_width;
                            }

                            // Detail panel rows only report their name and orientation; they make
                            // no column.
                            if (s_fieldtype == "DETPANEL")
                            {
                                s_detname = s_feltnavn;
                                s_orientation = "HOR";
                            }
                            else if (s_fieldtype == "DETPANEL_VERT")
                            {
                                s_detname = s_feltnavn;
                                s_orientation = "VERT";
                            }
                            else if (s_fieldtype == "BAND" || s_fieldtype == "BANDCHILD")
                            {
                                // Band rows become a GridBand named BAND_<field>, with its caption
                                // and width.
                                GridBand newband = new GridBand();
                                newband.Name = "BAND_" + s_feltnavn;
                                if (s_caption.Length > 0)
                                    newband.Caption = s_caption;
                                else
                                    newband.Caption = "";
                                newband.Width = i_width;

                                NewColums newbandcol;
                                if (s_fieldtype == "BANDCHILD")
                                    newbandcol.ColType = "BandChild";
                                else
                                    newbandcol.ColType = "Band";
                                newbandcol.Col = newband;
                                columns.Add(newbandcol);
                            }
                            else
                            {
                                // The column class follows the view: banded columns go on row
                                // radindeks or 1; layout columns get a field with fixed size when
                                // width and height are positive, and a location when both
                                // positions are set.
                                if (banded)
                                {
                                    newcolumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
                                    if (i_radind > -1)
                                        ((BandedGridColumn)newcolumn).RowIndex = i_radind;
                                    else
                                        ((BandedGridColumn)newcolumn).RowIndex = 1;
                                }
                                else if (layouted)
                                {
                                    newcolumn = new LayoutViewColumn();

                                    LayoutViewField newfield = new LayoutViewField();
                                    newfield.Name = "lw" + s_feltnavn;
                                    ((LayoutViewColumn)newcolumn).LayoutViewField = newfield;
                                    // Memo fields put the caption above the field, others to its
                                    // left.
                                    if (s_fieldtype.StartsWith("MEMOEDIT"))
                                        newfield.TextLocation = Locations.Top;
                                    else
                                        newfield.TextLocation = Locations.Left;
                                    if (u_width > 0 && i_colind > 0)
                                    {
                                        newfield.SizeConstraintsType = SizeConstraintsType.Custom;
                                        newfield.MaxSize = new Size(u_width, i_colind);
                                        newfield.MinSize = new Size(u_width, i_colind);
                                        newfield.Size = new Size(u_width, i_colind);
                                    }
                                    if (i_ypos >= 0 && i_xpos >= 0)
                                        newfield.Location = new Point(i_xpos, i_ypos);
                                }
                                else
                                {
                                    newcolumn = new GridColumn();
                                }

                                newcolumn.Name = s_feltnavn;                                    
                                // The mirr_ prefix is removed from the bound field name: mirr_kode
                                // binds to kode, or KODE in upper-case mode; Name keeps the
                                // configured name.
                                if (b_uppercase)
                                    newcolumn.FieldName = s_feltnavn.ToUpper().Replace("MIRR_", "");
                                else
                                    newcolumn.FieldName = s_feltnavn.Replace("mirr_", "");
                                if (s_caption.Length > 0)
                                    newcolumn.Caption = s_caption;
                
                                if (s_tooltip != null && s_tooltip.Length > 0)                                    
                                    newcolumn.ToolTip = s_tooltip;

                                // A sort index sets the sort order, descending only for DESC.
                                if (i_rowind > -1)
                                {
                                    newcolumn.SortIndex = i_rowind;
                                    if (s_sorteringsretning.ToUpper() == "DESC")
                                        newcolumn.SortOrder = ColumnSortOrder.Descending;
                                    else
                                        newcolumn.SortOrder = ColumnSortOrder.Ascending;
                                }

                                newcolumn.Width = i_width;
                                newcolumn.VisibleIndex = s_columnind;

                                // The cControl tag carries table, field, type, LOV, validation and
                                // display SQL for editors, LOV() and SortList.
                                cControl thiscontrol = new cControl(s_tabellnavn, s_feltnavn, false, s_fieldtype, s_lovtype, s_lovsql, s_validatetype, s_validatesql, s_obligatorisk, null, s_dspsql, null);
                                thiscontrol.SortIndex = i_rowind;
                                thiscontrol.Sorting = s_sorteringsretning;
                                thiscontrol.FieldCaption = s_caption;
                                thiscontrol.FieldCalculate = s_calculate;
                                newcolumn.Tag = thiscontrol;

                                //kolonneinfo for de kolonnene som er vanlig tekst..
                                if (!spesialcol)
                                {
                                    // Normal columns enter the list now; the editors and display
                                    // settings set below still apply since the entry refers to the
                                    // same column object.
                                    NewColums col;
                                    if (s_calculate.Length > 0)
                                        col.ColType = "Column_" + s_calculate;
                                    else
                                        col.ColType = "Column";
                                    col.Col = newcolumn;
                                    columns.Add(col);
                                }
                                else
                                    if (this.ht_spesial_rep_items == null)
                                        this.ht_spesial_rep_items = new Hashtable();
                                #region "Setup redigerbare felter"
                                //Redigerbare felter
                                if (s_fieldtype == "COMBOBOX" || s_fieldtype == "COMBOBOX_UPDATEROW")
                                {
                                    cJTRepositoryItemLookUpEditor editcombooledit = new cJTRepositoryItemLookUpEditor(activeconn, s_listnavn, s_caption, i_width, thiscontrol);
                                    // A lookup whose choices vary per row gets no editor here; its
                                    // type becomes VARCOMBOBOX and b_varcolexists is set.
                                    if (editcombooledit.Dynamic)
                                    {
                                        s_fieldtype = "VARCOMBOBOX";
                                        thiscontrol.FieldType = s_fieldtype;
                                        this.b_varcolexists = true;
                                    }
                                    else
                                    {
                                        editcombooledit.Enter += new EventHandler(reLookUp_Enter);
                                        editcombooledit.Name = "repository" + s_feltnavn;
                                        if (editcombooledit.Dynamic)
                                        {
                                            if (this.al_dynamiccombos == null)
                                                this.al_dynamiccombos = new ArrayList();
                                            al_dynamiccombos.Add(editcombooledit);
                                            this.b_dynamiccomboexists = true;
                                            if (this.s_gridobjectid != null && this.s_gridobjectid != "0")
                                            {
                                                editcombooledit.LookUpObjectid = this.s_gridobjectid;
                                                editcombooledit.PopulateCombo(thiscontrol.ControlLOV);
                                            }
                                        }
                                        editcombooledit.NullText = string.Empty;
                                        newcolumn.ColumnEdit = editcombooledit;
                                        // Delete or Backspace clears the value through
                                        // ColumnEdit_KeyDown.
                                        newcolumn.ColumnEdit.KeyDown += new KeyEventHandler(ColumnEdit_KeyDown);
                                        // COMBOBOX_UPDATEROW also runs UpdateRowChanged on every
                                        // change.
                                        if (s_fieldtype == "COMBOBOX_UPDATEROW")
                                            newcolumn.ColumnEdit.EditValueChanged += new EventHandler(UpdateRowChanged);
                                    }                                        
                                }
                                else if (s_fieldtype == "CHECKEDCOMBOBOX")
                                {
                                    // Dynamic editors of this kind are collected in
                                    // al_dynamiccombos.
                                    cJTRepositoryItemCheckedComboBoxEdit reedit = new cJTRepositoryItemCheckedComboBoxEdit(activeconn, s_listnavn, s_caption, i_width, thiscontrol);
                                    reedit.Enter += new EventHandler(reLookUp_Enter);
                                    reedit.Name = "repository" + s_feltnavn;
                                    if (reedit.Dynamic)
                                    {
                                        if (this.al_dynamiccombos == null)
                                            this.al_dynamiccombos = new ArrayList();
                                        al_dynamiccombos.Add(reedit);
                                        this.b_dynamiccomboexists = true;
                                    }
                                    reedit.NullText = string.Empty;
                                    newcolumn.ColumnEdit = reedit;
                                }
                                else if (s_fieldtype == "MRUEDIT")
                                {
                                    // The MRU editor is built from the column's LOV SQL.
                                    cJTRepositoryItemMRUEdit reedit = new cJTRepositoryItemMRUEdit(activeconn, thiscontrol.ControlLOV);
                                    reedit.Enter += new EventHandler(reLookUp_Enter);
                                    reedit.Name = "repository" + s_feltnavn;
                                    reedit.NullText = string.Empty;
                                    newcolumn.ColumnEdit = reedit;
                                }
                                else if (s_fieldtype == "IMAGECOMBOBOX")
                                {
                                    cJTRepositoryItemImageComboBox reedit = new cJTRepositoryItemImageComboBox(activeconn, s_listnavn, s_caption, i_width, thiscontrol);
                                    reedit.Enter += new EventHandler(reLookUp_Enter);
                                    reedit.Name = "repository" + s_feltnavn;
                                    if (reedit.Dynamic)
                                    {
                                        if (this.al_dynamiccombos == null)
                                            this.al_dynamiccombos = new ArrayList();
                                        al_dynamiccombos.Add(reedit);
                                        this.b_dynamiccomboexists = true;
                                    }
                                    reedit.NullText = string.Empty;
                                    newcolumn.ColumnEdit = reedit;
                                }
                                else if (s_fieldtype == "COMBOBOX2COL")
                                {
                                    cJTRepositoryItemLookUpEditor editcombooledit = new cJTRepositoryItemLookUpEditor(activeconn, s_listnavn, s_caption, i_width, thiscontrol, true);
                                    if (editcombooledit.Dynamic)
                                    {
                                        s_fieldtype = "VARCOMBOBOX";
                                        thiscontrol.FieldType = s_fieldtype;
                                        this.b_varcolexists = true;
                                    }
                                    else
                                    {
                                        editcombooledit.Enter += new EventHandler(reLookUp_Enter);
                                        editcombooledit.Name = "repository" + s_feltnavn;
                                        if (editcombooledit.Dynamic)
                                        {
                                            if (this.al_dynamiccombos == null)
                                                this.al_dynamiccombos = new ArrayList();
                                            al_dynamiccombos.Add(editcombooledit);
                                            this.b_dynamiccomboexists = true;
                                        }
                                        editcombooledit.NullText = string.Empty;
                                        newcolumn.ColumnEdit = editcombooledit;
                                        newcolumn.ColumnEdit.KeyDown += new KeyEventHandler(ColumnEdit_KeyDown);
                                    }
                                }
                                else if (s_fieldtype.StartsWith("COMBOBOXSPECIAL"))
                                {
                                    // Popup-container combos return their choice through
                                    // jtpopupreturn and report changes through jtcombochanged.
                                    cJTRepositoryItemPopupContainerEdit reedit = new cJTRepositoryItemPopupContainerEdit(this.activeconn, thiscontrol, null);
                                    reedit.jtpopupreturn += new EventHandler(reLookUp_jtpopupreturn);
                                    reedit.jtcombochanged += new EventHandler(reLookUp_jtcombochanged);
                                    reedit.Enter += new EventHandler(reLookUp_Enter);
                                    reedit.Name = "repository" + s_feltnavn;
                                    if (reedit.Dynamic)
                                    {
                                        if (this.al_dynamiccombos == null)
                                            this.al_dynamiccombos = new ArrayList();
                                        al_dynamiccombos.Add(reedit);
                                        this.b_dynamiccomboexists = true;
                                    }
                                    reedit.NullText = string.Empty;
                                    newcolumn.ColumnEdit = reedit;
                                }
                                else if (s_fieldtype.StartsWith("GRIDLOOKUPEDIT"))
                                {
                                    cJTRepositoryItemGridLookUpEditor reedit = new cJTRepositoryItemGridLookUpEditor(this.activeconn, thiscontrol, null);
                                    reedit.Name = "repository" + s_feltnavn;
                                    if (reedit.Dynamic)
                                    {
                                        if (this.al_dynamiccombos == null)
                                            this.al_dynamiccombos = new ArrayList();
                                        al_dynamiccombos.Add(reedit);
                                        this.b_dynamiccomboexists = true;
                                    }
                                    reedit.NullText = string.Empty;
                                    newcolumn.ColumnEdit = reedit;
                                }
                                else if (s_fieldtype == "BUTTONEDIT")
                                {
                                    // The configured caption moves onto the button and the column
                                    // header is blanked; the button is 20 pixels narrower than the
                                    // column, so width 120 gives 100.
                                    cJTRepositoryItemButtonEdit newbutton = new cJTRepositoryItemButtonEdit(s_ikonnavn, thiscontrol);
                                    newbutton.Enter += new EventHandler(reButtonEdit_Enter);
                                    if (s_caption.Length > 0)
                                    {
                                        newbutton.Buttons[0].Caption = s_caption;
                                        newcolumn.Caption = " ";
                                    }
                                    newbutton.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(reButtonEdit_ButtonClick);
                                    newcolumn.ColumnEdit = newbutton;
                                    if (newbutton.Buttons.Count > 0)
                                        newbutton.Buttons[0].Width = i_width - 20;
                                    ((ColumnView)this.MainView).ShowButtonMode = ShowButtonModeEnum.ShowAlways;
                                }
                                else if (s_fieldtype == "HYPERLINK" || s_fieldtype.StartsWith("DSP_HYPERLINK"))
                                {
                                    // Hyperlinks are read-only and act through
                                    // reHyperEdit_OpenLink; only DSP_HYPERLINK_CAPT keeps its
                                    // header caption.
                                    cJTRepositoryHyperLinkEdit newhyperlink = new cJTRepositoryHyperLinkEdit(activeconn, thiscontrol);
                                    newhyperlink.ReadOnly = true;
                                    thiscontrol.FieldCaption = s_caption;
                                    if (s_fieldtype == "DSP_HYPERLINK_CAPT")
                                        newcolumn.Caption = s_caption;
                                    else
                                        newcolumn.Caption = " ";
                                    newhyperlink.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(reHyperEdit_OpenLink);
                                    newhyperlink.EditValueChanged += new EventHandler(reHyperEdit_EditValueChanged);
                                    newcolumn.ColumnEdit = newhyperlink;
                                }
                                else if (s_fieldtype == "TEKST_FORMATTED" || s_fieldtype == "TEKST_FORMATTED_RO" || s_fieldtype == "TEKST_FORMATTED_EDIT")
                                {
                                    // Formatted text opens through a button edit, left aligned,
                                    // read-only for the RO type or b_dbonly.
                                    cJTRepositoryItemButtonEdit newbutton = new cJTRepositoryItemButtonEdit(this.activeconn, thiscontrol);
                                    newbutton.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(reButtonEdit_ButtonClick);
                                    newbutton.Enter += new EventHandler(reButtonEdit_Enter);
                                    if (s_fieldtype == "TEKST_FORMATTED_RO" || b_dbonly)
                                        newbutton.ReadOnly = true;
                                    newcolumn.ColumnEdit = newbutton;
                                    newcolumn.ColumnEdit.Appearance.Options.UseTextOptions = true;
                                    newcolumn.ColumnEdit.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                                    newcolumn.AppearanceCell.Options.UseTextOptions = true;
                                    newcolumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
                                    ((ColumnView)this.MainView).ShowButtonMode = ShowButtonModeEnum.ShowAlways;
                                }
                                else if (s_fieldtype.StartsWith("CHECKBOX"))
                                {
                                    // The field type in Tag tells
                                    // reCheckBox_QueryValueByCheckState which values to store.
                                    DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkedit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
                                    checkedit.Tag = s_fieldtype;                                        
                                    checkedit.QueryCheckStateByValue += new QueryCheckStateByValueEventHandler(reCheckBox_QueryCheckStateByValue);
                                    checkedit.QueryValueByCheckState += new QueryValueByCheckStateEventHandler(reCheckBox_QueryValueByCheckState);
                                    checkedit.CheckedChanged += new EventHandler(reCheckBox_CheckedChanged);
                                    newcolumn.ColumnEdit = checkedit;
                                }
                                else if ( s_fieldtype.StartsWith("STYLE") )
                                {
                                    // STYLE cells are read-only, cannot take focus and are edited
                                    // on double-click through itm_DoubleClick.
                                    this.b_customdrawcell = true;
                                    DevExpress.XtraEditors.Repository.RepositoryItem styleitem = new DevExpress.XtraEditors.Repository.RepositoryItem();
                                    styleitem.ReadOnly = true;
                                    styleitem.AllowFocused = false;
                                    styleitem.DoubleClick += new EventHandler(itm_DoubleClick);
                                    newcolumn.ColumnEdit = styleitem;
                                }
                                else if (s_fieldtype == "SKJULT")
                                {
                                    //Skjult, men ikke helt..
                                    if (s_feltnavn.ToUpper() == "SORTERING")
                                    {
                                        newcolumn.SortOrder = ColumnSortOrder.Ascending;
                                    }
                                }
                                else if (s_fieldtype == "TEKSTUP")
                                {
                                    // TEKSTUP forces upper case and applies the max length.
                                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit edit6 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                                    edit6.AutoHeight = false;
                                    edit6.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
                                    if (i_maxlength > 0)
                                        edit6.MaxLength = i_maxlength;
                                    newcolumn.ColumnEdit = edit6;
                                }
                                else if (s_fieldtype == "TEKSTEDIT")
                                {
                                    //Redigerbart tekstfelt::
                                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit edit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                                    newcolumn.ColumnEdit = edit4;
                                }
                                else if (s_fieldtype.StartsWith("MEMOEDIT"))
                                {
                                    //Memofelt::
                                    DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit edit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
                                    edit1.DoubleClick += new EventHandler(RepositoryItemMemoEdit_DoubleClick);
                                    newcolumn.ColumnEdit = edit1;
                                    // Memo editors are also registered in the control's
                                    // RepositoryItems.
                                    this.RepositoryItems.Add(edit1);
                                    // Layout views show five lines; grid views two, with row
                                    // height from hoyde or 35, except for MEMOEDIT1.
                                    if (layouted)
                                        edit1.LinesCount = 5;
                                    else if (grided && this.MainView != null && s_fieldtype != "MEMOEDIT1")
                                    {
                                        edit1.LinesCount = 2;
                                        ((GridView)this.MainView).RowHeight = ( (i_colind > 0) ? i_colind : 35 );
                                    }
                                    if (i_maxlength > 0)
                                        edit1.MaxLength = i_maxlength;
                                    newcolumn.ColumnEdit = edit1;
                                }                                    
                                else if (s_fieldtype == "MEMOEXEDIT")
                                {
                                    DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit edit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
                                    newcolumn.ColumnEdit = edit1;
                                }
                                else if (s_fieldtype == "RTFEDIT")
                                {
                                    DevExpress.XtraEditors.Repository.RepositoryItemRichTextEdit richedit = new DevExpress.XtraEditors.Repository.RepositoryItemRichTextEdit();
                                    richedit.DoubleClick += new EventHandler(reRtfEdit_DoubleClick);
                                    // Rich text cells are 60 pixels high, and the grid's row
                                    // height is set to match.
                                    richedit.MaxHeight = 60;
                                    richedit.CustomHeight = 60;
                                    ((GridView)this.MainView).RowHeight = 60;
                                    newcolumn.ColumnEdit = richedit;
                                }
                                else if (s_fieldtype == "RTFBYTE")
                                {
                                    cJTRepositoryItemRichTextEdit richedit = new cJTRepositoryItemRichTextEdit();
                                    richedit.DoubleClick += new EventHandler(reRtfEdit_DoubleClick);
                                    // RTFBYTE stores edited text as bytes through
                                    // reRtfEdit_ParseEditValueToByteArray.
                                    richedit.ParseEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(reRtfEdit_ParseEditValueToByteArray);
                                    richedit.MaxHeight = 60;
                                    richedit.CustomHeight = 60;
                                    ((GridView)this.MainView).RowHeight = 60;
                                    newcolumn.ColumnEdit = richedit;
                                }
                                else if ( s_fieldtype == "TIME" || s_fieldtype == "TIME_RO" ) 
                                {
                                    // Time cells edit date and time and show the general G format.
                                    DevExpress.XtraEditors.Repository.RepositoryItemDateEdit edit2 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
                                    edit2.VistaDisplayMode = DefaultBoolean.True;
                                    edit2.VistaEditTime = DefaultBoolean.True;
                                    newcolumn.ColumnEdit = edit2;
                                    newcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                    newcolumn.DisplayFormat.FormatString = "G";
                                    if (s_fieldtype == "TIME_RO" || b_dbonly)
                                        edit2.ReadOnly = true;
                                }
                                else if (s_fieldtype == "DATE")
                                {
                                    // DATE shows and edits the short date format d.
                                    DevExpress.XtraEditors.Repository.RepositoryItemDateEdit edit3 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
                                    edit3.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                    edit3.EditFormat.FormatString = "d";
                                    newcolumn.ColumnEdit = edit3;
                                    newcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                    newcolumn.DisplayFormat.FormatString = "d";
                                }
                                else if (s_fieldtype.IndexOf("DSP_IMAGE") > -1)
                                {
                                    DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit newedit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
                                    newedit.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip;
                                    newedit.DoubleClick += new EventHandler(img_edit_DoubleClick);
                                    if (layouted)
                                        ((LayoutViewColumn)newcolumn).LayoutViewField.TextVisible = false;
                                    newedit.NullText = " ";
                                    newcolumn.ColumnEdit = newedit;
                                }
                                else if (s_fieldtype.IndexOf("IMAGE") > -1)
                                {
                                    // Other image types hide their header unless IMAGE_CAPTION,
                                    // and clear b_userfoldericon.
                                    DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit newedit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
                                    newedit.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip;
                                    // Double-click goes to jtimagedoubleclick, or to
                                    // DoubleClickEvent without a listener.
                                    newedit.DoubleClick += new EventHandler(img2_edit_DoubleClick);
                                    if (layouted)
                                        ((LayoutViewColumn)newcolumn).LayoutViewField.TextVisible = false;
                                    newedit.NullText = " ";
                                    newcolumn.ColumnEdit = newedit;
                                    if (s_fieldtype != "IMAGE_CAPTION")
                                        newcolumn.Caption = " ";
                                    b_userfoldericon = false;
                                }
                                else if ( s_fieldtype.IndexOf("SPESIAL") > -1)                                    
                                {
                                    this.b_varcolexists = true;
                                    newcolumn.AppearanceCell.Options.UseTextOptions = true;
                                    newcolumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
                                }
                                else if (s_fieldtype == "VARCOMBOBOX")
                                {
                                    this.b_varcolexists = true;
                                }
                                else if (s_fieldtype.StartsWith("DESIMAL") || s_fieldtype == "SPESIAL_DESIMAL")
                                {
                                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit edit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                                    edit3.Appearance.Options.UseTextOptions = true;
                                    edit3.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                    s_format = "n";
                                    h_align = HorzAlignment.Far;
                                    edit3.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                                    if (s_fieldtype.Length > 7)
                                    {
                                        string decimalstring = "";
                                        int removeindex = s_fieldtype.IndexOf("_");
                                        if (removeindex > 7)
                                            decimalstring = s_fieldtype.Substring(7, removeindex - 7);
                                        else if (removeindex == -1)
                                            decimalstring = s_fieldtype.Substring(7);

                                        edit3.Mask.UseMaskAsDisplayFormat = true;

                                        s_format = "n" + decimalstring;

                                    }
                                    edit3.Mask.EditMask = s_format;
                                    newcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    newcolumn.DisplayFormat.FormatString = s_format;
                                    newcolumn.ColumnEdit = edit3;
                                }
                                else if (s_fieldtype.IndexOf("CURRENCY") > -1)
                                {
                                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit edit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                                    edit3.Appearance.Options.UseTextOptions = true;
                                    edit3.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                    s_format = "n2";
                                    h_align = HorzAlignment.Far;
                                    edit3.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                                    edit3.Mask.EditMask = s_format;
                                    edit3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    edit3.DisplayFormat.FormatString = "n2";
                                    newcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    newcolumn.DisplayFormat.FormatString = "n2";
                                    newcolumn.ColumnEdit = edit3;
                                }
                                // DYNAMICCOMBOBOX or VARCOLEDIT as display SQL mark the list as
                                // having per-row editors.
                                if( s_dspsql == "DYNAMICCOMBOBOX" || s_dspsql == "VARCOLEDIT" )
                                    this.b_varcolexists = true;

                                // Editors present at this point raise jteditvaluechangingcolumn
                                // and jteditvaluechangedcolumn; editors assigned further down
                                // replace them without these hooks.
                                if (newcolumn.ColumnEdit != null)
                                    newcolumn.ColumnEdit.EditValueChanging += new ChangingEventHandler(ColumnEdit_EditValueChanging);
                                if (newcolumn.ColumnEdit != null)
                                    newcolumn.ColumnEdit.EditValueChanged += new EventHandler(ColumnEdit_EditValueChanged);

                                // Max length goes to plain text editors only (exact type); a
                                // column with no editor gets a new text editor for it.
                                if (i_maxlength > 0)
								{
                                    if (newcolumn.ColumnEdit != null)
									{
                                        if (newcolumn.ColumnEdit.GetType() == typeof(DevExpress.XtraEditors.Repository.RepositoryItemTextEdit))
                                            ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)newcolumn.ColumnEdit).MaxLength = i_maxlength;
									}
									else 
									{
										DevExpress.XtraEditors.Repository.RepositoryItemTextEdit edit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
										edit2.MaxLength = i_maxlength;
										newcolumn.ColumnEdit = edit2;
									}
								}
                                // Read-only columns also get the read-only background.
                                if ( s_fieldtype.IndexOf( "_RO" ) > -1 || b_dbonly ) 
								{
									newcolumn.OptionsColumn.ReadOnly = true;
                                    newcolumn.AppearanceCell.BackColor = cJTWinLayout.ReadOnly_BackColor;
                                    newcolumn.AppearanceCell.Options.UseBackColor = true;
								}

                                // Types containing _CUR replace any earlier editor with a numeric
                                // one showing two decimals.
                                if( s_fieldtype.IndexOf( "_CUR" ) > -1 ) 
								{
									DevExpress.XtraEditors.Repository.RepositoryItemTextEdit edit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                                    edit2.Appearance.Options.UseTextOptions = true;
                                    edit2.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                    h_align = HorzAlignment.Far;
                                    s_format = "n2";
                                    edit2.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                                    edit2.Mask.EditMask = s_format;
                                    edit2.Mask.UseMaskAsDisplayFormat = true;
                                    newcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    newcolumn.DisplayFormat.FormatString = "n2";
                                    newcolumn.ColumnEdit = edit2;
                                }
                                // CODEANDTEXT adds a read-only unbound dsp_<field> column right
                                // after the code column, captioned with the DESC message and the
                                // code's caption.
                                if( s_fieldtype == "CODEANDTEXT" ) 
								{
                                    DevExpress.XtraGrid.Columns.GridColumn newcolumnd1 = new DevExpress.XtraGrid.Columns.GridColumn();
                                    newcolumnd1.UnboundType = DevExpress.Data.UnboundColumnType.String;
									newcolumnd1.OptionsColumn.ReadOnly = true;
									newcolumnd1.FieldName = "dsp_" + s_feltnavn;
                                    newcolumnd1.Name = "DisplayColumn";
                                    newcolumnd1.Width = i_width;
                                    newcolumnd1.VisibleIndex = s_columnind + 1;
                                    newcolumnd1.Caption = cJTApplicationText.GetUserMessage("DESC") + "-" + s_caption;
									newcolumnd1.Tag = thiscontrol;
                                    newcolumnd1.AppearanceCell.BackColor = cJTWinLayout.ReadOnly_BackColor;
                                    newcolumnd1.AppearanceCell.Options.UseBackColor = true;
                                    NewColums newcol2;
                                    newcol2.ColType = "Column";
                                    newcol2.Col = newcolumnd1;
                                    columns.Add(newcol2);
                                }
                                // DSP_DECIMAL<n> gives n decimals from the text after the
                                // 11-character prefix: DSP_DECIMAL4 gives n4; no digits give n0.
                                if( s_fieldtype.StartsWith( "DSP_DECIMAL" ) )
                                {
                                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit edit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                                    edit2.Appearance.Options.UseTextOptions = true;
                                    edit2.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                    s_format = "n";
                                    h_align = HorzAlignment.Far;
                                    int decimals = 0;
                                    if( s_fieldtype.Length > 11 )
                                        Int32.TryParse( s_fieldtype.Substring( 11 ), out decimals );
                                    s_format = s_format + decimals.ToString();
                                    edit2.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                                    edit2.Mask.EditMask = s_format;
                                    edit2.Mask.UseMaskAsDisplayFormat = true;
                                    newcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    newcolumn.DisplayFormat.FormatString = s_format;
                                    newcolumn.ColumnEdit = edit2;
                                }
                                // Display types are unbound: DSP_NUMBER, DSP_CUR and DSP_DECIMAL
                                // as decimal, DSP_DATE as a dd.MM.yyyy date, all others as text;
                                // all are read-only except DSP_EDIT.
                                if( s_fieldtype.IndexOf( "DSP" ) > -1 || s_fieldtype == "KODE_TEKST") 
								{
                                    //Display only columns
                                    if( s_fieldtype == "DSP_NUMBER" || s_fieldtype == "DSP_CUR" || s_fieldtype.StartsWith( "DSP_DECIMAL" ) )
                                        newcolumn.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                                    else if( s_fieldtype == "DSP_DATE" )
                                    {
                                        newcolumn.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
                                        newcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                        newcolumn.DisplayFormat.FormatString = "dd.MM.yyyy";
                                    }
                                    else if( s_fieldtype == "DSP_DATESORT" )
                                        newcolumn.UnboundType = DevExpress.Data.UnboundColumnType.String;
                                    else
                                        newcolumn.UnboundType = DevExpress.Data.UnboundColumnType.String;
                                    if( s_fieldtype != "DSP_EDIT" )
										newcolumn.OptionsColumn.ReadOnly = true;
								}
								// Mandatory fields get the mandatory background.
								if( s_obligatorisk == "J" )
									newcolumn.AppearanceCell.BackColor = cJTWinLayout.Mandatory_BackColor;
								//filter this column with distinct values.
                                if (s_filtermode == "CHECKEDLIST")
                                    newcolumn.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;                                    
                                #endregion
                                // Layout fields keep radindeks in their Tag as text and hide their
                                // label when the caption is blank.
                                if (layouted)
                                {
                                    LayoutViewField lvf = ((LayoutViewColumn)newcolumn).LayoutViewField;
                                    if (i_radind > -1)
                                        ((BaseLayoutItem)lvf).Tag = i_radind.ToString();
                                    newcolumn.AppearanceCell.Options.UseTextOptions = true;
                                    newcolumn.AppearanceCell.TextOptions.HAlignment = h_align;
                                    if (newcolumn.Caption == null || newcolumn.Caption.Length == 0 || newcolumn.Caption == " ")
                                        ((BaseLayoutItem)lvf).TextVisible = false;
                                }
                                // Priority columns get three colour rules that match equal values,
                                // one per priority 1 to 3, with values from
                                // GetFormatConditionValue.
                                if (s_feltnavn.ToLower() == "prioritet" || s_feltnavn.ToLower() == "dsp_prioritet")
                                {
                                    DevExpress.XtraGrid.StyleFormatCondition cond = new DevExpress.XtraGrid.StyleFormatCondition();
                                    this.MainView.FormatConditions.Add(cond);
                                    cond.Column = newcolumn;
                                    cond.Value1 = GetFormatConditionValue(s_feltnavn, 1, s_listnavn);
                                    cond.Appearance.BackColor = Color.FromArgb(255, 50, 35);
                                    cond.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;

                                    DevExpress.XtraGrid.StyleFormatCondition cond2 = new DevExpress.XtraGrid.StyleFormatCondition();
                                    this.MainView.FormatConditions.Add(cond2);
                                    cond2.Column = newcolumn;
                                    cond2.Value1 = GetFormatConditionValue(s_feltnavn, 2, s_listnavn);
                                    cond2.Appearance.BackColor = Color.Orange;
                                    cond2.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;

                                    DevExpress.XtraGrid.StyleFormatCondition cond3 = new DevExpress.XtraGrid.StyleFormatCondition();
                                    this.MainView.FormatConditions.Add(cond3);
                                    cond3.Column = newcolumn;
                                    cond3.Value1 = GetFormatConditionValue(s_feltnavn, 3, s_listnavn);
                                    cond3.Appearance.BackColor = Color.FromArgb(252, 234, 16);
                                    cond3.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
                                }
                                if (spesialcol)
                                {
                                    // EMPTYSPACE entries become an empty layout item with the
                                    // field's location, size and name; the column itself is not
                                    // returned.
                                    if (s_fieldtype.IndexOf("EMPTYSPACE") > -1)
                                    {
                                        DevExpress.XtraLayout.EmptySpaceItem emptyspaceitem = new DevExpress.XtraLayout.EmptySpaceItem();

                                        emptyspaceitem.Location = ((LayoutViewColumn)newcolumn).LayoutViewField.Location;
                                        emptyspaceitem.Size = ((LayoutViewColumn)newcolumn).LayoutViewField.Size;
                                        emptyspaceitem.Name = ((LayoutViewColumn)newcolumn).LayoutViewField.Name;
                                        
                                        NewColums newcol2;
                                        newcol2.ColType = "EmptySpace";
                                        newcol2.Col = emptyspaceitem;
                                        columns.Add(newcol2);
                                    }
                                    else if (s_fieldtype.IndexOf("CARDLAYOUT") == -1)
                                    {
                                        this.b_varcolexists = true;
                                        if (newcolumn.ColumnEdit != null)
                                        {
                                            if (newcolumn.ColumnEdit.Tag == null)
                                                newcolumn.ColumnEdit.Tag = thiscontrol;
                                            if (!this.ht_spesial_rep_items.ContainsKey(s_feltnavn.ToUpper()))
                                                this.ht_spesial_rep_items.Add(s_feltnavn.ToUpper(), newcolumn.ColumnEdit);
                                        }
                                    }
                                }
							}
						}
					}
                }

				// Without a preset table name, the one from the indeks 0 row is used.
				if( s_tablename == null || s_tablename.Length == 0 )
					s_tablename = s_match;
                #endregion
            }
			catch( Exception err )
			{
				FDVUserMessage.cUserMessage.ExceptionHandling( err );
			}
			return columns;
		}
        #region "RepositoryItem Events"
        /// <summary>
        /// For prioritet the value is the number itself, 1 giving "1". For dsp_prioritet it is the
        /// language text in jtprioritet for that kode and kategori J for JOBPLAN, else F; the table
        /// is read once and cached. First throws when no row matches, which ends GetColumnSetup
        /// through its catch.
        /// </summary>
        private string GetFormatConditionValue(string columnName, int conditionNumber, string listName)
        {
            string returnValue = null;
            if (columnName.ToLower() == "prioritet")
            {
                returnValue = conditionNumber.ToString();
            }
            else if (columnName.ToLower() == "dsp_prioritet")
            {
                if (this.formatConditionValueTable == null)
                    this.formatConditionValueTable = new DataTable();
                if (this.formatConditionValueTable.Rows.Count < 1)
                    this.activeconn.GetDataTable(this.formatConditionValueTable, "select * from jtprioritet");
                string category = "F";
                if (listName == "JOBPLAN")
                    category = "J";
                returnValue = (from row in this.formatConditionValueTable.AsEnumerable()
                               where row.Field<string>("kode") == conditionNumber.ToString() && row.Field<string>("kategori") == category
                               select row.Field<string>("ledetekst_" + cStartData.LangSuffix)).First();
           }
            return returnValue;
        }

        /// <summary>
        /// Forwards to jtcheckboxchanged with the editor as sender.
        /// </summary>
        private void reCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (jtcheckboxchanged != null)
                jtcheckboxchanged(sender, e);
        }
        /// <summary>
        /// Runs on each change of a COMBOBOX_UPDATEROW editor.
        /// </summary>
        void UpdateRowChanged(object sender, EventArgs e)
        {
            ((ColumnView)this.MainView).CloseEditor();
            // CloseEditor posts the value first; the sender still holds it.
            string strupdatedvalue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue?.ToString();
            cControl cont = (cControl)((ColumnView)this.MainView).FocusedColumn.Tag;
            // Only the mwotask_code column of a BindingSource over a DataSet with a ccrate table
            // reacts: the task's two plan codes are copied when exactly one mwotask row matches.
            if (cont.FieldName.ToLower() == "mwotask_code" && this.DataSource != null && this.DataSource.GetType() == typeof(BindingSource) && ((DataSet)((BindingSource)this.DataSource).DataSource).Tables.Contains("ccrate"))
            {
                DataRow dr = ((ColumnView)this.MainView).GetDataRow(((ColumnView)this.MainView).FocusedRowHandle);
                if (dr != null)
                {
                    DataTable dt = HelpClasses.GetDataTable("select * from mwotask where mwotask_code = '" + (strupdatedvalue ?? "").Replace("'", "''") + "'");
                    if (dt.Rows.Count == 1)
                    {
                        dr["mwoprocplan_code"] = dt.Rows[0]["mwoprocplan_code"];
                        dr["mwoweekplan_code"] = dt.Rows[0]["mwoweekplan_code"];
                        // EndEdit commits the two column writes to the row.
                        dr.EndEdit();
                    }
                }
            }

        }
        /// <summary>
        /// Shared dispatcher for key and menu commands.
        /// </summary>
        protected void PerformKeyEvents(string s_event)
        {
            // CopyField copies the same field from the row above into the focused cell; nothing
            // happens on the first row or for tilst_objectid_tekst.
            if (( s_event == "CopyField" )) //F3
            {
                string fieldname = ((ColumnView)this.MainView).FocusedColumn.FieldName;
                int rowid = ((ColumnView)this.MainView).FocusedRowHandle;
                if (rowid > 0)
                {
                    DataRow fromrow = ((ColumnView)this.MainView).GetDataRow(rowid - 1);
                    if (fieldname != "tilst_objectid_tekst")
                        ((ColumnView)this.MainView).SetFocusedValue(fromrow[fieldname]);
                }
            }
            else if (( s_event == "CopyRow" )) //F4
            {
                // CopyRow fills the focused row from the row above: columns allowed by
                // ListColumnEditUpdate are copied as they are; columns allowed by
                // ListColumnInsertCopy get 2 appended, e.g. ABC becomes ABC2, unless a row with
                // ABC2 already exists.
                int rowid = ((ColumnView)this.MainView).FocusedRowHandle;
                if (rowid > 0)
                {
                    DataRow fromrow = ((ColumnView)this.MainView).GetDataRow(rowid - 1);
                    DataRow torow = ((ColumnView)this.MainView).GetDataRow(rowid);
                    foreach (DataColumn c in fromrow.Table.Columns)
                    {
                        if (cFunctions.ListColumnEditUpdate(fromrow.Table.TableName.ToLower(), c.ColumnName.ToLower(), false))
                        {
                            torow[c.ColumnName] = fromrow[c.ColumnName];
                        }
                        else if (cFunctions.ListColumnInsertCopy(fromrow.Table.TableName.ToLower(), c.ColumnName.ToLower(), false))
                        {
                            if (fromrow.Table.Select(c.ColumnName + "='" + fromrow[c.ColumnName].ToString().Replace("'", "''") + "2'").Length == 0)
                                torow[c.ColumnName] = fromrow[c.ColumnName].ToString() + "2";
                        }
                            
                    }
                }
            }
            else if (( s_event == "InsertRow" )) 
            {                
                    // Inserts after the selected row and moves focus down to it.
                    this.AddNewRow();
                    ((ColumnView)this.MainView).MoveNext();
            }
            else if (( s_event == "Save" ))                 
                this.Save();                         
            else if (( s_event == "PasteRows" ))
                this.PasteRows();
            else if (( s_event == "ShowLov" ))                                
                this.LOV();            
        }
        #endregion
        #region "Standard events"
        #region "Form events"
        /// <summary>
        /// In EDIT mode or grid views: F3 and F4 copy (only when editable), F6 inserts, F10 saves,
        /// Ctrl+V goes to jtfiledropped when someone listens and otherwise pastes rows, F9 opens
        /// the LOV unless the application is read-only. Other views handle only F9 and Ctrl+V with
        /// a listener.
        /// </summary>
        private void cJTGridControl_ProcessGridKey(object sender, KeyEventArgs e)
        {                        
            if( this.s_listmode == "EDIT" || this.grided ) 
            {                
                if( e.KeyCode == Keys.F3 && this.MainView.Editable ) 
                {
                    PerformKeyEvents( "CopyField" );
                    e.Handled = true;
                }
                else if( e.KeyCode == Keys.F4 && this.MainView.Editable ) 
                {
                    PerformKeyEvents( "CopyRow" );
                    e.Handled = true;
                }
                else if( e.KeyCode == Keys.F6 )
                {
                    PerformKeyEvents( "InsertRow" );
                    e.Handled = true;
                }
                else if( e.KeyCode == Keys.F10 ) 
                {
                    PerformKeyEvents( "Save" );
                    e.Handled = true;
                }
                else if( (e.Control && e.KeyCode == Keys.V) )
                {
                    // A jtfiledropped listener takes over Ctrl+V; the key is consumed either way.
                    if (this.jtfiledropped != null)
                    {
                        this.jtfiledropped(this, new EventArgs());
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                    else
                        PerformKeyEvents("PasteRows");
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyCode == Keys.F9 && !cStartData.JTReadOnly)
                    PerformKeyEvents("ShowLov");                                
            }
			else
			{
                 if (e.KeyCode == Keys.F9 && !cStartData.JTReadOnly)
                    PerformKeyEvents("ShowLov");
                    
				 if( (e.Control && e.KeyCode == Keys.V) && this.jtfiledropped != null )
				 {
					this.jtfiledropped(this, new EventArgs());
					e.Handled = true;
					e.SuppressKeyPress = true;
				 }
			}
        }
        /// <summary>
        /// The menu is rebuilt on every opening, so it follows the current selection.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowPopUpMenu();
        }
        private void ShowPopUpMenu()
        {                        
            // Outside EDIT mode the node menu is built from the first selected row, or the focused
            // row when nothing is selected.
            if (this.s_listmode != "EDIT")
            {
                cNodeType thisNode = null;
                if (this.SelectedRowsCount > 0)
                    thisNode = this.FirstSelectedRowNode;
                else if (this.FocusedRowDSIndex > -1)
                    thisNode = this.FocusedRowNode;

                if (this.s_parentformtype != null && this.s_parentformtype.Length > 0)
                {
                    // In a hosting form the PROBLD grid types get no node menu.
                    if (this.s_gridtype == "PROBLDZONE" || this.s_gridtype == "PROBLDFLOOR" || this.s_gridtype == "PROBLDFLAT" || this.s_gridtype == "PROBLDROM" || this.s_gridtype == "PROBLD")
                        thisNode = null;
                }

                if (thisNode != null)
                {
                    // Relation grids, and VIEW grids in a detail panel, clear the menu instead.
                    if (this.s_gridtype != null && (this.s_gridtype.StartsWith("EQUREL") || this.s_gridtype.StartsWith("JOBREL") || (this.indetpanel && this.s_gridtype.StartsWith("VIEW"))))
                    {
                        this.mnu_popup_list.Items.Clear();
                    }
                    else
                    {
                        // The node records which list type it came from: the grid type, or else
                        // the shown list type.
                        thisNode.FromListType = (this.s_gridtype != null && this.s_gridtype.Length > 0 ? this.s_gridtype : this.s_showedlisttype);

                        mnu_popup_list.UpdatePUMenu(this.activeconn, thisNode, this.b_readonly, this.s_gridtype);
                        // Grouped grid views also get the group-footer entry.
                        if (thisNode != null && thisNode.NodeType != "USERQUERY" && this.MainView != null && this.grided && ((DevExpress.XtraGrid.Views.Grid.GridView)this.MainView).GroupCount > 0)
                            mnu_popup_list.AddGroupFooterStart();
                    }
                }
                else
                    mnu_popup_list.Items.Clear();
                //Add remaining static popup menus                
            }

                // Edit entries need an editable, non-read-only view and either EDIT mode or a grid
                // view not named cJTListGrid or DOC...; EQUIP_D, JOB_D and TILT_AO never get them.
                if (((ColumnView)this.MainView).OptionsBehavior.Editable && this.b_readonly == false){
                    if (this.s_listmode == "EDIT" || (this.Name != "cJTListGrid" && !this.Name.StartsWith("DOC") && this.grided))
                    {
                        if (this.Name != "EQUIP_D" && this.Name != "JOB_D" && this.Name != "TILT_AO"){
                            mnu_popup_list.ShowEditMenu(this.activeconn, this.s_listmode);
                        }
                    }
                }
                // Print entries always follow; window entries only outside detail grids and detail
                // panels.
                mnu_popup_list.AddPrintMenu(this.activeconn, this.s_listmode);                    
			if( this.GetType() != typeof(cJTDetailGridControl) && !indetpanel )
                mnu_popup_list.AddWindowMenu(this.activeconn, this.s_listmode);

            if (this.s_parentformtype != null && this.s_parentformtype.StartsWith("Home"))
                mnu_popup_list.AddHomeMenu(this.activeconn, this.s_listmode, this.s_parentformtype);
        }
        /// <summary>
        /// Shift variants are tested before their plain Ctrl ones, which would otherwise catch
        /// them: Ctrl+Shift+E and Ctrl+Shift+P also print every view with details expanded; Ctrl+H
        /// pastes rows in grid views.
        /// </summary>
        private void cJTGridControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.H && e.Control)
            {
                if (!this.carded && !this.layouted)
                    PasteRows();
            }
            else if (e.KeyCode == Keys.E && e.Control && e.Shift)
            {
                if (!this.carded && !this.layouted)
                {
                    // Every view in ViewCollection is cast to GridView, so this runs only outside
                    // card and layout views.
                    for (int i = 0; i < ((cJTGridControl)this).ViewCollection.Count; i++)
                    {
                        GridView view = (GridView)((cJTGridControl)this).ViewCollection[i];
                        view.OptionsPrint.AutoWidth = false;
                        view.OptionsPrint.ExpandAllDetails = true;
                        view.OptionsPrint.PrintDetails = true;
                    }
                }
                PrintGridToExcel();
            }
            else if (e.KeyCode == Keys.E && e.Control)
            {
                if (!this.carded && !this.layouted)
                    ((GridView)this.MainView).OptionsPrint.AutoWidth = false;
                PrintGridToExcel();
            }
            else if (e.KeyCode == Keys.P && e.Control && e.Shift)
            {
                if (!this.carded && !this.layouted)
                {
                    for (int i = 0; i < ((cJTGridControl)this).ViewCollection.Count; i++)
                    {
                        GridView view = (GridView)((cJTGridControl)this).ViewCollection[i];
                        view.OptionsPrint.AutoWidth = false;
                        view.OptionsPrint.PrintDetails = true;
                        view.OptionsPrint.ExpandAllDetails = true;
                    }
                }
                ((cJTGridControl)this).ShowPrintPreview();
            }
            else if (e.KeyCode == Keys.P && e.Control)
            {
                if (!this.carded && !this.layouted)
                    ((GridView)this.MainView).OptionsPrint.AutoWidth = false;
                ((cJTGridControl)this).ShowPrintPreview();
            }
        }
        #endregion
        #region "Special"
        /// <summary>
        /// Opens the style editor on the focused row's data; on OK the edited style is written back
        /// into that DataRow.
        /// </summary>
        private void itm_DoubleClick(object sender, EventArgs e)
        {
            if (this.MainView != null && this.grided)
            {
                DataRow styleDR = ((GridView)this.MainView).GetFocusedDataRow();
                if (styleDR != null)
                {
                    GaldeVik.ISYStyleEditor markeditor = new ISYStyleEditor();
                    markeditor.LoadStyle(new FSMarkStyle(styleDR));
                    if (markeditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        markeditor.EditStyle.UpdateDataRow(ref styleDR);
                }
            }
        }
        #endregion
        #region "Editors"
        /// <summary>
        /// Converts edited strings to bytes with Encoding.Default, the system code page; other
        /// values pass through unchanged.
        /// </summary>
        private void reRtfEdit_ParseEditValueToByteArray(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
        {
            if (e.Value.GetType() == typeof(String))
            {
                e.Value = System.Text.Encoding.Default.GetBytes((string)e.Value);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Byte values are decoded through cDBParagraph before editing; on OK the editor's text
        /// replaces the cell value.
        /// </summary>
        private void reRtfEdit_DoubleClick(object sender, EventArgs e)
        {            
            DevExpress.XtraEditors.BaseEdit edit = (DevExpress.XtraEditors.BaseEdit)sender;
            string richtext;
            if (edit.EditValue != null && edit.EditValue.GetType() == typeof(byte[]))
                richtext = cDBParagraph.GetTextFromBytes((byte[])edit.EditValue);
            else
                richtext = (edit.EditValue != null ? edit.EditValue.ToString() : null);
            cJTRTFEditor rtfeditor = new cJTRTFEditor(richtext);
            rtfeditor.RemoveDoubleClickHandlerFromEditor();
            if (rtfeditor.ShowDialog() == DialogResult.OK)
            {
                edit.EditValue = rtfeditor.RTFEditText;
            }
            rtfeditor.Dispose();
            rtfeditor = null;
        }

        /// <summary>
        /// Popup-container changes are forwarded as jteditvaluechangingcolumn with plain EventArgs.
        /// </summary>
        private void reLookUp_jtcombochanged(object sender, EventArgs e)
        {
            if (jteditvaluechangingcolumn != null)
                jteditvaluechangingcolumn(sender, e);
        }

        private void img2_edit_DoubleClick(object sender, EventArgs e)
        {
            if (jtimagedoubleclick != null)
                jtimagedoubleclick(sender, e);
            else
                DoubleClickEvent();
        }

        /// <summary>
        /// Delete or Backspace in a lookup clears the whole value to null instead of editing its
        /// text.
        /// </summary>
        private void ColumnEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = null;
            }
        }

        /// <summary>
        /// Opens a larger memo editor with the caption from this control's own Tag, and the memo's
        /// read-only and max length settings; the value is written back on OK.
        /// </summary>
        private void RepositoryItemMemoEdit_DoubleClick(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.MemoEdit memo = (DevExpress.XtraEditors.MemoEdit)sender;
            object orgtext = memo.EditValue;
            string captiontext = "";
            if (this.Tag != null)
                captiontext = ((cControl)this.Tag).FieldCaption;
            cJTMemoEditEditor memoeditor = new cJTMemoEditEditor(orgtext, captiontext, memo.Properties.ReadOnly, memo.Properties.MaxLength);
            if (memoeditor.ShowDialog() == DialogResult.OK)
            {
                if (memoeditor.NewValue != orgtext)
                {
                    memo.EditValue = memoeditor.NewValue;
                }
            }
            memoeditor.Dispose();
        }
        #endregion
        #region "Controlspesific"                
        /// <summary>
        /// Forwarded from the editors hooked in GetColumnSetup.
        /// </summary>
        void ColumnEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (jteditvaluechangedcolumn != null)
                jteditvaluechangedcolumn(sender, e);
        }

        private void reHyperEdit_EditValueChanged(object sender, EventArgs e)
        {
        }
        private void reMemoexEdit_FormatEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
        {
            if (e.Value != DBNull.Value)
            {
                byte[] bytev = (byte[])e.Value;
                string converted = new System.Text.ASCIIEncoding().GetString(bytev);
                e.Handled = true;
                e.Value = converted;
            }
        }

        /// <summary>
        /// If nothing is selected the focused row is selected first, so the actions that read
        /// FirstSelectedRowNode find a row; Handled is set to whether an action matched.
        /// </summary>
        private void reHyperEdit_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (((ColumnView)this.MainView).FocusedColumn.Tag != null)
			{
                if( this.FirstSelectedRowNode == null )
					((ColumnView)this.MainView).SelectRow( ((ColumnView)this.MainView).FocusedRowHandle );
                e.Handled = PerformColumnAction((cControl)((ColumnView)this.MainView).FocusedColumn.Tag);
			}
		}

        private void img_edit_DoubleClick(object sender, EventArgs e)
        {
            DoubleClickEvent();
        }

        /// <summary>
        /// Opens the first selected row's object through cJTEvent: documents (D) go to their
        /// revision, as ShowRev when a revision row comes back; OBJRELASJONER rows are redirected
        /// to the object in the row's second column with category EIENDOM; all others use
        /// ShowObject. Errors become messages.
        /// </summary>
        public virtual void DoubleClickEvent()
        {
            try
            {
                bool shallshowevent = true;
                cNodeType selectedNode = this.FirstSelectedRowNode;
                // Non-editable TILS_S_JS lists open the ShowTilstText dialog instead of the
                // object.
                if (!((ColumnView)this.MainView).OptionsBehavior.Editable && selectedNode != null && selectedNode.FromListType == "TILS_S_JS")
                {
                    shallshowevent = false;
                    if (((ColumnView)this.MainView).FocusedColumn.Tag != null)
                    {
                        if (this.FirstSelectedRowNode == null)
                            ((ColumnView)this.MainView).SelectRow(((ColumnView)this.MainView).FocusedRowHandle);
                        cControl ctlnew = new cControl();
                        ctlnew.ControlValidate = "ShowTilstText";
                        PerformColumnAction(ctlnew);
                    }
                }
                if (selectedNode != null && shallshowevent)
                {
                    string s_event = "ShowObject";
                    ArrayList par = new ArrayList();
                    if (selectedNode.ObjectCategory == "D")
                    {
                        if (this.MainView != null)
                        {
                            DataRow dr = ((ColumnView)this.MainView).GetDataRow(((ColumnView)this.MainView).FocusedRowHandle);
                            cNodeType newnode = cDocument.FindDocumentRevision(this.activeconn, selectedNode, dr);
                            par.Add(newnode);
                            if (newnode.RowType == "t250dok_revisjon")
                                s_event = "ShowRev";
                        }
                    }
                    else
                    {
                        if (selectedNode.RowType.ToUpper() == "OBJRELASJONER")
                        {
                            selectedNode.NodeCode = this.FirstSelectedRowNode.NodeRow.ItemArray[1].ToString();
                            selectedNode.ObjectCategory = "EIENDOM";
                        }
                        par.Add(selectedNode);
                    }
                    cJTEvent tmpact = new cJTEvent(this.activeconn, (object)this);
                    tmpact.PerformEvent(s_event, par);
                }
            }
            catch (Exception dbex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(dbex.Message);
            }
        }

        void ColumnEdit_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if (jteditvaluechangingcolumn != null)
                jteditvaluechangingcolumn(sender, e);
        }

        private void reHyperEdit_Enter(object sender, EventArgs e)
        {
            if (jtgridcolumnenter != null)
                jtgridcolumnenter(sender, e);
        }
        /// <summary>
        /// Editor Enter events surface as jtgridcolumnenter.
        /// </summary>
        private void reLookUp_Enter(object sender, EventArgs e)
        {
            if (jtgridcolumnenter != null)
                jtgridcolumnenter(sender, e);
        }
        private void reButtonEdit_Enter(object sender, EventArgs e)
        {
            if (jtgridcolumnenter != null)
                jtgridcolumnenter(sender, e);
        }
        /// <summary>
        /// Buttons tagged with a cControl run its action; unmatched actions are left to
        /// jtbuttoneditclicked.
        /// </summary>
        private void reButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Tag != null)
            {
                if (!PerformColumnAction((cControl)e.Button.Tag))
                    if (jtbuttoneditclicked != null)
                        jtbuttoneditclicked(sender, e);
            }
        }

        /// <summary>
        /// Runs the action named in ControlValidate, mostly by passing the first selected node to
        /// cJTEvent; returns false only when no branch matches. Exact names come first and later
        /// branches match substrings, so ShowTilstText_U runs the ShowTilstText branch.
        /// </summary>
        private bool PerformColumnAction(cControl act_tag)
        {
            bool success = true;
            if (act_tag.ControlValidate == "Get")
            {
                ArrayList arnode = new ArrayList();
                arnode.Add(this.FirstSelectedRowNode);
                cJTEvent tmpact = new cJTEvent();
                tmpact.PerformEvent("ShowDialog", arnode);
            }
            else if (act_tag.ControlValidate == "Get_job")
            {
                // Get_job opens the job whose objectid is in the first selected row.
                cNodeType jobnode = new cNodeType();
                int[] i_selectedrowind = ((ColumnView)this.MainView).GetSelectedRows();
                if (i_selectedrowind.Length > 0)
                {
                    string thisid = ((ColumnView)this.MainView).GetDataRow(i_selectedrowind[0])["objectid"].ToString();
                    jobnode.NodeCode = thisid;
                    jobnode.ObjectCategory = "J";
                    jobnode.NodeEvent = "Get";
                    ArrayList jobnodes = new ArrayList();
                    jobnodes.Add(jobnode);
                    cJTEvent E_Jobb = new cJTEvent();
                    E_Jobb.PerformEvent("Get", jobnodes);
                }
            }
            else if (act_tag.ControlValidate == "SendDocumentAsEMail")
            {
                cJTEvent tmpact = new cJTEvent();
                ArrayList par = new ArrayList();
                par.Add(this.FirstSelectedRowNode);
                tmpact.PerformEvent(act_tag.ControlValidate, par);
            }
            else if (act_tag.ControlValidate == "SendDocumentRevisionAsEMail")
            {
                cJTEvent tmpact = new cJTEvent();
                ArrayList par = new ArrayList();
                par.Add(this.FirstSelectedRowNode);
                tmpact.PerformEvent(act_tag.ControlValidate, par);
            }
            else if (act_tag.ControlValidate == "ShowObject")
            {
                ArrayList par = new ArrayList();
                par.Add(this.FirstSelectedRowNode);
                cJTEvent tmpact = new cJTEvent();
                tmpact.PerformEvent("ShowObject", par);
            }
            else if (act_tag.ControlValidate == "ShowRev")
            {
                ArrayList par = new ArrayList();
                par.Add(this.FirstSelectedRowNode);
                cJTEvent tmpact = new cJTEvent();
                tmpact.PerformEvent("ShowRev", par);
            }
            else if (act_tag.ControlValidate == "ShowUserQuery")
            {
                // ShowUserQuery only reaches listeners of jthyperlinkclicked.
                cJTEventArgs tmpeve = new cJTEventArgs();
                tmpeve.EventType = "ShowUserQuery";
                tmpeve.EventNode = this.FirstSelectedRowNode;
                if (jthyperlinkclicked != null)
                    jthyperlinkclicked(this, tmpeve);
            }
            else if (act_tag.ControlValidate == "RelateToAreas")
            {
                int[] i_selectedrowind = ((ColumnView)this.MainView).GetSelectedRows();
                if (i_selectedrowind.Length > 0)
                {
                    string thisid = ((ColumnView)this.MainView).GetDataRow(i_selectedrowind[0])["kode"].ToString();
                    cJTAreaPickList relArea = new cJTAreaPickList(this.activeconn, thisid);
                    if (relArea.DialogResult == DialogResult.OK)
                    {
                        ((ColumnView)this.MainView).CloseEditor();
                    }
                }
            }
            else if (act_tag.ControlValidate.IndexOf("ShowTilstText") > -1)
            {
                // Rows not yet saved (Added) only show the SAVETILST message.
                ArrayList par = new ArrayList();
                int[] i_selectedrowind = ((ColumnView)this.MainView).GetSelectedRows();
                if (i_selectedrowind.Length > 0)
                {
                    DataRow thisrow = ((ColumnView)this.MainView).GetDataRow(i_selectedrowind[0]);
                    if (thisrow.RowState == DataRowState.Added)
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVETILST"));

                    }
                    else
                    {
                        cNodeType textnode = new cNodeType();
                        // The text node depends on the table: t160tilstander uses the row's
                        // objectid (T); t246js_tilstander tables use tilst_objectid and
                        // js_objectid (TRJS); others use tilst_objectid and verdinr (TR), with
                        // TEXT_U for ShowTilstText_U.
                        if (thisrow.Table.TableName == "t160tilstander")
                        {
                            textnode.NodeCode = thisrow["objectid"].ToString();
                            textnode.ObjectCategory = "T";
                            textnode.ObjectCatType = "TEXT";
                        }
                        else if (thisrow.Table.TableName.IndexOf("t246js_tilstander") > -1)
                        {
                            textnode.ParentNodeCode = thisrow["tilst_objectid"].ToString();
                            textnode.NodeCode = thisrow["js_objectid"].ToString();
                            textnode.ObjectCategory = "TRJS";
                            textnode.ObjectCatType = "TEXT";
                        }
                        else
                        {
                            textnode.ParentNodeCode = thisrow["tilst_objectid"].ToString();
                            textnode.NodeCode = thisrow["verdinr"].ToString();
                            textnode.ObjectCategory = "TR";
                            textnode.ObjectCatType = "TEXT";
                            if (act_tag.ControlValidate == "ShowTilstText_U")
                                textnode.ObjectCatType = "TEXT_U";
                        }
                        par.Add(textnode);
                        cJTEvent tmpact = new cJTEvent();
                        tmpact.PerformEvent("ShowDialog_Texts", par);
                    }
                }
            }
            else if (act_tag.ControlValidate.IndexOf("ShowConcText") > -1)
            {
                ArrayList par = new ArrayList();
                int[] i_selectedrowind = ((ColumnView)this.MainView).GetSelectedRows();
                if (i_selectedrowind.Length > 0)
                {
                    DataRow thisrow = ((ColumnView)this.MainView).GetDataRow(i_selectedrowind[0]);
                    if (thisrow.RowState == DataRowState.Added)
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVETILST"));

                    }
                    else
                    {
                        // ShowConcText opens the texts for objectid and paramnr.
                        cNodeType textnode = new cNodeType();
                        textnode.ParentNodeCode = thisrow["objectid"].ToString();
                        textnode.NodeCode = thisrow["paramnr"].ToString();
                        textnode.ObjectCategory = "CONC";
                        textnode.ObjectCatType = "TEXT_CONC";
                        par.Add(textnode);
                        cJTEvent tmpact = new cJTEvent();
                        tmpact.PerformEvent("ShowDialog_Texts", par);
                    }
                }
            }
            else if (act_tag.ControlValidate.IndexOf("HyperLinkClick") > -1)
            {
                // Hyperlink actions pass the active editor's value and the field name to
                // jthyperlinkclicked.
                if (this.jthyperlinkclicked != null)
                    this.jthyperlinkclicked(this, new cJTEventArgs(act_tag.ControlValidate, this.FocusedView.ActiveEditor.EditValue.ToString(), act_tag.FieldName));
            }
            else
                success = false;

            return success;
        }
        /// <summary>
        /// Writes the popup's returned parameter into the open editor, closes the popup and
        /// forwards the event.
        /// </summary>
        private void reLookUp_jtpopupreturn(object sender, EventArgs e)
        {
            if (this.FocusedView.ActiveEditor != null)
            {
                this.FocusedView.ActiveEditor.EditValue = ((cJTEventArgs)e).EventParameter;
                ((DevExpress.XtraEditors.PopupBaseEdit)this.FocusedView.ActiveEditor).ClosePopup();
            }
            if (this.jtgridcombochanged != null)
                jtgridcombochanged(sender, e);
        }
        
        /// <summary>
        /// Maps check state to the stored value by the editor's field-type Tag: CHECKBOXN2 stores 1
        /// or 0, CHECKBOXN -1 or null, others J or null; indeterminate stores null. CHECKBOXN2 is
        /// tested first because it also starts with CHECKBOXN.
        /// </summary>
        protected void reCheckBox_QueryValueByCheckState(object sender, DevExpress.XtraEditors.Controls.QueryValueByCheckStateEventArgs e)
        {
            DevExpress.XtraEditors.CheckEdit check = sender as DevExpress.XtraEditors.CheckEdit;            
            System.Windows.Forms.CheckState state = e.CheckState;
            switch (state)
            {
                case System.Windows.Forms.CheckState.Indeterminate:
                    {
                        e.Value = DBNull.Value;            
                        break;
                    }
                case System.Windows.Forms.CheckState.Checked:
                    {
                        if (check.Properties != null && check.Properties.Tag != null && check.Properties.Tag.ToString().StartsWith("CHECKBOXN2"))                        
                            e.Value = 1;
                        else if (check.Properties != null && check.Properties.Tag != null && check.Properties.Tag.ToString().StartsWith("CHECKBOXN"))
                            e.Value = -1;
                        else
                            e.Value = "J";                        
                        break;
                    }
                default:
                    {
                        if (check.Properties != null && check.Properties.Tag != null && check.Properties.Tag.ToString().StartsWith("CHECKBOXN2"))
                            e.Value = 0;
                        else
                            e.Value = DBNull.Value;
                        break;
                    }                    
            }
            e.Handled = true;
        }

        /// <summary>
        /// Reads -1, 1, j or J as checked and anything else, null, 0 and N included, as unchecked,
        /// which covers every value written above.
        /// </summary>
        protected void reCheckBox_QueryCheckStateByValue(object sender, DevExpress.XtraEditors.Controls.QueryCheckStateByValueEventArgs e)
        {
            if (!b_updatecheckboxvalue)
            {
                string s_value = null;
                if (e.Value != null)
                    s_value = e.Value.ToString();
                if (s_value == "-1" || s_value == "1" || s_value == "j" || s_value == "J")
                {
                    e.CheckState = System.Windows.Forms.CheckState.Checked;
                }
                else                
                {                    
                    e.CheckState = System.Windows.Forms.CheckState.Unchecked;
                }
                e.Handled = true;
            }
        }
        #endregion
        #endregion

        #region "Sorting"
        /// <summary>
        /// Sortes the list on the given columns. The sort selected in planning is the default sort.
        /// </summary>        
        public void SortList()
        {
            if (this.MainView != null)
            {
                bool b_begingrouping = false;
                foreach (GridColumn gc in ((ColumnView)this.MainView).Columns)
                {
                    // SeldaNex's lists (cJTListGrid) tag the columns they make with JTLib's cControl.
                    cControl tag = gc.Tag as cControl ?? (JTLib.cControl)gc.Tag;
                    if (gc.SortIndex > -1 || (tag != null && tag.SortIndex > -1))
                    {
                        if (gc.SortOrder == ColumnSortOrder.Descending || (tag != null && tag.Sorting == "DESC"))
                            gc.SortOrder = ColumnSortOrder.Descending;
                        else
                            gc.SortOrder = ColumnSortOrder.Ascending;
                    }
                    if (tag != null && tag.FieldCalculate == "Group")
                    {
                        // The EndGrouping handler is attached once per call, before the first
                        // group.
                        if (!b_begingrouping)
                            ((GridView)this.MainView).EndGrouping += new EventHandler(cJTGridControl_EndGrouping);
                        b_begingrouping = true;
                        gc.Group();
                    }
                }
            }
        }

        /// <summary>
        /// Expands every group after grouping; the sender must be a cJTGridView.
        /// </summary>
        private void cJTGridControl_EndGrouping(object sender, EventArgs e)
        {
            ((cJTGridView)sender).ExpandAllGroups();
        }
        #endregion

        #region "Edit data and save"           
        #region "Clipbord-stuff"

        /// <summary>
        /// Clipboard text, or an empty string when none is there.
        /// </summary>
        private String ClipboardText
        {
            get
            {
                String text = String.Empty;

                IDataObject ClipboardData = Clipboard.GetDataObject();

                if (ClipboardData != null && ClipboardData.GetDataPresent(DataFormats.Text))
                    text = ClipboardData.GetData(DataFormats.Text) as String;

                return text;
            }
            set
            {
                Clipboard.SetDataObject(value);
            }
        }

        /// <summary>
        /// Text with a newline is trimmed and split into lines, so a tab b newline c tab d gives
        /// two lines; text without a newline is split on spaces, each word becoming a line.
        /// </summary>
        private String[] ClipboardTextLines
        {
            get
            {
                String text = ClipboardText;

                if (text.Contains(Environment.NewLine))
                    return text.Trim().Replace(Environment.NewLine, "\n").Split('\n');
                else
                    return ClipboardText.Split(' ');
            }
        }

        /// <summary>
        /// Pastes tab-separated clipboard text cell by cell through the editors, starting at the
        /// focused column; each further line inserts a new row below.
        /// </summary>
        public void PasteTable()
        {
            #region "Paste into Grid from Excel"
            GridView view = (GridView)this.MainView;
            int i_curindex = 0;
            if( this.FirstSelectedRowNode != null )
                i_curindex = this.FirstSelectedRowNode.ListIndex;
            // An empty grid gets a first row to paste into.
            if( view.RowCount == 0)
                this.AddNewRow(0);
            if (view.FocusedColumn == null)
                view.FocusedColumn = view.VisibleColumns[0];                        
            int intIndex = view.FocusedColumn.VisibleIndex;
            string[] fields;
            bool b_goback = false;

            String[] lines = this.ClipboardTextLines;
            // With several lines, every line starts at the first visible column.
            if (lines.Length > 1)
                view.FocusedColumn = view.VisibleColumns[0];
            foreach (String line in lines)
            {
                if (line != String.Empty)
                {
                    // Each line after the first inserts a row after the current one and moves
                    // focus to it.
                    if (b_goback)
                    {
                        this.AddNewRow(i_curindex + 1);
                        i_curindex++;
                        view.MoveNext();
                        view.FocusedColumn = view.VisibleColumns[0];
                    }
                    fields = line.Split('\t');
                    foreach (String f in fields)
                    {                        
                        // Values go through the editor so masks and parsing apply; cells that open
                        // no editor are skipped.
                        view.ShowEditor();                        
                        if (view.ActiveEditor != null)
                        {
                            view.ActiveEditor.Text = f.Trim();
                            view.CloseEditor();
                        }
                        // Fields past the last visible column are dropped.
                        if (view.FocusedColumn.VisibleIndex >= view.VisibleColumns.Count - 1)
                            break;
                        view.FocusedColumn = view.VisibleColumns[view.FocusedColumn.VisibleIndex + 1];                        
                    }
                    b_goback = true;
                }
            }
            #endregion
        }
        /// <summary>
        /// Paste raws into current list.
        /// </summary>
        protected void PasteRows()
        {
                    // Nodes on the internal clipboard take precedence; otherwise PasteTable uses
                    // clipboard text.
                    if (FDVSQL.cClipBoard.ClipBoardNodes != null && FDVSQL.cClipBoard.ClipBoardNodes.Count > 0)
                    {                        
                        // Insertion follows the last selected row, or the last row when nothing is
                        // selected.
                        int numrows = ((ColumnView)this.MainView).RowCount - 1;                        
                        cNodeType thisnode = null;
                        int[] i_selectedrowind = ((ColumnView)this.MainView).GetSelectedRows();
                        if (i_selectedrowind.Length > 0)
                        {
                            if ((this.s_tablename == "cNodeTypes") || (this.b_folderview))
                            {
                                thisnode = (cNodeType)((ColumnView)this.MainView).GetRow(i_selectedrowind[i_selectedrowind.Length - 1]);
                                thisnode.ListIndex = i_selectedrowind[i_selectedrowind.Length - 1];
                            }
                            else
                            {
                                thisnode = new cNodeType(activeconn, ((ColumnView)this.MainView).GetDataRow(i_selectedrowind[i_selectedrowind.Length - 1]), DataSource.ToString());
                                thisnode.ListIndex = i_selectedrowind[i_selectedrowind.Length - 1];
                            }
                        }
                        else
                            thisnode = null;

                        if (thisnode != null)                        
                            numrows = thisnode.ListIndex;                                                
                        // Requires a DataTable data source.
                        DataTable mainTable = (DataTable)this.DataSource;
                        DataTable cloneTable = mainTable.Clone();
                        // All source rows are copied into a clone before any insert, so inserting
                        // does not shift the handles used to read them.
                        for (int j = 0; j < FDVSQL.cClipBoard.ClipBoardNodes.Count; j++)
                        {
                            if (!(this.s_tablename == "cNodeTypes") && !(this.b_folderview))
                            {
                                DataRow csrow = cloneTable.NewRow();
                                // Each clipboard node's ListIndex is read as a row handle in this
                                // view.
                                DataRow myRow = ((ColumnView)this.MainView).GetDataRow(((cNodeType)FDVSQL.cClipBoard.ClipBoardNodes[j]).ListIndex);
                                for (int k = 0; k < mainTable.Columns.Count; k++)
                                {
                                    csrow[mainTable.Columns[k].ColumnName] = myRow[mainTable.Columns[k].ColumnName];
                                }                                
                                cloneTable.Rows.Add(csrow);
                            }
                        }

                        foreach (DataRow row in cloneTable.Rows)
                        {
                            DataRow r = ((DataTable)this.DataSource).NewRow();
                            for (int k = 0; k < mainTable.Columns.Count; k++)
                            {
                                r[mainTable.Columns[k].ColumnName] = row[mainTable.Columns[k].ColumnName];
                            }
                            ((DataTable)this.DataSource).Rows.InsertAt(r, numrows + 1);
                            // Copies keep their clipboard order below the anchor: two rows pasted
                            // after handle 3 go to 4 and 5.
                            numrows++;                            
                        }
                    }
                    else
                        PasteTable();
        }

        #endregion
        
		#endregion
        #region "Drag/Drop"
        /// <summary>
        /// Allows the drop only over a row whose node cClipBoard.PasteAllowed accepts for the
        /// dragged node; elsewhere the effect is None.
        /// </summary>
        private void cJTGridControl_DragOver(object sender, DragEventArgs e)
        {
            if (this.MainView != null)
            {                
                cNodeType dragnode = (cNodeType)e.Data.GetData("cNodeType");
                int rowcontrol = -1;
                // Hit info depends on the view, so layout views use LayoutViewHitInfo.
                if ( this.layouted)
                    rowcontrol = ((LayoutViewHitInfo)this.MainView.CalcHitInfo(new Point(e.X, e.Y))).RowHandle;
                else
                    rowcontrol = ((GridHitInfo)this.MainView.CalcHitInfo(new Point(e.X, e.Y))).RowHandle;

                if (rowcontrol > -1)
                {
                    cNodeType tonode = GetNode(rowcontrol);
                    if (cClipBoard.PasteAllowed(dragnode, tonode, "DragOver"))
                    {
                        e.Effect = e.AllowedEffect;
                    }
                    else
                        e.Effect = DragDropEffects.None;
                }
                else
                    e.Effect = DragDropEffects.None;
            }
        }
        #endregion
        #region "List .layout"
        /// <summary>
        /// Only an exact cJTGridView main view is saved, keyed by grid type.
        /// </summary>
        public void SaveLayout()
        {
            if (this.MainView != null && this.MainView.GetType() == typeof(cJTGridView))
            {
                ((cJTGridView)this.MainView).SaveGridViewLayoutAuto(this.s_gridtype);                
            }
        }
        public void RestoreLayout()
        {
            if (this.MainView != null && this.MainView.GetType() == typeof(cJTGridView))
            {
                // Finds the stored layout for GRIDVIEW_<grid type> for the current user or the '%'
                // entry, skipping documents used by saved queries; 0 or less means none.
                int layoutdocid = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + this.s_gridtype + "' and (brukerid = '%' or brukerid = '" + ("" + cStartData.JTUser).Replace("'", "''") + "') and not exists (select 1 from brukersporringer where xml_id = bruker_xml.document)");
                if (layoutdocid > 0)
                {
                    MemoryStream memory = new MemoryStream();
                    cDBDoc.GetTextFromDB(activeconn, ref memory, layoutdocid, "BRUKER_XML");
                    if (memory.Length > 0)
                    {
                        // The stream is rewound after loading before restoring; the saved
                        // summaries of that document are then added back.
                        memory.Position = 0;
                        ((GridView)this.MainView).RestoreLayoutFromStream(memory);
                        cJTGridView.AddSavedSummaries((GridView)this.MainView, layoutdocid);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are removed and the menu disposed (not on the finalizer's thread, where
            // Mono's menus can't be cleared) before the base dispose, so no event reaches a half
            // disposed control.
            this.DragOver -= new DragEventHandler(cJTGridControl_DragOver);
            this.KeyDown -= new KeyEventHandler(cJTGridControl_KeyDown);
            this.ProcessGridKey -= new KeyEventHandler(cJTGridControl_ProcessGridKey);
            if (disposing && this.ContextMenuStrip != null)
            {
                this.ContextMenuStrip.Opening -= new System.ComponentModel.CancelEventHandler(ContextMenuStrip_Opening);
                this.ContextMenuStrip.Items.Clear();
                this.ContextMenuStrip.Dispose();
                this.ContextMenuStrip = null;
            }
            if (disposing && this.mnu_popup_list != null)
            {
                this.mnu_popup_list.Dispose();
                this.mnu_popup_list = null;
            }            
            // Only the reference is dropped; the connection is not closed here.
            this.activeconn = null;
            base.Dispose(disposing);
        }
        #endregion
        #region "Constructor and static stuff"
        /// <summary>
        /// Wires key, drag and menu handlers, then rebuilds the shared equipment captions.
        /// </summary>
        public cJTGridControl( DatabaseHandler conn, bool b_det )
        {
            // activeconn is set first because SetEquipKColumn below reads level prompts through
            // it.
            this.activeconn = conn;
            this.AllowDrop = true;
            this.DragOver += new DragEventHandler(cJTGridControl_DragOver);
            this.KeyDown += new KeyEventHandler(cJTGridControl_KeyDown);
            this.ProcessGridKey += new KeyEventHandler(cJTGridControl_ProcessGridKey);

            mnu_popup_list = new cJTPopupMenu("listview", this);
            this.ContextMenuStrip = mnu_popup_list;
            this.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStrip_Opening);
            
            if (cJTGridControl.ht_equipcaptions != null)
            {
                // A fresh table is made before adding because Hashtable.Add throws on a key
                // already present.
                cJTGridControl.ht_equipcaptions = new Hashtable();
                // Component threshold: 2 by default and for EBA, 4 for TFM, and four below the
                // level count for EBL, so 8 levels give 4.
                int i_extminlevel = 2;
                if (cStartData.CodePlanName == "EBL")
                    i_extminlevel = cStartData.NoOfEquipLevels - 4;
                else if (cStartData.CodePlanName == "EBA")
                    i_extminlevel = 2;
                else if (cStartData.CodePlanName == "TFM")
                    i_extminlevel = 4;
                for (int i = 1; i <= 10; i++)
                {
                    string fieldcaption = "";
                    string extcaption = "";
                    bool addcol = false;
                    // Every level gets k<n>, k<n>_n and dsp_k<n> with the same captions; Visible
                    // follows whether the level is in the shown range.
                    if (this.SetEquipKColumn("k" + i.ToString(), out addcol, out fieldcaption, out extcaption, false))
                    {                        
                        if (!addcol)
                        {
                            cJTGridControl.ht_equipcaptions.Add("k" + i.ToString(), new colinfo(fieldcaption, extcaption, "U", false, (i >= i_extminlevel)));
                            cJTGridControl.ht_equipcaptions.Add("k" + i.ToString() + "_n", new colinfo(fieldcaption, extcaption, "U", false, (i >= i_extminlevel)));
                            cJTGridControl.ht_equipcaptions.Add("dsp_k" + i.ToString(), new colinfo(fieldcaption, extcaption, "U", false, (i >= i_extminlevel)));
                        }
                        else
                        {
                            cJTGridControl.ht_equipcaptions.Add("k" + i.ToString(), new colinfo(fieldcaption, extcaption, "U", true, (i >= i_extminlevel)));
                            cJTGridControl.ht_equipcaptions.Add("k" + i.ToString() + "_n", new colinfo(fieldcaption, extcaption, "U", true, (i >= i_extminlevel)));
                            cJTGridControl.ht_equipcaptions.Add("dsp_k" + i.ToString(), new colinfo(fieldcaption, extcaption, "U", true, (i >= i_extminlevel)));

                        }                        
					}

                    // The _equiplist entry uses the active database's handler and is visible only
                    // when the level has an equipment prompt.
                    string equipprompt = FDVSQL.cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "U", i.ToString());

                    cJTGridControl.ht_equipcaptions.Add("k" + i.ToString() + "_equiplist", new colinfo(equipprompt, "", "U", (equipprompt.Length > 0), false));
                }
                // Property code and name fields are listed with empty captions, so they stay
                // visible and keep their own captions; proland has type P, the rest E.
                cJTGridControl.ht_equipcaptions.Add("pro_code", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probld_code", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probldfloor_code", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probldflat_code", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probldrom_code", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probldzone_code", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("proground_code", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("proland_code", new colinfo("", "", "P", true, false));
                cJTGridControl.ht_equipcaptions.Add("pro_name", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probld_name", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probldfloor_name", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probldflat_name", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probldrom_name", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("probldzone_name", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("proground_name", new colinfo("", "", "E", true, false));
                cJTGridControl.ht_equipcaptions.Add("proland_name", new colinfo("", "", "P", true, false));
            }
        }
        /// <summary>
        /// Collects the nodes for a new relation row from a dialog chosen by s_event, then lets
        /// cRelTables add the rows to ds_obj at i_insind. Returns "OK" or the error text; missing
        /// privileges return "NoPrivilegies".
        /// </summary>
        public static string CreateNewRow(DatabaseHandler conn, ref DataSet ds_obj, string s_obj, string s_table, string s_cat, string s_var, string s_list_type, string s_event, int i_insind)
        {
            string s_dberr = "OK";
            ArrayList nodesreturned = null;
            try
            {
                if (s_event == "Doc" || s_event == "DocLink" || s_event == "DocTemplate")
                {
                    // New documents need update rights on dokument, and on utstyr too when the
                    // category is U.
                    if (cStartData.CheckUpdatePriv("dokument"))
                    {
                        if (s_cat == "U" && !cStartData.CheckUpdatePriv("utstyr"))
                            throw new Exception("NoPrivilegies");

                        cJTSaveDocObject savedocs = new cJTSaveDocObject(conn);
                        int i_savedobjectid = 0;
                        s_dberr = savedocs.SaveNewDocObject("STD", 0, ref i_savedobjectid, "DOCUMENT", s_event);
                        if (s_dberr != "OK")
                            throw new DatabaseException(s_dberr);
                        nodesreturned = savedocs.SavedDocObjects;
                        // cJTSaveDocObject stores on this handler's cDBConn, another session:
                        // committed there, cRelTables below finds the new documents.
                        ((JTDBConn.cDBConn)conn).Commit();
                    }
                    else
                        throw new Exception("NoPrivilegies");
                }
                else if (s_event == "DocFromDB")
                {
                    if (cStartData.CheckSelectPriv("dokument"))
                        nodesreturned = cWinFunctions.ShowLOV(conn, "", "JTDocS");
                    else
                        throw new Exception("NoPrivilegies");
                }
                else if (s_event == "DocFromIDA")
                {
                }
                else if (s_event == "DocFromSharePoint")
                {
                    // Links chosen in the window are saved as document links, one per chosen
                    // entry.
                    cJTSharePointWindow sp = new cJTSharePointWindow();
                    sp.ShowDialog();
                    if (sp.DialogResult == DialogResult.OK)
                    {
                        ArrayList nodes = sp.ChosenFiles;
                        if (nodes.Count > 0)
                        {
                            cJTSaveDocObject savedocs = new cJTSaveDocObject(conn);
                            for (int i = 0; i < nodes.Count; i++)
                            {
                                cJTWebBrowser.JTUrlInfo url = (cJTWebBrowser.JTUrlInfo)nodes[i];
                                int i_savedobjectid = 0;
                                savedocs.SaveOneDocumentLink("STD", 0, ref i_savedobjectid, "DOCUMENT", url.link, url.name, "");
                            }
                            nodesreturned = savedocs.SavedDocObjects;
                        }
                    }
                    sp.Dispose();
                    sp = null;
                }
                else if (s_event == "Image")
                {
                    // Images need update rights on media and use the default metatype.
                    if (cStartData.CheckUpdatePriv("media"))
                    {
                        cJTSaveDocObject savedocs = new cJTSaveDocObject(conn);
                        int i_savedobjectid = 0;
                        s_dberr = savedocs.SaveNewDocObject(cStartData.DefaultMetatype, 0, ref i_savedobjectid, "IMAGE", s_event);
                        if (s_dberr != "OK")
                            throw new DatabaseException(s_dberr);
                        nodesreturned = savedocs.SavedDocObjects;
                        ((JTDBConn.cDBConn)conn).Commit();
                    }
                    else
                        throw new Exception("NoPrivilegies");
                }
                else if (s_event == "ImageFromDB")
                {
                    if (cStartData.CheckSelectPriv("media"))
                        nodesreturned = cWinFunctions.ShowLOV(conn, "", "MDB");
                    else
                        throw new Exception("NoPrivilegies");
                }
                else if (s_event == "Job")
                    nodesreturned = cWinFunctions.ShowLOV(conn, "", "FOLDER_J");
                else if (s_event == "EquipLOV")
                    nodesreturned = cWinFunctions.ShowLOV(conn, "", "FOLDER_U", null, null, true);                
                else if (s_event == "Eie")
                    nodesreturned = cWinFunctions.ShowLOV(conn, "", "FOLDER_EIE");
                else if (s_event == "ThisUtsRel")
                {
                    QuadaNix.Dialogbilder.ChooseProObject cbEBLPro = new QuadaNix.Dialogbilder.ChooseProObject(s_obj, true);
                    if (cbEBLPro.ShowDialog() == DialogResult.OK)
                    {
                        nodesreturned = cbEBLPro.ChosenNodes;
                    }
                    cbEBLPro.Dispose();
                }
                else if (s_event == "UtsRel")
                    nodesreturned = cWinFunctions.ShowLOV(conn, "", "FOLDER_U", null, null, true);                
                else if (s_event == "UserAreas")
                    nodesreturned = cWinFunctions.ShowLOV(conn, "", "FOLDER_U_U");                
                else if (s_event == "UserAdmAreas")
                    nodesreturned = cWinFunctions.ShowLOV(conn, "", "FOLDER_ADM");                
                else if (s_event == "UserBook")                
                    nodesreturned = cWinFunctions.ShowLOV(conn, "", "FOLDER_BOK");                
                else if (s_event == "RelJob")
                {
                    cJTObjectLOV objectJOB = new cJTObjectLOV(conn, "136", "LOVSearch", "WORKORDERS");
                    objectJOB.ShowDialog();
                    if (objectJOB.DialogResult == DialogResult.OK && objectJOB.SelectedNodes != null && objectJOB.SelectedNodes.Count > 0)
                    {
                        for (int i = 0; i < objectJOB.SelectedNodes.Count; i++)
                            nodesreturned = objectJOB.SelectedNodes;
                    }
                    objectJOB.Dispose();
                    objectJOB = null;
                }
                // t168rcm_jobb tables add their own picker afterwards: RCM for JS, the JOBSPEC
                // search otherwise; a selection there replaces any nodes chosen above.
                if (s_table != null && s_table.ToLower() == "t168rcm_jobb")
                {
                    if (s_cat == "JS")
                    {
                        cJTObjectLOV objectRCM = new cJTObjectLOV(conn, "139", "LOVSearch", "RCM");
                        objectRCM.ShowDialog();
                        if (objectRCM.DialogResult == DialogResult.OK && objectRCM.SelectedNodes != null && objectRCM.SelectedNodes.Count > 0)
                        {
                            for (int i = 0; i < objectRCM.SelectedNodes.Count; i++)
                                nodesreturned = objectRCM.SelectedNodes;
                        }
                        objectRCM.Dispose();
                        objectRCM = null;
                    }
                    else
                    {
                        cJTObjectLOV objectRCM = new cJTObjectLOV(conn, "138", "LOVSearch", "JOBSPEC");
                        objectRCM.ShowDialog();
                        if (objectRCM.DialogResult == DialogResult.OK && objectRCM.SelectedNodes != null && objectRCM.SelectedNodes.Count > 0)
                        {
                            for (int i = 0; i < objectRCM.SelectedNodes.Count; i++)
                                nodesreturned = objectRCM.SelectedNodes;
                        }
                        objectRCM.Dispose();
                        objectRCM = null;                      
                    }
                }                
                // Runs for every event; nodesreturned stays null when nothing was chosen.
                cRelTables Crtab = new cRelTables(conn);
                s_dberr = Crtab.CreateNewRow( ref ds_obj, nodesreturned, s_obj, s_table, s_cat, s_var, s_list_type, i_insind );
                      
                // External objects also get their relation inserts saved.
                if( s_cat == "EXTOBJ" )
                    Crtab.Save_objekt_rel_insert( ref ds_obj, s_table, s_obj );
            }
            catch (DatabaseException dbex)
            {
                s_dberr = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_dberr = ex.Message;
            }
            return s_dberr;
        }
        #endregion
    }
}
