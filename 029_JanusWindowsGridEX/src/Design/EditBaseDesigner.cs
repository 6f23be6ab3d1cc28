/*
 * Designer for EditBase controls that adds a text-baseline snap line when the control reports a
 * positive BaselineOffset, and resets Text on newly created components.
 */
using System.Collections;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Design
{
    public class EditBaseDesigner : ControlDesigner
    {
        public EditBaseDesigner()
        {
            // Mono's ControlDesigner throws NotImplementedException for AutoResizeHandles; its handles stay as they are.
            if (System.Type.GetType("Mono.Runtime") == null)
                this.AutoResizeHandles = true;
        }

        public override IList SnapLines
        {
            get
            {
                EditBase editBase = this.Control as EditBase;
                ArrayList snapLines = base.SnapLines as ArrayList;
                if (editBase != null && editBase.BaselineOffset > 0)
                {
                    snapLines.Add(new SnapLine(SnapLineType.Baseline, editBase.BaselineOffset, SnapLinePriority.Medium));
                }
                return snapLines;
            }
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // The base runs first so the Text assigned here replaces whatever the base
            // initialization set.
            base.InitializeNewComponent(defaultValues);
            EditBase editBase = this.Component as EditBase;
            if (editBase != null)
            {
                editBase.Text = "";
            }
        }
    }
}
