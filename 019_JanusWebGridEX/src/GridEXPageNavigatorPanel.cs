/*
 * Forms the base of the page-navigator panels. It keeps alignment, visibility and width in a
 * StateBag created on demand, takes part in ASP.NET view-state tracking through IStateManager, and
 * writes and reads layout values through IJanusXmlLayoutsSupport. Settings and the owner grid are
 * reached through ParentCollection, which must be assigned before rendering, Index or the
 * settings-based members are used. RenderInternal skips hidden panels and calls the virtual
 * Render, which subclasses override. Subclasses extend SerializePanel and DeserializePanel,
 * calling the base first. Index places a panel among panels of its own kind so that subclasses can
 * tag their client script calls.
 */
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// This is the main class of PageNavigator functionality.
    /// Basically, the PageNavigator is composed with a collection of panels that know how to render the pagination once
    /// placed in different positions in the pagination container.
    /// </summary>
	public class GridEXPageNavigatorPanel: IStateManager, IJanusXmlLayoutsSupport
    {
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        protected const string defaultAlign = "left";
        /// <summary>
        /// Stays null until the ViewState property is first read, so a panel whose values were
        /// never touched saves no state.
        /// </summary>
        protected internal StateBag state;
        /// <summary>
        /// Remembered separately so that a bag created after tracking began can be switched into
        /// tracking mode at once.
        /// </summary>
        protected internal bool isTrackingState;

        /// <summary>
        /// PageNavigatorSettings and OwnerControl read through this field, so they throw a
        /// NullReferenceException while it is unassigned.
        /// </summary>
        internal GridEXPageNavigatorPanelCollection ParentCollection;
        internal PageNavigatorPanel panelValue;

        /// <summary>
        /// Set by the PagerPosition setter: 1 for "Top", 0 for "Bottom".
        /// </summary>
        internal int panelOrder = -1;
        /// <summary>
        /// Receives the integer "TemplateType" value read in DeserializePanel, or -1 when it is
        /// absent.
        /// </summary>
        internal int panelOrderCounter = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEXPageNavigatorPanel"/> class.
        /// </summary>
		public GridEXPageNavigatorPanel() : base()
		{
		}
        /// <summary>
        /// Gets or sets a value indicating wheter the text in the panel is aligned.
        /// </summary>
        /// <value>System.String specifying the value to be used in the HTML align attribute.</value>
        [Description("Gets or sets a value indicating wheter the text in the panel is aligned.")]
        [DefaultValue(GridEXPageNavigatorPanel.defaultAlign)]
        public string Align
        {
            get
            {
                string val = (string)this.ViewState["Align"];
                if (!string.IsNullOrEmpty(val))
                    return val;
                return GridEXPageNavigatorPanel.defaultAlign;
            }
            set
            {
                // The default is matched ignoring case and stored as null, so only a non-default
                // alignment reaches view state and layouts.
                if (string.Compare(value, GridEXPageNavigatorPanel.defaultAlign, true) == 0)
                    this.ViewState["Align"] = null;
                else
                    this.ViewState["Align"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the panel is visible or hidden.
        /// </summary>
        /// <value><b>true</b> if the panel is visible, otherwise <b>false</b>. The default value is <b>true</b>.</value>
        [Description("Gets or sets a value indicating whether the panel is visible or hidden.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                object val = this.ViewState["Visible"];
                // A missing entry means visible; the setter stores true as null, so only a hidden
                // state is kept.
                if (val == null)
                    return true;
                return (bool)val;
            }
            set
            {
                if (value == true)
                    this.ViewState["Visible"] = null;
                else
                    this.ViewState["Visible"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the panel
        /// </summary>
        [Description("Gets or sets the width of the panel")]
        [DefaultValue(typeof(Unit), "")]
        public Unit Width
        {
            get
            {
                object val = this.ViewState["Width"];
                if (val != null)
                    return (Unit)val;
                return Unit.Empty;
            }
            set
            {
                // An empty Unit removes the entry, and the getter then returns Unit.Empty again.
                if (value.IsEmpty)
                    this.ViewState["Width"] = null;
                else
                    this.ViewState["Width"] = value;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.DefaultValue("-1")]
        [System.ComponentModel.Browsable(false)]
        public string PagerPosition
        {
            get
            {
                // The getter returns "Top" whatever was assigned; the setter only records the
                // choice in panelOrder.
                return "Top";
            }
            set
            {
                if (value == "Top")
                {
                    this.panelOrder = 1;
                }
                else if (value == "Bottom")
                {
                    this.panelOrder = 0;
                }
                else
                    throw new InvalidOperationException();
            }
        }

        internal PageNavigatorPanel PanelIdentifier
        {
            get { return this.panelValue; }
        }

        internal GridEXPageNavigatorSettings PageNavigatorSettings
        { 
            get{ return this.ParentCollection.GetSettings();}
        }

        internal GridEX OwnerControl
        {
            get { return this.PageNavigatorSettings.Owner; }
        }

        protected internal StateBag ViewState
        {
            get
            {
                if (this.state == null)
                {
                    this.state = new StateBag();
                    // A bag created after TrackViewState has run starts tracking at once, so
                    // values set from then on are marked and saved.
                    if (this.isTrackingState)
                        ((IStateManager)this.state).TrackViewState();
                }
                return this.state;
            }
        }

        /// <summary>
        /// Counts panels of this panel's kind up to and including this one, giving a zero-based
        /// rank. In [DropDown A, Buttons, DropDown B], B gets 1. When this panel is absent, it
        /// returns the number of same-kind panels minus one, or -1 when there are none.
        /// </summary>
        internal int GetPanelIndex(GridEXPageNavigatorPanelCollection collection)
        {
            int realIndex = -1;
            bool serchComplete = false;

            // The flag stops the loop at this panel, so later same-kind panels do not raise the
            // count.
            for (int i = 0; i < collection.Count && !serchComplete; i++)
            {
                if (collection[i].PanelIdentifier == this.PanelIdentifier)
                {
                    realIndex++;
                    if (collection[i] == this)
                        serchComplete = true;
                }
            }

            return realIndex;
        }

        internal int Index
        {
            get
            {
                int topIndex, bottomIndex;

                // When both navigators are shown, the numbering runs on across them: a top
                // dropdown gets 0, and the first bottom dropdown gets topIndex 0 (one same-kind
                // panel on top) plus bottomIndex 0 plus 1, which is 1.
                if (this.OwnerControl.PageNavigatorSettings.PageNavigatorPosition == PageNavigatorPosition.Both)
                {
                    bottomIndex = -1;
                    topIndex = this.GetPanelIndex(this.OwnerControl.PageNavigatorSettings.TopPageNavigatorPanels);

                    // bottomIndex is computed only when this panel belongs to the bottom
                    // collection; for a top panel it stays -1, and topIndex is returned.
                    if (this.OwnerControl.PageNavigatorSettings.BottomPageNavigatorPanels == this.ParentCollection)
                    {
                        bottomIndex = this.GetPanelIndex(this.OwnerControl.PageNavigatorSettings.BottomPageNavigatorPanels);
                    }

                    if (topIndex == -1 && bottomIndex == -1)
                        return -1;
                    else if (topIndex != -1 && bottomIndex == -1)
                        return topIndex;
                    else if (topIndex == -1 && bottomIndex != -1)
                        return bottomIndex;
                    else
                    {
                        return topIndex + bottomIndex + 1;
                    }
                }
                else
                {
                    int realIndex = GetPanelIndex(this.ParentCollection);
                    // With a single navigator, the first or only panel of a kind gets -1, so its
                    // script call has no index; the second gets 1.
                    if (realIndex <= 0)
                        return -1;
                    return realIndex;
                }
            }
        }


        internal void RenderInternal(HtmlTextWriter output, GridEXFormatStyle style)
        {
            // A hidden panel writes nothing at all, not even its td.
            if (!this.Visible)
                return;
            this.Render(output, style);
        }
        
        /// <summary>
        /// Attributes are queued on the writer, so this must be called just before the
        /// RenderBeginTag that should carry them.
        /// </summary>
        protected void AddAttributesToRender(HtmlTextWriter output)
        {
            output.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
            output.AddAttribute(HtmlTextWriterAttribute.Align, this.Align);
            Unit pannelWidth = this.Width;
            // Width is emitted as a CSS style only when set; otherwise the cell keeps its natural
            // width.
            if(!pannelWidth.IsEmpty)
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
            }
            output.AddStyleAttribute("padding", "1px 4px 1px 4px");
        }
        protected string GetEventReference(string eventName)
        {
            return this.PageNavigatorSettings.GetClientActionByPanelName(eventName);
        }
        /// <summary>
        /// Renders the panel in the specified position
        /// When overriden, responsible for instructing assigned Pagination controls to push
        ///RenderBeginTag code into the output stream.
        /// </summary>
        /// <param name="output">HtmlTextWriter</param>
        /// <param name="style">Reference to the active GridStyle.</param>
		protected virtual void Render(HtmlTextWriter output, GridEXFormatStyle style)
		{
		}

        protected virtual void SerializePanel(JanusLayoutWriter writer)
        {
            // The panel kind is always written, as an integer, and DeserializePanel reads it back
            // into panelOrderCounter.
            writer.AddValue("TemplateType", (Int32)this.PanelIdentifier);

            if (string.Compare(this.Align, GridEXPageNavigatorPanel.defaultAlign, true) != 0)
            {
                writer.AddValue("Align", this.Align);
            }
            if (this.Visible == false)
            {
                writer.AddValue("Visible", this.Visible);
            }
            // Width is left out only when it is exactly 100 pixels, so an empty width is written.
            // A missing entry is read back as 100 pixels through the fallback at 386.
            if (this.Width != System.Web.UI.WebControls.Unit.Pixel(100))
            {
                writer.AddValue("Width", this.Width);
            }
        }

        protected virtual void DeserializePanel(JanusLayoutReader reader)
        {
            this.panelOrderCounter = (int)JanusLayoutReader.GetPropertyValue(reader, "TemplateType", typeof(int), -1);
            this.Align = (string)JanusLayoutReader.GetPropertyValue(reader, "Align", typeof(string), GridEXPageNavigatorPanel.defaultAlign);
            this.Visible = (bool)JanusLayoutReader.GetPropertyValue(reader, "Visible", typeof(bool), true);

            object val = JanusLayoutReader.GetPropertyValue(reader, "Width", typeof(Unit), Unit.Pixel(100));
            // A null value from the reader becomes an empty width.
            if(val != null)
                this.Width = (Unit)val;
            else
                this.Width = Unit.Empty;
        }

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Layout writing and reading go through the virtual members, so subclass additions are
        /// included.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            SerializePanel(writer);
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            DeserializePanel(reader);
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        #endregion

        #region IStateManager Members

        // Marks every value the panel holds as changed, so that its view state saves them all.
        internal void InternalClearDefaultState()
        {
            if (this.state != null)
                this.state.SetDirty(true);
        }

        internal void ResetState()
        {
            // Removes the stored entries through GridEXHelper.ClearBag when a bag exists; a panel
            // with no bag is left as it is.
            if (this.state != null)
                GridEXHelper.ClearBag(this.state);
        }

        void IStateManager.TrackViewState()
        {
            // The flag is set first, so a bag created later by the ViewState getter also tracks.
            this.isTrackingState = true;
            if (this.state != null)
                ((IStateManager)this.state).TrackViewState();
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return this.isTrackingState; }
        }

        void IStateManager.LoadViewState(object state)
        {
            // Null saved state leaves the panel unchanged. Otherwise the ViewState getter creates
            // the bag if needed before loading.
            if (state == null)
                return;

            ((IStateManager)this.ViewState).LoadViewState(state);
        }

        object IStateManager.SaveViewState()
        {
            // A panel with no bag returns null, so it adds nothing to the page's view state.
            if (this.state != null)
                return ((IStateManager)this.state).SaveViewState();

            return null;
        }
        #endregion
    }
}
