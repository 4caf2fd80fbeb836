/*
 * Keeps a caller-supplied database connection and uses it to load module root-node rows into a
 * DataTable. A connection must be set before GetDTWorkOrders runs; errors are shown in a message
 * box and yield null.
 */
using System;
using System.Linq;
using System.Data;
using JTDBConn;
using System.Windows;

namespace ResourceManagement
{
    public class ResourceManagementController
    {
        #region Private variables

        /// <summary>
        /// Null until a connection is supplied.
        /// </summary>
        private cDBConn mActiveConnection = null;

        #endregion

        #region Public properties

        public cDBConn ActiveConnection { get { return this.mActiveConnection; } set { this.mActiveConnection = value; } }

        #endregion

        #region Public methods

        public void SetActiveDBConnection(cDBConn connection)
        {
            this.ActiveConnection = connection;
        }

        public DataTable GetDTWorkOrders()
        {
            try
            {
                string strFeil = string.Empty;

                DataSet dstWorkOrders = new DataSet();
                // Returns 'Anlegg' Node rows ordered by indeks; select_stmt and source_table come
                // back as empty-string columns.
                string sql = "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, "
                    + "rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, "
                    + "rotnodekode, canexpand, userqueryid, icon1, icon2, modulrettighet, '' as select_stmt, '' as source_table "
                    +"from jtrotnoder where modul = 'Anlegg' and rotnodevariant = 'Node' order by indeks";
                // Any status text other than "OK" is treated as an error.
                strFeil = this.ActiveConnection.GetDataSet(ref dstWorkOrders, "jtrotnoder", sql);

                if (strFeil != "OK")
                    throw new cDBException(strFeil);

                DataTable dtWorkOrders = dstWorkOrders.Tables["jtrotnoder"];
                return dtWorkOrders;
            }
            catch (cDBException cdbe)
            {
                // JTMessage is shown instead of Message for database errors.
                MessageBox.Show(cdbe.JTMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Reached only after an error was shown, so callers must handle null.
            return null;
        }

        #endregion
} } 
