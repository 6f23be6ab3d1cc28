/*
 * Holds the template of a page navigator. The internal constructor links it both ways to its
 * owning GridEXPageNavigatorTemplatePanel, and PageNavigatorSettings reads through that owner.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX {
    [ParseChildren(true, "TemplatePanel")]
    [PersistChildren(false)]
    [ToolboxItem(false)]
    public class GridEXTemplatePanel : Panel, INamingContainer {
        internal GridEXPageNavigatorTemplatePanel Owner;
        private ITemplate _templatePanel;

        public GridEXTemplatePanel() {
        }

        internal GridEXTemplatePanel(GridEXPageNavigatorTemplatePanel panel)
        {
            Owner = panel;
            // Registers this panel as the owner's template panel, so each side can reach the
            // other.
            Owner.templatePanel = this;
        }

        [DefaultValue(null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ITemplate TemplatePanel
        {
            get { return _templatePanel; }
            set { _templatePanel = value; }
        }

        public GridEXPageNavigatorSettings PageNavigatorSettings
        {
            // Casts the owner to GridEXPageNavigatorPanel. Owner is null after the public
            // constructor, so this getter needs the internal one.
            get { return ((GridEXPageNavigatorPanel)Owner).PageNavigatorSettings; }
        }
    }

}
