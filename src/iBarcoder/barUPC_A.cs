using System.Drawing;

namespace iBarcoder
{
	/// <summary>
	/// Draws a UPC-A symbol and holds what the EAN types drawn on it share: guard bars, symbol
	/// characters, add-ons and the text band under the bars. A module is (barW + spaceW) / 2.
	/// </summary>
	internal class barUPC_A : Barcode
	{
		public override bool drawBarcode(Graphics g)
		{
			string data = prepareData();

			if(data == null) return false;

			// The check digit goes in at index 11, so the add-on digits begin at index 12.
			string wdata = data.Insert(11, ((char)(checkDigit(data) + '0')).ToString());
			MacPoint pt = mBarcode.pt;

			if(mBarcode.text)
			{
				drawText(g, wdata);
				// The number system digit is printed left of the bars, as EAN-13's leading digit.
				if(mBarcode.sSymbol) pt.x += 10 * ((mBarcode.barW + mBarcode.spaceW) / 2);
			}

			pt = drawTermination(g, pt, 2);
			// The number system and check digits are printed outside the bars, so their bars reach
			// down like the guard bars.
			for(int i = 0; i < 6; i++)
			{
				pt = drawSymbol(g, pt, wdata[i] - '0', 0, i == 0, mBarcode.text);
			}

			pt.x = pt.x + mBarcode.spaceW;
			pt = drawTermination(g, pt, 2);
			pt.x = pt.x + mBarcode.spaceW;

			for(int i = 6; i < 12; i++)
			{
				pt = drawSymbol(g, pt, wdata[i] - '0', 2, i == 11, mBarcode.text);
			}

			pt = drawTermination(g, pt, 2);

			if(wdata.Length > 12) drawSupplement(g, pt, wdata.Substring(12));

			return true;
		}


		/// <summary>
		/// The digits the bars carry before the check digit, then any 2- or 5-digit add-on, or
		/// null for data the type can't encode. barEAN_13 inherits getBarcodeRect, so its 12-digit
		/// data is taken here as well.
		/// </summary>
		protected virtual string prepareData()
		{
			string data = mBarcode.data;
			int n = mainDigits();

			if(data.Length != n && data.Length != n + 2 && data.Length != n + 5) return null;
			for(int i = 0; i < data.Length; i++)
			{
				if(data[i] < '0' || data[i] > '9') return null;
			}
			return data;
		}


		private int mainDigits()
		{
			return (mBarcode.type == BarcodeType.UPC_A) ? 11 : 12;
		}


		/// <summary>
		/// Check digit of a UPC-A number: of its first 11 digits, odd positions weigh 3 and even
		/// ones 1. For example "03600029145" sums to 58 and gives 2.
		/// </summary>
		protected int checkDigit(string data)
		{
			int summ = 0;

			for(int i = 0; i < 11; i++)
			{
				summ += (data[i] - '0') * ((i % 2 == 0) ? 3 : 1);
			}
			return (10 - summ % 10) % 10;
		}


		/// <summary>
		/// Draws the given number of full-length guard bars one module apart (2 gives 101) and
		/// returns the point after the last bar.
		/// </summary>
		protected MacPoint drawTermination(Graphics g, MacPoint pt, int bars)
		{
			for(int i = 0; i < bars; i++)
			{
				if(i > 0) pt.x += mBarcode.spaceW;
				pt = drawElement(g, pt, 1, true, true, false);
			}
			return pt;
		}


		/// <summary>
		/// Draws one 7-module character of set 0 (odd), 1 (even) or 2 (right-hand) and returns the
		/// point after it. With text on, bars that are not full-length stop above the text band.
		/// </summary>
		protected MacPoint drawSymbol(Graphics g, MacPoint pt, int digit, int set, bool fullLength, bool text)
		{
			for(int i = 0; i < 4; i++)
			{
				// Even characters are the right-hand ones mirrored, so their widths run backwards;
				// odd and even ones begin with a space, right-hand ones with a bar.
				int k = symbolWidth[digit, (set == 1) ? 3 - i : i];
				pt = drawElement(g, pt, k, (i % 2 == 0) == (set == 2), fullLength, text);
			}
			return pt;
		}


		/// <summary>
		/// Draws the add-on 9 modules after pt: start 1011, then the digits with 01 between them.
		/// A 2-digit add-on takes its parities from its value mod 4, a 5-digit one from its 3/9
		/// weighted sum. The EAN types print its digits above it, so with text on its bars start
		/// below that band; they end with the guard bars.
		/// </summary>
		protected void drawSupplement(Graphics g, MacPoint pt, string sup)
		{
			int[] set = new int[sup.Length];

			if(sup.Length == 2)
			{
				int v = ((sup[0] - '0') * 10 + sup[1] - '0') % 4;
				set[0] = v / 2;
				set[1] = v % 2;
			}
			else
			{
				int summ = 0;
				for(int i = 0; i < 5; i++)
				{
					summ += (sup[i] - '0') * ((i % 2 == 0) ? 3 : 9);
				}
				for(int i = 0; i < 5; i++)
				{
					set[i] = supplementSet[summ % 10, i];
				}
			}

			if(mBarcode.text) pt.y += 2 * mBottom;

			pt = drawElement(g, pt, 9, false, true, false);
			pt = drawElement(g, pt, 1, true, true, false);
			pt = drawElement(g, pt, 1, false, true, false);
			pt = drawElement(g, pt, 2, true, true, false);
			for(int i = 0; i < sup.Length; i++)
			{
				if(i > 0)
				{
					pt = drawElement(g, pt, 1, false, true, false);
					pt = drawElement(g, pt, 1, true, true, false);
				}
				pt = drawSymbol(g, pt, sup[i] - '0', set[i], true, false);
			}
		}


		/// <summary>
		/// A k-module bar or space, as elementWidth measures it. A bar runs from pt.y down to where
		/// its kind ends, so add-on bars that start lower still end with the guard bars.
		/// </summary>
		private MacPoint drawElement(Graphics g, MacPoint pt, int k, bool bar, bool fullLength, bool text)
		{
			double width = elementWidth(k, bar);

			if(bar)
			{
				double bottom = mBarcode.pt.y + mBarcode.barH;
				if(text && !fullLength) bottom -= mBottom;
				using (SolidBrush brush = new SolidBrush(mcolor))
					g.FillRectangle(brush, (float)pt.x, (float)pt.y, (float)width, (float)(bottom - pt.y));
			}
			pt.x += width;
			return pt;
		}


		/// <summary>
		/// Height of the text band in inches: two thirds of the font's ascent. Normal bars stop
		/// mBottom above barH and guard bars reach barH. The EAN drawText starts the text line
		/// about mBottom above barH, so the digits' baseline, an ascent lower, falls half a band
		/// below barH, where getBarcodeRect ends.
		/// </summary>
		protected double mBottom
		{
			get
			{
				FontFamily ff = mfont.FontFamily;
				return ff.GetCellAscent(mfont.Style) * mfont.SizeInPoints / 72 / ff.GetEmHeight(mfont.Style) / 1.5;
			}
		}


		private void drawText(Graphics g, string data)
		{
			double module = (mBarcode.barW + mBarcode.spaceW) / 2;
			double x = mBarcode.pt.x;
			double y = mBarcode.barH + ((mBottom / 16) * 3) + mBarcode.pt.y - mBottom * 1.2;

			if(mBarcode.sSymbol)
			{
				drawCentred(g, data[0].ToString(), x, 8 * module, y);
				x += 10 * module;
			}
			// Five digits under each half; the halves begin 3 and 50 modules in.
			for(int i = 1; i < 6; i++)
			{
				drawCentred(g, data[i].ToString(), x + (3 + 7 * i) * module, 7 * module, y);
			}
			for(int i = 6; i < 11; i++)
			{
				drawCentred(g, data[i].ToString(), x + (8 + 7 * i) * module, 7 * module, y);
			}
			if(mBarcode.eSymbol) drawCentred(g, data[11].ToString(), x + 96 * module, 7 * module, y);

			// The add-on's digits go above it, over its characters 9 modules apart.
			for(int i = 12; i < data.Length; i++)
			{
				drawCentred(g, data[i].ToString(), x + (108 + 9 * (i - 12)) * module, 7 * module, mBarcode.pt.y);
			}
		}


		/// <summary>
		/// Width in inches of the symbol for data from prepareData, with the room its text takes
		/// left and right. Add-ons are measured as barEAN_8 measures them.
		/// </summary>
		protected virtual double calcBarcodeWidth(string data)
		{
			double module = (mBarcode.barW + mBarcode.spaceW) / 2;
			double length = 95 * module;
			int sup = data.Length - mainDigits();

			if(mBarcode.text && mBarcode.sSymbol) length += 10 * module;
			// UPC-A prints its check digit right of the bars, inside the add-on's gap when there
			// is one.
			if(mBarcode.type == BarcodeType.UPC_A && mBarcode.text && mBarcode.eSymbol && sup == 0) length += 10 * module;
			if(sup == 2) length += 32 * module;
			if(sup == 5) length += 57 * module;
			return length;
		}


		public override MacRect getBarcodeRect(Graphics g)
		{
			MacRect Rect = new MacRect();
			double Height = mBarcode.barH;
			double bLength;
			string data = prepareData();

			if(data != null)
			{
				bLength = calcBarcodeWidth(data);
				if(mBarcode.text) Height += mBottom / 2;
			}
			else
			{
				bLength = incorrectDataWidth(g);
			}

			Rect.setRect(-0.05, -0.05, Height + gBarRectMargin, bLength + gBarRectMargin);

			return Rect;
		}


		protected override string getBarMark()
		{
			return "UPC-A";
		}

		/// <summary>
		/// Widths in modules of the odd characters' space, bar, space, bar, by digit.
		/// </summary>
		private int[,] symbolWidth = new int[,] {{3, 2, 1, 1},
												{2, 2, 2, 1},
												{2, 1, 2, 2},
												{1, 4, 1, 1},
												{1, 1, 3, 2},
												{1, 2, 3, 1},
												{1, 1, 1, 4},
												{1, 3, 1, 2},
												{1, 2, 1, 3},
												{3, 1, 1, 2}};

		/// <summary>
		/// Sets of the five add-on digits by their weighted sum mod 10, 1 for even.
		/// </summary>
		private int[,] supplementSet = new int[,] {{1, 1, 0, 0, 0},
													{1, 0, 1, 0, 0},
													{1, 0, 0, 1, 0},
													{1, 0, 0, 0, 1},
													{0, 1, 1, 0, 0},
													{0, 0, 1, 1, 0},
													{0, 0, 0, 1, 1},
													{0, 1, 0, 1, 0},
													{0, 1, 0, 0, 1},
													{0, 0, 1, 0, 1}};
	}
}
