using System;
using System.Xml.Schema;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Design;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Design = Janus.Web.GridEX.Design;
using System.Reflection;
using Janus.Web.Common;

namespace Janus.Web.GridEX.Design
{
	/// <summary>
	/// This class is not intended to be used directly from your code.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced), SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="This method is used in design-time only, no need to maintain it")]
	public class TableFilterConditionEditor : UITypeEditor
	{
		object editor;

		/// <summary>
		/// This method is not intended to be used directly from your code
		/// Initializes a new instance of the <see cref="TableFilterConditionEditor"/> class.
		/// </summary>
		public TableFilterConditionEditor()
			: base()
		{
			InitializeRemoteEditor();
		}

		void InitializeRemoteEditor()
		{
			try
			{
				string d = GridEXDesigner.GetDesignerAssembly();
				if( d != Res.str("0BE394DD") )
				{
					Assembly assembly = AppDomain.CurrentDomain.Load(GridEXHelper.GetAssemblyName(d));
					Type type = assembly.GetType(Res.str("0921A891127A18252F663B677267716A2B13732E3F3C213A3926602B6C2E69176A2E616A3029201F61720A281E202F1B65236F037362231F192E307207377D22377C777E151D580F730C640563297D1B6D392B586E326F126C1D7008290C7D1F601F25173167627C66710E7D1C62742F271F620A2C1E7F4C302D693F7F447E28797D527073107F1001161A2D79205C396E263C083F286724197A70381B7B1372677302231E771C765D5E571E680F75627E14786E7E6F757804150C78542E26167069380268093F4F35495B0A181870193D5E722339367C0008682177347A1E7C57130B0E7476331A0B74522A31326645581D771A6222244F53380E15185565016207597C7577786971033A1F76"));
					editor = Activator.CreateInstance(type);
					if( editor == null )
						throw new InvalidOperationException();
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// This method is not intended to be used directly from your code
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">A service provider object through which editing services can be obtained.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>If the <see cref="T:System.Drawing.Design.UITypeEditor"/> supports modal dialog editing by calling either the <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/> method or the <see cref="P:System.Drawing.Design.UITypeEditorEditStyle.Modal"/> property of the style, the method returns the new value; otherwise, returns the original <paramref name="value"/> object.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if( editor == null )
				return base.EditValue(context, provider, value);

			MethodInfo mi = editor.GetType().GetMethod(Res.str("28647469627F336C2D7529771D776B"), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			if( mi != null )
			{
				return mi.Invoke( editor, new object[] { context, provider, value } );
			}

			throw new InvalidOperationException();
		}

		/// <summary>
		/// This method is not intended to be used directly from your code
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <returns>A <see cref="T:System.Drawing.Design.UITypeEditorEditStyle"/> value that indicates the style of editor used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue"/> method. If the <see cref="T:System.Drawing.Design.UITypeEditor"/> does not support this method, <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/> returns <paramref name="None"/>.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if( editor == null )
				return base.GetEditStyle(context);

			MethodInfo mi = editor.GetType().GetMethod(Res.str("27707E6C3F17775D2C5F296330667B"), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			if( mi != null )
			{
				return (UITypeEditorEditStyle)mi.Invoke( editor, new object[] { context } );
			}

			throw new InvalidOperationException();
		}
	}
}

namespace Janus.Web.GridEX
{
#pragma warning disable 1591

	public class UpdatingCellEventArgs: EventArgs
	{
		bool cancel;
		readonly object value;
		object val;
		readonly GridEXColumn column;

		internal UpdatingCellEventArgs(GridEXColumn column, object initialValue, object changedValue)
		{
			this.column = column;
			value = initialValue;
			val = changedValue;
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

		public GridEXColumn Column
		{
			get { return column; }
		}

		public object InitialValue
		{
			get { return value; }
		}

		public object Value
		{
			get { return val; }
			set { val = value; }
		}
	}
#pragma warning restore 1591
}

namespace Janus.Web.GridEX.Design
{
	class GridEXControlBuilder: FilteredPropertiesBuilder
	{
		public GridEXControlBuilder()
			: base()
		{
		}

		protected override void FillFilteredProperties()
		{
			this.filteredProperties.Add(Res.str("2A5B5A584640336039637339"), typeof(GridEXLayout) );
		}

		public override Type GetChildControlType(string tagName, IDictionary attribs)
		{
			Type childControlType = FindProperty(ref tagName);

			if (childControlType != null)
			{
				if (InDesigner && childControlType.IsAssignableFrom(typeof(GridEXLayout)))
				{
					string tag = (string)attribs[Res.str("284F38473F")];

					if (tag != null && tag.Length != 0)
						attribs.Add(Res.str("264E720B606B2171226E"), tag);
				}

				return childControlType;
			}
			else
				return base.GetChildControlType(tagName, attribs);
		}
	}
}

namespace Janus.Web.GridEX.Design
{
	/// <summary>
	/// This class is not intended to be used in your code.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class FlagsEnumConverter : TypeConverter
	{
		#region Constructors

		/// <summary>
		/// This method is not intended to be used in your code.
		/// </summary>
		public FlagsEnumConverter()
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// This method is not intended to be used in your code.
		/// </summary>
		/// <param name="context">The context</param>
		/// <param name="type">The type</param>
		/// <returns>True if the converter can do the conversion</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
				return true;

			return base.CanConvertTo(context, type);
		}

		/// <summary>
		/// This method is not intended to be used in your code.
		/// </summary>
		/// <param name="context">The context</param>
		/// <param name="culture">The culture</param>
		/// <param name="value">The value</param>
		/// <param name="destinationType">The destination type</param>
		/// <returns>The converted value</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return Res.str("131A72");

			return ConvertFromTemplateCells(value);
		}

		internal static TemplateCells ConvertFromString(string s)
		{
			if (s == null || s.Length == 0)
				return TemplateCells.RowCells;

			Type enumType = typeof(TemplateCells);
			Array arr = Enum.GetValues(enumType);
			Array names = Enum.GetNames(enumType);
			TemplateCells cells = TemplateCells.None;
			string[] sTokens;
			int i;

			sTokens = s.Split(',');
			foreach (string item in sTokens)
			{
				i = Array.IndexOf(names, item.Trim());
				cells = cells | (TemplateCells)arr.GetValue(i);
			}

			return cells;
		}

		internal static string ConvertFromTemplateCells(object value)
		{
			Type enumType = value.GetType();
			string sResult = Res.str("13");
			Array arr = Enum.GetValues(enumType);

			if (enumType == typeof(TemplateCells))
			{
				for (int i = 0; i < arr.Length; i++)
				{
					if ((TemplateCells)value == (TemplateCells)arr.GetValue(i))
					{
						sResult = arr.GetValue(i).ToString();
						break;
					}
				}

				if (sResult == Res.str("13"))
				{
					for (int i = 0; i < arr.Length; i++)
					{
						if (((TemplateCells)value & (TemplateCells)arr.GetValue(i)) == (TemplateCells)arr.GetValue(i) && (int)arr.GetValue(i) != 0)
						{
							if (sResult.Length > 0)
								sResult += Res.str("160237");

							sResult += arr.GetValue(i).ToString();
						}
					}
				}
			}

			return sResult;
		}

		#endregion Methods
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class CustomGroupRowsEditor: BaseEditor
	{
		public CustomGroupRowsEditor() : base ()
		{
		}

		protected override void InitializeRemoteEditor()
		{
			try
			{
				string d = GridEXDesigner.GetDesignerAssembly();
				if( d != Res.str("0BE394DD") )
				{
					Assembly assembly = AppDomain.CurrentDomain.Load( GridEXHelper.GetAssemblyName(d) );
					Type type = assembly.GetType(Res.str("0921A891127A18252F663B677267716A2B13732E3F3C213A3926602B6C2E60196D2C62332A3770212E3C6C177A0C71336C2825301A7F126228292B6063163225666A21346B127E187E186D2F6626237D737F6D2B1A2F267E2E672E152A5D503024733A3327740F2140201F013336622E26632D6B2820157D64271E211844372A23146A07382726350E2E2314161C670B0226562E0E1D1B1B4150400A17193D1A200F076128730B0E192F142C1E323E33480F2F052A3131106177143D310A00082C0A42632D71116A0C0508777430497E5A67777B756D767F504F41"));
					editor = Activator.CreateInstance(type);
					if( editor == null )
						throw new InvalidOperationException(Res.str("0D206C4749382E456A3D5A4C4D5D4252355D5D4346475247656A58743B310F250F5439385A483048864E447575266F30743B315730296F2F0A4F147337"));
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CustomGroupConverter: TypeConverter
	{
		public CustomGroupConverter() : base ()
		{
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if( type == typeof( string ) )
				return true;

			return base.CanConvertTo (type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if( value == null )
				return Res.str("483F2B4358270264647C19733F");

			GridEXCustomGroup customGroup = (GridEXCustomGroup)value;

			return Res.str("2A0A104F62194840212E3E763F13") + customGroup.Index + Res.str("36663C253C7B") + customGroup.Key + Res.str("2042");
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class CustomGroupEditor: BaseEditor
	{
		public CustomGroupEditor(): base()
		{
		}
		
		protected override void InitializeRemoteEditor()
		{
			try
			{
				string d = GridEXDesigner.GetDesignerAssembly();
				if( d != Res.str("0BE394DD") )
				{
					Assembly assembly = AppDomain.CurrentDomain.Load( GridEXHelper.GetAssemblyName(d) );
					Type type = assembly.GetType(Res.str("0921A891127A18252F663B677267716A2B13732E3F3C213A3926602B6C2E60196D2C62332A3770212E3C6C177A0C71336C2825301A7F126228292B6063163225666A21346B127E187E186D2F6626237D737F6D2B1A2F267E2E672E152A5D503024733A3327740F2140201F013336622E26632D6B2820157D64271E211844372A23146A07382726350E2E2314161C670B0226562E0E1D1B1B4150400A17193D2017331B74337628132C5A293338720E607C3C353247111562072D613C635E57172F40"));
					editor = Activator.CreateInstance(type);
					if( editor == null )
						throw new InvalidOperationException(Res.str("0D206C4749382E456A3D5A4C4D5D4252355D5D4346475247656A58743B310F250F5439385A483048864E447575266F30743B315730296F2F0A4F147337"));
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
