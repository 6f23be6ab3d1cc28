/*
 * Keeps caption overrides for built-in commands in an array indexed by the integer value of
 * CommandsBuiltInText, beside a parallel array of default captions filled once in the constructor.
 * The indexer returns the override when one is set and the default otherwise; a null entry always
 * means "not overridden". BuiltInTextChanged scans for any non-null entry, and LayoutString uses
 * it to write only overrides, keyed by enum member name. An empty or null layout string clears
 * every override, so a layout with no overrides round-trips as an empty string.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Janus.Windows.Common.Layouts;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Provides new text for Built-In items of the <see cref="UICommandManager"/>.
	/// </summary>
	[LocalizableAttribute(true)]
	public class BuiltInTextList : IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// Default captions, one per enum member, indexed by the member's integer value; only
		/// InitDefaultTextList assigns them.
		/// </summary>
		private string[] defaultTextList;
        internal UICommandManager manager = null;
		/// <summary>
		/// Override captions in the same order as defaultTextList; null entries mean the default
		/// caption applies.
		/// </summary>
		private string[] textList = null;
		internal BuiltInTextList(UICommandManager manager)
		{
            this.manager = manager;
			// Both arrays are sized from the enum's member count and indexed by member value, so
			// the members must be numbered 0 to count-1.
			this.InitDefaultTextList();
			this.Reset();
		}

		/// <summary>
		/// Gets/Sets the caption text ot the Built-In command specified.
		/// </summary>
        public string this[CommandsBuiltInText textID]
		{
			get 
			{
				// A cast integer that names no member is rejected here, before it is used as an
				// array index.
				if (!Enum.IsDefined(typeof(CommandsBuiltInText), textID))
					throw new InvalidEnumArgumentException();
				int i = (int)textID;
				string text = textList[i];
				// With no override, the default for the same index is returned, so the getter
				// never returns null while the defaults are filled.
				if(text == null) 
					return defaultTextList[i];
				else
					return text;
			}
			set
			{
				if (!Enum.IsDefined(typeof(CommandsBuiltInText), textID))
					throw new InvalidEnumArgumentException();
				// Assigning null has the same effect as Reset(textID) and restores the default,
				// but unlike Reset it also raises the change notification below.
				textList[(int)textID] = value;

                manager.OnBuiltTextChanged();
			}
		}

        /// <summary>
        /// Returns the default caption and ignores any override; the key is not validated, so an
        /// out-of-range value throws IndexOutOfRangeException.
        /// </summary>
        internal string GetKeyString(CommandsBuiltInText key)
        {
            int i = (int)key;
            return defaultTextList[i];
        }

        /// <summary>
        /// Returns the raw override, which is null when the command uses its default caption.
        /// </summary>
        internal string GetTextString(CommandsBuiltInText key)
        {
            int i = (int)key;
            string text = textList[i];
            return text;
        }

		/// <summary>
		/// Resets the caption of the given Built-In command to default one.
		/// </summary>
		public void Reset(CommandsBuiltInText textID)
		{
			if (!Enum.IsDefined(typeof(CommandsBuiltInText), textID))
				throw new InvalidEnumArgumentException();

			int i = (int)textID;
			// Unlike the indexer setter, this does not call manager.OnBuiltTextChanged.
			textList[i] = null;
		}

		private void InitDefaultTextList()
		{
			int count = Enum.GetNames(typeof(CommandsBuiltInText)).Length;
			defaultTextList = new string[count];
			// Entries are placed by fixed position, so each index must equal the integer value of
			// the matching CommandsBuiltInText member.
			defaultTextList[0] = global::b.a("ᒶᓒᓗᓒᓖᓒᓣᓎ");
			defaultTextList[1] = global::b.a("ᒶᓊᓡᓒᓖᓒᓣᓎ");
			defaultTextList[2] = global::b.a("ᒬᓕᓘᓜᓎ");
			defaultTextList[3] = global::b.a("ᒻᓎᓜᓝᓘᓛᓎ");
			defaultTextList[4] = global::b.a("ᒼᓒᓣᓎ");
			defaultTextList[5] = global::b.a("ᒶᓘᓟᓎ");
			defaultTextList[6] = global::b.a("ᒷᓎᓡᓝ");
			defaultTextList[7] = global::b.a("ᒽᓘᓘᓕᓋᓊᓛᒉᒸᓙᓝᓒᓘᓗᓜ");
			defaultTextList[8] = global::b.a("ᒏᒻᓎᓜᓎᓝ");
			defaultTextList[9] = global::b.a("ᒏᒭᓎᓕᓎᓝᓎ");
			defaultTextList[10] = global::b.a("ᒏᒷᓊᓖᓎ");
			defaultTextList[11] = global::b.a("ᒭᓎᓏᓊᒏᓞᓕᓝᒉᒼᓝᓢᓕᓎ");
			defaultTextList[12] = global::b.a("ᒏᒽᓎᓡᓝᒉᒸᓗᓕᓢ");
			defaultTextList[13] = global::b.a("ᒲᓖᓊᓐᓎᒉᒏᓊᓗᓍᒉᒽᓎᓡᓝ");
			defaultTextList[14] = global::b.a("ᒫᓎᓐᓒᓗᒉᓊᒉᒏᒰᓛᓘᓞᓙ");
			defaultTextList[15] = global::b.a("ᒏᒬᓞᓜᓝᓘᓖᓒᓣᓎᒗᒗᒗ");
			defaultTextList[16] = global::b.a("ᒷᓘᒉᒱᓎᓕᓙᒉᓝᓘᓙᓒᓌᒉᓒᓜᒉᓊᓜᓜᓘᓌᓒᓊᓝᓎᓍᒉᓠᓒᓝᓑᒉᓝᓑᓒᓜᒉᓒᓝᓎᓖᒗ");
			defaultTextList[17] = global::b.a("ᒪᓛᓎᒉᓢᓘᓞᒉᓜᓞᓛᓎᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᓝᓘᒉᓛᓎᓜᓎᓝᒉᓝᓑᓎᒉᓌᓑᓊᓗᓐᓎᓜᒉᓖᓊᓍᓎᒉᓝᓘᒉᓝᓑᓎᒉᒐᓤᒙᓦᒐᒉᓝᓘᓘᓕᓋᓊᓛᒨ");
			defaultTextList[18] = global::b.a("ᒪᒉᓝᓘᓘᓕᓋᓊᓛᒉᓗᓊᓖᓎᓍᒉᒐᓤᒙᓦᒐᒉᓊᓕᓛᓎᓊᓍᓢᒉᓎᓡᓒᓜᓝᒗᒉᒽᓢᓙᓎᒉᓊᓗᓘᓝᓑᓎᓛᒉᓗᓊᓖᓎᒗ");
			defaultTextList[19] = global::b.a("ᒽᓑᓎᒉᓝᓘᓘᓕᓋᓊᓛᒉᓗᓊᓖᓎᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓋᓕᓊᓗᓔᒗᒉᒽᓢᓙᓎᒉᓊᒉᓗᓊᓖᓎ");
			defaultTextList[20] = global::b.a("ᒽᓑᓒᓜᒉᓠᓒᓕᓕᒉᓍᓎᓕᓎᓝᓎᒉᓝᓑᓎᒉᓛᓎᓌᓘᓛᓍᒉᓘᓏᒉᓌᓘᓖᓖᓊᓗᓍᓜᒉᓢᓘᓞᒐᓟᓎᒉᓞᓜᓎᓍᒉᓒᓗᒉᓝᓑᓒᓜᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒉᓊᓗᓍᒉᓛᓎᓜᓝᓘᓛᓎᒉᓝᓑᓎᒉᓍᓎᓏᓊᓞᓕᓝᒉᓜᓎᓝᒉᓘᓏᒉᓟᓒᓜᓒᓋᓕᓎᒉᓌᓘᓖᓖᓊᓗᓍᓜᒉᓝᓘᒉᓝᓑᓎᒉᓖᓎᓗᓞᓜᒉᓊᓗᓍᒉᓝᓘᓘᓕᓋᓊᓛᓜᒗᑳᒲᓝᒉᓠᓒᓕᓕᒉᓗᓘᓝᒉᓞᓗᓍᓘᒉᓊᓗᓢᒉᓎᓡᓙᓕᓒᓌᓒᓝᒉᓌᓞᓜᓝᓘᓖᓒᓣᓊᓝᓒᓘᓗᓜᒗᒉᒪᓛᓎᒉᓢᓘᓞᒉᓜᓞᓛᓎᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᓝᓘᒉᓍᓘᒉᓝᓑᓒᓜᒨ");
			defaultTextList[21] = global::b.a("ᒮᓡᓙᓊᓗᓍ");
			defaultTextList[22] = global::b.a("ᒏᒪᓍᓍᒉᓘᓛᒉᒻᓎᓖᓘᓟᓎᒉᒫᓞᓝᓝᓘᓗᓜ");
			defaultTextList[23] = global::b.a("ᒬᓞᒏᓝ");
			defaultTextList[24] = global::b.a("ᒏᒬᓘᓙᓢ");
			defaultTextList[25] = global::b.a("ᒏᒹᓊᓜᓝᓎ");
			defaultTextList[26] = global::b.a("ᒏᒾᓗᓍᓘ");
			defaultTextList[27] = global::b.a("ᒼᓎᓕᓎᓌᓝᒉᒪᒏᓕᓕ");
		}

		/// <summary>
		/// Replacing the whole array discards every override at once, and no change notification is
		/// raised.
		/// </summary>
		public void Reset()
		{
			int count = Enum.GetNames(typeof(CommandsBuiltInText)).Length;
			textList = new string[count];
		}

        /// <summary>
        /// Returns true as soon as one override is found, for example if only entry 5 is set;
        /// LayoutString relies on this to skip serialization.
        /// </summary>
        internal bool BuiltInTextChanged()
        {
            for (int i = 0; i < textList.Length; i++)
            {
                if (textList[i] != null)
                    return true;
            }
            return false;
        }

        private string SaveTextList()
        {
            // The property name written here is the same one the LayoutString setter looks up when
            // reading back.
            PropertyValue output = new PropertyValue(global::b.a("ᒵᓘᓌᓊᓕᓒᓣᓊᓋᓕᓎᒭᓊᓝᓊ"), this);

            JanusLayoutWriter writer = new JanusLayoutWriter(output, false);
            return writer.ToString();
        }

        internal string LayoutString
        {
            get
            {
                // No overrides yields an empty string, which the setter treats as "reset all".
                if (!BuiltInTextChanged())
                    return "";

                return SaveTextList();
            }
            set
            {
                // Null or empty input clears every override instead of parsing.
                if (value == null || value.Length == 0)
                {
                    Reset();
                    return;
                }
                JanusLayoutReader reader = JanusLayoutReader.FromString(value);
                // Deserialization fills this instance in place through
                // IJanusXmlLayoutsSupport.Deserialize.
                reader[global::b.a("ᒵᓘᓌᓊᓕᓒᓣᓊᓋᓕᓎᒭᓊᓝᓊ")].DeserializeObject(this);
            }
        }

        #region Serialization

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return global::b.a("ᒵᓘᓌᓊᓕᓒᓣᓊᓋᓕᓎᒼᓝᓛᓒᓗᓐᓜ"); }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int count = Enum.GetNames(typeof(CommandsBuiltInText)).Length;
            for (int i = 0; i < count; i++)
            {
                CommandsBuiltInText b = (CommandsBuiltInText)i;
                // Every entry is reassigned, keyed by the member name Serialize wrote, with null
                // passed as the fallback value.
                textList[i] = (string)JanusLayoutReader.GetPropertyValue(reader, b.ToString(), typeof(string), null);
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int count = Enum.GetNames(typeof(CommandsBuiltInText)).Length;
            for (int i = 0; i < count; i++)
            {
                // Only overridden entries are written, so an entry with a default caption leaves
                // no trace in the layout.
                if(textList[i] != null)
                {
                    CommandsBuiltInText b = (CommandsBuiltInText)i;
                    info.AddValue(b.ToString(), textList[i]);
                }
            }
        }

        #endregion
	}	
}
