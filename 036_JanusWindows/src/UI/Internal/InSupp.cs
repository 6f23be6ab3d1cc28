/*
 * Saves and restores the layout of command bars. Serialize writes one value per bar in the given
 * list, keyed by the bar's Key and wrapped in an InSSRer. Deserialize walks the reader's values
 * and resolves each name through the manager's CommandBars rather than that list.
 */
using System.Collections;
using Janus.Windows.UI.CommandBars;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Internal
{
	internal class InSupp : IJanusXmlLayoutsSupport
	{
		ArrayList _bars;
		UICommandManager _manager;

		public InSupp(ArrayList bars, UICommandManager manager)
		{
			this._bars = bars;
			this._manager = manager;
		}

		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			for (int i = 0; i < reader.Count; i++)
			{
				PropertyValue prop = reader[i];
				UICommandBar bar = this._manager.CommandBars.GetCommandBarByKey(prop.Name);
				// Values whose name matches no bar are skipped silently.
				if(bar != null)
				{
					InSSRer barreader = new InSSRer(bar);
					prop.DeserializeObject(barreader);
				}
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			InSSRer barwriter;
			// Bars are written in list order, one value each.
			foreach (UICommandBar bar in this._bars)
			{
				barwriter = new InSSRer(bar);
				info.AddValue(bar.Key, barwriter);
			}
		}

		#endregion
	}
}
