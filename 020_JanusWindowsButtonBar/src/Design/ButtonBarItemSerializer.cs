namespace Janus.Windows.ButtonBar.Design
{
	using System;
	using System.Windows.Forms;
	using System.Globalization;
	using System.Reflection; 
	using System.ComponentModel.Design.Serialization;

	/// <summary>
	/// General ButtonBarItem serializer.
	/// </summary>
	public class ButtonBarItemSerializer : CodeDomSerializer
	{
        public ButtonBarItemSerializer() 
		{
        }
	
        private CodeDomSerializer GetCodeDomSerializer(Type ttype) 
		{
			// create the serializer of the same name that lives in the
			// assembly of the given type, via reflection
			Type serializer_type		= ttype.Assembly.GetType(base.GetType().FullName,true,true);
			ConstructorInfo ctor		= serializer_type.GetConstructor(new Type[0]);

			return (CodeDomSerializer)ctor.Invoke(null);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value) 
		{
			object output = null;

			try 
			{
				// the item type comes from another assembly (same name, different type),
				// so let that assembly's serializer do the work
				if (value.GetType() != typeof(ButtonBarItem) && string.Compare(value.GetType().FullName,typeof(ButtonBarItem).FullName,true,CultureInfo.InvariantCulture) == 0)
				{
					CodeDomSerializer delta		= GetCodeDomSerializer(value.GetType());
					
					return delta.Serialize(manager,value);
				} 
				
				ButtonBarItem bi		= value as ButtonBarItem;

				if (bi != null)
				{
					string name			= GetName(bi);
					if (name != null) 
					{
						manager.SetName(value,name);
					}
				}

				// otherwise hand the code gen over to the serializer of the base type
				CodeDomSerializer cds	= (CodeDomSerializer)manager.GetSerializer(value.GetType().BaseType,typeof(CodeDomSerializer));
	
				output = cds.Serialize(manager,value);
			}

			catch (Exception ex) 
			{
				MessageBox.Show(ex.ToString(), "Exception");
			}
			
			return output;
		}

		
		private string GetName(ButtonBarItem bi)
		{
			Control parent		= bi.ButtonBar;

			if (parent != null)
			{
				try 
				{
					string s	= "";
					s		= String.Concat(parent.Name, "_Group", bi.Group.Index,"_Item" , bi._index);
					return s;
				} 
				
				catch 
				{
					return null;
				}
			}
			
			return null;
		}
	}
}
