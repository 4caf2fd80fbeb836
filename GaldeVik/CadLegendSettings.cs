/*
 * Stores a legend window's bounds, fonts, font colors, grid-line flag and a layout string in a
 * form XmlSerializer can write and read. Each Color and Font property is marked XmlIgnore and has
 * a string twin carrying it under the same element name. The twins convert through shared static
 * ColorConverter and FontConverter instances using invariant culture, so the text does not depend
 * on the machine's regional settings. Static GetDefault methods supply starting fonts, and
 * starting colors chosen against the legend's back color.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace GaldeVik
{
    public class CadLegendSettings
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        [XmlIgnore]
        public System.Drawing.Color TitleBarFontColor { get; set; }
        [XmlElement("TitleBarFontColor")]
        public string TitleBarFontColorString 
        {
            get
            {
                // Named colors come out as their name, so Color.Black is written as "Black".
                return colorConverter.ConvertToInvariantString(TitleBarFontColor);
            }
            set
            {
                // Runs when XmlSerializer reads the element, which is how the ignored Color
                // property gets its value back.
                TitleBarFontColor = (Color)colorConverter.ConvertFromInvariantString(value);
            }
        }

        [XmlIgnore]
        public Font TitleBarFont { get; set; }
        [XmlElement("TitleBarFont")]
        public string TitleBarFontString
        {
            get
            {
                // With the default title font this writes a string like "Tahoma, 11.25pt,
                // style=Bold", which the setter parses back.
                return fontConverter.ConvertToInvariantString(TitleBarFont);
            }
            set
            {
                // Each set parses the string into a new Font object and replaces the previous one.
                TitleBarFont = (Font)fontConverter.ConvertFromInvariantString(value);
            }
        }

        [XmlIgnore]
        public System.Drawing.Color ColumnHeaderFontColor { get; set; }
        [XmlElement("ColumnHeaderFontColor")]
        public string ColumnHeaderFontColorString 
        {
            get
            {
                return colorConverter.ConvertToInvariantString(ColumnHeaderFontColor);
            }
            set
            {
                ColumnHeaderFontColor = (Color)colorConverter.ConvertFromInvariantString(value);
            }
        }

        [XmlIgnore]
        public Font ColumnHeaderFont { get; set; }
        [XmlElement("ColumnHeaderFont")]
        public string ColumnHeaderFontString
        {
            get
            {
                return fontConverter.ConvertToInvariantString(ColumnHeaderFont);
            }
            set
            {
                ColumnHeaderFont = (Font)fontConverter.ConvertFromInvariantString(value);
            }
        }

        [XmlIgnore]
        public System.Drawing.Color ColumnFontColor { get; set; }
        [XmlElement("ColumnFontColor")]
        public string ColumnFontColorString 
        {
            get
            {
                return colorConverter.ConvertToInvariantString(ColumnFontColor);
            }
            set
            {
                ColumnFontColor = (Color)colorConverter.ConvertFromInvariantString(value);
            }
        }

        [XmlIgnore]
        public Font ColumnFont { get; set; }
        [XmlElement("ColumnFont")]
        public string ColumnFontString
        {
            get
            {
                return fontConverter.ConvertToInvariantString(ColumnFont);
            }
            set
            {
                ColumnFont = (Font)fontConverter.ConvertFromInvariantString(value);
            }
        }

        public bool ShowGridLines { get; set; }
        public string GridViewLayout { get; set; }

        public static System.Drawing.Color GetDefaultTitleBarFontColor(System.Drawing.Color cadLegendBackColor)
        {
            // ARGB values are compared because Color equality also compares name state, so a black
            // read back from numbers would not equal Color.Black. A black back color gives white
            // text, and every other color, including near-black, gives black text.
            if (cadLegendBackColor.ToArgb() != System.Drawing.Color.Black.ToArgb())
                return System.Drawing.Color.Black;
            else
                return System.Drawing.Color.White;
        }

        public static System.Drawing.Font GetDefaultTitleBarFont()
        {
            // Tahoma, 11.25 points, bold; a new Font is built on every call.
            return new System.Drawing.Font("Tahoma", 11.25f, FontStyle.Bold);
        }

        public static System.Drawing.Color GetDefaultColumnHeaderFontColor(System.Drawing.Color cadLegendBackColor)
        {
            // Same rule as the title bar color, so header text matches the title on any
            // background.
            if (cadLegendBackColor.ToArgb() != System.Drawing.Color.Black.ToArgb())
                return System.Drawing.Color.Black;
            else
                return System.Drawing.Color.White;
        }

        public static System.Drawing.Font GetDefaultColumnHeaderFont()
        {
            // Tahoma, 9 points, bold.
            return new System.Drawing.Font("Tahoma", 9, FontStyle.Bold);
        }

        public static System.Drawing.Color GetDefaultColumnFontColor(System.Drawing.Color cadLegendBackColor)
        {
            // Same black-versus-white rule, applied to ordinary column text.
            if (cadLegendBackColor.ToArgb() != System.Drawing.Color.Black.ToArgb())
                return System.Drawing.Color.Black;
            else
                return System.Drawing.Color.White;
        }

        public static System.Drawing.Font GetDefaultColumnFont()
        {
            // Tahoma, 8.25 points, regular, smaller than the header font.
            return new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Regular);
        }

        /// <summary>
        /// Shared by all instances and used by every string twin property, and initialized before
        /// the first instance is created.
        /// </summary>
        static System.Drawing.ColorConverter colorConverter = new ColorConverter();
        static System.Drawing.FontConverter fontConverter = new FontConverter();
    }
}
