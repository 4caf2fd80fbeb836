/*
 * Reads stored BIM documents from the active database by numeric id, either into a memory stream
 * or into a file on disk. It also fills a data row's parent_code XML, extequippath and bim_id from
 * a cNodeType node. SetBIMRelation resolves an objid from the node's root, either through a probld
 * lookup for BIM_PROBLD or directly for BIM_U. It then loads that utstyr row and adds name pairs
 * to the caller's ParentCodes collection: one per level copied from the row's k columns, then one
 * per parent name of the node. The collection is serialized into the row; if it is empty, the
 * row's fields are cleared instead.
 */
using System;
using CommonLibraries.DatabaseManager;
using FDVLib;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace FDVSQL.BIM
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    #region BIMHelpClass

    public class BIMHelpClass
    {
        public static MemoryStream GetBIMModel(string s_docid)
        {
            MemoryStream mstream = new MemoryStream();
            // The id text must parse as Int32, because Convert.ToInt32 throws on non-numeric text
            // and gives 0 for null.
            cDBDoc.GetTextFromDB(DatabaseManager.ActiveDatabase.DatabaseHandler, ref mstream, Convert.ToInt32(s_docid), "DOCUMENTS");
            return mstream;
        }

        public static string GetBIMModelToFile(string s_docid)
        {
            var filePath = Path.Combine(@"c:\temp", "TempBIM.isd");
            // filePath is passed by ref, so the returned path is whatever value the save call
            // leaves in it.
            cDBDoc.SaveFileToDisk(DatabaseManager.ActiveDatabase.DatabaseHandler, Convert.ToInt32(s_docid), ref filePath, "DOCUMENTS");
            return filePath;
        }

        /// <summary>
        /// dr must have parent_code, extequippath and k1_n up to k{nivaa}_n columns; ht_parentcodes
        /// may already hold entries, which are kept and serialized with the new ones.
        /// </summary>
        public static void SetBIMRelation(cNodeType jtnode, ref DataRow dr, ref ParentCodes ht_parentcodes)
        {
            string objtest_id = "";
            string guid_id = "";
            string extequippath = "";
            if (jtnode.RootNode != null && jtnode.RootNode.NodesObject != null)
            {
                objtest_id = (jtnode.RootNode.NodeProperty1);
                guid_id = (jtnode.NodeProperty1);
                string objid = "";
                if (jtnode.RootNode.ObjectCategory == "BIM_PROBLD")
                {
                    // Only the first matching row is used, and column index 1 is the objid.
                    DataTable dt_probld = HelpClasses.GetDataTable("select utstyr.navn, utstyr.objid from utstyr inner join probld on utstyr.objid = probld.objid where probld.probld_code = '" + (jtnode.RootNode.ParentNodeCode ?? string.Empty).Replace("'", "''") + "'");
                    if (dt_probld.Rows.Count > 0)
                    {
                        objid = dt_probld.Rows[0][1].ToString();
                    }
                }
                else if (jtnode.RootNode.ObjectCategory == "BIM_U")
                {
                    objid = jtnode.RootNode.ParentNodeCode;
                }
                long objidValue;
                // Nothing is added unless ParentNames exists and objid is non-empty integer text,
                // so a non-numeric code leaves the collection as it was.
                if (jtnode.ParentNames != null && objid.Length > 0
                    && long.TryParse(objid, NumberStyles.Integer, CultureInfo.InvariantCulture, out objidValue))
                {
                    DataTable dt = HelpClasses.GetDataTable("select * from utstyr where objid = " + objidValue.ToString(CultureInfo.InvariantCulture));
                    if (dt.Rows.Count > 0)
                    {
                        // nivaa gives how many k columns of dr are copied ahead of the node's own
                        // parent names.
                        int level = Convert.ToInt32(dt.Rows[0]["nivaa"]);
                        ht_parentcodes.Add("objid", objid);
                        dr["objid"] = objid;
                        ht_parentcodes.Add("utstyr_navn", dt.Rows[0]["navn"].ToString());
                        ht_parentcodes.Add(new NameValuePair("U", dt.Rows[0]["navn"].ToString()));
                        for (int i = 1; i <= level; i++)
                        {
                            // Each path segment is padded to 100 characters, so with level 2 and
                            // k1_n "A", "A" plus 99 spaces comes first, then k2_n at offset 100.
                            extequippath = extequippath + dr["k" + i.ToString() + "_n"].ToString().PadRight(100, ' ');
                            ht_parentcodes.Add(new NameValuePair("k" + i.ToString() + "_n", dr["k" + i.ToString() + "_n"].ToString()));
                        }
                        for (int i = 1; i <= jtnode.ParentNames.Count; i++)
                        {
                            // ParentNames is indexed from 1, and key numbers continue after the
                            // level: with level 2, the first parent name becomes k3_n.
                            ht_parentcodes.Add(new NameValuePair("k" + (Convert.ToInt32(i) + level).ToString() + "_n", jtnode.ParentNames[i].ToString()));
                            // Parent names are cut or padded to exactly 100 characters, keeping
                            // every segment the same width.
                            if (jtnode.ParentNames[i].ToString().Length > 100)
                            {
                                extequippath += jtnode.ParentNames[i].ToString().Substring(0, 100);
                            }
                            else
                            {
                                extequippath += jtnode.ParentNames[i].ToString().PadRight(100, ' ');
                            }
                        }


                    }
                }
            }
            // The count includes any entries the caller added before this call, not only those
            // added here.
            if (ht_parentcodes.Count > 0)
            {
                XmlSerializer ser = new XmlSerializer(typeof(ParentCodes));

                StringWriter sww = new StringWriter();
                ser.Serialize(sww, ht_parentcodes);
                sww.Flush();

                string xmlparents = sww.ToString();
                dr["parent_code"] = xmlparents;
                dr["extequippath"] = extequippath;
                if (dr.Table.Columns.Contains("bim_id"))
                {
                    // If the root node or its NodesObject was null, both halves are empty and the
                    // value is just ";".
                    dr["bim_id"] = objtest_id + ";" + guid_id;
                }
            }
            else
            {
                // Each field is cleared only when it holds text, so fields that are already empty
                // are not written to.
                if (dr["parent_code"].ToString().Length > 0)
                {
                    dr["parent_code"] = DBNull.Value;
                }
                if (dr["extequippath"].ToString().Length > 0)
                {
                    dr["extequippath"] = DBNull.Value;
                }
                if (dr.Table.Columns.Contains("bim_id") && dr["bim_id"].ToString().Length > 0)
                {
                    dr["bim_id"] = DBNull.Value;
                }

            }
        }

    }
}
#endregion
