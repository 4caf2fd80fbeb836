/*
 * Builds and runs the property form for a PRORETTIGHET object. The constructor prepares the node
 * for a new record and creates the ProRettighet data object. For new records it prefills relation
 * rows from pro or proground queries, and it adds image and document rows when those modules are
 * enabled. It then builds the detail panel and picks out five grids by control name. The grid
 * toolbar handlers add or delete rows in the form's data set tables, and the document and image
 * handlers also create or pick objects and fill relation rows with their metadata. Save posts
 * pending edits, validates, sets ground relation fields on both relation tables, saves, then
 * clears and reloads by id; SaveFormChanges and Close ask the user before leaving.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVSQL.Objektklasser;
using FDVLib;
using FDVUserMessage;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using WelriLix;
using QuadaNix;
using KpiIntegration;
using SeldaNex;

namespace QuadaNix.Egenskapsbilder
{
	public class ProRettighetForm : cForm, IISYPropertyForm
	{
		private cJTDevExToolStrip det_tstr;
		private cJTDetailGridControl gridimg;
		private cJTDetailGridControl griddoc;
		private cJTDetailGridControl gridavgitt;
		private cJTDetailGridControl gridfaatt;
		private cJTDetailGridControl gridkunde;

		public ProRettighetForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
			: base(conn, jtnode, s_category, s_objevent)
		{
			// The toolbar carries a single Save item; clicks go to det_tstr_ItemClicked, which
			// matches the item's Tag against the "Save" id given here.
			det_tstr = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "MANUAL", "Get", jtnode);
			det_tstr.Name = "det_tstr";
			det_tstr.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
			det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
			det_tstr.Dock = DockStyle.Top;
			Controls.Add(det_tstr);

			// ny rettighet fra type eller rot
			if (jtnode.ObjectCategory == "BRUKSRETTTYPE" || jtnode.ObjectCategory == "BRUKSRETTROOT")
			{
				// Opened from a type or root node with a "New..." event, the clicked node is
				// replaced by a fresh PRORETTIGHET node whose parent fields point at the clicked
				// node, so the later ParentCategory checks see BRUKSRETTTYPE or BRUKSRETTROOT.
				// Other categories keep the incoming node unchanged.
				if (s_objevent.StartsWith("New"))
				{
					jtnode = new cNodeType
					{
						ObjectCategory = "PRORETTIGHET",
						ObjectCatType = "STD",
						ParentNodeCode = jtnode.NodeCode,
						ParentCategory = jtnode.ObjectCategory
					};
				}
			}

			// The object is built from the possibly replaced node; its DSObject is the data set
			// that the panel, the grids and Save all work on.
			dbval_object = new ProRettighet(jtnode, s_objevent);

			DataSet ds_data;
			// Prefill runs only for new records. A PRO node selects one row per linked proground;
			// the outer joins still yield one row with null ground columns when the pro has no
			// grounds. A PROGROUND parent selects that single ground row.
			if (jtnode != null && s_objevent.StartsWith("New"))
			{
				string s_sql = "";
				if (jtnode.ObjectCategory == "PRO")
				{
					s_sql = "select pro.pro_code, (select zip_township from prozip where prozip_code = pro.prozip_code) as zip_township, (select municipality from promunic where promunic_code = pro.promunic_code) as municipality, (select name from protown where protown_code = pro.protown_code) as protown, proground.proground_code, proground.komm, proground.gnr, proground.bnr, proground.snr, proground.fnr, proground.name, proground.address from pro left outer join proproground on pro.pro_code = proproground.pro_code left outer join proground on proproground.proground_code = proground.proground_code where pro.pro_code = '" + SqlText(jtnode.NodeCode) + "'";
				}
				else if (jtnode.ParentCategory == "PROGROUND")
				{
					s_sql = "select proground.proground_code, null as zip_township, (select municipality from promunic where promunic_code = proground.promunic_code) as municipality, null as protown, proground.komm, proground.gnr, proground.bnr, proground.snr, proground.fnr, proground.name, proground.address from proground where proground_code = '" + SqlText(jtnode.NodeCode) + "'";
				}
				else if (jtnode.ParentCategory == "BRUKSRETTTYPE")
				{
					// A type parent needs no query: the type code goes straight into the first
					// prorettighet row, and s_sql stays empty so the copy block below is skipped.
					dbval_object.DSObject.Tables["prorettighet"].Rows[0]["bruksrett_type"] = jtnode.ParentNodeCode;
				}

				if (s_sql.Length > 0)
				{
					// avgitt eller fått eiendom
					DataTable dt_target = dbval_object.DSObject.Tables["t282bruksrett_rel"];
					// Rows go to t282bruksrett_rel by default. Only a PROGROUND parent whose
					// NodeProperty1 is "RECEIVED" switches the target to t276bruksrett_e;
					// "SUBMITTED" or any other value keeps the default.
					if (jtnode.ParentCategory == "PROGROUND" && jtnode.NodeProperty1 != null)
					{
						switch (jtnode.NodeProperty1)
						{
							case "SUBMITTED":
								break;
							case "RECEIVED":
								dt_target = dbval_object.DSObject.Tables["t276bruksrett_e"];
								break;
						}
					}

					DataTable dt_source = HelpClasses.GetDataTable(s_sql);
					if (dt_source.Rows.Count > 0)
					{
						foreach (DataRow srcRow in dt_source.Rows)
						{
							DataRow newRow = dt_target.NewRow();
							// Only source columns that also exist by name in the target are
							// copied; for example zip_township is carried over only if the target
							// table has a zip_township column, and the rest is dropped.
							foreach (DataColumn col in dt_source.Columns)
							{
								if (newRow.Table.Columns.Contains(col.ColumnName))
								{
									newRow[col.ColumnName] = srcRow[col.ColumnName];
								}
							}
							dt_target.Rows.Add(newRow);
						}
					}
				}
			}

			// ds_data refers to the same DSObject, so the helpers add their objekt_rel_i and
			// objekt_rel_d rows to the form's own data.
			ds_data = dbval_object.DSObject;
			if (cStartData.CheckOneModule("MEDIA"))
			{
				HelpClasses.GetImages(ref ds_data, "objekt_rel_i");
			}
			if (cStartData.CheckOneModule("DOKUMENT"))
			{
				HelpClasses.GetDocIcons(ref ds_data, "objekt_rel_d");
			}

			// The panel is built for category PRORETTIGHET, type STD, with prorettighet as its
			// main table, and is then bound to the object's data set.
			pan_detpanel = new cDetPanel(ActiveDatabase.DatabaseHandler, null, dbval_object, "PRORETTIGHET", "STD", null, "prorettighet");
			pan_detpanel.Dock = DockStyle.Fill;
			Controls.Add(pan_detpanel);
			Controls.Add(det_tstr);
			pan_detpanel.UpdatePanelBinding(dbval_object.DSObject);

			if (pan_detpanel != null)
			{
				if (pan_detpanel.ListGrids.Count > 0)
				{
					// Grids are matched by upper-cased control name; any grid not found stays
					// null, and SetupGridControls skips it.
					for (int i_idx = 0; i_idx < pan_detpanel.ListGrids.Count; i_idx++)
					{
						string s_name = ((Control)pan_detpanel.ListGrids[i_idx]).Name.ToUpper();
						if (s_name == "DOC_U")
						{
							griddoc = (cJTDetailGridControl)pan_detpanel.ListGrids[i_idx];
						}
						else if (s_name == "IMAGE_U")
						{
							gridimg = (cJTDetailGridControl)pan_detpanel.ListGrids[i_idx];
						}
						else if (s_name == "RELAVGITTRETT")
						{
							gridavgitt = (cJTDetailGridControl)pan_detpanel.ListGrids[i_idx];
						}
						else if (s_name == "RELRETTEIEND")
						{
							gridfaatt = (cJTDetailGridControl)pan_detpanel.ListGrids[i_idx];
						}
						else if (s_name == "RELRETTKUNDER")
						{
							gridkunde = (cJTDetailGridControl)pan_detpanel.ListGrids[i_idx];
						}
					}
				}

				// SetupGridControls runs after the lookup above, because it renames the grids and
				// hooks their events; the names it sets would no longer match the panel names.
				SetupGridControls();
				// The form is sized to the panel's work area, both outer size and client size.
				Size = new Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);
				ClientSize = new Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);
				UpdatePanelData();
			}
		}

		/// <summary>
		/// Doubles single quotes for use inside a quoted SQL literal, so O'Neil becomes O''Neil;
		/// null becomes an empty string.
		/// </summary>
		private static string SqlText(string s_value)
		{
			return (s_value ?? "").Replace("'", "''");
		}

		/// <summary>
		/// Emits the parsed whole number or the literal null, so "42" gives 42 and "abc" gives
		/// null; a clause such as objectid = null then matches no rows.
		/// </summary>
		private static string SqlNumber(string s_value)
		{
			long l_value;
			return long.TryParse(s_value, out l_value) ? l_value.ToString() : "null";
		}

		#region Oppsett visning

		/// <summary>
		/// For each grid that was found, this wires the toolbar handler, adds any extra toolbar
		/// buttons and sets HandleToolbarEvent to false.
		/// </summary>
		private void SetupGridControls()
		{
			// avgitt eiendom
			if (gridavgitt != null)
			{
				gridavgitt.Name = "gridavgitt";
				// Focus and value changes in this grid go to the ProTransForm_* handlers, which
				// pass gridavgitt to ProGroundGrid; the other ground grid has its own set of
				// handlers.
				gridavgitt.jttoolbarclicked += new EventHandler(gridavgitt_jttoolbarclicked);
				gridavgitt.AddToolbarItem("ShowProGround", "Vis grunneiendom", "ZoomIn");
				gridavgitt.HandleToolbarEvent = false;
                ((ColumnView)gridavgitt.MainView).CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(ProTransForm_CellValueChanged);
                ((ColumnView)gridavgitt.MainView).FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(ProTransForm_FocusedColumnChanged);
                ((ColumnView)gridavgitt.MainView).FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(ProTransForm_FocusedRowChanged);
			}

			// fått eiendom
			if (gridfaatt != null)
			{
				gridfaatt.Name = "gridfaatt";
				gridfaatt.jttoolbarclicked += new EventHandler(gridfaatt_jttoolbarclicked);
				gridfaatt.AddToolbarItem("ShowProGround", "Vis grunneiendom", "ZoomIn");
				gridfaatt.HandleToolbarEvent = false;

                ((ColumnView)gridfaatt.MainView).CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(ProRettighetForm_CellValueChanged);
                ((ColumnView)gridfaatt.MainView).FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(ProRettighetForm_FocusedColumnChanged);
                ((ColumnView)gridfaatt.MainView).FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(ProRettighetForm_FocusedRowChanged);
			}

			// kunde
			if (gridkunde != null)
			{
				gridkunde.Name = "gridkunde";
				// The default double-click behaviour is removed before the representative-details
				// handler is attached, so a double-click only opens details.
				gridkunde.RemoveDoubleClickEvent();
				gridkunde.DoubleClick += new EventHandler(gridkunde_DoubleClick);
				gridkunde.jttoolbarclicked += new EventHandler(gridkunde_jttoolbarclicked);
                gridkunde.AddToolbarItem("ShowDetails", cJTApplicationText.GetUserMessage("MSearch_ShowDetails"), "ZoomIn");
                gridkunde.AddToolbarItem("NewCust", "Ny kontaktperson", "NewSmall");
				gridkunde.HandleToolbarEvent = false;
			}

			// dokument
			if (griddoc != null)
			{
				griddoc.Name = "griddoc";
				((GridView)griddoc.MainView).OptionsView.RowAutoHeight = true;
				griddoc.jttoolbarclicked += new EventHandler(griddoc_jttoolbarclicked);
				griddoc.ShowGridGroupPanel = false;
				griddoc.HandleToolbarEvent = false;
			}

			// images
			if (gridimg != null)
			{
				gridimg.Name = "gridimg";
				gridimg.jttoolbarclicked += new EventHandler(gridimg_jttoolbarclicked);
				gridimg.ShowGridGroupPanel = false;
				gridimg.HandleToolbarEvent = false;
			}
		}
        

        /// <summary>
        /// The bool tells FocusedCellChanged whether the row changed (true) or only the column
        /// (false); all three handlers here pass gridfaatt.
        /// </summary>
        private void ProRettighetForm_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // protrans FÅTT
            ProGroundGrid.FocusedCellChanged(gridfaatt, true);
        }

        private void ProRettighetForm_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
        {
            // protrans FÅTT
            ProGroundGrid.FocusedCellChanged(gridfaatt, false);
        }

        private void ProRettighetForm_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // protrans FÅTT
            ProGroundGrid.CellValueChanged(gridfaatt);
        }

        /// <summary>
        /// The same pattern as above, passing gridavgitt.
        /// </summary>
        private void ProTransForm_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            ProGroundGrid.FocusedCellChanged(gridavgitt, true);
        }

        private void ProTransForm_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
        {
            ProGroundGrid.FocusedCellChanged(gridavgitt, false);
        }

        private void ProTransForm_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            ProGroundGrid.CellValueChanged(gridavgitt);
        }

		private void SetupTextControls()
		{
		}

		#endregion

		#region IISYPropertyForm Members

		/// <summary>
		/// Returns a fixed category string that matches the one used for the panel and the new
		/// node.
		/// </summary>
		public string Category()
		{
			return "PRORETTIGHET";
		}

		/// <summary>
		/// Resolves the selected gridavgitt row to a PROGROUND node when proground_code is
		/// non-empty, otherwise to a PRO node when pro_code is non-empty. The wait form closes in
		/// finally even if the lookup throws, and the dialog is shown afterwards either way.
		/// </summary>
		private void gridprotrans_DoubleClick(object sender, EventArgs e)
		{
            DataRow selRow = gridavgitt.FirstSelectedRowNode.NodeRow;
			if (selRow != null)
			{
				XtraForm protrf = new XtraForm();
				JTWaitForm jtwaitform = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
				try
				{
					jtwaitform.Show();
					jtwaitform.Refresh();

					cNodeType jtnode = new cNodeType();
					// grunneiendom
					if (selRow["proground_code"].ToString().Length > 0)
					{
						jtnode.NodeCode = selRow["proground_code"].ToString();
						jtnode.ObjectCategory = "PROGROUND";
					}
					else if (selRow["pro_code"].ToString().Length > 0)
					{
						jtnode.NodeCode = selRow["pro_code"].ToString();
						jtnode.ObjectCategory = "PRO";
					}
				}
				catch (Exception ex)
				{
					cUserMessage.ShowMessage(ex.Message);
				}
				finally
				{
					jtwaitform.Close();
				}

				protrf.ShowDialog();
			}
		}

		private void gridkunde_DoubleClick(object sender, EventArgs e)
		{
			ShowDetailsForRepresentative(gridkunde);
		}

		/// <summary>
		/// Event types are matched with StartsWith, so any "NewRel..." type adds an empty row to
		/// t282bruksrett_rel.
		/// </summary>
		private void gridavgitt_jttoolbarclicked(object sender, EventArgs e)
		{
			cJTEventArgs jte = (cJTEventArgs)e;

			if (jte.EventType.StartsWith("NewRel"))
			{
				DataRow trRow = FormDataSet.Tables["t282bruksrett_rel"].NewRow();
				FormDataSet.Tables["t282bruksrett_rel"].Rows.Add(trRow);
			}
			else if (jte.EventType.StartsWith("ShowProGround"))
			{
				ShowProGround(gridavgitt, jte);
			}
			else if (jte.EventType.StartsWith("Delete"))
			{
				((ColumnView)gridavgitt.MainView).DeleteSelectedRows();
			}
		}

		/// <summary>
		/// Same dispatch as the other ground grid, but new rows go to t276bruksrett_e.
		/// </summary>
		private void gridfaatt_jttoolbarclicked(object sender, EventArgs e)
		{
			cJTEventArgs jte = (cJTEventArgs)e;

			if (jte.EventType.StartsWith("NewRel"))
			{
				DataRow trRow = FormDataSet.Tables["t276bruksrett_e"].NewRow();
				FormDataSet.Tables["t276bruksrett_e"].Rows.Add(trRow);
			}
			else if (jte.EventType.StartsWith("ShowProGround"))
			{
				ShowProGround(gridfaatt, jte);
			}
			else if (jte.EventType.StartsWith("Delete"))
			{
				((ColumnView)gridfaatt.MainView).DeleteSelectedRows();
			}
		}

		/// <summary>
		/// Customer rows live in t276bruksrett_k; NewCust passes the same table name to
		/// CreateNewCustomer, and ShowDetails shares the double-click path.
		/// </summary>
		private void gridkunde_jttoolbarclicked(object sender, EventArgs e)
		{
			cJTEventArgs jte = (cJTEventArgs)e;

			if (jte.EventType.StartsWith("NewRel"))
			{
				DataRow trRow = FormDataSet.Tables["t276bruksrett_k"].NewRow();
				FormDataSet.Tables["t276bruksrett_k"].Rows.Add(trRow);
			}
			else if (jte.EventType.StartsWith("NewCust"))
			{
				CreateNewCustomer(gridkunde, "t276bruksrett_k");
			}
			else if (jte.EventType.StartsWith("ShowDetails"))
			{
				ShowDetailsForRepresentative(gridkunde);
			}
			else if (jte.EventType.StartsWith("Delete"))
			{
				((ColumnView)gridkunde.MainView).DeleteSelectedRows();
			}
		}

		/// <summary>
		/// Three "NewRel_Doc..." types create new document objects, and NewRel_DocFromDB picks
		/// existing ones from a list. Privilege or save failures throw out of the handler. Delete
		/// is matched by equality here, not StartsWith.
		/// </summary>
		private void griddoc_jttoolbarclicked(object sender, EventArgs e)
		{
			cJTEventArgs jte = (cJTEventArgs)e;

			if (jte.EventType.StartsWith("NewRel"))
			{
				ArrayList alDocObjects = null;

				if (jte.EventType == "NewRel_Doc" || jte.EventType == "NewRel_DocLink" || jte.EventType == "NewRel_DocTemplate")
				{

					 if (cStartData.CheckUpdatePriv("dokument"))
					 {
						 int i_num = 0;
						 string s_res;

						 cJTSaveDocObject jtsdo = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
						 // Substring(7) drops the seven-character "NewRel_" prefix, so
						 // "NewRel_DocLink" passes "DocLink" as the document kind.
						 s_res = jtsdo.SaveNewDocObject("STD", 0, ref i_num, "DOCUMENT", jte.EventType.Substring(7));
						 if (s_res != "OK")
						 {
							 throw new DatabaseException(s_res);
						 }
						 else
						 {
							 alDocObjects = jtsdo.SavedDocObjects;
						 }
					 }
					 else
					 {
						 throw new Exception("NoPrivilegies");
					 }
				}
				else if (jte.EventType == "NewRel_DocFromDB")
				{
					if (cStartData.CheckSelectPriv("dokument"))
					{
						alDocObjects = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "JTDocS");
					}
					else
					{
						throw new Exception("NoPrivilegies");
					}
				}

				if (alDocObjects != null)
				{
					if (alDocObjects.Count > 0)
					{
						for (int i_idx = 0; i_idx < alDocObjects.Count; i_idx++)
						{
							// Each picked node gets one relation row linking this rettighet
							// (objectid1) to the document (objectid2) under reltype
							// PRORETTIGHET_DOC. The document fields are filled only when the
							// lookup returns a row.
							cNodeType nt = (cNodeType) alDocObjects[i_idx];
							if (nt != null)
							{
								DataRow reldocRow;

								reldocRow = FormDataSet.Tables["objekt_rel_d"].NewRow();
								
								DataTable dt_dokinfo = new DataTable();
								string s_res = ActiveDatabase.DatabaseHandler.GetDataTable(dt_dokinfo, "select doc_id, dok_ref, rev, dok_tittel, dok_type, dok_filnavn from t110dok_dokument where objectid = " + SqlNumber(nt.NodeCode));
								if (s_res != "OK")
								{
									throw new DatabaseException(s_res);
								}

								reldocRow["objectid2"] = nt.NodeCode;
								reldocRow["objectid1"] = ((ProRettighet)dbval_object).ProRettighetID;
								reldocRow["reltype"] = "PRORETTIGHET_DOC";
								if (dt_dokinfo.Rows.Count > 0)
								{
									reldocRow["doc_id"] = dt_dokinfo.Rows[0]["doc_id"];
									reldocRow["dok_ref"] = dt_dokinfo.Rows[0]["dok_ref"];
									reldocRow["dok_tittel"] = dt_dokinfo.Rows[0]["dok_tittel"];
									reldocRow["dok_type"] = dt_dokinfo.Rows[0]["dok_type"];
									reldocRow["dok_filnavn"] = dt_dokinfo.Rows[0]["dok_filnavn"];
									if (dt_dokinfo.Rows[0]["dok_filnavn"].ToString().Length > 0)
									{
										// The icon for the file name is rendered to PNG bytes and
										// stored in the row's icon column.
										Image treeimg = cFDVImageRes.GetJTImage(cFunctions.GetDocumentFileIcon(dt_dokinfo.Rows[0]["dok_filnavn"].ToString(), false));
										MemoryStream ms = new MemoryStream();
										treeimg.Save(ms, ImageFormat.Png);
										reldocRow["icon"] = ms.ToArray();
									}
								}

								FormDataSet.Tables["objekt_rel_d"].Rows.Add(reldocRow);
							}
						}
					}
				}
            }
            else if (jte.EventType == "Delete")
            {
                ((ColumnView)griddoc.MainView).DeleteSelectedRows();
            }
		}

		private void gridimg_jttoolbarclicked(object sender, EventArgs e)
		{
			cJTEventArgs jte = (cJTEventArgs)e;

			if (jte.EventType.StartsWith("NewRel"))
			{
				ArrayList alDocObjects = null;
				// New images are saved with the default metatype; if that save does not return
				// "OK", alDocObjects stays null and no row is added, with no message.
				if (jte.EventType == "NewRel_Image")
				{
					if (cStartData.CheckUpdatePriv("media"))
					{
						cJTSaveDocObject jtsdo = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
						int i_num = 0;
						if (jtsdo.SaveNewDocObject(cStartData.DefaultMetatype, 0, ref i_num, "IMAGE", "Image") == "OK")
						{
							alDocObjects = jtsdo.SavedDocObjects;
						}
					}
					else
					{
						throw new Exception("NoPrivilegies");
					}
				}
				else if (jte.EventType == "NewRel_ImageFromDB")
				{
					if (cStartData.CheckSelectPriv("media"))
					{
						alDocObjects = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "MDB");
					}
					else
					{
						throw new Exception("NoPrivilegies");
					}
				}			

				if (alDocObjects != null)
				{
					if (alDocObjects.Count > 0)
					{
						for (int i_idx = 0; i_idx < alDocObjects.Count; i_idx++)
						{
							cNodeType nt = (cNodeType) alDocObjects[i_idx];
							if (nt != null)
							{
								DataRow relimgRow;

								relimgRow = FormDataSet.Tables["objekt_rel_i"].NewRow();

								DataTable dt_img = new DataTable();

								// The image id and title for the picked object are read first; a
								// failed query throws before the row is filled.
								string s_res = ActiveDatabase.DatabaseHandler.GetDataTable(dt_img, "select image_id,dok_tittel from t110dok_dokument where objectid = " + SqlNumber(nt.NodeCode));
								if (s_res != "OK")
								{
									throw new DatabaseException(s_res);
								}

								relimgRow["objectid2"] = nt.NodeCode;
								relimgRow["objectid1"] = ((ProRettighet)dbval_object).ProRettighetID;
								relimgRow["reltype"] = "PRORETTIGHET_IMAGE";
								
								// lagre inn image id i nytt image
								relimgRow["image_id"] = dt_img.Rows[0]["image_id"];
								
								relimgRow["dok_tittel"] = dt_img.Rows[0]["dok_tittel"];
								// The thumbnail bytes are fetched by the image id read above and
								// stored in the row's image column.
								relimgRow["image"] = cImages.GetThumbnailToByte(ActiveDatabase.DatabaseHandler, dt_img.Rows[0]["image_id"].ToString(), out s_res);

								FormDataSet.Tables["objekt_rel_i"].Rows.Add(relimgRow);
							}
						}
					}
				}
            }
            else if (jte.EventType == "Delete")
            {
                ((ColumnView)gridimg.MainView).DeleteSelectedRows();
            }
		}

        #endregion

		#region IISYPropertyForm Members
		public override bool Save()
		{
			bool b_res = false;

			try
			{
				// Pending grid and editor edits are posted into the data set first, so validation
				// and saving see them.
				PostFormDataSet();

				string s_res;
				// sjekk verdier
				s_res = ValidateForm("Save");
				if (s_res != "OK")
				{
					throw new DatabaseException(s_res);
				}

				// verifiser korrekt relasjon
				s_res = ProGroundGrid.SetProGroundRelFields(FormDataSet, "t282bruksrett_rel");
				// Both ground relation tables pass through SetProGroundRelFields before the object
				// is saved; the first non-"OK" result stops the save.
				if (s_res != "OK")
				{
					throw new DatabaseException(s_res);
				}

				s_res = ProGroundGrid.SetProGroundRelFields(FormDataSet, "t276bruksrett_e");
				if (s_res != "OK")
				{
					throw new DatabaseException(s_res);
				}

				// lagre rettighet
				s_res = ((ProRettighet)dbval_object).Save();
				if (s_res != "OK")
				{
					throw new DatabaseException(s_res);
				}

				// The id is read before Clear empties the data set, then GetData reloads the saved
				// record by that id.
				string s_id = ((ProRettighet)dbval_object).DSObject.Tables["prorettighet"].Rows[0]["prorettighet_id"].ToString();
				((ProRettighet)dbval_object).DSObject.Clear();
				((ProRettighet)dbval_object).GetData(s_id);
				b_res = true;
				
			}
			catch (DatabaseException dbex)
			{
				// An empty DatabaseMessage suppresses the message box. Only DatabaseException is
				// caught here, so other exceptions propagate to the caller.
				if (dbex.DatabaseMessage.Length > 0)
				{
					cUserMessage.ShowMessage(dbex.DatabaseMessage);
				}
				b_res = false;
			}

			// b_res starts false and is set to true only when the save and reload succeed.
			return b_res;
		}

		public bool SaveForm()
		{
			return Save();
		}

		/// <summary>
		/// Returns true when nothing changed or the user answers No, the save result on Yes, and
		/// false on Cancel.
		/// </summary>
		public bool SaveFormChanges()
		{
			bool b_continue = true;
			PostFormDataSet();
			if (FormDataSet.HasChanges())
			{
				string s_res = "Yes";

				s_res = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);

				if (s_res == "Yes")
				{
					// Closing goes on only if the save succeeded.
					b_continue = SaveForm();
				}
				else if (s_res == "Cancel")
				{
					b_continue = false;
				}
			}
			return b_continue;
		}

		public void SetReadOnly(bool b_ro)
		{
		}

		/// <summary>
		/// Close delegates to SaveFormChanges and returns its result.
		/// </summary>
		public bool Close()
		{
			return SaveFormChanges();
		}

		/// <summary>
		/// Returns the fixed value "Slett" whatever the object or user.
		/// </summary>
		public string ObjectUserPriv()
		{
			return "Slett";
        }

		private void det_tstr_ItemClicked(object sender, EventArgs e)
		{
			// Tag holds the id "Save" set by AddToolbarItem in the constructor; a click on any
			// item with another tag does nothing.
			if (((ItemClickEventArgs)e).Item.Tag.ToString() == "Save")
			{
				SaveForm();
			}
		}
		#endregion

        public void UpdateForm(cNodeType jtnode)
        {
        }
    }
}
