using System.Drawing;

namespace iBarcoder
{
	/// <summary>
	/// Draws a POSTNET symbol: a tall frame bar, five bars for each digit and for the check
	/// digit, two of them tall, and a closing frame bar. Sizes are fixed, in inches.
	/// </summary>
	internal class barPostnet : Barcode
	{
		private const double kbarDistance = 1.0 / 22;
		private const double kbarWidth = 0.02;
		private const double ktallHeight = 0.125;
		private const double kshortHeight = 0.05;

		/// <summary>
		/// Tall (1) and short (0) bars of each digit.
		/// </summary>
		private int[,] kPostnetDigits = new int[,] {{1, 1, 0, 0, 0},	//0
													{0, 0, 0, 1, 1},	//1
													{0, 0, 1, 0, 1},	//2
													{0, 0, 1, 1, 0},	//3
													{0, 1, 0, 0, 1},	//4
													{0, 1, 0, 1, 0},	//5
													{0, 1, 1, 0, 0},	//6
													{1, 0, 0, 0, 1},	//7
													{1, 0, 0, 1, 0},	//8
													{1, 0, 1, 0, 0}};	//9

		public override bool drawBarcode(Graphics g)
		{
			string data = prepareData();

			if(data == null) return false;

			MacPoint pt = mBarcode.pt;

			pt = drawBar(g, pt, true);
			for(int i = 0; i < data.Length; i++)
			{
				for(int j = 0; j < 5; j++)
				{
					pt = drawBar(g, pt, kPostnetDigits[data[i] - '0', j] == 1);
				}
			}
			drawBar(g, pt, true);

			return true;
		}


		/// <summary>
		/// The digits, hyphens dropped, followed by the check digit that brings their sum to a
		/// multiple of 10; null unless there are 5, 9 or 11 digits.
		/// </summary>
		private string prepareData()
		{
			string data = mBarcode.data.Replace("-", "");
			int summ = 0;

			if(data.Length != 5 && data.Length != 9 && data.Length != 11) return null;
			for(int i = 0; i < data.Length; i++)
			{
				if(data[i] < '0' || data[i] > '9') return null;
				summ += data[i] - '0';
			}
			return data + (char)((10 - summ % 10) % 10 + '0');
		}


		// Bars stand on one line, so a short bar starts lower.
		private MacPoint drawBar(Graphics g, MacPoint pt, bool tall)
		{
			double h = tall ? ktallHeight : kshortHeight;

			using (SolidBrush brush = new SolidBrush(mcolor))
				g.FillRectangle(brush, (float)pt.x, (float)(pt.y + ktallHeight - h), (float)kbarWidth, (float)h);
			pt.x += kbarDistance;
			return pt;
		}


		public override MacRect getBarcodeRect(Graphics g)
		{
			MacRect Rect = new MacRect();
			double bLength;
			string data = prepareData();

			if(data != null)
			{
				// Two frame bars and five a digit: one pitch fewer than bars, plus the last bar.
				bLength = (5 * data.Length + 1) * kbarDistance + kbarWidth;
			}
			else
			{
				bLength = incorrectDataWidth(g);
			}

			Rect.setRect(-0.05, -0.05, ktallHeight + gBarRectMargin, bLength + gBarRectMargin);

			return Rect;
		}


		protected override string getBarMark()
		{
			return "POSTNET";
		}
	}
}
