/*
 * Writes pending dataset changes to up to three tables, running all deletions first, then
 * modifications, then additions. Two flags pick the tables: ParamCode covers t159tilstandsparam,
 * and MaleType covers t157maletype together with t158maletype_verdi. Each step has the
 * relation-table helper prepare a command, then the connection runs it. The first result other
 * than "OK" stops the remaining steps and becomes Save's return value. The constructor must supply
 * the connection before Save is called.
 */
using System;
using System.Data;
using JTDBConn;
using JTUserMessage;

namespace WELDEBEX
{
    public class cCondCodes : cObject
    {
        // Felter for å registrere ev valg for t157 og for t159
        // Hvis false vil ikke save på denne delen bli utført.
        private bool b_param = false;
        /// <summary>
        /// With these defaults, a new instance saves only the t157/t158 pair until ParamCode is set
        /// to true.
        /// </summary>
        private bool b_type = true;

        // Properties for å sette valg av å lagre t159 eller t157
        public bool ParamCode
        {
            get { return b_param; }
            set { b_param = value; }
        }

        public bool MaleType
        {
            get { return b_type; }
            set { b_type = value; }
        }

        public cCondCodes(cDBConn conn)
        {
            // Save uses both the connection and the helper built on it, so they must share the
            // same connection.
            activeconn = conn;
            oRelTables = new cRelTables(activeconn);
        }
        public override string Save()
        {
            DataTable dtParams = null;
            DataTable dtMaleType = null;
            DataTable dtMaleValue = null;
            string svar = "OK";

            try
            {
                if (b_param)
                {
                    dtParams = ds_object.Tables["t159tilstandsparam"];
                }
                if (b_type)
                {
                    dtMaleType = ds_object.Tables["t157maletype"];
                    dtMaleValue = ds_object.Tables["t158maletype_verdi"];
                }

                // HasChanges checks the whole dataset, so a deleted row in any one table runs the
                // delete step for every enabled table.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    if (b_param)
                    {
                        oRelTables.Set_t159tilstandsparam_DeleteCommand();
                        svar = activeconn.DeleteFromTable(ref dtParams);
                        if (svar != "OK") throw new cDBException(svar);
                    }
                    if (b_type)
                    {
                        // In each phase, t157maletype is handled before t158maletype_verdi, and
                        // t159 comes before both.
                        oRelTables.Set_t157maletype_DeleteCommand();
                        svar = activeconn.DeleteFromTable(ref dtMaleType);
                        if (svar != "OK") throw new cDBException(svar);

                        oRelTables.Set_t158maletype_verdi_DeleteCommand();
                        svar = activeconn.DeleteFromTable(ref dtMaleValue);
                        if (svar != "OK") throw new cDBException(svar);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    if (b_param)
                    {
                        // Updates and inserts for t159 go through helper Save methods that receive
                        // the whole dataset. They do not follow the set-command-then-connection
                        // pattern used for the other tables.
                        svar = oRelTables.Save_t159tilstandsparam_update(ref ds_object);
                        if (svar != "OK") throw new cDBException(svar);
                    }
                    if (b_type)
                    {
                        oRelTables.Set_t157maletype_UpdateCommand();
                        svar = activeconn.UpdateTable(ref dtMaleType);
                        if (svar != "OK") throw new cDBException(svar);

                        oRelTables.Set_t158maletype_verdi_UpdateCommand();
                        svar = activeconn.UpdateTable(ref dtMaleValue);
                        if (svar != "OK") throw new cDBException(svar);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Added))
                {
                    if (b_param)
                    {
                        // Only the t159 insert also gets sobjcategory.
                        svar = oRelTables.Save_t159tilstandsparam_insert(ref ds_object, sobjcategory);
                        if (svar != "OK") throw new cDBException(svar);
                    }
                    if (b_type)
                    {
                        oRelTables.Set_t157maletype_InsertCommand();
                        svar = activeconn.InsertIntoTable(ref dtMaleType);
                        if (svar != "OK") throw new cDBException(svar);

                        oRelTables.Set_t158maletype_verdi_InsertCommand();
                        svar = activeconn.InsertIntoTable(ref dtMaleValue);
                        if (svar != "OK") throw new cDBException(svar);
                    }
                }
            }
            catch (cDBException ex)
            {
                // Database failures return their JTMessage text, so callers must compare the
                // result with "OK" rather than catch exceptions.
                svar = ex.JTMessage;
            }
            catch (Exception ex)
            {
                // Other exceptions go to the user handler, and svar returns their message in
                // place of "OK".
                cUserMessage.ExceptionHandling(ex);
                svar = ex.Message;
            }
            finally
            {

            }
            // The result is "OK" when every enabled step succeeded or when the dataset had no
            // relevant changes.
            return svar;
        }
    }
}
