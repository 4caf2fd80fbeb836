/*
 * Turns mouse input into view navigation on a DrawingRenderer. Pressing any button starts a drag
 * with the mouse captured, and each move pans by the offset since the last position. Releasing the
 * button applies the final offset and ends the drag, and the wheel zooms about the cursor.
 */
using System.Windows.Forms;
using System.Drawing;

namespace GaldeVik
{
    internal class NavigationMouseRout : MouseRout
    {
        public NavigationMouseRout( DrawingRenderer renderer )
            : base( renderer )
        {
        }

        protected override void OnMouseDown( MouseEventArgs e )
        {
            if ( !Dragging )
                StartDrag( e.X, e.Y );
        }

        protected override void OnMouseMove( MouseEventArgs e )
        {
            if ( Dragging )
                Drag( e.X, e.Y );
        }

        protected override void OnMouseUp( MouseEventArgs e )
        {
            if ( Dragging )
            {
                Drag( e.X, e.Y );
                EndDrag();
            }
        }

        protected override void OnMouseWheel( MouseEventArgs e )
        {
            // The two factors are reciprocals, so one notch in and one back out restore the scale;
            // a Delta of zero counts as zooming out.
            double scale = ( e.Delta > 0 ) ? 5.0 / 4.5 : 4.5 / 5.0;
            Renderer.Recenter( e.X, e.Y, scale );
        }

        private void StartDrag( int x, int y )
        {
            TakeCapture();
            Dragging = true;
            PreviousDragPosition = new Point( x, y );
        }

        private void Drag( int x, int y )
        {
            Point dragPosition = new Point( x, y );
            int deltaX = dragPosition.X - PreviousDragPosition.X;
            int deltaY = dragPosition.Y - PreviousDragPosition.Y;
            Renderer.Pan( deltaX, deltaY );
            // Storing the new position makes each pan incremental: a press at (100,50) then a move
            // to (110,45) pans by (10,-5).
            PreviousDragPosition = dragPosition;
        }

        private void EndDrag()
        {
            ReleaseCapture();
            Dragging = false;
        }

        private bool Dragging { get; set; }

        private Point PreviousDragPosition { get; set; }
    }
}
