/*
 * Small dialog, opened near the cursor, that attaches the first selected CAD entity to a database
 * object. The equipment link opens a picker and writes the entity handle and drawing id onto each
 * chosen equipment row. The room link replaces both links with a grid of rooms on the current
 * building and floor that have no handle yet. Its RelToRoom button writes the handle onto the
 * focused room, and its ShowAllRooms button reloads the grid including rooms that are already
 * linked. Database failures are shown as messages, and the dialog result is then set to OK.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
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
	/// Relates a selected CAD object to a room or an equipment item.
	/// </summary>
	public class RelateCadToObject : DevExpress.XtraEditors.XtraForm
	{
		#region Private variables

		/// <summary>
		/// Entity keys passed in through the event object; only the first key is used.
		/// </summary>
		private List<CadEntityKey> foundkeys;
		/// <summary>
		/// The building and floor codes come from event parameters 2 and 3 and filter the room
		/// queries.
		/// </summary>
		private string s_currentbld = "";
		private string s_currentfloor = "";
		/// <summary>
		/// Created only when the room link is clicked; the toolbar handler that uses it can only
		/// fire after that.
		/// </summary>
		private cJTDetailGridControl gridrom;
		private System.Data.DataSet _DataModel;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructors/Destructor

		public RelateCadToObject(FDVSQL.cJTEventArgs e)
		{
			if (e.EventObject != null)
			{
				// If no object is passed, foundkeys stays null, and both link handlers then link
				// nothing.
				foundkeys = (List<CadEntityKey>)e.EventObject;
			}
			
			// Both parameters are stored even when no entity keys were passed.
			s_currentbld = e.EventParameter2;
			s_currentfloor = e.EventParameter3;

			InitializeComponent();

			this.StartPosition = FormStartPosition.Manual;
			// Places the dialog up and to the left of the cursor: a cursor at (500, 300) puts the
			// form at (400, 260).
			this.Location = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X - 100, System.Windows.Forms.Cursor.Position.Y - 40);

			cJTLinkLabel rom = new cJTLinkLabel();
			rom.Location = new System.Drawing.Point(10, 10);
			rom.Text = "Rom";
			rom.Click += new EventHandler(hlroom_Click);
			this.Controls.Add(rom);

			cJTLinkLabel equip = new cJTLinkLabel();
			equip.Location = new System.Drawing.Point(10, 40);
			equip.Text = "Anleggskomponent";
			equip.Click += new EventHandler(hlequip_Click);
			this.Controls.Add(equip);

			this.Size = new System.Drawing.Size(260,150);
			this.Icon = WelriLix.cFDVImageRes.GetJTIcon(cStartData.JTFormIcon);
			this.Text = "Knytt CAD til rom";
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
		/// Returns the parsed number or the literal null, so "42" stays "42" and "x" gives "null".
		/// </summary>
		private static string SqlNumber(string value)
		{
			long number;
			return long.TryParse(value, out number) ? number.ToString() : "null";
		}

		private void hlequip_Click(object sender, EventArgs e)
		{
			if (foundkeys != null && foundkeys.Count > 0)
			{
				string cadfile_id = foundkeys[0].Handle;
				string drawingid = foundkeys[0].FileId;

				// The picker returns null when nothing is chosen, and then no row is updated.
				ArrayList selected_nodes = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler,"","FOLDER_U");
				if (selected_nodes != null)
				{
					for (int snid=0;snid<selected_nodes.Count;snid++)
					{
						cNodeType nt = (cNodeType) selected_nodes[snid];
						// Only nodes of category "U" are updated; other picked nodes are skipped
						// without a message.
						if (nt != null && nt.ObjectCategory == "U")
						{
							string res = "OK";

							try 
							{
								int ddl_row_affected = -1;

								// Every picked equipment row gets the same handle and drawing id.
								string sql = "update utstyr set cad_object_handle = '" + SqlText(cadfile_id) + "', fm_fsdraw_id = " + SqlNumber(drawingid) + " where objid = " + SqlNumber(nt.NodeCode);

								ActiveDatabase.DatabaseHandler.NewUpdateCommand(sql);
								res = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref ddl_row_affected);

								if (res != "OK")
								{
									throw new DatabaseException(res);
								}
							}
							catch(DatabaseException dbe)
							{
								// A failure for one item is shown, and the loop continues with the
								// next item.
								cUserMessage.ShowMessage(dbe.DatabaseMessage);
							}
							catch(Exception ex)
							{
								cUserMessage.ShowMessage(ex.Message);
							}
						}
					}
				}
			}
			// Set even when nothing was linked, which ends a modal ShowDialog call.
			this.DialogResult = DialogResult.OK;
		}

		private void hlroom_Click(object sender, EventArgs e)
		{
			// Removes the two links so the room grid fills the dialog.
			this.Controls.Clear();
			this.Size = new System.Drawing.Size(1000,1000);

			XtraUserControl uc = new XtraUserControl();

			_DataModel = new DataSet();
			_DataModel.Tables.Add(HelpClasses.CreateDataTable("probldrom"));

			// Lists only rooms on this floor without a CAD handle, so already-linked rooms are
			// hidden until ShowAllRooms is used.
			string sql = "select r.* from probldrom r where r.cad_object_handle is null and r.probld_code = '" + SqlText(s_currentbld) + "' and r.probldfloor_code = '" + SqlText(s_currentfloor) + "'";
			ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel,"probldrom",sql);
						 
			gridrom = new cJTDetailGridControl(ref _DataModel, "PROBLDROM", ref uc, null, false, true);
			
			gridrom.HideToolbarItem("NewRel");
			gridrom.HideToolbarItem("Delete");

			gridrom.AddToolbarItem("RelToRoom",FDVLib.cJTApplicationText.GetUserMessage("RelToRoom"),"CoinSmall");
			gridrom.AddToolbarItem("ShowAllRooms",FDVLib.cJTApplicationText.GetUserMessage("ShowAllRooms"),"CoinSmall");
			gridrom.HandleToolbarEvent = false;
			gridrom.jttoolbarclicked += new EventHandler(gridrom_jttoolbarclicked);

			// With no candidate rooms, RelToRoom is disabled until ShowAllRooms finds some.
			if (_DataModel.Tables["probldrom"].Rows.Count < 1)
			{
				gridrom.EnableToolbarItem("RelToRoom",false);
			}

			uc.Dock = System.Windows.Forms.DockStyle.Fill;
			
			DevExpress.XtraEditors.GroupControl groupom = new GroupControl();

			groupom.Size = new System.Drawing.Size(600, 480);
			groupom.Location = new System.Drawing.Point(620, 590);
			groupom.Controls.Add(uc);
			groupom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Controls.Add(groupom);
			
			this.Refresh();
		}

		private void gridrom_jttoolbarclicked(object sender, System.EventArgs e)
		{
			FDVSQL.cJTEventArgs jte = (FDVSQL.cJTEventArgs) e;

			if (jte.EventType.StartsWith("RelToRoom"))
			{
				if (foundkeys != null && foundkeys.Count > 0)
				{
					string cadfile_id = foundkeys[0].Handle;

					DataRow row = ((GridView) gridrom.MainView).GetFocusedDataRow();

					if (row == null)
					{
						cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("CHOOSEROWFORCAD"));
						return;
					}

					string res = "OK";

					try 
					{
						int ddl_row_affected = -1;

						// The room is matched by its room and building codes only, so the floor
						// code is not part of the update condition.
						string sql = "update probldrom set cad_object_handle = '" + SqlText(cadfile_id) + "' where probldrom_code = '" + SqlText(row["probldrom_code"].ToString()) + "' and probld_code = '" + SqlText(row["probld_code"].ToString()) + "'";

						ActiveDatabase.DatabaseHandler.NewUpdateCommand(sql);
						res = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref ddl_row_affected);

						if (res != "OK")
						{
							throw new DatabaseException(res);
						}
					}
					catch(DatabaseException dbe)
					{
						cUserMessage.ShowMessage(dbe.DatabaseMessage);
					}
					catch(Exception ex)
					{
						cUserMessage.ShowMessage(ex.Message);
					}
					// OK is set even after a failure message, so the dialog closes either way.
					this.DialogResult = DialogResult.OK;
				}
				return;
			}
			
			if (jte.EventType.StartsWith("ShowAllRooms"))
			{
				// Tables[0] is the "probldrom" table, the only table added in hlroom_Click; it is
				// cleared so the reload replaces the rows.
				_DataModel.Tables[0].Clear();
				string sql = "select r.* from probldrom r where r.probld_code = '" + SqlText(s_currentbld) + "' and r.probldfloor_code = '" + SqlText(s_currentfloor) + "'";
				ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel,"probldrom",sql);
				// Re-enables RelToRoom when the broader query found rooms.
				gridrom.EnableToolbarItem("RelToRoom", _DataModel.Tables["probldrom"].Rows.Count > 0);
				return;
			}

		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.SuspendLayout();
			// 
			// RelateCadToObject
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(307, 261);
			this.Name = "RelateCadToObject";
			this.Text = "RelateCadToObject";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
