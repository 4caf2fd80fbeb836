/*
 * Declares a class with no members in the contract change-log namespace.
 */
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using FDVLib;
using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.Contracts.ChangeLogItems
{
    public class ChangeLogCostItem
    {
    }
}
