/*
 * Renames the column captions of a DevExpress grid view for two customer IDs taken from
 * cStartData.CustomerID, using Norwegian labels for cost, rent and date columns. Every column is
 * looked up by field name and null-checked first, so a view that lacks some of these columns is
 * still handled. Any other customer ID leaves the view unchanged. The two branches differ: the
 * first renames Article, while the second hides it.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace FDVLib
{
    public class CustomerAdjusments
    {
        /// <summary>
        /// Call this after the view's columns exist, because columns added later keep their default
        /// captions.
        /// </summary>
        public static void AdjustReportAccordingToCustomer(GridView view)
        {
            // A null view is ignored rather than treated as an error.
            if (view == null)
                return;
            // CustomerID is compared as an exact string, so a value with padding or another format
            // matches neither branch.
            if (cStartData.CustomerID == "5337")
            {
                // In this branch CostAccount and Article both get the caption "Art", so a view
                // showing both has two columns with the same header.
                if (view.Columns["CostAccount"] != null)
                    view.Columns["CostAccount"].Caption = "Art";
                if (view.Columns["CostService"] != null)
                    view.Columns["CostService"].Caption = "Kostra";
                if (view.Columns["CostCenter"] != null)
                    view.Columns["CostCenter"].Caption = "Anlegg";
                if (view.Columns["CostOrg"] != null)
                    view.Columns["CostOrg"].Caption = "Kostnadssted";
                if (view.Columns["CostCategory"] != null)
                    view.Columns["CostCategory"].Caption = "Kategorikode";
                if (view.Columns["CostCategoryDescription"] != null)
                    view.Columns["CostCategoryDescription"].Caption = "Kategori";
                if (view.Columns["RentStartDate"] != null)
                    view.Columns["RentStartDate"].Caption = "Leie fra og med";
                if (view.Columns["RentEndDate"] != null)
                    view.Columns["RentEndDate"].Caption = "Utløpsdato";
                if (view.Columns["ExpirationDate"] != null)
                    view.Columns["ExpirationDate"].Caption = "Avsluttet";
                if (view.Columns["Article"] != null)
                    view.Columns["Article"].Caption = "Art";
                if (view.Columns["CostCategoryDescription"] != null)
                    view.Columns["CostCategoryDescription"].Caption = "Kategori";
            }
            else if (cStartData.CustomerID == "3503")
            {
                // The captions here differ from the first branch for the same fields; for example,
                // RentEndDate reads "Leie til og med" here and "Utløpsdato" there.
                if (view.Columns["CostAccount"] != null)
                    view.Columns["CostAccount"].Caption = "Konto";
                if (view.Columns["CostService"] != null)
                    view.Columns["CostService"].Caption = "Kapittel/Post";
                if (view.Columns["CostCenter"] != null)
                    view.Columns["CostCenter"].Caption = "Bygningens kostsenter";
                if (view.Columns["CostOrg"] != null)
                    view.Columns["CostOrg"].Caption = "Kostnadssted";
                if (view.Columns["CostCategory"] != null)
                    view.Columns["CostCategory"].Caption = "Kostnadstype";
                if (view.Columns["CostCategoryDescription"] != null)
                    view.Columns["CostCategoryDescription"].Caption = "Kostnadstypebeskrivelse";
                if (view.Columns["RentStartDate"] != null)
                    view.Columns["RentStartDate"].Caption = "Leie fra og med";
                if (view.Columns["RentEndDate"] != null)
                    view.Columns["RentEndDate"].Caption = "Leie til og med";
                if (view.Columns["ExpirationDate"] != null)
                    view.Columns["ExpirationDate"].Caption = "Utløpsdato";
                // Article is hidden rather than relabelled, but it stays in the view's column
                // collection.
                if (view.Columns["Article"] != null)
                    view.Columns["Article"].Visible = false;
            }
        }
    }
}
