// Stand-in for the page server: the singleton that tag packages register with; holds the world, the extender registries, the loaded resources and the plain stand-in renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Core.Server
{
	public class ValdazaServer
	{
		private static ValdazaServer s_server;

		private readonly ValdazaWorld _world = new ValdazaWorld();
		private readonly List<KeyValuePair<string, ICompileContextExtender>> _compileContextExtenders = new List<KeyValuePair<string, ICompileContextExtender>>();
		private readonly Dictionary<string, IEngineExtenderFactory> _engineExtenders = new Dictionary<string, IEngineExtenderFactory>();
		private readonly Dictionary<string, ValdazaResource> _resources = new Dictionary<string, ValdazaResource>();
		private readonly RenderEngine _renderEngine = new RenderEngine();
		private bool _compileContextExtenderDefinitionEnded;

		/// <summary>The server of this process (created on first use).</summary>
		public static ValdazaServer Server
		{
			get
			{
				if (s_server == null) s_server = new ValdazaServer();
				return s_server;
			}
		}

		public static bool IsDesignModeS { get { return UbiCore.IsDesignMode; } }

		public ValdazaWorld World { get { return _world; } }
		public RenderEngine RenderEngine { get { return _renderEngine; } }

		/// <summary>The compile-context extenders in the order they were registered.</summary>
		public IEnumerable<ICompileContextExtender> CompileContextExtenders
		{
			get { foreach (KeyValuePair<string, ICompileContextExtender> p in _compileContextExtenders) yield return p.Value; }
		}

		public ICompileContextExtender GetCompileContextExtender(string name)
		{
			foreach (KeyValuePair<string, ICompileContextExtender> p in _compileContextExtenders)
				if (p.Key == name) return p.Value;
			return null;
		}

		public bool IsCompileContextExtenderDefinitionEnded { get { return _compileContextExtenderDefinitionEnded; } }

		public void RegisterCompileContextExtenders(string name, ICompileContextExtender extender)
		{
			if (_compileContextExtenderDefinitionEnded) throw new UbiException("compile context extenders are already defined: " + name);
			if (GetCompileContextExtender(name) != null) throw new UbiException("compile context extender registered twice: " + name);
			_compileContextExtenders.Add(new KeyValuePair<string, ICompileContextExtender>(name, extender));
		}

		/// <summary>Closes the list of compile-context extenders and lets each one initialise on a compile context.</summary>
		public void EndCompileContextExtenderDefinition()
		{
			_compileContextExtenderDefinitionEnded = true;
			ProgCompileContext ctx = new ProgCompileContext(this);
			foreach (ICompileContextExtender e in CompileContextExtenders) e.Init(ctx);
		}

		public void RegisterEngineExtender(string name, IEngineExtenderFactory factory)
		{
			if (_engineExtenders.ContainsKey(name)) throw new UbiException("engine extender registered twice: " + name);
			_engineExtenders.Add(name, factory);
		}

		public IEngineExtenderFactory GetEngineExtenderFactory(string name)
		{
			IEngineExtenderFactory f;
			return _engineExtenders.TryGetValue(name, out f) ? f : null;
		}

		public ICollection<string> EngineExtenderNames { get { return _engineExtenders.Keys; } }

		// resources -----------------------------------------------------------------------------
		public void AddResource(ValdazaResource resource)
		{
			string key = resource.ResourceType + ":" + resource.Name;
			ValdazaResource first;
			if (_resources.TryGetValue(key, out first))
			{
				while (first.NextNode != null) first = first.NextNode;
				first.NextNode = resource;
			}
			else
				_resources[key] = resource;
		}

		public ValdazaResource GetResource(string resourceType, string name)
		{
			ValdazaResource r;
			return name != null && _resources.TryGetValue(resourceType + ":" + name, out r) ? r : null;
		}

		public void ResetVariableManager(object script) { }

		// page definitions ------------------------------------------------------------------------
		/// <summary>
		/// Loads the resources of a page-definition file of a site: each top-level XML element whose name is a registered alias
		/// becomes a resource (its XML node is its data source); nested elements with an alias become its child elements,
		/// their XML attributes set the attributes the tag declares. Other elements stay as data in the XML.
		/// </summary>
		public IList<ValdazaResource> LoadResources(XmlDocument doc, string file, string siteName)
		{
			List<ValdazaResource> loaded = new List<ValdazaResource>();
			foreach (XmlNode n in doc.DocumentElement.ChildNodes)
			{
				XmlElement x = n as XmlElement;
				if (x == null) continue;
				ValdazaResource r = CreateElement(x, null, file) as ValdazaResource;
				if (r == null) throw new UbiException(file + ": <" + x.Name + "> is not a resource tag");
				r.SiteName = siteName;
				AddResource(r);
				loaded.Add(r);
			}
			return loaded;
		}

		/// <summary>Creates the element of an XML element through the alias of its name, with its attributes and tag children; null when the name is no alias.</summary>
		public ValdazaElement CreateElement(XmlElement x, ValdazaElement parent, string file)
		{
			ValdazaElement.Factory f = _world.GetFactory(x.Name);
			if (f == null) return null;
			ValdazaElement e = (ValdazaElement) f.CreateObject(parent);
			IXmlLineInfo li = x as IXmlLineInfo;
			e.FilePosition = new ValdazaFilePosition(file, li != null ? li.LineNumber : 0);
			foreach (XmlAttribute a in x.Attributes)
				if (a.Prefix != "xmlns" && a.Name != "xmlns") e.SetAttribute(a.Name, a.Value);
			ValdazaResource r = e as ValdazaResource;
			if (r != null) r.DataSourceObject = x;
			foreach (XmlNode n in x.ChildNodes)
			{
				XmlElement cx = n as XmlElement;
				ValdazaElement c = cx == null ? null : CreateElement(cx, e, file);
				if (c != null) e.AddChildElement(c);
			}
			return e;
		}

		public void ProcessMailRequest(string from, string to, string page) { ProcessMailRequest(from, to, null, null, null, page); }

		public void ProcessMailRequest(string from, string to, string cc, string icc, string subject, string page) { throw new NotSupportedException("the stand-in server sends no mail"); }

	}
}
