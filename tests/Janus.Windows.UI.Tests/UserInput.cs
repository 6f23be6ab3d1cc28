using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tests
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

		// Keys that a control takes as dialog keys or that a message filter sees reach it only through the
		// application's message loop (Mono's DoEvents passes no message through either): the loop runs while
		// xdotool gives the input, and ends a little after it, leaving the windows open.
		internal static void XDoInMessageLoop(string arguments)
		{
			Process input = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false });
			int ticks = 0;
			ApplicationContext loop = new ApplicationContext();
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					if (input.HasExited && ++ticks > 5)
					{
						timer.Stop();
						loop.ExitThread();
					}
				};
				timer.Start();
				Application.Run(loop);
			}
			input.Dispose();
		}

		internal static void Pump()
		{
			for (int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				Thread.Sleep(15);
			}
		}

		internal static void ClickCentre(Control control)
		{
			Point p = control.PointToScreen(new Point(control.Width / 2, control.Height / 2));
			XDo("mousemove --sync " + p.X + " " + p.Y + " click 1");
		}

		// What the screen shows of a control, pixel by pixel.
		internal static string OnScreen(Control control)
		{
			using (Bitmap image = new Bitmap(control.Width, control.Height))
			{
				using (Graphics g = Graphics.FromImage(image))
					g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, image.Size);
				System.Text.StringBuilder pixels = new System.Text.StringBuilder();
				for (int y = 0; y < image.Height; y++)
					for (int x = 0; x < image.Width; x++)
						pixels.Append(image.GetPixel(x, y).ToArgb()).Append(' ');
				return pixels.ToString();
			}
		}

		// The trial notice the licence check opens for a control type without a key, closed as a user closes it.
		internal static void CloseTrialNotice()
		{
			for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
			{
				Form f = Application.OpenForms[i];
				if (f.GetType().Name == "DesignTimeWarning")
					f.Close();
			}
		}
	}
}
