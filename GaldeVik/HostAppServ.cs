using System;
using System.IO;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace GaldeVik
{
    /// <summary>
    /// The program's host services for the CAD engine, made from the engine's Services once they
    /// are started: they find the files a drawing names (plot style tables and the like) and the
    /// program's configuration folders.
    /// </summary>
    public class HostAppServ : HostApplicationServices
    {
        private readonly Services _services;

        public HostAppServ(Services services)
        {
            _services = services;
        }

        /// <summary>
        /// The file as named when it exists, else the file of that name beside the drawing, else
        /// in the program's folder; "" when it is found nowhere.
        /// </summary>
        public string FindFile(string fileName, Database database, FindFileHint hint)
        {
            if (string.IsNullOrEmpty(fileName))
                return "";
            if (File.Exists(fileName))
                return Path.GetFullPath(fileName);
            string name = Path.GetFileName(fileName);
            if (database != null && !string.IsNullOrEmpty(database.FileName))
            {
                string besideDrawing = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(database.FileName)), name);
                if (File.Exists(besideDrawing))
                    return besideDrawing;
            }
            string inProgramFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            if (File.Exists(inProgramFolder))
                return inProgramFolder;
            return "";
        }

        /// <summary>The configuration folder of that name in the program's folder, or "" when there is none.</summary>
        public string FindConfigPath(string configType)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configType);
            return Directory.Exists(path) ? path : "";
        }
    }
}
