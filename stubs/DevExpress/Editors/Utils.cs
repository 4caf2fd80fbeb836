// Stand-in for DevExpress Utils: appearance settings, formats, tool tips, image collections and mouse arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Most of these types only keep settings as plain properties; the parts that act are value
    /// formatting, text and fill drawing through AppearanceObject, the tool tip popup check and
    /// image lookup by index.
    /// </summary>
    public enum DefaultBoolean { True, False }
    public enum HorzAlignment { Near = 1, Center, Far }
    public enum VertAlignment { Top = 1, Center, Bottom }
    public enum WordWrap { Wrap = 1, NoWrap }
    public enum Trimming { EllipsisWord = 2 }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum Locations { Default, Top, Bottom, Left }
    public enum ToolTipType { SuperTip = 2 }
    public enum ToolTipIconType { Hand = 2, Information }

    // PointFloat stands in Reports/PointFloat.cs.

    /// <summary>How a value becomes display text.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }
        public bool IsEmpty { get { return FormatType == FormatType.None && string.IsNullOrEmpty(FormatString); } }

        public virtual string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString)) return Convert.ToString(value, CultureInfo.CurrentCulture);
            string fmt = FormatString.Contains("{") ? FormatString : "{0:" + FormatString + "}";
            try { return string.Format(Format ?? CultureInfo.CurrentCulture, fmt, value); }
            catch (FormatException) { return Convert.ToString(value, CultureInfo.CurrentCulture); }
        }

        public void Assign(FormatInfo info)
        {
            if (info == null) return;
            FormatType = info.FormatType; FormatString = info.FormatString; Format = info.Format;
        }
    }

    public class TextOptions
    {
        HorzAlignment hAlignment; VertAlignment vAlignment; WordWrap wordWrap; Trimming trimming;
        internal event EventHandler Changed;
        public HorzAlignment HAlignment { get { return hAlignment; } set { hAlignment = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public VertAlignment VAlignment { get { return vAlignment; } set { vAlignment = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public WordWrap WordWrap { get { return wordWrap; } set { wordWrap = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Trimming Trimming { get { return trimming; } set { trimming = value; Changed?.Invoke(this, EventArgs.Empty); } }

        public StringFormat GetStringFormat()
        {
            var sf = new StringFormat();
            sf.Alignment = HAlignment == HorzAlignment.Far ? StringAlignment.Far : HAlignment == HorzAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            sf.LineAlignment = VAlignment == VertAlignment.Bottom ? StringAlignment.Far : VAlignment == VertAlignment.Top ? StringAlignment.Near : StringAlignment.Center;
            if (WordWrap == WordWrap.NoWrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
            return sf;
        }

        public void Assign(TextOptions o)
        {
            hAlignment = o.hAlignment; vAlignment = o.vAlignment; wordWrap = o.wordWrap; trimming = o.trimming;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool HighPriority { get; set; }

        public void Assign(AppearanceOptions o)
        {
            UseFont = o.UseFont; UseBackColor = o.UseBackColor; UseForeColor = o.UseForeColor; UseBorderColor = o.UseBorderColor;
            UseTextOptions = o.UseTextOptions; HighPriority = o.HighPriority;
        }
    }

    /// <summary>Colours, font and text layout of an element. Setting a value switches its Use flag on.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AppearanceObject
    {
        Font font; Color backColor, backColor2, foreColor, borderColor; Image image;

        public AppearanceObject() { TextOptions.Changed += (s, e) => OnChanged(); }
        public AppearanceObject(string name) : this() { Name = name; }

        public event EventHandler Changed;
        public string Name { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Font Font { get { return font ?? Control.DefaultFont; } set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        /// <summary>
        /// BackColor2 is stored, but FillRectangle paints BackColor alone, so no gradient is drawn,
        /// unlike DevExpress.
        /// </summary>
        public Color BackColor2 { get { return backColor2; } set { backColor2 = value; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); } }
        public Image Image { get { return image; } set { image = value; OnChanged(); } }
        public object ImageList { get; set; }
        public int ImageIndex { get; set; } = -1;

        public virtual void Assign(AppearanceObject source)
        {
            if (source == null) return;
            font = source.font; backColor = source.backColor; backColor2 = source.backColor2; foreColor = source.foreColor;
            borderColor = source.borderColor; image = source.image;
            ImageList = source.ImageList; ImageIndex = source.ImageIndex;
            Options.Assign(source.Options); TextOptions.Assign(source.TextOptions);
            OnChanged();
        }

        public StringFormat GetStringFormat() { return TextOptions.GetStringFormat(); }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            DrawString(cache, text, bounds, Font, ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor);
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds, Font font, Color color)
        {
            using (var b = new SolidBrush(color))
            using (var sf = GetStringFormat())
                cache.Graphics.DrawString(text, font ?? Font, b, bounds, sf);
        }

        public void FillRectangle(GraphicsCache cache, Rectangle bounds)
        {
            using (var b = new SolidBrush(BackColor.IsEmpty ? SystemColors.Window : BackColor))
                cache.Graphics.FillRectangle(b, bounds);
        }

        protected void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>Graphics with cached pens and brushes, handed to custom painting.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics g) { Graphics = g; }
        public Graphics Graphics { get; }
        /// <summary>
        /// Dispose does nothing here, whereas DevExpress's GraphicsCache releases the pens and
        /// brushes it has cached.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Mouse arguments that a handler can mark as handled.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }

        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
        {
            return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
        }
    }

    // ---- Tool tips ----

    public abstract class BaseToolTipItem
    {
    }

    public class ToolTipItem : BaseToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem { }

    public class ToolTipItemCollection : List<BaseToolTipItem>
    {
    }

    /// <summary>A tool tip of several items; its text is the items' text, line by line.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var i in Items) if (i is ToolTipItem t && !string.IsNullOrEmpty(t.Text)) parts.Add(t.Text);
            return string.Join(Environment.NewLine, parts);
        }
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs(Control control, object obj, string toolTip) { SelectedObject = obj; ToolTip = toolTip; }
        public bool Show { get; set; } = true;
        public string ToolTip { get; set; }
        public string Title { get; set; }
        public ToolTipIconType IconType { get; set; }
        public object SelectedObject { get; set; }
    }

    public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);

    /// <summary>Shows tool tips over controls through a Windows Forms ToolTip; BeforeShow may change or cancel them.</summary>
    public class ToolTipController : Component
    {
        static ToolTipController defaultController;
        readonly ToolTip tip = new ToolTip();

        public ToolTipController() { tip.Popup += Tip_Popup; }

        public static ToolTipController DefaultController { get { return defaultController ?? (defaultController = new ToolTipController()); } }

        public event ToolTipControllerBeforeShowEventHandler BeforeShow;

        public object ActiveObject { get; private set; }
        public int AutoPopDelay { get { return tip.AutoPopDelay; } set { tip.AutoPopDelay = value; } }
        public ToolTipType ToolTipType { get; set; }

        /// <summary>Sets the tip a control shows (BeforeShow is asked first).</summary>
        public void SetToolTip(Control control, string text)
        {
            // BeforeShow is not raised here; Tip_Popup raises it when the Windows Forms tip is
            // about to appear and cancels the popup if Show is false or the text is empty.
            if (control != null) tip.SetToolTip(control, text);
        }

        /// <summary>BeforeShow decides, as a tip is about to show, whether it shows.</summary>
        void Tip_Popup(object sender, PopupEventArgs p)
        {
            var e = new ToolTipControllerShowEventArgs(p.AssociatedControl, p.AssociatedControl, tip.GetToolTip(p.AssociatedControl));
            ActiveObject = e.SelectedObject;
            BeforeShow?.Invoke(this, e);
            if (!e.Show || string.IsNullOrEmpty(e.ToolTip)) p.Cancel = true;
        }

        protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
    }

    // ---- Images ----

    /// <summary>The serialized images of an image collection (designer resources).</summary>
    [Serializable]
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(ImageCollection collection) { Collection = collection; }
        [NonSerialized] ImageCollection collection;
        public ImageCollection Collection { get { return collection; } set { collection = value; } }
        public List<Image> Images { get; } = new List<Image>();
    }

    public class ImageCollectionImages : IEnumerable
    {
        readonly List<Image> list = new List<Image>();
        readonly List<string> keys = new List<string>();
        public Image this[int index] { get { return index >= 0 && index < list.Count ? list[index] : null; } }
        public int Add(Image image) { return Add(image, ""); }
        public int Add(Image image, string key) { list.Add(image); keys.Add(key ?? ""); return list.Count - 1; }
        public void Insert(int index, Image image, string key) { index = Math.Max(0, Math.Min(index, list.Count)); list.Insert(index, image); keys.Insert(index, key ?? ""); }
        public void SetKeyName(int index, string key) { if (index >= 0 && index < keys.Count) keys[index] = key; }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>A list of images, handed to editors, menus and grids by index.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) : this() { container?.Add(this); }

        public ImageCollectionImages Images { get; } = new ImageCollectionImages();

        public ImageCollectionStreamer ImageStream
        {
            get { var s = new ImageCollectionStreamer(this); foreach (Image i in Images) s.Images.Add(i); return s; }
            set { if (value == null) return; foreach (var i in value.Images) Images.Add(i); }
        }

        /// <summary>
        /// The gallery path is ignored; the given image is inserted under the key, with the index
        /// clamped to the list's range.
        /// </summary>
        public void InsertGalleryImage(string key, string galleryPath, Image image, int index) { Images.Insert(index, image, key); }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The image at index in an ImageList or ImageCollection (null when there is none).</summary>
        internal static Image GetImageListImage(object images, int index)
        {
            if (images is ImageCollection c) return c.Images[index];
            if (images is ImageList l && index >= 0 && index < l.Images.Count) return l.Images[index];
            return null;
        }
    }

    /// <summary>How much of a control's layout is saved/restored.</summary>
    public class OptionsLayoutBase
    {
        /// <summary>
        /// Each read returns a new object with StoreAllOptions and StoreAppearance both false,
        /// while DevExpress's FullLayout stores all options.
        /// </summary>
        public static OptionsLayoutBase FullLayout { get { return new OptionsLayoutBase(); } }
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
    }

    public class OptionsLayoutGrid : OptionsLayoutBase
    {
    }
}

namespace DevExpress.Utils.Drawing
{
    using DevExpress.Utils;

    /// <summary>What a painter draws: bounds, state and the cache to draw with.</summary>
    public class ObjectInfoArgs
    {
        public ObjectInfoArgs() { }
        public GraphicsCache Cache { get; set; }
        public Rectangle Bounds { get; set; }
    }

    public class StyleObjectInfoArgs : ObjectInfoArgs
    {
        public AppearanceObject Appearance { get; set; } = new AppearanceObject();
    }

    /// <summary>Draws an element: its background and border by default.</summary>
    public class ObjectPainter
    {
        public virtual void DrawObject(ObjectInfoArgs e)
        {
            if (e?.Cache == null || e.Bounds.IsEmpty) return;
            if (e is StyleObjectInfoArgs s && !s.Appearance.BackColor.IsEmpty) s.Appearance.FillRectangle(e.Cache, e.Bounds);
        }

        public static void DrawObject(GraphicsCache cache, ObjectPainter painter, ObjectInfoArgs e)
        {
            if (painter == null || e == null) return;
            if (cache != null) e.Cache = cache;
            painter.DrawObject(e);
        }
    }

    /// <summary>An inner element of a drawn object (an image or glyph) with its painter.</summary>
    public class DrawElementInfo
    {
        public bool Visible { get; set; } = true;
        public ObjectPainter ElementPainter { get; set; }
        public ObjectInfoArgs ElementInfo { get; set; }
    }

    public class DrawElementInfoCollection : List<DrawElementInfo> { }
}

namespace DevExpress.Utils.Paint
{
    /// <summary>Painting switches (only remembered in the stand-in).</summary>
    public static class XPaint
    {
        /// <summary>
        /// Empty in this stub; DevExpress switches its painting to GDI+ here.
        /// </summary>
        public static void ForceGDIPlusPaint() { }
    }
}

namespace DevExpress.Utils.Behaviors
{
    /// <summary>Keeps the behaviors attached to controls (none do anything in the stand-in).</summary>
    public class BehaviorManager : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
    {
        public BehaviorManager() { }
        public BehaviorManager(System.ComponentModel.IContainer container) : this() { container?.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.Images
{
    /// <summary>The gallery of built-in images; the stand-in has blank ones.</summary>
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();
        /// <summary>
        /// The path is ignored and every call returns a new blank 16 by 16 bitmap, whereas
        /// DevExpress returns the named gallery image.
        /// </summary>
        public Image GetImage(string path) { return new Bitmap(16, 16); }
    }
}
