/*
 * Form that opens the CAD drawing of a floor (a PROBLDFLOOR node coded "building->floor") or of a
 * property (a PRO node) in a CadViewer. It wires the viewer's events to navigation and to a
 * content list. The drawing id comes from the floor or property row, and the file name from
 * fsdraw. When either is missing, a message is shown and the constructor returns early, leaving
 * DrawingOk false and no viewer, so callers should check DrawingOk. Double-clicking an entity
 * finds the room or property polygon with that handle and raises a "Get" event. Toolbar events
 * show a content list kept in sync with the viewer selection both ways, or open helper dialogs.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using CommonLibraries.CommonClasses;
using CommonLibraries.DatabaseManager;
using WelriLix;
using FDVLib;
using ElneRel;
using FDVSQL;
using FDVUserMessage;
using GaldeVik;
using SeldaNex;
#endregion
namespace QuadaNix.Dialogbilder
{
	/// <summary>
	/// Shows the CAD drawing of a floor or a property.
	/// </summary>
	public class ShowFloorDrawing : DevExpress.XtraEditors.XtraForm, IDisposable
	{
		#region Private variables

		/// <summary>
		/// Stays null when the constructor returns early; the handlers that can run then check it
		/// or are never subscribed.
		/// </summary>
		private CadViewer cadViewer;
		/// <summary>
		/// Set to true only after the drawing has been opened.
		/// </summary>
		public bool DrawingOk {get; private set;}
		/// <summary>
		/// The node passed to the constructor decides the double-click lookup mode and is handed to
		/// the content list.
		/// </summary>
		private cNodeType callingNode;
		private System.ComponentModel.IContainer components;
		#endregion
		/// <summary>
		/// The drawing id opened here, passed to the content list when it is refreshed.
		/// </summary>
		private string s_currentcadfile_id = "";
		#region Constructors/Destructor

		public ShowFloorDrawing(cNodeType jtnode)
		{
			InitializeComponent();

			this.Text = "Etasjeplan";

			string cadid = "";
			
			// A code such as "B1->02" splits into building "B1" and floor "02". A PROBLDFLOOR code
			// without "->" falls through to the file lookup with an empty id.
			if (jtnode != null && jtnode.ObjectCategory == "PROBLDFLOOR" && jtnode.NodeCode.Contains("->")) //Planvisning på etasjenivå
			{
				this.Text = "Etasjeplan";

				string probld_code = "";
				string probldfloor_code = "";
				probld_code = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
				probldfloor_code = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);

				// The lookup runs before the empty-code check below; an empty code simply matches
				// no floor.
				cadid = HelpClasses.GetDBText("select fm_fsdraw_id from probldfloor where probld_code = '" + SqlText(probld_code) + "' and probldfloor_code = '" + SqlText(probldfloor_code) + "'").ToString();

				if (probld_code.Length == 0 || probldfloor_code.Length == 0)
				{
					return;
				}
				
				if (cadid.Length == 0)
				{
					FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOCADFLOOR"), FDVLib.cStartData.JTAppMainName);
					return;
				}
			}
			else if (jtnode != null && jtnode.ObjectCategory == "PRO")
			{
				// For a property, the node code itself is the property code.
				this.Text = "Eiendomstegning";

				string pro_code = "";
				pro_code = jtnode.NodeCode;
				
				cadid = HelpClasses.GetDBText("select fm_fsdraw_id from pro where pro_code = '" + SqlText(pro_code) + "'").ToString();

				if (pro_code.Length == 0)
				{
					return;
				}
				
				if (cadid.Length == 0)
				{
					FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOCADPRO"), FDVLib.cStartData.JTAppMainName);
					return;
				}						
			}

			// For any other node, cadid stays empty, so this lookup uses fsdraw_id = null and
			// matches no row.
			string drawingfileName = HelpClasses.GetDBText("select drawing_name from fsdraw where fsdraw_id = " + SqlNumber(cadid)).ToString();

			// A missing file shows its name in the message, and the form stays without a viewer.
			if (!File.Exists(drawingfileName))
			{
				FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTFINDCAD",drawingfileName), FDVLib.cStartData.JTAppMainName);
				return;
			}

			this.cadViewer = new CadViewer(ActiveDatabase.DatabaseHandler);
			this.cadViewer.OnSelectedEntities += new EventHandler<CadViewerSelectionEventArgs>(cadViewer_OnSelectedEntities);
			this.cadViewer.OnDoubleClickEntity += new EventHandler<CadViewerSelectionEventArgs>(cadViewer_OnDoubleClickEntity);
			this.cadViewer.CadViewerToolbarClicked += new EventHandler(cadViewer_cadtoolbarclicked);
			this.cadViewer.CadDrawingChanged += new EventHandler(cadViewer_caddrawingchanged);

			this.cadViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Size = new System.Drawing.Size(1600, 1200);
			this.Controls.Add(cadViewer);
			// The calling node is passed along so the viewer can open the drawing in the context
			// of that object.
			this.cadViewer.OpenDrawing(cadid, jtnode);
			this.DrawingOk = true;
			this.callingNode = jtnode;

			s_currentcadfile_id = cadid;
		}

		#endregion

		#region Implementation of interfaces


		/// <summary>
		/// Releases the viewer only; the designer components are released by Dispose(bool).
		/// </summary>
		public void Dispose()
		{
			if (this.cadViewer != null)
			{
				this.cadViewer.Dispose();
			}
		}

		#endregion

		/// <summary>
		/// Doubles single quotes for a quoted SQL literal: "O'Hara" becomes "O''Hara", and null
		/// becomes an empty literal.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Returns the parsed number or the literal null, so "15" stays "15" and "" gives "null".
		/// </summary>
		private static string SqlNumber(string value)
		{
			long number;
			return long.TryParse(value, out number) ? number.ToString() : "null";
		}

		private void cadViewer_OnDoubleClickEntity(object sender, GaldeVik.CadViewerSelectionEventArgs e)
		{
			// Only the first double-clicked entity is looked up.
			if (e.EntityKeys.Count > 0)
			{
				string cadfile_id = e.EntityKeys[0].Handle;
				string drawingid = e.EntityKeys[0].FileId;

				string mode = "";
				// CPROCADPLAN maps to CPRO, CADPLAN_PRO and PRO map to PRO, and any other category
				// maps to FLOOR. A null calling node leaves the mode empty, which takes the
				// polygon branch.
				if (this.callingNode != null)
				{
					if (this.callingNode.ObjectCategory == "CPROCADPLAN")
					{
						mode = "CPRO";
					} 
					else if (this.callingNode.ObjectCategory == "CADPLAN_PRO")
					{
						mode = "PRO";
					}
					else if (this.callingNode.ObjectCategory == "PRO")
					{
						mode = "PRO";
					}
	
					else
					{
						mode = "FLOOR";
					}
				}


				if (mode == "FLOOR" ||
					mode == "CPRO")
				{
					// Finds rooms whose handle matches, on floors whose drawing is this drawing
					// id, so equal handles in other drawings are excluded.
					System.Data.DataTable rooms = HelpClasses.GetDataTable("select r.probldrom_code, r.probld_code " + 
						" from probldrom r, " +
						" probldfloor f " +
						" where r.probld_code = f.probld_code " +
						" and r.probldfloor_code = f.probldfloor_code " +
						" and r.cad_object_handle = '" + SqlText(cadfile_id) + "' " +
						" and f.fm_fsdraw_id = " + SqlNumber(drawingid));

					if (rooms.Rows.Count > 0)
					{
						// Several matches only produce a warning; the first room is still opened.
						if (rooms.Rows.Count > 1)
						{
							cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("ROOMTOOBJECTMORE"));
						}

						cNodeType nt = new cNodeType();
						nt.ObjectCategory = "PROBLDROM";
						// The node code is built as "building->room", so building "B1" and room
						// "101" give "B1->101".
						nt.NodeCode = rooms.Rows[0][1].ToString() + "->" + rooms.Rows[0][0].ToString();
			

						ArrayList eventargs = new ArrayList();
						eventargs.Add(nt);
					

						cJTEvent ev = new cJTEvent();
						ev.PerformEvent("Get",eventargs);

					}
					else
					{
						cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("ROOMNOTRELCAD"));
					}
					return;
				}
				else //polygons
				{
					// Unions land areas (typed UTEANL) and buildings (typed PROBLD) of properties
					// drawn on this drawing; the second column becomes the node category.
					System.Data.DataTable pols = HelpClasses.GetDataTable(
						string.Format("select proland.proland_code, 'UTEANL' pro_type from proland inner join pro on proland.pro_code = pro.pro_code " 
						+ " where proland.cad_object_handle = '{0}' and pro.fm_fsdraw_id = {1} union select probld.probld_code, 'PROBLD' pro_type from probld inner join pro on probld.pro_code = pro.pro_code "
						+ " where probld.cad_object_handle = '{0}' and pro.fm_fsdraw_id = {1}", SqlText(cadfile_id), SqlNumber(drawingid)));

					if (pols.Rows.Count > 0)
					{
						// As with rooms, several matches only produce a warning, and the first
						// polygon is opened.
						if (pols.Rows.Count > 1)
						{
							cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("POLYGONTOOBJECTMORE"));
						}

						cNodeType nt = new cNodeType();
						nt.ObjectCategory = pols.Rows[0][1].ToString();
						nt.NodeCode = pols.Rows[0][0].ToString();
			

						ArrayList eventargs = new ArrayList();
						eventargs.Add(nt);
					

						cJTEvent ev = new cJTEvent();
						ev.PerformEvent("Get",eventargs);

					}
					else
					{
						cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("POLYGONNOTRELCAD"));
					}
				}
			}
		}

		private void cadViewer_cadtoolbarclicked(object sender, System.EventArgs e)
		{
			string eventtype =	((FDVSQL.cJTEventArgs) e).EventType;
			if (eventtype.StartsWith("ShowContent"))
			{
				if (this.cadViewer != null)
				{
					cJTCadContent cadlist;

					// The content list is created on first use and then reused from the viewer, so
					// its update handler is subscribed only once.
					if (this.cadViewer.CadContentList == null)
					{
						cadlist = new cJTCadContent(ActiveDatabase.DatabaseHandler, this.callingNode);
						cadlist.jtupdatedrawing += new EventHandler(cadlist_jtupdatedrawing);
					}
					else
					{
						cadlist = (cJTCadContent) this.cadViewer.CadContentList;
					}

					this.cadViewer.ShowContent(((FDVSQL.cJTEventArgs) e).EventParameter, cadlist);
					// The list is read back from the viewer after ShowContent and is used only
					// when not null.
					cadlist = (cJTCadContent) this.cadViewer.CadContentList;

					if (cadlist != null)
					{
						cadlist.UpdateList(s_currentcadfile_id);

						// Copies the viewer's current selection into the list, as new keys that
						// carry only the handle.
						if (this.cadViewer.SelectedObjects != null && this.cadViewer.SelectedObjects.Count > 0)
						{
							List<CadEntityKey> l = new List<CadEntityKey>();
							foreach(object o in this.cadViewer.SelectedObjects.Keys)
							{
								CadEntityKey ek = new CadEntityKey(((CadEntityKey) this.cadViewer.SelectedObjects[o]).Handle);
								l.Add(ek);
							}


							CadViewerSelectionEventArgs args2send = new CadViewerSelectionEventArgs(l,true);
							cadlist.AddToSelection(args2send);
						}
					}
				}
			}
			else
			{
				// The other commands are compared exactly, unlike the prefix match used for
				// ShowContent.
				if (eventtype == "AddTeam")
				{
					AddCleaningTeam addteampanel = new AddCleaningTeam(((FDVSQL.cJTEventArgs) e).EventObject);
					// The team dialog is modal; the legend form below is shown modelessly.
					addteampanel.ShowDialog();
					return;
				}

				if (eventtype == "ShowCadTextLegend")
				{
					CadTextIllustrationsForm ctifrm = new CadTextIllustrationsForm(((FDVSQL.cJTEventArgs) e));
					ctifrm.Show();
					return;
				}

				if (eventtype == "RelateToCADObject")
				{
					RelateCadToObject rctp = new RelateCadToObject(((FDVSQL.cJTEventArgs) e));
					// Modal, so the link dialog finishes before the viewer continues.
					rctp.ShowDialog();
				}
			}
		}



		private void cadViewer_OnSelectedEntities(object sender, GaldeVik.CadViewerSelectionEventArgs e)
		{
			// Forwards viewer selections to the content list only while one exists.
			if (this.cadViewer.CadContentList != null)
			{
				((cJTCadContent) this.cadViewer.CadContentList).AddToSelection(e);
			}
		}

		//Event from the cad content list to update drawing
		private void cadlist_jtupdatedrawing(object sender, System.EventArgs e)
		{
			if (this.cadViewer != null)
			{
				// The list reports a handle and whether to add or remove its mark, and the viewer
				// updates its selection to match.
				this.cadViewer.UpdateSelection(((MarkedObjectsChangedEventArgs) e).CadHandle, ((MarkedObjectsChangedEventArgs) e).AddMark);
			}
		}

		//Event from cad viewer when the drawing has changed
		private void cadViewer_caddrawingchanged(object sender, System.EventArgs e)
		{
			// Drawing changes are forwarded only while a content list exists.
			if (this.cadViewer.CadContentList != null)
			{
				((cJTCadContent) this.cadViewer.CadContentList).DrawingChanged(e);
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on explicit disposal; the viewer is released
			// separately by the parameterless Dispose.
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "Etasjeplan";
		}
		#endregion
	}

}
