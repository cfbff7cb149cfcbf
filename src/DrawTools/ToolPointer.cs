/*
 * Turns mouse and key input into selection, moving, resizing and deleting of the shapes in a
 * DrawArea. OnMouseDown picks one of three modes by hit testing: a handle of a selected object
 * starts a resize, the body of any object starts a move, and empty space starts a rubber-band net
 * selection. It stores that mode in selectMode, which OnMouseMove and OnMouseUp then read. Screen
 * coordinates are turned into logical ones with X2L and Y2L. Undo commands are recorded before
 * each change, from a clone of the current selection.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace DrawTools
{
	public class ToolPointer : Tool
	{
        public ToolPointer(DrawArea inDraw) : base(inDraw) { }

		/// <summary>
		/// Last logical mouse position; each move applies only the delta since this point, so it is
		/// updated on every left-button move.
		/// </summary>
		Point lastPoint = new Point(0,0); 
		/// <summary>
		/// Fixed corner of the net rectangle, set once per mouse down.
		/// </summary>
		Point startPoint = new Point(0,0);
		SelectionMode selectMode = SelectionMode.None;

		/// <summary>
		/// Set only when a resize starts; OnMouseUp normalizes it and clears it back to null.
		/// </summary>
		DrawObject resizedObject;
		/// <summary>
		/// Positive handle number returned by HitTest, passed on to MoveHandleTo.
		/// </summary>
		int resizedObjectHandle;

	    private enum SelectionMode
		{
			None = 0,
			NetSelection,
			Move,
			Size
		}

		public override void OnMouseDown(MouseEventArgs e) 
		{
		    int x, y;

            x = drawArea.X2L( e.X );
            y = drawArea.Y2L( e.Y );

			selectMode = SelectionMode.None;
            Point pt = new Point(x, y);

			// hit test selected objects for resize points
			for (int i = 0; i < drawArea.GraphicsList.SelectionCount; i++) 
			{
                DrawObject o = drawArea.GraphicsList.GetSelectedObject(i);
                // In this class a positive HitTest result means a handle, zero means inside the
                // object, and any other value counts as a miss.
                int n = o.HitTest(pt);
				if (n > 0) 
				{
					// resize
					selectMode = SelectionMode.Size;
					resizedObject = o;
					resizedObjectHandle = n;

					// Leaves the resized object as the only selection, so the undo snapshot below
					// holds just that object.
					drawArea.UnselectAll();
					drawArea.Select(o);

                    ResizeFrameCommand newcmd = new ResizeFrameCommand(drawArea.GraphicsList.GetSelectedObjectsClone());
                    drawArea.Owner.undoManager.AddUndoCommand(newcmd, drawArea.Owner);
					
					break;
				}
			}

			// hit test all objects for move
			if (selectMode == SelectionMode.None) 
			{
                int cnt = drawArea.GraphicsList.Count;
				DrawObject o = null;

				// Tests objects in list order, and the first one that hits wins.
				for (int i=0; i<cnt; i++) 
				{
					if (drawArea.GraphicsList[i].HitTest(pt) == 0) 
					{
						o = drawArea.GraphicsList[i];
						break;
					}
				}
				
				if (o != null) 
				{
					selectMode = SelectionMode.Move;

					// Without Ctrl, clicking an unselected object replaces the selection, while
					// clicking one already selected keeps the group so it can be dragged together.
					if ((Control.ModifierKeys & System.Windows.Forms.Keys.Control) == 0 && !o.Selected)
						drawArea.UnselectAll();

					if (!o.Selected) 
					{
						// select it
						drawArea.Select(o);
						
					} else {
                        // Ctrl-click on a selected object deselects it, but the mode stays Move,
                        // so any other selected objects still drag.
                        if ((Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0 && o.Selected)
                            drawArea.Unselect(o);
                    }

                    // An undo snapshot is taken only if something is left selected after the
                    // toggling above.
                    if (drawArea.GraphicsList.SelectionCount > 0)
                    {
                        MoveFramesCommand movecmd = new MoveFramesCommand(drawArea.GraphicsList.GetSelectedObjectsClone());
                        drawArea.Owner.undoManager.AddUndoCommand(movecmd, drawArea.Owner);
                    }

                    drawArea.Cursor = Cursors.SizeAll;
				}
			}
			
			// hit test for net selection
			if (selectMode == SelectionMode.None) 
			{
                // Holding Ctrl keeps the current selection, so the net selection adds to it.
                if ((Control.ModifierKeys & System.Windows.Forms.Keys.Control) == 0 )
				    drawArea.UnselectAll();
				
				selectMode = SelectionMode.NetSelection;
				drawArea.DrawNetRectangle = true;
			}
            
            // Both points start at the click, so the first net rectangle has zero size.
            lastPoint.X = x;
		    lastPoint.Y = y;
		    startPoint.X = x;
		    startPoint.Y = y;

            // Capturing the mouse makes move and up events arrive even when the pointer leaves the
            // control.
            drawArea.Capture  = true;
			drawArea.NetRectangle= DrawRectangle.GetNormalizedRectangle( startPoint, lastPoint );
			drawArea.InvalidateArea();
		}


		public override void OnMouseMove(MouseEventArgs e) 
		{
			int x, y;
            x = drawArea.X2L(e.X);
			y = drawArea.Y2L(e.Y);

            Point pt = new Point(x, y);

			if (e.Button == MouseButtons.None) 
			{
				// hit test selected objects for resize points
				Cursor cursor = null;
                int cnt = drawArea.GraphicsList.Count;
								
				// With no button pressed, this only sets the hover cursor: every object is tested,
				// and the cursor of the first handle hit is used.
				for (int i = 0; i < cnt; i++) 
				{
					int n = drawArea.GraphicsList[i].HitTest(pt);
					if (n > 0) 
					{
						cursor = drawArea.GraphicsList[i].GetHandleCursor(n);
						break;
					}
				}

				if (cursor == null)
					cursor = Cursors.Default;

				drawArea.Cursor = cursor;
			}
            else if (e.Button == MouseButtons.Left)
            {
                if (selectMode == SelectionMode.Size && resizedObject != null)
                {
                    // For a rotated object, the pointer is first rotated by -Angle around the
                    // center into the object's unrotated frame. After the handle moves the center
                    // shifts, so the old top-left corner is rotated around both the old and the
                    // new center, and the object is moved by the difference to keep that corner in
                    // place on screen.
                    Point movingPoint = pt;
                    Rectangle rect = resizedObject.GetRectangle();
                    RectangleF frect = new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
                    Point center = new Point((int)(frect.X + frect.Width / 2), (int)(frect.Y + frect.Height / 2));

                    if (resizedObject.Angle != 0)
                        movingPoint = Misc.Utils.RotatePoint(movingPoint, center, -resizedObject.Angle);

                    resizedObject.MoveHandleTo(movingPoint, resizedObjectHandle);

                    if (resizedObject.Angle != 0)
                    {
                        Point leftTopRotate = Misc.Utils.RotatePoint(rect.Location, center, resizedObject.Angle);

                        Rectangle rect1 = resizedObject.GetRectangle();
                        RectangleF frect1 = new RectangleF((float)rect1.X, (float)rect1.Y, (float)rect1.Width, (float)rect1.Height);
                        Point center1 = new Point((int)(frect1.X + frect1.Width / 2), (int)(frect1.Y + frect1.Height / 2));
                        Point leftTopRotate1 = Misc.Utils.RotatePoint(rect.Location, center1, resizedObject.Angle);

                        resizedObject.Move(leftTopRotate.X - leftTopRotate1.X, leftTopRotate.Y - leftTopRotate1.Y);
                    }

                    drawArea.InvalidateArea();
                }

                // Parent must be a Panel, or this cast throws InvalidCastException.
                Panel parentPanel = (Panel)drawArea.Parent; ;
                if (selectMode == SelectionMode.Move)
                {
                    int sels = drawArea.GraphicsList.SelectionCount;
                    Point autoScrollPosition = parentPanel.AutoScrollPosition;
                    Rectangle clientRectangle = parentPanel.ClientRectangle;

                    for (int i = 0; i < sels; i++)
                    {
                        // Moves each selected object by the step since the last event, e.g. from
                        // lastPoint (10,10) to (13,8) gives a move of (3,-2).
                        drawArea.GraphicsList.GetSelectedObject(i).Move(x - lastPoint.X, y - lastPoint.Y);
                    }

                    drawArea.InvalidateArea();

                    drawArea.Cursor = Cursors.SizeAll;
                }

                if (selectMode == SelectionMode.NetSelection)
                {
                    // Normalizing keeps the width and height positive when dragging up or left of
                    // the start point.
                    drawArea.NetRectangle = DrawRectangle.GetNormalizedRectangle(startPoint, pt);
                    drawArea.InvalidateArea();
                }

                lastPoint.X = x;
                lastPoint.Y = y;
			}
		}


		public override void OnMouseUp(MouseEventArgs e) 
		{
			if (selectMode == SelectionMode.NetSelection) 
			{
				// Selects whatever lies in the final net rectangle; with Ctrl held, the earlier
				// selection was kept in OnMouseDown.
				drawArea.GraphicsList.SelectInRectangle( drawArea.NetRectangle );
                if (drawArea.GraphicsList.SelectionCount > 0)
                {
                    drawArea.PropSelectOblects();
                }
                selectMode = SelectionMode.None;
				drawArea.DrawNetRectangle = false;
			}
			
			if (resizedObject != null)
			{
				// Normalize runs once when the resize ends, not on each move.
				resizedObject.Normalize();
				resizedObject = null;
			}

			drawArea.Capture = false;
			drawArea.InvalidateArea();
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
            int sels = drawArea.GraphicsList.SelectionCount;
            if (sels > 0)
            {
                // Delete or Backspace with a selection records an undo command from the selected
                // objects before DeleteSelection removes them; with nothing selected no key does
                // anything.
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    // Register UndoBuffer //
                    DelSelectedFramesCommand delcmd = new DelSelectedFramesCommand(drawArea.GraphicsList.GetSelectedObjects());
                    drawArea.Owner.undoManager.AddUndoCommand(delcmd, drawArea.Owner);
                    drawArea.GraphicsList.DeleteSelection();
                    drawArea.PropSelectOblects();
                    drawArea.InvalidateArea();
                }
            }
		}
	}
}
