/*
 * Serves a DevExpress grid that is shown as a grid view, a card view or a layout view, extending
 * GridSupport with this application's cell logic. The constructor records which view is active
 * through b_card and b_layout, keeps its GridControl, the connection and the grid type strings,
 * and every later handler reads them. The unbound-column handler and the report hook both go
 * through GetFormDSPValue. That method answers three cost codes with currency values from FDVLib
 * and hands every other code to base.GetDSPValue. The editor-validation handler builds a
 * validation code for the focused cell and checks the value through cObject.ValidateValue. A
 * value-changed handler refills a storage-location lookup, and Dispose drops the held references.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Layout;

using CommonLibraries.DatabaseManager;

using FDVLib;
using FDVSQL;
using SeldaNex;

namespace QuadaNix
{
    public class cJTGridSupport : GridSupport
    {
        public static ImageList listImages;
        /// <summary>
        /// Only one of these views drives focus lookups: card_view when b_card is set, layout_view
        /// when b_layout is set, and bas_view otherwise.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView bas_view;
        public DevExpress.XtraGrid.Views.Card.CardView card_view;
        public DevExpress.XtraGrid.Views.Layout.LayoutView layout_view;
        /// <summary>
        /// The GridControl of whichever view the constructor chose; GetFormDSPValue passes it to
        /// cFunctionKeys.GetForm to find the hosting form.
        /// </summary>
        public DevExpress.XtraGrid.GridControl par_gridcontr;

        /// <summary>
        /// Raised at the end of dgr_det_ValidatingEditor for every focused cell that has a tag,
        /// after this class has already set e.Valid and e.ErrorText, so subscribers can see or
        /// override that result.
        /// </summary>
        public event System.EventHandler jtgridcellvalidating;

        #region FORM DATA

        /// <summary>
        /// Dispatches on cell_tag.DSPSQL. Three cost codes return a currency-formatted string and
        /// also store the amount in d_plannedCons, d_ordredCons or d_accConsumed. Any other code
        /// returns base.GetDSPValue. currentnode, b_update and newvalue are used only by the base
        /// call.
        /// </summary>
        public object GetFormDSPValue(cControl cell_tag, System.Data.DataRow currentDataRow, cNodeType currentnode, bool b_update, object newvalue)
        {
            // Default result, which is the value returned if no branch assigns one.
            object val = string.Empty;

            string fct = cell_tag.DSPSQL;

            #region FORBRUK_OBJ_PLANLAGT
            // Planned cost keeps removed costs and leaves out final costs.
            if (fct == "FORBRUK_OBJ_PLANLAGT")
            {
                string frmType = "";
                bool b_persCost = true;
                bool b_ArtCost = true;
                bool b_DivCost = true;

                // Keep the removed costs in the result
                bool b_persCostRemoved = true;
                bool b_ArtCostRemoved = true;

                // Don't return the final costs.
                // Final costs are already included in the cost of the resources.
                bool b_persCostFinal = false;
                bool b_ArtCostFinal = false;

                // GetForm reports the hosting form's type through frmType. Only on a JTFormObject
                // form, cast to cEquipForm, do the form's include flags replace the defaults; on
                // any other form all three cost groups stay included.
                Control ctrl = cFunctionKeys.GetForm(this.par_gridcontr, ref frmType);

                if (ctrl != null && frmType == "JTFormObject")
                {
                    SeldaNex.cEquipForm frm = (SeldaNex.cEquipForm)ctrl;
                    b_persCost = frm.IncludePersCost;
                    b_ArtCost = frm.IncludeArtCost;
                    b_DivCost = frm.IncludeDivCost;
                }

                // The row must have aar, objid and konto columns, or the indexer throws.
                string component = currentDataRow["aar"].ToString();
                string objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                string konto = currentDataRow["konto"].ToString();

                // With an empty "aar" the lookup is skipped and the cost shows as zero.
                d_plannedCons = 0;
                if (component != null && component.Length > 0)
                {
                    d_plannedCons = FDVLib.cFunctions.GetResourceUsePlannedForObject(activeconn, component, objid, konto, b_persCost, b_ArtCost, b_DivCost, b_persCostRemoved, b_ArtCostRemoved, b_persCostFinal, b_ArtCostFinal);
                }

                // "{0:C}" formats with the current culture's currency, e.g. 1234.5 becomes
                // "$1,234.50" under en-US.
                val = String.Format("{0:C}", d_plannedCons);

            }
            #endregion FORBRUK_OBJ_PLANLAGT

            #region FORBRUK_OBJ_BESTILT
            else if (fct == "FORBRUK_OBJ_BESTILT")
            {
                // Ordered cost uses the same flag set as planned cost and differs only in the
                // FDVLib function it calls.
                string frmType = "";
                bool b_persCost = true;
                bool b_ArtCost = true;
                bool b_DivCost = true;

                // Keep the removed costs in the result
                bool b_persCostRemoved = true;
                bool b_ArtCostRemoved = true;

                // Don't return the final costs.
                // Final costs are already included in the cost of the resources.
                bool b_persCostFinal = false;
                bool b_ArtCostFinal = false;

                Control ctrl = cFunctionKeys.GetForm(this.par_gridcontr, ref frmType);

                if (ctrl != null && frmType == "JTFormObject")
                {
                    SeldaNex.cEquipForm frm = (SeldaNex.cEquipForm)ctrl;
                    b_persCost = frm.IncludePersCost;
                    b_ArtCost = frm.IncludeArtCost;
                    b_DivCost = frm.IncludeDivCost;
                }

                string component = currentDataRow["aar"].ToString();
                string objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                string konto = currentDataRow["konto"].ToString();

                // Reset first so that an empty aar yields zero instead of the previous call's
                // amount.
                d_ordredCons = 0;
                if (component != null && component.Length > 0)
                {
                    d_ordredCons = FDVLib.cFunctions.GetResourceUseOrderedForObject(activeconn, component, objid, konto, b_persCost, b_ArtCost, b_DivCost, b_persCostRemoved, b_ArtCostRemoved, b_persCostFinal, b_ArtCostFinal);
                }

                val = String.Format("{0:C}", d_ordredCons);
            }
            #endregion FORBRUK_OBJ_BESTILT

            #region FORBRUK_AKK
            else if (fct == "FORBRUK_AKK")
            {
                string frmType = "";
                bool b_persCost = true;
                bool b_ArtCost = true;
                bool b_DivCost = true;

                // Keep the removed costs in the result
                bool b_persCostRemoved = true;
                bool b_ArtCostRemoved = true;

                // Keep the final costs in the result
                bool b_persCostFinal = true;
                bool b_ArtCostFinal = true;

                Control ctrl = cFunctionKeys.GetForm(this.par_gridcontr, ref frmType);

                if (ctrl != null && frmType == "JTFormObject")
                {
                    SeldaNex.cEquipForm frm = (SeldaNex.cEquipForm)ctrl;
                    b_persCost = frm.IncludePersCost;
                    b_ArtCost = frm.IncludeArtCost;
                    b_DivCost = frm.IncludeDivCost;
                }

                string component = currentDataRow["aar"].ToString();
                string objid = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                string konto = currentDataRow["konto"].ToString();

                d_accConsumed = 0;
                if (component != null && component.Length > 0)
                {
                    d_accConsumed = FDVLib.cFunctions.GetAccResourceUsePlannedForObject(activeconn, component, objid, konto, b_persCost, b_ArtCost, b_DivCost, b_persCostRemoved, b_ArtCostRemoved, b_persCostFinal, b_ArtCostFinal);
                }

                val = String.Format("{0:C}", d_accConsumed);

            }
            #endregion FORBRUK_AKK

            else
            {
                // Every DSPSQL code other than the three above is resolved by GridSupport.
                val = base.GetDSPValue(cell_tag, currentDataRow, currentnode, b_update, newvalue);
            }
            
            return val;
        }

        #endregion

        #region CUSTOM UNBOUND CELL DATA

        /// <summary>
        /// Bind the unbound columns. Can be used to retrieve text for unboundcolumns displaying
        /// language codes (rowtexts)
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Custom event parameter that contains the column displaying a rowlanguage code (dataC)</param>
        public void dgr_det_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // When b_fetchunbound is false, the event leaves e untouched and the grid shows no
            // unbound data.
            if (b_fetchunbound == true)
            {
                cNodeType currentnode = null;
                System.Data.DataRow currentDataRow = null;

                // Get current node and datarow
                // Note detail grids may only send current row even when multi select

                GridColumn col = e.Column;

                // A DisplayColumn shows descriptive text for the code stored in the row field
                // named by c.FieldName, looked up with the SQL template in c.DSPSQL.
                if (col.Name == "DisplayColumn")
                {
                    if (col.Tag != null)
                    {
                        cControl c = (cControl)col.Tag;
                        currentDataRow = ((DataRowView)e.Row).Row;

                        object dateVal = currentDataRow[c.FieldName];

                        if (e.IsGetData == true && dateVal != null)
                        {
                            // An empty source value is shown as empty and no query is run.
                            if (dateVal.ToString() == string.Empty)
                            {
                                e.Value = string.Empty;
                                return;
                            }

                            string text = c.DSPSQL;
                            // Fills the template. beskrivelse_lang becomes beskrivelse_ plus the
                            // lowercased language suffix, and p_code_p becomes the code with its
                            // quotes doubled, e.g. O'Neil becomes O''Neil, so the literal stays
                            // intact.
                            text = text.Replace("beskrivelse_lang", "beskrivelse_" + FDVLib.cStartData.LangSuffix.ToLower());
                            text = text.Replace("p_code_p", dateVal.ToString().Replace("'", "''"));

                            string res_text = "OK";
                            // A non-OK result is turned into an exception and swallowed along with
                            // any other failure. In that case dateVal keeps the raw code, so the
                            // cell shows the code itself instead of its description.
                            try
                            {
                                string tempText = "";
                                res_text = activeconn.GetText(text, ref tempText);
                                if(res_text != "OK")
                                {
                                    throw new DatabaseException(res_text);
                                }
                                dateVal = tempText;
                            }
                            catch
                            {
                            }

                            e.Value = dateVal;
                            return;
                        }
                    }
                }
                else
                {
                    // Other unbound columns need a cNodeType. A cNodeType row is used as is, and a
                    // DataRowView row is wrapped into one using its table name. For a cNodeType
                    // row, currentDataRow stays null.
                    cControl c = (cControl)col.Tag;

                    if (e.Row.GetType() == typeof(cNodeType))
                    {
                        currentnode = (cNodeType)e.Row;
                    }
                    else if (e.Row.GetType() == typeof(DataRowView))
                    {
                        currentDataRow = ((DataRowView)e.Row).Row;
                        currentnode = new cNodeType(activeconn, currentDataRow, currentDataRow.Table.TableName);
                    }

                    // On a get, a null or empty result leaves e.Value unset.
                    if (e.IsGetData == true)
                    {
                        object returnvalue = GetFormDSPValue(c, currentDataRow, currentnode, false, null);

                        if (returnvalue != null
                            && returnvalue.ToString() != string.Empty)
                        {
                            e.Value = returnvalue;
                            return;
                        }
                    }
                    else if (e.IsSetData == true)
                    {
                        // On a set, the update call with b_update true runs only when the entered
                        // text is non-empty and either nothing is shown yet or the shown text
                        // differs. Otherwise ret stays null and that null is assigned to e.Value.
                        object currentDSPval = GetFormDSPValue(c, currentDataRow, currentnode, false, null);
                        object ret = null;

                        if (Convert.ToString(currentDSPval) == string.Empty || Convert.ToString(currentDSPval) != Convert.ToString(e.Value))
                        {
                            if (Convert.ToString(e.Value).Length > 0)
                            {
                                ret = GetFormDSPValue(c, currentDataRow, currentnode, true, e.Value);
                            }
                        }

                        // "NOTVALID" is the update's rejection result. The user is told, and the
                        // previously shown value is put back.
                        if (ret != null && ret.ToString() == "NOTVALID")
                        {
                            MessageBox.Show(cJTApplicationText.GetUserMessage("NOTVALIDVALUE"));
                            e.Value = currentDSPval;
                            return;
                        }
                        else
                            e.Value = ret;
                    }
                }
            }
        }

        #endregion

        #region Formdatacell_BeforePrint 
        /// <summary>
        /// Populates formdata datacells in reporting
        /// </summary>
        public object Formdatacell_BeforePrint(cControl ctl, System.Data.DataRow dr)
        {
            // Report cells pass no node, and both null and empty results become an empty string so
            // the report prints nothing.
            object ret = GetFormDSPValue(ctl, dr, null, false, null);

            if (ret != null)
            {
                if (ret.ToString() == string.Empty)
                {
                    return string.Empty;
                }
                else
                    return ret;
            }
            else
                return string.Empty;
        }
        #endregion

        #region CELL VALIDATE

        /// <summary>
        /// Validates the focused cell's edited value before the grid accepts it. Whether validation
        /// runs, and with which code, depends on the cell's field type and the grid type.
        /// </summary>
        public void dgr_det_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            bool b_validate = false;
            cControl cell_tag = null;
            
            // The active view is chosen in the same order as in the constructor: card first, then
            // layout, then grid. The column tag must be a cControl.
            if (b_card)
            {
                if (card_view.FocusedColumn != null)
                {
                    cell_tag = (cControl)card_view.FocusedColumn.Tag;
                }
            }
            else if (b_layout)
            {
                if (layout_view.FocusedColumn != null)
                {
                    cell_tag = (cControl)layout_view.FocusedColumn.Tag;
                }
            }
            else
            {
                if (bas_view.FocusedColumn != null)
                {
                    cell_tag = (cControl)bas_view.FocusedColumn.Tag;
                }
            }
            if (cell_tag != null)
            {
                string fct = cell_tag.ControlValidate;
                DataRow currentrow;
                if (b_card)
                {
                    currentrow = card_view.GetDataRow(card_view.FocusedRowHandle);
                }
                else if (b_layout)
                {
                    currentrow = layout_view.GetDataRow(layout_view.FocusedRowHandle);
                }
                else
                {
                    currentrow = bas_view.GetDataRow(bas_view.FocusedRowHandle);
                }
                // KODE fields are validated only for grid types PRIV_O_U, PRIV_A and PRIV_ADM, and
                // only when the value is not the "%" wildcard.
                if (cell_tag.FieldType == "KODE")
                {
                    if (s_gridtype == "PRIV_O_U" || s_gridtype == "PRIV_A" || s_gridtype == "PRIV_ADM")
                    {
                        if (e.Value != null && e.Value.ToString() != "%")
                        {
                            if (s_gridtype == "PRIV_O_U" || s_gridtype == "PRIV_O_ADM")
                            {
                                // For PRIV_O_U the row's kategori is appended to the code, e.g.
                                // "CHK" with kategori "7" gives "CHK7". An empty kategori clears
                                // the code, so no validation runs.
                                if (currentrow["kategori"].ToString() == null || currentrow["kategori"].ToString() == string.Empty)
                                {
                                    fct = "";
                                }
                                else
                                {
                                    fct += currentrow["kategori"].ToString();
                                }
                            }
                            b_validate = true;
                        }
                        else
                        {
                            b_validate = false;
                        }
                    }
                }
                else if (cell_tag.FieldType.IndexOf("COMBOBOX") > -1)
                {
                    // Combo-box fields are validated only when their validation code is
                    // STOREHASRE.
                    if (fct == "STOREHASRE")
                    {
                        b_validate = true;
                    }
                }
                else if (fct != null && fct != "")
                {
                    b_validate = true;
                }

                // A null value is checked as an empty string. Any ValidateValue result other than
                // "OK" rejects the edit, using the message it returned through m.
                if (b_validate == true && fct != null && fct != "")
                {
                    string m = "";
                    string value = "";
                    if (e.Value != null)
                    {
                        value = e.Value.ToString();
                    }
                    if (cObject.ValidateValue(activeconn, currentrow, s_gridobjectid, cell_tag.ControlValidateType, fct, value, cell_tag.MandatoryField, ref m, "ValidateDGR") != "OK")
                    {
                        e.Valid = false;
                        e.ErrorText = m;
                    }
                }
                // Raised whether this method accepted or rejected the value.
                if (jtgridcellvalidating != null)
                {
                    jtgridcellvalidating(sender, e);
                }
            }
        }
        #endregion

        #region CELL VALUE CHANGED
        /// <summary>
        /// When the colkode cell changes, the collager column's lookup in the same view is refilled
        /// with only the t90lager storage locations that hold the entered part. Each location shows
        /// as its code followed by " - " and its name, sorted by code, and quotes in the entered
        /// value are doubled.
        /// </summary>
        public void cJTView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.Name == "colkode")
            {
                foreach (GridColumn c in ((DevExpress.XtraGrid.Views.Base.ColumnView)sender).Columns)
                {
                    if (c.Name == "collager")
                    {
                        if (c.ColumnEdit != null)
                        {
                            ((cJTRepositoryItemLookUpEditor)c.ColumnEdit).PopulateCombo(((RepositoryItemLookUpEdit)(cJTRepositoryItemLookUpEditor)c.ColumnEdit),
                                      @"select reslager_k kode, reslager_k || ' - '  || navn beskrivelse from t90lager where reslager_k in (select reslager_k from t45reserve_del_pa_lager where resdel_k = '" + Convert.ToString(e.Value).Replace("'", "''") + @"') order by 1"
                                      , true);
                        }
                    }
                }

            }
        }



        #endregion

        #region dispose
        /// <summary>
        /// Only releases references so the views, grid control and connection are no longer held.
        /// Nothing here calls Dispose on them.
        /// </summary>
        public void Dispose()
        {
            // INSTANCE VARIABLES
            card_view = null;
            layout_view = null;
            bas_view = null;
            par_gridcontr = null;
            activeconn = null;
        }
        #endregion


        /// <summary>
        /// For a plain grid view: no card or layout view, no category or object id, and folder view
        /// off.
        /// </summary>
        public cJTGridSupport(DevExpress.XtraGrid.Views.Grid.GridView gr_parent, CommonLibraries.DatabaseManager.DatabaseHandler conn, DevExpress.XtraGrid.GridControl parent, string sGridtype) : this(gr_parent, null, null, conn, parent, sGridtype, null, null, false)
        {
        }

        /// <summary>
        /// A card view takes precedence over a layout view, and a layout view over the grid view,
        /// for both the flags and par_gridcontr. If all three views are null, par_gridcontr stays
        /// null.
        /// </summary>
        public cJTGridSupport(DevExpress.XtraGrid.Views.Grid.GridView gr_parent, DevExpress.XtraGrid.Views.Card.CardView ca_parent, DevExpress.XtraGrid.Views.Layout.LayoutView la_parent, CommonLibraries.DatabaseManager.DatabaseHandler conn, DevExpress.XtraGrid.GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid, bool b_fv)
        {
            bas_view = gr_parent;
            b_folderview = b_fv;

            //CARD
            card_view = ca_parent;

            //LAYOUT
            layout_view = la_parent;

            if (ca_parent != null)
            {
                b_card = true;
                par_gridcontr = card_view.GridControl;
            }
            else if (la_parent != null)
            {
                b_layout = true;
                par_gridcontr = layout_view.GridControl;
            }
            else if (bas_view != null)
            {
                par_gridcontr = bas_view.GridControl;
            }

            // Pass through parameters 
            activeconn = conn;
            s_gridcategory = sGridcategory;
            s_gridobjectid = sGridobjectid;
            s_gridtype = sGridtype;
        }
    }
}
