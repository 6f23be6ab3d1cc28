using Janus.Web.Common;
using Janus.Web.GridEX.EditControls.Internal;
using Janus.Web.GridEX.Internal;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Windows.Forms.Design;
using System.Xml;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX.EditControls
{
	#region EditBase Clase base de los controles de edición de Grilla
	/// <summary>
	/// Represents the base class for all edit controls.
	/// </summary>
	public abstract partial class EditBase : WebControl, ICallbackEventHandler, IPostBackDataHandler, IPostBackEventHandler, JNSF
	{
		#region Private variables

		private string CallBackParam;

		private ControlsToUpdate _ControlsToUpdate;
		protected internal bool preRendered;

		private object isCallbackActive;
		private object manager;
		private bool _inPostDataLoad;
		private System.Timers.Timer timer;
		internal JNSAU _license;
		private object JNS_STATIC = new object();
		private string _error = string.Empty;

		// View state keys of the public properties.
		private const string JNS_AUTOPOSTBACK = "AutoPostBack";
		private const string JNS_CALLBACK_LOADING_TEXT = "CallBackLoadingText";
		private const string JNS_COLOR_SCHEME_FOLDER = "ColorSchemeFolderPath";
		private const string JNS_IMG_FOLDER = "ImagesFolderPath";
		private const string JNS_SCRIPT_FOLDER = "ScriptsFolderPath";
		private const string JNS_TEXT_ALIGN = "TextAlignment";
		private const string JNS_OPERATING_MODE = "OperationMode";
		private const string JNS_READONLY = "ReadOnly";
		private const string JNS_RIGHTTOLEFT = "RightToLeft";
		private const string JNS_VISUALSTYLE = "VisualStyle";

		// Node names of the callback answer: the root node and the node that echoes the event argument.
		private const string CALLBACK_EDITCONTROL_NODE = "xml";
		private const string CALLBACK_EVENTARGS_NODE = "clientstatexml";
		#endregion

		#region - Public properties -

		/// <summary>
		/// Gets or sets a value indicating whether a postback to the server automatically occurs when the value changes.
		/// </summary>
		[Description("Gets or sets a value indicating whether a postback to the server automatically occurs when the value changes.")]
		[DefaultValue(false)]
		public bool AutoPostBack
		{
			get
			{
				object o = ViewState[JNS_AUTOPOSTBACK];
				return o != null && (bool)o;
			}
			set
			{
				if (value == false)
					ViewState[JNS_AUTOPOSTBACK] = null;
				else ViewState[JNS_AUTOPOSTBACK] = value;
			}
		}
		/// <summary>
		/// Gets or sets the text to show when a callback operation is being executed.
		/// </summary>
		[Description("Gets or sets the text to show when a callback operation is being executed.")]
		[DefaultValue("Processing Request...")]
		public string CallBackLoadingText
		{
			get
			{
				String s = (string)ViewState[JNS_CALLBACK_LOADING_TEXT];
				if (!string.IsNullOrEmpty(s)) return s;
				return "Processing Request...";
			}
			set
			{
				if (string.Compare(value, "Processing Request...", true) == 0)
					ViewState[JNS_CALLBACK_LOADING_TEXT] = null;
				else ViewState[JNS_CALLBACK_LOADING_TEXT] = value;
			}

		}
		/// <summary>
		/// Gets or sets the path of the folder to use by default to retrieve the color schemes bundled with the control.
		/// </summary>
		[Obsolete("Default schemes are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ColorSchemeFolderPath
		{
			get
			{
				string s = (string)ViewState[JNS_COLOR_SCHEME_FOLDER];
				if (s != null) return s; return string.Empty;
			}
			set
			{
				if (value == null || value.Length == 0)
					ViewState[JNS_COLOR_SCHEME_FOLDER] = null;
				else ViewState[JNS_COLOR_SCHEME_FOLDER] = value;
			}
		}
		/// <summary>
		/// Gets the collection of the controls to update when a callback is processed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControlsToUpdate ControlsToUpdate
		{
			get { if (_ControlsToUpdate == null)_ControlsToUpdate = new ControlsToUpdate(); return _ControlsToUpdate; }
		}
		/// <summary>
		/// Gets or sets the path of the folder to use by default to retrieve the images bundled with the control.
		/// </summary>
		[Obsolete("Default images are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ImagesFolderPath
		{
			get
			{
				string s = (string)ViewState[JNS_IMG_FOLDER];
				if (s == null || s.Length == 0) return "~/Janus.Web.GridEX.v2/Janus.Web.GridEX/images";
				return s;
			}
			set
			{
				if (string.Compare(value, "~/Janus.Web.GridEX.v2/Janus.Web.GridEX/images", true) == 0)
					ViewState[JNS_IMG_FOLDER] = null;
				else ViewState[JNS_IMG_FOLDER] = value;
			}
		}

		internal string GetImagesUrl(string imageName)
		{
			return Page.ClientScript.GetWebResourceUrl(typeof(EditBase), string.Format("Janus.Web.GridEX.EditControls.Images.{0}", imageName));
		}
		/// <summary>
		/// Gets or sets the path of the folder to use by default to retrieve the scripts bundled with the control.
		/// </summary>
		[Obsolete("Default scripts are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ScriptsFolderPath
		{
			get
			{
				string s = (string)ViewState[JNS_SCRIPT_FOLDER];
				if (s != null) return s;
				return string.Empty;
			}
			set
			{
				if (value == null || value.Length == 0)
					ViewState[JNS_SCRIPT_FOLDER] = null;
				else
					ViewState[JNS_SCRIPT_FOLDER] = value;
			}
		}

		protected string GetScriptFileUrlEx(string scriptName)
		{
			return Page.ClientScript.GetWebResourceUrl(typeof(EditBase), string.Format("Janus.Web.GridEX.EditControls.Scripts.{0}", scriptName));
		}

		/// <summary>
		/// Gets or sets a value specifying how the text is aligned in the object.
		/// </summary>
		[Description("Gets or sets a value specifying how the text is aligned in the object.")]
		[DefaultValue(TextAlignment.Left)]
		public TextAlignment TextAlignment
		{
			get
			{
				object o = ViewState[JNS_TEXT_ALIGN];
				if (o != null) return (TextAlignment)o;
				return TextAlignment.Left;

			}
			set
			{
				if (!Enum.IsDefined(typeof(TextAlignment), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != TextAlignment)
				{
                    if (value == TextAlignment.Left)
					{
						ViewState[JNS_TEXT_ALIGN] = null;
					}
					else
					{
						ViewState[JNS_TEXT_ALIGN] = value;
					}
				}

			}

		}
		protected string GetTextAlignment()
		{
			return this.TextAlignment.ToString().ToLower();
		}
		/// <summary>
		/// Gets or sets the mode that will use the control to operate.
		/// </summary>
		[Description("Gets or sets the mode that will use the control to operate."), DefaultValue(OperationMode.Server)]
		public OperationMode OperationMode
		{
			get
			{
				object mode = ViewState[JNS_OPERATING_MODE];
				if (mode != null) return (OperationMode)mode;
				return OperationMode.Server;
			}
			set
			{
				if (!Enum.IsDefined(typeof(OperationMode), value))
					throw new InvalidEnumArgumentException();
				if (value == OperationMode.Server)
					ViewState[JNS_OPERATING_MODE] = null;
				else
					ViewState[JNS_OPERATING_MODE] = value;
			}
		}
		/// <summary>
		/// Indicates whether text in the edit box is read only.
		/// </summary>
		[Description("Indicates whether text in the edit box is read only."), DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				bool b = (bool)(ViewState[JNS_READONLY] == null ? false : ViewState[JNS_READONLY]);
				return b;
			}
			set
			{
				if (value != ReadOnly)
				{
					if (value == false)
						ViewState[JNS_READONLY] = null;
					else ViewState[JNS_READONLY] =
						value;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the control elements are aligned to support locales using right-to-left fonts.
		/// </summary>
		[Description("Gets or sets a value indicating whether the control elements are aligned to support locales using right-to-left fonts."), DefaultValue(false)]
		public bool RightToLeft
		{
			get
			{
				object o = ViewState[JNS_RIGHTTOLEFT];
				return o != null && (bool)o;
			}
			set
			{
				if (RightToLeft != value)
				{
					if (value == false)
						ViewState[JNS_RIGHTTOLEFT] = null;
					else
						ViewState[JNS_RIGHTTOLEFT] = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value specifying after which appearance style the control will be formatted.
		/// </summary>
		[Description("Gets or sets a value specifying after which appearance style the control will be formatted.")]
		[DefaultValue(VisualStyle.Office2003Blue)]
		public VisualStyle VisualStyle
		{
			get
			{
				object o = ViewState[JNS_VISUALSTYLE];
				if (o != null)
					return (VisualStyle)o;
				return VisualStyle.Office2003Blue;
			}
			set
			{
				if (value != VisualStyle)
				{
					if (!Enum.IsDefined(typeof(VisualStyle), value))
					{
						throw new InvalidEnumArgumentException();
					}
					if (value == VisualStyle.Office2003Blue)
					{
						ViewState[JNS_VISUALSTYLE] = null;
					}
					else
					{
						ViewState[JNS_VISUALSTYLE] = value;
					}
					ResetColorScheme();
				}
			}
		}
		#endregion

		#region - Protected properties -
		/// <summary>
		/// Gets a value indicating whether the control is in Design Mode environment or not.
		/// </summary>
		protected bool IsInDesignMode
		{
			get
			{
				if (Site != null) return Site.DesignMode;

				if (this.Context == null) return true;
				return false;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the control uses color scheme or not.
		/// </summary>
		protected bool UsesColorScheme
		{
			get
			{
				if (IsInDesignMode) return false;

				return VisualStyle != VisualStyle.Standard;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the control uses custom color scheme or not.
		/// </summary>
		protected bool UsesCustomScheme
		{
			get
			{
				return VisualStyle == VisualStyle.Custom;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the control uses design color scheme or not.
		/// </summary>
		protected bool UsesDesignColorScheme
		{
			get
			{
				if (!IsInDesignMode) return false;
				return VisualStyle != VisualStyle.Standard;
			}
		}
		protected internal virtual string InvalidEditControlCopy
		{
			get { return string.Empty; }
		}
		protected internal virtual string AJAXScriptID
		{
			get { return string.Format("__{0}AJAXHandler", ClientID); }
		}
		protected internal bool IsAJAXCallback
		{
			get
			{
				if (isCallbackActive == null && !IsInDesignMode)
					isCallbackActive = 
                        JanusCommon.IsAJAXCallback(this); 
				if (isCallbackActive == null) 
					return false;
				return (bool)isCallbackActive;
 
			}
		}

		protected internal object AjaxScriptManager
		{
			get
			{
				if (manager == null)
					manager = JanusCommon.GetScriptManager(this);
				return manager;
			}
		}
		#endregion
		#region - Events -
		#endregion
		#region - Constructor(s) and Finalizer(s) -
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EditBase"/> class.
		/// </summary>
		public EditBase()
		{
			ValidateLicense();			
		}
		#endregion

		#region - Public methods -
		#endregion
		#region - Private & internal members -
		private JNSAV GetLicenseInfo()
		{
			return _license.LicData;
		}

		private void OnLicenseTimerElapsed(object p, System.Timers.ElapsedEventArgs e)
		{
            new JNSCF().a(_license.LicData.DesignTime);
			this.timer.Enabled = false;
			this.timer.Dispose();
			this.timer = null;
		}
		#endregion
		#region - Licensing -
		/// <summary>
		/// Validates the license applied to the current control.
		/// </summary>
		protected virtual void ValidateLicense()
		{
			ValidateLicense(typeof(EditBase));
		}	
		/// <summary>
		/// Validates the specified license for the current control.
		/// </summary>
		/// <param name="editType">The edit type.</param>
		protected virtual void ValidateLicense(Type editType)
		{
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				LicenseContext oldContext;
				lock (typeof(LicenseManager))
				{
					oldContext = LicenseManager.CurrentContext;
					try
					{
						LicenseManager.CurrentContext = new JNSAY();
						LicenseManager.LockContext(JNS_STATIC);
						this._license = (JNSAU)LicenseManager.Validate(editType, this);
					}
					catch
					{
						this._license = new JNSBR().azi(editType) as JNSAU;
						if (this._license == null)
							this._license = new JNSAU(new JNSBR(), editType, true, false);
					}
					finally
					{
						LicenseManager.UnlockContext(JNS_STATIC);
						LicenseManager.CurrentContext = oldContext;
					}
				}
			}
			else
			{
				this._license = (JNSAU)(LicenseManager.Validate(editType, this));
				if (this._license != null && this._license.Trial && this._license.LicData != null && this._license.LicData.DesignTime)
				{
					this.timer = new System.Timers.Timer();
					this.timer.AutoReset = false;
					this.timer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnLicenseTimerElapsed);
					this.timer.Enabled = true;
					this.timer.Interval = 2000.0;
				}
			}

		}
		/// <summary>
		/// Strips carriage return and line feed characters from string.
		/// </summary>
		protected internal string StripNewLineCharacters(string value, string replace)
		{
			value = Page.Server.HtmlEncode(value);
			string s = new string(new[] { '\r', '\n' });
			value = value.Replace(s, replace);
			s = new string(new[] { '\r' });
			value = value.Replace(s, replace);
			s = new string(new[] { '\n' });
			value = value.Replace(s, replace);
			return value;
		}
		#endregion
		#region - Rendering -
		/// <summary>
		/// Renders the control to the specified HTML writer.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"/> object that receives the control content.</param>
		public override void RenderControl(HtmlTextWriter writer)
		{
			if (!preRendered)
			{
				OnPreRender(EventArgs.Empty);
			}
			base.RenderControl(writer);
		}
		/// <summary>
		/// Determines if color scheme should or should not be registered.
		/// </summary>
		protected virtual void RegisterEditControlColorScheme()
		{
		}
		/// <summary>
		/// Determines if client scripts should or should not be registered.
		/// </summary>
		protected virtual void RegisterEditControlScripts()
		{
		}
		protected virtual void RegisterEditControlDefinition()
		{
		}
		protected virtual void RegisterEditControlHiddenFields()
		{
		}
		/// <summary>
		/// Determines if default CSS definition should or should not be registered.
		/// </summary>
		protected virtual void RegisterEditControlCSSDefinition()
		{
		}
		private void StartupScript(string error)
		{
			if (Page.IsCallback) { return; }

			if (string.IsNullOrEmpty(error)) { return; }
			StringBuilder sbScript = new StringBuilder();
			sbScript.AppendFormat("<script type=\"text/javascript\">" +
				"alert('{0}');" +
				"</script>", error);
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "ValFunction",
														sbScript.ToString());
		}

		protected override void OnPreRender(EventArgs args)
		{
			_error = JNSBQ.a(this, InvalidEditControlCopy, this._license);
			if (Visible)
			{
				if (JanusClient.SupportsCss(this))
				{
					if (UsesColorScheme && !UsesCustomScheme)
					{
						RegisterEditControlColorScheme();
					}
					RegisterEditControlCSSDefinition();
				}
				if (JanusClient.SupportsScripts(this))
				{
					RegisterEditControlScripts();
					RegisterEditControlDefinition();
					RegisterEditControlHiddenFields();
				}
			}
			if (typeof(ICallbackEventHandler).IsAssignableFrom(GetType()))
			{
				Page.ClientScript.GetCallbackEventReference(this, string.Empty, string.Empty, string.Empty);
			}

			StartupScript(_error);

			Page.ClientScript.GetPostBackEventReference(this, string.Empty);
			Page.RegisterRequiresPostBack(this);
			Page.RegisterRequiresRaiseEvent(this);

			base.OnPreRender(args);
			preRendered = true;
		}

		#endregion
		#region - Client callbacks -
		/// <summary>
		/// Resets the color scheme of the control.
		/// </summary>
		protected virtual void ResetColorScheme()
		{
		}

		#region ASP.NET 2.0 Support members
		/// <summary>
		/// When implemented by a class, retrieves the value of the control form POST data, and additionally returns a value indicating whether the post-back data for the control should be processed.
		/// </summary>
		/// <param name="collection">The value of the input element with a NAME attribute equal to the value of the <paramref name="postDataKey"/> parameter in the form data.</param>
		/// <param name="postDataKey">The key identifier for the <see cref="T:System.Web.UI.IPostBackDataHandler"/> control.</param>
		protected virtual bool LoadPostData(string postDataKey, NameValueCollection collection)
		{
			return false;
		}

		WebControl JNSF.Control
		{
			get { return this; }
		}



		/// <summary>
		/// When implemented by a class, retrieves the value of the control form POST data, and additionally returns a value indicating whether the post-back data for the control should be processed.
		/// </summary>
		/// <param name="collection">The value of the input element with a NAME attribute equal to the value of the <paramref name="postDataKey"/> parameter in the form data.</param>
		/// <param name="postDataKey">The key identifier for the <see cref="T:System.Web.UI.IPostBackDataHandler"/> control.</param>
		/// <returns>
		/// true if the post-back data for the control should be processed; otherwise, false.
		/// </returns>
		bool IPostBackDataHandler.LoadPostData(String postDataKey, NameValueCollection collection)
		{
			if (IsAJAXCallback && _inPostDataLoad)
			{
				// Post data was already loaded during this async callback.
				return false;
			}
			bool result = LoadPostData(postDataKey, collection);
			this.Page.RegisterRequiresPostBack(this);
			_inPostDataLoad = true;
			return result;
		}

		/// <summary>
		/// When implemented by a class, signals the <see cref="T:System.Web.UI.IPostBackDataHandler"/> control to notify the ASP.NET application that the state of the control has changed.
		/// </summary>
		protected virtual void RaisePostDataChangedEvent()
		{
		}
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			RaisePostDataChangedEvent();
		}

		/// <summary>
		/// When implemented by a class, enables a server control to process an event raised when a form is posted to the server.
		/// </summary>
		/// <param name="eventArgument">A <see cref="T:System.String"/> that represents an optional event argument to be passed to the event handler.</param>
		protected virtual void RaisePostBackEvent(string eventArgument)
		{
		}
		void IPostBackEventHandler.RaisePostBackEvent(String eventArgument)
		{
			RaisePostBackEvent(eventArgument);
		}
		#endregion
		private void AddInnerControl2ParentDocument(XmlDocument doc)
		{
			JanusCallBack.UpdateControls(_ControlsToUpdate, doc);
		}
		protected internal virtual void CallBackCoreInfo(XmlDocument doc)
		{
		}
		protected internal virtual string CallBackResult(String eventArgument, String[] data)
		{
			XmlDocument xmldoc = new XmlDocument();
			XmlNode xmlEditControl = xmldoc.CreateNode(XmlNodeType.Element, CALLBACK_EDITCONTROL_NODE, "");
			xmldoc.AppendChild(xmlEditControl);
			XmlNode xmlEventArgs = xmldoc.CreateNode(XmlNodeType.Element, CALLBACK_EVENTARGS_NODE, "");
			XmlNode xmlEventArgsValue = xmldoc.CreateNode(XmlNodeType.Text, "", "");
			xmlEventArgsValue.Value = eventArgument;
			xmlEventArgs.AppendChild(xmlEventArgsValue);
			xmlEditControl.AppendChild(xmlEventArgs);
			for (int i = 0; i < data.Length; i += 2)
			{
				XmlNode xmldataNode = xmldoc.CreateNode(XmlNodeType.Element, data[i], "");
				xmlEditControl.AppendChild(xmldataNode);
				XmlNode xmldataNodeValue = xmldoc.CreateNode(XmlNodeType.CDATA, "", "");
				xmldataNodeValue.Value = data[i + 1];
				xmldataNode.AppendChild(xmldataNodeValue);
			}
			this.AddInnerControl2ParentDocument(xmldoc);
			CallBackCoreInfo(xmldoc);
			StringWriter strw = new StringWriter();
			XmlTextWriter xmlw = new XmlTextWriter(strw);
			xmldoc.WriteTo(xmlw);
			return strw.ToString();
		}
		protected virtual string RaiseCallBackEvent(String eventArgument)
		{
			return CallBackResult(eventArgument, new string[0]);
		}
		String ICallbackEventHandler.GetCallbackResult()
		{
			string callReult = null;
			callReult = RaiseCallBackEvent(CallBackParam);
			return callReult;
		}
		void ICallbackEventHandler.RaiseCallbackEvent(String eventArgument)
		{
			CallBackParam = eventArgument;
		}


		#endregion
	}

	#endregion
}
