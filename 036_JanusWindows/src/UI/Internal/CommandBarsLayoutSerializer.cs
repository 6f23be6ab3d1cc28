/*
 * Saves and restores command bar layouts through the Janus XML layout reader and writer. Serialize
 * wraps each bar in the list given to the constructor in a JNSAH and writes it under the bar's
 * Key. Deserialize passes each read value's Name to the manager's CommandBars.a and, when a bar
 * comes back, fills a new JNSAH for that bar. The list and manager are kept from construction for
 * both calls.
 */
using Janus.Windows.UI.CommandBars;
using System.Collections;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Internal
{
    internal class CommandBarsLayoutSerializer : IJanusXmlLayoutsSupport
    {
        UICommandManager commandManager;
        ArrayList commandBars;

        public CommandBarsLayoutSerializer(ArrayList bars, UICommandManager manager)
        {
            commandBars = bars;
            commandManager = manager;
        }

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return true;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // Entries whose name yields no bar are skipped silently, so stored layouts may name
            // bars that no longer exist.
            for (int i = 0; i < reader.Count; i++)
            {
                PropertyValue p = reader[i];
                UICommandBar bar = commandManager.CommandBars.a(p.Name);
                if (bar != null)
                {
                    JNSAH shs = new JNSAH(bar);
                    p.DeserializeObject(shs);
                }
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            foreach (UICommandBar bar in commandBars)
            {
                JNSAH shs = new JNSAH(bar);
                // Keys written here are the names Deserialize later looks up.
                info.AddValue(bar.Key, shs);
            }
        }
        #endregion
    }
}
