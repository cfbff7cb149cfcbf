/*
 * On mouse down, adds a 1-by-1 DrawEllipse at the point X2L and Y2L give, through AddNewObject.
 */
using System.Windows.Forms;

namespace DrawTools
{
	public class ToolEllipse : ToolObject
	{
		public ToolEllipse(DrawArea inDraw) : base(inDraw)
		{
			Cursor = Cursors.Cross;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			AddNewObject(new DrawEllipse(drawArea, drawArea.X2L(e.X), drawArea.Y2L(e.Y), 1, 1));
		}
	}
}
