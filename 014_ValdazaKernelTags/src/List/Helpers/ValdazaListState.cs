/*
 * Keeps the paging and sorting state of one list widget: current page, current sort column, items
 * per page and a per-column sort flag. Init pulls the values carried by the session's open list
 * modification context. It applies only those not left at -1 and records whether anything changed.
 * Setting CurrentSortColumn toggles the flag when the same column is chosen again. Key packs page,
 * flag and column into a short string.
 */
using System;
using System.Text;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Tags.Render;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Globalization;


namespace Valdaza.Kernel.Tags.List.Helpers 
{
#region ValdazaListState
    
    public sealed class ValdazaListState : ValdazaState
    {
         /// <summary>
        ///  For a given node :
        ///  - for each one of the n columns, is there a particular sort order 
        ///  - plus the current sort column (which is one of the n.) 
         /// </summary>
        private int _currentPage = -1;  // -1 means unitialized ; 0-based
        private int _currentSortColumn = -1; // -1 means unitialized ; 0-based
        /// <summary>
        /// Stays -1 until Init or the setter gives a value; Init never stores less than 1.
        /// </summary>
        private int _nbItemsByPage = -1;
        private string _widget_name;
        private bool _hasChange;

        /// <summary>
        /// Maps a column index to a boxed boolean sort flag; a column with no entry reads as false.
        /// </summary>
        public UbiHashtable _sortOrder;
        public ValdazaListState(String widget_name)
        {
            this._widget_name = widget_name;
            this._sortOrder = new UbiHashtable();
        }

        /// <summary>
        /// Called at init time of the state. 
        /// calculates the _currentPage (0-based)
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public int Init(ValdazaSession session, String widget_name)
        {
            ValdazaSubSessionStateListModContext modCtx = (ValdazaSubSessionStateListModContext)session.GetOpenContext(typeof(ValdazaSubSessionStateListModContext), false);
            // With no open list context the page is reset to 0 and STATE_NONE is returned.
            if (modCtx == null)
            {
                _currentPage = 0;
                return StateManager.STATE_NONE;
            }
            // A context opened for another widget leaves this state untouched, including
            // _hasChange.
            if( !modCtx.Source.Equals( widget_name ) ) {
                return StateManager.STATE_NONE;
            }
            // _hasChange is reset only once the context is known to belong to this widget.
            _hasChange = false;
            int page = modCtx.CurrentPage;
            int column = modCtx.Column;
            int nbrByPage = modCtx.NbItemsByPage;
            
            if( page != -1 )
            {
                _currentPage = page;
                _hasChange = true;
            }
            if( column != -1 )
            {
                // Goes through the property rather than the field, so choosing the current column
                // again flips its sort flag.
                this.CurrentSortColumn = column;
                _hasChange = true;
            }
            if( nbrByPage != -1 )
            {
                // Page sizes below 1 are raised to 1, so 0 or -5 gives 1.
                if( nbrByPage < 1)
                {
                    nbrByPage = 1;
                }
                _nbItemsByPage = nbrByPage;
                _hasChange = true;
            }
            // STATE_UPDATE is returned even when every value was -1 and nothing changed; HasChange
            // tells the two apart.
            return StateManager.STATE_UPDATE;
        }

   

        public string Key
        {
            get
            {
                // For example, page 3 with column 2 and flag true gives "3#+2". A fresh state
                // gives "-1#--1", since column -1 has no flag and so reads "-".
                StringBuilder out0 = new StringBuilder(50);
                
                out0.Append(_currentPage);
                out0.Append("#");
                if (CurrentSortOrder)
                {
                    out0.Append("+");
                }
                else
                {
                    out0.Append("-");
                }
                out0.Append(_currentSortColumn);
                return out0.ToString();

            }
        }


        public bool HasChange()
        {
            return _hasChange;
        }


        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }
        public int CurrentSortColumn
        {
            get { return _currentSortColumn; }
            set
            {
                // A newly chosen column starts with flag false. Choosing the current column again
                // toggles it: no entry becomes true, the True object becomes false, and anything
                // else becomes true. Selecting column 2 three times in a row from column 0 gives
                // false, then true, then false.
                Object currentOrder = UbiBoolean.False;
                if (value == _currentSortColumn)
                {
                    // click on current sort column, toggle order
                    currentOrder = this._sortOrder[UbiInteger.Box(value)];

                    if (currentOrder == null)
                    {
                        currentOrder = UbiBoolean.True;
                    }
                    else if( currentOrder == UbiBoolean.True )
                    {
                        currentOrder = UbiBoolean.False;
                    }
                    else
                    {
                        currentOrder = UbiBoolean.True;
                    }

                }
                this._sortOrder[value] = currentOrder;
                _currentSortColumn = value;
            }
        }
        public int NbItemsByPage
        {
            get
            {
                return _nbItemsByPage;
            }
            set
            {

                _nbItemsByPage = value;
            }
        }
        /// <summary>
        /// Sets the column without touching the flags, so no toggle happens.
        /// </summary>
        public int DefaultSortColumn
        {
            set
            {
                _currentSortColumn = value;
            }
        }

        /// <summary>
        /// After clearing, every column's flag reads false until a column is chosen again.
        /// </summary>
        public void ResetSortOrder()
        {
            _sortOrder.Clear();
        }

        public bool CurrentSortOrder
        {
            get
            {
                Object o = this._sortOrder[_currentSortColumn];
                return ((o != null) && UbiBoolean.Unbox(o));
            }
        }
    }
#endregion
}
