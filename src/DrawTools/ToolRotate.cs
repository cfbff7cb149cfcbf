/*
 * Drawing-area tool that rotates the first selected object by dragging with the left mouse button.
 * OnMouseDown stores the press point in logical coordinates and OnMouseUp releases it; LockXY and
 * UnLockXY bracket the drag. While the left button is held, OnMouseMove rotates the object about
 * the centre of its rectangle and repaints the area. The stored point then moves to the current
 * pointer, so each move adds only the angle swept since the previous move.
 */
using System.Windows.Forms;
using System.Drawing;
using DrawTools;
using Misc;

namespace DrawTools
{
	public class ToolRotate : ToolObject
	{
        /// <summary>
        /// Logical coordinates of the last pointer position that rotation was measured from; set on
        /// mouse down and advanced after each applied rotation step.
        /// </summary>
        private int x, y;

		public ToolRotate() : base()
		{
			// The cursor is loaded from the "rotate.cur" resource that is located by this type.
			Cursor = new Cursor(GetType(), "rotate.cur");
		}

        public ToolRotate(DrawArea inDraw)
            : base(inDraw)
        {
            Cursor = new Cursor(GetType(), "rotate.cur");
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            LockXY();
            x = drawArea.X2L(e.X);
            y = drawArea.Y2L(e.Y);
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            // The tool cursor is set on every move so that it stays in place while hovering as
            // well as while dragging.
            drawArea.Cursor = this.Cursor;
            int x = drawArea.X2L(e.X);
            int y = drawArea.Y2L(e.Y);

            if (e.Button == MouseButtons.Left)
            {
   		        selectAndTrackRotateMouseWithEvent(e);
                drawArea.InvalidateArea();
            }

           
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            UnLockXY();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Does nothing when no object is selected or when the first selected object has an empty
        /// rectangle; only GetSelectedObject(0) is ever rotated.
        /// </summary>
        void selectAndTrackRotateMouseWithEvent(MouseEventArgs e)
        {
            if (drawArea.GraphicsList.SelectionCount > 0)
            {
                Point point = new Point(drawArea.X2L(e.X), drawArea.Y2L(e.Y));
                Point point2 = new Point(x, y);
                Rectangle rectangle = drawArea.GraphicsList.GetSelectedObject(0).GetRectangle();
                if (!rectangle.IsEmpty)
                {
                    Point point3 = new Point(rectangle.X + ((int)(((double)rectangle.Width) / 2.0)), rectangle.Y + ((int)(((double)rectangle.Height) / 2.0)));
                    // With no movement since the stored point, no rotation is applied and the
                    // stored point is kept.
                    if (point != point2)
                    {
                        double startAngle = 0.0;
                        double len = 0.0;
                        Utils.GetAngleLenP(point2, point3, ref startAngle);
                        Utils.GetAngleLenP(point, point3, ref len);
                        // GetAngleLenP is given the stored point and the current point, each about
                        // the rectangle centre; the stored value minus the current value is the
                        // increment passed to rotateByMovingKnob.
                        startAngle -= len;
                        drawArea.GraphicsList.GetSelectedObject(0).rotateByMovingKnob(startAngle);
                        // Advancing the stored point keeps the next move from reapplying the angle
                        // already swept.
                        x = point.X;
                        y = point.Y;
                    }
                    return;
                }
                return;
            }
        }


	}
}
