/*
 * Represents a node in a tree of maintenance objects, such as properties and buildings, whose
 * parent and children are fetched from the database on first access and kept per instance. The
 * Category string decides the object's type. The display text prefixes the name of a property
 * parent, so formatting an object can trigger a database read for its parent.
 */
using InitiativeModule.Database;
using System;
using System.Collections.Generic;

namespace InitiativeModule.Models
{
    [Serializable]
    public class MaintenanceObject
    {        
        private MaintenanceObject parent;
        private List<MaintenanceObject> children;

        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public int Level { get; set; }
        public string Code { get; set; }

        internal string KostraFunctionCode
        {
            // Not cached: each read queries the database again.
            get { return MaintenanceObjectDatabaseHandler.Instance.GetKostraCodeForMaintenanceObject(this); }
        }

        public string PropertyBuilding 
        {
            get 
            {
                string str = string.Empty;
                // Reading Parent here may load it from the database. For example, a building named
                // B under a property named P displays as "P - B".
                if (Parent != null && Parent.Type == MaintenanceObjectType.Property)
                {
                    str = Parent.Name + " - " + Name;
                }
                else
                {
                    str = Name;
                }
                return str;
            }
        }

        /// <summary>
        /// A grid column of the object (the list's Objekt) shows it as PropertyBuilding.
        /// </summary>
        public override string ToString()
        {
            return PropertyBuilding;
        }

        public MaintenanceObject Parent
        {
            get 
            {
                // ParentId is passed even when it is 0, and a null result is not remembered, so
                // the lookup repeats on each access.
                if (parent == null)
                {
                    parent = MaintenanceObjectDatabaseHandler.Instance.GetMaintenanceObjectForId(ParentId);
                }
                return parent;
            }
        }

        public List<MaintenanceObject> Children
        {
            get 
            {
                if (children == null)
                {
                    children = MaintenanceObjectDatabaseHandler.Instance.GetMaintenanceObjectsForParentId(Id);
                }
                return children;
            }
        }

        public MaintenanceObjectType Type
        {
            get 
            {
                // A null or unrecognized Category falls through to the default and maps to Other.
                switch (Category)
                {
                    case "PRO":
                        return MaintenanceObjectType.Property;                        
                    case "PROBLD":
                        return MaintenanceObjectType.Building;                        
                    default:
                        return MaintenanceObjectType.Other;                        
                }
            }
        }

        public static MaintenanceObject GetMaintenanceObjectForId(int objectId)
        {
            return MaintenanceObjectDatabaseHandler.Instance.GetMaintenanceObjectForId(objectId);
        }
    }
}
