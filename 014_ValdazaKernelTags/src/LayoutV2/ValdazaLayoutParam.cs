/*
 * Describes one named parameter of a layout, with name and value kept as strings. During
 * compilation it hands both to the BaseLayout of its parent ValdazaLayout through AddParameters.
 * It derives from ValdazaElement, not ValdazaLayoutDesc. The nested Factory registers paramName
 * and paramValue as descriptors and creates instances.
 */
namespace Valdaza.Kernel.Tags.LayoutV2
{
    using System;
    using Sage.Shared.Core;
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreEnums;
    using Valdaza.Kernel.Core.Resource;
    using Valdaza.Kernel.Tags.LayoutV2.Helpers;
    using Ubiquis.Kernel.Meta;
    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.Expressions;
    using Ubiquis.Kernel.Domains;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;

    [Serializable]
    public sealed class ValdazaLayoutParam : ValdazaElement
    {
		public static Factory FACTORY=new Factory("ValdazaLayoutParam","layoutParam","valdaza-layout", typeof(ValdazaLayoutParam));


		
        [GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
        public class Factory : ValdazaElement.Factory
    	{
	
            public readonly UbiValdazaProperty 	ParamNameProperty;
            public readonly UbiValdazaProperty 	ParamValueProperty;
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				ParamNameProperty=new UbiValdazaProperty(this,"paramName","paramName", UbiString.DefaultDomain);
				ParamValueProperty=new UbiValdazaProperty(this,"paramValue","paramValue", UbiString.DefaultDomain);
			}
            public override UbiSerializableObject CreateObject(object parent)
            {
            	return new ValdazaLayoutParam(parent);
            }
            public override bool IsEditEnabled
    			{
    					get
    			    	{
    					return false;
    				  }
    			}
            
    			public override bool IsAbstract
            {
                  get
                  {
                        return false;
                  }
            }
        }
        
  
        /// <summary>
        /// After base compilation, adds this parameter to the parent layout's BaseLayout. The name
        /// goes through GetStringValue with a null second argument, while the value is passed as
        /// the stored string. A parent that is not a ValdazaLayout throws InvalidCastException at
        /// the cast.
        /// </summary>
        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
        {
            base.CompileI(compileContext, ignoreChild);
            ValdazaLayout layout=(ValdazaLayout)Parent;
            Baselayout base_layout=layout.BaseLayout;
            base_layout.AddParameters(GetStringValue((_paramName),null),_paramValue);
        }

        /// <summary>
        /// Reports the layout resource type, like the description element.
        /// </summary>
        public override string ResourceType
        {
            get
            {
                return ValdazaResourceStrings.LAYOUT_RESOURCE;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        public override bool IsElementEditable
        {
            get
            {
                return true;
            }
        }



        public ValdazaLayoutParam(object parent)
            : base(FACTORY, parent)
        {
		}

	/// <summary>
	/// Both fields are plain strings in the Layout category. GetParamName and GetParamValue return
	/// the same values as the properties.
	/// </summary>
	private string  _paramName;
	[Category("Layout")]
	public string ParamName
	{
		get
		{
			return  _paramName;
		}
		set
		{
			 _paramName=value;
		}
	}
		
	public string GetParamName()
	{
		return  _paramName;
	}

	private string  _paramValue;
	[Category("Layout")]
	public string ParamValue
	{
		get
		{
			return  _paramValue;
		}
		set
		{
			 _paramValue=value;
		}
	}
		
	public string GetParamValue()
	{
		return  _paramValue;
	}
        /// <summary>
        /// There are no expression fields here, so compilation and propagation only call the base
        /// class.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }
		
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    		{
            bool ok = true;
            ok = ok && base.PropagateOperationToExpression(operation, parameter);
            return ok;
		}
    }
}
