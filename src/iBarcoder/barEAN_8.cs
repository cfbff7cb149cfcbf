/*
 * Draws an EAN-8 barcode, optionally with a 2- or 5-digit supplement, using drawing helpers
 * inherited from barUPC_A. drawBarcode validates the input, computes the check digit and inserts
 * it after the seventh digit. It then draws a guard, four left digits, a centre guard, four right
 * digits and a guard, carrying the pen point from call to call. drawText and getBarcodeRect
 * measure everything in legs of (barW+spaceW)/2.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace iBarcoder
{
	internal class barEAN_8:barUPC_A
	{
		//
		//Override Barcode class
		//

		public override bool drawBarcode(Graphics g)
		{
			int CheckDigit = 0;
			int Weigth = 0;
			int IPart;
			Boolean OK = true;

			// The caller supplies 7 digits alone, or 7 digits followed by a 2- or 5-digit
			// supplement; the check digit is never supplied.
			if ((mBarcode.data.Length != 7) && (mBarcode.data.Length != 9) && (mBarcode.data.Length != 12))
			{
				OK = false;
			}

			for (int i = 0; i < mBarcode.data.Length; i++)
			{
				if ((mBarcode.data[i] < '0') || (mBarcode.data[i] > '9'))
				{
					OK = false;
				}
			}


			if (OK)
			{
				// Weights alternate 3, 1, 3, ... starting from the first digit. Example: 1234567
				// sums to 3+2+9+4+15+6+21 = 60, and 10 - 0 = 10, which becomes check digit 0.
				for (int i = 7; i > 0; i--)
				{
					if (i % 2 != 0)
					{
						Weigth = 3;
					}
					else
					{
						Weigth = 1;
					}
					CheckDigit = CheckDigit + (mBarcode.data[i - 1] - 0x30) * Weigth;
				}

				CheckDigit = 10 - CheckDigit % 10;

				if (CheckDigit == 10)
				{
					CheckDigit = 0;
				}

				string tStr = mBarcode.data;

				string Str = new String(new char[] { (char)(CheckDigit + 0x30) });

				// With a supplement, the check digit goes between the main digits and the
				// supplement. tStr is therefore always eight main digits followed by any
				// supplement.
				if (tStr.Length > 8)
				{
					tStr = tStr.Insert(7, Str);
				}
				else
				{
					tStr = tStr + Str;
				}

				SolidBrush sbrush = new SolidBrush(mcolor);

				MacPoint Pt = mBarcode.pt;

				if (mBarcode.text)
				{
					drawText(g, tStr);
				}

				//draw first termination frame
				Pt = drawTermination(g, Pt, 2);

				//draw 4 left package
				for (int i = 1; i < 5; i++)
				{
					IPart = tStr[i - 1] - 0x30;
					Pt = drawSymbol(g, Pt, IPart, 0, false, mBarcode.text);
				}

				// A gap of one space width is left on each side of the centre guard.
				Pt.x = Pt.x + mBarcode.spaceW;

				//middle termination frame
				Pt = drawTermination(g, Pt, 2);

				Pt.x = Pt.x + mBarcode.spaceW;

				//draw 4 right package
				for (int i = 5; i <= 8; i++)
				{
					IPart = tStr[i - 1] - 0x30;
					Pt = drawSymbol(g, Pt, IPart, 2, false, mBarcode.text);
				}

				//draw second termination frame
				Pt = drawTermination(g, Pt, 2);

				if (tStr.Length > 8)
				{
					string Supp = tStr.Substring(8);
					drawSupplement(g, Pt, Supp);
				}
				sbrush.Dispose();
			}

			return OK;
		}

		private void drawText(Graphics g, string data)
		{
			MacPoint Pt;
			MacPoint CharPt;
			int ncode = data.Length;
			int i, j;

			char[] ncharray = new char[1];
			// Each digit cell is 7 legs wide. The text starts 4 legs in, and the right half starts
			// 32 legs later, which is four 7-leg cells plus 4.
			double koeff = 28 * (mBarcode.barW + mBarcode.spaceW) / 2 / 4;

			Pt.x = mBarcode.pt.x + (4 * (mBarcode.barW + mBarcode.spaceW)) / 2;
			Pt.y = mBarcode.barH + (mBottom / 16) * 3 + mBarcode.pt.y - mBottom * 1.2;
			j = 0;

			for (i = 1; i < 5; i++)
			{
				ncharray[0] = data[i - 1];

				CharPt = Pt;
				drawCentred(g, new String(ncharray), CharPt.x + j * koeff, koeff, CharPt.y);

				j++;
			}

			Pt.x = Pt.x + (32 * (mBarcode.barW + mBarcode.spaceW)) / 2;

			j = 0;
			for (i = 5; i <= 8; i++)
			{
				ncharray[0] = data[i - 1];

				CharPt = Pt;
				drawCentred(g, new String(ncharray), CharPt.x + j * koeff, koeff, CharPt.y);

				j++;
			}

			if (data.Length > 8)
			{
				// Supplement digits are printed above the bars, in cells of 8.6 legs for 5 digits
				// (ncode 13) or 7 legs for 2 digits (ncode 10).
				koeff = 8.6 * (mBarcode.barW + mBarcode.spaceW) / 2;

				if (ncode < 11)
				{
					koeff = 7.0 * (mBarcode.barW + mBarcode.spaceW) / 2;
				}

				Pt.x = (78 * (mBarcode.barW + mBarcode.spaceW)) / 2 + mBarcode.pt.x;
				Pt.y = mBarcode.pt.y;

				j = 0;
				for (i = 9; i <= ncode; i++)
				{
					ncharray[0] = data[i - 1];

					CharPt = Pt;
					drawCentred(g, new String(ncharray), CharPt.x + j * koeff + (mBarcode.barW + mBarcode.spaceW), koeff, CharPt.y);
					j++;
				}
			}

		}

		public override MacRect getBarcodeRect(Graphics g)
		{
			MacRect Rect = new MacRect();

			double Leg = (mBarcode.barW + mBarcode.spaceW) / 2;
			double bLength = 67 * Leg;
			double Height = mBarcode.barH;
			int l = mBarcode.data.Length;
			bool OK = true;

			for (int i = 1; i <= mBarcode.data.Length; i++)
			{
				if ((mBarcode.data[i - 1] < '0') || (mBarcode.data[i - 1] > '9'))
				{
					OK = false;
				}
			}

			switch (l)
			{
				case 7:
					break;

				case 9:
					break;

				case 12:
					break;

				default:
					OK = false;
					break;
			}

			if (OK)
			{
				if (mBarcode.text)
				{
					Height = Height + mBottom / 2;
				}

				// Here l counts the input without the check digit. A 2-digit supplement (l 9) adds
				// 32 legs to the 67 of the main symbol, and a 5-digit one (l 12) adds 57.
				if (l > 8)
				{
					if (l < 11)
					{
						bLength = bLength + 32 * Leg;
					}
					else
					{
						bLength = bLength + 57 * Leg;
					}
				}
			}
			else
			{
				GraphicsState Gst = g.Save();
				g.PageUnit = GraphicsUnit.Inch;
				g.PageScale = 1.0f;
				String str = "EAN-8 Incorrect Data";

				bLength = incorrectDataWidth(g);
				g.Restore(Gst);
			}

			Rect.setRect(-0.05, -0.05, Height + gBarRectMargin, bLength + gBarRectMargin);

			return Rect;
		}
		protected override string getBarMark()
		{
			return "EAN-8";
		}
	}

}
