using Ubiquis.Kernel.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Container;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Feature;
using Valdaza.Kernel.Core.Script;
using Valdaza.Kernel.Core.HLS;
using Valdaza.Kernel.Core.State;
using Valdaza.Kernel.Core.Util;
using Valdaza.Kernel.Core.Util.InputStream;
using Valdaza.Kernel.Core.Util.OutputStream;
using Valdaza.Kernel.Core.Connector;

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
