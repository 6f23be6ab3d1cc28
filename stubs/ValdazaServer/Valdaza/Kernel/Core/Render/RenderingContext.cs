// Stand-in for the server's context of one rendering: session, site, compile and evaluation contexts, files, forms and validation; it logs what the render hooks ask of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Render
{
	public class RenderingContext
	{
		private readonly ValdazaSession _session;
		private readonly ProgCompileContext _compileContext;
		private readonly ProgEvalContext _evalContext;
		private readonly RenderEngine _renderEngine;
		private readonly FileManager _fileManager = new FileManager();
		private readonly ScriptManager _scriptManager = new ScriptManager();
		private readonly Dictionary<string, IEngineExtender> _extenders = new Dictionary<string, IEngineExtender>();
		private readonly List<string> _log = new List<string>();
		private readonly List<UbiValidateElement> _validateElements = new List<UbiValidateElement>();
		private readonly Stack _forms = new Stack();
		private readonly Stack _saved = new Stack();
		private readonly RenderCanvas _canvas = new RenderCanvas();
		private BaseFormContainer _baseFormContainer;
		private int _pageNumber;

		public RenderingContext(ValdazaServer server, ValdazaSession session)
		{
			_session = session;
			_renderEngine = server.RenderEngine;
			_compileContext = new ProgCompileContext(server);
			_evalContext = new ProgEvalContext(_compileContext, session);
			_evalContext.RenderingContext = this;
			session.RenderingContext = this;
			session.LastRenderingContext = this;
			foreach (string name in server.EngineExtenderNames)
			{
				IEngineExtender e = server.GetEngineExtenderFactory(name).GetExtender("RenderingContext", this);
				if (e != null) _extenders[name] = e;
			}
		}

		public ValdazaSession Session { get { return _session; } }
		public ValdazaSite Site { get { return _session.Site; } }
		public ProgCompileContext CompileContext { get { return _compileContext; } }
		public ProgEvalContext EvalContext { get { return _evalContext; } }
		public RenderEngine RenderEngine { get { return _renderEngine; } }
		public FileManager FileManager { get { return _fileManager; } }
		public ScriptManager ScriptManager { get { return _scriptManager; } }
		public DeviceCaps DeviceCapabilities { get { return _session.DeviceCapabilities; } }
		public ValdazaConnector ValdazaConnector { get { return _session.ValdazaConnector; } }
		public bool AjaxSupport { get { return _session.AjaxSupport; } }
		public string DeviceName { get; set; }
		public RenderCanvas Canvas { get { return _canvas; } }
		public bool HiddenFlag { get; set; }
		public bool IsMandatory { get; set; }
		public int PageNumber { get { return _pageNumber; } set { _pageNumber = value; } }
		public void IncPageNumber() { _pageNumber++; }

		/// <summary>What the render hooks did, in order (the stand-in renderer writes no markup).</summary>
		public IList<string> Log { get { return _log; } }

		public void AddLog(string line) { _log.Add(line); }

		public void AddMeta(string name, string value) { _log.Add("meta " + name + "=" + value); }

		public IEngineExtender GetExtender(string name)
		{
			IEngineExtender e;
			return _extenders.TryGetValue(name, out e) ? e : null;
		}

		public void BeginRender() { foreach (IEngineExtender e in _extenders.Values) if (e is IRenderContextExtender) ((IRenderContextExtender) e).BeginRender(); }
		public void EndRender() { foreach (IEngineExtender e in _extenders.Values) if (e is IRenderContextExtender) ((IRenderContextExtender) e).EndRender(); }

		public bool IsDesignMode() { return UbiCore.IsDesignMode; }
		public bool NeedHostControl() { return false; }
		public bool IsOutputEditable() { return _forms.Count > 0; }

		// forms ----------------------------------------------------------------------------------
		public object Form { get { return _forms.Count == 0 ? null : _forms.Peek(); } }
		public UbiPropertyContainer FormContainer { get { return null; } }
		public BaseFormContainer BaseFormContainer { get { return _baseFormContainer; } }
		public void SetBaseFormContainer(BaseFormContainer container) { _baseFormContainer = container; }

		public void StartFormRendering(object form) { _forms.Push(form); _log.Add("form start " + form); }
		public void EndFormRendering() { _log.Add("form end " + _forms.Pop()); }

		public void InitFormInputContext(UbiExpression binding, string name, bool readOnly) { InitFormInputContext(binding, name, readOnly, false); }
		public void InitFormInputContext(UbiExpression binding, string name, bool readOnly, bool supportMandatory) { _log.Add("input " + name); }

		public UbiValidateElement AddValidateElement(string name, UbiValidateElement.FieldTypeEnum type)
		{
			UbiValidateElement v = new UbiValidateElement(name, type);
			_validateElements.Add(v);
			return v;
		}

		public void InsertValidateElement(int index, UbiValidateElement element) { _validateElements.Insert(index, element); }

		// save points around parts of a rendering ----------------------------------------------------
		public void SaveContext() { _saved.Push(_log.Count); }
		public void UndoSaveContext() { _saved.Pop(); }

		/// <summary>Drops what was logged since the last save point (a part that failed).</summary>
		public void RestoreContext()
		{
			int n = (int) _saved.Pop();
			_log.RemoveRange(n, _log.Count - n);
		}

		public void PopIgnoreIndex() { _log.Add("pop ignore index"); }

		/// <summary>True when a kept widget state must start again: the widget keeps no state.</summary>
		public bool checkAndResetState(object savedState, bool noState) { return noState; }

		// site files ----------------------------------------------------------------------------------
		private static readonly string[] s_extensions = { "", ".png", ".gif", ".jpg" };

		/// <summary>The site file of a key (a path under the site folder, with or without its image extension), or null.</summary>
		public FileEntry TryGetFileEntry(string key)
		{
			if (string.IsNullOrEmpty(key)) return null;
			foreach (string ext in s_extensions)
			{
				string path = Path.IsPathRooted(key) ? key + ext : Path.Combine(Site.LocalPath, key.Replace('/', Path.DirectorySeparatorChar) + ext);
				if (File.Exists(path)) return new FileEntry(path, _session.ThemeName, _session.ThemeColor);
			}
			return null;
		}

		public FileEntry GetFileEntry(string key) { return TryGetFileEntry(key); }
	}
}
