/*
 * Pairs any object with a text label, so that ToString returns the label instead of the object's
 * own text.
 */
using System;

namespace Janus.Windows.Schedule
{
	public class NamedObject
	{
		private object item;
		private string label;
		/// <summary>
		/// Being internal, only code in this assembly can create instances.
		/// </summary>
		internal NamedObject(object obj, string name)
		{
			item = obj;
			label = name;
		}
		
		public object Object
		{
			get{return item;}
			set
			{
				if (item!= value)
				{
					item = value;
				}
			}
		}
		public string Name
		{
			get{return label;}
			set{label = value;}
		}
		
		public override string ToString()
		{
			return Name;           
		}        
	}
}
