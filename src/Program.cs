using System;
using System.Windows.Forms;

namespace Pauker
{
	static class Program
	{
		/// <summary>
		/// Starts the main window; a box file given as the first argument is opened at once.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			MainForm form = new MainForm();
			if (args.Length > 0)
				form.openFile(args[0]);
			Application.Run(form);
		}
	}
}
