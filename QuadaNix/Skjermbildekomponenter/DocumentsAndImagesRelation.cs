/*
 * Shows the document and image relations of one object in two grids, one in each panel of a split
 * container. Both grids are bound to one DataSet holding the tables objekt_rel_d and objekt_rel_i.
 * GetData fills each table from objekt_rel joined with t110dok_dokument when the DOKUMENT or MEDIA
 * module is on, and shows errors as messages instead of throwing. Toolbar clicks add rows for
 * created or picked items or delete selected rows, all in memory. UpdateAndSaveData stamps
 * ObjectID on the rows, and SaveData then writes deletions and insertions to objekt_rel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using WelriLix;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix.Skjermbildekomponenter
{
	/// <summary>
	/// Summary description for DocumentsAndImages.
	/// </summary>
	public class DocumentsAndImagesRelation : UserControl
	{
		/// <summary>
		/// Document grid, built with the "DOCREL" layout key.
		/// </summary>
		private cJTDetailGridControl documents;
		/// <summary>
		/// Image grid, built with the "IMGREL_LAY" layout key.
		/// </summary>
		private cJTDetailGridControl images;
		/// <summary>
		/// Shared by both grids; the row states decide what SaveData writes.
		/// </summary>
		private DataSet DocumentsAndImagesRelations;
		private SplitContainerControl splitContainerControl1;
		private IContainer components;

		/// <summary>
		/// Used as reltype in the document query and on new document rows; quotes are doubled in
		/// the query.
		/// </summary>
		public string DocumentRelationType { get; set; }
		/// <summary>
		/// Used in the same way for the image table.
		/// </summary>
		public string ImageRelationType { get; set; }
		public int ObjectID { get; set; }

		/// <summary>
		/// True if either table has pending edits.
		/// </summary>
		public bool HasChanges => DocumentsAndImagesRelations.HasChanges();

		public DocumentsAndImagesRelation()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must run before the grids are created, because they receive the DataSet by ref.
			CreateDataSet();
			
			// Each grid gets its own XtraUserControl host, and that host is placed in one of the
			// split panels.
			XtraUserControl uc1 = new XtraUserControl();
			uc1.Dock = System.Windows.Forms.DockStyle.Fill;
			documents = new cJTDetailGridControl(ref DocumentsAndImagesRelations, "DOCREL", ref uc1, 
                null, true);

			this.splitContainerControl1.Panel1.Controls.Add(uc1);

			XtraUserControl uc2 = new XtraUserControl();
			uc2.Dock = System.Windows.Forms.DockStyle.Fill;
			images= new cJTDetailGridControl(ref DocumentsAndImagesRelations, "IMGREL_LAY", ref uc2, 
                null, true);

			this.splitContainerControl1.Panel2.Controls.Add(uc2);

			this.Dock = DockStyle.Fill;

			if (documents != null)
			{
				documents.Name = "griddoc";
				((DevExpress.XtraGrid.Views.Grid.GridView)documents.MainView).OptionsView.RowAutoHeight = true;
				// Adding and deleting for this grid are done in griddoc_jttoolbarclicked below.
				documents.jttoolbarclicked += griddoc_jttoolbarclicked;
				documents.ShowGridGroupPanel = false;
				documents.HandleToolbarEvent = false;
			}
			if (images != null)
			{
				images.Name = "gridimg";
				// Adding and deleting for images are done in gridimg_jttoolbarclicked.
				images.jttoolbarclicked += gridimg_jttoolbarclicked;
				images.ShowGridGroupPanel = false;
				images.HandleToolbarEvent = false;
			}
		}


		/// <summary>
		/// Orette opp dataset 
		/// </summary>
		private void CreateDataSet()
		{
			DocumentsAndImagesRelations = new DataSet();

			DataTable t = HelpClasses.CreateDataTable("objekt_rel_d", "objekt_rel");
			t.Columns.Add(new DataColumn("dok_ref", typeof(string)));
			t.Columns.Add(new DataColumn("dok_tittel", typeof(string)));
			t.Columns.Add(new DataColumn("dok_type", typeof(string)));
			t.Columns.Add(new DataColumn("dok_filnavn", typeof(string)));
			t.Columns.Add(new DataColumn("doc_id", typeof(string)));
			t.Columns.Add(new DataColumn("external_url", typeof(string)));
			t.Columns.Add(new DataColumn("icon", typeof(byte[])));
			t.PrimaryKey = new DataColumn[2] {t.Columns["objectid1"], t.Columns["objectid2"] };
			DocumentsAndImagesRelations.Tables.Add(t);

			t = HelpClasses.CreateDataTable("objekt_rel_i", "objekt_rel");
			t.Columns.Add(new DataColumn("dok_tittel", typeof(string)));
			t.Columns.Add(new DataColumn("image_id", typeof(string)));
			t.Columns.Add(new DataColumn("image", typeof(byte[])));
			t.PrimaryKey = new DataColumn[2] {t.Columns["objectid1"], t.Columns["objectid2"] };
			DocumentsAndImagesRelations.Tables.Add(t);
		}


		/// <summary>
		/// Oppdatere datamodellen og vise det på griden
		/// </summary>
		public void GetData()
		{
			try
			{
				if (cStartData.CheckModule("DOKUMENT"))
				{
					var commandText = "select objekt_rel.objectid1, objekt_rel.objectid2, objekt_rel.reltype, t110dok_dokument.dok_ref, t110dok_dokument.dok_tittel, t110dok_dokument.dok_type, t110dok_dokument.dok_filnavn, t110dok_dokument.doc_id, t110dok_dokument.external_url from objekt_rel " +
										  $"inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid where objekt_rel.objectid1 = {ObjectID} and objekt_rel.reltype = '{DocumentRelationType?.Replace("'", "''")}'";

					// Fills the named table in place; anything other than "OK" is the error text.
					string p_SQLErrTxt = ActiveDatabase.DatabaseHandler.GetDataSet(DocumentsAndImagesRelations, "objekt_rel_d", commandText);
					if (p_SQLErrTxt != "OK")
						throw new DatabaseException(p_SQLErrTxt);

					HelpClasses.GetDocIcons(ref DocumentsAndImagesRelations, "objekt_rel_d");
				}

				if (cStartData.CheckModule("MEDIA"))
				{
					var commandText = "select objekt_rel.objectid1, objekt_rel.objectid2, objekt_rel.reltype, t110dok_dokument.dok_tittel, t110dok_dokument.image_id from objekt_rel " +
										$"inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid where objekt_rel.objectid1 = {ObjectID} and objekt_rel.reltype = '{ImageRelationType?.Replace("'", "''")}'";

					string p_SQLErrTxt = ActiveDatabase.DatabaseHandler.GetDataSet(DocumentsAndImagesRelations, "objekt_rel_i", commandText);
					if (p_SQLErrTxt != "OK")
						throw new DatabaseException(p_SQLErrTxt);

					HelpClasses.GetImages(ref DocumentsAndImagesRelations, "objekt_rel_i");
				}
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage, cStartData.JTFormTitle);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message, cStartData.JTFormTitle);
			}
		}


		/// <summary>
		/// Oppdatere objektid i datamodellen
		/// </summary>
		public void UpdateAndSaveData()
		{
			DataTable t = DocumentsAndImagesRelations.Tables["objekt_rel_d"];
			UpdateObjectIdForDataTable(t);

			t = DocumentsAndImagesRelations.Tables["objekt_rel_i"];
			UpdateObjectIdForDataTable(t);

			SaveData();
		}


		/// <summary>
		/// Hjelpe metode for å oppdatere datamodellen
		/// </summary>
		/// <param name="p_DocTable"></param>
		private void UpdateObjectIdForDataTable(DataTable p_DocTable)
		{
			foreach (DataRow r in p_DocTable.Rows)
			{
				if (r.RowState != DataRowState.Deleted)
					r["objectid1"] = ObjectID;
			}
		}


        /// <summary>
        /// Lagre relasjonen
        /// </summary>
        public void SaveData()
		{
			HelpClasses.DeleteFromTable(DocumentsAndImagesRelations, "objekt_rel_d", "objekt_rel", null,
				new List<string> {"dok_ref", "dok_tittel", "dok_type", "dok_filnavn", "doc_id", "external_url", "icon"});
			HelpClasses.InsertIntoTable(DocumentsAndImagesRelations, "objekt_rel_d", "objekt_rel", null,
				new List<string> {"dok_ref", "dok_tittel", "dok_type", "dok_filnavn", "doc_id", "external_url", "icon"});

			HelpClasses.DeleteFromTable(DocumentsAndImagesRelations, "objekt_rel_i", "objekt_rel", null,
				new List<string> {"dok_tittel", "image_id", "image"});
			HelpClasses.InsertIntoTable(DocumentsAndImagesRelations, "objekt_rel_i", "objekt_rel", null,
				new List<string> { "dok_tittel", "image_id", "image" }); 

			DocumentsAndImagesRelations.AcceptChanges();
		}

        /// <summary>
        /// Legge til nye dokumentrelasjoner
        /// </summary>
		private void AddDocRel(ArrayList al_nodes)
		{
			if (al_nodes != null && al_nodes.Count > 0)
			{
				for (var i = 0; i < al_nodes.Count; i++)
				{
                    var docNode = (cNodeType) al_nodes[i];
					if (docNode != null)
                    {
                        DataRow newRow2 = DocumentsAndImagesRelations.Tables["objekt_rel_d"].NewRow();

						DataTable t = new DataTable();
						var commandText = "select doc_id, dok_ref, rev, dok_tittel, dok_type, dok_filnavn from t110dok_dokument where objectid = " + docNode.NodeCode;

						string p_SQLErrTxt = ActiveDatabase.DatabaseHandler.GetDataTable(t, commandText);
						if (p_SQLErrTxt != "OK")
							throw new DatabaseException(p_SQLErrTxt);

						newRow2["objectid2"] = docNode.NodeCode;
						newRow2["objectid1"] = ObjectID;
						newRow2["reltype"] = DocumentRelationType;

						if (t.Rows.Count > 0)
						{
							newRow2["doc_id"] = t.Rows[0]["doc_id"];
							newRow2["dok_ref"] = t.Rows[0]["dok_ref"];
							newRow2["rev"] = t.Rows[0]["rev"];
							newRow2["dok_tittel"] = t.Rows[0]["dok_tittel"];
							newRow2["dok_type"] = t.Rows[0]["dok_type"];
							newRow2["dok_filnavn"] = t.Rows[0]["dok_filnavn"];

							// The icon is taken from dok_filnavn only and stored as PNG bytes; an
							// empty name leaves icon unset.
							if (t.Rows[0]["dok_filnavn"].ToString().Length > 0)
							{ //legg til bildet for dokumentet

								var icoImage = cFDVImageRes.GetJTImage(cFunctions.GetDocumentFileIcon(t.Rows[0]["dok_filnavn"].ToString(), false));
								var ms = new System.IO.MemoryStream();
								icoImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
								newRow2["icon"] = ms.ToArray();
							}
						}
						DocumentsAndImagesRelations.Tables["objekt_rel_d"].Rows.Add(newRow2);
					}
				}
			}
		}


		/// <summary>
		/// Legge til nye bilderelasjoner
		/// </summary>
		private void AddImgRel(ArrayList al_nodes)
		{
			if (al_nodes != null && al_nodes.Count > 0)
			{
				for (var i = 0; i < al_nodes.Count; i++)
				{
					var docNode = (cNodeType) al_nodes[i];
					if (docNode != null)
					{
						var newRow2 = DocumentsAndImagesRelations.Tables["objekt_rel_i"].NewRow();

                        var imgId = 0;
						string p_SQLErrTxt = ActiveDatabase.DatabaseHandler.GetInteger(
							"select image_id from t110dok_dokument where objectid = " + docNode.NodeCode, ref imgId);

						if (p_SQLErrTxt != "OK")
							throw new DatabaseException(p_SQLErrTxt);

						newRow2["objectid2"] = docNode.NodeCode;
						newRow2["objectid1"] = ObjectID;
						newRow2["reltype"] = ImageRelationType;
						newRow2["image_id"] = imgId;
						newRow2["image"] = cImages.GetThumbnailToByte(ActiveDatabase.DatabaseHandler, imgId.ToString(), out p_SQLErrTxt);

						DocumentsAndImagesRelations.Tables["objekt_rel_i"].Rows.Add(newRow2);
					}
				}
			}
		}


        /// <summary>
        /// Toolbar-klick i griden for dokumenter
        /// </summary>
		private void griddoc_jttoolbarclicked(object sender, EventArgs e)
		{
			// A direct cast, so an event argument of any other type throws InvalidCastException.
			cJTEventArgs ev = (cJTEventArgs) e;

			if (ev.EventType.StartsWith("NewRel"))
			{
				ArrayList alSelectedNodes = null;

				if (ev.EventType == "NewRel_Doc" || ev.EventType == "NewRel_DocLink" || ev.EventType == "NewRel_DocTemplate")
				{
					//sjekk om brukeren har oppdateringsprivilegier til å skrive ny dokrelasjon
					if (cStartData.CheckUpdatePriv("dokument"))
					{
						//Opprett nytt dokument
						cJTSaveDocObject docsaver = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
						int newDocumentId = 0;
						if (docsaver.SaveNewDocObject("STD", 0, ref newDocumentId, "DOCUMENT", ev.EventType.Substring(7)) == "OK")
							alSelectedNodes = docsaver.SavedDocObjects;
					}
					else
						throw new Exception("NoPrivilegies");
				}
				else if (ev.EventType == "NewRel_DocFromDB")
				{
					//Søk etter dokumenter i DB
					if (cStartData.CheckSelectPriv("dokument"))
						alSelectedNodes =
							cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "JTDocS");
					else
						throw new Exception("NoPrivilegies");
				}

				AddDocRel(alSelectedNodes);
			}
			else if (ev.EventType == "Delete")
				((DevExpress.XtraGrid.Views.Grid.GridView) documents.MainView).DeleteSelectedRows();
		}


        /// <summary>
        /// Toolbar klick i griden for bilder
        /// </summary>
		private void gridimg_jttoolbarclicked(object sender, EventArgs e)
		{
			cJTEventArgs ev = (cJTEventArgs) e;

			if (ev.EventType.StartsWith("NewRel"))
			{
				ArrayList alSelectedNodes = null;

				if (ev.EventType == "NewRel_Image")
				{
					//sjekk om brukeren har oppdateringsprivilegier til å skrive ny bilderelasjon
					if (cStartData.CheckUpdatePriv("media"))
					{
						//Opprett nytt bilde
						cJTSaveDocObject docsaver = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
						int newDocumentId = 0;
						if (docsaver.SaveNewDocObject(cStartData.DefaultMetatype, 0, ref newDocumentId, "IMAGE", "Image") == "OK")
							alSelectedNodes = docsaver.SavedDocObjects;
					}
					else
						throw new Exception("NoPrivilegies");
				}
				else if (ev.EventType == "NewRel_ImageFromDB")
				{
					//Søk etter bilder i DB
					if (cStartData.CheckSelectPriv("media"))
						alSelectedNodes =
							cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "MDB");
					else
						throw new Exception("NoPrivilegies");
				}

				AddImgRel(alSelectedNodes);
			}
			else if (ev.EventType == "Delete")
				((DevExpress.XtraGrid.Views.Grid.GridView) images.MainView).DeleteSelectedRows();
		}


        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(533, 513);
            this.splitContainerControl1.SplitterPosition = 241;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // DocumentsAndImagesRelation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "DocumentsAndImagesRelation";
            this.Size = new System.Drawing.Size(533, 513);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
