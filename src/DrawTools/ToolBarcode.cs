using System.Windows.Forms;

namespace DrawTools
{
	/// <summary>
	/// A press places a barcode. Its size comes from the drawn barcode, so dragging does not size
	/// it.
	/// </summary>
	public class ToolBarcode : ToolObject
	{
		public ToolBarcode(DrawArea inDraw) : base(inDraw)
		{
			Cursor = Cursors.Cross;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			AddNewObject(new DrawBarcode(drawArea, drawArea.X2L(e.X), drawArea.Y2L(e.Y), 1, 1));
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			drawArea.Cursor = Cursor;
		}
	}
}
