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

		// A test that a crash or an abort of the process would fail runs in a runner of its own, without application
		// domains, as a program runs: RunAlone starts that runner on the test and asserts that it ran the test and
		// exited cleanly; inside it, RunningAlone is true.
		internal static bool RunningAlone
		{
			get { return System.Environment.GetEnvironmentVariable("JANUS_TEST_ALONE") != null; }
		}

		internal static void RunAlone(System.Type type, string test)
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + System.Environment.GetCommandLineArgs()[0] + "\" \""
				+ type.Assembly.Location + "\" -noshadow -appdomains denied -method " + type.FullName + "." + test);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.EnvironmentVariables["JANUS_TEST_ALONE"] = "1";
			// An abort ends the runner at once, without the debugger's stack dump.
			info.EnvironmentVariables["MONO_DEBUG"] = "no-gdb-backtrace";
			using (Process child = Process.Start(info))
			{
				// This runner answers its own windows' messages (the clipboard's among them) while it waits; a runner
				// that hangs (a deadlock of the runtime) is ended after two minutes.
				System.Threading.Tasks.Task<string> output = child.StandardOutput.ReadToEndAsync();
				Stopwatch waited = Stopwatch.StartNew();
				while (!child.WaitForExit(20) && waited.ElapsedMilliseconds < 120000)
					Application.DoEvents();
				bool exited = child.HasExited;
				if (!exited)
					child.Kill();
				Xunit.Assert.True(exited && child.ExitCode == 0 && output.Result.Contains("Total: 1, Errors: 0, Failed: 0"), output.Result);
			}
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
