using System;
using System.ComponentModel;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;


using Sage.Shared.Core;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags;


namespace Valdaza.Kernel.Tags.LayoutV2
{
    /// <summary>
    /// Class ValdazaElementDelimiter.
    /// Implements delimiter element as part of Layout v2.
    /// This element defines zone in the final layout where object will be inserted.
    /// </summary>
    public sealed class ValdazaElementDelimiter : ValdazaElement
    {
        #region Factory
        /// <summary>
        /// VALDAZA Type
        /// </summary>
        public static ValdazaElementDelimiter.Factory FACTORY = new ValdazaElementDelimiter.Factory(@"ValdazaElementDelimiter", @"elementdelimiter", @"valdaza-layout", typeof(ValdazaElementDelimiter));

        /// <summary>
        /// Implements a factory class for populating a ValdazaElementDelimiter instance
        /// </summary>
        [GlobalizedObject("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase")]
        public new class Factory : ValdazaElement.Factory 
        {
            /// <summary>
            /// Attribute definition of tagRef
            /// </summary>
            public readonly UbiValdazaProperty TagRefProperty;

            /// <summary>
            /// Attribute definition of tagType
            /// </summary>
            public readonly UbiValdazaProperty TagTypeProperty;

            /// <summary>
            /// Attribute definition of tagCount
            /// </summary>
            public readonly UbiValdazaProperty TagCountProperty;

            /// <summary>
            /// Attribute definition of zoneName
            /// </summary>
            public readonly UbiValdazaProperty ZoneNameProperty;

            /// <summary>
            /// Attribute definition of valdazaEditGroup
            /// </summary>
            public readonly UbiValdazaProperty ValdazaEditGroupProperty;

            /// <summary>
            /// Attribute definition of valdazaEditImage
            /// </summary>
            public readonly UbiValdazaProperty ValdazaEditImageProperty;

            /// <summary>
            /// Attribute definition of valdazaEditParentElement
            /// </summary>
            public readonly UbiValdazaProperty ValdazaEditParentElementProperty;

            /// <summary>
            /// Attribute definition of nowrap
            /// </summary>
            public readonly UbiValdazaProperty NowrapProperty;



            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {


                TagRefProperty = new UbiValdazaProperty(this, "tagRef", "tagRef", UbiString.DefaultDomain);

                TagTypeProperty = new UbiValdazaProperty(this, "tagType", "tagType", UbiString.DefaultDomain);

                TagCountProperty = new UbiValdazaProperty(this, "tagCount", "tagCount", UbiString.DefaultDomain);

                ZoneNameProperty = new UbiValdazaProperty(this, "zoneName", "zoneName", UbiString.DefaultDomain);

                ValdazaEditGroupProperty = new UbiValdazaProperty(this, "valdazaEditGroup", "valdazaEditGroup", UbiString.DefaultDomain);

                ValdazaEditImageProperty = new UbiValdazaProperty(this, "valdazaEditImage", "valdazaEditImage", UbiString.DefaultDomain);

                ValdazaEditParentElementProperty = new UbiValdazaProperty(this, "valdazaEditParentElement", "valdazaEditParentElement", UbiString.DefaultDomain);

                NowrapProperty = new UbiValdazaProperty(this, "nowrap", "nowrap", UbiString.DefaultDomain);

            }

            public override UbiSerializableObject CreateObject(object parent)
            {
                ValdazaElementDelimiter obj = new ValdazaElementDelimiter(parent);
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
        private string _tagRef;

        /// <summary>
        /// Gets or sets the TagRef.
        /// </summary>
        /// <value>The TagRef.</value>
        [ReadOnly(true)]
        [Category("Layout")]
        public string TagRef
        { 
            get { return _tagRef; }
            set { _tagRef = value;}
        }

        /// <summary>
        /// Gets the TagRef.
        /// </summary>
        /// <value>The TagRef.</value>
        public string GetTagRef()
        {
            return _tagRef;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _tagType;

        /// <summary>
        /// Gets or sets the tag selector type.
        /// </summary>
        /// <value>The tag selector type.</value>
        [ReadOnly(true)]
        [Category("Layout")]
        public string TagType
        { 
            get { return _tagType; }
            set { _tagType = value;}
        }

        /// <summary>
        /// Gets the tag selector type.
        /// </summary>
        /// <value>The tag selector type.</value>
        public string GetTagType()
        {
            return _tagType;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _tagCount;

        /// <summary>
        /// Gets or sets the number of tags.
        /// </summary>
        /// <value>The tag count.</value>
        [ReadOnly(true)]
        [Category("Layout")]
        public string TagCount
        { 
            get { return _tagCount; }
            set { _tagCount = value;}
        }

        /// <summary>
        /// Gets the tag count.
        /// </summary>
        /// <value>The tag count.</value>
        public string GetTagCount()
        {
            return _tagCount;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _zoneName;

        /// <summary>
        /// Gets or sets the ZoneName.
        /// </summary>
        /// <value>The ZoneName.</value>
        [Category("Layout")]
        [ReadOnly(true)]
        public string ZoneName
        { 
            get { return _zoneName; }
            set { _zoneName = value;}
        }

        /// <summary>
        /// Gets the ZoneName.
        /// </summary>
        /// <value>The ZoneName.</value>
        public string GetZoneName()
        {
            return _zoneName;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _valdazaEditGroup;

        /// <summary>
        /// Gets or sets the element group name.
        /// </summary>
        /// <value>The element group name.</value>
        [Category("DesignTime")]
        [ReadOnly(true)]
        public string ValdazaEditGroup
        { 
            get { return _valdazaEditGroup; }
            set { _valdazaEditGroup = value;}
        }

        /// <summary>
        /// Gets the element group name.
        /// </summary>
        /// <value>The element group name.</value>
        public string GetValdazaEditGroup()
        {
            return _valdazaEditGroup;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _valdazaEditImage;

        /// <summary>
        /// Gets or sets the Element view name.
        /// </summary>
        /// <value>The Element view name.</value>
        [Category("DesignTime")]
        [ReadOnly(true)]
        public string ValdazaEditImage
        { 
            get { return _valdazaEditImage; }
            set { _valdazaEditImage = value;}
        }

        /// <summary>
        /// Gets the Element view name.
        /// </summary>
        /// <value>The Element view name.</value>
        public string GetValdazaEditImage()
        {
            return _valdazaEditImage;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _valdazaEditParentElement;

        /// <summary>
        /// Gets or sets the Parent element name.
        /// </summary>
        /// <value>The Parent element name.</value>
        [ReadOnly(true)]
        [Category("DesignTime")]
        public string ValdazaEditParentElement
        { 
            get { return _valdazaEditParentElement; }
            set { _valdazaEditParentElement = value;}
        }

        /// <summary>
        /// Gets the Parent element name.
        /// </summary>
        /// <value>The Parent element name.</value>
        public string GetValdazaEditParentElement()
        {
            return _valdazaEditParentElement;
        }

        /// <summary>
        /// Local member
        /// </summary>
        private string _nowrap;

        /// <summary>
        /// Gets or sets a boolean for force to wrap child content.
        /// </summary>
        /// <value>The Nowrap.</value>
        [Category("Layout")]
        [ReadOnly(true)]
        public string Nowrap
        { 
            get { return _nowrap; }
            set { _nowrap = value;}
        }

        /// <summary>
        /// Gets a boolean for force to wrap child content.
        /// </summary>
        /// <value>The Nowrap.</value>
        public string GetNowrap()
        {
            return _nowrap;
        }

        #endregion

        #region Properties
        public override string ResourceType { get { return ValdazaResourceStrings.LAYOUT_RESOURCE; } }

        [Browsable(false)]
        [ReadOnly(true)]
        public override bool IsElementEditable
        {
            get { return true; }
        }
        #endregion




        /// <summary>
        /// Class constructor
        /// </summary>
         public ValdazaElementDelimiter(object parent): base(FACTORY, parent) {
       
        }

        #region Overrides
        /// <summary>
        /// Compile the xml structure
        /// </summary>
        /// <param name="ignoreChild">if set to <c>true</c> [ignore child].</param>
        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
        {
            base.CompileI(compileContext, ignoreChild);

            ValdazaLayout parentLayout = (ValdazaLayout) Parent;
            LayoutV2.Helpers.Baselayout layout = parentLayout.BaseLayout;
            String tagRef = GetStringValue(_tagRef);
            String tagType = GetStringValue(_tagType);
            String tagCount = GetStringValue(_tagCount);
            String zoneName = GetStringValue(_zoneName);
            if (zoneName == null)
            {
                throw new UbiException(EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_ZONE_NAME, BaseType));
            }
            if (tagType == null)
            {
                throw new UbiException(EngineLocalizedStrings.ERR_MISSING_ATTRIBUTE_ON(LayoutStrings.ATTR_TAG_TYPE, BaseType));
            }
            int type = 0;
            if (tagType.Equals(LayoutStrings.TARGET_TYPE_ID)) { type = 0; }
            else if (tagType.Equals(LayoutStrings.TARGET_TYPE_NAME)) { type = 0; }
            else if (tagType.Equals(LayoutStrings.TARGET_TYPE_TYPE)) { type = 1; }
            else if (tagType.Equals(LayoutStrings.TARGET_TYPE_ALL)) { type = 2; }
            int count = 1;
            if (tagCount != null)
            {
                count = UbiInteger.Parse(tagCount);
            }
            layout.AddDelimiter(1, type, tagRef, count, zoneName);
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
