/*
 * Builds the rental forecast grid from report parameters and keeps a per-user grid layout for it.
 * GenerateReport copies the cReportParams values into the form's filter properties and then,
 * depending on UseObjects and IsDetailReport, fills gridControl either from invoice row lists or
 * from a master/detail DataSet that FetchDataForOneTable builds over three table pairs. SetWhere
 * produces the shared year filter plus an optional nested exists clause on the lease, leaving a
 * "#leaout#" marker that FetchDataForOneTable replaces per table. Layout and group summaries are
 * written to bruker_xml when the form closes and read back by RestoreGridLayout, keyed by
 * "GRIDVIEW_" plus ReportName and the current user, so switching ReportName to the detail name
 * also switches the saved layout used.
 */
namespace ElneRel
{
    using FDVLib;
    using System;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;
    using ZenriVel;
    using FDVSQL;
    using System.Linq;
    using SummaryItemType = DevExpress.Data.SummaryItemType;

    public partial class RentalForecastReport
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, which string concatenation then turns into empty text.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Appends one master table's rows and its detail table's rows to dtmaster and dtdetail, so
        /// calling it once per table pair accumulates all pairs into the same two tables. The where
        /// text must begin with "where", because Substring(5) strips that word to reuse the
        /// condition inside the detail query's exists clause.
        /// </summary>
        private static void FetchDataForOneTable(string where, ref DataTable dtmaster, ref DataTable dtdetail, string table, string dettable)
        {
            string sqlstr;
            // Added for every table except lealog, giving those master rows batch_id, batch_ident
            // and date_run columns holding null.
            string qryExtra = ", null as batch_id, null as batch_ident, null as date_run ";
            // Correlated subquery that looks up the customer name in ecorep by the row's ecorep_id
            // and exposes it as customername.
            string qryExtra2 = ", (select name from ecorep where ecorep_id = " + table + ".ecorep_id) customername ";
            where = where.Replace("#leaout#", table);
            // where now names this table in place of #leaout#, so the lease filter built by
            // SetWhere correlates with this table's lealease_id.
            sqlstr = @"select " + table + ".* " + (table == "lealog" ? "" : qryExtra) + qryExtra2 + @" from " + table + " " + where;

            // Detail rows are kept only when a master row with the same leaout_id passes the same
            // filter, so details never outnumber their matching masters.
            string whereR = @"select " + dettable + ".* from " + dettable + " where exists (select 1 from " + table + " where " + table + ".leaout_id = " + dettable + ".leaout_id and " + where.Substring(5) + ")";

            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtmaster, sqlstr);
            // Only the detail fetch result is checked; any text other than "OK" is shown in a
            // message box and the method carries on.
            string errStr = HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtdetail, whereR);
            if (errStr != "OK") { MessageBox.Show(errStr); }
        }

        /// <summary>
        /// Filters on year only: with FromYear 2023 and ToYear 2024 a row passes when year is 2023
        /// or 2024, or, when year is null, when the year of date_due is. Months are not applied
        /// here; GetInvoiceOverview and GetInvoiceDetails filter them afterwards in memory.
        /// </summary>
        private void SetWhere(out string where)
        {
            where = "";

            // Three nesting levels: whereInv holds conditions on lealease, whereLines on the
            // contract line tables, and whereDetail on leaaddtype.
            string whereInv = "";
            string whereLines = "";
            string whereDetail = "";

            where = @"where ((year is not null and  year >= " + this.FromYear.ToString() + ") or (year is null and " + isyDBC.isyYearToInt("date_due") + " >= " + this.FromYear.ToString() + ")) and ((year is not null and  year <= " + this.ToYear.ToString() + ") or (year is null and " + isyDBC.isyYearToInt("date_due") + " <= " + this.ToYear.ToString() + "))";

            // Each filter is skipped when its property is null or empty, so an unset parameter
            // never narrows the result.
            if (!string.IsNullOrEmpty(this.BillingType))
            {
                whereInv = whereInv + " and lealease.leainv_type = '" + SqlQuote(this.BillingType) + "'";
            }
            if (!string.IsNullOrEmpty(this.ContractType))
            {
                whereInv = whereInv + " and lealease.lea_type = '" + SqlQuote(ContractType) + "'";
            }
            if (!string.IsNullOrEmpty(this.CaseWorker))
            {
                whereInv = whereInv + " and lealease.contr_fsuser_code = '" + SqlQuote(CaseWorker) + "'";
            }

            if (!string.IsNullOrEmpty(CostService))
            {
                whereDetail = whereDetail + " and leaaddtype.ecoserv_code = '" + SqlQuote(CostService) + "'";
            }
 
            int costCategoryId;
            // The category is used only when it parses as an integer and is then written unquoted;
            // "12" adds leaadd_id = 12, while "abc" is ignored without any message.
            if (!string.IsNullOrEmpty(CostCategory) && int.TryParse(CostCategory, out costCategoryId))
            {
                // tabellprefiks is a marker that is later replaced by leasepro, leaseadd and
                // leasesub in turn.
                whereLines = whereLines + " and tabellprefiks.leaadd_id = " + costCategoryId.ToString();
            }
            if (!string.IsNullOrEmpty(CostArticle))
            {
                whereLines = whereLines + " and tabellprefiks.article = '" + SqlQuote(CostArticle) + "'";
            }
            if (!string.IsNullOrEmpty(CostAccount))
            {
                whereLines = whereLines + " and tabellprefiks.credit_ecoact_code = '" + SqlQuote(CostAccount) + "'";
            }
            if (!string.IsNullOrEmpty(CostCenter))
            {
                whereLines = whereLines + " and tabellprefiks.ecocost_code = '" + SqlQuote(CostCenter) + "'";
            }
            if (!string.IsNullOrEmpty(ProjectCode))
            {
                whereLines = whereLines + " and tabellprefiks.prosj_ref = '" + SqlQuote(ProjectCode) + "'";
            }

            // The service code is reached through leaaddtype, matched on the line's leaadd_id, so
            // it nests inside the line conditions.
            if (!string.IsNullOrEmpty(whereDetail))
            {
                whereLines = whereLines + @" and exists (select 1 from leaaddtype where leaaddtype.leaadd_id = tabellprefiks.leaadd_id " + whereDetail  + ")";
            } 

            // A lease passes when at least one of its leasepro, leaseadd or leasesub lines meets
            // all line conditions together; the three are joined by union inside one exists.
            if (whereLines.Length > 0)
            {
                whereInv = whereInv + @" and exists ( select 1 from leasepro where leasepro.lealease_id = lealease.lealease_id " + whereLines.Replace("tabellprefiks", "leasepro") +
                    @" union select 1 from leaseadd where leaseadd.lealease_id = lealease.lealease_id " + whereLines.Replace("tabellprefiks", "leaseadd")+
                    @" union select 1 from leasesub where leasesub.lealease_id = lealease.lealease_id " + whereLines.Replace("tabellprefiks", "leasesub") + ")";

            }

            // The lease clause is added only when some lease or line filter was given; #leaout# is
            // left in the text for the caller to replace with the current table name.
            if (whereInv.Length > 0)
            {
                where = where + " and exists (select 1 from lealease where lealease.lealease_id = #leaout#.lealease_id " + whereInv + ")";
            }
        }

        /// <summary>
        /// Loads the data and then shows the form modelessly; GetReportData below loads without
        /// showing.
        /// </summary>
        public void GetAndShowReportData(System.Collections.ArrayList a_where, System.Collections.ArrayList a_sort)
        {
            GenerateReport(a_where, a_sort);
            this.Show();
        }
        public void GetReportData(System.Collections.ArrayList a_where, System.Collections.ArrayList a_sort)
        {
            GenerateReport(a_where, a_sort);
        }

        private void GenerateReport(System.Collections.ArrayList a_where, System.Collections.ArrayList a_sort)
        {
            cReportParams parms = new cReportParams(a_where, a_sort);

            // Only the value "J" selects the detail report; any other value, including a missing
            // one, gives the overview.
            IsDetailReport = (parms.GetParam("visdetaljer") == "J");

            BillingType = parms.BillingType;
            CaseWorker = parms.CaseWorker;

            // Years default to the current year and months to 1 and 12, so with no parameters the
            // report covers the whole current year. Convert.ToInt32 throws on non-numeric text.
            FromYear = DateTime.Now.Year;
            ToYear = DateTime.Now.Year;

            if (!string.IsNullOrEmpty(parms.AarFra))
            {
                FromYear = Convert.ToInt32(parms.AarFra);
            }
            if (!string.IsNullOrEmpty(parms.AarTil))
            {
                ToYear = Convert.ToInt32(parms.AarTil);
            }

            if (!string.IsNullOrEmpty(parms.MndFra))
            {
                FromMonth = Convert.ToInt32(parms.MndFra);
            }
            else
            {
                FromMonth = 1;
            }
            if (!string.IsNullOrEmpty(parms.MndTil))
            {
                ToMonth = Convert.ToInt32(parms.MndTil);
            }
            else
            {
                ToMonth = 12;
            }
            ContractType = parms.ContractType;
            CostCategory = parms.CostCategory;
            CostArticle = parms.CostArticle;
            CostAccount = parms.CostAccount;
            CostCenter = parms.CostCenter;
            CostOrg = parms.CostOrg;
            CostService = parms.CostService;
            ProjectCode = parms.ProjectCode;

            // UseObjects is set true by the constructor, so the object path is used unless a
            // caller changes it.
            if (this.UseObjects == true)
            {
                SetDataSourceWithObjects();
            }
            else
            {
                SetDataSourceWithDirectDatabaseAccess();
            }

        }

        /// <summary>
        /// The overview uses the same object list as SetDataSourceWithObjects; only the detail
        /// report reads the DataSet directly.
        /// </summary>
        private void SetDataSourceWithDirectDatabaseAccess()
        {
            if (IsDetailReport == false)
            {
                gridControl.DataSource = GetInvoiceOverview().OrderBy(invrow => invrow.ContractNumber).ThenBy(invrow => invrow.InvoicingPeriod);
            }
            else
            {
                // Setting ReportName before binding also updates the window caption and makes
                // layout saving and restoring use the detail report's key.
                ReportName = "RENTALFORECASTDETAIL";
                gridControl.DataSource = GetInvoiceDetailsDatabase();
                // DataMember picks the master table; detail rows appear under each master through
                // the lealog_lealogdet relation on leaout_id.
                gridControl.DataMember = "lealog";
            }
        }

        private void SetDataSourceWithObjects()
        {
            if (IsDetailReport == false)
            {
                // Rows are ordered by contract number and then by period within the year range
                // already filtered.
                gridControl.DataSource = GetInvoiceOverview().OrderBy(invrow => invrow.ContractNumber).ThenBy(invrow => invrow.InvoicingPeriod);
            }
            else
            {
                ReportName = "RENTALFORECASTDETAIL";
                // Detail rows use the same ordering, by contract number and then period.
                gridControl.DataSource = GetInvoiceDetails().OrderBy(invrow => invrow.ContractNumber).ThenBy(invrow => invrow.InvoicingPeriod);
            }
        }

        /// <summary>
        /// Shows one contract's forecast as a modal dialog. LealeaseId is stored so
        /// UpdateForecast_ItemClick can recalculate the same contract later.
        /// </summary>
        public void GetAndShowReportData(int lealeaseID)
        {
            LealeaseId = lealeaseID;
            // liste
            IsDetailReport = false;
            if (IsDetailReport)
            {
                gridControl.DataSource = GetInvoiceDetail(lealeaseID).OrderBy(invrow => invrow.ContractNumber).ThenBy(invrow => invrow.InvoicingPeriod);
            }
            else
            {
                // InvoicingYear is included in the ordering because the single-contract query can
                // return several years when ShowPrognosisForContractAllYears is set.
                gridControl.DataSource = GetInvoiceOverview(lealeaseID).OrderBy(invrow => invrow.ContractNumber).ThenBy(invrow => invrow.InvoicingYear).ThenBy(invrow => invrow.InvoicingPeriod);
            }

            this.ShowDialog();
        }

        /// <summary>
        /// For one customer ID only, renames the captions of the cost columns that exist in the
        /// view; columns that are absent are skipped and other customers keep the default captions.
        /// </summary>
        private void AdjustReportAccordingToCustomer(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            if (FDVLib.cStartData.CustomerID == "5337")
            {
                if (view.Columns["CostAccount"] != null)
                {
                    view.Columns["CostAccount"].Caption = "Art";
                }
                if (view.Columns["CostService"] != null)
                {
                    view.Columns["CostService"].Caption = "Kostra";
                }
                if (view.Columns["CostCenter"] != null)
                {
                    view.Columns["CostCenter"].Caption = "Anlegg";
                }
                if (view.Columns["CostOrg"] != null)
                {
                    view.Columns["CostOrg"].Caption = "Kostnadssted";
                }
                if (view.Columns["CostCategory"] != null)
                {
                    view.Columns["CostCategory"].Caption = "Kategorikode";
                }
                if (view.Columns["CostCategoryDescription"] != null)
                {
                    view.Columns["CostCategoryDescription"].Caption = "Kategori";
                }
            }
        }

        /// <summary>
        /// Reads the grpsum text stored beside a saved layout, in the "{Type;Field}{Type;Field}"
        /// form SaveGridLayout writes, and adds each group summary the view does not already have.
        /// </summary>
        private void AddSavedSummaries(DevExpress.XtraGrid.Views.Grid.GridView gw, int id)
        {
            // Add summary regions if not already defined
            string grpsum = HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + id.ToString()).ToString();

            if (grpsum.Length > 0)
            {
                bool finished = false;

                // Define current summaries
                System.Collections.Generic.List<string> sums = new System.Collections.Generic.List<string>();

                // Lists existing summaries as "Type;Field" so they can be compared with the stored
                // ones; a Count with no field is written "Count;All".
                foreach (DevExpress.XtraGrid.GridSummaryItem gsi in gw.GroupSummary)
                {
                    if (gsi.SummaryType == SummaryItemType.Count)
                    {
                        if ((gsi.FieldName == null) || (gsi.FieldName.Length == 0))
                        {
                            sums.Add("Count;All");
                            continue;
                        }
                    }

                    if (gsi.FieldName != null && gsi.FieldName.Length > 0)
                    {
                        if (gsi.SummaryType == SummaryItemType.Average)
                        {
                            sums.Add("Average;" + gsi.FieldName);
                        }
                        else
                        {
                            if (gsi.SummaryType == SummaryItemType.Count)
                            {
                                sums.Add("Count;" + gsi.FieldName);
                            }
                            else
                            {
                                if (gsi.SummaryType == SummaryItemType.Max)
                                {
                                    sums.Add("Max;" + gsi.FieldName);
                                }
                                else
                                {
                                    if (gsi.SummaryType == SummaryItemType.Min)
                                    {
                                        sums.Add("Min;" + gsi.FieldName);
                                    }
                                    else
                                    {
                                        if (gsi.SummaryType == SummaryItemType.Sum)
                                        {
                                            sums.Add("Sum;" + gsi.FieldName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // For "{Sum;Amount}{Count;}": the first pass finds } at 11, takes "Sum;Amount" and
                // cuts the text to "{Count;}"; the second takes "Count;", whose empty column
                // becomes "Count;All"; the third finds no } and stops.
                while (finished == false)
                {
                    int slutt = grpsum.IndexOf("}");
                    // IndexOf gives -1 when no } is left, which ends the loop, as does a } at the
                    // very start.
                    if (slutt > 0)
                    {
                        // Starts at index 1 because each entry is expected to open with {.
                        string aktuell = grpsum.Substring(1, slutt - 1);
                        string type = aktuell.Substring(0, aktuell.IndexOf(";"));
                        string kolonne = aktuell.Substring(aktuell.IndexOf(";") + 1);

                        string sumstr = type + ";" + kolonne;
                        if (type == "Count")
                        {
                            if ((kolonne == null) || (kolonne.Length == 0))
                            {
                                sumstr = "Count;All";
                            }
                        }

                        // Adding sumstr to sums as well means an entry repeated in the stored text
                        // is added only once.
                        if (sums.Contains(sumstr) == false)
                        {
                            {
                                DevExpress.XtraGrid.GridGroupSummaryItem gridSumItem = new DevExpress.XtraGrid.GridGroupSummaryItem();
                                gridSumItem.FieldName = kolonne;

                                sums.Add(sumstr);

                                if (type == "Max")
                                {
                                    gridSumItem.SummaryType = SummaryItemType.Max;
                                }
                                else
                                {
                                    if (type == "Min")
                                    {
                                        gridSumItem.SummaryType = SummaryItemType.Min;
                                    }
                                    else
                                    {
                                        if (type == "Average")
                                        {
                                            gridSumItem.SummaryType = SummaryItemType.Average;
                                        }
                                        else
                                        {
                                            if (type == "Count")
                                            {
                                                gridSumItem.SummaryType = SummaryItemType.Count;
                                            }
                                            else
                                            {
                                                if (type == "Sum")
                                                {
                                                    gridSumItem.SummaryType = SummaryItemType.Sum;
                                                }
                                            }
                                        }
                                    }
                                }

                                // A summary with an empty column name is not tied to any column
                                // footer.
                                if (kolonne.Length > 0)
                                {
                                    gridSumItem.ShowInGroupColumnFooter = gw.Columns[kolonne];
                                }
                                gw.GroupSummary.Add(gridSumItem);
                            }
                        }

                        // When fewer than two characters follow the }, the rest is dropped and the
                        // next pass ends the loop.
                        if (grpsum.Length > slutt + 2)
                        {
                            grpsum = grpsum.Substring(slutt + 1);
                        }
                        else
                        {
                            grpsum = "";
                        }

                    }
                    else
                    {
                        finished = true;
                    }
                }

                // Group footers are kept always visible so the restored group summaries can be
                // seen.
                gw.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;

            }

        }

        /// <summary>
        /// Runs only when the SaveReportGridViewLayoutAuto parameter is set. The document id found
        /// by layout name and user is 0 when nothing was saved, and then the grid keeps its current
        /// layout.
        /// </summary>
        private void RestoreGridLayout()
        {
            if (cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto") == true)
            {
                DevExpress.XtraGrid.Views.Grid.GridView gv = null;

                if (this.gridControl != null)
                {
                    gv = this.gridControl.MainView as DevExpress.XtraGrid.Views.Grid.GridView;
                }

                if (gv != null)
                {
                    int id = 0;
                    id = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlQuote(ReportName) + "' and brukerid = '" + SqlQuote(FDVLib.cStartData.JTUser) + "'");

                    if (id != 0)
                    {
                        // Restore grid layout
                        MemoryStream stream = new MemoryStream();
                        cDBDoc.GetTextFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref stream, id, "BRUKER_XML");
                        if (stream.Length > 0)
                        {
                            // The stream is rewound because reading from the database leaves its
                            // position at the end.
                            stream.Position = 0;
                            gv.RestoreLayoutFromStream(stream);

                            // Reset summaries
                            AddSavedSummaries(gv, id);
                        }

                    }

                }

            }

        }

        /// <summary>
        /// Saves the layout whenever the form closes, whatever the SaveReportGridViewLayoutAuto
        /// setting.
        /// </summary>
        private void RentalForeCastReport_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveGridLayout();
        }

        private void SaveGridLayout()
        {
            DevExpress.XtraGrid.Views.Grid.GridView gv = null;
            if (this.gridControl != null)
            {
                gv = this.gridControl.MainView as DevExpress.XtraGrid.Views.Grid.GridView;
            }
            if (gv != null)
            {
                MemoryStream stream = new MemoryStream();
                int id = 0;

                gv.SaveLayoutToStream(stream, DevExpress.Utils.OptionsLayoutBase.FullLayout);
                if (stream.Length > 0)
                {
                    string grpsums = "";
                    if (gv.GroupSummary.Count > 0)
                    {
                        foreach (DevExpress.XtraGrid.GridSummaryItem gsi in gv.GroupSummary)
                        {
                            // Writes entries such as "{Sum;Amount}"; a Count without a field
                            // becomes "{Count;}", which AddSavedSummaries reads back as
                            // "Count;All".
                            grpsums = grpsums + "{" + gsi.SummaryType.ToString() + ";" + gsi.FieldName + "}";
                        }
                    }

                    // Save grid layout
                    id = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlQuote(ReportName) + "' and brukerid = '" + SqlQuote(FDVLib.cStartData.JTUser) + "'");
                    // With no saved row, a new bruker_xml record is inserted and then tagged with
                    // layout name, summaries and user; otherwise the layout blob and grpsum of the
                    // existing row are overwritten.
                    if (id == 0)
                    {
                        cDBDoc.InsertUserXML(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref id, stream, "xml", "");
                        if (id != 0)
                        {
                            HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = 'GRIDVIEW_" + SqlQuote(ReportName) + "', grpsum = '" + SqlQuote(grpsums) + "', brukerid = '" + SqlQuote(FDVLib.cStartData.JTUser) + "' where document = " + id.ToString());
                        }
                    }
                    else
                    {
                        cDBDoc.UpdateBlobText(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref stream, id, "BRUKER_XML", "DOCUMENT", null);

                        HelpClasses.RunUpdateCommand("update bruker_xml set grpsum = '" + SqlQuote(grpsums) + "' where document = " + id.ToString());

                    }
                }
            }
        }

        /// <summary>
        /// Builds a print preview of the grid as it currently appears, including grouping and
        /// visible columns.
        /// </summary>
        private void PrintReport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraPrinting.PrintingSystem printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem();
            DevExpress.XtraPrinting.PrintableComponentLink linkMainReport =
                new DevExpress.XtraPrinting.PrintableComponentLink(printingSystem1);

            linkMainReport.Component = gridControl;
            linkMainReport.CreateDocument();

            printingSystem1.PreviewFormEx.Show();

        }

        /// <summary>
        /// Recalculates the forecast for the contract in LealeaseId and reloads the overview for
        /// it. GetAndShowReportData(int) is the only loader that leaves this button visible, and it
        /// is the one that sets LealeaseId.
        /// </summary>
        private void UpdateForecast_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Invoicing.Fakturering.UpdateOneContract(this.LealeaseId, null, false, true);

            // lister
            gridControl.DataSource = GetInvoiceOverview(LealeaseId).OrderBy(invrow => invrow.ContractNumber).ThenBy(invrow => invrow.InvoicingYear).ThenBy(invrow => invrow.InvoicingPeriod);
        }

        /// <summary>
        /// Clears grouping, removes the saved layout, reapplies the localized column setup and
        /// refits the columns. The form still saves its current layout on closing, so a new saved
        /// row is created then.
        /// </summary>
        private void ResetGridLayout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            gridView.ClearGrouping();
            // Deletes the saved layout for this report name for the current user only.
            HelpClasses.RunDeleteCommand("delete from bruker_xml where layouttype = 'GRIDVIEW_" + SqlQuote(ReportName) + "' and brukerid = '" + SqlQuote(FDVLib.cStartData.JTUser) + "'");

            if (localizationInfo != null)
            {
                localizationInfo.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)gridControl.MainView);
            }

            gridControl.RefreshDataSource();
            gridView.BestFitColumns();
        }

    }
}
