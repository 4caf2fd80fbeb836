/*
 * Right-of-use (prorettighet) object with its simple and advanced searches. Every search loads
 * into the "prorettighet" table of the caller's DataSet using SelectSQL. SelectSQL left-joins
 * t276bruksrett and adds display columns: type text in the current language, manager name,
 * registered yes/no, holder type and holder, and the originating property. Because of the join,
 * the simple search uses its own BuildSimpleSearchWhere. It prefixes field references with the
 * table name and adds matching on manager name and right type.
 */
using System;
using System.Linq;
using System.Data;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using System.Collections;

namespace FDVSQL.Objektklasser
{
    public class ProRettighet : cISYObject
    {
        /// <summary>
        /// Reads the first row of the prorettighet table, so a row must be loaded or added before
        /// this is used.
        /// </summary>
        public string ProRettighetID
        {
            get
            {
                return ds_object.Tables["prorettighet"].Rows[0]["prorettighet_id"].ToString();
            }
        }

        public override void GetData(string s_nodecode)
        {
            base.GetData(s_nodecode);
        }

        public ProRettighet(DatabaseHandler conn, string s_cat_in, cNodeType jtnode)
            : base(conn, s_cat_in, jtnode)
        {
        }

        public ProRettighet(cNodeType jtnode, string sevent)
            : base(ActiveDatabase.DatabaseHandler, jtnode.ObjectCategory, jtnode)
        {
            // Any event starting with "New" adds one empty row, so ProRettighetID has a row to
            // read. Otherwise the object is loaded by the node's NodeCode.
            if (sevent.StartsWith("New"))
            {
                DataRow dr = ds_object.Tables["prorettighet"].NewRow();
                ds_object.Tables["prorettighet"].Rows.Add(dr);
            }
            else
            {
                if (jtnode != null)
                {
                    GetData(jtnode.NodeCode);
                }
            }
        }

        public static string SimpleSearch(DatabaseHandler connection, ref DataSet resultSet, string value)
        {
            string returnValue = "OK";
            try
            {
                // An empty value returns "OK" without querying. A null value throws a
                // NullReferenceException, which is not caught here.
                if (value.Length > 0)
                {
                    cUserQuery query = new cUserQuery(ActiveDatabase.DatabaseHandler);
                    query.QryList = new ArrayList();
                    Hashtable addedFields = new Hashtable();
                    cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref query, "prorettighet", ref addedFields);

                    //Nå tas det bare med tekst felter
                    cObject.PanQuery panQuery = default(cObject.PanQuery);
                    panQuery.fieldname = "grd_munic_code";
                    panQuery.tablename = "prorettighet";
                    panQuery.fieldtype = "TEKST";
                    panQuery.fieldvalue = "p_searchparam_p";
                    query.QryList.Add(panQuery);

                    panQuery.fieldname = "avg_gnrbnr";
                    panQuery.tablename = "prorettighet";
                    panQuery.fieldtype = "TEKST";
                    panQuery.fieldvalue = "p_searchparam_p";
                    query.QryList.Add(panQuery);

                    panQuery.fieldname = "rhaver";
                    panQuery.tablename = "prorettighet";
                    panQuery.fieldtype = "TEKST";
                    panQuery.fieldvalue = "p_searchparam_p";
                    query.QryList.Add(panQuery);

                    string whereClause = "";
                    // The unqualified call resolves to this class's BuildSimpleSearchWhere, not to
                    // cObject's.
                    whereClause = BuildSimpleSearchWhere(value, query, "PRORETTIGHET");

                    if (whereClause.Length > 0)
                    {
                        string sql = SelectSQL() + " where " + whereClause;
                        returnValue = connection.GetDataSet(resultSet, "prorettighet", sql);
                        if (returnValue != "OK")
                        {
                            throw new DatabaseException(returnValue);
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            return returnValue;
        }

        public static string AdvancedSearch(DatabaseHandler connection, ref DataSet resultSet, ArrayList qry_List, string category)
        {
            string returnValue = "OK";
            try
            {
                // An empty criteria list returns "OK" and runs no query. The category is passed as
                // both category arguments.
                if (qry_List.Count > 0)
                {
                    string whereClause = cObject.BuildAdvancedSearchWhere(qry_List, category, category);

                    if (whereClause.Length > 0)
                    {
                        string sql = string.Format("{0} where {1}", SelectSQL(), whereClause);
                        returnValue = connection.GetDataSet(resultSet, "prorettighet", sql);
                        if (returnValue != "OK")
                        {
                            throw new DatabaseException(returnValue);
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            return returnValue;
        }

        /// <summary>
        /// The left join keeps rights that have no t276bruksrett row, with null in those columns.
        /// tilhorer gives komm-gnr/bnr, for example "301-12/5", when the holder type is 'E'.
        /// Otherwise it gives the linked ecorep name, or the rettighetshaver text when no ecorep_id
        /// is set. fraeiendom is "Flere" for more than one related property, the single property's
        /// komm-gnr/bnr for exactly one, and null for none.
        /// </summary>
        public static string SelectSQL()
        {
            return "" +
              "select prorettighet.*," +
              "(select beskrivelse_" + cStartData.LangSuffix + " from t275bruksrett_type where t275bruksrett_type.kode = prorettighet.bruksrett_type) bruksrettype," +
              "(select ecoorg.name from ecoorg where ecoorg.ecoorg_code = prorettighet.ecoorg_code) forvalternavn," +
              "case when prorettighet.tinglyst = 'J' then 'Ja' else 'Nei' end tinglystdsp," +
              "t276bruksrett.*," +
              "case when typeretthaver = 'E' then 'Grunneiendom' else 'Person/Organisasjon' end tilhorertype," +
              "case when typeretthaver = 'E' then (select proground.komm || '-' || proground.gnr || '/' || proground.bnr from proground where proground.proground_code = t276bruksrett.proground_code)" +
              "else case when ecorep_id is not null then (select ecorep.name from ecorep where ecorep.ecorep_id = t276bruksrett.ecorep_id) else t276bruksrett.rettighetshaver end end tilhorer," +
              "case when (select count(*) from t282bruksrett_rel where t282bruksrett_rel.objid = prorettighet.prorettighet_id) > 1 then 'Flere' else " +
              "(select proground.komm || '-' || proground.gnr || '/' || proground.bnr from t282bruksrett_rel inner join proground on proground.proground_code = t282bruksrett_rel.proground_code where t282bruksrett_rel.objid = prorettighet.prorettighet_id)" +
              " end fraeiendom from prorettighet left join t276bruksrett on prorettighet.prorettighet_id = t276bruksrett.equip_objectid";
        }

        public static string BuildSimpleSearchWhere(string s_value, cUserQuery usr_qry, string s_searchcat)
        {
            //Essensielt er eneste endring at alle felt som nevnes må prefixes med prorettighet.
            string s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, s_searchcat).Replace("upper(", "upper(prorettighet.").Replace("TO_CHAR(", "TO_CHAR(prorettighet.");

            //Så legges det til to søkekriterier som ikke er mulig i dynamisk søk (av en eller annen grunn)
            string s_return = s_where.Insert(s_where.Length - 1, " OR ecoorg_code in (SELECT ecoorg_code from ecoorg where upper(name) like '%" + s_value.ToUpperInvariant().Replace("'", "''") + "%')");

            // Matches the search text against the right-type description in the current language
            // column.
            s_return = s_return.Insert(s_return.Length - 1, " OR bruksrett_type in (SELECT kode from t275bruksrett_type where upper(beskrivelse_" + cStartData.LangSuffix + ") like '%" + s_value.ToUpperInvariant().Replace("'", "''") + "%')");
            // rettighetshaver belongs to t276bruksrett in SelectSQL, so the prorettighet prefix
            // added above is removed again, and the same is done for name.
            return s_return.Replace("prorettighet.rettighetshaver", "rettighetshaver").Replace("prorettighet.name", "name");
        }
    }
}
