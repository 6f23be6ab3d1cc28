/*
 * Models one clickable item: its text, layout rectangles, image, and its visible, enabled, hot,
 * pressed and mouse-down flags. Each state setter acts only when the value really changes. It then
 * either tells an IControlItemHost owner through AccessibleStateChanged or Invalidate, or repaints
 * part of the parent control directly. ParentControl is resolved through the owner whenever one is
 * set, so an item attached to a host paints into the host's control and not into any parent stored
 * on the item. The accessibility members hand out one JNSEC built around this item and derive the
 * reported states from the same flags.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Base clickable item: holds text, bounds, image and hot/pressed/mouse-down state, and reports
    /// changes either through an owning IControlItemHost or straight to a parent control.
    /// </summary>
    internal class ButtonItem
    {
        #region ButtonItem Members

        /// <summary>
        /// Created on the first read of AccessibleObject and reused afterwards. It is protected so
        /// subclasses can reach it.
        /// </summary>
        protected AccessibleObject m_accessibleObject;

        private string m_accessibleName;

        private string m_accessibleDefaultActionDescription;

        private UIFormatStyle m_formatStyle;

        private bool m_hasFormatStyle;

        /// <summary>
        /// When set, this host gets the state-change and repaint notices and supplies
        /// ParentControl. ButtonItemCollection assigns it in Add and Insert and clears it in
        /// Remove.
        /// </summary>
        internal IControlItemHost m_owner;

        /// <summary>
        /// Backing flag for MouseDown. It is protected so an override can keep it as fallback
        /// storage.
        /// </summary>
        protected bool m_mouseDown;

        private bool m_isAccessibleVisible = true;

        private bool m_isAccessibleEnabled = true;

        private bool m_pressed;

        /// <summary>
        /// Position of the item in its ButtonItemCollection. The value -1 means the item is in no
        /// collection, and Remove resets it to -1.
        /// </summary>
        public int m_row = -1;

        public Image m_image;

        protected Control m_parentControl;

        public Rectangle m_rectangleText = Rectangle.Empty;

        public Rectangle m_rectangleIconText = Rectangle.Empty;

        public string m_text = "";

        public Rectangle m_bounds = Rectangle.Empty;

        public bool m_pinIt;

        public ButtonItem()
        {
        }

        public ButtonItem(string text, System.Windows.Forms.Control parentControl)
        {
            this.m_parentControl = parentControl;
            this.m_text = text;
        }

        public ButtonItem(IControlItemHost owner)
        {
            this.m_owner = owner;
        }

        public ButtonItem(string text)
        {
            this.m_text = text;
        }

        public ButtonItem(string text, Rectangle bounds)
        {
            this.m_text = text;
            this.m_bounds = bounds;
        }

        public virtual System.Windows.Forms.AccessibleObject AccessibleObject
        {
            get
            {
                if (this.m_accessibleObject == null)
                {
                    // Lazy creation, so an item whose accessibility is never queried never
                    // allocates one.
                    this.m_accessibleObject = new JNSEC(this);
                }
                return this.m_accessibleObject;
            }
        }

        public virtual string AccessibleName
        {
            get
            {
                return null;
            }
        }

        public string Name
        {
            get
            {
                return this.m_accessibleName;
            }
            set
            {
                this.m_accessibleName = value;
            }
        }

        public virtual System.Windows.Forms.AccessibleStates AccessibleStates
        {
            get
            {
                // Focusable is always set. At most one more flag is added, tested in the order
                // Invisible, Unavailable, Pressed, so a hidden item reports Invisible even when it
                // is disabled or held down. Example: visible, enabled and mouse down gives
                // Focusable | Pressed.
                AccessibleStates states = AccessibleStates.Focusable;
                if (!this.IsVisible)
                {
                    states |= AccessibleStates.Invisible;
                }
                else if (!this.IsEnabled)
                {
                    states |= AccessibleStates.Unavailable;
                }
                else if (this.MouseDown)
                {
                    states |= AccessibleStates.Pressed;
                }
                return states;
            }
        }

        public virtual System.Windows.Forms.AccessibleRole AccessibleRole
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.PushButton;
            }
        }

        public virtual string AccessibleDefaultActionDescription
        {
            get
            {
                if (this.m_accessibleDefaultActionDescription != null)
                {
                    return this.m_accessibleDefaultActionDescription;
                }
                // Fallback used when the setter has given no description. Assigning null brings
                // the fallback back.
                return global::a.dbp("ᒹᓛᓎᓜᓜ");
            }
            set
            {
                this.m_accessibleDefaultActionDescription = value;
            }
        }

        public bool IsVisible
        {
            get
            {
                return this.m_isAccessibleVisible;
            }
            set
            {
                if (this.m_isAccessibleVisible != value)
                {
                    this.m_isAccessibleVisible = value;
                    // Only the owner is told here. No repaint is requested, unlike in IsEnabled.
                    if (this.m_owner != null)
                    {
                        this.m_owner.AccessibleStateChanged(this);
                    }
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.m_isAccessibleEnabled;
            }
            set
            {
                if (this.m_isAccessibleEnabled != value)
                {
                    this.m_isAccessibleEnabled = value;
                    if (this.ParentControl != null)
                    {
                        // The bounds are grown by 2 px on every side so drawing just outside the
                        // item is repainted too. For example, bounds (10,10,16,16) invalidate
                        // (8,8,20,20).
                        this.ParentControl.Invalidate(Rectangle.Inflate(this.m_bounds, 2, 2));
                    }
                    if (this.m_owner != null)
                    {
                        this.m_owner.AccessibleStateChanged(this);
                    }
                }
            }
        }

        public UIFormatStyle FormatStyle
        {
            get
            {
                return this.m_formatStyle;
            }
        }

        /// <summary>
        /// The hot state is stored in m_hasFormatStyle. A change repaints the bounds grown by 2 px
        /// per side through ParentControl and does not notify the owner.
        /// </summary>
        public bool Hot
        {
            get
            {
                return this.m_hasFormatStyle;
            }
            set
            {
                if (this.m_hasFormatStyle != value)
                {
                    this.m_hasFormatStyle = value;
                    if (this.ParentControl != null)
                    {
                        Rectangle rect = this.m_bounds;
                        rect.Inflate(2, 2);
                        this.ParentControl.Invalidate(rect);
                    }
                }
            }
        }

        /// <summary>
        /// Virtual so CommandButtonItem can keep this state on its command instead.
        /// </summary>
        public virtual bool MouseDown
        {
            get
            {
                return this.m_mouseDown;
            }
            set
            {
                if (this.m_mouseDown != value)
                {
                    this.m_mouseDown = value;
                    if (this.m_owner != null)
                    {
                        this.m_owner.AccessibleStateChanged(this);
                    }
                }
            }
        }

        public bool Pressed
        {
            get
            {
                return this.m_pressed;
            }
            set
            {
                if (this.m_pressed != value)
                {
                    this.m_pressed = value;
                    // Repaints the exact bounds, with no inflation. An owner is preferred over a
                    // stored parent control.
                    if (this.m_owner != null)
                    {
                        this.m_owner.Invalidate(this.m_bounds);
                    }
                    else if (this.m_parentControl != null)
                    {
                        this.m_parentControl.Invalidate(this.m_bounds);
                    }
                }
            }
        }

        public System.Windows.Forms.Control ParentControl
        {
            get
            {
                // The owner takes precedence. The setter only writes m_parentControl, so a value
                // assigned while an owner is set is not returned until the owner is cleared.
                if (this.m_owner != null)
                {
                    return this.m_owner.ParentControl;
                }
                else
                {
                    return this.m_parentControl;
                }
            }
            set
            {
                this.m_parentControl = value;
            }
        }

        public void DoDefaultAction()
        {
            // Without an owner this does nothing.
            if (this.m_owner != null)
            {
                this.m_owner.DoDefaultAction(this);
            }
        }

        #endregion
    }
}
