using System.Windows.Forms;

namespace DrawTools
{
	/// <summary>
	/// A canvas tool. DrawArea hands its mouse and key events to the active tool.
	/// </summary>
	public abstract class Tool
	{
		protected DrawArea drawArea;

		public Tool()
		{
		}

		public Tool(DrawArea inDraw)
		{
			drawArea = inDraw;
		}

		public virtual void OnMouseDown(MouseEventArgs e)
		{
		}

		public virtual void OnMouseMove(MouseEventArgs e)
		{
		}

		public virtual void OnMouseUp(MouseEventArgs e)
		{
		}

		public virtual void OnKeyDown(KeyEventArgs e)
		{
		}
	}
}
