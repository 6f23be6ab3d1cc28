/*
 * Generates design-time code for ButtonBarGroup objects by naming each group after its owning bar
 * and then using the serializer registered for the group's base type. A type with ButtonBarGroup's
 * full name, ignoring case, that is a different Type is handed to this serializer's counterpart
 * from that type's assembly. Errors appear in a message box and yield null.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar.Design
{
	/// <summary>
	/// Serializes a ButtonBarGroup object to generate source code at design time.
	/// </summary>
	public class ButtonBarGroupSerializer : CodeDomSerializer
	{
		public ButtonBarGroupSerializer()
		{
		}

		private CodeDomSerializer get_deserializer(Type type)
		{
			// Finds a type named like this serializer in the value's assembly, ignoring case and
			// throwing if absent, and builds it with its parameterless constructor.
			Type ty = type.Assembly.GetType(this.GetType().FullName, true, true);
			ConstructorInfo info = ty.GetConstructor(new Type[0]);
			object[] objArray1 = null;
			return ((CodeDomSerializer) info.Invoke(objArray1));
		}

		/// <summary>
		/// Serializes the specified Janus.Windows.ButtonBar.ButtonBarGroup object.
		/// </summary>
		/// <param name="manager"> Serialization manager. </param>
		/// <param name="value"> Janus.Windows.ButtonBar.ButtonBarGroup object to serialize. </param>
		public override object Serialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager, object value)
		{
			object result = null;
			try
			{
				CodeDomSerializer g;

				if (!value.GetType().Equals(typeof(ButtonBarGroup))
					&& string.Compare(value.GetType().FullName, typeof(ButtonBarGroup).FullName, true, CultureInfo.InvariantCulture) == 0)
				{
					// Invoke the correct serializer
					g = get_deserializer(value.GetType());
					return g.Serialize(manager, value);
				}

				// Setting a name
				ButtonBarGroup bbg = value as ButtonBarGroup;
				if (bbg != null)
				{
					string name = GetUniqueName(bbg);
					if (name != null)
						manager.SetName(value, name);
				}

				// Serialization
				g = (CodeDomSerializer)manager.GetSerializer(value.GetType().BaseType, typeof(CodeDomSerializer));
				result = g.Serialize(manager, value);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "Janus Error");
			}
			return result;
		}

		private string GetUniqueName(ButtonBarGroup group)
		{
			Control owner = (Control)group.ButtonBar;
			string typeStr = "";
			if (owner != null)
			{
				try
				{
					// For a bar named buttonBar1 and a group with Index 2 this gives
					// "buttonBar1_bbg2"; without an owning bar no name is set.
					typeStr = owner.Name + "_bbg" + group.Index;
					return typeStr;
				}
				catch { return null; }
			}
			else
				return null;
		}
	}
}
