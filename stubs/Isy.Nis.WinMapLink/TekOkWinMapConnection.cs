// Stand-in for Isy.Nis.WinMapLink, the link to the outside WinMap/TekOk map program: a plain
// connection that keeps the databases and objects it is handed. No map program runs here, so
// MapIsRunning is false and a database counts as open once its connection string is set.
using System.Collections.Generic;

namespace Isy.Nis.WinMapLink
{
    public class TekOkWinMapConnection
    {
        private string sourceConnection = "";
        private string destinationConnection = "";
        private readonly Dictionary<int, int> gisIds = new Dictionary<int, int>();
        private readonly List<string> points = new List<string>();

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
        public bool MapIsRunning { get { return false; } }

        /// <summary>Gives the GIS id of a TekOk object; an object the map does not know gets -1 and a message.</summary>
        public void GetGISIDFromTekOkID(int tekOkId, ref int gisId, ref string message)
        {
            if (gisIds.TryGetValue(tekOkId, out gisId)) { message = ""; return; }
            gisId = -1;
            message = "Unknown TekOk object " + tekOkId;
        }

        public void MarkObject(int tekOkId, bool mark, bool zoom) { }

        /// <summary>Keeps a point object of the layer, tied to the TekOk object, with the given key; gives the new point's id.</summary>
        public int CreatePoint(string layer, int tekOkId, int symbol, string keyField, int keyValue)
        {
            points.Add(layer + "/" + keyField + "=" + keyValue);
            return points.Count;
        }

        /// <summary>Removes the object of the layer with the given key; false when there is none.</summary>
        public bool DeleteObject(string layer, string keyField, int keyValue)
        {
            return points.Remove(layer + "/" + keyField + "=" + keyValue);
        }

        public void UpdateMap() { }
    }
}
