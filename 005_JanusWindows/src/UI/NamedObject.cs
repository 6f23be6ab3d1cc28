namespace Janus.Windows.UI
{
	/// <summary>
	/// Pairs any object with a display name. ToString returns the name, so a ListBox holding NamedObject
	/// items shows the name.
	/// </summary>
	internal class NamedObject
	{
		private object _Object;
		private string _Name;

		internal NamedObject(object obj, string name)
		{
			this._Object = obj;
			this._Name = name;
		}

		public object Object
		{
			get { return this._Object; }
			set { this._Object = value; }
		}

		public string Name
		{
			get { return this._Name; }
			set { this._Name = value; }
		}

		public override string ToString()
		{
			return this.Name;
		}
	}
}
