namespace Janus.Web.GridEX
{
    using System;
    using System.Collections;
    using System.Web.UI;
	using Janus.Web.Common;
	using Janus.Windows.Common.Layouts;

    [
    ParseChildren(false),
    PersistChildren(false)
    ]
    public class GridEXLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport, IStateManager
    {
        internal GridEXLayout SavedLayout
        {
            get
            {
                foreach( GridEXLayout layout in this )
                {
                    GridEXLayout savedLayout = layout.SavedLayout;
                    if ( savedLayout != null )
                        return savedLayout;
                }
                return null;
            }
        }
	}
}
