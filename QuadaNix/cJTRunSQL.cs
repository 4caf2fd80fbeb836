/*
 * Provides a window where the user types SQL, runs it, and stores it as a report definition in
 * objekter or as a user datalist query in brukersporringer. The constructor that takes a tree node
 * loads that node's stored text. It also sets flags so the save buttons update that row instead of
 * inserting a new one. Texts longer than 4000 characters are kept as UTF-16 bytes in BRUKER_XML,
 * and the table column then holds SavedInBrukerXML: followed by that record's id; loading reverses
 * this. Running goes through ShowData, which shows select results in a grid and executes any other
 * text as a non-query.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Columns;
using FDVLib;
using FDVSQL;
using System.IO;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Card.ViewInfo;
using DevExpress.XtraPivotGrid;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
	{
	public class cJTRunSQL:DevExpress.XtraEditors.XtraForm
		{
		/// <summary>
		/// Set anew by each successful select in ShowData; btn_xls_Click reads it, so it points at
		/// the grid of the most recent result window.
		/// </summary>
		private DevExpress.XtraGrid.GridControl grid;
		private DevExpress.XtraEditors.SimpleButton savereport;
		private DevExpress.XtraEditors.SimpleButton savedatalist;
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.SimpleButton simpleButton2;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.MemoEdit memoEdit1;
		private DevExpress.XtraEditors.MemoEdit resultat;
		/// <summary>
		/// Id of the BRUKER_XML record holding the loaded query text; -1 means the text came
		/// straight from the table column. When it is set, the save handlers rewrite this record
		/// instead of inserting a new one.
		/// </summary>
		private int i_xmlidlongtext = -1;
		/// <summary>
		/// Defaults used when a new definition is saved. The constructor fills both from a built-in
		/// datalist query. savereport falls back to the new object id and to ISYTABLENAME when they
		/// are empty.
		/// </summary>
		public string ListName;
		public string TableName;
		/// <summary>
		/// Set by the constructor for report nodes: true makes savereport update the loaded row in
		/// objekter instead of asking for a name and inserting.
		/// </summary>
		bool b_updrep = false;
		/// <summary>
		/// True makes savedatalist rewrite sql_tekst of the loaded brukersporringer row; it stays
		/// false for plain SQL and for queries below the 1000000000 index range.
		/// </summary>
		bool b_upddlist = false;

		/// <summary>
		/// Node passed in by the caller; its NodeCode is the key in the update statements. It is
		/// cleared for low-index queries so that nothing updates them.
		/// </summary>
		FDVSQL.cNodeType jtnode;

		/// <summary>
		/// Every other constructor chains here, so the controls exist before those constructors set
		/// the editor text or relabel buttons.
		/// </summary>
		public cJTRunSQL()
			{
			InitializeComponent();
			}

		/// <summary>
		/// Opens the editor prefilled with the given text; with no node, both save buttons insert
		/// new definitions.
		/// </summary>
		public cJTRunSQL(string s_sql)
			: this()
			{
			if(memoEdit1 != null)
				{
				memoEdit1.EditValue = s_sql;				
				}
			}

		/// <summary>
		/// Loads the stored text for a report or user query node and decides whether saving updates
		/// it. Any other node type leaves the editor empty and the form in insert mode.
		/// </summary>
		public cJTRunSQL(FDVSQL.cNodeType in_jtnode)
			: this()
			{
			string s_sql = "";
			this.jtnode = in_jtnode;
				
			if(jtnode.ObjectCategory == "RAPPORTER")
				{
				this.b_updrep = true;
				// Reports are looked up by objectid, and their text lives in the merk column.
				System.Data.DataTable dt = FDVLib.HelpClasses.GetDataTable("select * from objekter where objectid = " + jtnode.NodeCode);
				if(dt != null && dt.Rows.Count > 0 && dt.Rows[0]["merk"].ToString().Length > 0)
					{
					s_sql = dt.Rows[0]["merk"].ToString();
					if(s_sql.StartsWith("SavedInBrukerXML:"))
						{
						// Skips the 17 characters of the SavedInBrukerXML: prefix, leaving the
						// numeric record id.
						this.i_xmlidlongtext = System.Convert.ToInt32(s_sql.Substring(17));
						System.IO.MemoryStream i_mem = new System.IO.MemoryStream();
						FDVLib.cDBDoc.GetTextFromDB(ActiveDatabase.DatabaseHandler,ref i_mem, this.i_xmlidlongtext, "BRUKER_XML");
						if(i_mem.Length > 0)
							{
							i_mem.Position = 0;
							System.IO.BinaryReader br = new System.IO.BinaryReader(i_mem);
							// The stored bytes are raw UTF-16 code units, two per character, so a
							// 10000-byte record becomes a 5000-character string; the save handlers
							// write it the same way.
							byte[] datastream = br.ReadBytes(Convert.ToInt32(i_mem.Length));
							char[] bytesToChar = new char[datastream.Length / 2];
							Buffer.BlockCopy(datastream, 0, bytesToChar, 0, datastream.Length);
							s_sql = new string(bytesToChar);
							}
						}
					}
				// Relabels the button so the user sees that it updates the loaded report.
				savereport.Text = "Update report definition";
				}
			else
				{
				if(jtnode.NodeType == "USERQUERY")
					{
					this.b_upddlist = true;
					// User queries are keyed by indeks and keep their text in sql_tekst.
					System.Data.DataTable dt = FDVLib.HelpClasses.GetDataTable("select * from brukersporringer where indeks = " + jtnode.NodeCode);
					if(dt != null && dt.Rows.Count > 0 && dt.Rows[0]["sql_tekst"].ToString().Length > 0)
						{
						s_sql = dt.Rows[0]["sql_tekst"].ToString();

						if(s_sql.StartsWith("SavedInBrukerXML:"))
							{
							i_xmlidlongtext = System.Convert.ToInt32(s_sql.Substring(17));
							System.IO.MemoryStream i_mem = new System.IO.MemoryStream();
							FDVLib.cDBDoc.GetTextFromDB(ActiveDatabase.DatabaseHandler,ref i_mem, i_xmlidlongtext, "BRUKER_XML");
							if(i_mem.Length > 0)
								{
								i_mem.Position = 0;
								System.IO.BinaryReader br = new System.IO.BinaryReader(i_mem);
								byte[] datastream = br.ReadBytes(Convert.ToInt32(i_mem.Length));
								char[] bytesToChar = new char[datastream.Length / 2];
								Buffer.BlockCopy(datastream, 0, bytesToChar, 0, datastream.Length);
								s_sql = new string(bytesToChar);
								}
							}

						// Indexes below 1000000000 lie outside the range savedatalist hands out,
						// which starts at 1000000001. Their table and category become defaults,
						// and the node and update flag are dropped so saving inserts a copy
						// instead of changing that row.
						if(FDVLib.cFunctions.ObjectIdToInt(jtnode.NodeCode) < 1000000000)
							{
							this.TableName = dt.Rows[0]["objtabell"].ToString();
							this.ListName = dt.Rows[0]["kategori"].ToString();
							this.jtnode = null;
							this.b_upddlist = false;
							}
						
						}

					if(this.b_upddlist)
						{
						this.savedatalist.Text = "Update datalist query";
						}
					}
				}
			
			if(memoEdit1 != null)
				{
				memoEdit1.EditValue = s_sql;				
				}
			}

		/// <summary>
		/// Opens the online manual page in an embedded browser inside a separate top-most window;
		/// the window is not modal, so the editor stays usable.
		/// </summary>
		private void showhelp_Click(object sender, EventArgs e)
			{
			DevExpress.XtraEditors.XtraForm frm = new DevExpress.XtraEditors.XtraForm();
			System.Windows.Forms.WebBrowser brw = new System.Windows.Forms.WebBrowser();
			brw.Dock = System.Windows.Forms.DockStyle.Fill;
			string s_adr = "http://download.vendor.example/FDV/isydravoria/OnlineManual/no/Datalisthelp.htm";
			brw.Navigate(new System.Uri(s_adr, System.UriKind.Absolute));
			frm.Controls.Add(brw);
			frm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			frm.Size = new Size(1000, 800);
			frm.TopMost = true;
			frm.Show();
			}

		private void viewparam_Click(object sender, EventArgs e)
			{
			// Lists the report parameter fields, with labels in the current language suffix,
			// through the same grid path as a typed query.
			ShowData("select feltnavn, felttype, ledetekst_" + FDVLib.cStartData.LangSuffix + ", lovsql from objektledetekster" + FDVLib.cStartData.KonfTableSuffix + " where kategori = 'RAPPARAM' and visformreport = 'S' order by 1");
			}
		private void savereport_Click(object sender, EventArgs e)
			{
			try
				{
				// Only text starting with 'select ' in any letter case, with no leading spaces,
				// may be saved; anything else gets the error message below.
				if(memoEdit1 != null && memoEdit1.EditValue != null && memoEdit1.EditValue.ToString().Length > 0 && memoEdit1.EditValue.ToString().ToLower().IndexOf("select ") == 0)
					{
					if(this.b_updrep)
						{
						string s_sql = memoEdit1.EditValue.ToString();
						// Over 4000 characters the text goes to BRUKER_XML at two bytes per
						// character, e.g. 4500 characters become 9000 bytes, and merk receives
						// only the reference.
						if(s_sql.Length > 4000)
							{
							byte[] dataArray = new byte[s_sql.Length * 2];
							Buffer.BlockCopy(s_sql.ToCharArray(), 0, dataArray, 0, dataArray.Length);

							MemoryStream ms = new MemoryStream(dataArray);
							// A query that was already stored externally gets its existing record
							// rewritten and the column pointed at its id again (it may hold a short
							// text saved since). A first-time overflow inserts a new record.
							if(this.i_xmlidlongtext > -1)
								{
								FDVLib.cDBDoc.UpdateBlobText(ActiveDatabase.DatabaseHandler, ref ms, this.i_xmlidlongtext, "BRUKER_XML", "DOCUMENT", null);
								s_sql = "SavedInBrukerXML:" + this.i_xmlidlongtext.ToString();
								}
							else
								{
								int i_xmlid = -1;
								FDVLib.cDBDoc.InsertUserXML(ActiveDatabase.DatabaseHandler,ref i_xmlid, ms, "xml", "");
								s_sql = "SavedInBrukerXML:" + i_xmlid.ToString();
								}

							// Quotes are doubled so the text fits inside a SQL string literal; any
							// result other than OK is raised and then shown by the handlers at the
							// end.
							string s_res = FDVLib.HelpClasses.RunUpdateCommand("update objekter set merk = '" + s_sql.Replace("'", "''") + "' where objectid = " + jtnode.NodeCode);
                            
							if(s_res != "OK")
								{
								throw new DatabaseException(s_res);
								}
							}
						else
							{
							// Short text is written straight into merk.
							string s_res = FDVLib.HelpClasses.RunUpdateCommand("update objekter set merk = '" + s_sql.Replace("'", "''") + "' where objectid = " + jtnode.NodeCode);
                            
							if(s_res != "OK")
								{
								throw new DatabaseException(s_res);
								}
							}
						}
					else
						{
						string s_name = "";
						using(cJTInputBox dlg = new cJTInputBox(FDVLib.cJTApplicationText.GetUserMessage("NAMEYOURREPORT"), s_name))
							{
							if(dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
								{
								s_name = dlg.InputValue;
								if(s_name.Length > 0)
									{
									// New report ids count upward above 2000000000: the highest
									// existing one plus one, or 2000000001 for the first.
									int i_objectid = FDVLib.HelpClasses.GetDBInt("select max(objectid) from objekter where objectid > 2000000000");
									if(i_objectid > 2000000000)
										{
										i_objectid = i_objectid + 1;
										}
									else
										{
										i_objectid = 2000000001;
										}

									// The measure id is the offset from that base, e.g. 2000000001
									// gives 1.
									int i_measureid = i_objectid - 2000000000;

									if(this.ListName == null || this.ListName.Length == 0)
										{
										this.ListName = i_objectid.ToString();
										}

									if(this.TableName == null || this.TableName.Length == 0)
										{
										this.TableName = "ISYTABLENAME";
										}

									// With both names empty, the first report gets ListName
									// 2000000001 and the code LRAP_2000000001{_}ISYTABLENAME#_#1.
									string s_kode = "LRAP_" + this.ListName + "{_}" + this.TableName + "#_#" + i_measureid.ToString();
									string s_sql = memoEdit1.EditValue.ToString();
									if(s_sql.Length > 4000)
										{
										int i_xmlid = -1;
										byte[] dataArray = new byte[s_sql.Length * 2];
										Buffer.BlockCopy(s_sql.ToCharArray(), 0, dataArray, 0, dataArray.Length);

										MemoryStream ms = new MemoryStream(dataArray);
										FDVLib.cDBDoc.InsertUserXML(ActiveDatabase.DatabaseHandler,ref i_xmlid, ms, "xml", "");
        
										s_sql = "SavedInBrukerXML:" + i_xmlid.ToString();
										}

									string s_qname = s_name.Replace("'", "''");
									// The new row gets parent 60000, a zero timestamp, and the
									// entered name in every language name column.
									string s_res = FDVLib.HelpClasses.RunInsertCommand("insert into objekter (objectid, kategori, parent_objectid, kode, merk, navn, timestamp, navn_no, navn_en, navn_se) values (" + i_objectid.ToString() + ", 'RAPPORTER', 60000, '" + s_kode.Replace("'", "''") + "', '" + s_sql.Replace("'", "''") + "', '" + s_qname + "', '0', '" + s_qname + "', '" + s_qname + "', '" + s_qname + "')");
                            
									if(s_res != "OK")
										{
										throw new DatabaseException(s_res);
										}
									}
								}
							}
						}
					}
				else
					{
					System.Windows.Forms.MessageBox.Show("Not valid sql-command");
					}
				}
			catch(CommonLibraries.DatabaseManager.DatabaseException exc)
				{
				MessageBox.Show(exc.DatabaseMessage);
				}
			catch(Exception exc)
				{
				MessageBox.Show(exc.Message);
				}
			}
		/// <summary>
		/// Applies the same validation and long-text rule as savereport, but against
		/// brukersporringer. Without the update flag it builds a dialog in code that asks for a
		/// name, a table and a list name.
		/// </summary>
		private void savedatalist_Click(object sender, EventArgs e)
			{
			try
				{
				if(memoEdit1 != null && memoEdit1.EditValue != null && memoEdit1.EditValue.ToString().Length > 0 && memoEdit1.EditValue.ToString().ToLower().IndexOf("select ") == 0)
					{
					if(this.b_upddlist)
						{
						string s_sql = memoEdit1.EditValue.ToString();
						if(s_sql.Length > 4000)
							{
							byte[] dataArray = new byte[s_sql.Length * 2];
							Buffer.BlockCopy(s_sql.ToCharArray(), 0, dataArray, 0, dataArray.Length);

							MemoryStream ms = new MemoryStream(dataArray);
							if(this.i_xmlidlongtext > -1)
								{
								FDVLib.cDBDoc.UpdateBlobText(ActiveDatabase.DatabaseHandler, ref ms, this.i_xmlidlongtext, "BRUKER_XML", "DOCUMENT", null);
								s_sql = "SavedInBrukerXML:" + this.i_xmlidlongtext.ToString();
								}
							else
								{
								int i_xmlid = -1;
								FDVLib.cDBDoc.InsertUserXML(ActiveDatabase.DatabaseHandler,ref i_xmlid, ms, "xml", "");
								s_sql = "SavedInBrukerXML:" + i_xmlid.ToString();
								}

							// The reference replaces sql_tekst of the loaded row, keyed by the
							// node's indeks.
							string s_res = FDVLib.HelpClasses.RunUpdateCommand("update brukersporringer set sql_tekst = '" + s_sql.Replace("'", "''") + "' where indeks = " + jtnode.NodeCode);
                            
							if(s_res != "OK")
								{
								throw new DatabaseException(s_res);
								}
							}
						else
							{
							string s_res = FDVLib.HelpClasses.RunUpdateCommand("update brukersporringer set sql_tekst = '" + s_sql.Replace("'", "''") + "' where indeks = " + jtnode.NodeCode);
                            
							if(s_res != "OK")
								{
								throw new DatabaseException(s_res);
								}
							}
						}
					else
						{
						string s_name = "";
						using(DevExpress.XtraEditors.XtraForm frm = new DevExpress.XtraEditors.XtraForm())
							{
							cJTLabel lbl_name = new cJTLabel();
					
							lbl_name.Location = new Point(10, 10);
							lbl_name.Width = 290;
							lbl_name.Text = FDVLib.cJTApplicationText.GetUserMessage("NAMEYOURDLIST") + ":";
							frm.Controls.Add(lbl_name);

							cJTTextEdit txt_name = new cJTTextEdit();
							txt_name.Location = new Point(320, 10);
							txt_name.Width = 200;
							frm.Controls.Add(txt_name);

							int i_y = 40;
							string s_table = this.TableName;
							string s_category = this.ListName;
							cJTTextEdit txt_objtable = null;
							cJTTextEdit txt_category = null;
							cJTCheckEdit chk_cstlayout = null;

							// The list name field is prefilled with the table name in upper case,
							// or with USERTABLE when no table name is known.
							if(s_table != null)
								{
								s_category = s_table.ToUpper();
								}
							else
								{
								s_category = "USERTABLE";
								}

							cJTLabel lbl_objtable = new cJTLabel();

							lbl_objtable.Location = new Point(10, i_y);
							lbl_objtable.Width = 290;
							lbl_objtable.Text = FDVLib.cJTApplicationText.GetUserMessage("ENTERTABLENAME") + ":";
							frm.Controls.Add(lbl_objtable);

							txt_objtable = new cJTTextEdit();
							txt_objtable.Location = new Point(320, i_y);
							txt_objtable.Width = 200;
							txt_objtable.EditValue = s_table;
							frm.Controls.Add(txt_objtable);

							i_y = i_y + 30;
							cJTLabel lbl_category = new cJTLabel();

							lbl_category.Location = new Point(10, i_y);
							lbl_category.Width = 290;
							lbl_category.Text = FDVLib.cJTApplicationText.GetUserMessage("ENTERLISTNAME") + ":";
							frm.Controls.Add(lbl_category);

							txt_category = new cJTTextEdit();
							txt_category.EditValue = s_category;
							txt_category.Location = new Point(320, i_y);
							txt_category.Width = 200;
							frm.Controls.Add(txt_category);

							i_y = i_y + 30;
							if(txt_objtable == null)
								{
								cJTLabel lbl_cstlayout = new cJTLabel();

								lbl_cstlayout.Location = new Point(10, i_y);
								lbl_cstlayout.Width = 290;
								lbl_cstlayout.Text = FDVLib.cJTApplicationText.GetUserMessage("USELISTSTDLAYOUT") + ":";
								frm.Controls.Add(lbl_cstlayout);

								chk_cstlayout = new cJTCheckEdit();
								chk_cstlayout.Text = "";
								chk_cstlayout.Location = new Point(320, i_y);
								frm.Controls.Add(chk_cstlayout);
								i_y = i_y + 30;
								}

							DevExpress.XtraEditors.SimpleButton btn_ok = new DevExpress.XtraEditors.SimpleButton();
							btn_ok.Location = new Point(100, i_y + 10);
							btn_ok.Text = FDVLib.cJTApplicationText.GetUserMessage("BtnOK");
							btn_ok.Size = new Size(60, 30);
							btn_ok.Parent = frm;
							// Both buttons close the modal dialog through their DialogResult, so
							// they need no click handlers.
							btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
							frm.Controls.Add(btn_ok);


							DevExpress.XtraEditors.SimpleButton btn_cancel = new DevExpress.XtraEditors.SimpleButton();
							btn_cancel.Location = new Point(380, i_y + 10);
							btn_cancel.Text = FDVLib.cJTApplicationText.GetUserMessage("BTNCancel");
							btn_cancel.Size = new Size(60, 30);
							btn_cancel.Parent = frm;
							btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
							frm.Controls.Add(btn_cancel);
							frm.Size = new Size(540, 500);
							frm.StartPosition = FormStartPosition.CenterParent;

							if(frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
								{
								s_name = txt_name.EditValue != null ? txt_name.EditValue.ToString() : "";
								s_table = txt_objtable != null && txt_objtable.EditValue != null ? txt_objtable.EditValue.ToString() : s_table;
								s_category = txt_category != null && txt_category.EditValue != null ? txt_category.EditValue.ToString() : s_category;
								int i_cstlayout = chk_cstlayout != null && chk_cstlayout.Checked ? 1 : 0;
								if(i_cstlayout == 0 && txt_category == null)
									{
									s_category = "USERL_" + s_category;
									}

								// A blank name ends the save without any message.
								if(s_name.Length > 0)
									{
									// New datalist indexes count upward above 1000000000: the
									// highest existing one plus one, or 1000000001 for the first.
									int i_indeks = FDVLib.HelpClasses.GetDBInt("select max(indeks) from brukersporringer where indeks > 1000000000");
									if(i_indeks > 1000000000)
										{
										i_indeks = i_indeks + 1;
										}
									else
										{
										i_indeks = 1000000001;
										}
               
									// Both a table and a list name are required; otherwise the
									// user is told the definition cannot be saved.
									if(s_table != null && s_table.Length > 0 && s_category != null && s_category.Length > 0)
										{
										string s_sql = memoEdit1.EditValue.ToString();
										if(s_sql.Length > 4000)
											{
											int i_xmlid = -1;
											byte[] dataArray = new byte[s_sql.Length * 2];
											Buffer.BlockCopy(s_sql.ToCharArray(), 0, dataArray, 0, dataArray.Length);

											MemoryStream ms = new MemoryStream(dataArray);
											FDVLib.cDBDoc.InsertUserXML(ActiveDatabase.DatabaseHandler,ref i_xmlid, ms, "xml", "");
	        
											s_sql = "SavedInBrukerXML:" + i_xmlid.ToString();
											}

										string s_qname = s_name.Replace("'", "''");
										// The row is given brukerid '%', objvariant SEARCH, and
										// the running application's type.
										string s_res = FDVLib.HelpClasses.RunInsertCommand("insert into brukersporringer (indeks, brukerid, sql_tekst, navn, navn_no, navn_en, navn_se, kategori, objtabell, objvariant, apptype) values (" + i_indeks.ToString() + ", '%', '" + s_sql.Replace("'", "''") + "', '" + s_qname + "', '" + s_qname + "', '" + s_qname + "', '" + s_qname + "', '" + s_category.Replace("'", "''") + "', '" + s_table.Replace("'", "''") + "', 'SEARCH', '" + FDVLib.cStartData.JTAppType + "')");
                                    
										if(s_res != "OK")
											{
											throw new DatabaseException(s_res);
											}
										}
									else
										{
										System.Windows.Forms.MessageBox.Show("Can not save definition");
										}
									}
								}
							}
						}
					}
				else
					{
					System.Windows.Forms.MessageBox.Show("Not valid sql-command");
					}
				}
			catch(CommonLibraries.DatabaseManager.DatabaseException exc)
				{
				MessageBox.Show(exc.DatabaseMessage);
				}
			catch(Exception exc)
				{
				MessageBox.Show(exc.Message);
				}
			}
		
		/// <summary>
		/// Runs whatever is in the editor through ShowData, whether or not it is a select.
		/// </summary>
		private void simpleButton2_Click(object sender, EventArgs e)
			{
			if(memoEdit1 != null && memoEdit1.EditValue != null)
				{
				string s_sql = memoEdit1.EditValue.ToString();
				ShowData(s_sql);
				}
			}

		/// <summary>
		/// Text starting with 'select ' is read into a DataSet and shown in a modal grid window
		/// with a row count and an Excel export button. Any other text runs as a non-query and
		/// reports the number of affected rows. Database errors come back as a non-OK string and
		/// are shown in a message box.
		/// </summary>
		private void ShowData(string s_sql)
			{
			DateTime dt1 = System.DateTime.Now;
			int i_rows = 0;
			if(s_sql.ToLower().IndexOf("select ") == 0)
				{
				System.Data.DataSet ds = new DataSet();
				string s_res = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds, "isydravoria", s_sql);

				if(s_res != "OK")
					{
					System.Windows.Forms.MessageBox.Show(s_res);
					}
				else
					{
					XtraForm frm = new XtraForm();
					frm.Size = new Size(1000, 1000);
					PanelControl pnl = new PanelControl();
					pnl.Height = 40;
					pnl.Dock = DockStyle.Bottom;

					LabelControl lbl = new LabelControl();
					lbl.Location = new Point(10, 10);
					lbl.Width = 200;
					i_rows = ds.Tables[0].Rows.Count;
					lbl.Text = (ds.Tables[0].Rows.Count).ToString() + " rows found";
					pnl.Controls.Add(lbl);

					SimpleButton btn_sql = new SimpleButton();
					btn_sql.Location = new Point(300, 10);
					btn_sql.Width = 200;
					btn_sql.Text = "Export to excel";
					btn_sql.Click += new EventHandler(btn_xls_Click);

					pnl.Controls.Add(btn_sql);

					// Kept in the field so btn_xls_Click exports this grid; only the first table
					// of the result is bound.
					this.grid = new DevExpress.XtraGrid.GridControl();
					GridView gv = new GridView();

					gv.OptionsView.ColumnAutoWidth = false;
					gv.OptionsView.ShowFooter = true;
					gv.OptionsView.ShowAutoFilterRow = true;
					gv.OptionsView.ShowIndicator = true;
					gv.OptionsView.EnableAppearanceEvenRow = true;
					gv.OptionsMenu.ShowGroupSummaryEditorItem = true;
					gv.OptionsMenu.ShowGroupSortSummaryItems = true;
					gv.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
					this.grid.MainView = gv;
					this.grid.DataSource = ds;
					this.grid.DataMember = ds.Tables[0].TableName;
					this.grid.Dock = DockStyle.Fill;
					frm.Controls.Add(this.grid);   
					frm.Controls.Add(pnl);   
					frm.ShowDialog();
					frm.Dispose();
					}
				// Read after the modal result window closes, so the logged time includes how long
				// that window stayed open.
				DateTime dt2 = System.DateTime.Now;
				// Appends one line per select run to the read-only result box, and starts fresh
				// when the box is empty.
				resultat.EditValue = resultat.EditValue == null || resultat.EditValue.ToString().Length == 0 ? "Brukt tid : " + (dt2-dt1).TotalMilliseconds.ToString() + " ms, antall rader : " + i_rows.ToString() : resultat.EditValue.ToString() + "\r\n" + "Brukt tid : " + (dt2-dt1).TotalMilliseconds.ToString() + " ms, antall rader : " + i_rows.ToString();
				}
			else
				{
				int i_rowsaffected = 0;
				// Non-queries log no timing; the affected row count comes back through the ref
				// argument.
				CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_sql);
				string s_res = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref i_rowsaffected);

				if(s_res != "OK")
					{
					System.Windows.Forms.MessageBox.Show(s_res);
					}
				else
					{
					System.Windows.Forms.MessageBox.Show(i_rowsaffected.ToString() + " objekter behandlet");
					}
				}
			}

		/// <summary>
		/// Exports the most recent result grid in the format named by ExcelExtension; any other
		/// value leaves the filter unset and writes no file.
		/// </summary>
		private void btn_xls_Click(object sender, EventArgs e)
			{
			SaveFileDialog dlg = new SaveFileDialog();
			if(FDVLib.cStartData.ExcelExtension == "XLS")
				{
				dlg.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*" ;
				}
			else if(FDVLib.cStartData.ExcelExtension == "XLSX")
				{
				dlg.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*" ;
				}

			dlg.FilterIndex = 1 ;
			dlg.RestoreDirectory = true ;
      
			if(dlg.ShowDialog() == DialogResult.OK)
				{
				string excelpath = dlg.FileName;

				if(FDVLib.cStartData.ExcelExtension == "XLS")
					{
					this.grid.ExportToXls(excelpath);
					}
				else if(FDVLib.cStartData.ExcelExtension == "XLSX")
					{
					this.grid.ExportToXlsx(excelpath);
					}
				}
			dlg.Dispose();
			dlg = null;
			}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			// Releases designer components; controls added at runtime are children of the form and
			// are disposed by the base class.
			if(disposing && components != null)
				{
				components.Dispose();
				}
			base.Dispose( disposing );
			}

		/// <summary>
		/// Lays out the editor, the read-only result box and the buttons, with captions looked up
		/// by message key. The node constructor relabels savereport and savedatalist afterwards, so
		/// this must run first.
		/// </summary>
		private void InitializeComponent()
			{
			this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
			this.resultat = new DevExpress.XtraEditors.MemoEdit();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.resultat.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton2
			// 
			this.simpleButton2.Location = new System.Drawing.Point(620, 60);
			this.simpleButton2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.simpleButton2.Name = "simpleButton2";
			this.simpleButton2.Size = new System.Drawing.Size(300, 28);
			this.simpleButton2.TabIndex = 4;
			this.simpleButton2.Text = FDVLib.cJTApplicationText.GetUserMessage("RUNCMD");
			this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(10, 30);
			this.labelControl2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(90, 16);
			this.labelControl2.TabIndex = 5;
			this.labelControl2.Text = FDVLib.cJTApplicationText.GetUserMessage("SQLCMD") + ":";
			// 
			// memoEdit1
			// 
			this.memoEdit1.Location = new System.Drawing.Point(10, 60);
			this.memoEdit1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.memoEdit1.Name = "memoEdit1";
			this.memoEdit1.Size = new System.Drawing.Size(600, 600);
			this.memoEdit1.TabIndex = 7;
			// 
			// resultat
			// 
			this.resultat.Location = new System.Drawing.Point(10, 690);
			this.resultat.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.resultat.Name = "resultat";
			this.resultat.Size = new System.Drawing.Size(600, 90);
			this.resultat.Properties.ReadOnly = true;
			this.resultat.TabIndex = 8;
			// 
			// savedatalist
			// 
			this.savedatalist = new DevExpress.XtraEditors.SimpleButton();
			this.savedatalist.Location = new System.Drawing.Point(620, 90);
			this.savedatalist.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.savedatalist.Name = "savedatalist";
			this.savedatalist.Size = new System.Drawing.Size(300, 28);
			this.savedatalist.TabIndex = 4;
			this.savedatalist.Text = FDVLib.cJTApplicationText.GetUserMessage("SAVEUSERDL");
			this.savedatalist.Click += new System.EventHandler(this.savedatalist_Click);
			this.Controls.Add(this.savedatalist);
			// 
			// savereport
			// 
			this.savereport = new DevExpress.XtraEditors.SimpleButton();
			this.savereport.Location = new System.Drawing.Point(620, 120);
			this.savereport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.savereport.Name = "savereport";
			this.savereport.Size = new System.Drawing.Size(300, 28);
			this.savereport.TabIndex = 4;
			this.savereport.Text = FDVLib.cJTApplicationText.GetUserMessage("SAVESPECREP");
			this.savereport.Click += new System.EventHandler(this.savereport_Click);
			this.Controls.Add(this.savereport);
			// 
			// viewparam
			// 
			DevExpress.XtraEditors.SimpleButton viewparam = new DevExpress.XtraEditors.SimpleButton();
			viewparam.Location = new System.Drawing.Point(620, 150);
			viewparam.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			viewparam.Name = "viewparam";
			viewparam.Size = new System.Drawing.Size(300, 28);
			viewparam.TabIndex = 4;
			viewparam.Text = FDVLib.cJTApplicationText.GetUserMessage("SHOWREPPAR");
			viewparam.Click += new System.EventHandler(this.viewparam_Click);
			this.Controls.Add(viewparam);
			// 
			// showhelp
			// 
			DevExpress.XtraEditors.SimpleButton showhelp = new DevExpress.XtraEditors.SimpleButton();
			showhelp.Location = new System.Drawing.Point(620, 180);
			showhelp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			showhelp.Name = "showhelp";
			showhelp.Size = new System.Drawing.Size(300, 28);
			showhelp.TabIndex = 4;
			showhelp.Text = FDVLib.cJTApplicationText.GetUserMessage("SHOWHELP");
			showhelp.Click += new System.EventHandler(this.showhelp_Click);
			this.Controls.Add(showhelp);
			// 
			// cJTRunSQL
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(940, 790);
			this.Controls.Add(this.resultat);
			this.Controls.Add(this.memoEdit1);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.simpleButton2);
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "cJTRunSQL";
			this.Text = "cJTGenerateScript";
			((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.resultat.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

			}
		}
	}
