// Stand-in for the plug-in maker's form designer sync (Gallanex.UI.Designer): it reads a form layout and builds its controls
// into the page's PlaceHolder1. The layout is XML: <Form><Control Type="TextBox|RichTextBox|ComboBox|CalendarCombo|
// CalendarComboGallanex|CalendarMonth|Label" ID="" ACTField="" ACTBindable="true" ReadOnly="false" ACTSecurity=""
// Text="" Width="" /></Form>; a Caption attribute puts a label before the control.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Gallanex.Common.Classes.CustomControlsWeb;

namespace Gallanex.UI.Designer
{
	public class WebFormLayoutSync
	{
		public WebFormLayoutSync(Page page, string layoutFile, bool clearPlaceHolder)
		{
			Control holder = page.FindControl("PlaceHolder1");
			if (clearPlaceHolder)
				holder.Controls.Clear();
			XmlDocument layout = new XmlDocument { XmlResolver = null };
			layout.Load(layoutFile);
			foreach (XmlElement item in layout.DocumentElement.SelectNodes("Control"))
			{
				string caption = item.GetAttribute("Caption");
				if (caption.Length > 0)
					holder.Controls.Add(new Label { Text = caption, AssociatedControlID = item.GetAttribute("ID") });
				holder.Controls.Add(Create(item));
			}
		}

		private static WebControl Create(XmlElement item)
		{
			WebControl control;
			switch (item.GetAttribute("Type"))
			{
				case "Label":
					control = new Label { Text = item.GetAttribute("Text") };
					break;
				case "ComboBox":
					ComboBoxGallanex combo = new ComboBoxGallanex { ACTField = item.GetAttribute("ACTField"), ACTSecurity = item.GetAttribute("ACTSecurity"), ACTBindable = item.GetAttribute("ACTBindable") == "true" };
					control = combo;
					break;
				default:
					TextBoxGallanex box = NewBox(item.GetAttribute("Type"));
					box.ACTField = item.GetAttribute("ACTField");
					box.ACTSecurity = item.GetAttribute("ACTSecurity");
					box.ACTBindable = item.GetAttribute("ACTBindable") == "true";
					box.ReadOnly = item.GetAttribute("ReadOnly") == "true";
					control = box;
					break;
			}
			control.ID = item.GetAttribute("ID");
			if (item.HasAttribute("Width"))
				control.Width = Unit.Parse(item.GetAttribute("Width"));
			return control;
		}

		private static TextBoxGallanex NewBox(string type)
		{
			switch (type)
			{
				case "RichTextBox":
					return new RichTextBoxGallanex();
				case "CalendarCombo":
					return new CalendarCombo();
				case "CalendarComboGallanex":
					return new CalendarComboGallanex();
				case "CalendarMonth":
					return new CalendarMonthGallanex();
				case "TextBox":
					return new TextBoxGallanex();
				default:
					throw new NotSupportedException("Form layout control type " + type);
			}
		}
	}
}
