/*
 * Builds the equipment list report by joining utstyr rows to their t243individ records on objid
 * and adding a like filter for each report parameter that is not "%". The result loads into a new
 * DataSet table named utstyr, sorted by the k1 to k10 codes and navn. The metadata properties are
 * set only after the query returns OK, and every error reaches the caller.
 */
using System;
using System.Data;
using System.Collections;

using FDVSQL;
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace ElneRel
{
    public class cReportEquipmentList : cObject
    {
        public cReportEquipmentList(DatabaseHandler conn, ArrayList al_where, ArrayList al_sort)
        {
            // Errors are passed on to the caller, so a failed query never yields a report with the
            // metadata properties unset.
            string err = "OK";
            try
            {
                cReportParams repParams = new cReportParams(al_where, al_sort);
                activeconn = conn;
                ds_object = new DataSet();
                string sql_select = "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.navn" +
                                    ", u.driftsmerk" +
                                    ", i.utstyr_k, i.fabrikat, i.serienr, i.type_bet, i.anskaff_aar, i.fabr_aar, i.inst_aar, i.pris, i.lev_k" +
                                    " from utstyr u, t243individ i where u.objid = i.funksjon_objectid and (u.valid_objects) ";

                // ReplaceSQLText runs on the base query only, so the filter clauses appended below
                // are not passed through it.
                sql_select = cJTGetDataLists.ReplaceSQLText(activeconn, sql_select);

                // A value of "%" means no filter. The hierarchy column comes from OmradeNivaa:
                // with level 2, Omrade tests u.k2, Gruppe u.k3, Komponent u.k5, DelKomponent u.k6
                // and Del u.k7.
                if (repParams.Omrade != "%")
                    sql_select += " and u.k" + repParams.OmradeNivaa.ToString() + " like '" + SqlText(repParams.Omrade) + "'";

                if (repParams.Gruppe != "%")
                    sql_select += " and u.k" + (repParams.OmradeNivaa + 1).ToString() + " like '" + SqlText(repParams.Gruppe) + "'";

                if (repParams.Komponent != "%")
                    sql_select += " and u.k" + (repParams.OmradeNivaa + 3).ToString() + " like '" + SqlText(repParams.Komponent) + "'";

                if (repParams.DelKomponent != "%")
                    sql_select += " and u.k" + (repParams.OmradeNivaa + 4).ToString() + " like '" + SqlText(repParams.DelKomponent) + "'";

                if (repParams.Del != "%")
                    sql_select += " and u.k" + (repParams.OmradeNivaa + 5).ToString() + " like '" + SqlText(repParams.Del) + "'";

                if (repParams.UtstyrType != "%")
                    sql_select += " and i.utstyr_k like '" + SqlText(repParams.UtstyrType) + "'";

                if (repParams.Fabrikat != "%")
                    sql_select += " and i.fabrikat like '" + SqlText(repParams.Fabrikat) + "'";

                if (repParams.Type_bet != "%")
                    sql_select += " and i.type_bet like '" + SqlText(repParams.Type_bet) + "'";

                // GetDataSet signals failure through its returned text, and anything other than OK
                // is raised as a DatabaseException.
                err = activeconn.GetDataSet(ds_object, "utstyr", sql_select + " order by k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn");

                if (err != "OK")
                    throw new DatabaseException(err);

                ObjectCategory = "DETREP";
                ObjectVariant = "DET_EQUI";
                ObjectTableName = "utstyr";
                ObjectLevel = 1;
                ObjectID = "0";
            }
            catch (DatabaseException)
            {
                // The exception is rethrown unchanged, which keeps the original stack trace.
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private static string SqlText(string value)
        {
            // Doubling single quotes keeps the value inside its quoted literal, so a'b becomes
            // a''b. Null stays null, and concatenation turns it into an empty pattern.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
