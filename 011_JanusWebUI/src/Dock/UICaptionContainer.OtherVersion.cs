/*
 * Provides the caption area of a panel as a Panel control that is also a naming container, so the
 * IDs of controls inside it are scoped to it. Markup inside the tag is parsed into the
 * InnerContainerTemplate property. When rendered, the element fills its parent and its borders are
 * collapsed.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;

namespace Janus.Web.UI.Dock
{
	/// <summary>
	/// Represents a container contents caption.
	/// </summary>
	[ToolboxItem(false)]
	[PersistChildren(false)]
	[ParseChildren(true, "InnerContainerTemplate"), ]
	public class UICaptionContainer : Panel, INamingContainer
	{
		public UICaptionContainer():base()
		{
		}

		#region Source relevant methods
		/// <summary>
		/// Only this internal constructor sets the owning panel; the public one leaves Panel null.
		/// </summary>
		internal UICaptionContainer(UIPanelBase panel):base()
		{
            this.m_panel = panel;
		}
		private UIPanelBase m_panel;

        ITemplate m_contentTemplate;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate InnerContainerTemplate
        {
            get
            {
                return this.m_contentTemplate;
            }
            set
            {
                this.m_contentTemplate = value;
            }
        }

        /// <summary>
        /// Gets the owner <see cref="UIPanelBase"/>.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public UIPanelBase Panel
		{
			get 
			{
				return this.m_panel;
			}
		}
		#endregion

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The base attributes are written first, and the three style attributes are added
            // after them.
            base.AddAttributesToRender(writer);

            writer.AddStyleAttribute("border-collapse", "collapse");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
        }
    }
}
