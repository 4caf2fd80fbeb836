using System.Drawing;

namespace FDVLib
{
    /// <summary>
    /// This class contains the definition of all fonts and font sizes, etc.
    /// </summary>
    public class cJTFonts
    {
        private static Font jtfont;

        /// <summary>
        /// Setting the size also rebuilds the cached standard font, so JTFont and the size-based
        /// fonts stay in step.
        /// </summary>
        public static int JTFontSize { get { return jtfontsize; } set { jtfontsize = value; jtfont = new Font("Tahoma", (float)jtfontsize); } }

        static int jtfontsize = 8;

        /// <summary>
        /// returns the standard header font of the passed in size
        ///
        /// Allows specification of the size
        /// </summary>
        public static Font HeaderFont(float isize)
        {

            return new Font("Tahoma", isize, FontStyle.Bold | FontStyle.Italic);
        }

        /// <summary>
        /// returns the standard header font based on the default font size of the application
        ///
        /// bold and italic
        /// </summary>
        public static Font HeaderFont()
        {
            // The header is two points larger than the default, so the default of 8 gives a 10
            // point bold italic header.
            return new Font("Tahoma", (float)(jtfontsize + 2), FontStyle.Bold | FontStyle.Italic);
        }
        public static Font Bold(Font oldfont)
        {
            // Keeps the family, size and existing styles of the passed font and adds bold to them.
            return new Font(oldfont, oldfont.Style | FontStyle.Bold);
        }
        /// <summary>
        /// returns the standard bold font of the passed in size
        ///
        /// Allows specification of the size
        /// </summary>
        public static Font JTBoldFont(float isize)
        {
            return new Font("Tahoma", isize, FontStyle.Bold);
        }

        /// <summary>
        /// returns the standard bold font
        ///
        /// default size
        /// </summary>
        public static Font JTBoldFont()
        {
            return new Font("Tahoma", (float)jtfontsize, FontStyle.Bold);
        }
        /// <summary>
        /// returns the standard underlined font
        ///
        /// default size, and underlined
        /// </summary>
        public static Font JTUnderlineFont()
        {
            return new Font("Tahoma", (float)jtfontsize, FontStyle.Underline);
        }
        public static Font JTFontSetSize(float isize)
        {

            return new Font("Tahoma", (float)isize);
        }

        /// <summary>
        /// returns the standard font
        ///
        /// default size
        /// </summary>
        public static Font JTFont
        {
            get
            {
                // The font is built lazily from the current size and reused until the size or the
                // property is set again.
                if (jtfont == null)
                {
                    jtfont = new Font("Tahoma", (float)jtfontsize);
                }
                return jtfont;
            }
            set
            {
                // The assigned font replaces the cached one until JTFontSize is next set, which
                // rebuilds it as Tahoma.
                jtfont = value;
            }
        }
    }
}
