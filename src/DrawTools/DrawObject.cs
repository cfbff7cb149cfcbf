/*
 * Base of the canvas shapes. The constructor registers four grid entries in mProperties and hooks
 * the bag's GetValue and SetValue events to bag1_GetValue and bag1_SetValue, so the property grid
 * reads and writes this object's fields by entry name. Subclasses override those handlers and the
 * geometry virtuals, which here answer as an object with no area and no handles. SaveToStream and
 * LoadFromStream write and read the shared fields under keys ending in the order number
 * GraphicsList gives, and the Scale helpers turn canvas pixels into inches by DrawArea.mscreenRes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Globalization;
using Flobbster.Windows.Forms;

namespace DrawTools
{
	public enum imageScale
	{
		none,
		toBounds,
		toWidth,
		toHeight
	}

	//________________________________________________________________
	/// <summary>
	/// Base of every object on the canvas. Coordinates are canvas pixels; the grid shows them in
	/// inches, the ruler unit.
	/// </summary>
	public abstract class DrawObject
	{
		// Set by the constructors that take a canvas; Clone copies it as drawarea.
		protected DrawArea drawArea;

		private bool selected;
		private Color color = Color.Black;
		private Color backColor = Color.White;
		private bool mFill;
		private int penWidth = 1;
		/// <summary>
		/// Rotation in degrees; rotateByMovingKnob adds to it, and it is saved and loaded with the
		/// other fields.
		/// </summary>
		private double angle;
		private string text = "";
		protected Color txt_color;
		protected Font txt_font;

		protected PropertyBag mProperties = new PropertyBag();

		public DrawObject()
		{
			// The handlers are virtual, so these delegates call a subclass's override even though
			// they are bound in the base constructor.
			mProperties.GetValue += new PropertySpecEventHandler(bag1_GetValue);
			mProperties.SetValue += new PropertySpecEventHandler(bag1_SetValue);
			// The last argument is the value at construction time (0, Black, White, 1);
			// bag1_GetValue replaces it with the current value for these four names.
			mProperties.Properties.Add(new PropertySpec("Angle", typeof(double), "\rObject Settings", "Angle", Angle));
			mProperties.Properties.Add(new PropertySpec("Color", typeof(Color), "\rObject Settings", "Object Foreground (border) Color", Color));
			mProperties.Properties.Add(new PropertySpec("BackColor", typeof(Color), "\rObject Settings", "Object Background (fill) Color", bgColor));
			mProperties.Properties.Add(new PropertySpec("PenWidth", typeof(int), "\rObject Settings", "Border Pen Width", PenWidth));
		}

		#region Properties
		public DrawArea drawarea { get { return drawArea; } set { drawArea = value; } }
		public PropertyBag Properties { get { return mProperties; } }
		public bool Selected { get { return selected; } set { selected = value; } }
		public Color Color { get { return color; } set { color = value; } }
		public Color bgColor { get { return backColor; } set { backColor = value; } }
		public bool fill { get { return mFill; } set { mFill = value; } }
		public int PenWidth { get { return penWidth; } set { penWidth = value; } }
		public double Angle { get { return angle; } set { angle = value; } }
		public virtual string Text { get { return text; } set { text = value; } }
		public virtual Color TextColor { get { return txt_color; } set { txt_color = value; } }
		public virtual Font TextFont { get { return txt_font; } set { txt_font = value; } }
		/// <summary>
		/// Zero handles means DrawTracker draws nothing for the base class.
		/// </summary>
		public virtual int HandleCount { get { return 0; } }
		#endregion

		//________________________________________________________________
		protected virtual void bag1_GetValue(object sender, PropertySpecEventArgs e)
		{
			// Names not listed here leave e.Value as it arrived.
			switch (e.Property.Name)
			{
				case "Angle":
					e.Value = Angle;
					break;
				case "Color":
					e.Value = Color;
					break;
				case "BackColor":
					e.Value = bgColor;
					break;
				case "PenWidth":
					e.Value = PenWidth;
					break;
			}
		}
		//________________________________________________________________
		protected virtual void bag1_SetValue(object sender, PropertySpecEventArgs e)
		{
			// Mono's grid raises no PropertyValueChanged for some entries, such as a Rectangle's
			// parts, so every change through the bag redraws the canvas.
			if (drawArea != null)
				drawArea.InvalidateArea();
			switch (e.Property.Name)
			{
				case "Angle":
					// The unboxing casts need the exact registered type: the grid sends a double
					// for Angle and an int for PenWidth, as the constructor declared them.
					Angle = (double)e.Value;
					break;
				case "Color":
					Color = (Color)e.Value;
					break;
				case "BackColor":
					// Picking a background colour is what asks for a filled shape.
					bgColor = (Color)e.Value;
					fill = true;
					break;
				case "PenWidth":
					PenWidth = (int)e.Value;
					break;
			}
		}

		#region Virtual Functions
		public abstract object Clone();
		public virtual void Draw(Graphics g) { }
		public virtual Rectangle GetRectangle() { return Rectangle.Empty; }
		public virtual Point GetHandle(int handleNumber) { return new Point(0, 0); }
		/// <summary>
		/// -1 means no hit; the base object is never hit.
		/// </summary>
		public virtual int HitTest(Point point) { return -1; }
		protected virtual bool PointInObject(Point point) { return false; }
		public virtual Cursor GetHandleCursor(int handleNumber) { return Cursors.Default; }
		public virtual bool IntersectsWith(Rectangle rectangle) { return false; }
		public virtual void Move(int deltaX, int deltaY) { }
		public virtual void MoveHandleTo(Point point, int handleNumber) { }
		public virtual void Normalize() { }
		public virtual bool CanText() { return false; }
		public virtual void HandleKeyPress(DrawArea drawArea, KeyEventArgs e) { }

		public virtual void Dump()
		{
			Trace.WriteLine(GetType().Name);
			Trace.WriteLine("Selected = " + selected.ToString(CultureInfo.InvariantCulture));
		}

		// The handles, drawn in the transform the caller has set, so they turn with the shape.
		public virtual void DrawTracker(Graphics g)
		{
			if (!Selected)
				return;
			for (int i = 1; i <= HandleCount; i++)
			{
				Point p = GetHandle(i);
				// A 7-by-7 square centred on the handle: for a handle at (100, 50) it covers x 97
				// to 103 and y 47 to 53.
				g.FillRectangle(Brushes.Black, p.X - 3, p.Y - 3, 7, 7);
			}
		}

		// Keys are the name plus the order number, e.g. "Angle3", as in DrawRectangle.
		public virtual void SaveToStream(SerializationInfo info, int orderNumber)
		{
			// Colours are stored as ARGB integers and rebuilt with Color.FromArgb on load, so
			// named colours come back as plain ARGB values.
			info.AddValue(Key("Color", orderNumber), Color.ToArgb());
			info.AddValue(Key("BackColor", orderNumber), bgColor.ToArgb());
			info.AddValue(Key("Fill", orderNumber), fill);
			info.AddValue(Key("PenWidth", orderNumber), PenWidth);
			info.AddValue(Key("Angle", orderNumber), Angle);
		}

		public virtual void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			// Each key must be present: SerializationInfo throws a SerializationException for a
			// missing name, so every saved object must have written these five.
			Color = Color.FromArgb(info.GetInt32(Key("Color", orderNumber)));
			bgColor = Color.FromArgb(info.GetInt32(Key("BackColor", orderNumber)));
			fill = info.GetBoolean(Key("Fill", orderNumber));
			PenWidth = info.GetInt32(Key("PenWidth", orderNumber));
			Angle = info.GetDouble(Key("Angle", orderNumber));
		}
		#endregion

		static string Key(string name, int orderNumber)
		{
			// Invariant culture keeps a key the same under any locale, so a file saved under one
			// culture loads under another.
			return String.Format(CultureInfo.InvariantCulture, "{0}{1}", name, orderNumber);
		}

		//________________________________________________________________
		// adds inAngle, in degrees, to the rotation
		public void rotateByMovingKnob(double inAngle)
		{
			Angle += inAngle;
		}

		//________________________________________________________________
		// canvas pixels to ruler units (inches) and back
		public double X2Scale(double x)
		{
			// Divides pixels by mscreenRes.X; with 96 there, 192 pixels give 2.0 inches.
			return x / DrawArea.mscreenRes.X;
		}

		public double Y2Scale(double y)
		{
			return y / DrawArea.mscreenRes.Y;
		}

		public double Y2UnScale(double y)
		{
			return y * DrawArea.mscreenRes.Y;
		}

		public RectangleF Rect2Scale(Rectangle r)
		{
			return new RectangleF((float)X2Scale(r.X), (float)Y2Scale(r.Y), (float)X2Scale(r.Width), (float)Y2Scale(r.Height));
		}

		public Rectangle Rect2UnScale(RectangleF r)
		{
			// Each edge goes back to whole pixels through Math.Round, which rounds halves to even:
			// 1.5 inches at 96 is 144, and a value landing on 2.5 pixels gives 2.
			return new Rectangle((int)Math.Round(r.X * DrawArea.mscreenRes.X), (int)Math.Round(r.Y * DrawArea.mscreenRes.Y),
				(int)Math.Round(r.Width * DrawArea.mscreenRes.X), (int)Math.Round(r.Height * DrawArea.mscreenRes.Y));
		}
	}
}
