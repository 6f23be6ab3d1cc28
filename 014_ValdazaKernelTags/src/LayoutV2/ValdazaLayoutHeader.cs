/*
 * Holds the hrefType, href and media strings of a layout header element. The nested Factory
 * registers the three as UbiValdazaProperty descriptors, each with the same property and attribute
 * name, and creates headers through CreateObject. Unlike the description and parameter elements,
 * the header adds no compile step and declares no resource type of its own. Its factory reports
 * editing as disabled, while IsElementEditable on the element returns true.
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
    public sealed class ValdazaLayoutHeader : ValdazaLayoutDesc
    {
		public static Factory FACTORY=new Factory("ValdazaLayoutHeader","layoutHeader","valdaza-layout", typeof(ValdazaLayoutHeader));


		
        [GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
        public class Factory : ValdazaLayoutDesc.Factory
    	{
	
            /// <summary>
            /// Readonly descriptors assigned once in the constructor, so each factory instance
            /// carries its own three.
            /// </summary>
            public readonly UbiValdazaProperty 	HrefTypeProperty;
            public readonly UbiValdazaProperty 	HrefProperty;
            public readonly UbiValdazaProperty 	MediaProperty;
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				HrefTypeProperty=new UbiValdazaProperty(this,"hrefType","hrefType", UbiString.DefaultDomain);
				HrefProperty=new UbiValdazaProperty(this,"href","href", UbiString.DefaultDomain);
				MediaProperty=new UbiValdazaProperty(this,"media","media", UbiString.DefaultDomain);
			}
            /// <summary>
            /// Creates a header attached to the given parent.
            /// </summary>
            public override UbiSerializableObject CreateObject(object parent)
            {
            	return new ValdazaLayoutHeader(parent);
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
        
  

        [Browsable(false)]
        [ReadOnly(true)]
        public override bool IsElementEditable
        {
            get
            {
                return true;
            }
        }



        /// <summary>
        /// Passes the shared FACTORY to the base constructor, so every header uses the same
        /// descriptors.
        /// </summary>
        public ValdazaLayoutHeader(object parent)
            : base(FACTORY, parent)
        {
		}

        /// <summary>
        /// The three values are plain strings with no category attribute or converter. Each Get
        /// method returns the same field as its property.
        /// </summary>
        private string _hrefType;
        public string HrefType
        {
            get
            {
                return _hrefType;
            }
            set
            {
                _hrefType = value;
            }
        }
        public string GetHrefType()
        {
            return _hrefType;
        }

        private string _href;
        public string Href
        {
            get
            {
                return _href;
            }
            set
            {
                _href = value;
            }
        }
        public string GetHref()
        {
            return _href;
        }

        private string _media;
        public string Media
        {
            get
            {
                return _media;
            }
            set
            {
                _media = value;
            }
        }
        public string GetMedia()
        {
            return _media;
        }

        /// <summary>
        /// Compilation and expression propagation only call the base class, since the header keeps
        /// no expression-valued fields.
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
