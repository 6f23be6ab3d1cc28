using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
        /// <summary>
        /// Calls a on every item of every drawing in the list, passing the right-to-left flag and
        /// the inverse of UseCompatibleTextRendering; a null list does nothing.
        /// </summary>
        private void PaintRowExpandAreas(ArrayList cardDrawings, Graphics g)
		{
            if (cardDrawings != null)
            {
                for (int i = 0; i < cardDrawings.Count; ++i)
                {
                    Internal.ILayoutRow drawing = cardDrawings[i] as Internal.ILayoutRow;
                    for (int j = 0; j < drawing.Items.Count; ++j)
                    {
                        Internal.LayoutItem bf = (Internal.LayoutItem)drawing.Items[j];
                        bf.a(controlStyle.Stylers.EditControls, RightToLeft == RightToLeft.Yes, g, Font, !UseCompatibleTextRendering);
                    }
                }
            }
        }
	}
}
