/*
 * Supplies the style-scheme names and design-time default styles for the parts of the drop-down
 * editor. InitializeSchemeElements fills a name table indexed by ComboBaseSchemeElement values.
 * GetDesignTimeSchemeDefinition receives an element as an int, casts it back, and writes defaults
 * into the given GridEXFormatStyle only for General and DropDownButton.
 */
using System;
using System.Web.UI;
using System.Drawing;

namespace Janus.Web.GridEX.EditControls.Internal
{
	/// <exclude/>
	/// <summary>
	/// Represents the appearance of a <see cref="Janus.Web.GridEX.EditControls.ComboBase"/> control.
	/// </summary>
	internal class __JanusInternalComboBaseAppearance : EditControlAppearanceBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <b>__JanusInternalComboBaseAppearance</b> class.
		/// </summary>
		/// <param name="combo">The owner of appearance.</param>
		/// <param name="visualStyle">The visual style.</param>
		public __JanusInternalComboBaseAppearance(ComboBase combo, VisualStyle visualStyle)
			: base(combo, visualStyle)
		{
		}

		#endregion // Constructors

		#region Protected

		protected override void InitializeSchemeElements()
		{
			// The array is sized by the number of enum names, so each member cast to int indexes
			// its own slot; this relies on the members being numbered from zero without gaps.
			this._schemeElementNames = new string[Enum.GetNames(typeof(ComboBaseSchemeElement)).Length];

			this._schemeElementNames[(int)ComboBaseSchemeElement.General] = "GridEX.Dropdown";
			this._schemeElementNames[(int)ComboBaseSchemeElement.EditArea] = "GridEX.Dropdown.EditArea";
			this._schemeElementNames[(int)ComboBaseSchemeElement.EditAreaEmptyText] = "GridEX.Dropdown.EditArea.EmptyText";
			this._schemeElementNames[(int)ComboBaseSchemeElement.DropDownButton] = "GridEX.Dropdown.DropDownButton";
			// The button state names extend the button's name, e.g.
			// "GridEX.Dropdown.DropDownButton" plus ".Pressed".
			this._schemeElementNames[(int)ComboBaseSchemeElement.DropDownButtonPressed] = "GridEX.Dropdown.DropDownButton.Pressed";
			this._schemeElementNames[(int)ComboBaseSchemeElement.DropDownButtonHotTracking] = "GridEX.Dropdown.DropDownButton.HotTracking";
			this._schemeElementNames[(int)ComboBaseSchemeElement.DropDownButtonDisabled] = "GridEX.Dropdown.DropDownButton.Disabled";
		}

		/// <exclude/>
		public override void GetDesignTimeSchemeDefinition(GridEXFormatStyle style, int schemeElement)
		{	
			// Any element other than General or DropDownButton leaves the style unchanged.
			ComboBaseSchemeElement comboBaseSchemeElement = (ComboBaseSchemeElement)schemeElement;
			if (comboBaseSchemeElement == ComboBaseSchemeElement.General ||
				comboBaseSchemeElement == ComboBaseSchemeElement.DropDownButton)
			{
				style.Cursor = "default";
				// CSS shorthand order: 2px top, 4px right, 2px bottom, 3px left.
				style.Padding = "2px 4px 2px 3px";

				string buttonColor = String.Empty;
				// The colour is picked from the visual style given to the constructor.
				if (this._visualStyle == VisualStyle.Office2003Blue)
					buttonColor = "#A7B2D1";
				else if (this._visualStyle == VisualStyle.Office2003Olive)
					buttonColor = "#C4C78E";	
				else if (this._visualStyle == VisualStyle.Office2003Silver)
					buttonColor = "#E1E0E7";

				// For Office2003Blue this writes "#A7B2D1 !default".
				style.SetStyleAttribute("Background-Color", String.Format("{0} !default", buttonColor ));
				
				// Only the button gets a width, so General shares cursor, padding and colour with
				// the button but not the width.
				if (comboBaseSchemeElement == ComboBaseSchemeElement.DropDownButton)
					style.SetStyleAttribute(HtmlTextWriterStyle.Width, String.Format("{0} !default", this.GetPixel(EditControlAppearanceHelper.EditContorlsDropDownButtonWidth)));
			}
		}

		#endregion // Protected
	}
}
