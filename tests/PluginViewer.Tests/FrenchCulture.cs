using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace PluginViewer.Tests
{
	/// <summary>Runs each test in the French culture the bank files are written for; gives the plug-in's folder and the sample files.</summary>
	public abstract class FrenchCulture : IDisposable
	{
		private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

		protected FrenchCulture()
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
		}

		protected static string AppFolder
		{
			get { return AppDomain.CurrentDomain.BaseDirectory; }
		}

		protected static string Sample(string name)
		{
			return Path.Combine(AppFolder, "Files", name);
		}

		public void Dispose()
		{
			Thread.CurrentThread.CurrentCulture = _culture;
		}
	}
}
