using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Represents a value item in the ValueList dropdown list for a <see cref="GridEXColumn"/>.
    /// </summary>
    public class GridEXValueListItem : JanusValueItemBase, System.Web.UI.IStateManager, IJanusXmlLayoutsSupport
    {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        private StateBag viewState;
        private bool isTrackingViewState;

        internal string vn;
        internal bool vo;

        /// <summary>
        /// Constructs a new instance of <see cref="GridEXValueListItem"/>.
        /// </summary>
        public GridEXValueListItem()
            : this(null, "", "")
        {
        }

        /// <summary>
        /// Constructs a new instance of <see cref="GridEXValueListItem"/>.
        /// </summary>
        /// <param name="value">The value of this instance.</param>
        /// <param name="text">The text displayed in the value list when this instance is selected.</param>
        public GridEXValueListItem(object value, string text)
            : this(value, text, "")
        {
        }

        /// <summary>
        /// Constructs a new instance of <see cref="GridEXValueListItem"/>.
        /// </summary>
        /// <param name="value">The value of this instance.</param>
        /// <param name="text">The text displayed in the combo box when this instance is selected.</param>
        /// <param name="image">The image displayed in the value list when this instance is selected.</param>
        public GridEXValueListItem(object value, string text, string image)
            : base(value, text, -1)
        {
            Image = image;
        }

        private StateBag GetViewState()
        {
            if (viewState == null)
            {
                viewState = new StateBag();

                if (isTrackingViewState)
                {
                    ((IStateManager)viewState).TrackViewState();
                }
            }
            return viewState;
        }

        /// <summary>
        /// Represents the text displayed in the value list when this instance is selected.
        /// </summary>
        [DefaultValue("")]
        public string Text
        {
            get { return BaseText; }
            set
            {
                BaseText = value;

                if (!string.IsNullOrEmpty(value))
                {
                    GetViewState()["ItemText"] = Text;
                }
                else
                {
                    GetViewState()["ItemText"] = null;
                }
            }
        }

        /// <summary>
        /// Represents the image displayed in the value list when this instance is selected.
        /// </summary>
        [DefaultValue("")]
        public string Image
        {
            get
            {
                string image = (string)GetViewState()["ItemImage"];

                if (!string.IsNullOrEmpty(image))
                {
                    return image;
                }
                return string.Empty;
            }
            set
            {
                GetViewState()["ItemImage"] = value;
            }
        }

        /// <summary>
        /// Represents the value of this instance.
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return BaseValue; }
            set
            {
                BaseValue = value;
                if (!JNSBQ.a(Value))
                {
                    GetViewState()["ItemValue"] = Value;
                }
                else
                {
                    GetViewState()["ItemValue"] = null;
                }
            }
        }

        /// <summary>
        /// The string representation of a value. This property was added to be used with the UI designers
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string UseValue
        {
            get
            {
                if (!JNSBQ.a(Value))
                {
                    return PropertyValue.ConvertObjectToString(Value);
                }
                return null;
            }
            set
            {
                vn = value;
            }
        }

        internal void bpi()
        {
            GridEXHelper.SetBagDirty(viewState);
        }

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (Image.Length > 0)
            {
                writer.AddValue("ItemImage", Image);
            }

            if (Text.Length > 0)
            {
                writer.AddValue("ItemText", Text);
            }

            if (!JNSBQ.a(Value))
            {
                writer.AddValue("ItemValue", UseValue);
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            Image = (string)JanusLayoutReader.GetPropertyValue(reader, "ItemImage", typeof(string), string.Empty);

            Text = (string)JanusLayoutReader.GetPropertyValue(reader, "ItemText", typeof(string), string.Empty);

            vn = (string)JanusLayoutReader.GetPropertyValue(reader, "ItemValue", typeof(string), null);
        }
        #endregion

        /// <summary>
        /// The item is tracked by its collection: it stores its text and value in its view state when saved.
        /// </summary>
        internal bool IsTrackingItem
        {
            get { return vo; }
            set { vo = value; }
        }

        /// <summary>
        /// Forgets the state saved in the item's view state.
        /// </summary>
        internal void ResetSavedState()
        {
            GridEXHelper.ClearBag(viewState);
        }

        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get { return isTrackingViewState; }
        }

        void IStateManager.TrackViewState()
        {
            isTrackingViewState = true;

            if (viewState != null)
            {
                ((IStateManager)viewState).TrackViewState();
            }
        }

        object IStateManager.SaveViewState()
        {
            if (viewState == null)
            {
                return null;
            }

            if (vo)
            {
                StoreItemState();
            }

            return ((IStateManager)viewState).SaveViewState();
        }

        private void StoreItemState()
        {
            if (Text != "")
            {
                GetViewState()["ItemText"] = Text;
            }
            else
            {
                GetViewState()["ItemText"] = null;
            }

            if (Value != null)
            {
                GetViewState()["ItemValue"] = Value;
            }
            else
            {
                GetViewState()["ItemValue"] = null;
            }
        }

        private void RestoreItemState()
        {
            if (GetViewState()["ItemText"] != null)
            {
                Text = (string)GetViewState()["ItemText"];
            }

            if (GetViewState()["ItemValue"] != null)
            {
                Value = GetViewState()["ItemValue"];
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState == null)
            {
                return;
            }

            ((IStateManager)GetViewState()).LoadViewState(savedState);

            RestoreItemState();
        }
        #endregion
    }
}
