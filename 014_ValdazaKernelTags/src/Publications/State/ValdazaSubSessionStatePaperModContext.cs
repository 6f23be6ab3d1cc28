/*
 * Session context holding an optional current heading name, null until assigned.
 * ValdazaPaperState.Init copies it only when it is non-null, so null means the stored heading
 * stays unchanged.
 */
using Ubiquis.Kernel.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;

namespace Valdaza.Kernel.Tags.Publications.State
{
    //------------------------------------------------------------------------------------
    public class ValdazaSubSessionStatePaperModContext : ValdazaSubSessionStateModContext
    {
        private string _currentHeading = null;

        public ValdazaSubSessionStatePaperModContext()
        {
        }
        public string CurrentHeading { get { return _currentHeading; } set { _currentHeading = value; } }
    }
}
