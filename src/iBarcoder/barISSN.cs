using System.Drawing;
using System.Drawing.Drawing2D;

namespace iBarcoder
{
	/// <summary>
	/// Draws an ISSN as the EAN-13 of 977, its seven digits and 00, with "ISSN xxxx-xxxx" above
	/// the bars when text is on.
	/// </summary>
	internal class barISSN : barEAN_13
	{
		public override bool drawBarcode(Graphics g)
		{
			string data = prepareData();

			if(data == null) return false;

			// barEAN_13 draws from mBarcode's data and point, so both are lent to it and put back.
			string keep = mBarcode.data;
			MacPoint pt = mBarcode.pt;

			if(mBarcode.text)
			{
				string s = issn();
				drawHeader(g, "ISSN " + s.Substring(0, 4) + "-" + s.Substring(4));
				mBarcode.pt.y += mfont.GetHeight(g);
			}
			mBarcode.data = data;
			base.drawBarcode(g);
			mBarcode.data = keep;
			mBarcode.pt = pt;

			return true;
		}


		protected override string prepareData()
		{
			string data = issn();

			if(data == null) return null;
			return "977" + data.Substring(0, 7) + "00";
		}


		/// <summary>
		/// The eight-character ISSN with its mod-11 check (weights 8 down to 2, 10 written X), or
		/// null unless the data, hyphens aside, is 7 digits or 8 ending in that check.
		/// </summary>
		private string issn()
		{
			string data = mBarcode.data.Replace("-", "");
			int summ = 0;

			if(data.Length != 7 && data.Length != 8) return null;
			for(int i = 0; i < 7; i++)
			{
				if(data[i] < '0' || data[i] > '9') return null;
				summ += (data[i] - '0') * (8 - i);
			}

			int check = (11 - summ % 11) % 11;
			char c = (check == 10) ? 'X' : (char)(check + '0');

			if(data.Length == 8 && char.ToUpper(data[7]) != c) return null;
			return data.Substring(0, 7) + c;
		}


		// Centred over the 95 modules of bars, which the leading digit shifts as in barEAN_13.
		private void drawHeader(Graphics g, string s)
		{
			double module = (mBarcode.barW + mBarcode.spaceW) / 2;
			double x = mBarcode.pt.x + (95 * module - g.MeasureString(s, mfont).Width) / 2;

			if(mBarcode.sSymbol) x += 10 * module;
			g.DrawString(s, mfont, new SolidBrush(mcolor), (float)x, (float)mBarcode.pt.y);
		}


		public override MacRect getBarcodeRect(Graphics g)
		{
			MacRect Rect = base.getBarcodeRect(g);

			// The line above the bars, measured in inches.
			if(mBarcode.text && prepareData() != null)
			{
				GraphicsState Gst = g.Save();
				g.PageUnit = GraphicsUnit.Inch;
				g.PageScale = 1.0f;
				Rect.bottom += mfont.GetHeight(g);
				g.Restore(Gst);
			}
			return Rect;
		}


		protected override string getBarMark()
		{
			return "ISSN";
		}
	}
}
