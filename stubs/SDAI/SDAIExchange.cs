// Stand-in for SDAI.SDAIExchange, the outside STEP/IFC data-access toolkit's exchange calls, written
// from the project's callers. A plain stand-in: a model file that exists opens as a repository
// (a number above 0); no file is read or written, so a model has no elements, no parents and nothing
// to rename.
using System.Collections.Generic;
using System.IO;

namespace SDAI
{
    public static class SDAIExchange
    {
        private static readonly List<string> _models = new List<string>();

        /// <summary>The elements of the entity type in the file, guid to name; none without a reader.</summary>
        public static Dictionary<string, string> GetElements(string fileName, string entityName)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>Opens the file as a repository and answers its number, or 0 when the file is missing.</summary>
        public static int GetModel(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return 0;
            int index = _models.IndexOf(fileName);
            if (index < 0)
            {
                _models.Add(fileName);
                index = _models.Count - 1;
            }
            return index + 1;
        }

        public static void GetParents(int repository)
        {
        }

        /// <summary>Renames the element; without a model file nothing is changed.</summary>
        public static void UpdateName(string entityName, string guid, string name, int repository)
        {
        }

        public static void SaveModel(string fileName, int repository)
        {
        }
    }
}
