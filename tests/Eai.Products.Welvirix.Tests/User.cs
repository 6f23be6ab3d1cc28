using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Eai.Products.Welvirix;

// The program's windows are modal: the tests act as the user through a timer that, at each tick, posts a step
// for the window on top (posted: Mono fires no tick while the last one runs, and a step may open a modal window).
// The settings (roaming application data) go to a fresh folder, Mono's registry to one of the test run.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Eai.Products.Welvirix.Tests
{
	public abstract class User : IDisposable
	{
		protected readonly string Home = Path.Combine(Path.GetTempPath(), "welvirix-tests-" + Guid.NewGuid().ToString("N"));

		protected User()
		{
			Directory.CreateDirectory(Home);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, "config"));
			// Mono reads this once, at the first use of its registry: one folder for the whole run.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "welvirix-tests-registry"));
			Environment.SetEnvironmentVariable("SESSIONNAME", null);
		}

		public void Dispose()
		{
			Directory.Delete(Home, true);
		}

		/// <summary>The settings store that the first-start configuration writes.</summary>
		protected string SettingsFile
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Norvane", "generic Application", "settings.xml"); }
		}

		/// <summary>Runs the program's Main while step acts on the window on top; returns when Main does.</summary>
		protected static void RunMain(Action<Form> step)
		{
			Act(step, () => typeof(EaiWelvirixApplication).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] }));
		}

		protected static void Act(Action<Form> step, Action run)
		{
			using (Timer timer = new Timer { Interval = 150 })
			{
				timer.Tick += (s, e) => { Form any = Top(); if (any != null) any.BeginInvoke((Action) (() => { Form top = Top(); if (top != null) step(top); })); };
				timer.Start();
				run();
			}
		}

		private static Form Top()
		{
			return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
		}

		protected static T Field<T>(object o, string name)
		{
			return (T) o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>The title and text of a message box on top (Mono's MessageBoxForm), or null when the top window is another.</summary>
		protected static string MessageOf(Form top)
		{
			if (top.GetType().Name != "MessageBoxForm")
				return null;
			return top.Text + "\n" + Field<string>(top, "msgbox_text");
		}

		protected static void Press(Form box, string button)
		{
			Field<Button[]>(box, "buttons").First(b => b != null && b.Text.Replace("&", "") == button).PerformClick();
		}
	}
}
