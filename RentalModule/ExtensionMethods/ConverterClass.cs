/*
 * Helps build and use property-to-column mappings. CreateMappingMethod reads an object's public
 * properties by reflection and writes C# source text for a method that adds each property name
 * with an empty column name, to be filled in by hand. ConvertDataTable builds a dictionary of the
 * same shape and passes it, with a new DataTable, to the ToList extension.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using RentalModule.Model.Contracts;

namespace RentalModule.ExtensionMethods
{
    public class ConverterClass
    {
        public static void CreateMappingMethod(object obj)
        {
            IList<PropertyInfo> props = new List<PropertyInfo>(obj.GetType().GetProperties());

            // StreamWriter opened on a path replaces any existing file, so each call overwrites
            // the previous output.
            using (var outfile = new StreamWriter(@"c:\temp\PropertMappingMethod.txt"))
            {
                outfile.WriteLine("public static Dictionary<string, string> ObjectMapping()");
                outfile.WriteLine("{");
                outfile.WriteLine("var mappings = new Dictionary<string, string>();");
                foreach (PropertyInfo prop in props)
                {
                    outfile.WriteLine("mappings.Add(\"" + prop.Name + "\", \"\");");
                }
                outfile.WriteLine("return mappings;");
                outfile.WriteLine("}");

            }
        }
        
        public static void ConvertDataTable()
        {
            DataTable table = new DataTable();
            var mapping = new Dictionary<string, string>();
            mapping.Add("ItemId", "item_id");
            mapping.Add("ItemName ", "item_name");
            mapping.Add("Price ", "price");
            table.ToList<RentalContract>(mapping);
        }
    }
}
