/*
 * A base scheme class and three subclasses supply design-time styles and element names for edit
 * controls. The base constructor stores the owner and the VisualStyle, then calls the virtual
 * InitializeSchemeElements, so each subclass fills mElements from its own enum before its own
 * constructor body runs. GetSchemeElement indexes that array with a raw int. Each subclass's
 * GetDesignTimeSchemeDefinition casts the int back to its own enum and writes attributes onto a
 * GridEXFormatStyle. Resource URLs are resolved through the owner's Control and its Page.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Janus.Web.GridEX.EditControls.Internal
{
	internal class JNSBR
	{

		/// <summary>
		/// Visual style of the Internal
		/// </summary>
		protected VisualStyle mVisualStyle;

		/// <summary>
		/// StringArray to hold the Elements of the Calendar Scheme Combo
		/// </summary>
		protected string[] mElements;


		/// <summary>
		/// Holds the owner of the schemes
		/// </summary>
		protected JNSF mSchemeOwner;
		
		
		/// <summary>
		/// The virtual call runs the override before the derived constructor body runs. That is
		/// safe here because the overrides touch only mElements, which is a base field.
		/// </summary>
		public JNSBR(JNSF schemeOwner, VisualStyle visualStyle)
		{
			mSchemeOwner = schemeOwner;
			mVisualStyle = visualStyle;
			InitializeSchemeElements();
		}

		/// <summary>
		/// The name of the style
		/// </summary>
		public string StyleName
		{
			// Lowercased so the subclasses can compare it with other VisualStyle members that are
			// lowered the same way.
			get{ return mVisualStyle.ToString().ToLower();}
		}

		/// <summary>
		/// Gets the web resource folder of the current visual style
		/// </summary>
		/// <returns></returns>
		public string GetWebResourceFolderUrl()
		{
			// StyleName is the only format argument, so each visual style maps to one resource
			// folder name.
			return String.Format(a.ase("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᓛᓎᓜᓘᓞᓛᓌᓎᓜᒗᓜᓌᓑᓎᓖᓎᓜᒗᓤᒙᓦᒗᓜᓝᓢᓕᓎᓈᓎᓍᓒᓝᓘᓛᒗᓌᓜᓜ"),
				StyleName);
		}

		/// <summary>
		/// Gets the web resource url of a resource in the folder of the current visual style
		/// </summary>
		/// <returns></returns>
		public string GetWebResourceFolderUrl(string webResourceName)
		{
			// Unlike the parameterless overload, this returns a resolved URL. The folder name and
			// webResourceName are combined, then resolved against the owner control's runtime
			// type, so the owner's Control and its Page must be non-null.
			return mSchemeOwner.Control.Page.ClientScript.GetWebResourceUrl(mSchemeOwner.Control.GetType(), 
				String.Format(a.ase("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᓛᓎᓜᓘᓞᓛᓌᓎᓜᒗᓜᓌᓑᓎᓖᓎᓜᒗᓤᒙᓦᒗᓤᒚᓦ"),
				GetWebResourceFolderUrl(), webResourceName));
		}

		/// <summary>
		/// Returns a string that describes the scheme element
		/// </summary>
		/// <param name="SchemeElement"></param>
		/// <returns></returns>
		public string GetSchemeElement(int SchemeElement)
		{
			// The index must lie within mElements. Unassigned entries return String.Empty. The
			// base InitializeSchemeElements assigns nothing, so on a plain JNSBR mElements stays
			// null and this throws NullReferenceException.
			string retval = this.mElements[SchemeElement];
			if(retval  != null)
				return retval;
			return String.Empty;
		}

		/// <summary>
		/// Sets the design time style based on the scheme element
		/// </summary>
		/// <param name="style"></param>
		/// <param name="schemeElement"></param>
		public virtual void GetDesignTimeSchemeDefinition(GridEXFormatStyle style, int schemeElement)
		{

		}

		/// <summary>
		/// Initializes the names of the scheme elements.
		/// </summary>
		protected virtual void InitializeSchemeElements()
		{
		}
	}




	/// <summary>
	/// Scheme for ComboBase controls. It names seven ComboBaseSchemeElement members and styles the
	/// outer container and the drop-down button.
	/// </summary>
	internal class ComboBaseScheme : JNSBR
	{
		
		/// <summary>
		/// Passes combo as the scheme owner, so ComboBase must convert to JNSF.
		/// </summary>
		public ComboBaseScheme(ComboBase combo, VisualStyle visualStyle) : base(combo, visualStyle)
		{
			
		}

		protected override void InitializeSchemeElements()
		{
			// Only the seven members below get names. Every other index stays null and is read
			// back as String.Empty.
			this.mElements = new string[Enum.GetNames(typeof(ComboBaseSchemeElement)).Length];
			this.mElements[(int)ComboBaseSchemeElement.OuterContainer] = a.ase("ᓖᓞᓕᓝᓒᒬᓘᓕᓞᓖᓗᒬᓘᓖᓋᓘᒮᓍᓒᓝᓘᓛ");
			this.mElements[(int)ComboBaseSchemeElement.Input] = a.ase("ᓖᓞᓕᓝᓒᒬᓘᓕᓞᓖᓗᒬᓘᓖᓋᓘᒫᓞᓝᓝᓘᓗ");
			this.mElements[(int)ComboBaseSchemeElement.InputInvalid] = a.ase("ᓖᓞᓕᓝᓒᒬᓘᓕᓞᓖᓗᒬᓘᓖᓋᓘᒫᓞᓝᓝᓘᓗᒱᓘᓝ");
			this.mElements[(int)ComboBaseSchemeElement.MainPopupContainer] = a.ase("ᓌᓑᓎᓌᓔᓎᓍᒬᓘᓖᓋᓘᒫᓘᓡᒫᓞᓝᓝᓘᓗᓜ");
			this.mElements[(int)ComboBaseSchemeElement.PopupInnerContainer] = a.ase("ᓌᓑᓎᓌᓔᓎᓍᒬᓘᓖᓋᓘᒫᓘᓡᒬᓎᓕᓕ");
			this.mElements[(int)ComboBaseSchemeElement.PopupButton] = a.ase("ᓌᓑᓎᓌᓔᓎᓍᒬᓘᓖᓋᓘᒫᓘᓡᒫᓞᓝᓝᓘᓗ");
			this.mElements[(int)ComboBaseSchemeElement.PopupButtonInvalid] = a.ase("ᓌᓑᓎᓌᓔᓎᓍᒬᓘᓖᓋᓘᒫᓘᓡᒱᓘᓝᒫᓞᓝᓝᓘᓗ");

		}
		public override void GetDesignTimeSchemeDefinition(GridEXFormatStyle style, int schemeElement)
		{

			// The int is cast without a range check, and a value that matches no branch leaves the
			// style unchanged.
			ComboBaseSchemeElement element = (ComboBaseSchemeElement)schemeElement;


			if(element == ComboBaseSchemeElement.OuterContainer 
				|| element == ComboBaseSchemeElement.DropDownButton)
			{
				
				// Both elements get a cursor, padding and a border whose color depends on the
				// style; only DropDownButton also gets a background image.
				style.Cursor = a.ase("ᓍᓎᓏᓊᓞᓕᓝ");
				style.Padding = a.ase("ᒙᓙᓡᒉᒙᓙᓡ");
				string Href = String.Empty;
				if(this.StyleName == VisualStyle.Office2003Blue.ToString().ToLower())
					Href = a.ase("ᒌᒙᒙᒛᒭᒢᒟ");
				else if(this.StyleName == VisualStyle.Office2003Olive.ToString().ToLower())
					Href = a.ase("ᒌᒟᒙᒡᒙᒞᒡ");
				else if(this.StyleName == VisualStyle.Office2003Silver.ToString().ToLower())
					Href = a.ase("ᒌᒠᒬᒠᒬᒢᒝ");
				
				style.SetStyleAttribute(a.ase("ᓋᓘᓛᓍᓎᓛ"), String.Format(a.ase("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), Href));
				if( element == ComboBaseSchemeElement.DropDownButton)
				{

					// GetWebResourceFolderUrl(string) already returns a resolved URL, so it is
					// formatted straight into the value.
					style.SetStyleAttribute(a.ase("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍ"), 
						String.Format(a.ase("ᓞᓛᓕᒑᓤᒙᓦᒒᒉᓛᓎᓙᓎᓊᓝᒖᓡ"),
						GetWebResourceFolderUrl(a.ase("ᓋᓊᓌᓔᒫᓞᓝᓝᓘᓗᒗᓐᓒᓏ"))));
				}
			}


		}
	}



	/// <summary>
	/// Scheme for EditBox; EditBoxContainer is the only element that gets a name or a design-time
	/// style.
	/// </summary>
	internal class EditBoxScheme : JNSBR
	{
		
		public EditBoxScheme(EditBox editBox, VisualStyle visualStyle) : base(editBox, visualStyle)
		{
			
		}

		public override void GetDesignTimeSchemeDefinition(GridEXFormatStyle style, int schemeElement)
		{

			// Any element other than EditBoxContainer leaves the style unchanged.
			EditBoxSchemeElement element = (EditBoxSchemeElement)schemeElement;

			if(element == EditBoxSchemeElement.EditBoxContainer)
			{

				style.SetStyleAttribute(a.ase("ᓙᓊᓍᓍᓒᓗᓐ"), a.ase("ᒙᓙᓡᒉᒙᓙᓡ"));
				// Stays empty when the style is none of the three compared members.
				string Href = String.Empty;
				if(this.StyleName == VisualStyle.Office2003Blue.ToString().ToLower())
					Href = a.ase("ᒌᒙᒙᒛᒭᒢᒟ");
				else if(this.StyleName == VisualStyle.Office2003Olive.ToString().ToLower())
					Href = a.ase("ᒌᒟᒙᒡᒙᒞᒡ");
				else if(this.StyleName == VisualStyle.Office2003Silver.ToString().ToLower())
					Href = a.ase("ᒌᒠᒬᒠᒬᒢᒝ");
				
				style.SetStyleAttribute(a.ase("ᓋᓘᓛᓍᓎᓛ"), String.Format(a.ase("ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓤᒙᓦ"), Href));
				
			}
		}

		protected override void InitializeSchemeElements()
		{
			this.mElements = new string[Enum.GetNames(typeof(EditBoxSchemeElement)).Length];
			this.mElements[(int)EditBoxSchemeElement.EditBoxContainer] = a.ase("ᓖᓊᓜᓔᓎᓍᒮᓍᓒᓝᓘᓛ");

		}

	}


	/// <summary>
	/// Scheme for IntegerUpDown; it names five elements and styles the button elements and the
	/// borders.
	/// </summary>
	internal class IntegerUpDownScheme : JNSBR
	{
		
		public IntegerUpDownScheme(IntegerUpDown integerUpDown, VisualStyle visualStyle) : base(integerUpDown, visualStyle)
		{
			
		}


		protected override void InitializeSchemeElements()
		{
			// Only these five members get names. Every other index stays null and is read back as
			// String.Empty.
			this.mElements = new string[Enum.GetNames(typeof(IntegerUpDownSchemeElement)).Length];
			this.mElements[(int)IntegerUpDownSchemeElement.Outer] = a.ase("ᓞᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᓜ");
			this.mElements[(int)IntegerUpDownSchemeElement.Invalid] = a.ase("ᓞᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒾᓙ");
			this.mElements[(int)IntegerUpDownSchemeElement.Valid] = a.ase("ᓞᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒭᓘᓠᓗ");
			this.mElements[(int)IntegerUpDownSchemeElement.NumericEditBoxContainer] = a.ase("ᓖᓊᓜᓔᓎᓍᒮᓍᓒᓝᓘᓛᒬᓘᓗᓝᓊᓒᓗᓎᓛ");
			this.mElements[(int)IntegerUpDownSchemeElement.UpDownButtonDown] = a.ase("ᓞᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒱᓘᓝ");

		}
		public override void GetDesignTimeSchemeDefinition(GridEXFormatStyle style, int schemeElement)
		{

			IntegerUpDownSchemeElement element = (IntegerUpDownSchemeElement)schemeElement;



			// Button elements get one attribute and a background image from the current style's
			// resource folder.
			if( element == IntegerUpDownSchemeElement.UpDownButtons ||
				element == IntegerUpDownSchemeElement.UpDownButtonDown ||
				element == IntegerUpDownSchemeElement.UpDownButtonUp )
			{
				if(element != IntegerUpDownSchemeElement.Outer)
				{
					style.SetStyleAttribute(a.ase("ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), a.ase("ᓌᓎᓗᓝᓎᓛ"));
				}
				else
				{
					style.SetStyleAttribute(a.ase("ᓙᓊᓍᓍᓒᓗᓐ"), a.ase("ᒙᓙᓡᒉᒙᓙᓡ"));

				}
				style.SetStyleAttribute(a.ase("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍ"), 
					String.Format(a.ase("ᓞᓛᓕᒑᓤᒙᓦᒒ"),
					GetWebResourceFolderUrl(a.ase("ᓋᓊᓌᓔᒫᓞᓝᓝᓘᓗᒗᓐᓒᓏ"))));
			}


			// These elements get a border whose color depends on the style. UpDownButtonUp also
			// matches the button block above, so it receives both sets of settings.
			if( element == IntegerUpDownSchemeElement.NumericEditBoxContainer ||
				element == IntegerUpDownSchemeElement.UpDownButtonUp ||
				element == IntegerUpDownSchemeElement.Outer )
			{
				string Href = String.Empty;
				if(this.StyleName == VisualStyle.Office2003Blue.ToString().ToLower())
					Href = a.ase("ᒌᒙᒙᒛᒭᒢᒟ");
				else if(this.StyleName == VisualStyle.Office2003Olive.ToString().ToLower())
					Href = a.ase("ᒌᒟᒙᒡᒙᒞᒡ");
				else if(this.StyleName == VisualStyle.Office2003Silver.ToString().ToLower())
					Href = a.ase("ᒌᒠᒬᒠᒬᒢᒝ");
			
				// UpDownButtonUp writes its border under a different attribute name from the other
				// two elements.
				if(element == IntegerUpDownSchemeElement.UpDownButtonUp)
				{
					style.SetStyleAttribute(a.ase("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), String.Format(
						a.ase("ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓤᒙᓦ"),Href));
				}
				else
				{
					style.SetStyleAttribute(a.ase("ᓋᓘᓛᓍᓎᓛ"), String.Format(
						a.ase("ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓤᒙᓦ"),Href));
				}
			}
		}
	}
}
