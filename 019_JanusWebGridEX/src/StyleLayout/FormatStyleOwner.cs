using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.StyleLayout
{
	/// <summary>
	/// Style owner for grid format styles. It derives child and minimized CSS names from the core
	/// CSS name.
	/// </summary>
	internal class FormatStyleOwner : StyleOwner
	{
		public FormatStyleOwner(GridEXFormatStyle formatStyle) : base(formatStyle)
		{
			 
		}

		

		#region Public Properties
		/// <summary>
		/// Gets the name of the CSS class for the children of the grid
		/// </summary>
		public override string ChildCssName
		{
			get
			{
				// When Z() is true, there is no child class name.
				if (mFormatStyle.Z())
					return string.Empty;
				// The child name is built once and cached. An empty value means it has not been
				// built yet.
				if (mChildCssName == string.Empty)
				{
					mChildCssName = string.Format(a.ase("ᓤᒙᓦᓌ"), mCoreCssName);
				}
				return mChildCssName;
			}
		}

		/// <summary>
		/// Gets the minimized version of CssName
		/// </summary>
		public override string CssNameMZ
		{
			get
			{
				// Not cached, so the minimizing call runs on every read.
				return CssClassNameHelper.b(string.Format(a.ase("ᓤᒙᓦᓌᓁ"), mCoreCssName));
			}
		}
		#endregion
	}
}
