/*
 * Holds the code and name for each level of one utstyr row, together with its id, parent id,
 * category and level, for use by navigator nodes.
 */
namespace InitiativeModule.Models.NavigatorModels
{
    using System.Data;
    using FDVLib;

    public class MaintenanceObjectForNavigator
    {
        #region Properties

        public string[] LevelCodes { get; set; }

        public string[] LevelNames { get; set; }

        public int ObjectId { get; set; }

        public int ParentObjectId { get; set; }

        public string Category { get; set; }

        public int Level { get; set; }

        #endregion Properties

        public MaintenanceObjectForNavigator()
        {
            // Ten slots match the k1 to k10 and k1_n to k10_n columns; a row fills only the first
            // Level entries.
            LevelCodes = new string[10];
            LevelNames = new string[10];
        }

        public MaintenanceObjectForNavigator(DataRow dr) : this()
        {
            Level = cFunctions.ObjectIdToInt( dr["nivaa"]);
            for (int i = 0; i < Level; i++)
            {
                LevelCodes[i] = dr["k" + (i + 1).ToString()].ToString();
                LevelNames[i] = dr["k" + (i + 1).ToString() + "_n"].ToString();
            }

            ObjectId = cFunctions.ObjectIdToInt(dr["objid"]);
            ParentObjectId = cFunctions.ObjectIdToInt(dr["parent_objid"]);
            // Unlike the navigator node type, any utstyr_k not starting with PRO, including an
            // empty one, becomes U.
            Category = dr["utstyr_k"].ToString().StartsWith("PRO") ? dr["utstyr_k"].ToString() : "U";
        }

        public string Name
        {
            // Returns the name at the object's own level: Level 3 gives LevelNames[2], taken from
            // k3_n, and Level 0 gives an empty string.
            get{return (Level > 0 && LevelNames.Length >= Level)? LevelNames[Level - 1] : string.Empty;}
        }
    }
}
