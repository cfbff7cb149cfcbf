/*
 * Checks UPC-E, ISBN, ISSN and postal symbologies by rendering each barcode through BarReader and
 * reading pixels back. Bar patterns and refusals reuse the UpcEanTests helpers, while Marks
 * samples points along one row for the postal and FIM codes.
 */
using System.Drawing;
using System.Linq;
using iBarcoder;
using Xunit;

namespace LabelDesigner.Tests
{
	public class PostalIsbnTests
	{
		// '1' where the pixel n inches right of x0 (in steps of pitch) and y inches down is dark.
		static string Marks(TBarcode tb, double x0, double pitch, int n, double y)
		{
			// Point i sits at (x0 + i * pitch) inches, truncated to a pixel; with pitch 1/22 inch,
			// point 2 of the POSTNET test lies at 0.06 + 2/22, about 0.151 inch.
			using (Bitmap bmp = BarReader.Render(tb))
				return string.Concat(Enumerable.Range(0, n).Select(i => BarReader.Dark(bmp, (int)((x0 + i * pitch) * BarReader.Dpi), (int)(y * BarReader.Dpi)) ? '1' : '0'));
		}

		[Theory]
		[InlineData(BarcodeType.UPC_E, "0123456", "101011001100100110111101001110101110010101111010101")]
		[InlineData(BarcodeType.UPC_E, "123456", "101011001100100110111101001110101110010101111010101")]
		[InlineData(BarcodeType.UPC_E, "1123456", "101001100100100110100001001110101100010000101010101")]
		[InlineData(BarcodeType.ISBN, "0306406152", "10101110110001001010011101111010100111010111101010101110011100101010000110011010011101000100101")]
		[InlineData(BarcodeType.ISBN, "030640615", "10101110110001001010011101111010100111010111101010101110011100101010000110011010011101000100101")]
		[InlineData(BarcodeType.ISSN, "0317-8471", "10101110110010001010011101111010110011011101101010100100010111001000100111001011100101100110101")]
		public void BarsReadBack(BarcodeType type, string data, string bits)
		{
			// Rows that share an expected pattern show that UPC-E accepts the data with or without
			// its leading 0, and that a nine-digit ISBN gets the same check digit as the full
			// ten-digit one.
			Assert.Equal(bits, UpcEanTests.Bits(type, data, true));
		}

		[Theory]
		[InlineData(BarcodeType.UPC_E, "2123456", "UPC-E")]
		[InlineData(BarcodeType.UPC_E, "12345", "UPC-E")]
		[InlineData(BarcodeType.ISBN, "0306406153", "ISBN")]
		[InlineData(BarcodeType.ISBN, "03064061", "ISBN")]
		[InlineData(BarcodeType.ISSN, "03178472", "ISSN")]
		[InlineData(BarcodeType.postnet, "1234", "POSTNET")]
		[InlineData(BarcodeType.postnet, "12a45", "POSTNET")]
		public void WrongDataIsRefused(BarcodeType type, string data, string mark)
		{
			UpcEanTests.AssertRefused(type, data, mark);
		}

		[Fact]
		public void PostnetFramesDigitsAndCheckDigit()
		{
			// The dash is skipped: digits 1 to 5 sum to 15, and check 5 brings the total to 20, a
			// multiple of ten; with the two frame bars that makes 2 + 6 * 5 = 32 bars.
			TBarcode tb = new TBarcode { type = BarcodeType.postnet, data = "123-45" };
			// Tall bars reach the upper row, every bar the lower; check digit 5 = 01010.
			Assert.Equal("1" + "00011" + "00101" + "00110" + "01001" + "01010" + "01010" + "1", Marks(tb, 0.06, 1 / 22.0, 32, 0.08));
			Assert.Equal(new string('1', 32), Marks(tb, 0.06, 1 / 22.0, 32, 0.16));
		}

		[Theory]
		[InlineData(BarcodeType.fima, "110010011")]
		[InlineData(BarcodeType.fimb, "101101101")]
		[InlineData(BarcodeType.fimc, "110101011")]
		public void FimDrawsItsOwnPattern(BarcodeType type, string pattern)
		{
			Assert.Equal(pattern, Marks(new TBarcode { type = type }, 0.065, 1 / 16.0, 9, 0.3));
		}

		[Fact]
		public void JapanesePostnetDrawsCheckZero()
		{
			// Digit 0 pads to a sum of 266 = 14 * 19, so the check is 0: a full bar and two short.
			TBarcode tb = new TBarcode { type = BarcodeType.JapanesePostnet, data = "0" };
			double mm = 1 / 25.4;
			// All 67 sample points, 1.15 mm apart, are dark on a row that every bar reaches.
			Assert.Equal(new string('1', 67), Marks(tb, 0.05 + 0.3 * mm, 1.15 * mm, 67, 0.05 + 1.75 * mm));
			Assert.Equal("100", Marks(tb, 0.05 + 0.3 * mm, 1.15 * mm, 67, 0.05 + 0.5 * mm).Substring(62, 3));
		}
	}
}
