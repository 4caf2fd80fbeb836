/*
 * Writes, to a fixed text file, the C# source of a method that returns a dictionary with one entry
 * per public property of the given object, each paired with an empty column name to be filled in
 * by hand. ConvertDataTable builds a small property-to-column mapping and passes an empty table
 * through the mapped ToList conversion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using DatabaseManager;
using RaldaFen.LeasingContract;
using FDVLib;
using FDVUserMessage;


namespace RaldaFen.ExtensionMethods
{
    public class ConverterClass
    {
        public static void CreateMappingMethod(Object obj)
        {
            var CCSHFProperties = obj.GetType().GetProperties().ToList();
            // The StreamWriter replaces any existing file at this path, so only the output of the
            // last call is kept.
            using (var writer = new StreamWriter("c:\\temp\\PropertMappingMethod.txt"))
            {
                writer.WriteLine("public static Dictionary<string, string> ObjectMapping()");
                writer.WriteLine("{");
                writer.WriteLine("var mappings = new Dictionary<string, string>();");
                foreach (var prop in CCSHFProperties)
                {
                    writer.WriteLine("mappings.Add(\"" + prop.Name + "\", \"\");");
                }
                writer.WriteLine("return mappings;");
                writer.WriteLine("}");
            }

        }
        public static void ConvertDataTable()
        {
            DataTable table = new DataTable();
            var mappings = new Dictionary<string, string>();
            mappings.Add("ItemId", "item_id");
            mappings.Add("ItemName ", "item_name");
            mappings.Add("Price ", "price");
            table.ToList<LeaseContract>(mappings);
        }
    }
}
