/*
 * Session context holding a current paper name and a default paper name, both null until assigned
 * through the properties. ValdazaGroupState.Init copies whichever of them is non-null. No request
 * parsing is overridden here, so these values come only from the setters.
 */
using Ubiquis.Kernel.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;

namespace Valdaza.Kernel.Tags.Publications.State
{
    //------------------------------------------------------------------------------------
    public class ValdazaSubSessionStateGroupModContext : ValdazaSubSessionStateModContext
    {
        private string _currentPaper = null;
        private string _defaultPaper = null;

        public ValdazaSubSessionStateGroupModContext()
        {
        }
        public string CurrentPaper { get { return _currentPaper; } set { _currentPaper = value;} }

        public string DefaultPaper { get { return _defaultPaper; } set { _defaultPaper = value; } }
           
    }
}
