// Stand-in for DevExpress.XtraMap (the map control): a Control that keeps its layers, centre and
// zoom level; no tiles are fetched here, it paints the centre it shows.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraMap
{
    public enum OpenStreetMapKind { Basic }

    public class GeoPoint
    {
        public GeoPoint() { }
        public GeoPoint(double latitude, double longitude) { this.latitude = latitude; this.longitude = longitude; }

        private readonly double latitude, longitude;

        public override string ToString() { return latitude + ", " + longitude; }
    }

    public class MapDataProviderBase { }

    public class OpenStreetMapDataProvider : MapDataProviderBase
    {
        public OpenStreetMapKind Kind { get; set; }
    }

    public class LayerBase
    {
        public string Name { get; set; }
    }

    public class ImageTilesLayer : LayerBase
    {
        public MapDataProviderBase DataProvider { get; set; }
    }

    public class LayerCollection : List<LayerBase>
    {
        public LayerBase this[string name] { get { return Find(l => l.Name == name); } }
    }

    public class MiniMap
    {
    }

    /// <summary>A map as a control.</summary>
    public class MapControl : Control, ISupportInitialize
    {
        private GeoPoint centerPoint = new GeoPoint();
        private double zoomLevel = 1;

        public LayerCollection Layers { get; } = new LayerCollection();
        public MiniMap MiniMap { get; set; }

        public GeoPoint CenterPoint
        {
            get { return centerPoint; }
            set { centerPoint = value; Invalidate(); }
        }

        public double ZoomLevel
        {
            get { return zoomLevel; }
            set { zoomLevel = value; Invalidate(); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Only the centre and zoom level are painted, as grey text. The library's map control
        /// draws the tiles of its layers' data providers, and this stub never fetches any.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(centerPoint + " (" + zoomLevel + ")", Font, Brushes.Gray, 4, 4);
        }
    }
}
