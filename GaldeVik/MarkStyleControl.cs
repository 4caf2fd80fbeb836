/*
 * Draws a preview of an FSMarkStyle as a filled, outlined rectangle, either onto any Graphics
 * through the static PaintGraphics or as a Label-derived control. Both paths get their brush and
 * pen from MarkStyleHelper, and skip the fill or the outline when that object is null. The static
 * path creates and disposes its pen and brush on each call, while the control creates them once in
 * its constructor and reuses them on every paint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace GaldeVik
{
    public class MarkStyleControl : Label
    {
        public static void PaintGraphics( Graphics graphics, FSMarkStyle markStyle, Rectangle markStyleRectangle )
        {
            // Shrinks the rectangle by 4 on each side, so (0,0,40,20) becomes (4,4,32,12), leaving
            // a margin around the swatch.
            markStyleRectangle.Inflate( -4, -4 );
            var brush = MarkStyleHelper.CreateBrush( markStyle );
            if ( brush != null )
            {
                graphics.FillRectangle( brush, markStyleRectangle );
                brush.Dispose();
            }
            var pen = MarkStyleHelper.CreatePen( markStyle );
            if ( pen != null )
            {
                graphics.DrawRectangle( pen, markStyleRectangle );
                pen.Dispose();
            }
        }
        public MarkStyleControl( FSMarkStyle markStyle )
        {
            Pen = MarkStyleHelper.CreatePen( markStyle );
            Brush = MarkStyleHelper.CreateBrush( markStyle );
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            base.OnPaint( e );

            var rectangle = ClientRectangle;
            // DrawRectangle covers Width+1 by Height+1 pixels, so trimming one keeps the right and
            // bottom edges of the outline inside the client area.
            rectangle.Width -= 1;
            rectangle.Height -= 1;
            if ( Brush != null )
                e.Graphics.FillRectangle( Brush, rectangle );
            if ( Pen != null )
                e.Graphics.DrawRectangle( Pen, rectangle );
        }

        private Pen Pen { get; set; }
        private Brush Brush { get; set; }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }


        private IContainer components;

        #endregion

    }

}
