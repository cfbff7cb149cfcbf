using System.Drawing;
using System.Windows.Forms;
using iBarcoder;

namespace DrawTools
{
	/// <summary>
	/// The canvas: one label of the chosen sheet format, at screen resolution, inside a scrolling
	/// Panel. Control and label coordinates are the same.
	/// </summary>
	public class DrawArea : UserControl
	{
		// Screen dots per inch; object geometry in pixels is turned into inches through it.
		public static PointF mscreenRes = new PointF(96, 96);

		private GraphicsList graphicsList = new GraphicsList();
		private Tool activeTool;
		private PropertyGrid propertyGrid;
		private labelData mLabel;
		private MainForm owner;
		private bool drawNetRectangle;
		private Rectangle netRectangle;

		public DrawArea()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
			using (Graphics g = CreateGraphics())
				mscreenRes = new PointF(g.DpiX, g.DpiY);
			activeTool = new ToolPointer(this);
		}

		#region Properties
		public GraphicsList GraphicsList { get { return graphicsList; } set { graphicsList = value; } }
		public Tool ActiveTool { get { return activeTool; } set { activeTool = value; } }
		public MainForm Owner { get { return owner; } set { owner = value; } }
		public bool DrawNetRectangle { get { return drawNetRectangle; } set { drawNetRectangle = value; } }
		public Rectangle NetRectangle { get { return netRectangle; } set { netRectangle = value; } }

		public PropertyGrid PropertyGrid
		{
			get { return propertyGrid; }
			set
			{
				propertyGrid = value;
				propertyGrid.PropertyValueChanged += delegate { InvalidateArea(); };
			}
		}

		// the label format; the canvas is its width by height in inches
		public labelData label
		{
			get { return mLabel; }
			set
			{
				mLabel = value;
				Size = new Size((int)(value.width * mscreenRes.X), (int)(value.height * mscreenRes.Y));
				InvalidateArea();
			}
		}
		#endregion

		public int X2L(int x)
		{
			return x;
		}

		public int Y2L(int y)
		{
			return y;
		}

		public void Select(DrawObject o)
		{
			o.Selected = true;
			PropSelectOblects();
		}

		public void Unselect(DrawObject o)
		{
			o.Selected = false;
			PropSelectOblects();
		}

		public void UnselectAll()
		{
			graphicsList.UnselectAll();
			PropSelectOblects();
		}

		public void InvalidateArea()
		{
			Invalidate();
		}

		// the grid shows the property bags of the selected objects
		public void PropSelectOblects()
		{
			if (propertyGrid == null)
				return;
			propertyGrid.SelectedObjects = graphicsList.GetSelectedObjects().ConvertAll<object>(delegate(DrawObject o) { return o.Properties; }).ToArray();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(Color.White);
			g.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);

			graphicsList.Draw(g);

			if (drawNetRectangle)
				ControlPaint.DrawFocusRectangle(g, netRectangle, Color.Black, Color.Transparent);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			activeTool.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			activeTool.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			activeTool.OnMouseUp(e);
			// the grid shows the moved, resized or turned objects' new values
			if (propertyGrid != null)
				propertyGrid.Refresh();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			activeTool.OnKeyDown(e);
		}
	}
}
