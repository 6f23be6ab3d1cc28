namespace Janus.Web.GridEX.EditControls.Internal
{
	/// <summary>
	/// Handles scheme elements used by the <see cref="EditBox"/> control.
	/// </summary>
	internal class JNSAN
	{				
		/// <summary>
		/// Contains the scheme elements used by the EditBox control.
		/// </summary>
		protected string[] wq;
		/// <summary>
		/// Represents the visual style value for a EditBox control.
		/// </summary>
		protected VisualStyle wp;

		/// <summary>
		/// Represents the owner control for the schemeHandler.
		/// </summary>
		protected JNSF wr;

		/// <summary>
		/// Initializes a new instance of the <see cref="JNSAN"/> class.
		/// </summary>
		/// <param name="schemeOwner">The scheme owner.</param>
		/// <param name="visualStyle">The visual style.</param>
		public JNSAN(JNSF schemeOwner, VisualStyle visualStyle)
		{
			wr = schemeOwner;
			wp = visualStyle;
			InitializeSchemeElements();
		}

		/// <summary>
		/// Represents the current visual style formatted as compatible to a <see cref="VisualStyle"/>
		/// </summary>
		public string a()
		{
			return wp.ToString().ToLower();
		}

		/// <summary>
        /// Returns the special scheme XML code used for saving a value to the designer
		/// </summary>
		public virtual void GetDesignTimeSchemeDefinition(GridEXFormatStyle style, int schemeElement)
		{}

		/// <summary>
		/// Setup the scheme elements contained in the EditBox control collection
		/// </summary>
		protected virtual void InitializeSchemeElements()
		{}			

		/// <summary>
        /// Returns the special scheme client representation for the EditBox control
		/// </summary>
		/// <returns>The client for the control's scheme</returns>
		public string b()
		{
			return string.Format(
                "Janus.Web.GridEX.EditControls.Design.Style.{0}.InitializeScheme();", 
				this.a());
		}

		/// <summary>
		/// Converts the scheme element key to be rendered as image into a valid
		/// path to the EditBox scheme's image.
		/// </summary>
		/// <param name="schemeElementKey">The scheme element key</param>
		/// <returns>An URL containing a path to the EditBox scheme's image</returns>
		public string a(int schemeElementKey)
		{
			string val = wq[schemeElementKey];
			if (val != null)
				return val;
			return string.Empty;
		}

		/// <summary>
		/// Converts the file name into a valid path to the EditBox scheme's special css, 
		/// script or other file type.
		/// </summary>
		/// <param name="schemeFileName">The file name.</param>
		/// <returns>An URL containing a path to the EditBox scheme's file</returns>
		public string a(string schemeFileName)
		{
            return wr.Control.Page.ClientScript.GetWebResourceUrl(wr.Control.GetType(), string.Format(
                "Janus.Web.GridEX.EditControls.E{0}.{1}", this.a(), schemeFileName));
		}
	}
}
