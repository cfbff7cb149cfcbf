/*
 * Builds the main window in code: a scrolling panel holding the DrawArea, a property grid handed
 * to the canvas, and menus whose items call the private methods below. The Tools items each make
 * one tool active, and Undo and Redo call the shared undoManager, then afterUndo to refresh.
 * Designs are whole GraphicsLists written and read with BinaryFormatter. Printing lays the current
 * label format's grid of labels on one sheet.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using iBarcoder;
using UndoSupport;

namespace DrawTools
{
	/// <summary>
	/// The main window: the canvas of one label in a scrolling panel, the property grid, and the
	/// File, Edit and Tools menus.
	/// </summary>
	public class MainForm : Form
	{
		public UndoManager undoManager = new UndoManager();
		internal ToolStripMenuItem undoMenuItem, redoMenuItem;
		private DrawArea drawArea;
		private PropertyGrid propertyGrid;
		private Panel panel;

		public MainForm()
		{
			Text = "Label Designer";
			ClientSize = new Size(900, 600);

			panel = new Panel();
			panel.Dock = DockStyle.Fill;
			panel.AutoScroll = true;
			panel.BackColor = SystemColors.AppWorkspace;

			drawArea = new DrawArea();
			drawArea.Location = new Point(10, 10);
			drawArea.Owner = this;
			panel.Controls.Add(drawArea);

			propertyGrid = new PropertyGrid();
			propertyGrid.Dock = DockStyle.Right;
			propertyGrid.Width = 300;
			drawArea.PropertyGrid = propertyGrid;

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			file.DropDownItems.Add("&Open...", null, delegate { openFile(); });
			file.DropDownItems.Add("&Save...", null, delegate { saveFile(); });
			file.DropDownItems.Add("&Label Format...", null, delegate { chooseFormat(); });
			file.DropDownItems.Add("&Print...", null, delegate { print(); });
			file.DropDownItems.Add("&Export Barcode...", null, delegate { exportBarcode(); });
			file.DropDownItems.Add("E&xit", null, delegate { Close(); });

			ToolStripMenuItem edit = new ToolStripMenuItem("&Edit");
			undoMenuItem = new ToolStripMenuItem("&Undo", null, delegate { undoManager.Undo(); afterUndo(); });
			redoMenuItem = new ToolStripMenuItem("&Redo", null, delegate { undoManager.Redo(); afterUndo(); });
			undoMenuItem.Enabled = redoMenuItem.Enabled = false;
			edit.DropDownItems.AddRange(new ToolStripItem[] { undoMenuItem, redoMenuItem });
			edit.DropDownItems.Add("&Import Image...", null, delegate { importImage(); });

			ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
			addTool(tools, "&Pointer", new ToolPointer(drawArea)).Checked = true;
			addTool(tools, "&Rectangle", new ToolRectangle(drawArea));
			addTool(tools, "&Ellipse", new ToolEllipse(drawArea));
			addTool(tools, "&Barcode", new ToolBarcode(drawArea));
			addTool(tools, "R&otate", new ToolRotate(drawArea));

			menu.Items.AddRange(new ToolStripItem[] { file, edit, tools });

			// Docking runs from the last-added control back, so the menu takes the top, the grid
			// the right side, and the Fill panel what is left.
			Controls.Add(panel);
			Controls.Add(propertyGrid);
			Controls.Add(menu);
			MainMenuStrip = menu;

			// Setting label gives the canvas the label's size in pixels, as the first test checks.
			drawArea.label = (labelData)new labelArray()[0];
		}

		public DrawArea DrawArea { get { return drawArea; } }

		private ToolStripMenuItem addTool(ToolStripMenuItem menu, string text, Tool tool)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text);
			item.Click += delegate
			{
				// Checks the clicked item and unchecks the rest; the cast assumes every item in
				// the menu is a ToolStripMenuItem.
				foreach (ToolStripMenuItem i in menu.DropDownItems)
					i.Checked = (i == item);
				drawArea.ActiveTool = tool;
			};
			menu.DropDownItems.Add(item);
			return item;
		}

		private DrawObject selected()
		{
			// The first selected object in list order, which is the topmost one; null when nothing
			// is selected.
			return drawArea.GraphicsList.SelectionCount > 0 ? drawArea.GraphicsList.GetSelectedObject(0) : null;
		}

		private void openFile()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Label designs (*.lbl)|*.lbl|All files|*.*";
			if (dlg.ShowDialog(this) == DialogResult.OK)
				openDesign(dlg.FileName);
		}

		private void saveFile()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Label designs (*.lbl)|*.lbl|All files|*.*";
			if (dlg.ShowDialog(this) == DialogResult.OK)
				saveDesign(dlg.FileName);
		}

		internal void saveDesign(string fileName)
		{
			// File.Create replaces an existing file.
			using (FileStream fs = File.Create(fileName))
				new BinaryFormatter().Serialize(fs, drawArea.GraphicsList);
		}

		internal void openDesign(string fileName)
		{
			GraphicsList list;
			using (FileStream fs = File.OpenRead(fileName))
				list = (GraphicsList)new BinaryFormatter().Deserialize(fs);
			// The loaded objects work on this canvas, as the grid's edits of a barcode need.
			for (int i = 0; i < list.Count; i++)
				list[i].drawarea = drawArea;
			drawArea.GraphicsList = list;
			afterUndo();
		}

		private void chooseFormat()
		{
			LabelFormatDialog dlg = new LabelFormatDialog(drawArea.label);
			if (dlg.ShowDialog(this) == DialogResult.OK)
				drawArea.label = dlg.label;
		}

		private void print()
		{
			PrintDocument doc = new PrintDocument();
			doc.PrintPage += delegate(object sender, PrintPageEventArgs e)
			{
				// The sheet is laid out from the paper's edge, not from the printable area's.
				e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX / 100f, -e.PageSettings.HardMarginY / 100f);
				printSheet(e.Graphics);
			};
			PrintDialog dlg = new PrintDialog();
			dlg.Document = doc;
			if (dlg.ShowDialog(this) == DialogResult.OK)
				doc.Print();
		}

		/// <summary>
		/// One sheet in inches: label k (1-based, row by row) at left margin + column times the
		/// horizontal pitch and top margin + row times the vertical pitch, each object printed
		/// for k, so barcodes take their sequence data for that label.
		/// </summary>
		internal void printSheet(Graphics g)
		{
			labelData ld = drawArea.label;
			g.PageUnit = GraphicsUnit.Inch;
			g.PageScale = 1;
			for (int row = 0; row < ld.down; row++)
				for (int col = 0; col < ld.across; col++)
				{
					GraphicsState gs = g.Save();
					// With margin.x 0.5 and pitch.x 2, column 2 starts at 0.5 + 2 × 2 = 4.5
					// inches.
					g.TranslateTransform((float)(ld.margin.x + col * ld.pitch.x), (float)(ld.margin.y + row * ld.pitch.y));
					for (int i = drawArea.GraphicsList.Count - 1; i >= 0; i--)
						((DrawRectangle)drawArea.GraphicsList[i]).Print(g, row * ld.across + col + 1);
					// Restoring drops this label's translation, so the next label starts from the
					// sheet origin.
					g.Restore(gs);
				}
		}

		private void exportBarcode()
		{
			DrawBarcode b = selected() as DrawBarcode;
			if (b == null)
				return;
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "PNG|*.png|BMP|*.bmp|JPEG|*.jpg|GIF|*.gif|TIFF|*.tif";
			if (dlg.ShowDialog(this) == DialogResult.OK)
				b.exportSequenceBarcodes(dlg.FileName, new string[] { "png", "bmp", "jpeg", "gif", "tiff" }[dlg.FilterIndex - 1]);
		}

		private void importImage()
		{
			DrawRectangle r = selected() as DrawRectangle;
			if (r == null)
				return;
			r.importImage();
			drawArea.InvalidateArea();
		}

		private void afterUndo()
		{
			drawArea.PropSelectOblects();
			drawArea.InvalidateArea();
		}
	}
}
