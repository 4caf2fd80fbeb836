/*
 * Shows a side panel listing the current user's saved job-plan searches and turns clicks on it
 * into search events. The constructor stores the connection, builds the job-plan panel and list
 * through CreateJPSearchPanel and CreateUserQueries(false), then adds the toolstrip.
 * CreateUserQueries keys each list item by the row's indeks, and both the click handler and
 * DeleteUserQuery read that key back as the query id. Toolstrip searches go through a new cJTEvent
 * whose finished event either reloads the list or stores lastSearch, and then forwards the event
 * to jtperformsearch listeners. The list must be built before any reload, because UpdatePanel and
 * DeleteUserQuery reuse lv_usrqry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using JTDBConn;
using JTLib;
using WELDEBEX;
using LanviZo;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;

using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
	/// <summary>
	/// Side panel that lists the user's saved job-plan searches (category 'JP', negative indeks).
	/// It starts searches and deletes saved ones. Listeners on jtperformsearch receive both the
	/// search requests and the finished-event results.
	/// </summary>
	public class cJobPlanForm : cJTPanelControl
	{
		#region private variables

		/// <summary>
		/// Delegate chain behind jtperformsearch. It is null while no listener is attached, so
		/// every raise checks it first.
		/// </summary>
		private EventHandler el;
		/// <summary>
		/// Set to "Search_JobPlan" before each search and read through UpdateEvent.
		/// </summary>
		private string updateevent;

		private JTDBConn.cDBConn activeconn;

		private cJTDevExToolStrip det_toolstrip;

		private DevExpress.XtraEditors.XtraUserControl uc_pan;
		/// <summary>
		/// Set by a list click and by any finished event other than Save or NodeUpdated. The
		/// "SearchEdit" button reopens it.
		/// </summary>
		private WELDEBEX.cUserQuery lastSearch;

		/// <summary>
		/// Replaced with a new DataSet on every load, so rows never accumulate between reloads.
		/// </summary>
		protected DataSet ds_queries;
		private System.Windows.Forms.ListView lv_usrqry;
		private cJTPanel jp_panel;
		#endregion

        /// <summary>
        /// Handlers are chained into el by hand. Removing a handler that was never added leaves el
        /// unchanged.
        /// </summary>
        public event EventHandler jtperformsearch
        {
            add { el = (EventHandler)Delegate.Combine(el, value); }
            remove { el = (EventHandler)Delegate.Remove(el, value); }
        }

		#region Public methods

        // Fra ToolStrip
        public void StartSearch(WELDEBEX.cUserQuery qry)
        {
            // PerformEvent may set cJTEvent.FormWindow, which is then cast to cObjectWindow to
            // preload the previous query. That only happens when UsePreviousSearch is "J".
            updateevent = "Search_JobPlan";

            cJTEvent newevent = new cJTEvent();
            // Each search gets its own cJTEvent, so each one's finished event comes back to this
            // panel separately.
            newevent.jteventfinished += new System.EventHandler(newevent_jteventfinished);

            newevent.PerformEvent("Search_JobPlan");

            // Hvis dette var et previus søk...
            if (qry != null)
            {
                if (cJTEvent.FormWindow != null)
                {
                    if (cStartData.GetJTParameter("UsePreviousSearch") == "J")
                    {
                        cObjectWindow wnd = (cObjectWindow)cJTEvent.FormWindow;
                        wnd.SetQuery(qry.QryList);

                        wnd.Text = cFunctions.GetFormText("Search_JobPlan", "");
                    }
                }
            }
        }

        /// <summary>
        /// Only reloads rows into lv_usrqry, which exists only after the full constructor has built
        /// the panel.
        /// </summary>
        public void UpdatePanel()
        {
            CreateUserQueries(true);
        }

		#endregion

		#region private methods

        private void CreateButtons(DataSet ds_queries)
        {
        }

        /// <summary>
        /// b_update false builds the list view, the header and the panel sizes once. True only
        /// reloads the rows into the existing list, so the panel must have been built before.
        /// </summary>
        private void CreateUserQueries(bool b_update)
        {
            string s_ok = "OK";
            int totheight = 55;

            try
            {
                ds_queries = new DataSet();
                // Quotes in the user name are doubled to fit SQL literal syntax. brukerid '%' rows
                // are shared with every user.
                s_ok = this.activeconn.GetDataSet(ref ds_queries, "brukersporringer", "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, sql_tekst, objvariant, objtabell from brukersporringer where (upper(brukerid) = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "' or brukerid = '%') and kategori = 'JP' and indeks < 0 order by navn");
                // GetDataSet reports failure as text rather than throwing. Wrapping it in
                // cDBException routes it to the JTMessage catch below.
                if (s_ok != "OK")
                    throw new cDBException(s_ok);

                if (!b_update)
                {
                    totheight = 150;

                    lv_usrqry = new ListView();
                    lv_usrqry.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    lv_usrqry.Dock = DockStyle.Fill;

                    lv_usrqry.SmallImageList = new ImageList();
                    // The list holds a single image, at index 0, which every item uses through the
                    // third argument of Items.Add.
                    lv_usrqry.SmallImageList.Images.Add(cLanviZo.GetJTImage("Ordre"));
                    lv_usrqry.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;

                    lv_usrqry.View = View.List;
                    lv_usrqry.Click += new EventHandler(lv_usrqry_Click);

                    lv_usrqry.ContextMenuStrip = new ContextMenuStrip();

                    ToolStripMenuItem m_delete = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("TBMDeleteUserQuery"));
                    m_delete.Image = cLanviZo.GetJTImage("Delete");
                    // This tag is matched in ContextMenuStrip_ItemClicked, so the two strings must
                    // stay identical.
                    m_delete.Tag = "DeleteSearch";
                    lv_usrqry.ContextMenuStrip.Items.Add(m_delete);
                    lv_usrqry.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);

                    // The Fill-docked list is added before the Top-docked header, so the header
                    // keeps its 30 pixels and the list fills the rest.
                    jp_panel.Controls.Add(lv_usrqry);

                    cJTLabel lab_header = new cJTLabel();
                    lab_header.Dock = DockStyle.Top;
                    lab_header.Font = cJTFonts.JTBoldFont((float)(cJTFonts.JTFontSize + 2));
                    lab_header.Text = cJTApplicationText.GetUserMessage("MYSHORTCUTS");
                    lab_header.AutoSizeMode = LabelAutoSizeMode.None;
                    lab_header.Height = 30;
                    jp_panel.Controls.Add(lab_header);

                    jp_panel.Height = totheight;
                    jp_panel.Width = cJTWinLayout.DetailWidth;

                    // The control's height is the panel height plus the header: 150 + 30 = 180
                    // pixels.
                    this.Height = totheight + lab_header.Height;
                }
                else
                {
                    lv_usrqry.Items.Clear();
                }

                // With zero rows the list stays empty. On the update path it was already cleared
                // above.
                if (ds_queries.Tables["brukersporringer"].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in ds_queries.Tables["brukersporringer"].Rows)
                    {
                        // Each item's key is the indeks value, which is what delete and click
                        // later read back as the query id.
                        lv_usrqry.Items.Add(dr["indeks"].ToString(), dr["navn"].ToString(), 0);
                    }
                }
            }
            catch (cDBException er)
            {
                cUserMessage.ShowMessage(er.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string sender_tag = e.ClickedItem.Tag.ToString();

            switch (sender_tag)
            {
                case "DeleteSearch":
                    DeleteUserQuery();
                    break;
                default:
                    break;
            }
        }

        private void DeleteUserQuery()
        {
            string s_ok = "OK";

            try
            {
                // Only a single selected item is deleted. The list is reloaded either way.
                if (lv_usrqry.SelectedItems.Count == 1)
                {
                    // Name is the key given to Items.Add, which is the row's indeks.
                    string s_index = lv_usrqry.SelectedItems[0].Name;

                    long l_index;
                    // The index is parsed to a number before it goes into the SQL, so only numeric
                    // text reaches the statement.
                    if (long.TryParse(s_index, out l_index))
                    {
                        // Example: the key "-12" parses to -12, which deletes the JP row with
                        // indeks -12.
                        string s_del = "delete from brukersporringer where kategori = 'JP' and indeks = " + l_index.ToString();

                        // The command must be prepared before ExecuteDeleteSQL runs it. Commit is
                        // reached only after it returns "OK".
                        this.activeconn.NewDeleteCommand(s_del);

                        int i_rowsaffected = 0;

                        s_ok = this.activeconn.ExecuteDeleteSQL(ref i_rowsaffected);
                        if (s_ok != "OK")
                            throw new cDBException(s_ok);

                        this.activeconn.Commit();
                    }
                }

                // Runs whether or not anything was deleted, so the list always matches the
                // database afterwards.
                CreateUserQueries(true);
            }
            catch (cDBException er)
            {
                cUserMessage.ShowMessage(er.JTMessage);
                // Any failure rolls back the delete so the uncommitted change is dropped.
                activeconn.Rollback();
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
                activeconn.Rollback();
            }
        }

        private void lv_usrqry_Click(object sender, EventArgs e)
        {
            // Without a listener a click does nothing, and lastSearch is not updated.
            if (el != null)
            {
                // Assumes an item is selected; clicking with no selection throws.
                string s_qryid = lv_usrqry.SelectedItems[0].Name;

                // Loads the saved query by the id read from the item key.
                cUserQuery dynqry = new cUserQuery(this.activeconn, s_qryid);

                updateevent = "Search_JobPlan";

                cJTSearchEventArgs se = new cJTSearchEventArgs(updateevent, null, dynqry);

                // Listeners receive the query in the event args. Unlike StartSearch, no cJTEvent
                // is started here.
                el(this, se);

                lastSearch = dynqry;
            }
        }

        private void CreateJPSearchPanel()
        {
            try
            {
                // jp_panel must exist before CreateUserQueries(false), which adds the list and
                // header to it.
                jp_panel = new cJTPanel();
                jp_panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                jp_panel.Dock = System.Windows.Forms.DockStyle.Top;

                this.uc_pan.Controls.Add(jp_panel);

                CreateUserQueries(false);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

		private void q_tst_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			if (el != null)
			{
				string s_qryid = e.ClickedItem.Tag.ToString();

				cUserQuery dynqry = new cUserQuery(this.activeconn, s_qryid);

				updateevent = "Search_JobPlan";

				cJTSearchEventArgs se = new cJTSearchEventArgs(updateevent, null, dynqry);

				el(this, se);
			}
		}

		private void lla_usq_Click(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Runs when a search started by StartSearch finishes. The args are cast to
		/// cJTSearchEventArgs, so the event must send that type.
		/// </summary>
		private void newevent_jteventfinished(object sender, System.EventArgs e)
		{
			// Save and NodeUpdated refresh the list. Any other result is kept as the last search
			// for "SearchEdit".
			if (((cJTSearchEventArgs)e).EventType == "Save" || ((cJTSearchEventArgs)e).EventType == "NodeUpdated")
			{
				CreateUserQueries(true);
			}
			else
			{
				lastSearch = ((cJTSearchEventArgs)e).Qry;
			}

			// Forwarded only after the panel has handled the event, so listeners see the reloaded
			// list or the updated lastSearch.
			if (el != null)
				el(this, e);
		}

		#endregion

		#region properties

		public string UpdateEvent
		{
			// Holds the last search event name. It stays null until a search is started.
			get{return this.updateevent;}
		}

		#endregion

		#region constructors

		/// <summary>
		/// Builds no controls and sets no connection, so the panel methods cannot run on an
		/// instance made this way.
		/// </summary>
		public cJobPlanForm()
		{
		}

		public cJobPlanForm(JTDBConn.cDBConn conn, WELDEBEX.cNodeType jtnode,
			string s_category, string s_event, object from_obj)
		{
			try
			{
				// Stored first, because CreateJPSearchPanel loads the saved queries through this
				// connection.
				this.activeconn = conn;

				uc_pan = new XtraUserControl();
				uc_pan.Dock = DockStyle.Fill;

				this.Controls.Add(uc_pan);

				base.TabIndex = 1;

				CreateJPSearchPanel();

				//Create Tools
				det_toolstrip = new cJTDevExToolStrip(conn, "JOBPLAN");
				// The handler switches on the clicked item's Tag string.
				det_toolstrip.ItemClicked += new EventHandler(det_toolstrip_ItemClicked);

				det_toolstrip.Dock = DockStyle.Top;
				det_toolstrip.TabIndex = 0;
				det_toolstrip.Location = new Point(0, 0);
				
				uc_pan.Controls.Add(det_toolstrip);

                this.Width = cJTWinLayout.DetailWidth;
			}
			catch (cDBException de)
			{
				cUserMessage.ShowMessage(de.JTMessage);
			}
			catch (Exception e)
			{
				cUserMessage.ExceptionHandling(e);
			}
		}

        private void det_toolstrip_ItemClicked(object sender, System.EventArgs e)
		{
			// The cast expects the DevExpress ItemClickEventArgs that the toolstrip raises, and
			// the clicked item must carry a Tag.
			string s_event = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();
			switch (s_event)
			{
				case "Search":
                    // Always starts from a new empty query on the stored connection.
                    StartSearch(new cUserQuery(this.activeconn));
					break;
                case "SearchEdit":
                    // Reopens the last search run from the list or returned by a finished event.
                    // Without one it starts an empty query.
                    if (this.lastSearch != null)
                        StartSearch(this.lastSearch);
                    else
                        StartSearch(new cUserQuery(this.activeconn));

                    break;

                case "GenJobPlan":
                    // The dialog is modal, and the using block disposes it once it closes.
                    using (cGenJPForm subform = new cGenJPForm(this.activeconn))
                    {
                        subform.ShowDialog();
                    }
                    break;
				default:
					break;
			}
		}

		#endregion

        /// <summary>
        /// Adds nothing of its own and passes disposal straight to the base panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
