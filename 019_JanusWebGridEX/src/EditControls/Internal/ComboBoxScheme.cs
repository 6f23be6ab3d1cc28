/*
 * Maps each combo box scheme element to a CSS class name and to inline border and background
 * styles for one visual style. It also builds embedded resource names (a stylesheet and images)
 * from the lower-cased style name. The constructor fills the class-name table once, and callers
 * then query it and the style and resource methods. The combo box is used only to turn a resource
 * name into a web resource URL through its page.
 */
namespace Janus.Web.GridEX.EditControls.Internal
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using Janus.Web.GridEX;
	using Janus.Web.GridEX.Internal;

	internal class ComboBoxScheme
	{
		private ComboBox comboBox;
		private VisualStyle visualStyle;
		private string[] styleNames;

		public ComboBoxScheme(ComboBox comboBox, VisualStyle visualStyle)
		{
			this.comboBox = comboBox;
			this.visualStyle = visualStyle;
			this.InitializeStyleNames();
		}

		private string StyleName
		{
			get
			{
				// The lower-cased enum name is the style segment in every resource name built
				// below.
				return this.visualStyle.ToString().ToLower();
			}
		}

		private VisualStyle Style
		{
			get
			{
				return this.visualStyle;
			}
		}

		/// <summary>
		/// Each branch handles one element and returns. The editor, drop-down item and button
		/// branches also pick an RGB triple for the three Office2003 styles.
		/// </summary>
		public void ApplySchemeElementStyle(GridEXFormatStyle formatStyle, ComboBoxSchemeElement element)
		{
			if (element == ComboBoxSchemeElement.ComboBox)
			{
				formatStyle.SetStyleAttribute("border-width", "1px");
				formatStyle.SetStyleAttribute("border-style", "dotted");
				return;
			}
			if (element == ComboBoxSchemeElement.SelectedItem)
			{
				formatStyle.BackColor = System.Drawing.SystemColors.Highlight;
				formatStyle.ForeColor = System.Drawing.SystemColors.HighlightText;
				formatStyle.SetStyleAttribute("border-style", "dotted");
				formatStyle.SetStyleAttribute("border-width", "1px");
				return;
			}
			if (element == ComboBoxSchemeElement.ComboBoxEditor || element == ComboBoxSchemeElement.DropDownItems)
			{
				formatStyle.SetStyleAttribute("border-style", "dotted");
				formatStyle.SetStyleAttribute("border-width", "0px");
				string backColor = string.Empty;
				if (this.visualStyle == VisualStyle.Office2003Blue)
				{
					backColor = "222,238,253";
				}
				else if (this.visualStyle == VisualStyle.Office2003Olive)
				{
					backColor = "204,214,158";
				}
				else if (this.visualStyle == VisualStyle.Office2003Silver)
				{
					backColor = "216,216,227";
				}
				formatStyle.SetStyleAttribute("background-color", string.Format("rgb({0})", backColor));
				return;
			}
			if (element == ComboBoxSchemeElement.DropDownButton)
			{
				// For Office2003Blue this resolves
				// "Janus.Web.GridEX.EditControls.Internal.ComboBoxStyle.office2003blue.ComboBoxButton.gif".
				// The combo box must already belong to a page, since Page is dereferenced.
				formatStyle.SetStyleAttribute("background-image", string.Format("url({0})", this.comboBox.Page.ClientScript.GetWebResourceUrl(typeof(ComboBox), this.GetWebResourceName("ComboBoxButton.gif"))));
				string backColor = string.Empty;
				if (this.visualStyle == VisualStyle.Office2003Blue)
				{
					backColor = "222,238,253";
				}
				else if (this.visualStyle == VisualStyle.Office2003Olive)
				{
					backColor = "204,214,158";
				}
				else if (this.visualStyle == VisualStyle.Office2003Silver)
				{
					backColor = "216,216,227";
				}
				formatStyle.SetStyleAttribute("background-color", string.Format("rgb({0})", backColor));
				formatStyle.SetStyleAttribute("border-style", "dotted");
				formatStyle.SetStyleAttribute("border-width", "0px");
			}
		}

		public string GetElementClassName(ComboBoxSchemeElement styleElement)
		{
			// The enum value is the index into the table. Slots left unset in
			// InitializeStyleNames, such as index 3, are null and yield an empty string.
			string text = this.styleNames[(int)styleElement];
			if (text != null)
			{
				return text;
			}
			return string.Empty;
		}

		public string a(string resourceName)
		{
			return JNSBQ.a(resourceName, this.Style);
		}

		public string GetResourceFilename()
		{
			// Unlike GetWebResourceName, there is no dot after the style, so Office2003Silver
			// gives "...ComboBoxStyle.office2003silverComboBox.css".
			return string.Format("Janus.Web.GridEX.EditControls.Internal.ComboBoxStyle.{0}ComboBox.css", this.StyleName);
		}

		public string GetWebResourceName(string resourceName)
		{
			return string.Format("Janus.Web.GridEX.EditControls.Internal.ComboBoxStyle.{0}.{1}", this.StyleName, resourceName);
		}

		private void InitializeStyleNames()
		{
			// The table is sized by the number of enum names, so only underlying values from zero
			// up to that count minus one are valid indexes.
			this.styleNames = new string[System.Enum.GetNames(typeof(ComboBoxSchemeElement)).Length];
			this.styleNames[0] = "ComboBoxLookAndFeelTable";
			this.styleNames[1] = "ComboBoxNotEditableEditor";
			this.styleNames[2] = "ComboBoxInvalidValue";
			this.styleNames[4] = "ComboBoxEditorTable";
			this.styleNames[5] = "ComboBoxEditorTableText";
			this.styleNames[6] = "ComboBoxEditorTableDate";
			this.styleNames[8] = "ComboBoxButtonNotEditableEditor";
			this.styleNames[7] = "ComboBoxButtonEditableEditor";
		}
	}
}
