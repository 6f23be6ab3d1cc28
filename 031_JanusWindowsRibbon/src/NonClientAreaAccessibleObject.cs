/*
 * The accessible object of a form frame that the frame handler (NonClientAreaHandler) paints: a title bar whose
 * children are its shown caption buttons (minimize, maximize, close, help).
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class NonClientAreaAccessibleObject : AccessibleObject
    {
        private readonly NonClientAreaHandler frame;

        public NonClientAreaAccessibleObject(NonClientAreaHandler frame)
        {
            this.frame = frame;
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.TitleBar; }
        }

        public override string Name
        {
            get
            {
                Form form = this.frame.GetForm();
                return form != null ? form.Text : base.Name;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                Form form = this.frame.GetForm();
                return form != null ? form.Bounds : Rectangle.Empty;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                Form form = this.frame.GetForm();
                return form != null ? form.AccessibilityObject : null;
            }
        }

        private List<AccessibleObject> Children()
        {
            List<AccessibleObject> children = new List<AccessibleObject>();
            ButtonArea[] buttons = { this.frame.minimizeButton, this.frame.maximizeButton, this.frame.closeButton, this.frame.helpButton };
            foreach (ButtonArea button in buttons)
            {
                if (button != null && button.isShown)
                {
                    children.Add(button.AccessibilityObject);
                }
            }
            return children;
        }

        public override int GetChildCount()
        {
            return this.Children().Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            List<AccessibleObject> children = this.Children();
            return index >= 0 && index < children.Count ? children[index] : null;
        }
    }
}
