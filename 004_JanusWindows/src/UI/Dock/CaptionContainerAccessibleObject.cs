/*
 * Exposes a UIPanelCaptionContainer to accessibility clients. The name falls back from the
 * accessible name to the text and then to the control name, and the role defaults to Pane. The
 * children are an optional first entry taken from the panel's anf member, followed by each child
 * control's accessibility object. GetChildCount and GetChild must count these the same way so that
 * indexes line up.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    internal class CaptionContainerAccessibleObject : Control.ControlAccessibleObject
    {
        private UIPanelCaptionContainer captionContainer;
        public CaptionContainerAccessibleObject(UIPanelCaptionContainer captionContainer) : base(captionContainer)
        {
            this.captionContainer = captionContainer;
        }

        public override string Name
        {
            get
            {
                // An empty string counts as missing, so an empty AccessibleName falls through to
                // Text, and an empty Text falls through to the control's Name.
                string name = captionContainer.AccessibleName;
                if (name != null && name.Length > 0)
                    return name;

                name = captionContainer.Text;
                if (name != null && name.Length > 0)
                    return name;

                return captionContainer.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                if (captionContainer.AccessibleRole != AccessibleRole.Default)
                    return captionContainer.AccessibleRole;
                return AccessibleRole.Pane;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                return AccessibleStates.None;
            }
        }

        public override int GetChildCount()
        {
            int count = 0;
            // The panel entry adds one child only when both Panel and its anf are set, which
            // matches the check in GetChild.
            if( captionContainer.Panel != null && captionContainer.Panel.anf!=null)
            {
                count++;
            }
            count += captionContainer.Controls.Count;

            return count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // The list is rebuilt on each call, so index 0 is the panel entry when that entry
            // exists. For example, with that entry and two controls, indexes 0 to 2 are valid.
            IList<AccessibleObject> panels = new List<AccessibleObject>();

            if( captionContainer.Panel!=null&& captionContainer.Panel.anf!=null)
            {
                panels.Add(captionContainer.Panel.anf.a());
            }
            foreach(Control ctrl in captionContainer.Controls)
            {
                panels.Add(ctrl.AccessibilityObject);
            }

            // An out-of-range index, such as 3 in that example or any negative index, returns null
            // rather than throwing.
            if (index >= 0 && index < panels.Count)
            {
                return panels[index];
            }  
            return null;
        }
    }
}
