/*
 * Tag element that, at compile time, adds a named parameter to one zone of the enclosing layout.
 * Its Factory declares three string properties, zoneName, paramName and paramValue. CompileI
 * compiles the base element first, takes the Baselayout of the parent ValdazaLayout and resolves
 * the three stored values. It fails with a missing attribute error naming the first of them that
 * resolves to null. When all three are present, it looks up the zone description by name and adds
 * the parameter to it.
 */
using System;
using System.ComponentModel;
using Sage.Shared.Core;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Globalization;

using Valdaza.Kernel.Tags.LayoutV2.Helpers;


namespace Valdaza.Kernel.Tags.LayoutV2
{
	public sealed class ValdazaAssocZoneParam : ValdazaElement
	{
		/// <summary>
		/// Shared factory instance, passed to the base constructor and registered by
		/// LayoutV2TagsPackage.Init under "valdaza-layout:assocZoneParam".
		/// </summary>
		public static ValdazaAssocZoneParam.Factory FACTORY = new ValdazaAssocZoneParam.Factory("ValdazaAssocZoneParam", "assoczoneparam", "valdaza-layout", typeof(ValdazaAssocZoneParam));

		[GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
		public class Factory : ValdazaElement.Factory
		{
			public readonly UbiValdazaProperty ZoneNameProperty;
			public readonly UbiValdazaProperty ParamNameProperty;
			public readonly UbiValdazaProperty ParamValueProperty;

			public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				// Each property uses the same text for both of its names, matching
				// LayoutStrings.ATTR_ZONE_NAME, ATTR_PARAM_NAME and ATTR_PARAM_VALUE.
				ZoneNameProperty = new UbiValdazaProperty(this, "zoneName", "zoneName", UbiString.DefaultDomain);
				ParamNameProperty = new UbiValdazaProperty(this, "paramName", "paramName", UbiString.DefaultDomain);
				ParamValueProperty = new UbiValdazaProperty(this, "paramValue", "paramValue", UbiString.DefaultDomain);
			}

			public override UbiSerializableObject CreateObject(Object parent)
			{
				return new ValdazaAssocZoneParam(parent);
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


            #region instance variables

            /// <summary>
            /// Raw attribute texts as set through the properties; nothing is checked until CompileI
            /// resolves them.
            /// </summary>
            private String _zoneName;

            private String _paramName;

            private String _paramValue;

            #endregion

            #region compilation
            public sealed override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
            {
                base.CompileI(compileContext, ignoreChild);

                // Parent must be a ValdazaLayout; any other parent type makes this cast throw
                // InvalidCastException.
                ValdazaLayout layout = (ValdazaLayout)this.Parent;
                Baselayout bl = layout.BaseLayout;

                // GetStringValue is called with null as its second argument, and a null result
                // counts as the attribute being absent in the checks below.
                String zoneName = (String)ValdazaElement.GetStringValue(this._zoneName, null);
                String paramName = (String)ValdazaElement.GetStringValue(this._paramName, null);
                String paramValue = (String)ValdazaElement.GetStringValue(this._paramValue, null);


                // Checks run in the order zoneName, paramName, paramValue, so an element that
                // gives only paramValue fails with an error naming the zone attribute.
                if (zoneName == null)
                {
                    throw new UbiException(EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_ZONE_NAME, BaseType));
                }
                if (paramName == null)
                {
                    throw new UbiException(EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_PARAM_NAME, BaseType));
                }
                if (paramValue==null)
                {
                    throw new UbiException(EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_PARAM_VALUE, BaseType));
                }
                // For zoneName "main", paramName "bgcolor" and paramValue "red", this calls
                // GetZoneDesc("main").AddParameter("bgcolor", "red"). What happens for a zone name
                // the layout does not know is decided by Baselayout.
                bl.GetZoneDesc(zoneName).AddParameter(paramName, paramValue);
            }
            #endregion

        public sealed override String ResourceType
        {
            get
            {
                return ValdazaResourceStrings.LAYOUT_RESOURCE;
            }
        }

        /// <summary>
        /// Browsable(false) hides this flag from property grids, and ReadOnly(true) keeps it from
        /// being edited there.
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        public override bool IsElementEditable 
        { 
            get 
            {
                return true;
            } 
        }

        public ValdazaAssocZoneParam(Object parent) : base(FACTORY, parent)
        {
        }

        /// <summary>
        /// Category("Layout") groups this property under Layout in a property grid; the other
        /// properties use the same category.
        /// </summary>
        [Category("Layout")]
        public String ZoneName
        {
            get
            {
                return _zoneName;
            }

            set
            {
                _zoneName = value;
            }
        }

        /// <summary>
        /// Getter-style accessors below return the same fields as the matching properties.
        /// </summary>
        public String GetZoneName()
        {
            return _zoneName;
        }


        [Category("Layout")]
        public String ParamName
        {
            get
            {
                return _paramName;
            }

            set
            {
                _paramName = value;
            }
        }

        public String GetParamName()
        {
            return _paramName;
        }


        [Category("Layout")]
        public String ParamValue
        {
            get
            {
                return _paramValue;
            }

            set
            {
                _paramValue = value;
            }
        }

        public String GetParamValue()
        {
            return _paramValue;
        }








        /// <summary>
        /// Adds nothing to the base expression compilation.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }


        /// <summary>
        /// Starts from true and ANDs in the base answer, so the result is exactly what the base
        /// method returns.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool propagate = true;
            propagate = propagate && base.PropagateOperationToExpression(operation, parameter);
            return propagate;
        }



    }
}
