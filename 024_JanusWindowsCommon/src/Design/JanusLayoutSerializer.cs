/*
 * Turns Janus layout objects into designer code. It first checks whether the value's type matches
 * LayoutType by name but is a different Type, and if so sends it to this serializer's counterpart
 * in that type's assembly. Otherwise it names the layout and its references on the manager, using
 * a path that starts at the owning control. It then hands the value to the serializer for the base
 * class of the matched type. Subclasses supply LayoutType.
 */
using System;
using System.ComponentModel.Design.Serialization;
using Janus.Windows.Common.Layouts;
using System.Reflection;

namespace Janus.Windows.Common.Design
{
	public abstract class JanusLayoutSerializer : CodeDomSerializer
	{
		protected abstract Type LayoutType{ get; }

		public JanusLayoutSerializer()
		{
		}

		/// <summary>
		/// Finds the class with this serializer's full name in the assembly of the given type,
		/// matching case-insensitively and throwing if it is absent. It then creates that class
		/// through its parameterless constructor.
		/// </summary>
		private CodeDomSerializer GetParentSerializer(Type assemblyType)
		{
			Type type = assemblyType.Assembly.GetType(this.GetType().FullName, true, true);
			ConstructorInfo constructor = type.GetConstructor(new Type[0]);
			CodeDomSerializer serializer = (CodeDomSerializer) constructor.Invoke(null);
			return serializer;
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			object codeObject = null;
			try
			{
				Type baseType = value.GetType();
				while (baseType != null && string.Compare(baseType.FullName, this.LayoutType.FullName, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
					baseType = baseType.BaseType;
				// A type whose name matches LayoutType but is not the same Type comes from a
				// different assembly, so that assembly's own serializer does the work.
				if (baseType != this.LayoutType)
				{
					if (string.Compare(baseType.FullName, this.LayoutType.FullName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						CodeDomSerializer Serializer = this.GetParentSerializer(baseType);
						return Serializer.Serialize(manager, value);
					}
				}

				IJanusLayout layout = value as IJanusLayout;
				if (layout != null)
				{
					layout.Update();
					string parentName = GetParentName(layout);
					if (parentName != null)
					{
						// Example: a control named gridEX1 that owns a layout with DesignTimeName
						// Layout1 gives gridEX1.Layout1, and the layout's first reference gets
						// gridEX1.Layout1.LayoutReferences[0].
						manager.SetName(value, parentName);
						for (int index = 0; index < layout.LayoutReferences.Count; index++)
						{
							JanusLayoutReference reference = layout.LayoutReferences[index];
							manager.SetName(reference, parentName + ".LayoutReferences[" + index + "]");
						}
					}
				}

				// Uses the serializer for the base class of the matched layout type, not for the
				// type itself.
				CodeDomSerializer insideSerializer = (CodeDomSerializer) manager.GetSerializer(baseType.BaseType, typeof(CodeDomSerializer));
				codeObject = insideSerializer.Serialize(manager, value);
				return (codeObject);
			}
			catch(Exception exception)
			{
				// Any failure is shown in a message box, and null is returned.
				System.Windows.Forms.MessageBox.Show(exception.ToString(), "JanusLayoutFormatSerializer: Error Occurred");
			}
			return (codeObject);
		}

		private string GetParentName(IJanusLayout layout)
		{
			System.Windows.Forms.Control controlParent = layout.Owner as System.Windows.Forms.Control;
			if (controlParent != null)
				return controlParent.Name + "." + layout.DesignTimeName;
			IJanusLayout layoutParent = layout.Owner as IJanusLayout;
			if (layoutParent != null)
				return GetParentName(layoutParent) + "." + layout.DesignTimeName;
			return null;
		}
	}
}
