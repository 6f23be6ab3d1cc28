/*
 * Saves and restores one command bar's RowIndex as a single layout entry with no identifier.
 * CommandBarsLayoutData builds one of these per bar when reading or writing.
 */
using System;

using Janus.Windows.UI.CommandBars;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Internal
{
	internal partial class CommandBarLayoutData : IJanusXmlLayoutsSupport
	{
		private UICommandBar commandBar;
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}
		string IJanusXmlLayoutsSupport.CollectionElementName
		{
		    get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			// A layout without a RowIndex value restores -1.
			this.commandBar.RowIndex = Convert.ToInt32(JanusLayoutReader.GetPropertyValue(reader, "RowIndex", typeof(int), -1));
		}
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			info.AddValue("RowIndex", this.commandBar.RowIndex);
		}
	}
}
