// Stand-in for the server's resource: a named top-level element of a site (page, layout, list, style, dictionary...).
using System;
using System.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;

namespace Valdaza.Kernel.Core.Resource
{
	public class ValdazaResource : ValdazaRenderContainerElement
	{
		public new class Factory : ValdazaRenderContainerElement.Factory
		{
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) { }
		}

		private object _dataSourceObject;
		private string _siteName;
		private string _themeName;
		private string _themeColor;
		private string _language;
		private ValdazaResource _nextNode;

		public ValdazaResource(Factory factory, object parent) : base(factory, parent) { }

		/// <summary>The source the resource was loaded from (the XmlNode of its definition).</summary>
		public object DataSourceObject { get { return _dataSourceObject; } set { _dataSourceObject = value; } }
		public string SiteName { get { return _siteName; } set { _siteName = value; } }
		public string ThemeName { get { return _themeName; } set { _themeName = value; } }
		public string ThemeColor { get { return _themeColor; } set { _themeColor = value; } }
		public string Language { get { return _language; } set { _language = value; } }

		/// <summary>The next resource of the same type and name (other theme, colour or language).</summary>
		public ValdazaResource NextNode { get { return _nextNode; } set { _nextNode = value; } }

		public string FullKey { get { return ResourceType + ":" + Name + ":" + _siteName + ":" + _themeName + ":" + _themeColor + ":" + _language; } }

		public virtual string SubResourceType { get { return null; } }
		public virtual IResolve Resolver { get { return null; } }
		public virtual bool IsResourceEditable { get { return false; } }
		public virtual bool IsThemeObject() { return false; }
		public virtual bool IsProductionOverloadable() { return false; }
		public virtual bool IsDesignTimeFiltered() { return false; }
		public virtual bool MayDoDirectPostLoad() { return false; }
		public virtual void Reload() { InvalidateCache(); }
		public virtual bool ShouldCompile() { return IsNeedCompilation; }

		public void InvalidateChild()
		{
			foreach (object c in Children)
				if (c is ValdazaElement) ((ValdazaElement) c).InvalidateCache();
		}

		public void ResetChild() { Children.Clear(); }
	}
}
