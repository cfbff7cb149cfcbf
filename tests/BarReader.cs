using System.Collections.Generic;
using System.Drawing;
using iBarcoder;

namespace LabelDesigner.Tests
{
	/// <summary>
	/// Renders a barcode through Barcode.createBarcode at 600 dpi with 0.01 inch bars and spaces,
	/// so one module is 6 pixels, and reads a pixel row back as module counts.
	/// </summary>
	static class BarReader
	{
		public const int Dpi = 600;

		public static Bitmap Render(TBarcode tb)
		{
			tb.barW = tb.spaceW = 0.01;
			tb.setPoint(0, 0);
			Barcode b = Barcode.createBarcode(tb);
			MacRect r;
			using (Bitmap probe = new Bitmap(1, 1))
			{
				probe.SetResolution(Dpi, Dpi);
				using (Graphics g = Graphics.FromImage(probe))
					r = b.getBarcodeRect(g);
			}
			Bitmap bmp = new Bitmap((int)(r.width * Dpi) + 1, (int)(r.height * Dpi) + 1);
			bmp.SetResolution(Dpi, Dpi);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				g.PageUnit = GraphicsUnit.Inch;
				b.print(g);
			}
			return bmp;
		}

		public static bool Dark(Bitmap bmp, int x, int y)
		{
			return bmp.GetPixel(x, y).GetBrightness() < 0.5f;
		}

		/// <summary>
		/// Runs along the row yInch below the top edge, from the first bar to the last: bars as
		/// positive module counts, spaces negative.
		/// </summary>
		public static List<int> Modules(Bitmap bmp, double yInch)
		{
			int y = (int)(yInch * Dpi);
			List<int> runs = new List<int>();
			int x = 0;
			while (x < bmp.Width && !Dark(bmp, x, y)) x++;
			while (x < bmp.Width)
			{
				bool dark = Dark(bmp, x, y);
				int start = x;
				while (x < bmp.Width && Dark(bmp, x, y) == dark) x++;
				if (!dark && x == bmp.Width) break;
				int k = (int)System.Math.Round((x - start) / 6.0);
				runs.Add(dark ? k : -k);
			}
			return runs;
		}
	}
}
