/*
 * Holds one privilege row for a user, with a code for each level of the property hierarchy. It
 * also filters a list of rental objects down to the ones that a user's rows allow. The filter
 * reads the user's rows from the database. For each row, it keeps the objects that match the row's
 * group code and, where the row gives them, its property, building and flat codes. A user with no
 * rows, or an object type other than the three that are handled, gets the input list back
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using QuadaNix.PeriodicTask.Model.Areas;
using QuadaNix.PeriodicTask.Database;

namespace QuadaNix.PeriodicTask.Model.UserAccess
{
    public class UserPrivilegies
    {
        public string UserCode { get; set; }
        public string ProGroupCode { get; set; }
        public string ProCode { get; set; }
        public string BldCode { get; set; }
        public string Level4Code { get; set; }
        public string FlatCode { get; set; }
        public string FloorCode { get; set; }
        public string RoomCode { get; set; }
        public string Privilegie { get; set; }
        public string ObjectType { get; set; }

        public int Level { get; set; }
            
        /// <summary>
        /// An empty row code acts as a wildcard for that level, but the group code must always
        /// match exactly. Example: a row with group "G1", property "P1" and no building code keeps
        /// every G1/P1 object when the type is PROBLD.
        /// </summary>
        public static List<RentalObject> GetObjectsForUser(List<RentalObject> allObjects, string userCode, string objectType)
        {
            List<UserPrivilegies> userPrivs = UserAccessDatabaseHandler.GetUserPriv(userCode);

            if (userPrivs.Count > 0)
            {
                List<RentalObject> list = new List<RentalObject>();

                if (objectType == "PRO")
                {
                    foreach (UserPrivilegies p in userPrivs)
                    {
                        // Each row appends its own matches, so an object matched by two rows
                        // appears twice in the result.
                        list.AddRange(allObjects.Where(o => o.ProGroupCode == p.ProGroupCode &&
                                                            (String.IsNullOrEmpty(p.ProCode) || o.ProCode == p.ProCode)).ToList());
                    }

                    return list;

                }
                else if (objectType == "PROBLD")
                {
                    foreach (UserPrivilegies p in userPrivs)
                    {
                        list.AddRange(allObjects.Where(o => o.ProGroupCode == p.ProGroupCode &&
                                                            (String.IsNullOrEmpty(p.ProCode) || o.ProCode == p.ProCode) &&
                                                            (String.IsNullOrEmpty(p.BldCode) || o.ProBldCode == p.BldCode)).ToList());
                    }

                    return list;
                }
                else if (objectType == "PROBLDFLAT")
                {
                    foreach (UserPrivilegies p in userPrivs)
                    {
                        // FloorCode and RoomCode are not checked, so flat filtering stops at the
                        // flat code.
                        list.AddRange(allObjects.Where(o => o.ProGroupCode == p.ProGroupCode &&
                                                            (String.IsNullOrEmpty(p.ProCode) || o.ProCode == p.ProCode) &&
                                                            (String.IsNullOrEmpty(p.BldCode) || o.ProBldCode == p.BldCode) &&
                                                            (String.IsNullOrEmpty(p.FlatCode) || o.ProBldFlatCode == p.FlatCode)).ToList());
                    }

                    return list;
                }

            }

            // Returns the caller's own list instance, not a copy.
            return allObjects;

        }

        /// <summary>
        /// UserCode, FlatCode and FloorCode have no entry here. RoomCode maps to k5.
        /// </summary>
        public static Dictionary<string, string> UserPrivilegiesMapping()
        {
            return new Dictionary<string, string>()
            {
                {"ProGroupCode", "k1"},

                {"ProCode", "k2"},

                {"BldCode", "k3"},

                {"Level4Code", "k4"},

                {"RoomCode", "k5"},

                {"Privilegie", "rettighet"},

                {"ObjectType", "utstyr_k"},

                {"Level", "nivaa"}
            };
        }
    }
}
