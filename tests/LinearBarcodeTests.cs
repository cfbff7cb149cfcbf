using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using iBarcoder;
using Xunit;

namespace LabelDesigner.Tests
{
	public class LinearBarcodeTests
	{
		static TBarcode Make(BarcodeType type, string data, bool check)
		{
			return new TBarcode { type = type, data = data, CheckSymb = check, text = false, bearers = false };
		}

		// Module runs along the row yInch below the top edge: bars positive, spaces negative.
		static List<int> Read(TBarcode tb, double yInch = 0.3)
		{
			using (Bitmap bmp = BarReader.Render(tb))
				return BarReader.Modules(bmp, yInch);
		}

		// Module counts of bar, space, bar, ... written as digits.
		static List<int> Runs(string modules)
		{
			return modules.Select((c, i) => i % 2 == 0 ? c - '0' : '0' - c).ToList();
		}

		[Theory]
		// *CODE39W*, a narrow gap between characters
		[InlineData(BarcodeType.code39, "code39", true, "13113131113131131111311131131111113311313111331111313311111111331131113331111111131131311")]
		// A40156+B
		[InlineData(BarcodeType.codabar, "A40156B", true, "113313111131131111111331111133113111131113111131113131311313113")]
		// A40156B, ends added
		[InlineData(BarcodeType.codabar, "40156", false, "1133131111311311111113311111331131111311131111311313113")]
		// 12345670
		[InlineData(BarcodeType.interleaved, "1234567", true, "11113113111133313113111331133311111111133331311")]
		// 012345, padded to pairs
		[InlineData(BarcodeType.interleaved, "12345", false, "1111131131311313331111311311331131311")]
		// 15400141288763
		[InlineData(BarcodeType.ITF_14, "1540014128876", true, "11113311131131111133133113113131131311311133133111133131111133131333311111311")]
		[InlineData(BarcodeType.ITF_14, "15400141288763", false, "11113311131131111133133113113131131311311133133111133131111133131333311111311")]
		// 12344
		[InlineData(BarcodeType.MSI, "1234", true, "211212122112122112121221211221121212211212121")]
		// start B, C o d e space 1 2 8, check 64, stop
		[InlineData(BarcodeType.code128, "Code 128", true, "2112141313211341111412211122142122221232212232113112221114222331112")]
		// start B, 33, 34, stop: no check
		[InlineData(BarcodeType.code128, "AB", false, "2112141113231311232331112")]
		// start, 12345678901, C 4 (weights 1 to 10), K - (weights 1 to 9), stop
		[InlineData(BarcodeType.code11, "12345678901", true, "11221121112112112122111111212121211112211111122121121121111111112121112111212111211111221")]
		public void BarsFollowTheStandardPattern(BarcodeType type, string data, bool check, string modules)
		{
			Assert.Equal(Runs(modules), Read(Make(type, data, check)));
		}

		[Theory]
		[InlineData(BarcodeType.code39, "AB*C", "Code39")]
		[InlineData(BarcodeType.code39, "a_b", "Code39")]
		[InlineData(BarcodeType.codabar, "1A2", "Codabar")]
		[InlineData(BarcodeType.codabar, "12x", "Codabar")]
		[InlineData(BarcodeType.interleaved, "12a4", "Interleaved 2 of 5")]
		[InlineData(BarcodeType.ITF_14, "154001412887", "ITF-14")]
		[InlineData(BarcodeType.ITF_14, "15400141288763", "ITF-14")]
		[InlineData(BarcodeType.MSI, "12-3", "MSI")]
		[InlineData(BarcodeType.code128, "a\tb", "Code128")]
		public void WrongDataIsRefused(BarcodeType type, string data, string mark)
		{
			UpcEanTests.AssertRefused(type, data, mark);
		}

		[Fact]
		public void CharacterGapWidensCode39()
		{
			TBarcode tb = Make(BarcodeType.code39, "AB", false);
			List<int> narrow = Read(tb);
			tb.chargap = 3;
			List<int> wide = Read(tb);

			// *AB*: nine elements a character, the gap tenth
			Assert.Equal(new[] { -1, -1, -1 }, new[] { narrow[9], narrow[19], narrow[29] });
			Assert.Equal(narrow.Select((k, i) => i % 10 == 9 ? -3 : k), wide);
		}

		[Fact]
		public void Code93CharactersKeepTheirWidthWithWiderBars()
		{
			// bars 0.02 and spaces 0.01 inch: each character spans 9 modules of 0.015 inch
			TBarcode tb = new TBarcode { type = BarcodeType.code93, data = "AB", CheckSymb = false, text = false, barW = 0.02, spaceW = 0.01 };
			tb.setPoint(0, 0);
			using (Bitmap bmp = new Bitmap(400, 300))
			{
				bmp.SetResolution(BarReader.Dpi, BarReader.Dpi);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.White);
					g.PageUnit = GraphicsUnit.Inch;
					Barcode.createBarcode(tb).print(g);
				}
				int[] inked = Enumerable.Range(0, bmp.Width).Where(x => BarReader.Dark(bmp, x, 150)).ToArray();
				// start, A, B, stop, then the termination bar
				Assert.Equal((4 * 9 * 0.015 + 0.02) * BarReader.Dpi, inked.Last() - inked.First() + 1, 0);
			}
		}

		[Fact]
		public void Code11TextFitsUnderItsBars()
		{
			// 12 and its check 4, with the end symbol switch left off from a UPC type
			TBarcode tb = Make(BarcodeType.code11, "12", true);
			tb.text = true;
			tb.eSymbol = false;
			using (Bitmap bmp = BarReader.Render(tb))
			{
				// the text row starts where the first bar ends
				int x0 = 0, y = (int)(0.3 * BarReader.Dpi);
				while (!BarReader.Dark(bmp, x0, y)) x0++;
				while (BarReader.Dark(bmp, x0, y)) y++;
				bool[] inked = Enumerable.Range(0, bmp.Width).Select(x => Enumerable.Range(y, bmp.Height - y).Any(r => BarReader.Dark(bmp, x, r))).ToArray();
				int glyphs = inked.Where((d, x) => d && (x == 0 || !inked[x - 1])).Count();
				Assert.Equal(3, glyphs);
			}
		}

		[Fact]
		public void BearersAreDrawn()
		{
			// Interleaved: a bar of twice barW along the top, over the ends of the 45-module bars
			TBarcode i25 = Make(BarcodeType.interleaved, "1234", false);
			Assert.Equal(new[] { 1, -1, 1, -1 }, Read(i25, 0.06).Take(4));
			i25.bearers = true;
			Assert.Equal(new[] { 45 }, Read(i25, 0.06));
			Assert.Equal(new[] { 45 }, Read(i25, 1.04));
			Assert.Equal(new[] { 1, -1, 1, -1 }, Read(i25).Take(4));

			// ITF-14: a frame round the symbol, 10 modules of quiet zone inside it
			TBarcode itf = Make(BarcodeType.ITF_14, "1540014128876", true);
			itf.bearers = true;
			List<int> row = Read(itf);
			Assert.Equal(new[] { 2, -10, 1, -1, 1, -1 }, row.Take(6));
			Assert.Equal(new[] { 3, -1, 1, -10, 2 }, row.Skip(row.Count - 5));
			Assert.Equal(new[] { 2 + 10 + 135 + 10 + 2 }, Read(itf, 0.06));
		}
	}
}
