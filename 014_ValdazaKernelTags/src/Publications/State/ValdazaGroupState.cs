/*
 * Tracks which paper a group widget shows and the group's default paper. Init reads the open group
 * modification context from the session. When the context's Source matches the widget name, Init
 * copies each non-null paper name and flags a change. The current paper then falls back to an
 * empty string instead of null.
 */
using System;

using Ubiquis.Kernel.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;


using Valdaza.Kernel.Tags.Publications.Interface;

namespace Valdaza.Kernel.Tags.Publications.State
{
    public sealed class ValdazaGroupState : ValdazaState
    {
        String _widget_name;

        Boolean _hasChange;

        String _currentPaper;
        String _defaultPaper;

        IGroup _group;

        public ValdazaGroupState(IGroup group, String widget_name)
        {
            _widget_name = widget_name;
            _group = group;
        }

        /// <summary>
        /// Returns STATE_NONE without a matching context and STATE_UPDATE otherwise. For example,
        /// on a fresh state, a context with CurrentPaper null and DefaultPaper p2 sets
        /// _defaultPaper to p2, sets _hasChange, and leaves _currentPaper as the empty string.
        /// </summary>
        public Int32 Init(ValdazaSession session, String widget_name)
        {
            ValdazaSubSessionStateGroupModContext ctx = (ValdazaSubSessionStateGroupModContext)session.GetOpenContext(typeof(ValdazaSubSessionStateGroupModContext), false);

            _hasChange = false;

            // no context found
            if (ctx == null) return StateManager.STATE_NONE;

            // test widget source
            if (!ctx.Source.Equals(widget_name)) return StateManager.STATE_NONE;

            // set obune value
            if (ctx.CurrentPaper != null)
            {
                _currentPaper = ctx.CurrentPaper;
                _hasChange = true;
            }

            if (ctx.DefaultPaper != null)
            {
                _defaultPaper = ctx.DefaultPaper;
                _hasChange = true;
            }
            // After a matching Init, CurrentPaper is never null. _defaultPaper gets no such
            // fallback and can stay null.
            if (_currentPaper == null)
            {
                _currentPaper = "";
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

        public String CurrentPaper { get { return _currentPaper; } set { _currentPaper = value; } }

        public String DefaultPaper { get { return _defaultPaper; } set { _defaultPaper = value; } }
    }

}
