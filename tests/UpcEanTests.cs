/*
 * Holds the helpers shared by the barcode test classes and tests UPC-A, EAN-13 and EAN-8. Bits
 * turns BarReader's run lengths into a module string. AssertRefused checks that bad data draws no
 * bars and that print writes an error line at the barcode's point instead. Inked looks for dark
 * pixels inside a box given in inches.
 */
using System.Drawing;
using System.Linq;
using iBarcoder;
using Xunit;

namespace LabelDesigner.Tests
{
	public class UpcEanTests
	{
		// The modules along a row half an inch down, '1' a bar and '0' a space.
		internal static string Bits(BarcodeType type, string data, bool text = false)
		{
			TBarcode tb = new TBarcode { type = type, data = data, text = text };
			// Runs are signed, positive for a bar and negative for a space, so a run of -3 becomes
			// 000.
			using (Bitmap bmp = BarReader.Render(tb))
				return string.Concat(BarReader.Modules(bmp, 0.5).Select(k => new string(k > 0 ? '1' : '0', System.Math.Abs(k))));
		}

		// drawBarcode draws nothing and says false; print shows the mark and "Incorrect Data".
		internal static void AssertRefused(BarcodeType type, string data, string mark)
		{
			TBarcode tb = new TBarcode { type = type, data = data };
			tb.setPoint(0, 0);
			Barcode b = Barcode.createBarcode(tb);
			Bitmap bmp = new Bitmap(300, 60);
			double right;
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				g.PageUnit = GraphicsUnit.Inch;
				Assert.False(b.drawBarcode(g));
				Assert.DoesNotContain(true, Dark(bmp));
				b.print(g);
				// The barcode rectangle's right edge, in inches, converted to pixels.
				right = b.getBarcodeRect(g).right * g.DpiX;
			}
			// the rectangle ends where the line does, to a pixel or the measure's padding
			int inked = Enumerable.Range(0, bmp.Width).Last(x => Enumerable.Range(0, bmp.Height).Any(y => BarReader.Dark(bmp, x, y)));
			// inked is the index of the last column holding a dark pixel, so inked + 1 is where
			// the ink ends; the edge may fall a pixel short of it or up to ten past it.
			Assert.InRange(right - inked - 1, -1, 10);
			// the same line written where the barcode stands
			using (Bitmap line = new Bitmap(300, 60))
			{
				using (Graphics g = Graphics.FromImage(line))
				{
					g.Clear(Color.White);
					g.PageUnit = GraphicsUnit.Inch;
					// The expected line is drawn 0.05 inch in from the corner of an otherwise
					// blank bitmap, and the printed one must match it pixel for pixel.
					g.TranslateTransform(0.05f, 0.05f);
					g.DrawString(mark + " Incorrect Data", new Font("Arial", 8), Brushes.Black, 0, 0);
				}
				Assert.Equal(Dark(line), Dark(bmp));
			}
		}

		static bool[] Dark(Bitmap bmp)
		{
			// Pixels are listed row by row: i mod width is x and i div width is y.
			return Enumerable.Range(0, bmp.Width * bmp.Height).Select(i => BarReader.Dark(bmp, i % bmp.Width, i / bmp.Width)).ToArray();
		}

		// Whether any pixel from x0, y0 to x1, y1, in inches, is dark.
		internal static bool Inked(Bitmap bmp, double x0, double y0, double x1, double y1)
		{
			float dpi = bmp.HorizontalResolution;
			// Both ranges start at the truncated low edge and count whole pixels; at 96 dpi, x
			// from 0.7 to 1.12 inch checks columns 67 to 106.
			return Enumerable.Range((int)(x0 * dpi), (int)((x1 - x0) * dpi)).Any(x => Enumerable.Range((int)(y0 * dpi), (int)((y1 - y0) * dpi)).Any(y => BarReader.Dark(bmp, x, y)));
		}

		[Fact]
		public void Ean13DigitsLieUnderTheBars()
		{
			TBarcode tb = new TBarcode { type = BarcodeType.EAN_13, data = "590123412345", text = true };
			tb.setPoint(0.45, 0.45);
			using (Bitmap bmp = new Bitmap(192, 192))
			{
				bmp.SetResolution(96, 96);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.White);
					g.PageUnit = GraphicsUnit.Inch;
					Barcode.createBarcode(tb).print(g);
				}
				// the left half's digits, below the short bars that end at 1.43 inch
				Assert.True(Inked(bmp, 0.7, 1.45, 1.12, 1.6));
				// Nothing is drawn above or to the left of the point set at 0.45 inch.
				Assert.False(Inked(bmp, 0, 0, 0.45, 0.45));
			}
		}

		[Theory]
		[InlineData(BarcodeType.UPC_A, "03600029145", "10100011010111101010111100011010001101000110101010110110011101001100110101110010011101101100101")]
		[InlineData(BarcodeType.EAN_13, "400638133393", "10100011010100111010111101111010001001011001101010100001010000101000010111010010000101100110101")]
		[InlineData(BarcodeType.EAN_8, "9638507", "1010001011010111101111010110111010101001110111001010001001011100101")]
		public void BarsCarryGuardsDataAndCheckDigit(BarcodeType type, string data, string bits)
		{
			// Each data string stops short of its check digit, at 11, 12 and 7 digits, so the
			// expected pattern includes the check digit the code computes.
			Assert.Equal(bits, Bits(type, data));
		}

		[Theory]
		[InlineData(BarcodeType.UPC_A, "0360002914512", "10110011001010010011")]
		[InlineData(BarcodeType.EAN_13, "40063813339390000", "10110001011010100111010001101010100111010001101")]
		[InlineData(BarcodeType.EAN_8, "963850705", "10110001101010111001")]
		public void AddOnFollowsNineModulesAfterTheBars(BarcodeType type, string data, string addOn)
		{
			// Two or five extra digits form the add-on; the end guard 101 is followed by nine
			// space modules before it.
			Assert.EndsWith("101000000000" + addOn, Bits(type, data, true));
		}

		[Theory]
		[InlineData(BarcodeType.UPC_A, "0360002914", "UPC-A")]
		[InlineData(BarcodeType.UPC_A, "036000291452", "UPC-A")]
		[InlineData(BarcodeType.EAN_13, "40063813339a", "EAN-13")]
		[InlineData(BarcodeType.EAN_13, "4006381333931", "EAN-13")]
		[InlineData(BarcodeType.EAN_8, "96385074", "EAN-8")]
		public void WrongDataIsRefused(BarcodeType type, string data, string mark)
		{
			AssertRefused(type, data, mark);
		}
	}
}
