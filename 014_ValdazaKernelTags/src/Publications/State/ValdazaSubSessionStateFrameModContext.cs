/*
 * Carries six optional integer request arguments into the session. InitRequestProcessing reads the
 * arguments __valdaza_px, __valdaza_py, __valdaza_sx, __valdaza_sy, __valdaza_ic and __valdaza_pf,
 * and parses each one that is present. An absent argument leaves its field at -1, which
 * ValdazaFrameState.Init treats as not supplied.
 */
using Ubiquis.Kernel.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;

namespace Valdaza.Kernel.Tags.Publications.State
{
    //------------------------------------------------------------------------------------
    public class ValdazaSubSessionStateFrameModContext : ValdazaSubSessionStateModContext
    {
        /// <summary>
        /// -1 marks a value as unset. A request that sends -1 looks the same to ValdazaFrameState
        /// as one that omits the argument.
        /// </summary>
        private int _px = -1;
        private int _py = -1;
        private int _sx = -1;
        private int _sy = -1;
        private int _pf = -1;
        private int _ic = -1;


        public ValdazaSubSessionStateFrameModContext()
        {
        }

        public override void InitRequestProcessing(ValdazaSession session, ValdazaConnector req)
        {
            // The null default is what lets the checks below tell a missing argument apart from a
            // supplied one.
            string sPx = req.StringArg("__valdaza_px", null);
            string sPy = req.StringArg("__valdaza_py", null);
            string sSx = req.StringArg("__valdaza_sx", null);
            string sSy = req.StringArg("__valdaza_sy", null);
            string sIc = req.StringArg("__valdaza_ic", null);
            string sPf = req.StringArg("__valdaza_pf", null);

            
            if (sPx != null)
            {
                // The fields are not reset at the start, so a field keeps any value set earlier by
                // a setter when its argument is missing from the request.
                _px = UbiInteger.Parse(sPx);
            }
            if (sPy != null)
            {
                _py = UbiInteger.Parse(sPy);
            }


            if (sSx != null)
            {
                _sx = UbiInteger.Parse(sSx);
            }
            if (sSy != null)
            {
                _sy = UbiInteger.Parse(sSy);
            }


            if (sIc != null)
            {
                _ic = UbiInteger.Parse(sIc);
            }

            if (sPf != null)
            {
                _pf = UbiInteger.Parse(sPf);
            }

        }

        public int Px { get { return _px; } set { _px = value; } }

        public int Py { get { return _py; } set { _py = value; } }

        public int Sx { get { return _sx; } set { _sx = value; } }

        public int Sy { get { return _sy; } set { _sy = value; } }

        public int Ic { get { return _ic; } set { _ic = value; } }

        public int Pf { get { return _pf; } set { _pf = value; } }
    }
}
