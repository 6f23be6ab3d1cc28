using System;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Tags.Render;

namespace Valdaza.Kernel.Tags.Style.Helpers
{
	public class ValdazaStyleContext : IRenderContextExtender
	{
		private readonly UbiHashtable _inUseStyle;
		private readonly UbiHashtable _currentStyle;
		private RenderingContext _ctx;

		/// <summary>
		/// Les differents selecteurs possibles pour un style
		/// </summary>
		public static readonly string[] SupportedSelector = {"standard", "active", "link", "visited", "hover"};

		public const int SELECTOR_ID = 0;
		public const int SELECTOR_CLASS = 1;
		public const int SELECTOR_TYPE = 2;

		public ValdazaStyleContext(RenderingContext ctx)
		{
			_inUseStyle = new UbiHashtable();
			_currentStyle = new UbiHashtable();
			_ctx = ctx;
		}

		public override void Reset()
		{
			//on zappe ce reset
		}

		/// <summary>
		/// Recupere les differentes definitions de style a prendre en compte pour la page suivante a calculer
		/// </summary>
		public override void BeginRender()
		{
			ValdazaSubSessionLimitContext ssCtx = (ValdazaSubSessionLimitContext) _ctx.Session.GetOpenContext(typeof (ValdazaSubSessionLimitContext), false);

			// on teste d'abord la supposition normale, ou sur le cas des requetes ajax
			if (ssCtx == null && _ctx.AjaxSupport)
			{
				ssCtx = (ValdazaSubSessionLimitContext) _ctx.Session.GetOpenContext(typeof (ValdazaSubSessionAjaxContext), false);
			}

			if (ssCtx != null && ssCtx.SupportOutputGeneration())
			{
				//la session est active, on peut continuer
				int resCount = ssCtx.ResourceCount;

				valdaza_page page = null;
				ValdazaStyle valdazaStyle = null;

				for (int i = 0; valdazaStyle == null && i < resCount; i++)
				{
					page = (valdaza_page) _ctx.CompileContext.GetResource(ValdazaResourceStrings.PAGE_RESOURCE, ssCtx.GetResourceSt(i));

					if (page != null) valdazaStyle = (ValdazaStyle) page.GetStyleResource(_ctx);
				}

				if (page == null)
				{
					page = (valdaza_page) _ctx.CompileContext.GetResource(ValdazaResourceStrings.PAGE_RESOURCE, "index");

					if (page != null) valdazaStyle = (ValdazaStyle) page.GetStyleResource(_ctx);
				}

				if (valdazaStyle != null)
				{
					AddStyleResource(valdazaStyle);
				}
			}
		}

		public override void EndRender() {}

		/// <summary>
		/// Ajoute une definition de style a la liste des styles "à prendre en compte"
		/// </summary>
		/// <param name="style"></param>
		public void AddStyleResource(ValdazaStyle style)
		{
			lock (_inUseStyle.SyncRoot)
			{
				String valdazaFullResourceKey = style.FullKey;

				//on le refait pas deux fois...
				if (_inUseStyle[valdazaFullResourceKey] != null) return;

				_inUseStyle[valdazaFullResourceKey] = valdazaFullResourceKey;

				_addStyleResource(style);
			}
		}

		private void _addStyleResource(ValdazaStyle style)
		{
			//recupere la cle du style dans la session en cours, constitue le nom complet du ValdazaStyleMap
			String styleKey = style.Identifier;

			for (int i = 0; i < style.ChildrenCount; i++)
			{
				ValdazaElement styDfn = style.GetChild(i);

				if (styDfn is ValdazaStyleElement)
				{
					ValdazaStyleElement declaration = (ValdazaStyleElement) styDfn;

					String selector = declaration.Identifier;

					//c'est le selecteur a qui est appliqué le style
					//recupere sous-selecteur s'il existe
					string subSelector = null;
					if (selector == null)
						throw new UbiException("invalid style selector !!");

					int qMarkIndex = selector.IndexOf(":");
					if (qMarkIndex >= 0)
					{
						subSelector = UbiString.SubString(selector, qMarkIndex + 1);
						selector = UbiString.SubString(selector, 0, qMarkIndex);
					}
					else
					{
						subSelector = "standard";
					}

					StyleTab _tab = (StyleTab) _currentStyle[selector];
					if (_tab == null)
					{
						_tab = new StyleTab();
						_currentStyle[selector] = _tab;
					}
					//c'est le nom du sous-style a qui est appliquée le style
					StyleDesc desc = _tab.GetStyleDesc(subSelector);
					if (desc == null)
					{
						desc = new StyleDesc(selector, subSelector, styleKey, declaration);
						_tab.SetStyleDesc(subSelector, desc);
					}
				}
			}
		}

		/// <summary>
		/// Retourne la description de style pour un element ayant cette classe, ce nom et ce type 
		/// </summary>
		/// <param name="class"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public StyleTab GetStyleFor(string className, string elementName, string elementType)
		{
			StyleTab _tab = null;

			_tab = (StyleTab) _currentStyle["." + className];
			if (_tab != null)
			{
				return _tab;
			}

			_tab = (StyleTab) _currentStyle["#" + elementName];
			if (_tab != null)
			{
				return _tab;
			}

			_tab = (StyleTab) _currentStyle[elementType];
			if (_tab != null)
			{
				return _tab;
			}

			return null;
		}

		/// <summary>
		/// Retourne la description de style pour un element ayant cette classe, ce nom et ce type 
		/// </summary>
		/// <param name="class"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public StyleTab GetStyleForType(string elementType)
		{
			StyleTab _tab = null;

			_tab = (StyleTab) _currentStyle[elementType];
			if (_tab != null)
			{
				return _tab;
			}

			return null;
		}


		public StyleTab GetStyleFor(ValdazaRenderElement element)
		{
			ValdazaElement.Factory factory = (ValdazaElement.Factory) element.GetFactory();

			return GetStyleFor(element.Class, element.Identifier, factory.ValdazaTagName);
		}


		/// <summary>
		/// retourne un selecteur correspondant
		/// </summary>
		/// <param name="styleContainer">
		/// Nom de la resource container 
		/// </param>
		/// <param name="selectorType" type="int">
		/// 	<para>0 pour un selecteur d'id, 1 pour un selecteur de class </para>
		/// </param>
		/// <param name="selectorRef">
		/// A href ou a rel
		/// </param>
		public static string GetSelectorKey(string styleContainer, int selectorType, string selectorRef, string pseudoClass)
		{
			System.Text.StringBuilder selectorKey = new System.Text.StringBuilder(100);

			if (selectorType == SELECTOR_ID)
				selectorKey.Append('#');
			else if (selectorType == SELECTOR_CLASS)
				selectorKey.Append('.');

			if (!string.IsNullOrEmpty(styleContainer))
				selectorKey.Append(styleContainer);

			selectorKey.Append(selectorRef);

			if (pseudoClass != null)
			{
				selectorKey.Append(':');
				selectorKey.Append(pseudoClass);
			}

			return selectorKey.ToString();
		}


		/// <summary>
		/// La definition d'un style
		/// </summary>
		public class StyleTab
		{
			private readonly UbiHashtable _styleDescTab = new UbiHashtable();

			public StyleDesc GetStyleDesc(string subSelector)
			{
				return (StyleDesc) _styleDescTab[subSelector];
			}

			/// <summary>
			/// retourne le iemme descripteur de style
			/// </summary>
			/// <param name="i"></param>
			/// <returns></returns>
			public StyleDesc GetStyleDesc(int i)
			{
				int index = 0;
				foreach (object value in _styleDescTab.Values)
				{
					if (index == i) return (StyleDesc) value;
					index++;
				}
				return null;
			}

			public void SetStyleDesc(string subSelector, StyleDesc desc)
			{
				_styleDescTab[subSelector] = desc;
			}
		}

		/// <summary>
		/// Description d'un style
		/// </summary>
		public class StyleDesc
		{
			private readonly string _selector;
			private readonly string _subSelector;
			private readonly string _sourceKey;
			private readonly int _selectorType;
			private ValdazaStyleElement _styleElement;

			private string _selectorKey;
			private string _fullKey;


			/// <param name="selector"></param>
			/// <param name="subSelector"></param>
			/// <param name="sourceKey">Le nom de la resource style valdaza.("style.valdaza soit la resource style")</param>
			/// <param name="styleElement">l'element de style</param>
			public StyleDesc(string selector, string subSelector, string sourceKey, ValdazaStyleElement styleElement)
			{
				_selector = selector;

				if (_selector.StartsWith("."))
				{
					_selectorType = SELECTOR_CLASS;
					_selector = UbiString.SubString(_selector, 1);
				}
				else if (_selector.StartsWith("#"))
				{
					_selectorType = SELECTOR_ID;
					_selector = UbiString.SubString(_selector, 1);
				}
				else
				{
					_selectorType = SELECTOR_TYPE;
				}

				_subSelector = subSelector;
				_sourceKey = sourceKey;
				_styleElement = styleElement;

				_initKey();
			}

			public string SourceKey
			{
				get { return _sourceKey; }
			}

			public ValdazaStyleElement StyleElement
			{
				get { return _styleElement; }
			}

			public string Selector
			{
				get { return _selector; }
			}


			public int SelectorType
			{
				get { return _selectorType; }
			}

			private void _initKey()
			{
				if (_selectorType == SELECTOR_CLASS)
				{
					_selectorKey = ".";
				}
				else if (_selectorType == SELECTOR_ID)
				{
					_selectorKey = "#";
				}
				else
				{
					_selectorKey = "";
				}

				_fullKey = _selector + "#" + _selectorType + "#" + _sourceKey + "#" + _subSelector;
			}

			public string SelectorKey
			{
				get { return _selectorKey; }
			}

			public string SubSelector
			{
				get { return _subSelector; }
			}

			public string FullKey { get { return _fullKey; } }
		}


		public class Factory : IEngineExtenderFactory
		{
			/// <summary>
			/// retourne un exrender associe a un context d'execution designe par ctxName
			/// </summary>
			/// <param name="contextName" type="string">
			///     <para>
			/// Nom du context
			///     </para>
			/// </param>
			/// <param name="param" type="object">
			///     <para>
			/// le parametre du context
			///     </para>
			/// </param>
			public IEngineExtender GetExtender(string contextName, object param)
			{
				if (contextName.Equals("RenderingContext"))
				{
					return new ValdazaStyleContext((RenderingContext) param);
				}

				return null;
			}
		}
	}
}
