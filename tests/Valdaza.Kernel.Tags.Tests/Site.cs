// The page server's part for the tests, as examples/ValdazaHost does it: one stand-in server per process with the
// tag package registered and the start's site (site/pages.xml) loaded and compiled, copied to a folder of its own.
using System;
using System.IO;
using System.Xml;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Tags;
using Xunit;

namespace Valdaza.Kernel.Tags.Tests
{
	[CollectionDefinition("site")]
	public class SiteCollection
	{
	}

	public static class Site
	{
		private static readonly object s_lock = new object();
		private static ValdazaSite s_site;

		public static ValdazaServer Server { get { Start(); return ValdazaServer.Server; } }

		/// <summary>A new session and rendering context on the loaded site.</summary>
		public static RenderingContext NewContext()
		{
			Start();
			return new RenderingContext(ValdazaServer.Server, new ValdazaSession(s_site));
		}

		public static T Resource<T>(string type, string name) where T : ValdazaResource
		{
			return (T) Server.GetResource(type, name);
		}

		private static void Start()
		{
			lock (s_lock)
			{
				if (s_site != null) return;
				string dir = Path.Combine(Path.GetTempPath(), "valdaza-tags-tests-" + Guid.NewGuid().ToString("N"));
				Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site"), dir);
				EventHandler clean = delegate { try { Directory.Delete(dir, true); } catch (IOException) { } };
				AppDomain.CurrentDomain.DomainUnload += clean;
				AppDomain.CurrentDomain.ProcessExit += clean;
				AllTagsPackage.Init();
				XmlDocument doc = new XmlDocument();
				doc.Load(Path.Combine(dir, "pages.xml"));
				foreach (ValdazaResource r in ValdazaServer.Server.LoadResources(doc, "pages.xml", "tests"))
					r.CompileI(new ProgCompileContext(ValdazaServer.Server), false);
				s_site = new ValdazaSite("tests", dir, "/tests");
			}
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
		}
	}
}
