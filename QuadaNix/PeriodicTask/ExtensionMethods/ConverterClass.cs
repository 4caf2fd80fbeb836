/*
 * Writes C# source text for a mapping method to a fixed file path. It writes one mappings.Add line
 * for each public property of the given object's runtime type, with the column name left as an
 * empty string.
 */
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Linq;
using QuadaNix.PeriodicTask.Model.Areas;

namespace QuadaNix.PeriodicTask.ExtensionMethods
{
    public class ConverterClass
    {
        public static void CreateMappingMethod(object obj)
        {
            IList<PropertyInfo> properties = obj.GetType().GetProperties().ToList();
            // StreamWriter overwrites an existing file, and it throws if the folder does not
            // exist.
            using (StreamWriter sw = new StreamWriter("c:\\temp\\PropertMappingMethod.txt"))
            {
                sw.WriteLine("public static Dictionary<string, string> ObjectMapping()");
                sw.WriteLine("{");
                sw.WriteLine("var mappings = new Dictionary<string, string>();");
                foreach (PropertyInfo prop in properties)
                {
                    sw.WriteLine("mappings.Add(\"" + prop.Name + "\", \"\");");
                }
                sw.WriteLine("return mappings;");
                sw.WriteLine("}");
            }
        }
    }
}
