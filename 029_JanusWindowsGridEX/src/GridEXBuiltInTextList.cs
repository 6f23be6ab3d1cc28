using System;
using System.ComponentModel;
using System.Text;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// The texts a GridEX control shows of its own (the group-by box prompt, the calendar buttons, the record
	/// navigator, the Outlook date groups, the filter row's conditions): each has a default that a program or
	/// a layout can replace.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridEXBuiltInTextList : IJanusXmlLayoutsSupport
	{
		private static readonly string[] defaultTexts = new string[]
		{
			"Drag a column header here to group by that column.",
			"None",
			"Today",
			// The record navigator's label and the word between the position and the count, split at '|'.
			"Record:|of",
			"Invalid record number.",
			"",
			"None",
			"Older",
			"Last Month",
			"Earlier this Month",
			"Three Weeks Ago",
			"Two Weeks Ago",
			"Last Week",
			"Yesterday",
			"Today",
			"Tomorrow",
			"Next Week",
			"Two Weeks Away",
			"Three Weeks Away",
			"Later this Month",
			"Next Month",
			"Beyond Next Month",
			"OK",
			"Cancel",
			"Click here to filter the rows.",
			"Equal",
			"Not equal",
			"Greater than",
			"Greater than or equal",
			"Less than",
			"Less than or equal",
			"Contains",
			"Does not contain",
			"Ends with",
			"Begins with",
			"Is empty",
			"Is not empty",
			"Clear filter"
		};

		private const char ValueSeparator = '=';

		private readonly GridEX owner;
		private readonly string[] texts = new string[defaultTexts.Length];

		internal GridEXBuiltInTextList(GridEX owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets or sets a text: the one set for it, else its default.
		/// </summary>
		public string this[GridEXBuiltInText text]
		{
			get
			{
				string value = this.GetCurrentValue(text);
				return value ?? this.GetDefaultValue(text);
			}
			set
			{
				int index = (int)text;
				string newValue = value == this.GetDefaultValue(text) ? null : value;
				if (this.texts[index] != newValue)
				{
					this.texts[index] = newValue;
					if (this.owner != null)
						this.owner.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the default of a text.
		/// </summary>
		public string GetDefaultValue(GridEXBuiltInText text)
		{
			return defaultTexts[(int)text];
		}

		/// <summary>
		/// Gets the text set in place of the default, or null when none is.
		/// </summary>
		public string GetCurrentValue(GridEXBuiltInText text)
		{
			return this.texts[(int)text];
		}

		internal string a(GridEXBuiltInText text)
		{
			return this.GetDefaultValue(text);
		}

		internal string b(GridEXBuiltInText text)
		{
			return this.GetCurrentValue(text);
		}

		/// <summary>
		/// Puts every text back to its default.
		/// </summary>
		public void Reset()
		{
			for (int i = 0; i < this.texts.Length; i++)
			{
				this.texts[i] = null;
			}
			if (this.owner != null)
				this.owner.Invalidate();
		}

		/// <summary>
		/// Gets whether a text is set in place of its default.
		/// </summary>
		internal bool HasChangedTexts()
		{
			foreach (string text in this.texts)
			{
				if (text != null)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the texts set in place of their defaults as one string: a line "Name=text" for each, with
		/// backslashes, line breaks and equal signs in the text escaped.
		/// </summary>
		internal string GetData()
		{
			StringBuilder data = new StringBuilder();
			for (int i = 0; i < this.texts.Length; i++)
			{
				if (this.texts[i] == null)
					continue;
				if (data.Length > 0)
					data.Append('\n');
				data.Append(((GridEXBuiltInText)i).ToString()).Append(ValueSeparator).Append(Escape(this.texts[i]));
			}
			return data.ToString();
		}

		/// <summary>
		/// Sets the texts from a string made by b(); the texts it does not name go back to their defaults.
		/// </summary>
		internal void SetData(string data)
		{
			for (int i = 0; i < this.texts.Length; i++)
			{
				this.texts[i] = null;
			}
			if (!string.IsNullOrEmpty(data))
			{
				foreach (string line in data.Split('\n'))
				{
					int separator = line.IndexOf(ValueSeparator);
					if (separator <= 0)
						continue;
					string name = line.Substring(0, separator);
					if (!Enum.IsDefined(typeof(GridEXBuiltInText), name))
						continue;
					GridEXBuiltInText text = (GridEXBuiltInText)Enum.Parse(typeof(GridEXBuiltInText), name);
					this.texts[(int)text] = Unescape(line.Substring(separator + 1));
				}
			}
			if (this.owner != null)
				this.owner.Invalidate();
		}

		private static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string text)
		{
			StringBuilder result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length)
				{
					char next = text[++i];
					result.Append(next == 'n' ? '\n' : next == 'r' ? '\r' : next);
				}
				else
				{
					result.Append(c);
				}
			}
			return result.ToString();
		}

		#region IJanusXmlLayoutsSupport

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return "BuiltInTexts"; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			for (int i = 0; i < this.texts.Length; i++)
			{
				if (this.texts[i] != null)
					writer.AddValue(((GridEXBuiltInText)i).ToString(), this.texts[i]);
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			for (int i = 0; i < this.texts.Length; i++)
			{
				string name = ((GridEXBuiltInText)i).ToString();
				this.texts[i] = (string)JanusLayoutReader.GetPropertyValue(reader, name, typeof(string), null);
			}
			if (this.owner != null)
				this.owner.Invalidate();
		}

		#endregion
	}
}
