/*
 * Writes the pending changes in the dataset held in ds_object back to the database through
 * activeconn, and reports the result as a string. Two flags choose which tables are saved:
 * ParamCode covers the t159 table, and MaleType covers the t157 and t158 pair. Save handles
 * deleted rows first, then modified rows, then added rows. Each step returns "OK" or an error
 * text, and any other value is thrown and caught at the end.
 */
using System;
using System.Data;


namespace FDVSQL
{
    /// <summary>
    /// Derives from cObject, which supplies the activeconn, oRelTables, ds_object and sobjcategory
    /// members used here.
    /// </summary>
    public class cCondCodes: cObject 
    {
        /// <summary>
        /// Defaults to false, so the t159 table is skipped unless ParamCode is set before Save.
        /// </summary>
        private bool b_param;
        /// <summary>
        /// Defaults to true, so the t157 and t158 tables are saved unless MaleType is cleared.
        /// </summary>
        private bool b_type = true;
        public bool ParamCode { get { return b_param; } set { b_param = value; } }
        public bool MaleType { get { return b_type; } set { b_type = value; } }
        
        public cCondCodes(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
            // oRelTables is built on the same handler passed in here.
            this.activeconn = conn;
            this.oRelTables = new cRelTables(this.activeconn);
        }
         
        public override string Save()
        {
            // If the dataset has no deleted, modified or added rows, this "OK" is returned
            // unchanged.
            string s_return = "OK";
            try
            {
                // A table reference stays null when its flag is false, and it is only used under
                // that same flag.
                DataTable tabType = null;
                DataTable tabValuesType = null;
                DataTable tabParam = null;
                if (b_param)
                {
                    tabParam = ds_object.Tables["t159tilstandsparam"];
                }
                if (b_type)
                {
                    tabType = ds_object.Tables["t157maletype"];
                    tabValuesType = ds_object.Tables["t158maletype_verdi"];
                }
                // Dersom sletting
                if (ds_object.HasChanges((DataRowState.Deleted)))
                {
                    // Deletes run before updates and inserts within a single Save call.
                    if (b_param)
                    {
                        this.oRelTables.Set_t159tilstandsparam_DeleteCommand();
                        s_return = this.activeconn.DeleteFromTable(tabParam);
                        if (s_return != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_return);
                        }
                    }
                    if (b_type)
                    {
                        // Each Set_ call comes right before its table call. The t157 rows are
                        // deleted before the t158 rows.
                        this.oRelTables.Set_t157maletype_DeleteCommand();
                        s_return = this.activeconn.DeleteFromTable(tabType);
                        if (s_return != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_return);
                        }
                        this.oRelTables.Set_t158maletype_verdi_DeleteCommand();
                        s_return = this.activeconn.DeleteFromTable(tabValuesType);
                        if (s_return != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_return);
                        }
                    }
                }
                // Dersom oppdatering

                if (ds_object.HasChanges((DataRowState.Modified)))
                {
                    if (b_param)
                    {
                        // Unlike the type tables, the parameter table is updated by oRelTables
                        // from the whole dataset passed by ref.
                        s_return = this.oRelTables.Save_t159tilstandsparam_update(ref ds_object);
                        if (s_return != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_return);
                        }
                    }
                    if (b_type)
                    {
                        this.oRelTables.Set_t157maletype_UpdateCommand();
                        s_return = this.activeconn.UpdateTable(tabType);
                        if (s_return != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_return);
                        }
                        this.oRelTables.Set_t158maletype_verdi_UpdateCommand();
                        s_return = this.activeconn.UpdateTable(tabValuesType);
                        if (s_return != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_return);
                        }
                    }
                }
                if (ds_object.HasChanges((DataRowState.Added)))
                {
                    if (b_param)
                    {
                        // The insert also passes sobjcategory.
                        s_return = this.oRelTables.Save_t159tilstandsparam_insert(ref ds_object, sobjcategory);
                        if (s_return != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_return);
                        }
                    }
                    if (b_type)
                    {
                        this.oRelTables.Set_t157maletype_InsertCommand();
                        s_return = this.activeconn.InsertIntoTable(tabType);
                        if (s_return != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_return);
                        }
                        this.oRelTables.Set_t158maletype_verdi_InsertCommand();
                        s_return = this.activeconn.InsertIntoTable(tabValuesType);
                        if (s_return != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_return);
                        }
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                // A failed step stops the remaining steps. This method does not undo steps that
                // already returned "OK".
                s_return = ex.DatabaseMessage;
            }
            catch (Exception expt)
            {
                // Unexpected exceptions are sent to the user-message handler, and their text is
                // returned in place of "OK".
                FDVUserMessage.cUserMessage.ExceptionHandling(expt);
                s_return = expt.Message;
            }

            return s_return;
        }
    }
}
