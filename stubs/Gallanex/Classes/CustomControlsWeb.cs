// Stand-in for the plug-in maker's web form controls (Gallanex.Common.Classes.CustomControlsWeb): plain ASP.NET inputs that
// carry the field they are bound to (ACTField), whether they are bound, the property the value goes to, and the users and
// teams that may edit them when read-only (ACTSecurity, "id;" each).
using System;
using System.Web.UI.WebControls;

namespace Gallanex.Common.Classes.CustomControlsWeb
{
	public class TextBoxGallanex : TextBox
	{
		public string ACTField { get; set; } = string.Empty;

		public bool ACTBindable { get; set; }

		public string ACTPropertyName { get; set; } = "Value";

		public string ACTSecurity { get; set; } = string.Empty;

		/// <summary>The field value the box shows, as text.</summary>
		public virtual object Value
		{
			get { return Text; }
			set { Text = Convert.ToString(value); }
		}
	}

	public class RichTextBoxGallanex : TextBoxGallanex
	{
		public RichTextBoxGallanex()
		{
			TextMode = TextBoxMode.MultiLine;
		}

		/// <summary>The plain text of the rich text the field holds.</summary>
		public string TextASC
		{
			get { return Text; }
			set { Text = value; }
		}
	}

	public class CalendarCombo : TextBoxGallanex
	{
		/// <summary>The date the box shows, as a short date; empty when it holds none.</summary>
		public override object Value
		{
			get { return string.IsNullOrEmpty(Text) ? null : (object)Convert.ToDateTime(Text); }
			set { Text = value == null ? string.Empty : Convert.ToDateTime(value).ToShortDateString(); }
		}
	}

	public class CalendarComboGallanex : CalendarCombo
	{
	}

	public class CalendarMonthGallanex : CalendarCombo
	{
	}

	public class ComboBoxGallanex : DropDownList
	{
		public string ACTField { get; set; } = string.Empty;

		public bool ACTBindable { get; set; }

		public string ACTSecurity { get; set; } = string.Empty;

		/// <summary>The chosen item; a value that is not in the list is added to it.</summary>
		public string Value
		{
			get { return SelectedValue; }
			set
			{
				if (value != null && Items.FindByValue(value) == null)
					Items.Add(value);
				SelectedValue = value;
			}
		}
	}
}
