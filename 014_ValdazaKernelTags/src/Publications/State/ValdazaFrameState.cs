/*
 * Holds six integer settings for one frame widget across requests. Init looks up the open frame
 * modification context on the session. When that context exists and its Source equals the widget
 * name, each context value other than -1 overwrites the matching field and marks a change.
 * HasChange reports whether the last Init copied anything, and the properties let other code read
 * or set the values directly.
 */
using System;

using Ubiquis.Kernel.Core;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;


using Valdaza.Kernel.Tags.Publications.Interface;

namespace Valdaza.Kernel.Tags.Publications.State
{
    public sealed class ValdazaFrameState : ValdazaState
    {
        /// <summary>
        /// The constructor stores the widget name and frame. Init, however, compares the context
        /// against its own widget_name argument rather than against this field.
        /// </summary>
        String _widget_name;

        Boolean _hasChange;

        /// <summary>
        /// Each field is 0 until Init copies a value or a setter assigns one. A value the request
        /// did not send keeps whatever the field held before.
        /// </summary>
        private int _px;
        private int _py;
        private int _sx;
        private int _sy;
        private int _pf;
        private int _ic;

        IFrame _frame;

        public ValdazaFrameState(IFrame frame, String widget_name)
        {
            _widget_name = widget_name;
            _frame = frame;
        }

        /// <summary>
        /// Returns STATE_NONE when no context is open or the context belongs to another widget.
        /// Otherwise it returns STATE_UPDATE_NORENDER, even when no value was copied. For example,
        /// a context with Px 120 and every other value -1 sets _px to 120, leaves the other five
        /// fields untouched and sets _hasChange.
        /// </summary>
        public Int32 Init(ValdazaSession session, String widget_name)
        {
            ValdazaSubSessionStateFrameModContext ctx = (ValdazaSubSessionStateFrameModContext)session.GetOpenContext(typeof(ValdazaSubSessionStateFrameModContext), false);

            // Reset first so that HasChange reflects only this call, including the early
            // STATE_NONE returns.
            _hasChange = false;

            // no context found
            if (ctx == null) return StateManager.STATE_NONE;

            // test widget source
            if (!ctx.Source.Equals(widget_name)) return StateManager.STATE_NONE;

            // set obune value
            if (ctx.Px != -1)
            {
                // -1 is the frame context's default for an argument missing from the request, so
                // only values the request supplied replace stored ones.
                _px = ctx.Px;
                _hasChange = true;
            }
            if (ctx.Py != -1)
            {
                _py = ctx.Py;
                _hasChange = true;
            }

            if (ctx.Sx != -1)
            {
                _sx = ctx.Sx;
                _hasChange = true;
            }
            if (ctx.Sy != -1)
            {
                _sy = ctx.Sy;
                _hasChange = true;
            }


            if (ctx.Pf != -1)
            {
                _pf = ctx.Pf;
                _hasChange = true;
            }

            if (ctx.Ic != -1)
            {
                _ic = ctx.Ic;
                _hasChange = true;
            }

            return StateManager.STATE_UPDATE_NORENDER;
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

        //------------------------------------------------------------------------------------
        public int Px { get { return _px; } set { _px = value; } }
        //------------------------------------------------------------------------------------
        public int Py { get { return _py; } set { _py = value; } }
        //------------------------------------------------------------------------------------
        public int Sx { get { return _sx; } set { _sx = value; } }
        //------------------------------------------------------------------------------------
        public int Sy { get { return _sy; } set { _sy = value; } }
        //------------------------------------------------------------------------------------
        public int Ic { get { return _ic; } set { _ic = value; } }
        //------------------------------------------------------------------------------------
        public int Pf { get { return _pf; } set { _pf = value; } }
    }
}
