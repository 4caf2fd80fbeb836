/*
 * Serves the toolbar, legend and style editor images as static properties that all go through
 * Blank, so every read builds a new 16 by 16 bitmap. Nothing is cached: two reads of one property
 * give two separate Bitmap objects, and the caller holding one is its only owner and the one to
 * dispose it.
 */
using System.Drawing;

namespace GaldeVik.Properties
{
    /// <summary>
    /// The images of the CAD viewer's toolbar, legend and style editor, by the names the code
    /// looks up. The images themselves are missing; each is a blank 16x16 placeholder.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Because each call returns a fresh image, disposing the bitmap one control holds never
        /// affects the image another control holds, at the cost of one allocation per read.
        /// </summary>
        private static Bitmap Blank()
        {
            // The two-argument constructor uses the 32 bit ARGB pixel format.
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// A read inside a loop or a paint handler allocates every time, so read the property once
        /// and keep the result.
        /// </summary>
        internal static Bitmap Administrasjon__5____Denne_er_KJEMPEFIN { get { return Blank(); } }

        internal static Bitmap NewSmall { get { return Blank(); } }

        internal static Bitmap _285 { get { return Blank(); } }

        internal static Bitmap _652 { get { return Blank(); } }

        internal static Bitmap close { get { return Blank(); } }

        internal static Bitmap cross { get { return Blank(); } }

        internal static Bitmap dashdotdotline { get { return Blank(); } }

        internal static Bitmap dashdotline { get { return Blank(); } }

        internal static Bitmap dashline { get { return Blank(); } }

        internal static Bitmap delete_small { get { return Blank(); } }

        internal static Bitmap diagcross { get { return Blank(); } }

        internal static Bitmap diagonal1 { get { return Blank(); } }

        internal static Bitmap diagonal2 { get { return Blank(); } }

        internal static Bitmap dottedline { get { return Blank(); } }

        internal static Bitmap fit { get { return Blank(); } }

        internal static Bitmap fitselected { get { return Blank(); } }

        internal static Bitmap horizontal { get { return Blank(); } }

        internal static Bitmap layer { get { return Blank(); } }

        internal static Bitmap lightbulb { get { return Blank(); } }

        internal static Bitmap lightbulb_on { get { return Blank(); } }

        internal static Bitmap noline { get { return Blank(); } }

        internal static Bitmap none { get { return Blank(); } }

        internal static Bitmap pan { get { return Blank(); } }

        internal static Bitmap print { get { return Blank(); } }

        internal static Bitmap select { get { return Blank(); } }

        internal static Bitmap settings { get { return Blank(); } }

        internal static Bitmap solid { get { return Blank(); } }

        internal static Bitmap solidline { get { return Blank(); } }

        internal static Bitmap vertical { get { return Blank(); } }

        /// <summary>
        /// As with every property here, assigning the result to a control gives that control a
        /// bitmap of its own.
        /// </summary>
        internal static Bitmap zoom { get { return Blank(); } }

        internal static Bitmap zoomut { get { return Blank(); } }
    }
}
