/*
 * Kinds of maintenance object, marked serializable. None has an explicit value, so Property is 0
 * and Element is 6.
 */
using System;
using InitiativeModule.Models.Interfaces;
using InitiativeModule.Database;
using CommonLibraries.DatabaseManager;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

namespace InitiativeModule.Models
{
    [Serializable]
    public enum MaintenanceObjectType
    {
        Property,
        Building,
        Other,
        Delomrade,
        FuturePropertyComplex,
        Group,
        Element
    }
}
