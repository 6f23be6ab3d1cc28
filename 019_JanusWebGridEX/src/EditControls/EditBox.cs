using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.Web;
using System.Security.Permissions;

namespace Janus.Web.GridEX.EditControls
{
    /// <summary>
    /// Represents the base behavior and properties of an edit box editors.
    /// </summary>
    /// <remarks>
    /// Do not use this class directly in your code. Use one of the derived classes:
    /// <see cref="EditTextBox"/>, <see cref="EditIntegerBox"/>
    /// </remarks>
    [ControlBuilder(typeof(Design.EditBoxControlBuilder))]
    public abstract class EditBox : EditBase
    {
        #region Fields
        private EditBaseClientEvents clientEvents;
        protected StringBuilder cssFile=new StringBuilder();
        private Internal.EditBoxScheme clientTheme;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes an edit box
        /// </summary>
        public EditBox()
        {
        }
        #endregion

        #region Internal & Private methods

        internal Internal.EditBoxScheme InternalVisualTheme
        {
            get
            {
                if(clientTheme==null)
                    clientTheme=new Internal.EditBoxScheme(this,this.VisualStyle);
                return clientTheme;
            }
        }
        #endregion

        #region Append Scripts for edit control
        protected override void AddParsedSubObject(object obj)
        {
            base.AddParsedSubObject (obj);
            if(obj is EditBaseClientEvents)
            {
                clientEvents=(EditBaseClientEvents) obj;				
				if(this.IsTrackingViewState)
				{
					((IStateManager)clientEvents).TrackViewState();
				}
			}
        }

        /// <summary>
        /// Register the current control object definition
        /// </summary>	
        protected override void RegisterEditControlDefinition()
        {
        }
        
        protected override void RegisterEditControlScripts()
        {
            if(this.IsAJAXCallback)
            {
                StringBuilder sb=new StringBuilder();
				
                sb.AppendFormat("<script src='{0}' ></script><script src='{1}' ></script><script src='{2}' ></script>",
                    base.GetScriptFileUrlEx("Janus.Web.GridEX.EditControls.EditBox.js"),
                    base.GetScriptFileUrlEx("Janus.Web.GridEX.EditControls.common.js"),
                    base.GetScriptFileUrlEx("Janus.Web.GridEX.EditControls.ajaxServices.js"));

                Common.JanusCommon.RegisterAJAXClientScripts(this.AjaxScriptManager,this,typeof(EditBox),this.AJAXScriptID,sb);            
            }
            else
            {
                Common.JanusClient.RegisterScripts(this,new string[] {base.GetScriptFileUrlEx("Janus.Web.GridEX.EditControls.EditBox.js")},"EditBox.js");
                Common.JanusClient.RegisterScripts(this,new string[] {base.GetScriptFileUrlEx("Janus.Web.GridEX.EditControls.common.js"),base.GetScriptFileUrlEx("Janus.Web.GridEX.EditControls.ajaxServices.js")},"common.js,ajaxServices.js");                
            }           
		}

        /// <summary>
        /// Register the current edit control color scheme.
        /// </summary>
        protected override void RegisterEditControlColorScheme()
        {
            if(this.InternalVisualTheme!=null)
            {
                string schemeFile=this.Page.ClientScript.GetWebResourceUrl(typeof(EditBox),this.InternalVisualTheme.GetWebResourceFolderUrl());
                if(this.IsAJAXCallback)
                {
                    this.cssFile.Append(string.Format("<link href='{0}' type='text/css' rel='stylesheet'></link>",schemeFile));
                }
                else
                {
                    Common.JanusClient.RegisterColorSchemeFile(this,schemeFile);
                }
            }
        }
        #endregion

        #region Color Scheme Support
        /// <summary>
        /// Append VisualStyle color scheme attributes to the HTML output. Appends only the value HTML attribute.
        /// </summary>
        /// <param name="writer">The HTML Writer.</param>
        protected virtual internal void AddSchemeAttributesToRender(HtmlTextWriter writer)
        {
            if(this.UsesColorScheme || this.UsesDesignColorScheme)
            {
                if(this.UsesColorScheme)
                {
                    if(this.UsesCustomScheme)
                        return;
					writer.AddAttribute(HtmlTextWriterAttribute.Class,
                        this.InternalVisualTheme.GetSchemeElement(0));
                }
                else
                {
                    GridEXFormatStyle style=new GridEXFormatStyle();
                    this.InternalVisualTheme.GetDesignTimeSchemeDefinition(style,0);
                    style.AddAttributesToRender(writer);
                }
            }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Adds the HTML attributes of the edit box to the output.
        /// </summary>
        /// <param name="writer">The HTML Writer.</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender (writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Name,this.ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Type,"text");
            writer.AddStyleAttribute("text-align",GetTextAlignment());
            if(this.ReadOnly)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly,"readonly");
            }
            if(this.RightToLeft)
            {
                writer.AddAttribute("dir","rtl");
            }

            this.AddSchemeAttributesToRender(writer);
        }

        /// <summary>
        /// Removes specific style properties from the styles collection of the edit box control.
        /// </summary>
        protected override void ResetColorScheme()
        {
            base.ResetColorScheme ();
            this.clientTheme= null;
        }
        
        /// <summary>
        /// Starts tracking the view state to enable saving of the state of the edit box.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            if(clientEvents!=null)
            {
                ((IStateManager) clientEvents).TrackViewState();
            }        
        }

        /// <summary>
        /// Retrieves view state information and populates the state of the edit box with trackable view state.
        /// </summary>
        /// <param name="state">An object that contains view state information.</param>
        protected override void LoadViewState(object state)
        {
            if(state==null)
                return;
            Pair pState=(Pair) state;
            base.LoadViewState (pState.First);
            if(pState.Second!=null)
            {
                ((IStateManager) this.ClientEvents).LoadViewState(pState.Second);
            }
        }
        /// <summary>
        /// Saves the view state of the edit box object.
        /// </summary>
        /// <returns>An object containing the view state the edit box.</returns>
        protected override object SaveViewState()
        {
            Pair pState=new Pair();
            pState.First=base.SaveViewState();
            pState.Second=(clientEvents==null)?null:((IStateManager) clientEvents).SaveViewState();
            if(pState.First==null && pState.Second==null)
                return null;
            return pState;
        }

        /// <summary>
        /// Specifies the tag key to use when the HTML output is generated.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Input;
            }
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Specifies whether the control modifies the case of characters as they are typed. 
        /// </summary>
		[DefaultValue(CharacterCasing.Normal),
		Description("Gets or sets a value specifying whether the control modifies the case of characters as they are typed.")]
        public CharacterCasing CharacterCasing
        {
            get
            {
                object c = this.ViewState["CharacterCasing"];
                if (c != null)
                    return (CharacterCasing)c;

                return CharacterCasing.Normal;
            }
            set
            {
                if (value != this.CharacterCasing)
                {
                    if (!Enum.IsDefined(typeof(CharacterCasing), value))
                        throw new InvalidOperationException();
                    else if (value == CharacterCasing.Normal)
                        this.ViewState["CharacterCasing"] = null;
                    else
                        this.ViewState["CharacterCasing"] = value;
                }
            }
        }
        
        /// <summary>
        /// Gets a EditBoxClientEvents object to set up client events.
        /// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter)),DefaultValue(null),
		Description("Gets a EditBoxClientEvents object to set up client events."),PersistenceMode(PersistenceMode.InnerProperty)]
        public EditBaseClientEvents ClientEvents
        {
            get
            {
                if(this.clientEvents==null)
                {
                    this.clientEvents=new EditBaseClientEvents();
					if(this.IsTrackingViewState)
					{
						((IStateManager) this.clientEvents).TrackViewState();
					}
				}
                return this.clientEvents;
            }
        }
        #endregion
    }
}
