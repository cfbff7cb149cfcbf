using System.Drawing;

namespace iBarcoder
{
	/// <summary>
	/// Draws a UPC-E symbol: guards 101 and 010101 around six digits whose odd and even sets
	/// carry the number system and the check digit, 51 modules in all.
	/// </summary>
	internal class barUPC_E : barUPC_A
	{
		public override bool drawBarcode(Graphics g)
		{
			string data = prepareData();

			if(data == null) return false;

			int check = checkDigit(expand(data));
			MacPoint pt = mBarcode.pt;

			if(mBarcode.text)
			{
				drawText(g, data + (char)(check + '0'));
				if(mBarcode.sSymbol) pt.x += 10 * ((mBarcode.barW + mBarcode.spaceW) / 2);
			}

			pt = drawTermination(g, pt, 2);
			for(int i = 1; i < 7; i++)
			{
				// Number system 1 takes the opposite sets.
				int set = CheckSmb[check, i - 1];
				if(data[0] == '1') set = 1 - set;
				pt = drawSymbol(g, pt, data[i] - '0', set, false, mBarcode.text);
			}

			pt.x = pt.x + mBarcode.spaceW;
			drawTermination(g, pt, 3);

			return true;
		}


		/// <summary>
		/// The number system and the six digits: 6 digits take number system 0, 7 must begin with
		/// 0 or 1.
		/// </summary>
		protected override string prepareData()
		{
			string data = mBarcode.data;

			if(data.Length == 6) data = "0" + data;
			if(data.Length != 7 || (data[0] != '0' && data[0] != '1')) return null;
			for(int i = 1; i < 7; i++)
			{
				if(data[i] < '0' || data[i] > '9') return null;
			}
			return data;
		}


		/// <summary>
		/// The UPC-A number (without check) that the number system and six digits stand for,
		/// by the last digit. For example "0123456" is 01234500006.
		/// </summary>
		private string expand(string data)
		{
			string d = data.Substring(1);

			switch(d[5])
			{
				case '0':
				case '1':
				case '2':
					return data[0] + d.Substring(0, 2) + d[5] + "0000" + d.Substring(2, 3);
				case '3':
					return data[0] + d.Substring(0, 3) + "00000" + d.Substring(3, 2);
				case '4':
					return data[0] + d.Substring(0, 4) + "00000" + d[4];
				default:
					return data[0] + d.Substring(0, 5) + "0000" + d[5];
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
			for(int i = 1; i < 7; i++)
			{
				drawCentred(g, data[i].ToString(), x + (7 * i - 4) * module, 7 * module, y);
			}
			if(mBarcode.eSymbol) drawCentred(g, data[7].ToString(), x + 52 * module, 7 * module, y);
		}


		protected override double calcBarcodeWidth(string data)
		{
			double module = (mBarcode.barW + mBarcode.spaceW) / 2;
			double length = 51 * module;

			if(mBarcode.text && mBarcode.sSymbol) length += 10 * module;
			if(mBarcode.text && mBarcode.eSymbol) length += 10 * module;
			return length;
		}


		protected override string getBarMark()
		{
			return "UPC-E";
		}

		/// <summary>
		/// Sets of the six digits by the check digit for number system 0, 1 for even.
		/// </summary>
		private int[,] CheckSmb = new int[,] {{1, 1, 1, 0, 0, 0},
												{1, 1, 0, 1, 0, 0},
												{1, 1, 0, 0, 1, 0},
												{1, 1, 0, 0, 0, 1},
												{1, 0, 1, 1, 0, 0},
												{1, 0, 0, 1, 1, 0},
												{1, 0, 0, 0, 1, 1},
												{1, 0, 1, 0, 1, 0},
												{1, 0, 1, 0, 0, 1},
												{1, 0, 0, 1, 0, 1}};
	}
}
