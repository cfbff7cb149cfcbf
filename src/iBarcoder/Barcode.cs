using System.Drawing;
using System.Drawing.Drawing2D;

namespace iBarcoder
{
	/// <summary>
	/// Base of every bar* renderer. Coordinates are in inches from mBarcode.pt.
	/// </summary>
	public abstract class Barcode
	{
		/// <summary>
		/// Margin added to the right and bottom of every getBarcodeRect, matching its -0.05 left
		/// and top.
		/// </summary>
		protected const double gBarRectMargin = 0.05;

		// The TBarcode this renderer was made for, not a copy: DrawBarcode changes its data and
		// point between calls.
		protected TBarcode mBarcode;
		protected Color mcolor = Color.Black;
		// getBarcodeRect may be asked before setFont, so a font is there from the start. It is
		// one font for all, as a renderer is made on every draw.
		static readonly Font gDefaultFont = new Font("Arial", 8);
		protected Font mfont = gDefaultFont;

		public abstract bool drawBarcode(Graphics g);
		public abstract MacRect getBarcodeRect(Graphics g);

		protected virtual string getBarMark()
		{
			return mBarcode.type.ToString();
		}

		/// <summary>
		/// A bar or space of k modules by barCode93's rule: one module is exactly barW or spaceW,
		/// more are k*hb + lb for a bar and k*hb - lb for a space.
		/// </summary>
		protected double elementWidth(int k, bool bar)
		{
			double hb = (mBarcode.barW + mBarcode.spaceW) / 2;
			double lb = (mBarcode.barW - mBarcode.spaceW) / 2;

			if (k == 1)
				return bar ? mBarcode.barW : mBarcode.spaceW;
			return bar ? k * hb + lb : k * hb - lb;
		}

		/// <summary>
		/// Draws elements of the given module counts as bar, space, bar, ... and returns the point
		/// past the last one.
		/// </summary>
		protected MacPoint drawElements(Graphics g, MacPoint spt, int[] inWidths, double inHeight)
		{
			for (int i = 0; i < inWidths.Length; i++)
			{
				double width = elementWidth(inWidths[i], i % 2 == 0);
				if (i % 2 == 0)
					using (SolidBrush brush = new SolidBrush(mcolor))
						g.FillRectangle(brush, (float)spt.x, (float)spt.y, (float)width, (float)inHeight);
				spt.x += width;
			}
			return spt;
		}

		protected double elementsWidth(int[] inWidths)
		{
			double length = 0;
			for (int i = 0; i < inWidths.Length; i++)
				length += elementWidth(inWidths[i], i % 2 == 0);
			return length;
		}

		/// <summary>
		/// Width in inches of the "Incorrect Data" line, which sizes a barcode whose data its type
		/// can't encode. It is measured in pixels, as Mono's libgdiplus measures text in pixels
		/// whatever the page unit.
		/// </summary>
		protected double incorrectDataWidth(Graphics g)
		{
			GraphicsState gs = g.Save();
			g.PageUnit = GraphicsUnit.Pixel;
			double width = g.MeasureString(getBarMark() + " Incorrect Data", mfont).Width / g.DpiX;
			g.Restore(gs);
			return width;
		}

		/// <summary>
		/// The rectangle of a row of bars barH high and inWidth wide, margins included.
		/// </summary>
		protected MacRect barsRect(double inWidth)
		{
			MacRect Rect = new MacRect();
			Rect.setRect(-0.05, -0.05, mBarcode.barH + gBarRectMargin, inWidth + gBarRectMargin);
			return Rect;
		}

		/// <summary>
		/// Prints s centred in the cell of the given width that begins at x, its top at y. The
		/// origin moves to the cell and the format centres the string, since Mono's libgdiplus
		/// places and measures text in pixels whatever the page unit.
		/// </summary>
		protected void drawCentred(Graphics g, string s, double x, double cell, double y)
		{
			GraphicsState gs = g.Save();
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			g.TranslateTransform((float)(x + cell / 2), (float)y);
			using (SolidBrush brush = new SolidBrush(mcolor))
				g.DrawString(s, mfont, brush, 0, 0, format);
			format.Dispose();
			g.Restore(gs);
		}

		/// <summary>
		/// Prints s with its top-left corner at x, y. Moving the origin rather than passing the
		/// point keeps it in place where Mono's libgdiplus places text in pixels whatever the page
		/// unit.
		/// </summary>
		protected void drawAt(Graphics g, string s, double x, double y)
		{
			GraphicsState gs = g.Save();
			g.TranslateTransform((float)x, (float)y);
			using (SolidBrush brush = new SolidBrush(mcolor))
				g.DrawString(s, mfont, brush, 0, 0);
			g.Restore(gs);
		}

		public static Barcode createBarcode(TBarcode inBarcode)
		{
			Barcode b;
			switch (inBarcode.type)
			{
				case BarcodeType.fima:
				case BarcodeType.fimb:
				case BarcodeType.fimc:
					b = new barFIM();
					break;
				case BarcodeType.horbars:
					b = new barHorBars();
					break;
				case BarcodeType.postnet:
					b = new barPostnet();
					break;
				case BarcodeType.UPC_E:
					b = new barUPC_E();
					break;
				case BarcodeType.EAN_13:
					b = new barEAN_13();
					break;
				case BarcodeType.EAN_8:
					b = new barEAN_8();
					break;
				case BarcodeType.ISBN:
					b = new barISBN();
					break;
				case BarcodeType.ISSN:
					b = new barISSN();
					break;
				case BarcodeType.code39:
					b = new barCode39();
					break;
				case BarcodeType.code128:
					b = new barCode128();
					break;
				case BarcodeType.codabar:
					b = new barCodabar();
					break;
				case BarcodeType.interleaved:
					b = new barInterleaved();
					break;
				case BarcodeType.ITF_14:
					b = new barITF14();
					break;
				case BarcodeType.MSI:
					b = new barMSI();
					break;
				case BarcodeType.code11:
					b = new barCode11();
					break;
				case BarcodeType.code93:
					b = new barCode93();
					break;
				case BarcodeType.JapanesePostnet:
					b = new barJapanesePostnet();
					break;
				case BarcodeType.UPC_A:
				default:
					b = new barUPC_A();
					break;
			}
			b.mBarcode = inBarcode;
			return b;
		}

		public void setColor(Color inColor)
		{
			mcolor = inColor;
		}

		public void setFont(Font inFont)
		{
			mfont = inFont;
		}

		//________________________________________________________________
		// draws in inches, turned by inAngle about the centre of the barcode rectangle
		public void draw(Graphics g, double inAngle)
		{
			GraphicsState gs = g.Save();
			g.PageUnit = GraphicsUnit.Inch;
			g.PageScale = 1;

			if (inAngle != 0)
			{
				MacRect r = getBarcodeRect(g);
				float cx = (float)(mBarcode.pt.x + r.left + r.width / 2);
				float cy = (float)(mBarcode.pt.y + r.top + r.height / 2);
				g.TranslateTransform(cx, cy);
				g.RotateTransform((float)-inAngle);
				g.TranslateTransform(-cx, -cy);
			}
			print(g);
			g.Restore(gs);
		}

		//________________________________________________________________
		// the caller has set inches and the rotation
		public void print(Graphics g)
		{
			if (!drawBarcode(g))
			{
				drawAt(g, getBarMark() + " Incorrect Data", mBarcode.pt.x, mBarcode.pt.y);
			}
		}
	}
}
