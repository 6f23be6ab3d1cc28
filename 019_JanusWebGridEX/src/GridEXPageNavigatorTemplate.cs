using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Janus.Web.Common;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// A custom template that defines the content of a GridEX PageNavigator control.
	/// </summary>
	[ToolboxItem(false)]
	[ParseChildren( true, "PageNavigatorTemplate" )]
	[PersistChildren ( false )]
	public class GridEXPageNavigatorTemplate : Panel, System.Web.UI.INamingContainer
	{
		private GridEXPageNavigatorSettings m_settings;
		private ITemplate m_pagenavigatortemplate;
		private bool m_prendered;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridEXPageNavigatorTemplate"/> class.
		/// </summary>
		public GridEXPageNavigatorTemplate() : base()
		{
		}

		internal GridEXPageNavigatorTemplate(GridEXPageNavigatorSettings pageNavigatorSettings) : base()
		{
			this.m_settings = pageNavigatorSettings;
		}

		private GridEXPageNavigatorSettings Settings
		{
			get
			{
				if (this.m_settings == null)
				{
					throw new NullReferenceException();
				}
				return this.m_settings;
			}
		}

		private GridEX Grid
		{
			get
			{
				return this.Settings.Owner;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="ITemplate"/> that contains a PageNavigator user interface 
		/// elements.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		PersistenceMode (PersistenceMode.InnerProperty),
		DefaultValue(null) ]
		public ITemplate PageNavigatorTemplate
		{
			get
			{
				return this.m_pagenavigatortemplate;
			}
			set
			{
				this.m_pagenavigatortemplate = value;
			}
		}

		/// <summary>
		/// Retrieves the current page block.
		/// </summary>
		public int CurrentPageBlock
		{
			get
			{
				return this.Settings.CurrentPageBlock;
			}
		}

		/// <summary>
		/// Retrieves the current GridEX page index.
		/// </summary>
		public int CurrentPageIndex
		{
			get
			{
				return this.Settings.CurrentPageIndex;
			}
		}

		/// <summary>
		/// Returns the index of the first record on the current page.
		/// </summary>
		public int  FirstRowInPage
		{
			get
			{
				return this.Settings.FirstRowInPage;
			}
		}

		/// <summary>
		/// Returns the index of the last record on the current page.
		/// </summary>
		public int LastRowInPage
		{
			get
			{
				return this.Settings.LastRowInPage;
			}
		}

		/// <summary>
		/// Returns the total number of pages in this GridEX control.
		/// </summary>
		public int PageCount
		{
			get
			{
				return this.Settings.PageCount;
			}
		}

		/// <summary>
		/// Returns the number of records in each page.
		/// </summary>
		public int PageSize
		{
			get
			{
				return this.Settings.PageSize;
			}
		}

		/// <summary>
		/// Returns the number of pages in each block.
		/// </summary>
		public int PageBlockSize
		{
			get
			{
				return this.Settings.PageBlockSize;
			}
		}

		/// <summary>
		/// Returns the number of records contained in the GridEX control.
		/// </summary>
		public int RowsCount
		{
			get
			{
				return this.Settings.RowsCount;
			}
		}

		private void _PreperExtenders()
		{
			if (this.Grid != null && this.Grid.IsCallBackRendering())
			{
				System.Type extenderControlType = JanusCommon.GetExtenderControlType();
				if (extenderControlType != null)
				{
					bool containControl =  JanusCommon.ContainsControlsOfType( this.Controls, extenderControlType);
					if (containControl)
					{
						object scriptManager = JanusCommon.GetScriptManager(this.Grid);
						if (scriptManager != null)
						{
							object scriptControlManager = JanusCommon.GetScriptControlManager(scriptManager);
							if (scriptControlManager != null)
							{
								System.Reflection.MethodInfo methodInfo = scriptControlManager.GetType().GetMethod( "CreateExtenders" , System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public );
								if (methodInfo != null)
								{
									methodInfo.Invoke( scriptControlManager, new object[]{ this , EventArgs.Empty } );
								}
							}
						}
					}
				}
				System.Reflection.MethodInfo methodInfo2 = (typeof(Control)).GetMethod( "PreRenderRecursiveInternal" , System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic );
				if (methodInfo2 != null)
				{
					methodInfo2.Invoke( this, null );
					m_prendered = true;
					return;
				}
			}
			this.OnPreRender(EventArgs.Empty);
			m_prendered = true;
		}

		/// <summary>
		/// Renders the UI for the server control content into the provided <see cref="HtmlTextWriter"/>.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter object that receives the server control content.</param>
		public override void RenderControl(HtmlTextWriter writer)
		{
			if (!this.m_prendered)
			{
				this._PreperExtenders();
			}
			base.RenderControl (writer);
		}

		/// <summary>
		/// Adds the HTML attributes and styles of the navigator to the specified writer.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter object that receives the server control content. </param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			if (((this.m_settings != null) && this.m_settings.Owner.RightToLeft))
			{
				writer.AddAttribute( "dir" , "rtl" );
			}
			if ((((this.m_settings != null) && !this.Grid.x() ) && ( this.Grid.OperationMode == OperationMode.CallBack ) ) && !this.Grid.IsCallBackRendering())
			{
				writer.AddStyleAttribute( "font-family" , "tahoma" );
			}
			writer.AddAttribute( HtmlTextWriterAttribute.Type, 6.ToString());
			base.AddAttributesToRender (writer);
		}
	}
}
