/*
 * Draws an ellipse inside the rectangle it inherits from DrawRectangle, reusing that class's
 * bounds, handles, hit testing, serialization and image placement while swapping the fill and
 * outline calls for ellipse ones. Both constructors remove the Text, TextColor and TextFont
 * entries that the base constructor has just added to the property bag, and the text properties
 * are hidden from the browser, so an ellipse never carries text. Overriding getClip makes
 * drawImage cut pictures to the ellipse instead of the rectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DrawTools
{
	public class DrawEllipse : DrawRectangle
	{
		/// <summary>
		/// The implicit base constructor runs first and registers the text entries through
		/// addProperties, so removing them here is what keeps them out of the property bag.
		/// </summary>
		public DrawEllipse()
		{
			// not neccesary
			if ( mProperties.Properties.Contains( "Text" ) )
				mProperties.Properties.Remove("Text");
			if ( mProperties.Properties.Contains( "TextColor" ) )
				mProperties.Properties.Remove("TextColor");
			if ( mProperties.Properties.Contains( "TextFont" ) )
				mProperties.Properties.Remove("TextFont");
		}

		public DrawEllipse(DrawArea da, int x, int y, int width, int height) : base(da, x, y, width, height)
		{
			// The base constructor has already stored the same bounds through initRectangle; this
			// assignment sets them again with identical values.
			GetRect = new Rectangle( x, y, width, height );
			// not neccesary
			if ( mProperties.Properties.Contains( "Text" ) )
				mProperties.Properties.Remove("Text");
			if ( mProperties.Properties.Contains( "TextColor" ) )
				mProperties.Properties.Remove("TextColor");
			if ( mProperties.Properties.Contains( "TextFont" ) )
				mProperties.Properties.Remove("TextFont");
		}

		public override object Clone()
		{
			// Only drawing state is copied; Text, text colour, font and TextFormat stay at the
			// defaults of the new ellipse, and the image reference is shared with the original.
			DrawEllipse e = new DrawEllipse();
			e.drawarea = drawarea;
			e.GetRect = GetRect;
			e.Color = Color;
			e.bgColor = bgColor;
			e.PenWidth = PenWidth;
			e.fill = fill;
			e.Angle = Angle;
			e.image = image;
			e.imScale = imScale;
			return e;
		}

		//________________________________________________________________
		// Can the Object be typed in ?
		public override bool CanText()
		{
            return false;
		}
		//________________________________________________________________
		[Browsable( false )]
		public override string Text { set { base.Text = value; } get { return base.Text; } }
		[Browsable( false )]
		public override Color TextColor { set { base.TextColor = value; } get { return base.TextColor; } }
		[Browsable( false )]
		public override Font TextFont { set { base.TextFont = value; } get { return base.TextFont; } }
		[Browsable( false )]
		public override StringFormat TextFormat { get { return base.TextFormat; } set { base.TextFormat = value; } }
		[Browsable( false )]
		public override StringAlignment VerticalAlignment { get { return base.VerticalAlignment; } set { base.VerticalAlignment = value; } }
		[Browsable( false )]
		public override StringAlignment HorizontalAlignment { get{ return base.HorizontalAlignment; } set{ base.HorizontalAlignment = value; } }
		//________________________________________________________________
		public override void Draw(Graphics g)
		{
			GraphicsState gs = g.Save();

			Rectangle r = DrawRectangle.GetNormalizedRectangle( GetRect );
			RectangleF rF = new RectangleF( (float)r.X, (float)r.Y, (float)r.Width, (float)r.Height );

			if( Angle != 0 )
			{
				// Rotation pivots on the centre of the normalized bounds: move the centre to the
				// origin, rotate by -Angle degrees, move back; a box at (0,0,100,50) turns about
				// (50,25).
				g.TranslateTransform( (float)(rF.X + r.Width/2d), (float)(rF.Y + r.Height/2d) );
				g.RotateTransform( (float)-Angle );
				g.TranslateTransform( -(float)(rF.X + r.Width/2d), -(float)(rF.Y + r.Height/2d) );
			}

			// Equal start and end colours make the gradient brush paint a solid fill; zero-sized
			// bounds are skipped because LinearGradientBrush rejects an empty rectangle.
			if ( fill && r.Height > 0 && r.Width > 0 )
			{
				LinearGradientBrush b = new LinearGradientBrush( r,
					bgColor,
					bgColor,
					LinearGradientMode.Vertical );
				g.FillEllipse(b, r);
				b.Dispose();
			}

			drawImage( g, GetRect );

			Pen p = new Pen(Color, PenWidth);
			// A zero pen width still outlines the ellipse on screen in thin light gray so it can
			// be found and selected; Print draws no outline in that case.
			if ( PenWidth == 0 )
			{
				p.Dispose();
			    p = new Pen( Color.LightGray, 0.2f );
			}

			g.DrawEllipse(p, r );
			p.Dispose();

			if (Selected)
			{
				DrawTracker(g);
			}

			g.Restore( gs );
		}
		//________________________________________________________________
		// print ellipse
		public override void Print(Graphics g, Int32 inIndex)
		{
			GraphicsState gs = g.Save();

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
				g.FillEllipse(b, r);
				b.Dispose();
			}
			drawImage( g, r );

			if ( PenWidth > 0 )
			{
				// The pen width is divided by the screen resolution so it is in the same units as
				// the printing rectangle; a width of 2 at 96 becomes about 0.021.
				Pen p = new Pen( Color, PenWidth / DrawArea.mscreenRes.X );
				g.DrawEllipse( p, r );
				p.Dispose();
			}
			g.Restore( gs );

		}
		/// <summary>
		/// The elliptical region built from the path is what drawImage uses to clip a picture to
		/// the shape.
		/// </summary>
		protected override Region getClip( Graphics g, RectangleF inRect )
		{
			using ( GraphicsPath p = new GraphicsPath() )
			{
				p.AddEllipse( inRect );
			
				return new Region( p );
			}
		}
	}
}
