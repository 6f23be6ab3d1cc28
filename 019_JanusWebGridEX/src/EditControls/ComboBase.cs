/*
 * Server control that renders a combo box: a text input and a drop-down button inside a one-row
 * table, backed by a GridEXDropDown that holds the list's rows and binding members. Most settings
 * live in ViewState; a default value is stored as null, so only non-default values travel in
 * ViewState. OnPreRender copies font and style onto the drop-down and registers hidden fields and
 * scripts, and Render then writes the markup. Client callbacks arrive through
 * ICallbackEventHandler: the argument is stored first and answered later as an XML document that
 * subclasses can extend. Custom callbacks raise CustomCallBack and then rebuild the drop-down's
 * rows into the reply.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Resources;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;
using Janus.Web.GridEX.EditControls.Internal;
using Janus.Web.GridEX.Internal;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.Xml;

namespace Janus.Web.GridEX.EditControls
{
	/// <exclude/>
	/// <summary>
	/// Define a simple base class for the editing controls.
	/// </summary>
	public abstract class ComboBase : EditBaseBound, ICallbackEventHandler
	{
		/// <summary>
		/// File name of the drop-down button image, matching the DefaultValue given on
		/// DropDownImage.
		/// </summary>
		protected const string defaultDropDownImage = "jsDropDown.gif";
		
        /// <summary>
        /// Created lazily by the ControlsToUpdate getter, so it stays null until that getter is
        /// first read.
        /// </summary>
        private ControlsToUpdate _controlsToUpdate;

		/// <summary>
		/// A GridEXDropDown object with holds the collection of items to show into the drop down object of a combo box.
		/// </summary>
		protected internal GridEXDropDown dropDown;

		/// <summary>
		/// Suffixes, after a ClientID, of the hidden fields a combo posts back: the drop-down's values, the combo's
		/// value and the edit action.
		/// </summary>
		protected const string ComboBaseValueFieldSuffix = "_Values";
		/// <summary>
		/// The edit-action suffix is a constant; the combo-value suffix below is a readonly
		/// instance field.
		/// </summary>
		protected const string ComboBaseEditActionFieldSuffix = "_EditAction";
		protected readonly string ComboValueFieldSuffix = "_Value";
        /// <summary>
        /// Built on first read of Appearance from the current VisualStyle, and reset to null by
        /// ResetColorScheme so that it is rebuilt.
        /// </summary>
        private Internal.ComboBaseScheme _appearance;
        /// <summary>
        /// Set at the end of OnPreRender; Render checks it and runs OnPreRender itself when it is
        /// still false.
        /// </summary>
        private bool _isPrerendered;
        /// <summary>
        /// Set only by ICallbackEventHandler.RaiseCallbackEvent, so IsCallBack is true only for the
        /// control that is the target of the callback.
        /// </summary>
        private bool _isCallBack;
        /// <summary>
        /// Argument saved by RaiseCallbackEvent and read back by GetCallbackResult, which ASP.NET
        /// calls afterwards in the same request.
        /// </summary>
        private string _args = String.Empty;

        /// <summary>
        /// Holds the data of the client state for an asynchronous call back.
        /// </summary>
        protected internal string edata = String.Empty;

        /// <summary>
        /// Collects the color-scheme CSS URL during an AJAX callback, where
        /// RegisterEditControlColorScheme appends to this instead of registering the file with the
        /// page.
        /// </summary>
        protected StringBuilder cssFile = new StringBuilder();
        /// <summary>
        /// Render adds height 100% to the inner table only when this is true and the browser check
        /// passes; derived controls can clear it.
        /// </summary>
        protected bool includeHeight=true;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBase"/> class.
		/// </summary>
		public ComboBase()
		{
		}

        /// <summary>
        /// The outer element is a div, matching the div that Render opens itself after
        /// AddAttributesToRender.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        #region Public members

		/// <summary>
        /// Gets or sets a value indicating whether a postback to the server automatically occurs when the user changes the selection. 
        /// </summary>
        /// <remarks>
        /// If this property is false, any changes to the user must call the Update method in order to be
        /// updated into the data source.
        /// </remarks>
        [Description("Gets or sets a value indicating whether a postback to the server automatically occurs when the user changes the selection.")]
        [DefaultValue(false)]
        public bool AutoPostBack
        {
            // An unset entry reads as false.
            get
            {
                object autoPostBack = ViewState[EncodedStrings.Decode("ᒪᓞᓝᓘᒹᓘᓜᓝᒫᓊᓌᓔ")];
                return autoPostBack != null ? (bool)autoPostBack : false;
            }
            set
            {
                // Writes only on a change, and storing false as null removes the entry, so the
                // default costs nothing in ViewState.
                if (value != this.AutoPostBack)
                {
                    if (value == false)
                    {
                        ViewState[EncodedStrings.Decode("ᒪᓞᓝᓘᒹᓘᓜᓝᒫᓊᓌᓔ")] = null;
                    }
                    else
                    {
                        ViewState[EncodedStrings.Decode("ᒪᓞᓝᓘᒹᓘᓜᓝᒫᓊᓌᓔ")] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to show when a callback operation is being executed.
        /// </summary>
        [DefaultValue("Processing Request...")]
        [Description("Gets or sets the text to show when a callback operation is being executed.")]
        public string CallBackLoadingText
        {
            // An unset or empty entry falls back to the built-in default text.
            get
            {
                string s = (string)ViewState[EncodedStrings.Decode("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒽᓎᓡᓝ")];
                if(!String.IsNullOrEmpty(s))
                    return s;
                return EncodedStrings.Decode("ᒹᓛᓘᓌᓎᓜᓜᓒᓗᓐᒉᒻᓎᓚᓞᓎᓜᓝᒗᒗᒗ");
            }
            set
            {
                // The match ignores case, so any casing of the default text clears the entry
                // instead of storing it; the getter then returns the default.
                if(String.Compare(value, EncodedStrings.Decode("ᒹᓛᓘᓌᓎᓜᓜᓒᓗᓐᒉᒻᓎᓚᓞᓎᓜᓝᒗᒗᒗ"), true) == 0)
                    ViewState[EncodedStrings.Decode("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒽᓎᓡᓝ")] = null;
                else
                    ViewState[EncodedStrings.Decode("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒽᓎᓡᓝ")] = value;
            }
        }
        
        ///<summary>
        /// Gets or sets a value containing the image to use as the callback processing indicator.
        /// </summary>
        [Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Gets or sets a value containing the image to use as the callback processing indicator.")]
        [DefaultValue("jsloading.gif")]
        public string CallBackLoadingImage
        {
            // Same pattern as CallBackLoadingText: empty or unset returns the built-in default
            // image name.
            get
            {
                string s = (string)ViewState[EncodedStrings.Decode("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ")];
                if(!String.IsNullOrEmpty(s))
                    return s;
                return EncodedStrings.Decode("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ");
            }
            set
            {
                // A value matching the default ignoring case clears the entry.
                if(String.Compare(value, EncodedStrings.Decode("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ"), true) == 0)
                    ViewState[EncodedStrings.Decode("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ")] = null;
                else
                    ViewState[EncodedStrings.Decode("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ")] = value;
            }
        }
        
        /// <summary>
        /// The default name is resolved to a full URL through GetImageUrl. Any other value is
        /// returned exactly as set, so a custom image must already be a usable URL. This comparison
        /// is case-sensitive, unlike the setter, but the setter never stores a value that matches
        /// the default.
        /// </summary>
        private string CallBackLoadingImageInternal
        {
            get
            {
                if(CallBackLoadingImage == EncodedStrings.Decode("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ"))
                    return this.GetImageUrl(EncodedStrings.Decode("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ"));
                
                return CallBackLoadingImage;
            }
        }
        
        /// <summary>
        /// Script that adds, once per ClientID, a loading box to the page body: the loading image
        /// followed by the loading text. The box is placed at -100px/-100px, off screen, until
        /// client code moves it.
        /// </summary>
        internal string CallBackImageScript
        {
            get
            {
                // The document.getElementById check on the "_cbndiv" id keeps the box from being
                // created twice when the script runs again.
                string script = 
                    "<script language=\"javascript\">\r\n<!--\r\n" + 
                    "if(document.getElementById(\"" + this.ClientID + "_cbndiv\") == null)\r\n" +
                    "{\r\n" +
                    "var obj_img = document.createElement(\"IMG\");\r\n" +
                    "var obj_div = document.createElement(\"DIV\");\r\n" +
                    "var loadingText = document.createTextNode(\"\");\r\n" +
                    "loadingText.data = unescape(\"" + System.Web.HttpUtility.UrlEncode(this.CallBackLoadingText).Replace("+", "%20") + "\");\r\n" +
                    "obj_img.src=\"" + this.CallBackLoadingImageInternal + "\";\r\n" +
                    "obj_img.id=\"" + this.ClientID + "_cbimg\";\r\n" +
                    "obj_img.align=\"absmiddle\";\r\n" +
                    "obj_img.style.padding=\"4px\";\r\n" +            
                    "obj_div.appendChild(obj_img);\r\n" +
                    "obj_div.appendChild(loadingText);\r\n" +
                    "obj_div.id=\"" + this.ClientID + "_cbndiv\";\r\n" +
                    "obj_div.style.position=\"absolute\";\r\n" +
                    "obj_div.style.backgroundColor=\"#FFFBC4\";\r\n" +
                    "obj_div.style.borderWidth=\"1px\";\r\n" +
                    "obj_div.style.borderColor=\"#FF6600\";\r\n" +
                    "obj_div.style.borderStyle=\"solid\";\r\n" +
                    "obj_div.style.width=\"auto\";\r\n" +
                    "obj_div.style.top=\"-100px\";\r\n" +
                    "obj_div.style.left=\"-100px\";\r\n" +
                    "obj_div.style.fontFamily=\"Arial, Tahoma, Helvetica, Segoe WP, Verdana\";\r\n" +
                    "obj_div.style.fontSize=\"9pt\";\r\n" +
                    "document.body.appendChild(obj_div);\r\n" +
                    "}\r\n" +
                    "// -->\r\n</script>";

                // The whole script block is returned HTML-encoded, not as raw markup.
                return System.Web.HttpUtility.HtmlEncode(script);
            }
        }

        /// <summary>
        /// Gets or sets a value specifying the style of the combo box.
        /// </summary>
        [Description("Gets or sets a value specifying the style of the combo box.")]
        [DefaultValue(ComboStyle.Combo)]
        public ComboStyle ComboStyle
        {
            // Combo is the default when no entry is stored.
            get
            {
                object o = ViewState[EncodedStrings.Decode("ᒬᓘᓖᓋᓘᒼᓝᓢᓕᓎ")];
                if (o != null)
                    return (ComboStyle)o;
                return ComboStyle.Combo;
            }
            set
            {
                // Values outside the ComboStyle enum throw InvalidEnumArgumentException before
                // anything is stored.
                if (!System.Enum.IsDefined(typeof(ComboStyle), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                
                // Combo is stored as null. Typing in the drop-down is allowed only for Combo, so
                // switching styles keeps the drop-down's AllowTyping in step. Reading DropDownList
                // here may create the child controls.
                if (value != this.ComboStyle)
                {
                    if (value == ComboStyle.Combo)
                        ViewState[EncodedStrings.Decode("ᒬᓘᓖᓋᓘᒼᓝᓢᓕᓎ")] = null;
                    else
                        ViewState[EncodedStrings.Decode("ᒬᓘᓖᓋᓘᒼᓝᓢᓕᓎ")] = value;
                    DropDownList.AllowTyping = value == ComboStyle.Combo;
                }
            }
        }

        /// <summary>
        /// Gets the ControlsToUpdate object. 
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlsToUpdate ControlsToUpdate
        {
            // Lazily created, so reading this property always gives a non-null object.
            get
            {
                if (this._controlsToUpdate == null)
                {
                    this._controlsToUpdate = new ControlsToUpdate();
                }
                return this._controlsToUpdate;
            }
        }

        /// <summary>
        /// Key object for the control's Events list; using one static instance lets add, remove and
        /// raise all find the same handler entry.
        /// </summary>
        private static readonly object CustomCallBackEvent = new object();

        /// <summary>
        /// Occurs after the DoCustomCallBack client-side method was called.
        /// </summary>
        [Description("Occurs after the DoCustomCallBack client-side method was called.")]
        public event CustomCallBackEventHandler CustomCallBack
        {
            add
            {
                this.Events.AddHandler(CustomCallBackEvent, value);
            }

            remove
            {
                this.Events.RemoveHandler(CustomCallBackEvent, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="CustomCallBack"/> event.
        /// </summary>
        /// <param name="e">CustomCallBackEventArgs instance containing the event data.</param>
        protected virtual void OnCustomCallBack(CustomCallBackEventArgs e)
        {
            // Handlers are stored in the Events list under CustomCallBackEvent, so nothing runs
            // when none were added.
            CustomCallBackEventHandler handler = (CustomCallBackEventHandler)this.Events[CustomCallBackEvent];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Handles a custom callback. The command is the second colon-separated part of the
        /// argument; for "x:refresh:y" it is "refresh", and an argument with no colon has no second
        /// part. The event is raised first, so handlers can change the drop-down's data before it
        /// is rebuilt.
        /// </summary>
        protected internal virtual string[] OnCustomCallBack(string eventArgument)
        {
            string[] sr = new string[0];
            string cmd = eventArgument.Split(':')[1];

            OnCustomCallBack(new CustomCallBackEventArgs(cmd, edata));

            // Builds the stream with every row instead of only the visible ones. The flags are
            // restored afterwards, and the rows are cleaned up once the stream string has been
            // taken.
            DropDownList.isbuild = true;
            DropDownList.buildvisibleonly = false;
            string res = DropDownList.BuildStream();
            DropDownList.CleanUpRows();
            DropDownList.isbuild = false;
            DropDownList.buildvisibleonly = true;
            string height = DropDownList.rowsHeight.ToString();

            // The result is two name/value pairs in the layout CallBackResult expects: the built
            // rows, then the row height taken after the build.
            sr = new string[4];
            sr[0] = EncodedStrings.Decode("ᒱᒽᒶᒵ");
            sr[1] = res;
            sr[2] = EncodedStrings.Decode("ᒼᒬᒻᒲᒹᒽ");
            sr[3] = height;
            return sr;
        }

        /// <summary>
        /// Gets or sets the name of a list in a data source for which the drop down list displays its data. 
        /// </summary>
        [Description("Gets or sets the name of a list in a data source for which the drop down list displays its data.")]
        [DefaultValue("")]
        public string DataMember
        {
            // DataMember, DisplayMember, ImageMember and ValueMember keep no state of their own;
            // each reads and writes the drop-down's property of the same name.
            get
            {
                return DropDownList.DataMember;
            }
            set
            {
                DropDownList.DataMember = value;
            }
        }

        /// <summary>
        /// Gets or sets a string that specifies the property of the data source whose contents you want to display. 
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets a string that specifies the property of the data source whose contents you want to display.")]
        public string DisplayMember
        {
            get
            {
                return DropDownList.DisplayMember;
            }
            set
            {
                DropDownList.DisplayMember = value;
            }
        }

        /// <summary>
        /// Gets the GridEXDropDown object associated to the control. The control will attach a collection of items used to show up into the drop down object of the combo box.
        /// </summary>
        [Description("Gets the GridEXDropDown object associated to the control.")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public GridEXDropDown DropDownList
        {
            // EnsureChildControls is expected to create dropDown; until then this getter returns
            // null if it does not.
            get
            {
                if (this.dropDown == null)
                    this.EnsureChildControls();
                return this.dropDown;
            }
        }

        /// <summary>
        /// Gets or sets a value containing the image to use as a dropdown button indicator. 
        /// </summary>
        [Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("jsDropDown.gif")]
        [Description("Gets or sets a value containing the image to use as a dropdown button indicator.")]
        public string DropDownImage
        {
            // Same default-as-null pattern as CallBackLoadingImage, for the drop-down button
            // image.
            get
            {
                string s = (string)ViewState[EncodedStrings.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒲᓖᓊᓐᓎ")];
                if(!String.IsNullOrEmpty(s))
                    return s;
                return EncodedStrings.Decode("ᓓᓜᒭᓛᓘᓙᒭᓘᓠᓗᒗᓐᓒᓏ");
            }
            set
            {
                if(String.Compare(value, EncodedStrings.Decode("ᓓᓜᒭᓛᓘᓙᒭᓘᓠᓗᒗᓐᓒᓏ"), true) == 0)
                    ViewState[EncodedStrings.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒲᓖᓊᓐᓎ")] = null;
                else
                    ViewState[EncodedStrings.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒲᓖᓊᓐᓎ")] = value;
            }
        }
        
        /// <summary>
        /// Turns the default image name into a full URL with GetImageUrl; a custom value is
        /// returned exactly as set.
        /// </summary>
        internal string DropDownImageInternal
        {
            get
            {
                if(DropDownImage == EncodedStrings.Decode("ᓓᓜᒭᓛᓘᓙᒭᓘᓠᓗᒗᓐᓒᓏ"))
                    return this.GetImageUrl(EncodedStrings.Decode("ᓓᓜᒭᓛᓘᓙᒭᓘᓠᓗᒗᓐᓒᓏ"));
                
                return DropDownImage;
            }
        }
        
        /// <summary>
        /// Gets or sets a value containing the image to use as a hot dropdown button indicator.
        /// </summary>
        [Description("Gets or sets a value containing the image to use as a hot dropdown button indicator.")]
        [Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        public string DropDownHotImage
        {
            // No default image: unset, null and empty all read as an empty string, which Render
            // treats as "no hover image".
            get
            {
                string s = (string)ViewState[EncodedStrings.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒱᓘᓝᒲᓖᓊᓐᓎ")];
                if(!String.IsNullOrEmpty(s))
                    return s;
                return String.Empty;
            }
            set
            {
                if(String.IsNullOrEmpty(value))
                    ViewState[EncodedStrings.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒱᓘᓝᒲᓖᓊᓐᓎ")] = null;
                else
                    ViewState[EncodedStrings.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒱᓘᓝᒲᓖᓊᓐᓎ")] = value;
            }
        }
        
        /// <summary>
        /// Unlike DropDownImageInternal, this always goes through GetImageUrl, even for custom
        /// values.
        /// </summary>
        internal string DropDownHotImageInternal
        {
            get
            {
                return this.GetImageUrl(this.DropDownHotImage);
            }
        }

        /// <summary>
        /// Serializes the whole DropDownList as a single named property in layout text. The setter
        /// reads that same property name back onto the existing drop-down object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string LayoutData
        {
            get
            {
                PropertyValue dpv = new PropertyValue(EncodedStrings.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒵᓊᓢᓘᓞᓝ"), this.DropDownList);
                JanusLayoutWriter jlw = new JanusLayoutWriter(dpv, false);
                return jlw.ToString();
            }
            set
            {
                // A null value leaves the drop-down unchanged, as does the value compared against
                // here.
                if (value != null && value != EncodedStrings.Decode(""))
                {
                    try
                    {
						JanusLayoutReader jlr = JanusLayoutReader.FromString(value);
						PropertyValue dpv = jlr[EncodedStrings.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒵᓊᓢᓘᓞᓝ")];
						// If the text lacks the drop-down entry, nothing is applied and no error
						// is raised.
						if(dpv != null)
							dpv.DeserializeObject(this.DropDownList);
                    }
                    catch 
					{
						// Any exception from parsing or applying the layout surfaces as an
						// InvalidOperationException with a fixed message; the original exception
						// is not attached.
						throw new InvalidOperationException(EncodedStrings.Decode("ᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊᒉᓜᓝᓛᓎᓊᓖᒉᓒᓜᒉᓒᓗᓟᓊᓕᓒᓍᒉᓘᓛᒉᓌᓘᓛᓛᓞᓙᓝᓎᓍᒗ"));
					}
                }
            }
        }
        
        /// <summary>
        /// Passes straight through to LayoutData in both directions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] 
        [Browsable(false)]
        public string UseLayoutData
        {
            get
            {
                return this.LayoutData;
            }
            set
            {
                this.LayoutData = value;
            }
        }

        /// <summary>
        /// Gets or sets a string that specifies the property of the data source whose image you want to display. 
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets a string that specifies the property of the data source whose image you want to display.")]
        public string ImageMember
        {
            get
            {
                return DropDownList.ImageMember;
            }
            set
            {
                DropDownList.ImageMember = value;
            }
        }

        /// <summary>
        /// Image shown inside the text box. Here it is always empty; Render adds the background
        /// image and left padding only when an override returns text.
        /// </summary>
        internal virtual string Image
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the mode that will use the control to operate.
        /// </summary>
        [Description("Gets or sets the mode that will use the control to operate.")]
        [DefaultValue(OperationMode.Server)]
        public OperationMode OperationMode
        {
            // Server is the default when no entry is stored.
            get
            {
                object o = ViewState[EncodedStrings.Decode("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ")];
                if (o != null)
                    return (OperationMode)o;
                return OperationMode.Server;
            }
            set
            {
                // Invalid enum values throw. Unlike ComboStyle, this writes on every set without
                // comparing to the current value; Server is stored as null.
                if (!System.Enum.IsDefined(typeof(OperationMode), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();

                if (value == OperationMode.Server)
                    ViewState[EncodedStrings.Decode("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ")] = null;
                else
                    ViewState[EncodedStrings.Decode("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ")] = value;
            }
        }

        /// <summary>
        /// Gets or sets the text of the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Text
        {
            // Empty and null both clear the entry and read back as String.Empty, so this never
            // returns null.
            get
            {
                string s = (string)ViewState[EncodedStrings.Decode("ᒽᓎᓡᓝ")];
                if(!String.IsNullOrEmpty(s))
                    return s;
                return String.Empty;
            }
            set
            {
                if(String.IsNullOrEmpty(value))
                    ViewState[EncodedStrings.Decode("ᒽᓎᓡᓝ")] = null;
                else
                    ViewState[EncodedStrings.Decode("ᒽᓎᓡᓝ")] = value;
            }
        }

        /// <summary>
        /// Gets or sets a string that specifies the property of the data source from which to render the value. 
        /// </summary>
        /// <remarks>For example. If you have an Id and Employer property, but only want to show the Employer names, you have to set this property to Employer. However, the Id property value will still be assiged to the control.</remarks>
        [DefaultValue("")]
        [Description("Gets or sets a string that specifies the property of the data source from which to render the value.")]
        public string ValueMember
        {
            get
            {
                return DropDownList.ValueMember;
            }
            set
            {
                DropDownList.ValueMember = value;
            }
        }
        #endregion

        #region Base implementation

        /// <summary>
        /// Height and TabIndex are cleared so the base class does not write them on the outer div,
        /// then restored. Render writes the tab index on the input instead, and sizes the table
        /// with percentages.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter output)
        {
            Unit h = this.Height;
            this.Height = Unit.Empty;
            short tab = TabIndex;
            this.TabIndex = 0;

            base.AddAttributesToRender(output);

            // The restore must follow the base call; without it, the control would keep a zero tab
            // index and an empty height after rendering.
            this.TabIndex = tab;
            this.Height = h;
		}

        /// <summary>
        /// Hook for derived controls; the base does nothing. OnValueChangedGEX lets
        /// assembly-internal code trigger it.
        /// </summary>
        protected virtual void OnValueChanged()
        {

        }
        internal void OnValueChangedGEX()
        {
            this.OnValueChanged();
        }

        #region Appearance Management
        internal Internal.ComboBaseScheme Appearance
        {
            get
            {
                // Created on first use with the current VisualStyle, so a later VisualStyle change
                // takes effect only after ResetColorScheme clears this field.
                if(this._appearance == null)
                    this._appearance = new Internal.ComboBaseScheme(this, this.VisualStyle);
                return this._appearance;
            }
        }

        /// <summary>
        /// Script block id derived from ClientID, used when scripts are registered with the AJAX
        /// script manager.
        /// </summary>
        protected internal override string AJAXScriptID
        {
            get
            {
                return string.Format(EncodedStrings.Decode("ᓌᓘᓖᓋᓘᒪᒳᒪᓁᓤᒙᓦ"),this.ClientID);
            }
        }

        protected override void RegisterEditControlScripts()
        {
            // During an AJAX callback the script include is built into a StringBuilder and handed
            // to the AJAX script manager. Otherwise the script file is registered only for
            // browsers that pass the up-level check, and a null list is passed for the rest.
            if (this.IsAJAXCallback)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(EncodedStrings.Decode("ᒐᓤᒙᓦᒐ"),this.GetScriptFileUrlEx(EncodedStrings.Decode("ᓐᓛᓒᓍᒮᓁᓎᓍᓒᓝᒗᓓᓜ")));
                JanusCommon.RegisterAJAXClientScripts(this.AjaxScriptManager, this, typeof(ComboBase), AJAXScriptID, sb);
            }
            else
            {
                string[] scripts = null;
                if (JanusClient.SupportsUpLevelScripts(this))
                {
                    scripts = new string[1];
                    scripts[0] = this.GetScriptFileUrlEx(EncodedStrings.Decode("ᓐᓛᓒᓍᒮᓁᓎᓍᓒᓝᒗᓓᓜ"));
                }
                JanusClient.RegisterScripts(this, scripts, EncodedStrings.Decode("ᓓᓊᓗᓞᓜᒣᓐᓛᓒᓍᓎᓡᒣᓎᓍᓒᓝ"));
            }
        }

        /// <summary>
        /// A Default visual style is replaced by Office2003Blue. The cached appearance is dropped
        /// so the next Appearance read builds a scheme for the current style.
        /// </summary>
        protected override void ResetColorScheme()
        {
            base.ResetColorScheme();
            if (this.VisualStyle == VisualStyle.Default)
            {
                this.VisualStyle = VisualStyle.Office2003Blue;
            }
            _appearance = null;
        }

        /// <summary>
        /// The scheme's CSS comes from an embedded web resource. During an AJAX callback its URL is
        /// collected in cssFile instead of being registered with the page.
        /// </summary>
        protected override void RegisterEditControlColorScheme()
        {
            if (this.Appearance != null)
            {
                string fileUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(ComboBase), this.Appearance.GetWebResourceFolderUrl());
                if (this.IsAJAXCallback)
                {
                    this.cssFile.Append(fileUrl);
                }
                else
                    JanusClient.RegisterColorSchemeFile(this, fileUrl);
            }
        }

        #endregion

        /// <summary>
        /// Registers the scripts to initialize the combo control.
        /// </summary>
        protected virtual void RegisterComboBaseValue()
        {
        }

        /// <summary>
        /// Copies the combo's font, visual style and visibility onto the drop-down before its own
        /// rendering. The font is merged, and when the merge leaves the drop-down without font
        /// names, the combo's names are copied over.
        /// </summary>
        protected override void OnPreRender(EventArgs args)
        {
            this.DropDownList.DropDownEnabled = true;
            this.DropDownList.Font.MergeWith(this.Font);
            if (this.DropDownList.Font.Names.Length == 0 && this.Font.Names.Length > 0)
                this.DropDownList.Font.Names = this.Font.Names;
            this.DropDownList.Visible = true;
            this.DropDownList.VisualStyle = this.VisualStyle;
            // The hidden field holding Text is added only for up-level browsers in Combo style. It
            // goes through the AJAX manager during a callback and through ClientScript otherwise.
            // RegisterComboBaseValue is called only for up-level browsers.
            if (JanusClient.SupportsUpLevelScripts(this))
            {
                if (this.ComboStyle == ComboStyle.Combo)
                {
                    if (this.IsAJAXCallback)
                        JanusCommon.RegisterAJAXHiddenField(this.AjaxScriptManager, this, string.Format(EncodedStrings.Decode("ᓤᒙᓦᓈᓝᓎᓡᓝ"), this.ClientID), this.Text);
                    else
                        this.Page.ClientScript.RegisterHiddenField(this.ClientID + EncodedStrings.Decode("ᓈᓝᓎᓡᓝ"), this.Text);
                }
                this.RegisterComboBaseValue();
            }

            base.OnPreRender(args);

            // Marks pre-render as done so Render does not run OnPreRender a second time.
            this._isPrerendered = true;
        }
		
        /// <summary>
        /// Adds attributes for one drop-down row: its ValueMember value as the value attribute,
        /// then a second attribute from its DisplayMember value. A null value for either member
        /// adds no attribute for it.
        /// </summary>
        protected virtual void AddDropDownAttributeCore(HtmlTextWriter writer,GridEXRow row)
        {
            object o = row.GetValue(this.ValueMember);
            if (!JNSBQ.IsNull(o))
                writer.AddAttribute(HtmlTextWriterAttribute.Value, JNSBQ.ConvertToString(o), true);

            o = row.GetValue(this.DisplayMember);
            if (!JNSBQ.IsNull(o))
                writer.AddAttribute(EncodedStrings.Decode("ᓍᓖ"), JNSBQ.ConvertToString(o), true);
        }

        /// <summary>
        /// Internal entry point so code in the same assembly can reach the protected virtual
        /// override.
        /// </summary>
        internal void AddDropDownAttributeCore1(HtmlTextWriter writer, GridEXRow row)
        {
            this.AddDropDownAttributeCore(writer, row);
        }

        #region Rendering Methods

        /// <summary>
        /// Both ids are built from the drop-down's ClientID, not the combo's, so client script
        /// finds these elements by the drop-down's id.
        /// </summary>
        protected virtual string ComboButtonID
        {
            get
            {
                return string.Format(EncodedStrings.Decode("ᓤᒙᓦᓈᓋᓞᓝᓝᓘᓗ"),this.DropDownList.ClientID);
            }
        }

        protected virtual string ComboTextBoxID
        {
            get
            {
                return string.Format(EncodedStrings.Decode("ᓤᒙᓦᓈᓝᓎᓡᓝᓋᓘᓡ"),this.DropDownList.ClientID);
            }
        }

        /// <summary>
        /// Writes the outer div, then a one-row table with a text-input cell and a drop-down button
        /// cell, then the control's contents. Attribute calls must come before the RenderBeginTag
        /// they belong to, because the writer attaches pending attributes to the next tag it opens.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            try
            {
                // Covers rendering outside the normal page lifecycle, where OnPreRender would not
                // have run yet.
                if (!this._isPrerendered)
                    OnPreRender(EventArgs.Empty);

                AddAttributesToRender(writer);
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
				
                // A copy of ControlStyle is applied to both the table and the input; an empty
                // style adds nothing.
                GridEXFormatStyle cStyle = new GridEXFormatStyle();
                cStyle.CopyFrom(this.ControlStyle);
				
                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Percentage(100).ToString());
                if (JanusClient.SupportsIE50(this) && includeHeight)
                    writer.AddAttribute(HtmlTextWriterAttribute.Height, Unit.Percentage(100).ToString());

                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
                writer.AddStyleAttribute(EncodedStrings.Decode("ᓝᓊᓋᓕᓎᒖᓕᓊᓢᓘᓞᓝ"), EncodedStrings.Decode("ᓏᓒᓡᓎᓍ"));
                writer.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, EncodedStrings.Decode("ᓌᓘᓕᓕᓊᓙᓜᓎ"));
                if(!cStyle.IsEmpty)
                    cStyle.AddAttributesToRender(writer);

                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                writer.AddAttribute(HtmlTextWriterAttribute.Width, EncodedStrings.Decode("ᒓ"));
                writer.AddAttribute(HtmlTextWriterAttribute.Nowrap, EncodedStrings.Decode("ᓝᓛᓞᓎ"));
                // Text cell styling has three cases. A color or custom scheme gives a CSS class:
                // the drop-down's editor item for a custom scheme, otherwise scheme element 0. A
                // design-time scheme gives inline styles for element 0. With no scheme, an inline
                // 3px border in the ControlDark color is used.
                if (this.UsesColorScheme || this.UsesDesignColorScheme)
                {
                    if (this.UsesColorScheme || UsesCustomScheme)
                    {
                        if (this.UsesCustomScheme)
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, this.DropDownList.SchemeItems[GridEXSchemeItem.DropDownEditor]);
                        }
                        else
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, this.Appearance.GetSchemeElement(0));
                    }
                    else if (this.UsesDesignColorScheme)
                    {
                        GridEXFormatStyle textbox = new GridEXFormatStyle();
                        this.Appearance.GetDesignTimeSchemeDefinition(textbox, 0);
                        textbox.AddAttributesToRender(writer);
                    }
                }
                else
                {
                    GridEXFormatStyle textbox = new GridEXFormatStyle();
                    textbox.SetStyleAttribute(EncodedStrings.Decode("ᓋᓘᓛᓍᓎᓛ"), string.Format("3px solid {0}", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDark)));
                    textbox.AddAttributesToRender(writer);
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Td);

                // The input is made read-only and unselectable in DropDownList style, when
                // ReadOnly is set, or when the control is disabled; disabled also adds the
                // disabled attribute.
                if (this.ComboStyle == ComboStyle.DropDownList || this.ReadOnly || !this.Enabled)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, EncodedStrings.Decode("ᓝᓛᓞᓎ"));
                    writer.AddAttribute(EncodedStrings.Decode("ᓞᓗᓜᓎᓕᓎᓌᓝᓊᓋᓕᓎ"), EncodedStrings.Decode("ᓘᓗ"));
                }
                if (!this.Enabled)
                    writer.AddAttribute(EncodedStrings.Decode("ᓍᓒᓜᓊᓋᓕᓎᓍ"), EncodedStrings.Decode("ᓝᓛᓞᓎ"));

                if (this.Text.Length > 0)
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, this.Text);

                // With an image, the background is set without repeating and the text gets 18px of
                // left padding so it does not overlap the image.
                string img = this.Image;
                if (img.Length > 0)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, GridEXHelper.BackgroundImageAddress(img));
                    writer.AddStyleAttribute(EncodedStrings.Decode("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓙᓘᓜᓒᓝᓒᓘᓗ"), EncodedStrings.Decode("ᓌᓎᓗᓝᓎᓛᒉᓕᓎᓏᓝ"));
                    writer.AddStyleAttribute(EncodedStrings.Decode("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓛᓎᓙᓎᓊᓝ"), EncodedStrings.Decode("ᓗᓘᒖᓛᓎᓙᓎᓊᓝ"));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, Unit.Pixel(18).ToString());
                }

                // Id and name both use the drop-down's ClientID plus "_Text", so the posted text
                // field is keyed by that name.
                writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_Text", this.DropDownList.ClientID));
                writer.AddAttribute(HtmlTextWriterAttribute.Name, string.Format("{0}_Text", this.DropDownList.ClientID));
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                writer.AddStyleAttribute(EncodedStrings.Decode("ᓋᓘᓛᓍᓎᓛ"), EncodedStrings.Decode("ᒙᓙᓡᒉᓗᓘᓗᓎ"));
                // The tab index saved aside in AddAttributesToRender ends up here, on the input;
                // zero writes none.
                if (this.TabIndex != 0)
                    writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, this.TabIndex.ToString());
				
                if (!cStyle.IsEmpty)
                    cStyle.AddAttributesToRender(writer);

                if (this.ReadOnly || !this.Enabled)
                    writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, EncodedStrings.Decode("ᓝᓛᓞᓎ"));

                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();

                writer.RenderEndTag();

                // Button cell styling follows the same three cases as the text cell. For color or
                // custom schemes, the normal and hot class names also feed the mouse-over and
                // mouse-out handlers that swap the cell's class.
                string dropdownbuttonscheme, dropdownbuttonhotscheme;
                if (this.UsesColorScheme || this.UsesDesignColorScheme)
                {
                    if (this.UsesColorScheme || this.UsesCustomScheme)
                    {
                        dropdownbuttonscheme = string.Empty;
                        dropdownbuttonhotscheme = string.Empty;
                        if(UsesCustomScheme)
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, this.DropDownList.SchemeItems[GridEXSchemeItem.DropDownButton]);
                            dropdownbuttonscheme = this.DropDownList.SchemeItems[GridEXSchemeItem.DropDownButton];
                            dropdownbuttonhotscheme = this.DropDownList.SchemeItems[GridEXSchemeItem.DropDownButtonHot];
                        }
                        else
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, this.Appearance.GetSchemeElement(1));
                            dropdownbuttonscheme = this.Appearance.GetSchemeElement(1);
                            dropdownbuttonhotscheme = this.Appearance.GetSchemeElement(2);
                        }
                        writer.AddAttribute(EncodedStrings.Decode("ᓘᓗᓖᓘᓞᓜᓎᓘᓟᓎᓛ"), string.Format("GEX_dropDownButtonMouseMove(event,'{0}')", dropdownbuttonhotscheme));
                        writer.AddAttribute(EncodedStrings.Decode("ᓘᓗᓖᓘᓞᓜᓎᓘᓞᓝ"), string.Format("GEX_dropDownButtonMouseOut(event,'{0}')", dropdownbuttonscheme));
                    }
                    else if (this.UsesDesignColorScheme)
                    {
                        GridEXFormatStyle dropdownbutton = new GridEXFormatStyle();
                        this.Appearance.GetDesignTimeSchemeDefinition(dropdownbutton, 1);
                        dropdownbutton.AddAttributesToRender(writer);
                    }
                }
                else
                {
                    // With no scheme, the button cell gets the Control background, full height, a
                    // hand cursor and a 0px border.
                    GridEXFormatStyle dropdownbutton = new GridEXFormatStyle();
                    dropdownbutton.BackColor = System.Drawing.SystemColors.Control;
                    dropdownbutton.Height = Unit.Percentage(100);
                    dropdownbutton.Cursor = EncodedStrings.Decode("ᓑᓊᓗᓍ");
                    dropdownbutton.SetStyleAttribute(EncodedStrings.Decode("ᓋᓘᓛᓍᓎᓛ"), string.Format("0px solid {0}", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDark)));
                    dropdownbutton.AddAttributesToRender(writer);
                }

                // Fixed 13px width only when neither a custom nor a color scheme is in use.
                if (!this.UsesCustomScheme && !this.UsesColorScheme)
                    writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(13).ToString());

                writer.AddAttribute(HtmlTextWriterAttribute.Align, EncodedStrings.Decode("ᓌᓎᓗᓝᓎᓛ"));
                writer.AddAttribute(HtmlTextWriterAttribute.Nowrap, EncodedStrings.Decode("ᓝᓛᓞᓎ"));
                writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_cbBtn", this.DropDownList.ClientID));

                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                
                // For Mozilla-family browsers the image is wrapped in an anchor carrying a
                // browser-specific style; the matching end tag is written after the image.
                if (JanusClient.SupportsMozilla(this))
                {
                    writer.AddStyleAttribute(EncodedStrings.Decode("ᒖᓖᓘᓣᒖᓞᓜᓎᓛᒖᓏᓘᓌᓞᓜ"), EncodedStrings.Decode("ᓗᓘᓛᓖᓊᓕ"));
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                }

                writer.AddAttribute(HtmlTextWriterAttribute.Border, EncodedStrings.Decode("ᒙ"));
                writer.AddAttribute(HtmlTextWriterAttribute.Align, EncodedStrings.Decode("ᓊᓋᓜᓖᓒᓍᓍᓕᓎ"));
                writer.AddAttribute(EncodedStrings.Decode("ᓞᓗᓜᓎᓕᓎᓌᓝᓊᓋᓕᓎ"), EncodedStrings.Decode("ᓘᓗ"));

                string imgsrc = string.Empty;
                // Image source: a custom scheme uses DropDownImage exactly as set. Other scheme
                // cases pass the default image name to GetImageUrl on the object returned by a().
                // With no scheme, DropDownImageInternal is used.
                if (this.UsesColorScheme || this.UsesDesignColorScheme)
                {
                    if (UsesCustomScheme)
                        imgsrc = this.DropDownImage;
                    else
                        imgsrc = ((GridEX)this.DropDownList).a().GetImageUrl(EncodedStrings.Decode("ᓓᓜᒭᓛᓘᓙᒭᓘᓠᓗᒗᓐᓒᓏ"));
                }
                else
                    imgsrc = this.DropDownImageInternal;
                writer.AddAttribute(HtmlTextWriterAttribute.Src, imgsrc);

                // Hover swapping between DropDownHotImageInternal and DropDownImageInternal
                // happens only when a hot image is set and no scheme is in use. With a scheme, the
                // cell-class handlers above take its place.
                if (this.DropDownHotImage.Length > 0 && !this.UsesColorScheme && !this.UsesDesignColorScheme)
                {
                    string src = this.DropDownImageInternal;
                    string srchover = this.DropDownHotImageInternal;
                    writer.AddAttribute(EncodedStrings.Decode("ᓘᓗᓖᓘᓞᓜᓎᓘᓟᓎᓛ"), string.Format("GEX_imgMouseOver(this,'{0}')", srchover));
                    writer.AddAttribute(EncodedStrings.Decode("ᓘᓗᓖᓘᓞᓜᓎᓘᓞᓝ"), string.Format("GEX_imgMouseOut(this,'{0}')",src));
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();

                if (JanusClient.SupportsMozilla(this))
                {
                    writer.RenderEndTag();
                }

                writer.RenderEndTag();
                writer.RenderEndTag(); //Tr
                writer.RenderEndTag(); //Table

                // Child content is rendered inside the outer div, except in design mode.
                if(!this.IsInDesignMode)
                    base.RenderContents(writer);

                writer.RenderEndTag(); //Div
            }
            catch (Exception ex)
            {
                // Any rendering exception is rethrown to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Adds the update information for the controls in _controlsToUpdate to the callback reply
        /// document.
        /// </summary>
        private void UpdateClientControls(XmlDocument document)
        {
            JanusCallBack.UpdateControls(this._controlsToUpdate, document);
        }

        /// <summary>
        /// Hook for derived controls to add their own nodes to the callback reply; it runs after
        /// the control-update information is added and before serialization.
        /// </summary>
        protected internal virtual void CallBackCoreInfo(XmlDocument doc)
		{			
        }

		/// <summary>
		/// Builds the callback reply: a root element, an element holding the raw argument as text,
		/// then one element per name/value pair in data. Pairs are read two at a time, so data must
		/// have even length; for example {"A","x","B","12"} gives elements A and B with CDATA "x"
		/// and "12".
		/// </summary>
		protected internal virtual string CallBackResult(string eventArgument,string[] data)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.CreateNode(XmlNodeType.Element,EncodedStrings.Decode("ᒬᒸᒶᒫᒸᒫᒪᒼᒮ"),"");
            doc.AppendChild(root);
			
            XmlNode eventArgsNode = doc.CreateNode(XmlNodeType.Element,EncodedStrings.Decode("ᒮᒿᒮᒷᒽ"),"");
            XmlNode arg = doc.CreateNode(XmlNodeType.Text,"","");
            arg.Value = eventArgument;
            eventArgsNode.AppendChild(arg);
            root.AppendChild(eventArgsNode);

            for (int i = 0; i < data.Length; i += 2)
            {
                XmlNode cdataNode = doc.CreateNode(XmlNodeType.Element, data[i], "");
                root.AppendChild(cdataNode);

                // CDATA carries the value, such as built row markup, without entity-escaping its
                // angle brackets.
                XmlNode cd = doc.CreateNode(XmlNodeType.CDATA, "", "");
                cd.Value = data[i + 1];
                cdataNode.AppendChild(cd);
            }
            UpdateClientControls(doc);
            CallBackCoreInfo(doc);

			// The document is serialized through XmlTextWriter into a string; because no XML
			// declaration node was added, none appears in the output.
			StringWriter stringWriter=new StringWriter();
			XmlTextWriter xmlWriter=new XmlTextWriter(stringWriter);
			doc.WriteTo(xmlWriter);

			return stringWriter.ToString();
        }

        /// <summary>
        /// Postback events are ignored at this level.
        /// </summary>
        protected override void RaisePostBackEvent(string eventArgument)
        {
        }

        /// <summary>
        /// The default reply has no data pairs: just the argument, control updates and whatever
        /// CallBackCoreInfo adds. Overrides can supply pairs such as those from OnCustomCallBack.
        /// </summary>
        protected virtual string RaiseCallbackEvent(string eventArgument)
        {
            return CallBackResult(eventArgument, new string[]{});
        }

        #endregion

        internal bool IsCallBack
        {
            get
            {
                // Requires both a page callback and this control having received the callback
                // argument; a page callback aimed at another control reads false here.
                return this.Page != null && this.Page.IsCallback && this._isCallBack;
            }
        }

        #region ICallbackEventHandler Members

        /// <summary>
        /// ASP.NET calls this before GetCallbackResult. Only the argument is stored; the work
        /// happens when the result is requested.
        /// </summary>
        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            this._isCallBack = true;
            this._args = eventArgument;
        }

        /// <summary>
        /// Produces the reply from the argument saved by RaiseCallbackEvent through the virtual
        /// RaiseCallbackEvent, so derived controls decide the content.
        /// </summary>
        string ICallbackEventHandler.GetCallbackResult()
        {
            return this.RaiseCallbackEvent(_args);
        }

        #endregion
        #endregion
    }
}
