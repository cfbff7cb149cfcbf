using System.Linq;
using System.Windows.Forms;
using DrawTools;

namespace LabelDesigner.Tests
{
	/// <summary>
	/// Uses the main window as a user does: its menus pick the tools and the active tool takes the
	/// mouse.
	/// </summary>
	static class FormDriver
	{
		public static ToolStripMenuItem Menu(MainForm form, string name)
		{
			return form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First(m => m.Text.Replace("&", "") == name);
		}

		public static void Pick(MainForm form, string tool)
		{
			Menu(form, "Tools").DropDownItems.Cast<ToolStripItem>().First(i => i.Text.Replace("&", "") == tool).PerformClick();
		}

		public static void Drag(MainForm form, int x0, int y0, int x1, int y1)
		{
			Tool t = form.DrawArea.ActiveTool;
			t.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x0, y0, 0));
			t.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x1, y1, 0));
			t.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 0, x1, y1, 0));
		}

		public static DrawRectangle Draw(MainForm form, string tool, int x0, int y0, int x1, int y1)
		{
			Pick(form, tool);
			Drag(form, x0, y0, x1, y1);
			Pick(form, "Pointer");
			return (DrawRectangle)form.DrawArea.GraphicsList[0];
		}
	}
}
