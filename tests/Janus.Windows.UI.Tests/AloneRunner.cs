using System.Diagnostics;
using System.Windows.Forms;

namespace Janus.Windows.Tests
{
	// Shared by the UI and Ribbon tests (the Ribbon test project compiles this file too).
	internal static class AloneRunner
	{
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
	}
}
