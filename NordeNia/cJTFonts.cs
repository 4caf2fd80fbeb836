/*
 * Static font helpers, all using Tahoma. A shared size (default 8) and a cached default font are
 * kept. Setting JTFontSize rebuilds the cached font, and JTFont creates it on first read if it is
 * still unset. The other methods build a new Font on every call, sized either from the shared size
 * or from an explicit argument.
 */
using System.Drawing;

namespace NordeNia
{
    public class cJTFonts
    {
       private static int jtfontsize = 8;
       private static Font jtfont;

        public static int JTFontSize
        {
            get { return jtfontsize; }
            set
            {
                jtfontsize = value;

                jtfont = new Font("Tahoma", jtfontsize);
            }
        }

        public static  Font HeaderFont(float isize)
        {
            Font f1 = new Font("Tahoma", isize, FontStyle.Bold | FontStyle.Italic);
            return f1;
        }

        public static Font HeaderFont()
        {
            // Headers are two points above the shared size, e.g. 10 with the default 8.
            Font f1 = new Font("Tahoma",jtfontsize + 2, FontStyle.Bold | FontStyle.Italic);
            return f1;
        }

        public static Font Bold(Font oldfont)
        {
            // Keeps the family, size and existing style flags and adds bold.
            return new Font(oldfont, oldfont.Style | FontStyle.Bold);
        }

        public static Font JTBoldFont(float isize)
        {
            return new Font("Tahoma",  isize , FontStyle.Bold );
        }

        public static Font JTBoldFont()
        {
            return new Font("Tahoma", jtfontsize,FontStyle.Bold);
        }

        public static Font JTUnderlineFont()
        {
            return new Font("Tahoma", jtfontsize, FontStyle.Underline);
        }

        public static Font JTFontSetSize(float isize)
        {
            return new Font("Tahoma",  isize );
        }

        public static Font JTFont
        {
            get
            {
                if (jtfont == null)
                { jtfont = new Font("Tahoma", jtfontsize); }
                return jtfont;
            }
            // Assigning a font here does not change JTFontSize, so the two can disagree until the
            // size is set again.
            set { jtfont = value; }
        }

   }
}
