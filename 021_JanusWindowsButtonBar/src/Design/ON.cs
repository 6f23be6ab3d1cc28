// An entry of the groups designer's layout list: the layout (Value) and the text shown (Display).
namespace Janus.Windows.ButtonBar.Design
{
	internal class ON
	{
		private object value;
		private string display;

		internal ON(object value, string display)
		{
			this.value = value;
			this.display = display;
		}

		public object Value
		{
			get { return this.value; }
		}

		public string Display
		{
			get { return this.display; }
		}
	}
}
