/*
 * Loads the rows of t260vedlkonsepter for one object and parameter number into the object DataSet
 * inherited from cObject. CreateDataSet builds that DataSet's schema and the cRelTables helper.
 * GetReading extends the helper's select text with a where clause, so CreateDataSet has to run
 * first. The first constructor loads the level-1 object config before building. The second builds
 * only if needed and reads straight away with the codes it is given.
 */
using System;
using System.Windows.Forms;
using System.Data;
using JTLib;
using JTDBConn;
using JTUserMessage;

namespace WELDEBEX
{
	public class cConceptText:cObject
	{
        /// <summary>
        /// If anything fails while the schema is built, ds_object is left null instead of holding a
        /// half-built DataSet.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                if (ds_object == null)
                    ds_object = new DataSet(); 
                oRelTables = new cRelTables(activeconn);
                oRelTables.t260vedlkonsepter_DataSet(ref ds_object, "t260vedlkonsepter");
            }
            catch (Exception)
            {
                ds_object = null;
            }   //CreateDataSet
        }

        public string GetReading(string s_nodecode, string s_verdinr)
        {
            string s_err = "OK";
            try
            {				//try; get object data

                sobjectid = s_nodecode;
                ObjectTableName = "t260vedlkonsepter";
                // The select text gets its where clause here. Single quotes in both codes are
                // doubled, so a code such as O'K is sent as O''K inside the literal.
                s_err = activeconn.GetDataSet(ref ds_object,
                    "t260vedlkonsepter", oRelTables.Select_t260vedlkonsepter + " where objectid = '" + s_nodecode.Replace("'", "''") +
                    "' and paramnr = '" + s_verdinr.Replace("'", "''") + "'");
                // A database error is shown to the user and its text is still returned. Other
                // exceptions go to the general handler and their message is returned.
                if (s_err != "OK")
                    throw new cDBException(s_err);
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                s_err = e.Message;
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
                //SQL-kall som er gjennomfoert
            }
            return s_err;
        } //GetReading

        public override string Save()
        {
            string s_err = "OK";
            try
            {				//try; save functions
            } //load objectvar
            catch (cDBException e)
            {
                s_err = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
                //gjennomfoerte SQL-kall
            }
            return s_err;
        }  //save

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {                   //try;new object      
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
        }

        public cConceptText(cDBConn conn)
        {
            activeconn = conn;
            i_objectlevel = 1;
            GetObjectConfig("CONC", 1);
            CreateDataSet();
        }  //cConceptText (cDBConn conn)

        /// <summary>
        /// Calls CreateDataSet only when the base type holds no DataSet yet, then reads the rows
        /// for s_cond and s_verdinr at once. This path does not call GetObjectConfig.
        /// </summary>
        public cConceptText(cDBConn conn, string s_cond, string s_verdinr)
        {
            activeconn = conn;
            if (ds_object == null)
                CreateDataSet();
            GetReading(s_cond, s_verdinr);
        }  //cConceptText (cDBConn conn, string s_cond, string s_verdinr)

        public void CreateAction()
        {

        }
    }
}
