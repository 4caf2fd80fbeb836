/*
 * Builds a DataSet with an image-relation table and a document-relation table, each keyed on
 * objectid1 plus objectid2. When the "DOKUMENT" module check passes, it fills each table from a
 * join of objekt_rel and t110dok_dokument, filtered by object id and relation type. HelpClasses
 * then adds image bytes or document icons to the rows. Query failures are caught and dropped, so
 * the caller still gets the schema, with zero, one or both tables filled.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace DocumentsAndImages.Database
{
    public class DocumentsDatabaseHandler
    {
        public DataSet GetData(int objectId, string imageRelationType, string documentRelationType)
        {
            // The schema is created first, so the returned set has both tables even when the
            // module check fails or a query errors.
            DataSet currentDataSet = CreateDataSet();

            if (FDVLib.cStartData.CheckModule("DOKUMENT"))
            {
                // GetDataSet reports status as a string, and any value other than "OK" counts as
                // failure.
                string resultat = "OK";

                try
                {
                    // objectId is an int, so it adds only digits to the SQL, and the relation type
                    // is quote-escaped; for example, x'y is sent as 'x''y'.
                    resultat = ActiveDatabase.DatabaseHandler.GetDataSet(currentDataSet, "objekt_rel_i", @"select objekt_rel.objectid1, objekt_rel.objectid2, objekt_rel.reltype, t110dok_dokument.dok_tittel, t110dok_dokument.image_id " +
                                                                                                          "from objekt_rel, t110dok_dokument " +
                                                                                                          "where objekt_rel.objectid2 = t110dok_dokument.objectid " +
                                                                                                          "and objekt_rel.objectid1 = " + objectId + " and objekt_rel.reltype = '" + EscapeSqlString(imageRelationType) + "'");
                    // Throwing here jumps to the catch blocks, so the document query below is
                    // skipped as well.
                    if (resultat != "OK")
                    {
                        throw new DatabaseException(resultat);
                    }

                    // Runs before the document query, so a later document failure still leaves the
                    // image rows and their images in place.
                    HelpClasses.GetImages(ref currentDataSet, "objekt_rel_i");

                    resultat = ActiveDatabase.DatabaseHandler.GetDataSet(currentDataSet, "objekt_rel_d", @"select objekt_rel.objectid1, objekt_rel.objectid2, objekt_rel.reltype, t110dok_dokument.dok_ref, t110dok_dokument.rev, t110dok_dokument.dok_tittel, t110dok_dokument.dok_type, t110dok_dokument.dok_filnavn, " +
                                                                                                                "t110dok_dokument.doc_id, t110dok_dokument.external_url " +
                                                                                                          "from objekt_rel, t110dok_dokument " +
                                                                                                          "where objekt_rel.objectid2 = t110dok_dokument.objectid " +
                                                                                                          "and objekt_rel.objectid1 = " + objectId + " and objekt_rel.reltype = '" + EscapeSqlString(documentRelationType) + "'");
                    if (resultat != "OK")
                    {
                        throw new DatabaseException(resultat);
                    }

                    HelpClasses.GetDocIcons(ref currentDataSet, "objekt_rel_d");
                }
                catch (DatabaseException)
                {
                }
                catch (Exception)
                {
                }
            }

            // Both catch blocks discard the error, so after a failure this returns whatever rows
            // were loaded before it.
            return currentDataSet;
        }

        private static string EscapeSqlString(string value)
        {
            // Doubles every single quote so the value stays inside its SQL literal; null passes
            // through, and concatenating it into the query gives an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        private DataSet CreateDataSet()
        {
            DataSet dataSet = new DataSet();

            dataSet.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_i", "objekt_rel"));
            dataSet.Tables["objekt_rel_i"].Columns.Add(new DataColumn("dok_tittel", typeof(string)));
            dataSet.Tables["objekt_rel_i"].Columns.Add(new DataColumn("image_id", typeof(string)));
            dataSet.Tables["objekt_rel_i"].Columns.Add(new DataColumn("image", typeof(byte[])));
            // With this key, each (objectid1, objectid2) pair must be unique within the image
            // table.
            dataSet.Tables["objekt_rel_i"].PrimaryKey = new DataColumn[] { dataSet.Tables["objekt_rel_i"].Columns["objectid1"], dataSet.Tables["objekt_rel_i"].Columns["objectid2"] };

            dataSet.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_d", "objekt_rel"));
            dataSet.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_ref", typeof(string)));
            dataSet.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_tittel", typeof(string)));
            dataSet.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_type", typeof(string)));
            dataSet.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_filnavn", typeof(string)));
            dataSet.Tables["objekt_rel_d"].Columns.Add(new DataColumn("doc_id", typeof(string)));
            dataSet.Tables["objekt_rel_d"].Columns.Add(new DataColumn("icon", typeof(byte[])));
            // The document table uses the same two-column key, so one related object appears at
            // most once per source object.
            dataSet.Tables["objekt_rel_d"].PrimaryKey = new DataColumn[] { dataSet.Tables["objekt_rel_d"].Columns["objectid1"], dataSet.Tables["objekt_rel_d"].Columns["objectid2"] };

            return dataSet;
        }
    }
}
