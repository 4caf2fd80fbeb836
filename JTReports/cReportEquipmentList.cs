/*
 * Loads one row per equipment individual joined to its functional location in utstyr into
 * ds_object under the table name utstyr, sorted by the ten level codes and then by name. The
 * report parameters act as filters. A filter value of "%" adds no condition, and any other value
 * becomes a LIKE test with its quotes doubled by SqlQuote. Database errors reach the caller as
 * cDBException.
 */
using JTLib;
using JTDBConn;
using WELDEBEX;
using System.Data;
using System.Collections;
using System;

namespace JTReports
{
    public class cReportEquipmentList : cObject
    {
        public cReportEquipmentList(cDBConn conn, ArrayList al_where, ArrayList al_sort)
        {

            string er = "OK";
            try
            {
                cReportParams re = new cReportParams(al_where, al_sort);
                activeconn = conn;
                ds_object = new DataSet();
                string sql = "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.navn, u.driftsmerk, i.utstyr_k, i.fabrikat, i.serienr, i.type_bet, i.anskaff_aar, i.fabr_aar, i.inst_aar, i.pris, i.lev_k from utstyr u, t243individ i where u.objid = i.funksjon_objectid and valid_areas ";
                // Only the base query passes through this call, because it runs before any filter
                // is appended.
                sql = cJTGetDataLists.ReplaceSQLText(activeconn, sql, null, null, null, null);
                if (re.Omrade != "%")
                {
                    sql = sql + " and u.k" + re.OmradeNivaa.ToString() + " like '" + SqlQuote(re.Omrade) + "'";
                }
                if (re.Gruppe != "%")
                {
                    // Level columns are offset from OmradeNivaa. With OmradeNivaa 2, Gruppe tests
                    // k3, Komponent tests k5, DelKomponent tests k6 and Del tests k7.
                    sql = sql + " and u.k" + (re.OmradeNivaa + 1).ToString() + " like '" + SqlQuote(re.Gruppe) + "'";
                }
                if (re.Komponent != "%")
                {
                    sql = sql + " and u.k" + (re.OmradeNivaa + 3).ToString() + " like '" + SqlQuote(re.Komponent) + "'";
                }
                if (re.DelKomponent != "%")
                {
                    sql = sql + " and u.k" + (re.OmradeNivaa + 4).ToString() + " like '" + SqlQuote(re.DelKomponent) + "'";
                }
                if (re.Del != "%")
                {
                    sql = sql + " and u.k" + (re.OmradeNivaa + 5).ToString() + " like '" + SqlQuote(re.Del) + "'";
                }
                if (re.UtstyrType != "%")
                {
                    sql = sql + " and i.utstyr_k like '" + SqlQuote(re.UtstyrType) + "'";
                }
                if (re.Fabrikat != "%")
                {
                    sql = sql + " and i.fabrikat like '" + SqlQuote(re.Fabrikat) + "'";
                }
                if (re.Type_bet != "%")
                {
                    sql = sql + " and i.type_bet like '" + SqlQuote(re.Type_bet) + "'";
                }

                // Any reply other than "OK" is thrown as cDBException, and the Object* properties
                // below are then left unset.
                er = activeconn.GetDataSet(ref ds_object, "utstyr", sql + " order by k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn");
                if (er != "OK") throw new cDBException(er);
                ObjectCategory = "DETREP";
                ObjectVariant = "DET_EQUI";
                ObjectTableName = "utstyr";
                ObjectLevel = 1;
                ObjectID = "0";
            }
            catch (cDBException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its SQL literal, so a'b becomes
        /// a''b. Null stays null and concatenates as an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}    
