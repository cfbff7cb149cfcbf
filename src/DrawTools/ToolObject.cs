using System.Drawing;
using System.Windows.Forms;

namespace DrawTools
{
	/// <summary>
	/// Base of the tools that create or turn an object. A press adds the new object on top,
	/// selected; dragging moves its bottom-right handle.
	/// </summary>
	public abstract class ToolObject : Tool
	{
		private Cursor cursor;

		public Cursor Cursor { get { return cursor; } set { cursor = value; } }

		public ToolObject() : base()
		{
		}

		public ToolObject(DrawArea inDraw) : base(inDraw)
		{
		}

		// keeps the pointer inside the canvas while a button is held
		protected void LockXY()
		{
			System.Windows.Forms.Cursor.Clip = drawArea.RectangleToScreen(drawArea.ClientRectangle);
		}

		protected void UnLockXY()
		{
			System.Windows.Forms.Cursor.Clip = Rectangle.Empty;
		}

		protected void AddNewObject(DrawObject o)
		{
			drawArea.UnselectAll();
			drawArea.GraphicsList.Add(o);
			drawArea.Select(o);
			drawArea.Capture = true;
			drawArea.InvalidateArea();
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			drawArea.Cursor = Cursor;
			if (e.Button == MouseButtons.Left && drawArea.GraphicsList.SelectionCount > 0)
			{
				drawArea.GraphicsList.GetSelectedObject(0).MoveHandleTo(new Point(drawArea.X2L(e.X), drawArea.Y2L(e.Y)), 5);
				drawArea.InvalidateArea();
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			if (drawArea.GraphicsList.SelectionCount > 0)
				drawArea.GraphicsList.GetSelectedObject(0).Normalize();
			drawArea.Capture = false;
			drawArea.InvalidateArea();
		}
	}
}
