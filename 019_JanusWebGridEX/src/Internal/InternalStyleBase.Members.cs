// Members of the style slot InternalStyleBase that its users call under other names: the format style it holds (StyleSheet),
// its kind (StyleType), its class names, the grid it belongs to.
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.Internal
{
	internal partial class InternalStyleBase
	{
		public GridEXFormatStyle StyleAttributes
		{
			get { return this.StyleSheet; }
			set { this.StyleSheet = value; }
		}

		public GridEXFormatStyle Style
		{
			get { return this.StyleSheet; }
		}

		public GridEXFormatStyle BaseStyle
		{
			get { return this.StyleSheet; }
		}

		/// <summary>
		/// The grid whose table registered the class.
		/// </summary>
		public GridEX Layout
		{
			get { return this.GridClass.Grid; }
		}

		/// <summary>
		/// The kind of the class, under the names the hierarchy and row classes use.
		/// </summary>
		public StyleType Type
		{
			get { return this.StyleType; }
			set { this.StyleType = value; }
		}

		public StyleType AppearanceType
		{
			get { return this.StyleType; }
		}

		public StyleType RegisterMode
		{
			get { return this.StyleType; }
		}

		/// <summary>
		/// The class of the element that a cell or row nests inside its own element: the child class.
		/// </summary>
		public string ContainerClassName
		{
			get { return this.ChildClassName; }
		}

		public void SetRegisterClassName(string className)
		{
			this.ClassName = className;
		}

		/// <summary>
		/// Whether the class's rules have been written.
		/// </summary>
		public bool a()
		{
			return this.IsRegistered;
		}

		public void a(bool registered)
		{
			this.IsRegistered = registered;
		}

		/// <summary>
		/// The held format style under the name the group-row style class uses.
		/// </summary>
		protected GridEXFormatStyle mstyle
		{
			get { return this.formatStyle; }
			set { this.formatStyle = value; }
		}

		protected StyleType mstyletype
		{
			get { return this.styletype; }
			set { this.styletype = value; }
		}
	}
}
