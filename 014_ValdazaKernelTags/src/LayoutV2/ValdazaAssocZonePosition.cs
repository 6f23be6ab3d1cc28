/*
 * Tag element that, at compile time, gives one zone of the enclosing layout a position. Its
 * Factory declares eight string properties: zoneName, the values x, y, z, w and h, a mode and a
 * pos. CompileI compiles the base element, takes the parent ValdazaLayout's Baselayout and
 * resolves all eight values, and only zoneName is required. A non-null pos is passed alone to the
 * zone description's AddPosition. Otherwise the six other values go to the six-argument overload,
 * with any nulls passed as they are.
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
	public sealed class ValdazaAssocZonePosition : ValdazaElement
	{
		/// <summary>
		/// Shared factory instance, passed to the base constructor and registered by
		/// LayoutV2TagsPackage.Init under "valdaza-layout:assocZonePosition".
		/// </summary>
		public static ValdazaAssocZonePosition.Factory FACTORY = new ValdazaAssocZonePosition.Factory("ValdazaAssocZonePosition", "assoczoneposition", "valdaza-layout", typeof(ValdazaAssocZonePosition));

		[GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
		public class Factory : ValdazaElement.Factory
		{
			public readonly UbiValdazaProperty ZoneNameProperty;
			public readonly UbiValdazaProperty XProperty;
			public readonly UbiValdazaProperty YProperty;
			public readonly UbiValdazaProperty ZProperty;
			public readonly UbiValdazaProperty WProperty;
			public readonly UbiValdazaProperty HProperty;
			public readonly UbiValdazaProperty ModeProperty;
			public readonly UbiValdazaProperty PosProperty;

			public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				// Every property uses the same text for both of its names. These match
				// LayoutStrings.ATTR_ZONE_NAME, ATTR_X, ATTR_Y, ATTR_Z, ATTR_W, ATTR_H, ATTR_MODE
				// and ATTR_POS.
				ZoneNameProperty = new UbiValdazaProperty(this, "zoneName", "zoneName", UbiString.DefaultDomain);
				XProperty = new UbiValdazaProperty(this, "x", "x", UbiString.DefaultDomain);
				YProperty = new UbiValdazaProperty(this, "y", "y", UbiString.DefaultDomain);
				ZProperty = new UbiValdazaProperty(this, "z", "z", UbiString.DefaultDomain);
				WProperty = new UbiValdazaProperty(this, "w", "w", UbiString.DefaultDomain);
				HProperty = new UbiValdazaProperty(this, "h", "h", UbiString.DefaultDomain);
				ModeProperty = new UbiValdazaProperty(this, "mode", "mode", UbiString.DefaultDomain);
				PosProperty = new UbiValdazaProperty(this, "pos", "pos", UbiString.DefaultDomain);
			}

			public override UbiSerializableObject CreateObject(Object parent)
			{
				return new ValdazaAssocZonePosition(parent);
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
            /// Raw attribute texts as set through the properties; they are resolved only in
            /// CompileI.
            /// </summary>
            private String _zoneName;

			private String _x;

			private String _y;

			private String _z;

			private String _w;

			private String _h;

			private String _mode;

    		/// <summary>
    		/// When this resolves to a non-null value, it takes precedence over the six fields
    		/// above during compilation.
    		/// </summary>
    		private String _pos;

            #endregion

            #region compilation
            public sealed override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
            {
                base.CompileI(compileContext, ignoreChild);

                // Parent must be a ValdazaLayout; any other parent type makes this cast throw
                // InvalidCastException.
                ValdazaLayout layout = (ValdazaLayout)this.Parent;
                Baselayout bl = layout.BaseLayout;

                // All eight values are resolved before any check, with null as the second argument
                // of GetStringValue; a null result counts as absent.
                String zoneName = (String)ValdazaElement.GetStringValue(this._zoneName, null);
                String x = (String)ValdazaElement.GetStringValue(this._x, null);
                String y = (String)ValdazaElement.GetStringValue(this._y, null);
                String z = (String)ValdazaElement.GetStringValue(this._z, null);
                String w = (String)ValdazaElement.GetStringValue(this._w, null);
                String h = (String)ValdazaElement.GetStringValue(this._h, null);
                String mode = (String)ValdazaElement.GetStringValue(this._mode, null);
                String pos = (String)ValdazaElement.GetStringValue(this._pos, null);

                // The only required attribute. A missing x, y, z, w, h or mode is not reported
                // here and reaches AddPosition as null.
                if (zoneName == null)
                {
                    throw new UbiException(EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_ZONE_NAME, BaseType));
                }

                // Two examples. With x "10", y "20" and no pos, the call is AddPosition("10",
                // "20", z, w, h, mode) using the other resolved values. With pos "3", only
                // AddPosition("3") is called and x and y are ignored.
                if (pos == null)
                {
                    // Argument order is x, y, z, w, h, mode; how the zone description reads null
                    // entries is up to AddPosition.
                    bl.GetZoneDesc(zoneName).AddPosition(x, y, z, w, h, mode);
                }
                else
                {
                    // The single-string overload receives pos as written, and the six other values
                    // are dropped for this element.
                    bl.GetZoneDesc(zoneName).AddPosition(pos);
                }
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

        public ValdazaAssocZonePosition(Object parent) : base(FACTORY, parent)
        {
        }

        /// <summary>
        /// Category("Layout") groups this property under Layout in a property grid; X through Pos
        /// below share the category.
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
        /// Getter-style accessors in this class return the same fields as the matching properties.
        /// </summary>
        public String GetZoneName()
        {
            return _zoneName;
        }


        [Category("Layout")]
        public String X
        {
            get
            {
                return _x;
            }

            set
            {
                _x = value;
            }
        }

        public String GetX()
        {
            return _x;
        }


        [Category("Layout")]
        public String Y
        {
            get
            {
                return _y;
            }

            set
            {
                _y = value;
            }
        }

        public String GetY()
        {
            return _y;
        }


        [Category("Layout")]
        public String Z
        {
            get
            {
                return _z;
            }

            set
            {
                _z = value;
            }
        }

        public String GetZ()
        {
            return _z;
        }


        [Category("Layout")]
        public String W
        {
            get
            {
                return _w;
            }

            set
            {
                _w = value;
            }
        }

        public String GetW()
        {
            return _w;
        }


        [Category("Layout")]
        public String H
        {
            get
            {
                return _h;
            }

            set
            {
                _h = value;
            }
        }

        public String GetH()
        {
            return _h;
        }


        [Category("Layout")]
        public String Mode
        {
            get
            {
                return _mode;
            }

            set
            {
                _mode = value;
            }
        }

        public String GetMode()
        {
            return _mode;
        }


        /// <summary>
        /// Setting Pos makes CompileI ignore X, Y, Z, W, H and Mode for this element.
        /// </summary>
        [Category("Layout")]
        public String Pos
        {
            get
            {
                return _pos;
            }

            set
            {
                _pos = value;
            }
        }

        public String GetPos()
        {
            return _pos;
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
