/*
 * Tag element that, at compile time, attaches a named action to a zone of the enclosing layout.
 * Its Factory declares two string properties, zoneName and zoneAction, and builds instances with
 * the given parent. CompileI runs the base compilation first, then takes the Baselayout of the
 * parent ValdazaLayout, resolves both stored values and hands the pair to AddZoneAction. If either
 * value resolves to null, compilation stops with a missing attribute error.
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
	public sealed class ValdazaAssocZoneAction : ValdazaElement
	{
		/// <summary>
		/// Shared factory instance. The constructor passes it to the base class, and
		/// LayoutV2TagsPackage.Init registers it under "valdaza-layout:assocZoneAction".
		/// </summary>
		public static ValdazaAssocZoneAction.Factory FACTORY = new ValdazaAssocZoneAction.Factory("ValdazaAssocZoneAction", "assoczoneaction", "valdaza-layout", typeof(ValdazaAssocZoneAction));

		[GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
		public class Factory : ValdazaElement.Factory
		{
			public readonly UbiValdazaProperty ZoneNameProperty;
			public readonly UbiValdazaProperty ZoneActionProperty;

			public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				ZoneNameProperty = new UbiValdazaProperty(this, "zoneName", "zoneName", UbiString.DefaultDomain);
				// The second name is "action", the same text as LayoutStrings.ATTR_ACTION, which
				// the missing attribute error names.
				ZoneActionProperty = new UbiValdazaProperty(this, "zoneAction", "action", UbiString.DefaultDomain);
			}

			public override UbiSerializableObject CreateObject(Object parent)
			{
				return new ValdazaAssocZoneAction(parent);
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
            /// Raw texts as set through the properties; they are only resolved during CompileI.
            /// </summary>
            private String _zoneName;
            private String _zoneAction;

            #endregion

            #region compilation
            public sealed override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
            {
                base.CompileI(compileContext, ignoreChild);

                // Parent must be a ValdazaLayout; any other parent type makes this cast throw
                // InvalidCastException.
                ValdazaLayout layout = (ValdazaLayout)this.Parent;
                Baselayout bl = layout.BaseLayout;


                // Each field goes through GetStringValue with null as the second argument, and a
                // null result is treated as the attribute being absent.
                String zoneName = (String)ValdazaElement.GetStringValue(this._zoneName, null);
                String zoneAction = (String)ValdazaElement.GetStringValue(this._zoneAction, null);


                // zoneName is checked first, so when both attributes are missing the error names
                // the zone attribute.
                if (zoneName == null)
                {
                    throw new UbiException(EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_ZONE_NAME, BaseType));
                }
                if (zoneAction == null)
                {
                    throw new UbiException(EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_ACTION, BaseType));
                }

                // Records the pair on the layout's Baselayout; for example, zoneName "menu" and
                // action "hide" lead to AddZoneAction("menu", "hide").
                bl.AddZoneAction(zoneName, zoneAction);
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

        public ValdazaAssocZoneAction(Object parent) : base(FACTORY, parent)
        {
        }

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
        /// Returns the same field as the ZoneName getter.
        /// </summary>
        public String GetZoneName()
        {
            return _zoneName;
        }


        [Category("Layout")]
        public String ZoneAction
        {
            get
            {
                return _zoneAction;
            }

            set
            {
                _zoneAction = value;
            }
        }

        public String GetZoneAction()
        {
            return _zoneAction;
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
