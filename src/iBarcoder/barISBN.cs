using System.Drawing;
using System.Drawing.Drawing2D;

namespace iBarcoder
{
	/// <summary>
	/// Draws an ISBN-10 as the EAN-13 of its prefix (978 or 979) and first nine digits, with
	/// "ISBN" and the hyphenated ten-character number above the bars when text is on. barISSN
	/// draws its line the same way.
	/// </summary>
	internal class barISBN : barEAN_13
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
				drawHeader(g, header());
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
			string data = isbn();

			if(data == null) return null;
			return ((mBarcode.attachment == eprefix.prefix978) ? "978" : "979") + data.Substring(0, 9);
		}


		// The line above the bars.
		protected virtual string header()
		{
			return "ISBN " + format(isbn());
		}


		/// <summary>
		/// The ten-character ISBN with its mod-11 check (weights 10 down to 2, 10 written X), or
		/// null unless the data, hyphens aside, is 9 digits or 10 ending in that check.
		/// </summary>
		private string isbn()
		{
			string data = mBarcode.data.Replace("-", "");
			int summ = 0;

			if(data.Length != 9 && data.Length != 10) return null;
			for(int i = 0; i < 9; i++)
			{
				if(data[i] < '0' || data[i] > '9') return null;
				summ += (data[i] - '0') * (10 - i);
			}

			int check = (11 - summ % 11) % 11;
			char c = (check == 10) ? 'X' : (char)(check + '0');

			if(data.Length == 10 && char.ToUpper(data[9]) != c) return null;
			return data.Substring(0, 9) + c;
		}


		/// <summary>
		/// Hyphenates the ISBN as isbnFormat's name says: 'x' a character, '_' a hyphen.
		/// </summary>
		private string format(string data)
		{
			string f = mBarcode.isbnFormat.ToString();
			string s = "";

			for(int i = 0, j = 0; i < f.Length; i++)
			{
				s += (f[i] == '_') ? '-' : data[j++];
			}
			return s;
		}


		// Centred over the 95 modules of bars, which the leading digit shifts as in barEAN_13.
		private void drawHeader(Graphics g, string s)
		{
			double module = (mBarcode.barW + mBarcode.spaceW) / 2;
			double x = mBarcode.pt.x;

			if(mBarcode.sSymbol) x += 10 * module;
			drawCentred(g, s, x, 95 * module, mBarcode.pt.y);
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
			return "ISBN";
		}
	}
}
