/*
 * A panel that works as a naming container for one inner template, and can be tied to a parent
 * panel through the internal constructor. Child markup is parsed into InnerContainerTemplate
 * instead of being kept as child controls. At render time it adds styles that fill the parent
 * element and clip any overflow.
 */
namespace Janus.Web.UI.Dock
{
    using System.Web.UI;
    using System.ComponentModel;
    using System.Web.UI.WebControls;

    /// <summary>
    /// UICaptionContainer container class.
    /// </summary>
    [ToolboxItem(false)]
    [ParseChildren(true, "InnerContainerTemplate")]
    [PersistChildren(false)]
    public class UICaptionContainer : System.Web.UI.WebControls.Panel, INamingContainer
	{
        /// <summary>
        /// Set only by the internal constructor. It stays null when the default constructor is
        /// used, so Panel can return null.
        /// </summary>
        private UIPanelBase _panelBase;
        private ITemplate _innerContainerTemplate;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UICaptionContainer()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="panel">Parent panel.</param>
        internal UICaptionContainer(UIPanelBase panel)
        {
            _panelBase = panel;
        }
        
        /// <summary>
        /// Hidden from the property grid and from code completion, and persisted as an inner
        /// element of the markup.
        /// </summary>
        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), EditorBrowsable(EditorBrowsableState.Never)]
        public ITemplate InnerContainerTemplate
        {
            get { return _innerContainerTemplate; }
            set { _innerContainerTemplate = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIPanelBase Panel
        {
            get { return _panelBase; }
        }

        /// <summary>
        /// Makes sure the panel container cannot be scrolled.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender (writer);

            // The base attributes are written first, and then these three styles are added. Hidden
            // overflow clips content that does not fit instead of showing scrollbars.
            writer.AddStyleAttribute("overflow", "hidden");
            // Width and height are both 100%, so the container stretches to the size of its parent
            // element.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
        }
    }
}
