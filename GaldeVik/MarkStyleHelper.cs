/*
 * Translates the fields of an FSMarkStyle into GDI+ brushes, pens, colors, dash styles and hatch
 * styles. CreateBrush and CreatePen are the entry points. They return null when the style asks for
 * no fill or no outline, and the caller owns any object they return. Fill colors carry the style's
 * alpha value, while pen colors are always fully opaque.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GaldeVik
{
    internal static class MarkStyleHelper
    {
        public static Brush CreateBrush( FSMarkStyle style )
        {
            Brush brush = null;
            // Brush styles other than Hatched and Solid fall through and yield null, meaning no
            // fill.
            switch ( style.BrushStyle )
            {
                case FSBrushStyle.Hatched:
                    var hatchStyle = ToHatchStyle( style.BrushHatch );
                    // A transparent background lets only the hatch lines show unless the style
                    // asks for an opaque background.
                    Color backgroundColor = style.BackgroundMode == FSBackgroundMode.Opaque ?
                                        ToColor( style.BackgroundColor, style.AlphaValue ) : Color.Transparent;
                    brush = new HatchBrush( hatchStyle, ToColor( style.BrushColor, style.AlphaValue ), backgroundColor );
                    break;
                case FSBrushStyle.Solid:
                    brush = new SolidBrush( ToColor( style.BrushColor, style.AlphaValue ) );
                    break;
            }
            return brush;
        }

        public static Pen CreatePen( FSMarkStyle style )
        {
            Pen pen = null;
            if ( style.PenStyle != FSPenStyle.Null )
            {
                pen = new Pen( ToColor( style.PenColor, 255 ) );
                pen.DashStyle = ToDashStyle( style.PenStyle );
                // A width of zero or less leaves the Pen at its default width of 1.
                if ( style.PenWidth > 0 )
                    pen.Width = (float)style.PenWidth;
            }
            return pen;
        }

        private static Color ToColor( int rgb, int alpha )
        {
            // Only the red, green and blue bytes of rgb are kept and its alpha is replaced, so rgb
            // 0xFF0000 with alpha 128 gives red at half opacity.
            var color = Color.FromArgb( rgb );
            return Color.FromArgb( alpha, color.R, color.G, color.B );
        }

        private static DashStyle ToDashStyle( FSPenStyle pen )
        {
            switch ( pen )
            {
                case FSPenStyle.Dash: return DashStyle.Dash;
                case FSPenStyle.DashDot: return DashStyle.DashDot;
                case FSPenStyle.DashDotDot: return DashStyle.DashDotDot;
                case FSPenStyle.Dot: return DashStyle.Dot;
                case FSPenStyle.Solid:
                case FSPenStyle.InsideFrame: return DashStyle.Solid;
                default: throw new ArgumentException( "pen", "Unknown pen style value." );
            }
        }

        private static HatchStyle ToHatchStyle( FSBrushHatch hatch )
        {
            switch ( hatch )
            {
                case FSBrushHatch.BackwardDiagonal: return HatchStyle.BackwardDiagonal;
                case FSBrushHatch.Cross: return HatchStyle.Cross;
                case FSBrushHatch.DiagCross: return HatchStyle.DiagonalCross;
                case FSBrushHatch.ForwardDiagonal: return HatchStyle.ForwardDiagonal;
                case FSBrushHatch.Horizontal: return HatchStyle.Horizontal;
                case FSBrushHatch.Vertical: return HatchStyle.Vertical;
                default : throw new ArgumentOutOfRangeException( "hatch", "Unknown FSBrushHatch style value." );
            }
        }
    }
}
