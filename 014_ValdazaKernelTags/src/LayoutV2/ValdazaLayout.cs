using System;
using System.ComponentModel;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;


using Sage.Shared.Core;
using Valdaza.Kernel.Tags.LayoutV2.Helpers;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags;


namespace Valdaza.Kernel.Tags.LayoutV2
{
    /// <summary>
    /// Class ValdazaLayout.
    /// </summary>
    public sealed class ValdazaLayout : ValdazaResource
    {
        #region Factory
        /// <summary>
        /// VALDAZA Type
        /// </summary>
        public static ValdazaLayout.Factory FACTORY = new ValdazaLayout.Factory(@"ValdazaLayout", @"layout", @"valdaza-layout", typeof(ValdazaLayout));

        /// <summary>
        /// Implements a factory class for populating a ValdazaLayout instance
        /// </summary>
        [GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
        public new class Factory : ValdazaResource.Factory 
        {
            /// <summary>
            /// Attribute definition of layoutType
            /// </summary>
            public readonly UbiValdazaProperty LayoutTypeProperty;

            /// <summary>
            /// Attribute definition of forceBorder
            /// </summary>
            public readonly UbiValdazaProperty ForceBorderProperty;

            /// <summary>
            /// Attribute definition of borderLevel
            /// </summary>
            public readonly UbiValdazaProperty BorderLevelProperty;

            /// <summary>
            /// Attribute definition of designDefaultGroup
            /// </summary>
            public readonly UbiValdazaProperty DesignDefaultGroupProperty;



            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {


                LayoutTypeProperty = new UbiValdazaProperty(this, "layoutType", "type", UbiString.DefaultDomain);

                ForceBorderProperty = new UbiValdazaProperty(this, "forceBorder", "forceBorder", UbiString.DefaultDomain);

                BorderLevelProperty = new UbiValdazaProperty(this, "borderLevel", "borderLevel", UbiString.DefaultDomain);

                DesignDefaultGroupProperty = new UbiValdazaProperty(this, "designDefaultGroup", "designDefaultGroup", UbiString.DefaultDomain);

            }

            public override UbiSerializableObject CreateObject(object parent)
            {
                ValdazaLayout obj = new ValdazaLayout(parent);
                return obj;
            }

            public override bool IsEditEnabled
            {
                get { return false; }
            }

            public override bool IsAbstract
            {
                get { return false; }
            }

        }
        #endregion

        #region ValdazaProperties

        /// <summary>
        /// Local member
        /// </summary>
        private string _layoutType;

        /// <summary>
        /// Gets or sets the LayoutType.
        /// </summary>
        /// <value>The LayoutType.</value>
        [Category("Layout")]
        [ReadOnly(true)]
        public string LayoutType
        { 
            get { return _layoutType; }
            set { _layoutType = value;}
        }

        /// <summary>
        /// Gets the LayoutType.
        /// </summary>
        /// <value>The LayoutType.</value>
        public string GetLayoutType()
        {
            return _layoutType;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _forceBorder;

        /// <summary>
        /// Gets or sets the ForceBorder.
        /// </summary>
        /// <value>The ForceBorder.</value>
        [ReadOnly(true)]
        [Category("Layout")]
        public string ForceBorder
        { 
            get { return _forceBorder; }
            set { _forceBorder = value;}
        }

        /// <summary>
        /// Gets the ForceBorder.
        /// </summary>
        /// <value>The ForceBorder.</value>
        public string GetForceBorder()
        {
            return _forceBorder;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _borderLevel;

        /// <summary>
        /// Gets or sets the BorderLevel.
        /// </summary>
        /// <value>The BorderLevel.</value>
        [ReadOnly(true)]
        [Category("Layout")]
        public string BorderLevel
        { 
            get { return _borderLevel; }
            set { _borderLevel = value;}
        }

        /// <summary>
        /// Gets the BorderLevel.
        /// </summary>
        /// <value>The BorderLevel.</value>
        public string GetBorderLevel()
        {
            return _borderLevel;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _designDefaultGroup;

        /// <summary>
        /// Gets or sets the DesignDefaultGroup.
        /// </summary>
        /// <value>The DesignDefaultGroup.</value>
        [ReadOnly(true)]
        [Category("DesignTime")]
        [Browsable(false)]
        public string DesignDefaultGroup
        { 
            get { return _designDefaultGroup; }
            set { _designDefaultGroup = value;}
        }

        /// <summary>
        /// Gets the DesignDefaultGroup.
        /// </summary>
        /// <value>The DesignDefaultGroup.</value>
        public string GetDesignDefaultGroup()
        {
            return _designDefaultGroup;
        }

        #endregion

        #region Properties
        public override string ResourceType { get { return ValdazaResourceStrings.LAYOUT_RESOURCE; } }
        public override string SubResourceType { get { return ValdazaResourceStrings.LAYOUT_RESOURCE; } }

        [Browsable(false)]
        [ReadOnly(true)]

        //Returns whether the object is editable in the Layout view
        public override bool IsResourceEditable
        {
            get { return true; }
        }

        #endregion
        
        private Baselayout _layout;
        public Baselayout BaseLayout { get { return _layout; } }

        /// <summary>
        /// Class constructor
        /// </summary>
         public ValdazaLayout(object parent): base(FACTORY, parent) {
       
        }

        public override bool IsThemeObject()
        {
            return true;
        }

        public override bool IsProductionOverloadable()
        {
            return true;
        }

        #region Overrides

       
        /// <summary>
        /// Compile the xml structure
        /// </summary>
        /// <param name="ignoreChild">if set to <c>true</c> [ignore child].</param>
        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
        {
            if (_layoutType == null)
            {
                throw new UbiException(EngineLocalizedStrings.ERR_MISSING_LAYOUT_TYPE);
            }
            string layoutType = GetStringValue(_layoutType);
            if (layoutType == null)
            {
                throw new UbiException(EngineLocalizedStrings.ERR_MISSING_LAYOUT_TYPE);
            }
            _layout = new Baselayout(layoutType);
            if (_layout == null)
            {
                throw new UbiException(EngineLocalizedStrings.ERR_LAYOUT_LOAD_FAIL);
            }
            _layout.ForceBorder = GetBooleanValue(_forceBorder, null, false);
            _layout.BorderLevel = GetIntValue(_borderLevel);

            base.CompileI(compileContext, ignoreChild);
            _layout.FreezeStructure();
        }

        public override void InvalidateCache()
        {
            base.InvalidateChild();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Compile expression declaration
        /// </summary>
        /// <param name="compileContext"></param>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }
        #endregion

        #region Interactions
        /// <summary>
        /// Propagate operation on object
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="parameter"></param>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool ok = true;
            ok = ok && base.PropagateOperationToExpression(operation, parameter);
            return ok;
        } //PropagateOperationToExpression

        #endregion

    }

}
