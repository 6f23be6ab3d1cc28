/*
 * Holds a template and the combo box item it is linked to. The markup's inner content is parsed
 * into ItemTemplate, and the naming container scopes the IDs of controls built from that template.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Janus.Web.GridEX.EditControls
{
    [ToolboxItem(false)]
    [ParseChildren(true, "ItemTemplate")]
    [PersistChildren(false)]
    public class ComboBoxItemTemplate : WebControl, INamingContainer {
        private ComboBoxItem _item;
        private ITemplate _itemTemplate;

        public ComboBoxItemTemplate() : base() {
        }

        /// <summary>
        /// Sets the linked item; the public constructor leaves Item null.
        /// </summary>
        internal ComboBoxItemTemplate(ComboBoxItem item) {
            _item = item;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate ItemTemplate {
            get { return _itemTemplate; }
            set { _itemTemplate = value; }
        }

        /// <summary>
        /// Read-only and set only by the internal constructor, so the designer does not serialize
        /// it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ComboBoxItem Item {
            get { return _item; }
        }
    }
}
