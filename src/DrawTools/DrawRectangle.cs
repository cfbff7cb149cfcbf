/*
 * Defines a rectangular drawing object whose pixel bounds drive eight resize handles, hit testing,
 * screen drawing, printing and serialization, with an optional picture and text. Property-grid
 * support goes through the mProperties bag: addProperties registers the entries once, and
 * bag1_GetValue and bag1_SetValue map each entry name onto the live fields. Draw paints fill,
 * image, the DrawContents hook, text, outline and tracker in that order under a rotation about the
 * centre, while Print repeats the same steps in printing units obtained by dividing by
 * DrawArea.mscreenRes. Subclasses change behaviour through getClip, DrawContents and CanText,
 * which also decides whether Text is saved and loaded.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Diagnostics;
using System.Drawing.Design;
using Flobbster.Windows.Forms;

namespace DrawTools
{
	//________________________________________________________________
	public class DrawRectangle : DrawObject
	{
		/// <summary>
		/// Serialization key prefix; joined with the order number it gives keys such as "Rect3" for
		/// the object saved at position 3.
		/// </summary>
		private const string entryRectangle = "Rect";

		// variables
		protected Rectangle rectangle;
		/// <summary>
		/// Created in initRectangle; VerticalAlignment and HorizontalAlignment read and write it
		/// directly, so it must be non-null before they are used.
		/// </summary>
		private StringFormat	textFormat;
		private Image			mImage;
		/// <summary>
		/// Selects how drawImage fits the picture into the bounds; initRectangle defaults it to
		/// none.
		/// </summary>
		private imageScale		mImageScale;

		#region Public Properties
		public Image image { set { mImage = value; } get { return mImage; } }
		public imageScale imScale { set { mImageScale = value; } get { return mImageScale; } }
		[Browsable(true), Category(" Object"), Description("Text buffer")]
		public override string Text { set { base.Text = value; } get { return base.Text; } }
		[Browsable(false), Category(" Object")]
		public Rectangle GetRect { set { rectangle = value; } get { return rectangle; } }
		[Browsable(false), Category(" Object")]
		public override int HandleCount { get { return 8; } }
		[Browsable(true), Category(" Object")]
		public virtual float OriginX { set { Rectangle r = GetRect; r.X = (int)value; GetRect = r; } get { return GetRect.Left; } }
		[Browsable(true), Category(" Object")]
		public virtual float OriginY { set { Rectangle r = GetRect; r.Y = (int)value; GetRect = r; } get { return GetRect.Top; } }
		[Browsable(true), Category(" Object")]
		public virtual float Width { set { Rectangle r = GetRect; r.Width = (int)value; GetRect = r; } get { Rectangle r = GetRect; return r.Right - GetRect.Left; } }
		[Browsable(true), Category(" Object")]
		public virtual float Height { set { Rectangle r = GetRect; r.Height = (int)value; GetRect = r; } get { Rectangle r = GetRect; return r.Bottom - GetRect.Top; } }
		[Browsable(false)]
		public virtual StringFormat TextFormat { get { return textFormat; } set { textFormat = value; } }
		[Browsable(true), Category(" Object"), Description("Vertical Text Alignment")]
		public virtual StringAlignment VerticalAlignment { get { return textFormat.LineAlignment; } set { textFormat.LineAlignment = value; } }
		[Browsable(true), Category(" Object"), Description("Horizontal Text Alignment")]
		public virtual StringAlignment HorizontalAlignment { get{ return textFormat.Alignment; } set{ textFormat.Alignment = value; } }
		#endregion

		//________________________________________________________________
		public DrawRectangle()
		{
			// A default object starts as a 1 by 1 box at the origin, with no draw area set.
			initRectangle( 0, 0, 1, 1 );

			addProperties();
		}
		//________________________________________________________________
		public DrawRectangle(DrawArea drA, int x, int y, int width, int height)
		{
			initRectangle( x, y, width, height );

			drawArea = drA;

			addProperties();
		}
		//________________________________________________________________
		private void initRectangle(int x, int y, int width, int height)
		{
			SetRectangle( x, y, width, height );

			TextColor = Color.Black;
			TextFont = new Font("Arial", 8 );

			// NoClip lets text run past the frame instead of being cut at its edges.
			textFormat = new StringFormat(StringFormatFlags.NoClip);
			textFormat.LineAlignment = StringAlignment.Near;
			textFormat.Alignment = StringAlignment.Near;

			mImageScale = imageScale.none;
		}

		//________________________________________________________________
		public override Object Clone()
		{
			// TextFormat is cloned so alignment changes on the copy leave the original alone; the
			// font and image objects are shared references.
			DrawRectangle r = new DrawRectangle();
			r.drawarea = drawarea;
			r.GetRect = GetRect;
			r.Text = Text;
			r.Color = Color;
			r.bgColor = bgColor;
			r.TextColor = TextColor;
			r.TextFont = TextFont;
			r.mImage = mImage;
			r.mImageScale = mImageScale;
			r.PenWidth = PenWidth;
			r.fill = fill;
			r.Angle = Angle;
			r.TextFormat = (StringFormat)TextFormat.Clone();
			
			return r;
		}
		//________________________________________________________________
		private void addProperties()
		{
			// The values passed here are only initial snapshots; the grid reads current values
			// through bag1_GetValue, so later changes to the fields still show up.
			mProperties.Properties.Add( new PropertySpec( "TextColor", typeof( System.Drawing.Color ), "\rObject Settings", "Object Text Color", txt_color ) );
			mProperties.Properties.Add( new PropertySpec( "TextFont", typeof( System.Drawing.Font ), "\rObject Settings", "Object Text Font", txt_font ) );
			mProperties.Properties.Add( new PropertySpec( "Text", typeof( string ), "\rObject Settings", "Object Text", Text ) );
			RectangleF r = new RectangleF( GetRect.X, GetRect.Y, GetRect.Width, GetRect.Height );
			// The bounds are exposed as a float rectangle with a custom editor and converter so
			// the grid can edit all four numbers together.
			mProperties.Properties.Add( new PropertySpec( "Rectangle", typeof( RectangleF ), "\rObject Settings", "Object Rectangle", r, typeof( PointFTypeEditor ), typeof( RectFTypeConverter ) ) );
			mProperties.Properties.Add( new PropertySpec( "Image", typeof( Image ), "\rObject Settings", "Object Image", mImage ) );
			mProperties.Properties.Add( new PropertySpec( "ImageScale", typeof( imageScale ), "\rObject Settings", "Object Image Scale mode", mImageScale ) );
		}
		//________________________________________________________________
		protected override void bag1_GetValue(object sender, PropertySpecEventArgs e)
		{
			// The base class handles its own entries first; this switch then fills e.Value only
			// for the names this class registered and leaves any others untouched.
			base.bag1_GetValue(sender, e);
			switch (e.Property.Name)
			{
				case "TextColor":
					e.Value = txt_color;
					break;
				case "TextFont":
					e.Value = txt_font;
					break;
				case "Text":
					e.Value = Text;
					break;
				case "Rectangle":
					// The grid sees the bounds converted by Rect2Scale, and bag1_SetValue converts
					// edits back with Rect2UnScale before storing them.
					e.Value = Rect2Scale( GetRect );
					break;
				case "Image":
					e.Value = mImage;
					break;
				case "ImageScale":
					e.Value = mImageScale;
					break;
			}
		}
		//_________________________________________________________________
		protected override void bag1_SetValue(object sender, PropertySpecEventArgs e)
		{
			// Each case casts e.Value to the type given in addProperties, so an entry's registered
			// type and its cast here must stay in step.
			base.bag1_SetValue(sender, e);
			switch (e.Property.Name)
			{
				case "TextColor":
					txt_color = (Color)e.Value;
					break;
				case "TextFont":
					txt_font = (Font)e.Value;
					break;
				case "Text":
					Text = (string)e.Value;
					break;
				case "Rectangle":
					GetRect = Rect2UnScale( (RectangleF)e.Value );
					break;
				case "Image":
					mImage = (Image)e.Value;
					break;
				case "ImageScale":
					mImageScale = (imageScale)e.Value;
					break;
			}
		}
		//________________________________________________________________
		// Handles KeyPresses.
		public override void HandleKeyPress( DrawArea drawArea, KeyEventArgs e )
		{
		}
		//________________________________________________________________
		// get encompassing rectangle
		public override Rectangle GetRectangle()
		{
			return GetRect;
		}
		//________________________________________________________________
		// import image
		public void importImage()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Multiselect = false;
			// Cancelling the dialog leaves the current image in place; on OK the chosen file
			// replaces it without asking.
			if ( dlg.ShowDialog() == DialogResult.OK )
			{
				mImage = Image.FromFile(dlg.FileName);
			}
		}
		//________________________________________________________________
		// Can the Object be typed in ?
		public override bool CanText()
		{
			return true;
		}
		//________________________________________________________________
		// draw the rectangle
		public override void Draw(Graphics g)
		{
			// Save and Restore bracket the whole method so the rotation and any clips never leak
			// into later objects drawn on the same Graphics.
			GraphicsState gs = g.Save();

			Rectangle r = GetNormalizedRectangle( GetRect );
			RectangleF rF = new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);

			// The transform turns everything drawn below, including image, text and tracker, by
			// -Angle degrees about the centre of the normalized bounds.
			if( Angle != 0 )
			{
				g.TranslateTransform( (float)(rF.X + r.Width/2d), (float)(rF.Y + r.Height/2d) );
				g.RotateTransform( (float)-Angle );
				g.TranslateTransform( -(float)(rF.X + r.Width/2d), -(float)(rF.Y + r.Height/2d) );
			}

			// A vertical gradient with the same colour at both ends paints a solid fill;
			// zero-sized bounds are skipped because LinearGradientBrush rejects an empty
			// rectangle.
			if ( fill && r.Height > 0 && r.Width > 0 )
			{
				LinearGradientBrush b = new LinearGradientBrush( r,
					bgColor,
					bgColor,
					LinearGradientMode.Vertical );
				g.FillRectangle(b, r);
				b.Dispose();
			}
			
			drawImage( g, rF );

			// Subclasses paint their own content here, above the image and below the text and
			// outline.
			DrawContents( g, rF );

			DrawFrameText( g, rF );
			
			Pen p = new Pen(Color, PenWidth);
			// With a zero pen width the frame is still shown as a thin light gray line so an
			// unbordered box stays visible on screen.
			if ( PenWidth == 0 )
			{
				p.Dispose();
				p = new Pen( Color.LightGray, 0.2f );
			}

			g.DrawRectangle(p, r );
			p.Dispose();

			if (Selected)
			{
				// The tracker is drawn while the rotation is still in effect.
				DrawTracker(g);
			}

			g.Restore( gs );
		}
		protected virtual void DrawContents( Graphics g, RectangleF zrectF )
		{
		}
		//________________________________________________________________
		// print rectangle
		public virtual void Print(Graphics g, Int32 inIndex)
		{
			GraphicsState gs = g.Save();
			
			// Printing works on bounds divided by the screen resolution, so every position, size
			// and pen width below must be in those units.
			RectangleF r = GetPrintingRectangle( g );

			if( Angle != 0 )
			{
				g.TranslateTransform( (float)(r.X + r.Width/2), (float)(r.Y + r.Height/2) );
				g.RotateTransform( (float)-Angle );
				g.TranslateTransform( -(float)(r.X + r.Width/2), -(float)(r.Y + r.Height/2) );
			}

			if ( fill && r.Height > 0 && r.Width > 0 )
			{
				LinearGradientBrush b = new LinearGradientBrush( r,
					bgColor,
					bgColor,
					LinearGradientMode.Vertical );
				g.FillRectangle(b, r);
				b.Dispose();
			}
			drawImage( g, r );

			// Mono's libgdiplus takes a layout rectangle in device units whatever the page unit, so
			// the text is printed unwrapped from the rectangle's corner moved to the origin.
			g.TranslateTransform( r.X, r.Y );
			// The text origin is shifted to the box corner and the translation is undone right
			// after, so the outline below still uses r unchanged.
			DrawFrameText( g, RectangleF.Empty );
			g.TranslateTransform( -r.X, -r.Y );

			// Unlike Draw, a zero pen width prints no outline at all.
			if ( PenWidth > 0 )
			{
				Pen p = new Pen( Color, PenWidth / DrawArea.mscreenRes.X );
				g.DrawRectangle( p, r.X, r.Y, r.Width, r.Height );
				p.Dispose();
			}
			g.Restore( gs );
		}

		//________________________________________________________________
		protected void drawImage( Graphics g, RectangleF inRectangle )
		{
			if ( mImage != null )
			{
				// The saved state is restored after drawing, which removes the clip set just
				// below.
				GraphicsState gs = g.Save();

				// The clip shape comes from getClip, so a subclass such as an ellipse can cut the
				// picture to its own outline.
				using ( Region clip = getClip( g, inRectangle ) )
					g.Clip = clip;

				switch( mImageScale )
				{
					case imageScale.none:
						// The picture is placed at the top-left corner and not fitted to the
						// rectangle, so it may be cut off by the clip or leave space uncovered.
						g.DrawImage( mImage, inRectangle.X, inRectangle.Y );
						break;
					case imageScale.toBounds:
						g.DrawImage( mImage, inRectangle );
						break;
					case imageScale.toWidth:
						RectangleF r = new RectangleF( inRectangle.X, inRectangle.Y, mImage.Width, mImage.Height );
						// Height scales with the width ratio to keep proportions; a 200x100 image
						// in a box 50 wide becomes 50x25.
						r.Height = r.Height * inRectangle.Width / mImage.Width;
						r.Width = inRectangle.Width;
						g.DrawImage( mImage, r );
						break;
					case imageScale.toHeight:
						RectangleF r2 = new RectangleF( inRectangle.X, inRectangle.Y, mImage.Width, mImage.Height );
						// Width scales with the height ratio; a 200x100 image in a box 50 high
						// becomes 100x50.
						r2.Width = r2.Width * inRectangle.Height / mImage.Height;
						r2.Height = inRectangle.Height;
						g.DrawImage( mImage, r2 );
						break;
				}
				g.Restore( gs );
			}
		}

		//________________________________________________________________
		protected virtual Region getClip( Graphics g, RectangleF inRect )
		{
			// The default clip is the rectangle itself.
			return new Region( inRect );
		}
		//________________________________________________________________
		protected void DrawFrameText( Graphics g, RectangleF inRect )
		{
			// Objects whose CanText returns false skip text drawing entirely.
			if ( CanText() )
			{
				RectangleF r = inRect;

				GraphicsState gs = g.Save();

				using ( SolidBrush b = new SolidBrush(TextColor) )
					g.DrawString(Text, TextFont, b, r, TextFormat );

				g.Restore( gs );
			}
		}

		//________________________________________________________________
		// set rectangle
		protected void SetRectangle(int x, int y, int width, int height)
		{
			// Values are stored exactly as given, with no normalization, so negative widths and
			// heights can occur while a handle is being dragged.
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = width;
			rectangle.Height = height;
		}
		//________________________________________________________________
		// get handle
		public override Point GetHandle(int handleNumber)
		{
			int x, y, xCenter, yCenter;
			// Integer division rounds toward zero, so X=10 and Width=5 give a centre of 12.
			xCenter = rectangle.X + rectangle.Width/2;
			yCenter = rectangle.Y + rectangle.Height/2;
			x = rectangle.X;
			y = rectangle.Y;

			// Handles are numbered clockwise from the top-left corner: 1 top-left, 2 top middle, 3
			// top-right, 4 right middle, 5 bottom-right, 6 bottom middle, 7 bottom-left, 8 left
			// middle; any other number gives the top-left corner.
			switch ( handleNumber )
			{
				case 1:
					x = rectangle.X;
					y = rectangle.Y;
					break;
				case 2:
					x = xCenter;
					y = rectangle.Y;
					break;
				case 3:
					x = rectangle.Right;
					y = rectangle.Y;
					break;
				case 4:
					x = rectangle.Right;
					y = yCenter;
					break;
				case 5:
					x = rectangle.Right;
					y = rectangle.Bottom;
					break;
				case 6:
					x = xCenter;
					y = rectangle.Bottom;
					break;
				case 7:
					x = rectangle.X;
					y = rectangle.Bottom;
					break;
				case 8:
					x = rectangle.X;
					y = yCenter;
					break;
			}

			return new Point(x, y);
		}
		//________________________________________________________________
		public override int HitTest(Point point)
		{
			if ( Selected )
			{
				// Handles are tested before the body, so a click near a corner resizes instead of
				// moving; the result is the handle number, 0 for inside the object and -1 for a
				// miss.
				for (int i = 1; i <= HandleCount; i++)
				{
					Point p = GetHandle(i);
					if( Angle!= 0 )
					{
						Rectangle r = GetNormalizedRectangle( GetRect );
						RectangleF rF = new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
						
						Point drawCenter = new Point( (int)(rF.X + rF.Width/2), (int)(rF.Y + rF.Height/2) );
						// When rotated, each handle is turned about the same centre Draw uses, so
						// hit boxes follow the handles as they appear on screen.
						p = Misc.Utils.RotatePoint( p, drawCenter, Angle );
					}
					
					// Each handle is hit within an 8 by 8 pixel square centred on it.
					Rectangle r1 = new Rectangle( p.X - 4, p.Y - 4, 8, 8 );
		
					if ( r1.Contains(point) )
						return i;
				}
			}

			if ( PointInObject( point ) )
				return 0;

			return -1;
		}
		//________________________________________________________________
		protected override bool PointInObject(Point point)
		{
			return rectangle.Contains(point);
		}

		//________________________________________________________________
		// get handle cursor
		public override Cursor GetHandleCursor(int handleNumber)
		{
			// Corner handles give diagonal resize cursors and edge handles give horizontal or
			// vertical ones, matching the numbering in GetHandle.
			switch (handleNumber)
			{
				case 1:
					return Cursors.SizeNWSE;
				case 2:
					return Cursors.SizeNS;
				case 3:
					return Cursors.SizeNESW;
				case 4:
					return Cursors.SizeWE;
				case 5:
					return Cursors.SizeNWSE;
				case 6:
					return Cursors.SizeNS;
				case 7:
					return Cursors.SizeNESW;
				case 8:
					return Cursors.SizeWE;
				default:
					return Cursors.Default;
			}
		}
		//________________________________________________________________
		// move handle to new point (resizing)
		public override void MoveHandleTo(Point point, int handleNumber)
		{
			int left, right, top, bottom;
			left = GetRect.Left;
			top = GetRect.Top;
			right = GetRect.Right;
			bottom = GetRect.Bottom;

			// Only the edges belonging to the handle move; dragging past the opposite edge is
			// allowed, for example box (10,10,100,50) with handle 8 dragged to x=150 gives left
			// 150, right 110, width -40, until Normalize is called.
			switch (handleNumber)
			{
				case 1:
					left = point.X;
					top = point.Y;
					break;
				case 2:
					top = point.Y;
					break;
				case 3:
					right = point.X;
					top = point.Y;
					break;
				case 4:
					right = point.X;
					break;
				case 5:
					right = point.X;
					bottom = point.Y;
					break;
				case 6:
					bottom = point.Y;
					break;
				case 7:
					left = point.X;
					bottom = point.Y;
					break;
				case 8:
					left = point.X;
					break;
			}

			SetRectangle(left, top, right - left, bottom - top);
		}
		//________________________________________________________________
		// intersection with rectangle
		public override bool IntersectsWith(Rectangle rectangle)
		{
			// The parameter hides the rectangle field, so GetRect is used for this object's own
			// bounds.
			return GetRect.IntersectsWith( rectangle );
		}
		//________________________________________________________________
		// move object
		public override void Move(int deltaX, int deltaY)
		{
			// Moving shifts only the origin; width and height stay the same.
			rectangle.X += deltaX;
			rectangle.Y += deltaY;
		}
		//________________________________________________________________
		public override void Dump()
		{
			base.Dump();
			
			// Invariant culture keeps the trace output the same whatever the user's locale.
			Trace.WriteLine( "rectangle.X = " + rectangle.X.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
			Trace.WriteLine( "rectangle.Y = " + rectangle.Y.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
			Trace.WriteLine( "rectangle.Width = " + rectangle.Width.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
			Trace.WriteLine( "rectangle.Height = " + rectangle.Height.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
		}
		//________________________________________________________________
		// normalize
		public override void Normalize()
		{
			// Swaps corners so width and height become non-negative; a box at (110,10) with width
			// -40 becomes (70,10) with width 40.
			rectangle = GetNormalizedRectangle(rectangle);
		}
		//________________________________________________________________
		public override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			base.SaveToStream (info, orderNumber);
			// Every key carries the order number so several objects can share one
			// SerializationInfo; LoadFromStream must build exactly the same names.
			info.AddValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber) , rectangle);

			info.AddValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}", "Color", orderNumber, "textColor") , txt_color.ToArgb());
			info.AddValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "Font", orderNumber) , txt_font, typeof(Font));
			// Text is written only when CanText is true, and LoadFromStream checks the same
			// condition, so a subclass must answer CanText the same way on save and on load.
			if ( CanText() )
				info.AddValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "Text", orderNumber) , Text, typeof(string));

			info.AddValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "Image", orderNumber) , image, typeof(Image) );
			info.AddValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "ImageScale", orderNumber) , imScale );
		}
		//________________________________________________________________
		public override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			base.LoadFromStream (info, orderNumber);

			// Fields are read back under the same keys SaveToStream wrote, after the base class
			// has loaded its own values.
			rectangle = (Rectangle)info.GetValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber) , typeof(Rectangle));
			int color = info.GetInt32( String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}", "Color", orderNumber, "textColor") );
			txt_color = Color.FromArgb( color );
			txt_font = (Font)info.GetValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "Font", orderNumber) , typeof(Font));			
			if ( CanText() )
				Text = (string)info.GetValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "Text", orderNumber) , typeof(string));
			image = (Image)info.GetValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "Image", orderNumber) , typeof(Image));
			// The scale mode is read back as an integer and cast to the enum.
			imScale = (imageScale)info.GetInt32(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "ImageScale", orderNumber) );
		}
		//________________________________________________________________
		// Helper function returning a normalized rectangle
		public static Rectangle GetNormalizedRectangle(int x1, int y1, int x2, int y2)
		{
			// Corners are swapped as needed so the result always has non-negative size; (50,10)
			// and (20,30) give a rectangle at (20,10) with size 30 by 20.
			if (x2 < x1)
			{
				int tmp = x2;
				x2 = x1;
				x1 = tmp;
			}
			if (y2 < y1)
			{
				int tmp = y2;
				y2 = y1;
				y1 = tmp;
			}
			return new Rectangle(x1, y1, x2 - x1, y2 - y1);
		}
		//________________________________________________________________
		// Helper function returning a normalized rectangle
		public static Rectangle GetNormalizedRectangle(Point p1, Point p2)
		{
			return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
		}
		//________________________________________________________________
		// Helper function returning a normalized rectangle
		public static Rectangle GetNormalizedRectangle(Rectangle r)
		{
			// The rectangle is turned into two corners first; X=100 with Width=-40 gives corners
			// 100 and 60, so the result starts at 60 with width 40.
			return GetNormalizedRectangle(r.X, 
				r.Y, 
				r.X + r.Width, 
				r.Y + r.Height);
		}
		//________________________________________________________________
		// return normalized rectangle in inches 
		public RectangleF GetPrintingRectangle( Graphics g )
		{
			RectangleF r = (RectangleF)GetRect;
			// Each coordinate is divided by the screen resolution on its own axis, and the bounds
			// are not normalized here; X=192 at a resolution of 96 gives 2.
			r.X = GetRect.X / DrawArea.mscreenRes.X;

			r.Y = GetRect.Y / DrawArea.mscreenRes.Y;

			r.Width = GetRect.Width / DrawArea.mscreenRes.X;
			r.Height = GetRect.Height / DrawArea.mscreenRes.Y;
			
			return r;
		}
	}
}
