using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawTools;
using iBarcoder;
using Xunit;

// These tests move the process's working folder, which every labelArray (and so every MainForm) reads
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LabelDesigner.Tests
{
	/// <summary>
	/// Label formats: the built-in resources, Custom.txt in the working folder, and the dialog
	/// over them. Each test runs in a temp working folder of its own.
	/// </summary>
	public class LabelFormatTests
	{
		static void inWorkFolder(Action test)
		{
			string old = Directory.GetCurrentDirectory();
			string tmp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			// labelArray joins folder and name with a backslash; a subfolder keeps Custom.txt inside tmp on any OS
			string work = Directory.CreateDirectory(Path.Combine(tmp, "w")).FullName;
			try
			{
				Directory.SetCurrentDirectory(work);
				test();
			}
			finally
			{
				Directory.SetCurrentDirectory(old);
				Directory.Delete(tmp, true);
			}
		}

		static string groups(labelArray la, labelArray.eviewBy by)
		{
			ArrayList cats = la.makeCategories(by);
			cats.Sort();
			return string.Join("|", cats.Cast<tCategory>().Select(c => c.name + ":" + string.Join(" ", c.labels.Cast<labelData>().Select(l => l.code))));
		}

		static Control control(Form f, string text)
		{
			return f.Controls.Cast<Control>().FirstOrDefault(c => c.Text.StartsWith(text));
		}

		[Fact]
		public void customFormatsSurviveANewLabelArray()
		{
			inWorkFolder(() =>
			{
				labelArray la = new labelArray();
				int first = la.Count;
				labelData ld = la.getLabelDataByName("L7163");
				ld.category = "Custom Formats";
				ld.code = "C1";
				ld.margin.y = 0.75;	// top
				ld.margin.x = 0.25;	// left
				la.addFormat(ld);
				labelData c2 = ld;
				c2.code = "C2";
				la.addFormat(c2);

				la = new labelArray();
				Assert.Equal(first + 2, la.Count);
				Assert.Equal(ld, la[first]);

				ld.description = "edited";
				ld.margin.x = 0.5;
				la.editFormat(first, ld);
				la = new labelArray();
				Assert.Equal(ld, la[first]);

				la.deleteFormat(first);
				la = new labelArray();
				Assert.Equal(first + 1, la.Count);
				Assert.Equal(c2, la[first]);
			});
		}

		[Fact]
		public void makeCategoriesGroupsByCategoryAndByType()
		{
			inWorkFolder(() =>
			{
				labelArray la = new labelArray();
				Assert.Equal("Avery A4:L7160 L7163 L7165 L7159 L7651|Avery US:5160 5161 5163 5164 5167",
					groups(la, labelArray.eviewBy.Category));
				Assert.Equal("Address:L7160 L7163 L7159 5160 5161|Mini:L7651 5167|Shipping:L7165 5163 5164",
					groups(la, labelArray.eviewBy.Type));
			});
		}

		[Fact]
		public void dialogRefusesAFormatWithoutWidthAndHeight()
		{
			inWorkFolder(() =>
			{
				LabelFormatDialog dlg = new LabelFormatDialog(new labelData());
				int count = new labelArray().Count;
				labelData ld = new labelData();
				ld.Init();
				ld.code = "E";
				ld.across = ld.down = 1;
				Assert.False(dlg.storeFormat(-1, ld));
				Assert.NotNull(control(dlg, "Width and height are both 0"));
				Assert.Equal(count, new labelArray().Count);

				// one of the two is enough
				ld.height = 1;
				Assert.True(dlg.storeFormat(-1, ld));
				Assert.Equal(ld.code, dlg.label.code);
				Assert.Equal(count + 1, new labelArray().Count);
			});
		}

		[Fact]
		public void choosingAFormatSizesTheCanvas()
		{
			inWorkFolder(() =>
			{
				DrawArea area = new DrawArea();
				LabelFormatDialog dlg = new LabelFormatDialog(area.label);
				labelArray la = new labelArray();
				dlg.showFormat(la.IndexOf(la.getLabelDataByName("5163")));
				area.label = dlg.label;
				Assert.Equal(new Size((int)(4 * DrawArea.mscreenRes.X), (int)(2 * DrawArea.mscreenRes.Y)), area.Size);
				// built-in formats can be chosen but not changed
				Assert.False(control(dlg, "Save").Enabled);
			});
		}
	}
}
