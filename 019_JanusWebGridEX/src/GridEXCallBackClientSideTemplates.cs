namespace Janus.Web.GridEX
{
	using System.Text;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using System.ComponentModel;
	using System.Web.UI.Design;
	using Janus.Web.GridEX.Design;

	/// <summary>
	/// Holds the client-side templates shown during callbacks.
	/// </summary>
	/// <include file='Doc/GridEXDoc.xml' path='TestDoc/Instantiator[@name="ClassInstantiator"]'/>
	[PersistChildren(false), ParseChildren(false), ControlBuilderAttribute(typeof(JNSAB))]
	public  class GridEXCallBackClientSideTemplates
	{	
		internal GridEX mw;
		
		private ITemplate callBackCustomLoading;
		private ITemplate callBackEditingItems;
		private ITemplate callBackFilteringItems;
		private ITemplate callBackLoadingPage;
		private ITemplate callBackLoadingItems;
		
		/// <summary>
		/// Creates a new instance of <see cref="GridEXCallBackClientSideTemplates"/> class.
		/// </summary>
		public GridEXCallBackClientSideTemplates()
		{

		}

		#region CallBackTemplates
		/// <summary>
		/// Gets or sets the custom template shown while a callback is under way.
		/// </summary>
		/// <include file='Doc/GridEXDoc.xml' path='TestDoc/Instantiator[@name="PropertyInstantiator"]'/>
		[PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(null), NotifyParentProperty(true), TemplateContainer(typeof(GridEXClientSideTemplate)), Browsable(false)]
		public ITemplate CallBackCustomLoading
		{
			get
			{
				return this.callBackCustomLoading;
			}
			set
			{
				this.callBackCustomLoading = value;
			}
		}

		/// <summary>
		/// Gets or sets the template shown while items are edited in a callback.
		/// </summary>
		/// <include file='Doc/GridEXDoc.xml' path='TestDoc/Instantiator[@name="PropertyInstantiator"]'/>  
		[PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(null), NotifyParentProperty(true), TemplateContainer(typeof(GridEXClientSideTemplate)), Browsable(false)]
		public ITemplate CallBackEditingItems
		{
			get
			{
				return this.callBackEditingItems;
			}
			set
			{
				this.callBackEditingItems = value;
			}
		}

		/// <summary>
        /// Gets or sets the template shown while items are filtered in a callback.
		/// </summary>
		/// <include file='Doc/GridEXDoc.xml' path='TestDoc/Instantiator[@name="PropertyInstantiator"]'/>
		[PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(null), NotifyParentProperty(true), TemplateContainer(typeof(GridEXClientSideTemplate)), Browsable(false)]
		public ITemplate CallBackFilteringItems
		{
			get
			{
				return this.callBackFilteringItems;
			}
			set
			{
				this.callBackFilteringItems = value;
			}
		}

		/// <summary>
        /// Gets or sets the template shown while a page is loaded in a callback.
		/// </summary>
		/// <include file='Doc/GridEXDoc.xml' path='TestDoc/Instantiator[@name="PropertyInstantiator"]'/>
		[PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(null), NotifyParentProperty(true), TemplateContainer(typeof(GridEXClientSideTemplate)), Browsable(false)]
		public ITemplate CallBackLoadingPage
		{
			get
			{
				return this.callBackLoadingPage;
			}
			set
			{
				this.callBackLoadingPage = value;
			}
		}
        
		/// <summary>
        /// Gets or sets the template shown while items are loaded in a callback.
		/// </summary>
		/// <include file='Doc/GridEXDoc.xml' path='TestDoc/Instantiator[@name="PropertyInstantiator"]'/>
		[PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(null), NotifyParentProperty(true), TemplateContainer(typeof(GridEXClientSideTemplate)), Browsable(false)]  
		public ITemplate CallBackLoadingItems
		{
			get
			{
				return this.callBackLoadingItems;
			}
			set
			{
				this.callBackLoadingItems = value;
			}
		}

        internal string a(ITemplate template)
        {
            string s = string.Empty;
            if (template != null)
            {
                try
                {
                    GridEXClientSideTemplate content = new GridEXClientSideTemplate();
                    template.InstantiateIn(content);
                    StringBuilder stringBuilder = new StringBuilder();
                    StringWriter writer = new StringWriter(stringBuilder);
                    HtmlTextWriter textWriter = new HtmlTextWriter(writer);
                    content.RenderControl(textWriter);
                    s = stringBuilder.ToString();
                }
                catch { throw; }
            }
            return s;
        }

		internal string a()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (this.callBackLoadingItems != null)
			{
                stringBuilder.AppendFormat("{{id:{0},src:\"{1}\"}}", 1, GridEX.EncodeScriptStringLiteral(this.a(this.callBackLoadingItems)));
			}
			if (this.callBackLoadingPage != null)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(",");
				}
                stringBuilder.AppendFormat("{{id:{0},src:\"{1}\"}}", 2, GridEX.EncodeScriptStringLiteral(this.a(this.callBackLoadingPage)));
			}
			if (this.callBackCustomLoading != null)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(",");
				}
                stringBuilder.AppendFormat("{{id:{0},src:\"{1}\"}}", 3, GridEX.EncodeScriptStringLiteral(this.a(this.callBackCustomLoading)));
			}
			if (this.callBackEditingItems != null)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(",");
				}
                stringBuilder.AppendFormat("{{id:{0},src:\"{1}\"}}", 4, GridEX.EncodeScriptStringLiteral(this.a(this.callBackEditingItems)));
			}
			if (this.callBackFilteringItems != null)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(",");
				}
                stringBuilder.AppendFormat("{{id:{0},src:\"{1}\"}}", 5, GridEX.EncodeScriptStringLiteral(this.a(this.callBackFilteringItems)));
			}
			return stringBuilder.ToString();
		}

		#endregion


	}
}
