/*
 * Supplies the style-scheme name and design-time default style for the text-entry editor, which
 * has a single styleable part, General. GetDesignTimeSchemeDefinition casts the int it receives to
 * EditBoxSchemeElement and writes padding and a theme colour only for General.
 * InitializeSchemeElements maps that element to its scheme name.
 */
using System;
using System.Web.UI;
using System.Drawing;


namespace Janus.Web.GridEX.EditControls.Internal
{
	/// <exclude/>
	/// <summary>
	/// Represents the appearance of a <see cref="Janus.Web.GridEX.EditControls.EditBox"/> control.
	/// </summary>
	internal class __JanusInternalEditBoxAppearance : EditControlAppearanceBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <b>__JanusInternalEditBoxAppearance</b> class.
		/// </summary>
		/// <param name="editBox">The owner of appearance.</param>
		/// <param name="visualStyle">The visual style.</param>
		public __JanusInternalEditBoxAppearance(EditBox editBox, VisualStyle visualStyle)
			: base(editBox, visualStyle)
		{
		}

		#endregion // Constructors

		#region Protected

		/// <exclude/>
		public override void GetDesignTimeSchemeDefinition(GridEXFormatStyle style, int schemeElement)
		{	
			EditBoxSchemeElement editBoxSchemeElement = (EditBoxSchemeElement)schemeElement;
			if (editBoxSchemeElement == EditBoxSchemeElement.General)
			{
				// Padding is set as a raw style attribute in CSS order: top 2px, right 4px, bottom
				// 2px, left 3px.
				style.SetStyleAttribute(HtmlTextWriterStyle.Padding, "2px 4px 2px 3px");


				string buttonColor = String.Empty;
				// The colour table matches the drop-down editor, so both editors share a
				// background for each Office 2003 theme.
				if (this._visualStyle == VisualStyle.Office2003Blue)
					buttonColor = "#A7B2D1";
				else if (this._visualStyle == VisualStyle.Office2003Olive)
					buttonColor = "#C4C78E";	
				else if (this._visualStyle == VisualStyle.Office2003Silver)
					buttonColor = "#E1E0E7";

				// For Office2003Olive this writes "#C4C78E !default".
				style.SetStyleAttribute("Background-Color", String.Format("{0} !default", buttonColor));
			}
		}

		/// <exclude/>
		protected override void InitializeSchemeElements()
		{
			// Slots are indexed by the enum value cast to int; any member not assigned below keeps
			// a null name.
			this._schemeElementNames = new string[Enum.GetNames(typeof(EditBoxSchemeElement)).Length];

			this._schemeElementNames[(int)EditBoxSchemeElement.General] = "GridEX.EditControl";
		}

		#endregion
	}
}
