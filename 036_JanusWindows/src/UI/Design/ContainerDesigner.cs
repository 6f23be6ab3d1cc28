/*
 * Designer for container controls that builds on the scrollable control designer and turns on grid
 * drawing after the base initialization has run.
 */
using System.ComponentModel.Design;
using Janus.Windows.UI.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
namespace Janus.Windows.UI.Design
{
    /// <summary>
    /// Base class for designing container controls.
    /// </summary>
    public class ContainerDesigner : ScrollableControlDesigner
    {
        public ContainerDesigner()
        {
        }
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            DrawGrid = true;
        }
    }   
}
