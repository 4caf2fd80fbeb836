/*
 * Holds imported objects as a tree: each object knows its parent, id, level, code and name, and a
 * group adds a list of child groups and a list of member objects. Both lists are created empty the
 * first time they are read, so callers can add to them without a null check.
 */
using System;
using System.Collections.Generic;

using CommonLibraries.NorbeVo.Database;

namespace CommonLibraries.NorbeVo.Import
{
    public class FDVBaseObject
    {
        public FDVBaseObject ParentObject { get; set; }
        public string ObjectId { get; set; }
        public int Level { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Returns Name, so list and tree controls that show an object show its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public class FDVGroup : FDVBaseObject
    {
        List<FDVGroup> _ChildGroups;
        List<FDVObject> _FDVObjects;
        public List<FDVObject> FDVObjects {
            get { 
            // Assigning null through the setter is allowed; the next read replaces it with a new
            // empty list.
            if (_FDVObjects == null)
                _FDVObjects = new List<FDVObject>();

            return _FDVObjects;
           }
            set{
                _FDVObjects = value;
            }
        }

        public List<FDVGroup> ChildGroups
        {
            get
            {
                if (_ChildGroups == null)
                    _ChildGroups = new List<FDVGroup>();

                return _ChildGroups;
            }
            set
            {
                _ChildGroups = value;
            }
        }
    }

}
