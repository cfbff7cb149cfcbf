using System.Drawing;
using System.Drawing.Drawing2D;


namespace iBarcoder {
    internal class barFIM: Barcode{
		//
		// Override Barcode class
		//

		//Bars relative widths FIMA,FIMB,FIMC
		//50/300", 37/300"

		// Const for drawing
		const  double FimHeight = 0.6333333333333333;
		const double FimBarW = 0.03;
		const double FimWidth = 0.53;

		public override bool drawBarcode(Graphics g) {
			// fima uses row 0 with 5 bars, whose sixth entry is never drawn; fimb uses row 1 and
			// fimc row 2, with 6 bars each.
			int NumberOfBars = 6;

			short Str = 2;

			if (mBarcode.type == BarcodeType.fima)
			{
				NumberOfBars = 5;
				Str = 0;
			}

			if (mBarcode.type == BarcodeType.fimb)
			{
				Str = 1;
			}

			// Page units are switched to inches only for these bars. Restoring the state keeps the
			// caller's transform intact.
			GraphicsState Gst = g.Save();

			g.PageUnit = GraphicsUnit.Inch;
			g.PageScale = 1;

			SolidBrush solbrush = new SolidBrush(mcolor);

			for (short i = 0; i < NumberOfBars; i++) {
				// dist is in 1/300 inch
				g.FillRectangle(solbrush, (float)(mBarcode.pt.x  + (dist[Str, i] / 300.0)), (float)(mBarcode.pt.y), (float)(FimBarW), (float)(FimHeight));
			}

			solbrush.Dispose();
			g.Restore(Gst);

			return true;
		}

		public override MacRect getBarcodeRect(Graphics g) {
			//
			// should return the overall barcode area plus necessary margin...
			//
			//In inch
			MacRect Rect = new MacRect();

			Rect.setRect(-0.05, -0.05, FimHeight + gBarRectMargin, FimWidth + gBarRectMargin);
			
			return Rect;
		}

		/// <summary>
		/// Left bar offsets in 1/300 inch, one row per type. The last offset, 150, is 0.5 inch;
		/// adding the 0.03 bar gives FimWidth 0.53.
		/// </summary>
		int[,] dist = {{0,19,75,131,150,0}, {0,38,56,94,112,150}, {0,19,56,94,131,150}};
	}
}
