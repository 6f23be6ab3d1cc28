/*
 * Represents a layout's description element, a ValdazaLayoutDesc with no attributes of its own.
 * Its factory creates instances and reports editing as disabled, while the element reports itself
 * editable. During compilation it registers itself as the LayoutDesc of its parent layout's
 * BaseLayout.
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
    public sealed class ValdazaLayoutDescription : ValdazaLayoutDesc
    {
		public static Factory FACTORY=new Factory("ValdazaLayoutDescription","layoutDescription","valdaza-layout", typeof(ValdazaLayoutDescription));


		
        [GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
        public class Factory : ValdazaLayoutDesc.Factory
    	{
	
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
			}
            public override UbiSerializableObject CreateObject(object parent)
            {
            	return new ValdazaLayoutDescription(parent);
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
        /// Base compilation runs first, then this element is stored as LayoutDesc. The parent must
        /// be a ValdazaLayout or the cast throws InvalidCastException. If several descriptions
        /// compile under one layout, the last one compiled is kept.
        /// </summary>
        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
        {
            base.CompileI(compileContext, ignoreChild);
            ValdazaLayout layout=(ValdazaLayout)Parent;
            Baselayout base_layout=layout.BaseLayout;
            base_layout.LayoutDesc=this;
        }

        /// <summary>
        /// Ties the element to the layout resource string from ValdazaResourceStrings.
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



        public ValdazaLayoutDescription(object parent)
            : base(FACTORY, parent)
        {
		}
        /// <summary>
        /// Adds nothing beyond the base expression compilation. PropagateOperationToExpression
        /// likewise returns only the base result.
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
