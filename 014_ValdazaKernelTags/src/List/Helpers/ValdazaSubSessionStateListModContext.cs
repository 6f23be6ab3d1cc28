/*
 * Carries list paging choices read from the request for one source widget, which
 * ValdazaListState.Init then applies. InitRequestProcessing looks up two request arguments whose
 * names end with the base source name. Each value stays at -1 when its argument is absent, which
 * Init reads as no change.
 */
using System;
using System.Collections.Generic;
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Core;


namespace Valdaza.Kernel.Tags.List.Helpers 
{
    public class ValdazaSubSessionStateListModContext : ValdazaSubSessionStateModContext
    {
        private int _currentPage = -1;
        private int _nbItemByPage = -1;
        /// <summary>
        /// Not set from the request here; it stays -1 unless assigned through Column.
        /// </summary>
        int _column = -1;

        public ValdazaSubSessionStateListModContext()
            : base()
        {
        }

        public override void InitRequestProcessing(ValdazaSession session, ValdazaConnector req)
        {
            String nbPage = req.StringArg( "__valdaza_numpage_" + base.SourceBase, null );
            String nbItems = req.StringArg( "__valdaza_nbitemsbypage_" + base.SourceBase, null );
            if( nbPage != null) 
            {
                // The request page is 1-based and stored 0-based, so "3" becomes 2.
                _currentPage = UbiInteger.Parse( nbPage,1 ) - 1;
                
            }
            if( nbItems != null) {
                
                _nbItemByPage = UbiInteger.Parse( nbItems, 5 );
            }
            
        }

        public int CurrentPage
        {
            get { return _currentPage; } set { _currentPage = value; }
        }
        public int Column
        {
            get { return _column; }
            set
            {
                _column = value;
            }
        }
        
        public int NbItemsByPage
        {
            get { return _nbItemByPage; }
            set { _nbItemByPage = value; }
        }
    }
}
