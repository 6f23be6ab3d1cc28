// An entry of the image editors' drop-down lists and of the groups designer's layout list: the value it
// stands for (an image index or key, or a layout) and the text shown for it.
namespace Janus.Windows.ButtonBar.Design
{
	internal class ObjectName
	{
		private object obj;
		private string name;

		internal ObjectName(object obj, string name)
		{
			this.obj = obj;
			this.name = name;
		}

		public object Object
		{
			get { return this.obj; }
		}

		public string Name
		{
			get { return this.name; }
		}

		public override string ToString()
		{
			return this.name;
		}
	}
}
