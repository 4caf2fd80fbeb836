/*
 * Entities with a name and a description that can save and delete themselves.
 */
using System;

namespace InitiativeModule.Models.Interfaces
{
    public interface IEntityObject
    {
        String Name { get; set; }
        String Description { get; set; }

        bool Save();
        bool Delete();
    }
}
