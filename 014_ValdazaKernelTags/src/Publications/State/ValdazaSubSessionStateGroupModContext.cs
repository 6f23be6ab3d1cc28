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
