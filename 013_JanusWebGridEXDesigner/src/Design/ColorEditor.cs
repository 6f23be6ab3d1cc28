/*
 * Supplies a property editor that behaves like the standard System.Drawing.Design ColorEditor:
 * each override calls the base implementation and returns its result. Each try/catch catches any
 * exception from the base call and throws the same exception object again, so callers still
 * receive it.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace Janus.Web.GridEX.Designer.Design
{
	public class ColorEditor : System.Drawing.Design.ColorEditor
	{
        public ColorEditor()
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			try 
			{
				return base.EditValue(context, provider, value);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			try 
			{
				return base.GetEditStyle(context);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			try 
			{
				return base.GetPaintValueSupported(context);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			try 
			{
				base.PaintValue(e);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}	
	}
}
