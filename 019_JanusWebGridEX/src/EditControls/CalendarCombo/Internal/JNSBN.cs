/*
 * Builds design-time style settings and resource names for a calendar combo from one VisualStyle.
 * The constructor stores the combo and the style, then fills a table from CalendarSchemeElement
 * values to strings, which GetSchemeElement reads. GetDesignTimeSchemeDefinition writes
 * attributes, sizes and colors onto a CalendarFormatStyle for one scheme element and picks a
 * border color by comparing style names. For the button elements it also asks the combo's Page for
 * a web resource URL. Both GetWebResourceFolderUrl overloads derive their resource names from the
 * lowercase style name.
 */
using System;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Janus.Web.GridEX.EditControls.CalendarCombo.Internal
{
	internal class  JNSBN
	{
		/// <summary>
		/// Visual style of the Internal
		/// </summary>
		private VisualStyle mVisualStyle;
		
		/// <summary>
		/// Calendarcombo to wich the schemes refers
		/// </summary>
		private CalendarCombo mcalendarCombo;
		
		/// <summary>
		/// StringArray to hold the Elements of the Calendar Scheme Combo
		/// </summary>
		private string[] mElements;

		/// <summary>
		/// InitializeSchemeElements runs last, so mElements is filled before any GetSchemeElement
		/// call. The combo is used later, and only for its Page.
		/// </summary>
		public JNSBN(CalendarCombo calendarCombo, VisualStyle visualStyle)
		{
			mcalendarCombo = calendarCombo;
			mVisualStyle = visualStyle;
			InitializeSchemeElements();
		}

		/// <summary>
		/// Lowercased so it can be compared with other VisualStyle members that are lowered the
		/// same way. Every style test in this class is an exact string comparison of such names.
		/// </summary>
		private string StyleName
		{
			get{ return mVisualStyle.ToString().ToLower();}
		}

		/// <summary>
		/// The current visual style
		/// </summary>
		private VisualStyle VisualStyle
		{
			get{ return mVisualStyle;}
		}

		/// <summary>
		/// Returns the style sheet url of the current visual style inside the given folder
		/// </summary>
		/// <param name="folderUrl"></param>
		/// <returns>String</returns>
		public string GetStyleSheetUrl(string folderUrl)
		{
			// Chooses one of two format strings depending on whether folderUrl already ends with
			// the searched character, so the two joined results differ only in that character. A
			// null folderUrl throws NullReferenceException.
			if(folderUrl.LastIndexOf(a.ase("ᒘ")) == folderUrl.Length - 1)
				return String.Format(a.ase("ᓤᒙᓦᓤᒚᓦᒘᓜᓝᓢᓕᓎᓈᓎᓍᓒᓝᓘᓛᒗᓌᓜᓜ"), folderUrl, StyleName);
			return String.Format(a.ase("ᓤᒙᓦᒘᓤᒚᓦᒘᓜᓝᓢᓕᓎᓈᓎᓍᓒᓝᓘᓛᒗᓌᓜᓜ"), folderUrl, StyleName);
		}

		/// <summary>
		/// Returns the web resource folder of the current visual style 
		/// </summary>
		/// <returns>String</returns>
		public string GetWebResourceFolderUrl()
		{
			// StyleName is the only format argument, so each visual style maps to exactly one
			// resource folder name.
			return String.Format(a.ase("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᓛᓎᓜᓘᓞᓛᓌᓎᓜᒗᓜᓌᓑᓎᓖᓎᓜᒗᓤᒙᓦᒗᓜᓝᓢᓕᓎᓈᓎᓍᓒᓝᓘᓛᒗᓌᓜᓜ"),
				StyleName);
		}
		
		public string GetWebResourceFolderUrl(string webResourceName)
		{
			// Formats the parameterless overload's result together with webResourceName. It
			// returns a resource name, not a URL; callers pass it to GetWebResourceUrl themselves.
			return String.Format(a.ase("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᓛᓎᓜᓘᓞᓛᓌᓎᓜᒗᓜᓌᓑᓎᓖᓎᓜᒗᓤᒙᓦᒗᓤᒚᓦ"),
				GetWebResourceFolderUrl(), webResourceName);
		}
		
		/// <summary>
		/// returns a string that describes the scheme element that must be specified on the <see cref="IWebGridEXSchemeOwnerElement.SchemeOwnerElement"/> designer element type property.
		/// </summary>
		/// <param name="SchemeElement"></param>
		/// <returns>String</returns>
		public string GetSchemeElement(CalendarSchemeElement SchemeElement)
		{
			// The enum value cast to int indexes an array sized by the enum's name count. Entries
			// that InitializeSchemeElements never assigned are null and come back as String.Empty,
			// while a value outside the array throws IndexOutOfRangeException.
			string retval = this.mElements[(int)SchemeElement];
			if(retval  != null)
				return retval;
			return String.Empty;
		}

		/// <summary>
		/// Sets the design time style of the WebGridEXSchemeOwnerElement based on its SchemeElement property
		/// </summary>
		/// <param name="style"></param>
		/// <param name="SchemeElement"></param>
		public void GetDesignTimeSchemeDefinition(CalendarFormatStyle style,  CalendarSchemeElement SchemeElement)
		{
			
			// These two elements share one block: two fixed attributes, then a border whose color
			// is chosen by style name.
			if(SchemeElement == CalendarSchemeElement.CalendarMonths 
				|| SchemeElement == CalendarSchemeElement.DateEditor)
			{
				style.SetStyleAttribute(a.ase("ᓙᓊᓍᓍᓒᓗᓐ"), a.ase("ᒙᓙᓡᒉᒙᓙᓡ"));
				style.SetStyleAttribute(a.ase("ᓌᓞᓛᓜᓘᓛ"), a.ase("ᓍᓎᓏᓊᓞᓕᓝ"));
				// Stays empty when the style matches none of the three compared members, and the
				// border is then formatted with an empty color.
				string href = String.Empty;
				if(this.StyleName == VisualStyle.Office2003Blue.ToString().ToLower())
					href = a.ase("ᒌᒙᒙᒛᒭᒢᒟ");
				else if(this.StyleName == VisualStyle.Office2003Olive.ToString().ToLower())
					href = a.ase("ᒌᒟᒙᒡᒙᒞᒡ");
				else if(this.StyleName == VisualStyle.Office2003Silver.ToString().ToLower())
					href = a.ase("ᒌᒠᒬᒠᒬᒢᒝ");
				
				style.SetStyleAttribute(a.ase("ᓋᓘᓛᓍᓎᓛ"), String.Format(a.ase("ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓤᒙᓦ"), href));
				return;
			}
			
			if(SchemeElement == CalendarSchemeElement.DayHeaders)
			{
				// Sets a fixed 25-pixel width and two attribute values that do not depend on the
				// visual style.
				style.Width = Unit.Pixel(25);
				style.SetStyleAttribute(a.ase("ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), a.ase("ᓛᓒᓐᓑᓝ"));
				style.SetStyleAttribute(a.ase("ᓙᓊᓍᓍᓒᓗᓐᒖᓛᓒᓐᓑᓝ"), a.ase("ᒜᓙᓡ"));
				return;
			}

			if(SchemeElement == CalendarSchemeElement.Header)
			{
				// Sets a 20-pixel height. The back color comes from a per-style color string and
				// is left unchanged for styles outside the three that are compared.
				style.Height = Unit.Pixel(20);
				style.SetStyleAttribute(a.ase("ᓌᓞᓛᓜᓘᓛ"), a.ase("ᓍᓎᓏᓊᓞᓕᓝ"));
				
				if(this.StyleName == VisualStyle.Office2003Blue.ToString().ToLower())
				{
					style.BackColor = ColorTranslator.FromHtml(a.ase("ᒌᒢᒮᒫᒮᒯᒞ"));
				}
				else if(this.StyleName == VisualStyle.Office2003Olive.ToString().ToLower())
				{
					style.BackColor = ColorTranslator.FromHtml(a.ase("ᒌᒭᒢᒭᒢᒪᒠ"));
				}
				
				else if(this.StyleName == VisualStyle.Office2003Silver.ToString().ToLower())
					style.BackColor = ColorTranslator.FromHtml(a.ase("ᒌᒭᒠᒭᒠᒮᒞ"));
				
				return;

			}

			if(SchemeElement == CalendarSchemeElement.Calendar)
			{
				// Applies the same width and two attributes as DayHeaders, plus the attribute
				// value that Header also sets.
				style.SetStyleAttribute(a.ase("ᓌᓞᓛᓜᓘᓛ"), a.ase("ᓍᓎᓏᓊᓞᓕᓝ"));
				style.Width = Unit.Pixel(25);
				style.SetStyleAttribute(a.ase("ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), a.ase("ᓛᓒᓐᓑᓝ"));
				style.SetStyleAttribute(a.ase("ᓙᓊᓍᓍᓒᓗᓐᒖᓛᓒᓐᓑᓝ"), a.ase("ᒜᓙᓡ"));
			}

			else if(SchemeElement == CalendarSchemeElement.DayInvalid )
			{
				// Only the fore color is set for this element, and this branch returns early.
				style.ForeColor = ColorTranslator.FromHtml(a.ase("ᓒᓗᓊᓌᓝᓒᓟᓎᓋᓘᓛᓍᓎᓛ"));
				return;
			}

			
				else if(SchemeElement == CalendarSchemeElement.DaySelected )
			{
				// Matches the Calendar settings except that the last attribute value is
				// Unit.Pixel(3).ToString(). It also adds a fixed back color that is the same for
				// every style.
				style.SetStyleAttribute(a.ase("ᓌᓞᓛᓜᓘᓛ"), a.ase("ᓍᓎᓏᓊᓞᓕᓝ"));				
				style.Width = Unit.Pixel(25);
				style.SetStyleAttribute(a.ase("ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), a.ase("ᓛᓒᓐᓑᓝ"));
				style.SetStyleAttribute(a.ase("ᓙᓊᓍᓍᓒᓗᓐᒖᓛᓒᓐᓑᓝ"), Unit.Pixel(3).ToString());
				style.BackColor = ColorTranslator.FromHtml(a.ase("ᒌᒯᒫᒮᒟᒢᒝ"));
			}

			else if(SchemeElement == CalendarSchemeElement.TodayButton || SchemeElement == CalendarSchemeElement.NoneButton)
			{
				// The height is 100 percent. The border color is chosen per style as for
				// CalendarMonths, and the background image comes from a web resource URL.
				style.SetStyleAttribute(a.ase("ᓌᓞᓛᓜᓘᓛ"), a.ase("ᓑᓊᓗᓍ"));
				style.Height = Unit.Percentage(100);
				style.SetStyleAttribute(a.ase("ᓙᓊᓍᓍᓒᓗᓐ"), a.ase("ᒜᓙᓡᒉᒜᓙᓡ"));
				style.SetStyleAttribute(a.ase("ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), a.ase("ᓌᓎᓗᓝᓎᓛ"));
				style.SetStyleAttribute(a.ase("ᓟᓎᓛᓝᓒᓌᓊᓕᒖᓊᓕᓒᓐᓗ"), a.ase("ᓖᓒᓍᓍᓕᓎ"));
				string Href = String.Empty;
				if(this.StyleName == VisualStyle.Office2003Blue.ToString().ToLower())
					Href = a.ase("ᒌᒙᒙᒛᒭᒢᒟ");
				else if(this.StyleName == VisualStyle.Office2003Olive.ToString().ToLower())
					Href = a.ase("ᒌᒟᒙᒡᒙᒞᒡ");
				else if(this.StyleName == VisualStyle.Office2003Silver.ToString().ToLower())
					Href = a.ase("ᒌᒠᒬᒠᒬᒢᒝ");
				
				style.SetStyleAttribute(a.ase("ᓋᓘᓛᓍᓎᓛ"), String.Format(a.ase("ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓤᒙᓦ"), Href));
				
				// Requires mcalendarCombo.Page to be non-null. The resource name comes from
				// GetWebResourceFolderUrl(string), and typeof(CalendarCombo) selects the assembly
				// that holds the resource.
				style.SetStyleAttribute(a.ase("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍ"), String.Format(a.ase("ᓞᓛᓕᒑᓤᒙᓦᒒᒉᓛᓎᓙᓎᓊᓝᒖᓡ"), mcalendarCombo.Page.ClientScript.GetWebResourceUrl(typeof(CalendarCombo), GetWebResourceFolderUrl(a.ase("ᓋᓊᓌᓔᒫᓞᓝᓝᓘᓗᒗᓐᓒᓏ")))));
			}
			else if(SchemeElement == CalendarSchemeElement.DropDownButton)
			{
				// Uses the same two attribute values as CalendarMonths in place of the height and
				// extra attributes of the Today and None buttons, then adds the same border and
				// background image.
				style.SetStyleAttribute(a.ase("ᓌᓞᓛᓜᓘᓛ"), a.ase("ᓍᓎᓏᓊᓞᓕᓝ"));
				style.SetStyleAttribute(a.ase("ᓙᓊᓍᓍᓒᓗᓐ"), a.ase("ᒙᓙᓡᒉᒙᓙᓡ"));
				string Href = String.Empty;
				if(this.StyleName == VisualStyle.Office2003Blue.ToString().ToLower())
					Href = a.ase("ᒌᒙᒙᒛᒭᒢᒟ");
				else if(this.StyleName == VisualStyle.Office2003Olive.ToString().ToLower())
					Href = a.ase("ᒌᒟᒙᒡᒙᒞᒡ");
				else if(this.StyleName == VisualStyle.Office2003Silver.ToString().ToLower())
					Href = a.ase("ᒌᒠᒬᒠᒬᒢᒝ");
				
				style.SetStyleAttribute(a.ase("ᓋᓘᓛᓍᓎᓛ"), String.Format(a.ase("ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓤᒙᓦ"), Href));
				
				style.SetStyleAttribute(a.ase("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍ"), String.Format(a.ase("ᓞᓛᓕᒑᓤᒙᓦᒒᒉᓛᓎᓙᓎᓊᓝᒖᓡ"), mcalendarCombo.Page.ClientScript.GetWebResourceUrl(typeof(CalendarCombo), GetWebResourceFolderUrl(a.ase("ᓋᓊᓌᓔᒫᓞᓝᓝᓘᓗᒗᓐᓒᓏ")))));
			}
		}

		/// <summary>
		/// Initializes the names of the scheme elements of the calendar combo.
		/// </summary>
		private void InitializeSchemeElements()
		{
			// The array length equals the number of enum names, so this assumes the values run
			// from 0 to n-1. Only the members assigned below get names; every other index stays
			// null and is read back as String.Empty.
			this.mElements = new string[Enum.GetNames(typeof(CalendarSchemeElement)).Length];
			this.mElements[(int)CalendarSchemeElement.Calendar] = a.ase("ᓍᓊᓢ");
			this.mElements[(int)CalendarSchemeElement.CalendarCaption] = a.ase("ᓍᓊᓢᒱᓎᓊᓍᓎᓛᓜ");
			this.mElements[(int)CalendarSchemeElement.CalendarHeaders] = a.ase("ᓍᓊᓢᒲᓗᓟᓊᓕᓒᓍ");
			this.mElements[(int)CalendarSchemeElement.CalendarMonths] = a.ase("ᓍᓊᓢᒼᓎᓕᓎᓌᓝᓎᓍ");
			this.mElements[(int)CalendarSchemeElement.DaySelected] = a.ase("ᓑᓎᓊᓍᓎᓛ");
			this.mElements[(int)CalendarSchemeElement.DateEditor] = a.ase("ᓜᓌᓛᓘᓕᓕᓊᓋᓕᓎᒶᓘᓗᓝᓑᓜ");
			this.mElements[(int)CalendarSchemeElement.DateEditorButton] = a.ase("ᓜᓌᓛᓘᓕᓕᓊᓋᓕᓎᒶᓘᓗᓝᓑᒲᓝᓎᓖ");
			this.mElements[(int)CalendarSchemeElement.DateEditorInput] = a.ase("ᓜᓌᓛᓘᓕᓕᓊᓋᓕᓎᒶᓘᓗᓝᓑᒱᓘᓝ");
			this.mElements[(int)CalendarSchemeElement.Day] = a.ase("ᓍᓊᓝᓎᒮᓍᓒᓝᓘᓛ");
			this.mElements[(int)CalendarSchemeElement.DayHeaders] = a.ase("ᓌᓊᓕᓎᓗᓍᓊᓛᒶᓘᓗᓝᓑᓜ");
			this.mElements[(int)CalendarSchemeElement.DayInvalid] = a.ase("ᓝᓘᓍᓊᓢᒫᓞᓝᓝᓘᓗ");
			this.mElements[(int)CalendarSchemeElement.DayInvalidOtherMonth] = a.ase("ᓝᓘᓍᓊᓢᒱᓘᓝᒫᓞᓝᓝᓘᓗ");
			this.mElements[(int)CalendarSchemeElement.DaySelectedNoFocus] = a.ase("ᓗᓘᓗᓎᒫᓞᓝᓝᓘᓗ");
			this.mElements[(int)CalendarSchemeElement.DaySelectedNoFocusOtherMonth] = a.ase("ᓗᓘᓗᓎᒱᓘᓝᒫᓞᓝᓝᓘᓗ");
			this.mElements[(int)CalendarSchemeElement.DayToday] = a.ase("ᓍᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗ");
			this.mElements[(int)CalendarSchemeElement.DayTodayOtherMonth] = a.ase("ᓍᓛᓘᓙᒭᓘᓠᓗᒱᓘᓝᒫᓞᓝᓝᓘᓗ");
			this.mElements[(int)CalendarSchemeElement.DayTodaySelected] = a.ase("ᓍᓛᓘᓙᒭᓘᓠᓗᒹᓛᓎᓜᓜᓎᓍᒫᓞᓝᓝᓘᓗ");
		}
	}
}
