/*
 * Shows a form filled by one GameEdControl, which is initialised once its window handle exists.
 */
using System;
using System.Windows.Forms;
using GameEd;

static class Program
{
	[STAThread]
	static void Main()
	{
		Form form = new Form();
		GameEdControl control = new GameEdControl();
		control.Dock = DockStyle.Fill;
		control.HandleCreated += delegate { control.Init(); };
		form.Controls.Add(control);
		Application.Run(form);
	}
}
