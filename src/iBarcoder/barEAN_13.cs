/*
 * Draws an EAN-13 barcode on top of the UPC-A drawing helpers it inherits. drawBarcode checks the
 * digits, adds the check digit, then draws the guards, two groups of six digits and an optional
 * supplement, with drawText placing the digits below the bars.
 */
using System.Drawing;

namespace iBarcoder
{
	/// <summary>
	/// Рисует штрих-код EAN_13
	/// </summary>
	internal class barEAN_13 : barUPC_A
    {
		public override bool drawBarcode(Graphics g)
		{
			int summ = 0, checksmb = 0, index;
			bool suppl = true;
			
			// Only 12 digits, optionally followed by a 2- or 5-digit supplement (length 14 or 17),
			// are accepted, and any non-digit also gives false.
			if(mBarcode.data.Length != 12 && mBarcode.data.Length != 14 && mBarcode.data.Length != 17) suppl = false;
			for(int i = 0; i < mBarcode.data.Length; i++) 
			{
				if(mBarcode.data[i] < '0' || mBarcode.data[i] > '9') suppl = false;
			}

			if(suppl)
			{
				// Weights run from the right: digits at indices 1, 3, …, 11 count 3 and the rest
				// count 1. For "000000000001" the sum is 3, so the check digit is 10 - 3 = 7, and
				// an all-zero sum gives 10, which wraps to 0.
				for(int i = 12; i > 0; i--) 
				{
					if((i % 2) != 0) index = 1;
					else index = 3;
					summ += (mBarcode.data[i - 1] - '0') * index;
				}

				checksmb = 10 - (summ % 10);
				if(checksmb == 10) checksmb = 0;

				string wdata = mBarcode.data;
				// The check digit goes in at index 12, ahead of any supplement, so for
				// "12345678901299" the supplement "99" then starts at index 13.
				if(wdata.Length > 13) wdata = wdata.Insert(12, ((char)(checksmb + '0')).ToString());
				else wdata += ((char)(checksmb + '0'));


				SolidBrush br = new SolidBrush(mcolor);
				MacPoint pt = mBarcode.pt;
                
                if (mBarcode.text)
                {
				    drawText(g, wdata);
				    // With the text shown and sSymbol set, the bars move 10 half-units right to
				    // make room for the first digit printed on the left.
				    if(mBarcode.sSymbol) pt.x += 10 * ((mBarcode.barW + mBarcode.spaceW)/ 2);
                }

				pt = drawTermination(g, pt, 2);
				for(int i = 2; i < 8; i++)
				{
					index = wdata[i - 1] - '0';
					// The first digit is not drawn as bars; it only picks the CheckSmb row that
					// sets the encoding of each left-hand digit.
					pt = drawSymbol(g, pt, index, CheckSmb[(wdata[0] - '0'), (i - 2)], false, mBarcode.text);
				}

				pt.x = pt.x + mBarcode.spaceW;
				pt = drawTermination(g, pt, 2);
				pt.x = pt.x + mBarcode.spaceW;

				for(int i = 8; i <= 13; i++)
				{
					index = wdata[i - 1] - '0';
					// Right-hand digits always use encoding set 2.
					pt = drawSymbol(g, pt, index, 2, false, mBarcode.text);
				}

				pt = drawTermination(g, pt, 2);

				if(wdata.Length > 13)
				{
					string sup = wdata.Substring(13);
					drawSupplement(g, pt, sup);
				}
				br.Dispose();
			}

			return suppl; // возвращает false, если некоторые из цифр не входят в десятичную систему
		}


		private void drawText(Graphics g, string data)
		{
			MacPoint dpt = new MacPoint();
			int datalength = data.Length;
			double shift = 41 * ((mBarcode.barW + mBarcode.spaceW) / 2) / 6;
			dpt.x = mBarcode.pt.x + 4 * ((mBarcode.barW + mBarcode.spaceW) / 2);
			if(mBarcode.sSymbol) dpt.x += 10 * ((mBarcode.barW + mBarcode.spaceW) / 2);
			dpt.y = mBarcode.barH + ((mBottom / 16) * 3) + mBarcode.pt.y - mBottom * 1.2;
			for(int i = 2, j = 0; i < 8; i++, j++)
			{
				MacPoint pt = dpt;
				char[] tc = {data[i - 1]};

				drawCentred(g, new string(tc), pt.x + j * shift, shift, pt.y);
			}

			dpt.x += 47 * ((mBarcode.barW + mBarcode.spaceW) / 2);
			for(int i = 8, j = 0; i <= 13; i++, j++)
			{
				MacPoint pt = dpt;
				char[] tc = {data[i - 1]};

                drawCentred(g, new string(tc), pt.x + j * shift, shift, pt.y);
			}
			
			if(mBarcode.sSymbol)
			{
				dpt.x = mBarcode.pt.x + 1 * (mBarcode.barW);
				char[] tc = {data[0]};

                drawAt(g, new string(tc), dpt.x, dpt.y);
			}

			if(data.Length > 13) // вставляем добавку если она есть
			{
				// 93 - 108 длина добавки с учетом промежутков в 9 модулей между словами, 51 -  длина самой добавки
				shift = 8.6 * ((mBarcode.barW + mBarcode.spaceW) / 2);
				// data here includes the check digit, so a length below 16 means a 2-digit
				// supplement, which uses a narrower digit step than the 5-digit one.
				if(datalength < 16) shift = 7 * ((mBarcode.barW + mBarcode.spaceW) / 2);
				
				dpt.x = 108 * ((mBarcode.barW + mBarcode.spaceW) / 2) + mBarcode.pt.x;
				if(mBarcode.sSymbol) dpt.x += 10 * ((mBarcode.barW + mBarcode.spaceW) / 2);
				dpt.y = mBarcode.pt.y;
				for(int i = 14, j = 0; i <= datalength; i++, j++)
				{
					MacPoint pt = dpt;
					char[] tc = {data[i - 1]};

					drawCentred(g, new string(tc), pt.x + j * shift + (mBarcode.barW + mBarcode.spaceW), shift, pt.y);
				}
			}
		}


		protected override string getBarMark() 
		{
			return "EAN-13";
		}

		private int[,] CheckSmb = new int[,] {{0, 0, 0, 0, 0, 0},
												{0, 0, 1, 0, 1, 1},
												{0, 0, 1, 1, 0, 1},
												{0, 0, 1, 1, 1, 0},
												{0, 1, 0, 0, 1, 1},
												{0, 1, 1, 0, 0, 1},
												{0, 1, 1, 1, 0, 0},
												{0, 1, 0, 1, 0, 1},
												{0, 1, 0, 1, 1, 0},
												{0, 1, 1, 0, 1, 0}};
	}
}
