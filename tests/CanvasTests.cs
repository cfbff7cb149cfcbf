/*
 * Drives a real MainForm through FormDriver helpers and checks the canvas's objects, the property
 * grid's selection and the undo manager. xUnit builds a new instance per test, so every test gets
 * its own form and canvas. Expected rectangles are worked out from the drag points. Grid edits go
 * through TypeDescriptor, as the PropertyGrid's own edits do.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrawTools;
using iBarcoder;
using Xunit;

namespace LabelDesigner.Tests
{
	/// <summary>
	/// The canvas jobs through MainForm: its menus pick the tools and its undo manager takes the
	/// commands.
	/// </summary>
	public class CanvasTests
	{
		MainForm form = new MainForm();
		DrawArea area;

		public CanvasTests()
		{
			area = form.DrawArea;
		}

		void pick(string tool)
		{
			FormDriver.Pick(form, tool);
		}

		void drag(int x0, int y0, int x1, int y1)
		{
			FormDriver.Drag(form, x0, y0, x1, y1);
		}

		DrawRectangle draw(string tool, int x0, int y0, int x1, int y1)
		{
			return FormDriver.Draw(form, tool, x0, y0, x1, y1);
		}

		object[] gridShows()
		{
			// The grid's SelectedObjects, which are the Properties bags of the selected objects.
			return ((PropertyGrid)form.Controls.OfType<PropertyGrid>().Single()).SelectedObjects;
		}

		[Fact]
		public void StartShowsLabelCanvasGridAndMenus()
		{
			labelData ld = (labelData)new labelArray()[0];
			// Label inches times mscreenRes, truncated by the int casts.
			Assert.Equal(new Size((int)(ld.width * DrawArea.mscreenRes.X), (int)(ld.height * DrawArea.mscreenRes.Y)), area.Size);
			Assert.Equal(new[] { "File", "Edit", "Tools" }, form.MainMenuStrip.Items.Cast<ToolStripItem>().Take(3).Select(i => i.Text.Replace("&", "")));
			Assert.Single(form.Controls.OfType<PropertyGrid>());
		}

		[Theory]
		[InlineData("Rectangle", typeof(DrawRectangle))]
		[InlineData("Ellipse", typeof(DrawEllipse))]
		public void ShapeToolsDragOutASelectedShape(string tool, System.Type type)
		{
			// Dragged backwards from (60, 50) to (10, 20); the shape comes out at (10, 20) with
			// width 50 and height 30.
			DrawRectangle r = draw(tool, 60, 50, 10, 20);
			Assert.IsType(type, r);
			Assert.Equal(new Rectangle(10, 20, 50, 30), r.GetRect);
			Assert.Equal(new object[] { r.Properties }, gridShows());
		}

		[Fact]
		public void BarcodeToolPlacesABarcodeSizedByItsBars()
		{
			// The drag to (300, 300) does not set the size: the size comes from the bars and the
			// text font, and the corner from the press.
			DrawBarcode b = (DrawBarcode)draw("Barcode", 20, 20, 300, 300);
			// the text's font counts as well
			b.TextFont = new Font("Arial", 16);
			using (Bitmap bmp = new Bitmap(area.Width, area.Height))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				area.GraphicsList.Draw(g);
				Barcode drawn = Barcode.createBarcode(b.barcode);
				drawn.setFont(b.TextFont);
				MacRect rPos = drawn.getBarcodeRect(g);
				// getBarcodeRect gives inches; times the bitmap's DPI, that gives pixels.
				Assert.Equal(new Rectangle(20, 20, (int)(rPos.width * g.DpiX), (int)(rPos.height * g.DpiY)), b.GetRect);
			}
		}

		[Fact]
		public void GridEditsGoThroughTheBag()
		{
			DrawBarcode b = (DrawBarcode)draw("Barcode", 20, 20, 20, 20);
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(b.Properties);
			// CharacterGap shows only for some types: it is absent for the first type and present
			// once the type is code39, after GetProperties is read again.
			Assert.Null(props["CharacterGap"]);
			props["Type"].SetValue(b.Properties, BarcodeType.code39);
			Assert.Equal(BarcodeType.code39, b.barcode.type);
			Assert.NotNull(TypeDescriptor.GetProperties(b.Properties)["CharacterGap"]);
			// the adjustment entered as shown leaves the bars as they are
			props = TypeDescriptor.GetProperties(b.Properties);
			double barW = b.barcode.barW;
			// Writing back the value just read must leave barW within 6 decimal places.
			props["BarWidthAdjust"].SetValue(b.Properties, props["BarWidthAdjust"].GetValue(b.Properties));
			Assert.Equal(barW, b.barcode.barW, 6);
			// a barcode that no canvas holds turns serialization on too
			DrawBarcode lone = new DrawBarcode();
			TypeDescriptor.GetProperties(lone.Properties)["Enabled"].SetValue(lone.Properties, true);
			Assert.True(lone.sequence.enabled);
			// an export index of 0 is refused as the property refuses it
			TypeDescriptor.GetProperties(lone.Properties)["ExportStartIndex"].SetValue(lone.Properties, 0);
			Assert.Equal(1, lone.startindex);
			// so is the cap of a text file not chosen yet
			DrawBarcode fromFile = new DrawBarcode();
			props = TypeDescriptor.GetProperties(fromFile.Properties);
			props["Mode"].SetValue(fromFile.Properties, counterMode.textfileData);
			props["Enabled"].SetValue(fromFile.Properties, true);
			Assert.Equal(1, fromFile.startindex);

			DrawRectangle r = draw("Rectangle", 10, 10, 20, 20);
			props = TypeDescriptor.GetProperties(r.Properties);
			// Picking a background colour turns fill on, through DrawObject.bag1_SetValue.
			props["BackColor"].SetValue(r.Properties, Color.Red);
			Assert.True(r.fill);
			// the grid shows inches and turns them back into canvas pixels
			props["Rectangle"].SetValue(r.Properties, props["Rectangle"].Converter.ConvertFromInvariantString("1; 0.5; 2; 1"));
			// At 96 this is (96, 48, 192, 96).
			Assert.Equal(new Rectangle((int)DrawArea.mscreenRes.X, (int)(DrawArea.mscreenRes.Y / 2), (int)(2 * DrawArea.mscreenRes.X), (int)DrawArea.mscreenRes.Y), r.GetRect);
			Assert.Equal(new RectangleF(1, 0.5f, 2, 1), (RectangleF)props["Rectangle"].GetValue(r.Properties));
		}

		[Fact]
		public void ClonesKeepTheirLookAndShareNothing()
		{
			DrawRectangle e = draw("Ellipse", 10, 10, 40, 40);
			e.fill = true;
			e.Angle = 30;
			DrawRectangle ec = (DrawRectangle)e.Clone();
			Assert.Equal(new object[] { true, 30.0 }, new object[] { ec.fill, ec.Angle });

			DrawBarcode b = (DrawBarcode)draw("Barcode", 20, 20, 20, 20);
			b.image = new Bitmap(2, 2);
			DrawBarcode bc = (DrawBarcode)b.Clone();
			// The clone shares the image object but not the barcode or counter: editing the
			// clone's data and increment leaves the original's "12345678901" and 1.
			Assert.Same(b.image, bc.image);
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(bc.Properties);
			props["Data"].SetValue(bc.Properties, "99");
			props["CounterIncrement"].SetValue(bc.Properties, 5);
			Assert.Equal(new object[] { "12345678901", 1 }, new object[] { b.barcode.data, b.sequence.counter.increment });
		}

		[Fact]
		public void RubberBandSelectsAndMoveUndoesAndRedoes()
		{
			DrawRectangle a = draw("Rectangle", 10, 10, 40, 40);
			DrawRectangle b = draw("Ellipse", 100, 100, 140, 140);
			DrawRectangle c = draw("Rectangle", 200, 10, 240, 40);
			// The band from (0, 0) to (150, 150) takes a and b but not c, which starts at x 200.
			drag(0, 0, 150, 150);
			Assert.True(a.Selected && b.Selected && !c.Selected);
			Assert.Equal(2, gridShows().Length);

			// Pressing inside a moves both selected shapes by (10, 5).
			drag(20, 20, 30, 25);
			Assert.Equal(new Rectangle(20, 15, 30, 30), a.GetRect);
			Assert.Equal(new Rectangle(110, 105, 40, 40), b.GetRect);
			// One undo takes back the move of both shapes.
			form.undoManager.Undo();
			Assert.Equal(new Rectangle(10, 10, 30, 30), a.GetRect);
			Assert.Equal(new Rectangle(100, 100, 40, 40), b.GetRect);
			form.undoManager.Redo();
			Assert.Equal(new Rectangle(20, 15, 30, 30), a.GetRect);
			Assert.Equal(new Rectangle(110, 105, 40, 40), b.GetRect);

			// a click on an unselected object replaces the selection
			drag(220, 20, 220, 20);
			Assert.True(c.Selected && !a.Selected && !b.Selected);
		}

		[Fact]
		public void RotatedHandleResizesWithUndoAndRedo()
		{
			DrawRectangle r = draw("Rectangle", 100, 100, 200, 150);
			r.Angle = 90;
			// handle 5, the bottom-right corner, turned a quarter anticlockwise about (150, 125)
			Assert.Equal(5, r.HitTest(new Point(175, 75)));
			// The screen move (10, -10), turned back into the shape's frame, is (10, 10), so width
			// 100 and height 50 become 110 and 60.
			drag(175, 75, 185, 65);
			Rectangle resized = r.GetRect;
			Assert.Equal(new Size(110, 60), resized.Size);
			form.undoManager.Undo();
			Assert.Equal(new Rectangle(100, 100, 100, 50), r.GetRect);
			form.undoManager.Redo();
			Assert.Equal(resized, r.GetRect);
		}

		[Fact]
		public void DeleteRemovesSelectionAndUndoPutsItBack()
		{
			DrawRectangle a = draw("Rectangle", 10, 10, 40, 40);
			DrawRectangle b = draw("Rectangle", 100, 100, 140, 140);
			DrawRectangle c = draw("Rectangle", 200, 10, 240, 40);
			// A click inside b selects only b.
			drag(110, 110, 110, 110);
			area.ActiveTool.OnKeyDown(new KeyEventArgs(Keys.Delete));
			// c, added last, stays at index 0, with a after it.
			Assert.Equal(new DrawObject[] { c, a }, new[] { area.GraphicsList[0], area.GraphicsList[1] });
			Assert.Empty(gridShows());
			form.undoManager.Undo();
			// Undo puts b back at its old index 1.
			Assert.Equal(new DrawObject[] { c, b, a }, new[] { area.GraphicsList[0], area.GraphicsList[1], area.GraphicsList[2] });
			form.undoManager.Redo();
			Assert.Equal(2, area.GraphicsList.Count);
			Assert.DoesNotContain(b, new[] { area.GraphicsList[0], area.GraphicsList[1] });
		}

		[Fact]
		public void RotateFollowsTheSweepAndNeedsASelection()
		{
			DrawRectangle r = draw("Rectangle", 100, 100, 200, 200);
			pick("Rotate");
			// from right of the centre to above it: a quarter turn anticlockwise on screen
			drag(250, 150, 150, 50);
			Assert.Equal(90, r.Angle, 6);

			area.UnselectAll();
			// With nothing selected, the same sweep leaves the angle at 90.
			drag(250, 150, 150, 250);
			Assert.Equal(90, r.Angle, 6);
		}

		[Fact]
		public void ExportWritesOneFilePerSequenceIndex()
		{
			DrawBarcode b = (DrawBarcode)draw("Barcode", 20, 20, 20, 20);
			b.barcode.type = BarcodeType.code93;
			b.barcode.data = "A7";
			b.sequence.counter.data = "A7";
			b.sequence.enabled = true;
			// Indices 1 to 3 give three files, each named with its index before the extension.
			b.endindex = 3;
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
			System.IO.Directory.CreateDirectory(dir);
			b.exportSequenceBarcodes(System.IO.Path.Combine(dir, "code.png"), "png");

			string[] files = Enumerable.Range(1, 3).Select(i => System.IO.Path.Combine(dir, "code" + i + ".png")).ToArray();
			Assert.Equal(files.OrderBy(f => f), System.IO.Directory.GetFiles(dir).OrderBy(f => f));
			string[] bars = files.Select(f => { using (Bitmap bmp = new Bitmap(f)) return rowOf(bmp); }).ToArray();
			// The three files must hold three different bar patterns.
			Assert.Equal(3, bars.Distinct().Count());
			// Export leaves the barcode's own data as it was.
			Assert.Equal("A7", b.barcode.data);
			System.IO.Directory.Delete(dir, true);
		}

		static string rowOf(Bitmap bmp)
		{
			// One character per pixel column a third of the way down: '1' where BarReader.Dark
			// reports dark.
			return new string(Enumerable.Range(0, bmp.Width).Select(x => BarReader.Dark(bmp, x, bmp.Height / 3) ? '1' : '0').ToArray());
		}
	}
}
