/*
 * Entry point: enables visual styles and runs MainForm on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace DrawTools
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
