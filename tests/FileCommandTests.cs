/*
 * Drives a MainForm through FormDriver to draw objects, then checks two things. First, a design
 * saved to a file and opened in a second form comes back with the same objects, order and
 * settings. Second, printing a sheet places each label's content at its margin and pitch.
 * printedSheet renders the form's whole sheet onto a white bitmap, and labelOf crops label k out
 * of it using the form's labelData. assertLabelsCarry compares the bars read from each crop with
 * the same barcode rendered alone with that label's expected data.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using DrawTools;
using iBarcoder;
using Xunit;

namespace LabelDesigner.Tests
{
	public class FileCommandTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each test starts with its own form and
		/// label layout.
		/// </summary>
		MainForm form = new MainForm();

		[Fact]
		public void SavedDesignOpensWhole()
		{
			DrawRectangle r = FormDriver.Draw(form, "Rectangle", 10, 10, 60, 40);
			r.Text = "Hello";
			r.Angle = 30;
			// A 4 by 3 bitmap with one red pixel, so the check below covers the image's pixels and
			// not just that an image exists.
			r.image = new Bitmap(4, 3);
			((Bitmap)r.image).SetPixel(1, 1, Color.Red);
			r.imScale = imageScale.toBounds;
			FormDriver.Draw(form, "Ellipse", 70, 10, 90, 30);
			// Start and end are the same point; the check below compares the loaded rectangle with
			// b.GetRect rather than with a fixed value.
			DrawBarcode b = (DrawBarcode)FormDriver.Draw(form, "Barcode", 5, 50, 5, 50);
			b.barcode.type = BarcodeType.code39;
			b.barcode.data = "X9";
			b.sequence.enabled = true;
			b.sequence.counter.increment = 2;
			b.resolution = 150;

			string file = Path.GetTempFileName();
			form.saveDesign(file);
			MainForm other = new MainForm();
			other.openDesign(file);
			// The file is gone before anything is checked, so every value asserted below has to
			// come from the loaded objects.
			File.Delete(file);

			GraphicsList list = other.DrawArea.GraphicsList;
			// The list runs opposite to drawing order: the barcode drawn last is at index 0 and
			// the rectangle drawn first is at index 2.
			Assert.Equal(new[] { typeof(DrawBarcode), typeof(DrawEllipse), typeof(DrawRectangle) }, Enumerable.Range(0, 3).Select(i => list[i].GetType()));
			DrawRectangle r2 = (DrawRectangle)list[2];
			Assert.Equal(new object[] { r.GetRect, "Hello", 30.0, imageScale.toBounds, Color.Red.ToArgb(), r.TextFont },
				new object[] { r2.GetRect, r2.Text, r2.Angle, r2.imScale, ((Bitmap)r2.image).GetPixel(1, 1).ToArgb(), r2.TextFont });
			// The ellipse drawn from 70,10 to 90,30 reads back as a 20 by 20 rectangle at 70,10;
			// the cast works only because DrawEllipse is a DrawRectangle.
			Assert.Equal(new Rectangle(70, 10, 20, 20), ((DrawRectangle)list[1]).GetRect);
			DrawBarcode b2 = (DrawBarcode)list[0];
			Assert.Equal(new object[] { BarcodeType.code39, "X9", true, 2, 150, b.GetRect },
				new object[] { b2.barcode.type, b2.barcode.data, b2.sequence.enabled, b2.sequence.counter.increment, b2.resolution, b2.GetRect });

			// the grid lists the loaded type's entries, and its edits reach the canvas
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(b2.Properties);
			Assert.NotNull(props["CharacterGap"]);
			// Switching Enabled off and on through the descriptors of the loaded object must leave
			// b2.endindex at the sheet's label count, across times down.
			props["Enabled"].SetValue(b2.Properties, false);
			props["Enabled"].SetValue(b2.Properties, true);
			Assert.Equal(other.DrawArea.label.across * other.DrawArea.label.down, b2.endindex);
		}

		[Fact]
		public void PrintPutsEachLabelAtItsPitchWithItsSequenceData()
		{
			labelData ld = new labelData();
			ld.Init();
			ld.width = 1.8f;
			ld.height = 1.2f;
			ld.across = 2;
			ld.down = 2;
			ld.margin.x = 0.5;
			ld.margin.y = 0.25;
			ld.pitch.x = 2;
			ld.pitch.y = 1.5;
			form.DrawArea.label = ld;
			DrawBarcode b = (DrawBarcode)FormDriver.Draw(form, "Barcode", 0, 0, 0, 0);
			b.barcode.barW = b.barcode.spaceW = 0.01;
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(b.Properties);
			props["Type"].SetValue(b.Properties, BarcodeType.code93);
			props["Data"].SetValue(b.Properties, "A1");
			props["Enabled"].SetValue(b.Properties, true);

			// With 2 across and 2 down, label 4 starts at 0.5 + 1 * 2 = 2.5 inches across and 0.25
			// + 1 * 1.5 = 1.75 inches down, and ends at 4.3 by 2.95, inside the 5 by 4 inch sheet;
			// label k must carry A followed by k.
			assertLabelsCarry(b, BarReader.Dpi, 5, 4, k => "A" + k);
			Assert.Equal("A1", b.barcode.data);
		}

		// The sheet printed on a white page w by h inches at dpi.
		Bitmap printedSheet(int dpi, int w, int h)
		{
			Bitmap sheet = new Bitmap(w * dpi, h * dpi);
			sheet.SetResolution(dpi, dpi);
			using (Graphics g = Graphics.FromImage(sheet))
			{
				g.Clear(Color.White);
				form.printSheet(g);
			}
			return sheet;
		}

		// Label k of the sheet, 1-based, row by row.
		Bitmap labelOf(Bitmap sheet, int k)
		{
			labelData ld = form.DrawArea.label;
			float dpi = sheet.HorizontalResolution;
			// Column is (k - 1) mod across and row is (k - 1) div across; with 2 across, k = 3
			// gives column 0, row 1.
			double x = ld.margin.x + ((k - 1) % ld.across) * ld.pitch.x, y = ld.margin.y + ((k - 1) / ld.across) * ld.pitch.y;
			Bitmap label = sheet.Clone(new Rectangle((int)(x * dpi), (int)(y * dpi), (int)(ld.width * dpi), (int)(ld.height * dpi)), sheet.PixelFormat);
			label.SetResolution(dpi, dpi);
			return label;
		}

		// Each label of the printed sheet carries the bars of b with data(k).
		void assertLabelsCarry(DrawBarcode b, int dpi, int w, int h, System.Func<int, string> data)
		{
			using (Bitmap sheet = printedSheet(dpi, w, h))
				for (int k = 1; k <= form.DrawArea.label.across * form.DrawArea.label.down; k++)
				{
					TBarcode expected = new TBarcode(b.barcode);
					expected.data = data(k);
					using (Bitmap label = labelOf(sheet, k))
					using (Bitmap alone = BarReader.Render(expected))
						Assert.Equal(BarReader.Modules(alone, 0.3), BarReader.Modules(label, 0.3));
				}
		}

		[Fact]
		public void PrintKeepsTheCounterTypedInTheGrid()
		{
			DrawBarcode b = (DrawBarcode)FormDriver.Draw(form, "Barcode", 0, 0, 0, 0);
			// 300 dpi and 0.02 inch modules give BarReader's 6 pixels a module
			b.barcode.barW = b.barcode.spaceW = 0.02;
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(b.Properties);
			props["Type"].SetValue(b.Properties, BarcodeType.code128);
			props["Data"].SetValue(b.Properties, "X");
			props["Enabled"].SetValue(b.Properties, true);
			props = TypeDescriptor.GetProperties(b.Properties);
			props["CounterPreamble"].SetValue(b.Properties, "AB");
			props["CounterStartNumber"].SetValue(b.Properties, "0098");
			props["CounterPostamble"].SetValue(b.Properties, "Z");
			// The counter starts at 0098 and steps by one per label, so label 1 reads AB0098Z and
			// label 3 reads AB0100Z, still four digits wide.
			assertLabelsCarry(b, 300, 9, 12, k => "AB" + (97 + k).ToString("0000") + "Z");
		}

		[Fact]
		public void PrintedTextStaysInItsRectangle()
		{
			DrawRectangle r = FormDriver.Draw(form, "Rectangle", 48, 24, 163, 72);
			r.Text = "Hello 42";
			r.PenWidth = 0;
			RectangleF inches = r.GetPrintingRectangle(null);
			using (Bitmap sheet = printedSheet(96, 9, 12))
			using (Bitmap label = labelOf(sheet, 1))
			{
				// the first label's ink is there, and all of it lies in the rectangle
				Assert.True(UpcEanTests.Inked(label, inches.X, inches.Y, inches.Right, inches.Bottom));
				using (Graphics g = Graphics.FromImage(label))
					g.FillRectangle(Brushes.White, inches.X * 96, inches.Y * 96, inches.Width * 96, inches.Height * 96);
				Assert.False(UpcEanTests.Inked(label, 0, 0, form.DrawArea.label.width, form.DrawArea.label.height));
			}
		}
	}
}
