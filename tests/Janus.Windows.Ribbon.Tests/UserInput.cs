using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon.Tests
{
	// Real input through the X server, as a user gives it, and the message pump the tests run between steps.
	internal static class UserInput
	{
		internal static void XDo(string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo("xdotool", arguments);
			info.UseShellExecute = false;
			using (Process process = Process.Start(info))
			{
				while (!process.HasExited)
				{
					Application.DoEvents();
					Thread.Sleep(10);
				}
			}
			Pump();
		}

		// Gives the input in a menu once it is up. The menu runs its own message loop (PopupMenuWindow.DoPopMenu) from the
		// moment its window shows until it closes (open() returns then): a timer that ticks inside that loop gives
		// the input (or after 10 s), after shown() if given.
		internal static void InMenu(string arguments, System.Action open, System.Action shown = null)
		{
			Process input = null;
			int ticks = 0;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				if (input == null && (++ticks > 200 || new StackTrace().ToString().Contains("DoPopMenu")))
				{
					timer.Stop();
					if (shown != null)
						shown();
					input = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false });
				}
			};
			timer.Start();
			open();
			timer.Dispose();
			while (input != null && !input.HasExited)
				Application.DoEvents();
			Pump();
		}

		internal static void Pump()
		{
			for (int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				Thread.Sleep(15);
			}
		}

		// A click at the centre of a rectangle in the control's client coordinates.
		internal static void Click(Control control, Rectangle bounds)
		{
			Point p = control.PointToScreen(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
			XDo("mousemove --sync " + p.X + " " + p.Y + " click 1");
		}
	}
}
