/*
 * Lists the documents linked to one object through objekt_rel rows of a given relation type in a
 * toolbar grid, and writes added or removed links back to objekt_rel in one database transaction.
 * The constructor builds an in-memory DataSet holding the single table objekt_rel_d and binds the
 * grid to it. GetData fills that table by joining objekt_rel with t110dok_dokument, then derives
 * an icon and a type for each row. Toolbar clicks add rows for new or picked documents or delete
 * the selected one, and these edits stay in the DataSet until SaveData. Callers set ObjectId,
 * DocumentRelationType and the optional filters before calling GetData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix.Skjermbildekomponenter
{
	public class DocumentRelationControl : XtraUserControl
	{
		/// <summary>
		/// Grid bound to documentRelationModel; its toolbar clicks are routed to
		/// DocumentGridControl_jttoolbarclicked.
		/// </summary>
		private cJTDetailGridControl documentGridControl;
		/// <summary>
		/// Holds objekt_rel_d, which loading, adding, deleting and saving all share; the row states
		/// in it decide what SaveData writes.
		/// </summary>
		private DataSet documentRelationModel;
		private IContainer components;

		/// <summary>
		/// Filters the relations GetData loads and is stored as reltype on new rows; single quotes
		/// are doubled before it goes into the SQL.
		/// </summary>
		public string DocumentRelationType { get; set; }
		public int ObjectId { get; set; }
		/// <summary>
		/// When true, AddDocumentRelations refuses documents whose file name does not end in .pdf.
		/// </summary>
		public bool PdfOnly { get; set; }
		/// <summary>
		/// InvoiceDateFrom, InvoiceDateTo and a non-zero ContractId must all be set for GetData to
		/// also load documents linked to the contract for those periods; if any one is missing the
		/// extra clause is left out.
		/// </summary>
		public DateTime? InvoiceDateFrom { get; set; }
		public DateTime? InvoiceDateTo { get; set; }
		public int ContractId { get; set; }

		public DocumentRelationControl()
		{
			InitializeComponent();
			Dock = DockStyle.Fill;
			// The model has to exist before the grid is created, because the grid control is
			// handed the DataSet.
			documentRelationModel = CreateDocumentRelationModel();
			CreateDocumentRelationGrid(documentRelationModel);
		}

		/// <summary>
		/// Does nothing if the DOKUMENT module is off. Throws DatabaseException with the handler's
		/// text when the query does not return "OK".
		/// </summary>
		public void GetData()
		{
			if (!cStartData.CheckModule("DOKUMENT"))
				return;

			DataTable table = documentRelationModel.Tables["objekt_rel_d"];
			var wheresql = "";
			if (InvoiceDateFrom != null)
			{
				// Both branches add an OR clause on the period. The range branch uses the key
				// year*100+month, so November of year Y up to February of year Y+1 compares
				// Y*100+11 through (Y+1)*100+2.
				if (InvoiceDateTo != null && ContractId != 0)
				{
					// From and To in the same month of the same year match only that single
					// period_number and period_year.
					if(InvoiceDateFrom.Value.Month == InvoiceDateTo.Value.Month && InvoiceDateFrom.Value.Year == InvoiceDateTo.Value.Year)
					{
						wheresql = " or (t110dok_dokument.period_number = " + InvoiceDateFrom.Value.Month + " and t110dok_dokument.period_year = " + InvoiceDateFrom.Value.Year + " and objekt_rel.objectid1 = " + ContractId + " and objekt_rel.reltype = 'LEALEASE_DOC')";
					}
					else
					{
						// Example: From in month 3 and To in month 5 gives period_number 3 to 5.
						// Year and month are compared together, so a period may span a year end.
						wheresql = " or ((t110dok_dokument.period_year * 100 + t110dok_dokument.period_number) >= " + (InvoiceDateFrom.Value.Year * 100 + InvoiceDateFrom.Value.Month) + " and (t110dok_dokument.period_year * 100 + t110dok_dokument.period_number) <= " + (InvoiceDateTo.Value.Year * 100 + InvoiceDateTo.Value.Month) + " and objekt_rel.objectid1 = " + ContractId +	" and objekt_rel.reltype = 'LEALEASE_DOC')";
					}
				}
			}
			// The OR clause follows the reltype condition without extra brackets, and AND binds
			// tighter in SQL. So a row matches either the ObjectId and DocumentRelationType pair
			// or the contract period clause.
			var commandText = string.Format(
				"select objekt_rel.objectid1, objekt_rel.objectid2, objekt_rel.reltype, t110dok_dokument.dok_ref, t110dok_dokument.rev, t110dok_dokument.dok_tittel, t110dok_dokument.dok_type, t110dok_dokument.dok_filnavn, t110dok_dokument.external_url, t110dok_dokument.doc_id from objekt_rel "+ 
				"inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid " +
				"where objekt_rel.objectid1 = {0} " +
				"and objekt_rel.reltype = '{1}' " +
				wheresql,  
				ObjectId.ToString(), DocumentRelationType?.Replace("'", "''")
			);

			// Fills the shared table in place; a result of "OK" marks success, and anything else
			// is the error text.
			var result = ActiveDatabase.DatabaseHandler.GetDataTable(table, commandText);
			if (result != "OK")
				throw new DatabaseException(result);

			// Both helpers fill only empty cells and then call AcceptChanges, so the derived
			// values do not count as pending edits.
			GetDocumentIcons(table);
			GetDocumentTypes(table);

			((DevExpress.XtraGrid.Views.Grid.GridView)documentGridControl.MainView).BestFitColumns();
		}

		public bool HasChanges()
		{
			return documentRelationModel.HasChanges();
		}

		/// <summary>
		/// Stamps the current ObjectId on added rows, so rows added before the id was known get it.
		/// It then deletes removed relations and inserts added ones in a single transaction. On
		/// DatabaseException the transaction is rolled back and the exception rethrown. Returns
		/// without saving if the DOKUMENT module is off.
		/// </summary>
		public void SaveData()
		{
			try
			{
				if (!cStartData.CheckModule("DOKUMENT"))
					return;

				foreach (DataRow row in documentRelationModel.Tables["objekt_rel_d"].Rows)
				{
					if (row.RowState == DataRowState.Added)
						row["objectid1"] = ObjectId;
				}

				string result = ActiveDatabase.DatabaseHandler.BeginTransaction();
				if (result != "OK")
					throw new DatabaseException(result);

				// Deletes run before inserts. The column list holds the display fields that sit on
				// top of the objekt_rel columns in this model.
				HelpClasses.DeleteFromTable(documentRelationModel, "objekt_rel_d", "objekt_rel", null,
						null);
				HelpClasses.InsertIntoTable(documentRelationModel, "objekt_rel_d", "objekt_rel", null,
						new List<string>
						{"dok_ref", "rev", "dok_tittel", "dok_type", "dok_filnavn", "external_url", "doc_id", "icon"});

				result = ActiveDatabase.DatabaseHandler.Commit();
				if (result != "OK")
					throw new DatabaseException(result);

				// AcceptChanges runs only after a successful commit, so after a failure the rows
				// keep their Added or Deleted state and a second call can write them again.
				documentRelationModel.AcceptChanges();

			}
			catch (DatabaseException)
			{
				ActiveDatabase.DatabaseHandler.Rollback();
				throw;
			}
		}

		/// <summary>
		/// Turns off the four add items and the delete item; the loaded rows stay visible.
		/// </summary>
		public void SetReadOnly()
		{
			documentGridControl.EnableToolbarItem("NewRel", false);
			documentGridControl.EnableToolbarItem("NewRel_Doc", false);
			documentGridControl.EnableToolbarItem("NewRel_DocFromDB", false);
			documentGridControl.EnableToolbarItem("NewRel_DocLink", false);
			documentGridControl.EnableToolbarItem("Delete", false);
		}

		/// <summary>
		/// Any NewRel event needs update privilege on DOKUMENT and throws "NoPrivilegies" without
		/// it. NewRel_Doc and NewRel_DocLink create a new document, while NewRel_DocFromDB opens
		/// the JTDocS lookup. Any other NewRel variant leaves the list empty, so nothing is added.
		/// </summary>
		private void DocumentGridControl_jttoolbarclicked(object sender, EventArgs e)
		{
			// Events that are not cJTEventArgs are ignored.
			if (!(e is cJTEventArgs eventArgs))
				return;

			if (eventArgs.EventType.StartsWith("NewRel"))
			{
				//sjekk om brukeren har oppdateringsprivilegier til å skrive ny dokrelasjon
				if (!cStartData.CheckUpdatePriv("DOKUMENT"))
					throw new Exception("NoPrivilegies");

				ArrayList documentNodes = new ArrayList();

				if (eventArgs.EventType == "NewRel_Doc" || eventArgs.EventType == "NewRel_DocLink")
				{
					//Opprett nytt dokument (pdf-format) eller dokumentlink
					cJTSaveDocObject documentSaver = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
					int newDocumentId = 0;
					// "NewRel_" has 7 characters, so Substring(7) turns "NewRel_DocLink" into
					// "DocLink". The saved objects are used only when the call returns "OK".
					if (documentSaver.SaveNewDocObject("STD", 0, ref newDocumentId, "DOCUMENT", eventArgs.EventType.Substring(7)) == "OK")
						documentNodes = documentSaver.SavedDocObjects;
				}
				else if (eventArgs.EventType == "NewRel_DocFromDB")
					//Søk etter dokumenter i DB
					documentNodes = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "JTDocS");

				AddDocumentRelations(documentNodes);
			}
			else if (eventArgs.EventType == "Delete")
			{
				//sjekk om brukeren har oppdateringsprivilegier til å slette ny dokrelasjon
				if (!cStartData.CheckUpdatePriv("DOKUMENT"))
					throw new Exception("NoPrivilegies");

				DeleteDocumentRelation();
			}
		}

		/// <summary>
		/// Reads each cNodeType's document row by NodeCode; entries of any other type and documents
		/// not found are skipped. A non-PDF document under PdfOnly shows a message and the loop
		/// continues. The key is objectid1 plus objectid2, so adding a document the table already
		/// holds throws ConstraintException from Rows.Add.
		/// </summary>
		private void AddDocumentRelations(ArrayList documentNodes)
		{
			if (documentNodes == null || documentNodes.Count == 0)
				return;

			DataTable relationTable = documentRelationModel.Tables["objekt_rel_d"];
			for (var i = 0; i < documentNodes.Count; i++)
			{
				if (documentNodes[i] is cNodeType documentNode)
				{
					var documentTable = new DataTable();
					var commandText = string.Format(
							"select doc_id, dok_ref, rev, dok_tittel, dok_type, dok_filnavn, external_url from t110dok_dokument where objectid = {0}", documentNode.NodeCode);

					var result = ActiveDatabase.DatabaseHandler.GetDataTable(documentTable, commandText);
					if (result != "OK")
						throw new DatabaseException(result);

					if (documentTable.Rows.Count != 0)
					{
						var documentRow = documentTable.Rows[0];
						// "Plan.PDF" passes because of ToLower, but "plan.docx" is refused.
						if (PdfOnly && !documentRow["dok_filnavn"].ToString().ToLower().EndsWith(".pdf"))
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("OnlyPdfAttachmentsAllowed"));
						}
						else
						{
							var newRelationRow = relationTable.NewRow();
							newRelationRow["objectid1"] = ObjectId;
							newRelationRow["objectid2"] = documentNode.NodeCode;
							newRelationRow["reltype"] = DocumentRelationType;
							newRelationRow["doc_id"] = documentRow["doc_id"];
							newRelationRow["dok_ref"] = documentRow["dok_ref"];
							newRelationRow["rev"] = documentRow["rev"];
							newRelationRow["dok_tittel"] = documentRow["dok_tittel"];
							newRelationRow["dok_type"] = documentRow["dok_type"];
							newRelationRow["dok_filnavn"] = documentRow["dok_filnavn"];
							newRelationRow["external_url"] = documentRow["external_url"];

							// Icon and type are set before Add, so the grid shows them straight
							// away.
							GetDocumentIcon(newRelationRow);
							GetDocumentType(newRelationRow);
							documentRelationModel.Tables["objekt_rel_d"].Rows.Add(newRelationRow);
						}
					}
				}
			}
		}

		/// <summary>
		/// Passes this control as the grid's parent. The icon, dok_tittel and dok_type columns are
		/// made read-only, since they come from the document rather than from the relation.
		/// </summary>
		private void CreateDocumentRelationGrid(DataSet documentRelationModel)
		{
			var c = this as XtraUserControl;
			documentGridControl = new cJTDetailGridControl(ref documentRelationModel, "DOCREL_DRC", ref c, null, true) {Name = "griddoc", HandleToolbarEvent = false};
			documentGridControl.jttoolbarclicked += DocumentGridControl_jttoolbarclicked;

			var gridView = (DevExpress.XtraGrid.Views.Grid.GridView)documentGridControl.MainView;
				gridView.OptionsView.RowAutoHeight = true;
				gridView.Columns.ColumnByFieldName("icon").OptionsColumn.AllowEdit = false;
				gridView.Columns.ColumnByFieldName("dok_tittel").OptionsColumn.AllowEdit = false;
				gridView.Columns.ColumnByFieldName("dok_type").OptionsColumn.AllowEdit = false;

			Controls.Add(documentGridControl);
			gridView.BestFitColumns();
		}

		/// <summary>
		/// Starts from the objekt_rel columns supplied by HelpClasses and adds the display columns.
		/// The icon column holds PNG bytes.
		/// </summary>
		private DataSet CreateDocumentRelationModel()
		{
			var model = new DataSet();
			var relationTable = HelpClasses.CreateDataTable("objekt_rel_d", "objekt_rel");
			relationTable.Columns.Add(new DataColumn("dok_ref", typeof(string)));
			relationTable.Columns.Add(new DataColumn("dok_tittel", typeof(string)));
			relationTable.Columns.Add(new DataColumn("dok_type", typeof(string)));
			relationTable.Columns.Add(new DataColumn("dok_filnavn", typeof(string)));
			relationTable.Columns.Add(new DataColumn("external_url", typeof(string)));
			relationTable.Columns.Add(new DataColumn("doc_id", typeof(string)));
			relationTable.Columns.Add(new DataColumn("icon", typeof(Byte[])));
			relationTable.PrimaryKey = new[]
			{relationTable.Columns["objectid1"], relationTable.Columns["objectid2"]};
			model.Tables.Add(relationTable);
			return model;
		}

		/// <summary>
		/// The reltype check and the confirmation text use the first selected row only;
		/// DeleteSelectedRows then removes every selected row.
		/// </summary>
		private void DeleteDocumentRelation()
		{
			var relationView = (DevExpress.XtraGrid.Views.Base.ColumnView)documentGridControl.MainView;
			var rows = relationView.GetSelectedRows();
			if (rows.Length == 0)
				return;

			var documentRow = relationView.GetRow(rows[0]) as DataRowView;
			// LEALEASE_DOC relations cannot be removed here; a message is shown instead.
			if (documentRow["reltype"].ToString() == "LEALEASE_DOC")
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCRELATEDTOCONTRACT"));
			}
			else
			{
				var userMessage = cJTApplicationText.GetUserMessage("ASKDELETE");
				if (cUserMessage.AskYesNoWithMessage(
						string.Format("{0} ({1} - {2})", userMessage, documentRow["dok_ref"],
								documentRow["dok_tittel"]), cStartData.JTAppMainName) == DialogResult.Yes)
					relationView.DeleteSelectedRows();
			}
		}

		/// <summary>
		/// external_url wins over dok_filnavn when it is not empty. If both are empty, icon is left
		/// unchanged.
		/// </summary>
		private void GetDocumentIcon(DataRow documentRelationRow)
		{
			var file = documentRelationRow["external_url"].ToString().Length > 0
					? documentRelationRow["external_url"].ToString()
					: documentRelationRow["dok_filnavn"].ToString();

			if (file.Length > 0)
			{ //legg til bildet for dokumentet
				var icoImage = WelriLix.cFDVImageRes.GetJTImage(cFunctions.GetDocumentFileIcon(file, false));
				var ms = new MemoryStream();
				icoImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				documentRelationRow["icon"] = ms.ToArray();
			}
		}

		/// <summary>
		/// Only rows with no icon get one, and AcceptChanges follows.
		/// </summary>
		private void GetDocumentIcons(DataTable documentRelationTable)
		{
			foreach (DataRow row in documentRelationTable.Rows)
				if (row["icon"] == DBNull.Value)
					GetDocumentIcon(row);

			documentRelationTable.AcceptChanges();
		}

		private void GetDocumentType(DataRow documentRelationRow)
		{
			var documentType = "";

			var dok_filnavn = documentRelationRow["external_url"].ToString().Length > 0
					? documentRelationRow["external_url"].ToString()
					: documentRelationRow["dok_filnavn"].ToString();

			dok_filnavn = dok_filnavn.ToLower();

			if (dok_filnavn.StartsWith("http://") || dok_filnavn.StartsWith("https://") ||
					dok_filnavn.StartsWith("www"))
			{
				documentType = cJTApplicationText.GetUserMessage("WEBSITE");
			}
			else if (Path.HasExtension(dok_filnavn))
				documentType = Path.GetExtension(dok_filnavn).TrimStart('.');

			documentRelationRow["dok_type"] = documentType;
		}

		/// <summary>
		/// Only rows whose dok_type is DBNull are computed, so a type stored in t110dok_dokument is
		/// kept as loaded.
		/// </summary>
		private void GetDocumentTypes(DataTable documentRelationTable)
		{
			foreach (DataRow row in documentRelationTable.Rows)
				if (row["dok_type"] == DBNull.Value)
					GetDocumentType(row);

			documentRelationTable.AcceptChanges();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			AutoScaleMode = AutoScaleMode.Font;
		}
	}
}
