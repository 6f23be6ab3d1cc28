/*
 * Tracks the current heading of a paper widget. Init takes the open paper modification context
 * from the session and checks that its Source equals the widget name. If so, it copies a non-null
 * CurrentHeading, marks a change and returns STATE_UPDATE; otherwise it returns STATE_NONE.
 */
using System;

using Ubiquis.Kernel.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;


using Valdaza.Kernel.Tags.Publications.Interface;

namespace Valdaza.Kernel.Tags.Publications.State
{
    public sealed class ValdazaPaperState : ValdazaState
    {
        String _widget_name;

        Boolean _hasChange;

        String _currentHeading;

        IPaper _paper;

        public ValdazaPaperState(IPaper paper, String widget_name)
        {
            _widget_name = widget_name;
            _paper = paper;
        }
        public Int32 Init(ValdazaSession session, String widget_name)
        {

            ValdazaSubSessionStatePaperModContext ctx = (ValdazaSubSessionStatePaperModContext)session.GetOpenContext(typeof(ValdazaSubSessionStatePaperModContext), false);

            // Cleared before the early returns, so a request without a matching context reports no
            // change.
            _hasChange = false;

            // no context found
            if (ctx == null) return StateManager.STATE_NONE;

            // test widget source
            if (!ctx.Source.Equals(widget_name)) return StateManager.STATE_NONE;

            // set obune value
            if (ctx.CurrentHeading != null)
            {
                _currentHeading = ctx.CurrentHeading;
                _hasChange = true;
            }

            // The empty-string fallback runs only after a matching context. On the STATE_NONE
            // paths, _currentHeading can still be null.
            if (_currentHeading == null)
            {
                _currentHeading = "";
            }

            return StateManager.STATE_UPDATE;
        }


        //------------------------------------------------------------------------------------
        public String Key
        {
            get
            {
                return "";
            }
        }

        //------------------------------------------------------------------------------------
        public Boolean HasChange()
        {
            return _hasChange;
        }

        public String CurrentHeading { get { return _currentHeading; } set { _currentHeading = value; } }
    }

}
