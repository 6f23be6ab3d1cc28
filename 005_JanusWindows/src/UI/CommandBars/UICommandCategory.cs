/*
 * Holds a command category's name plus an arbitrary tag object, and saves and restores both
 * through a layout reader and writer. Serialize writes the name only when it is non-empty, and
 * writes the tag as text, adding the tag's full type name when the tag is not a string.
 * Deserialize reads these entries back and resolves that type name to convert the text. If
 * resolution or conversion fails, it keeps the raw text.
 */
namespace Janus.Windows.UI.CommandBars
{
	[System.ComponentModel.TypeConverter(typeof(Janus.Windows.UI.Design.UICommandCategoryConverter))]
	public class UICommandCategory : Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
	{
		private string categoryName = string.Empty;
		private object tag = null;

		public UICommandCategory()
		{
			this.categoryName = string.Empty;
		}

		public UICommandCategory(string category)
		{
			this.categoryName = category;
		}

		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return this.categoryName;
			}
		}

		bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the tag before the name. A missing singleLineText entry resets the tag to null,
		/// and a missing category entry resets the name to empty.
		/// </summary>
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
		{
            string singleLineText = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "singleLineText", typeof(string), null);
			if (singleLineText != null)
			{
                string controlValueTypeFullName = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "controlValueTypeFullName", typeof(string), null);
				if(controlValueTypeFullName != null)
				{
					try
					{
						// Type.GetType covers the calling assembly and the core library. If it
						// returns null, each loaded assembly is tried, and the first that knows
						// the name wins, since later ones are asked only while the type is still
						// null.
						System.Type controlValueType = System.Type.GetType(controlValueTypeFullName);
						foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
							if (controlValueType == null) controlValueType = assembly.GetType(controlValueTypeFullName);
                        tag = Janus.Windows.Common.Layouts.PropertyValue.ConvertValue(singleLineText, controlValueType);
					}
					catch  {
						tag = singleLineText;						
					}
				}
				else
					tag = singleLineText;
			}
			else
				tag = null;
			this.categoryName = (string) Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "category", typeof(string), "");
		}

		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter info)
		{
			if (this.categoryName.Length > 0)
			{
				info.AddValue("category", this.categoryName);
			}

			if (tag != null)
			{
				// A string tag gets no type entry, so on reading it takes the plain-text branch.
				// An Int32 tag of 5 writes System.Int32 along with its value.
				if (tag.GetType() != typeof(string))
				{
					info.AddValue("controlValueTypeFullName", this.tag.GetType().FullName);
				}

				info.AddValue("singleLineText", tag);
			}
		}

		[System.ComponentModel.Description("Represents the name of the UICommandCategory.")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Localizable(true)]
		public string CategoryName
		{
			get
			{
				return this.categoryName;
			}
			set
			{
				if (this.categoryName != value)
				{
					this.categoryName = value;
				}
			}
		}		

		/// <summary>
		/// Represents user data associated with the category.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Editor(typeof(Janus.Windows.UI.Design.ObjectTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public object Tag
		{
			  get
			  {
					return tag;
			  }
			  set
			  {
					tag = value;
			  }
		}		
	}
}
