// Stand-in for Isy.Nis.WinMapLink, the link to the outside WinMap/TekOk map program: a plain
// connection that keeps the databases and the map objects it is handed and answers from them. The
// map counts as running once both its databases are open (a connection string set); a TekOk
// object that a point was created for is found again (its GIS id is the first of its points still
// kept), and a point deleted by its key is gone.
using System.Collections.Generic;

namespace Isy.Nis.WinMapLink
{
    public class TekOkWinMapConnection
    {
        private string sourceConnection = "";
        private string destinationConnection = "";
        // The points kept: layer/key field=key value, the TekOk object each belongs to.
        private readonly List<KeyValuePair<string, int>> points = new List<KeyValuePair<string, int>>();

        public string SourceConnection
        {
            get { return sourceConnection; }
            set { sourceConnection = value ?? ""; }
        }

        public string DestinationConnection
        {
            get { return destinationConnection; }
            set { destinationConnection = value ?? ""; }
        }

        public bool SourceOpen { get { return sourceConnection.Length > 0; } }
        public bool DestinationOpen { get { return destinationConnection.Length > 0; } }
        public bool MapIsRunning { get { return SourceOpen && DestinationOpen; } }

        /// <summary>Gives the GIS id of a TekOk object; an object the map does not know gets -1 and a message.</summary>
        public void GetGISIDFromTekOkID(int tekOkId, ref int gisId, ref string message)
        {
            gisId = points.FindIndex(p => p.Value == tekOkId) + 1;
            if (gisId > 0) { message = ""; return; }
            gisId = -1;
            message = "Unknown TekOk object " + tekOkId;
        }

        public void MarkObject(int tekOkId, bool mark, bool zoom) { }

        /// <summary>Keeps a point object of the layer, tied to the TekOk object, with the given key; gives the new point's id.</summary>
        public int CreatePoint(string layer, int tekOkId, int symbol, string keyField, int keyValue)
        {
            points.Add(new KeyValuePair<string, int>(layer + "/" + keyField + "=" + keyValue, tekOkId));
            return points.Count;
        }

        /// <summary>Removes the object of the layer with the given key; false when there is none.</summary>
        public bool DeleteObject(string layer, string keyField, int keyValue)
        {
            int index = points.FindIndex(p => p.Key == layer + "/" + keyField + "=" + keyValue);
            if (index < 0) return false;
            points[index] = new KeyValuePair<string, int>("", 0);
            return true;
        }

        public void UpdateMap() { }
    }
}
