// Stand-in for the server's user session: site, theme, colour, language, device, sub-session contexts and state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Core.Server
{
	public class ValdazaSession
	{
		private readonly ValdazaSite _site;
		private readonly Dictionary<Type, ValdazaSubSessionContext> _contexts = new Dictionary<Type, ValdazaSubSessionContext>();
		private readonly Hashtable _subSections = new Hashtable();
		private readonly Hashtable _properties = new Hashtable();
		private readonly Stack _contextStack = new Stack();
		private readonly StateManager _stateManager = new StateManager();
		private readonly ValdazaCounter _counters = new ValdazaCounter();
		private DeviceCaps _deviceCaps;

		public ValdazaSession(ValdazaSite site)
		{
			_site = site;
			ThemeName = "default";
			ThemeColor = "default";
			Language = "en";
			Device = "html";
			NbItemsByPage = 10;
			Key = Guid.NewGuid().ToString("N");
			_deviceCaps = new DeviceCaps(Device);
		}

		public ValdazaSite Site { get { return _site; } }
		public string Key { get; set; }
		public string ThemeName { get; set; }
		public string ThemeColor { get; set; }
		public string Language { get; set; }
		public string Device { get; set; }
		public int NbItemsByPage { get; set; }
		public string CurrentPageName { get; set; }
		public string CurrentSection { get; set; }
		public string CurrentVersionSecKey { get; set; }
		public bool AjaxSupport { get; set; }
		public bool IsAuthorized { get; set; }
		public ValdazaConnector ValdazaConnector { get; set; }
		public RenderingContext RenderingContext { get; set; }
		public RenderingContext LastRenderingContext { get; set; }
		public ValdazaSubSessionContext AsyncContext { get; set; }
		public UbiErrorContainer FormErrors { get; set; }
		public StateManager StateManager { get { return _stateManager; } }
		public ValdazaCounter Counters { get { return _counters; } }
		public DeviceCaps DeviceCapabilities { get { return _deviceCaps; } }

		/// <summary>The variant of a resource for a session: the stand-in keeps one variant per resource.</summary>
		public static object GetCurrentVariant(ValdazaSession session, object resource) { return resource; }

		public void InitSession(ValdazaSite site) { }

		public void InitRequestProcessing(ValdazaConnector cnx)
		{
			ValdazaConnector = cnx;
			foreach (ValdazaSubSessionContext c in _contexts.Values) c.InitRequestProcessing(this, cnx);
		}

		public void InitSubDeviceContext(string device) { LoadDeviceCaps(device); }
		public void LoadDeviceCaps(string device) { _deviceCaps = new DeviceCaps(device); }

		/// <summary>The open sub-session context of a type; created when asked to.</summary>
		public ValdazaSubSessionContext GetOpenContext(Type type, bool create)
		{
			ValdazaSubSessionContext c;
			if (_contexts.TryGetValue(type, out c)) return c;
			if (!create) return null;
			c = (ValdazaSubSessionContext) Activator.CreateInstance(type);
			_contexts[type] = c;
			return c;
		}

		/// <summary>Keeps a context for the next requests and returns its handle.</summary>
		public string RegisterSessionContext(ValdazaSubSessionContext ctx)
		{
			_contexts[ctx.GetType()] = ctx;
			return ctx.GetType().Name + "_" + _contexts.Count;
		}

		public void PushContext() { _contextStack.Push(new Dictionary<Type, ValdazaSubSessionContext>(_contexts)); }

		public void PopContext()
		{
			Dictionary<Type, ValdazaSubSessionContext> saved = (Dictionary<Type, ValdazaSubSessionContext>) _contextStack.Pop();
			_contexts.Clear();
			foreach (KeyValuePair<Type, ValdazaSubSessionContext> p in saved) _contexts.Add(p.Key, p.Value);
		}

		public string GetSubSection(string name) { return (string) _subSections[name]; }
		public void SetSubSection(string name, string value) { _subSections[name] = value; }

		public string GetProperties(string name, bool remove)
		{
			string v = (string) _properties[name];
			if (remove) _properties.Remove(name);
			return v;
		}

		public void SetProperties(string name, string value) { _properties[name] = value; }

		public void ResetSessionVariables() { _properties.Clear(); }

		public BaseFormContainer GetFormContainer(string name, object binding) { return null; }

		public void AddMaping(object form, string name, object element) { }

		public IVariableManager GetVariableManager(object scope) { return null; }

		public ValdazaResource GetPage(string name) { return ValdazaServer.Server.GetResource(ValdazaResourceStrings.PAGE_RESOURCE, name); }

		public void RenderPage(object page) { throw new NotSupportedException("the stand-in server renders a page through RenderEngine.Render"); }
	}
}
