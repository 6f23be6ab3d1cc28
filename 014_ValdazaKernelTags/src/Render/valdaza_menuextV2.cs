/*
 * Defines the render tag for an extended menu. A static factory registers the tag, declares its
 * attributes and creates instances. Most attributes are stored in parsed form by their setters,
 * compiled in place by CompileExpression, and evaluated at render time by Get methods against a
 * ProgEvalContext, and some of those methods fall back to fixed defaults when the attribute is
 * unset. XSpace and YSpace are kept as plain strings outside that pipeline. GetMenuTree picks the
 * tag's resource over its data source and turns it into a Tree.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Sage.Shared.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Desktop.Design;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tools.Collection;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;

using Valdaza.Kernel.Tags.Menu;
using Valdaza.Kernel.Tags.Menu.Helpers;



namespace Valdaza.Kernel.Tags.Render
{
    /// <summary>
    /// Render tag for an extended menu.
    /// </summary>
    public sealed class valdaza_menuextV2 : ValdazaRenderChainedElement
    {
        /// <summary>
        /// The single factory instance, registered with the tag name "menuextV2" under the prefix
        /// "valdaza-render". Every constructor passes it to the base class, and its CreateObject is
        /// how new instances of the tag are made.
        /// </summary>
        public static Factory FACTORY = new Factory("valdaza_menuextV2", "menuextV2", "valdaza-render", typeof(valdaza_menuextV2));
        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : ValdazaRenderChainedElement.Factory
        {
            public readonly UbiValdazaProperty MenuTypeProperty;
            public readonly UbiValdazaProperty ModeProperty;
            public readonly UbiValdazaProperty XSpaceProperty;
            public readonly UbiValdazaProperty YSpaceProperty;
            public readonly UbiValdazaProperty MenuIndentProperty;
            public readonly UbiValdazaProperty IsMultiOpenProperty;
            public readonly UbiValdazaProperty ImageSubKeyProperty;
            public readonly UbiValdazaProperty ImageKeyProperty;
            public readonly UbiValdazaProperty SubPageProperty;
            public readonly UbiValdazaProperty MaxChildByLevelProperty;
            public readonly UbiValdazaProperty MaxLengthProperty;
            public readonly UbiValdazaProperty SizeProperty;
            public readonly UbiValdazaProperty MaxNodeByDepthProperty;
            public readonly UbiValdazaProperty NowrapProperty;

            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp): base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
               // Each descriptor pairs an internal property name with the tag's attribute name,
               // and the two can differ: menuType is written as attribute "type", menuIndent as
               // "menu-indent", isMultiOpen as "multiOpen" and maxLength as "length".
               MenuTypeProperty = new UbiValdazaProperty(this, "menuType", "type", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               ModeProperty = new UbiValdazaProperty(this, "mode", "mode", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               // Unlike the other descriptors, these two are built without
               // ValdazaExpressionModeEnum.DYNAMIC. This matches _xSpace and _ySpace being stored
               // as plain strings that are never parsed or compiled.
               XSpaceProperty = new UbiValdazaProperty(this, "xSpace", "xSpace", UbiString.DefaultDomain);
               YSpaceProperty = new UbiValdazaProperty(this, "ySpace", "ySpace", UbiString.DefaultDomain);
               MenuIndentProperty = new UbiValdazaProperty(this, "menuIndent", "menu-indent", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               IsMultiOpenProperty = new UbiValdazaProperty(this, "isMultiOpen", "multiOpen", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               ImageSubKeyProperty = new UbiValdazaProperty(this, "imageSubKey", "image-sub-key", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               ImageKeyProperty = new UbiValdazaProperty(this, "imageKey", "image-key", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               SubPageProperty = new UbiValdazaProperty(this, "subPage", "subpage", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               MaxChildByLevelProperty = new UbiValdazaProperty(this, "maxChildByLevel", "maxChildByLevel", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               MaxLengthProperty = new UbiValdazaProperty(this, "maxLength", "length", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               SizeProperty = new UbiValdazaProperty(this, "size", "size", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               MaxNodeByDepthProperty = new UbiValdazaProperty(this, "maxNodeByDepth", "maxNodeByDepth", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
               NowrapProperty = new UbiValdazaProperty(this, "nowrap", "nowrap", UbiString.DefaultDomain, ValdazaExpressionModeEnum.DYNAMIC);
            }

            public override UbiSerializableObject CreateObject(Object parent)
            {
                return new valdaza_menuextV2(parent);
            }

            public override bool IsEditEnabled
            {
                get
                {
                    return true;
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
        /// Each field holds whatever ValdazaElement.Parse returned for the attribute text, and
        /// CompileExpression later replaces it with the compiled form. A null value means the
        /// attribute was never set, which several Get methods turn into a default.
        /// </summary>
        private Object _menuType;
        private Object _mode;
        /// <summary>
        /// Plain strings that are stored and returned exactly as set. They are left out of
        /// CompileExpression and PropagateOperationToExpression, so they are never evaluated
        /// against a context.
        /// </summary>
        private String _xSpace;
        private String _ySpace;
        private Object _menuIndent;
        private Object _isMultiOpen;
        private Object _imageSubKey;
        private Object _imageKey;
        private Object _subPage;
        private Object _maxChildByLevel;
        private Object _maxLength;
        private Object _size;
        private Object _maxNodeByDepth;
        private Object _nowrap;

        public valdaza_menuextV2 (Object parent) : base(FACTORY, parent)
        {
        }

        [Category("BaseParameter")]
        public String MenuType
        {
            get
            {
                // The getter formats the stored value back to text while the setter parses it, so
                // the designer edits the text form of the value.
                return Format(_menuType);
            }
            set
            {
                _menuType = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// This method has no null check or default of its own, so an unset attribute is passed
        /// straight to GetStringValue. GetMode, GetMenuIndent, GetImageSubKey, GetImageKey,
        /// GetSubPage and GetSize follow the same pattern.
        /// </summary>
        public String GetMenuType(ProgEvalContext evalCtx)
        {
           return ValdazaElement.GetStringValue(_menuType, evalCtx);
        }

        [Category("BaseParameter")]
        public String Mode
        {
            get
            {
                return Format(_mode);
            }
            set
            {
                _mode = ValdazaElement.Parse(value);
            }
        }

        public String GetMode(ProgEvalContext evalCtx)
        {
           return ValdazaElement.GetStringValue(_mode, evalCtx);
        }

        [Category("Format")]
        public String XSpace
        {
            get
            {
                return _xSpace;
            }
            set
            {
                _xSpace = value;
            }
        }

        /// <summary>
        /// Returns the same raw string as the XSpace getter, without evaluation; GetYSpace does the
        /// same for YSpace.
        /// </summary>
        public String GetXSpace()
        {
           return _xSpace;
        }

        [Category("Format")]
        public String YSpace
        {
            get
            {
                return _ySpace;
            }
            set
            {
                _ySpace = value;
            }
        }

        public String GetYSpace()
        {
           return _ySpace;
        }

        [Category("BaseParameter")]
        public String MenuIndent
        {
            get
            {
                return Format(_menuIndent);
            }
            set
            {
                _menuIndent = ValdazaElement.Parse(value);
            }
        }

        public String GetMenuIndent(ProgEvalContext evalCtx)
        {
           return ValdazaElement.GetStringValue(_menuIndent, evalCtx);
        }

        /// <summary>
        /// UbiBooleanConverter presents the value as a boolean in the designer, but the property
        /// still stores parsed text like the other attributes.
        /// </summary>
        [TypeConverter(typeof(UbiBooleanConverter))]
        [Category("BaseParameter")]
        public String IsMultiOpen
        {
            get
            {
                return Format(_isMultiOpen);
            }
            set
            {
                _isMultiOpen = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// An unset attribute gives false, so menus do not allow several branches open at once
        /// unless this is set; otherwise the value is evaluated as a boolean.
        /// </summary>
        public bool GetIsMultiOpen(ProgEvalContext evalCtx)
        {
            if (_isMultiOpen ==  null)
            {
                return false;
            }
            return ValdazaElement.GetBooleanValue(_isMultiOpen, evalCtx);
        }

        [Category("BaseParameter")]
        public String ImageSubKey
        {
            get
            {
                return Format(_imageSubKey);
            }
            set
            {
                _imageSubKey = ValdazaElement.Parse(value);
            }
        }

        public String GetImageSubKey(ProgEvalContext evalCtx)
        {
           return ValdazaElement.GetStringValue(_imageSubKey, evalCtx);
        }

        [Category("BaseParameter")]
        public String ImageKey
        {
            get
            {
                return Format(_imageKey);
            }
            set
            {
                _imageKey = ValdazaElement.Parse(value);
            }
        }

        public String GetImageKey(ProgEvalContext evalCtx)
        {
           return ValdazaElement.GetStringValue(_imageKey, evalCtx);
        }

        [Category("BaseParameter")]
        public String SubPage
        {
            get
            {
                return Format(_subPage);
            }
            set
            {
                _subPage = ValdazaElement.Parse(value);
            }
        }

        public String GetSubPage(ProgEvalContext evalCtx)
        {
           return ValdazaElement.GetStringValue(_subPage, evalCtx);
        }

        [Category("BaseParameter")]
        public String MaxChildByLevel
        {
            get
            {
                return Format(_maxChildByLevel);
            }
            set
            {
                _maxChildByLevel = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// An unset attribute gives the string "-1", not a number. Callers receive text even though
        /// GetMaxNodeByDepth returns the same marker as an int.
        /// </summary>
        public String GetMaxChildByLevel(ProgEvalContext evalCtx)
        {
            if (_maxChildByLevel == null)
            {
                return "-1";
            }
            return ValdazaElement.GetStringValue(_maxChildByLevel, evalCtx);
        }

        [Category("BaseParameter")]
        public String MaxLength
        {
            get
            {
                return Format(_maxLength);
            }
            set
            {
                _maxLength = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// An unset attribute gives 0; otherwise the value is evaluated as an int.
        /// </summary>
        public int GetMaxLength(ProgEvalContext evalCtx)
        {
            if (_maxLength == null)
            {
                return 0;
            }
            return ValdazaElement.GetIntValue(_maxLength, evalCtx);
        }

        [Category("BaseParameter")]
        public String Size
        {
            get
            {
                return Format(_size);
            }
            set
            {
                _size = ValdazaElement.Parse(value);
            }
        }

        public String GetSize(ProgEvalContext evalCtx)
        {
           return ValdazaElement.GetStringValue(_size, evalCtx);
        }

        [Category("BaseParameter")]
        public String MaxNodeByDepth
        {
            get
            {
                return Format(_maxNodeByDepth);
            }
            set
            {
                _maxNodeByDepth = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// Returns the int -1 when nothing is set, which is the marker for no limit on nodes per
        /// depth.
        /// </summary>
        public int GetMaxNodeByDepth(ProgEvalContext evalCtx)
        {
            if (_maxNodeByDepth == null)
            {
                //no max nodeByDepth defined
                return -1;
            }
           return ValdazaElement.GetIntValue(_maxNodeByDepth, evalCtx);
        }

        [Category("BaseParameter")]
        [TypeConverter(typeof(UbiBooleanConverter))]
        public String Nowrap
        {
            get
            {
                return Format(_nowrap);
            }
            set
            {
                _nowrap = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// An unset attribute gives true, the opposite of GetIsMultiOpen's default, so wrapping is
        /// suppressed unless nowrap is set to something that evaluates false.
        /// </summary>
        public bool GetNowrap(ProgEvalContext evalCtx)
        {
            if (_nowrap == null)
            {
                return true;
            }
            return ValdazaElement.GetBooleanValue(_nowrap, evalCtx);
        }

        /// <summary>
        /// The base class compiles its own expressions first. Then each dynamic field is replaced
        /// by its compiled form, and each is identified by a key of the form
        /// "valdaza_menuextV2@&lt;property&gt;". A new dynamic attribute needs a line here and in
        /// PropagateOperationToExpression.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            _menuType = ValdazaElement.Compile("valdaza_menuextV2@menuType", _menuType, compileContext);
            _mode = ValdazaElement.Compile("valdaza_menuextV2@mode", _mode, compileContext);
            _menuIndent = ValdazaElement.Compile("valdaza_menuextV2@menuIndent", _menuIndent, compileContext);
            _isMultiOpen = ValdazaElement.Compile("valdaza_menuextV2@isMultiOpen", _isMultiOpen, compileContext);
            _imageSubKey = ValdazaElement.Compile("valdaza_menuextV2@imageSubKey", _imageSubKey, compileContext);
            _imageKey = ValdazaElement.Compile("valdaza_menuextV2@imageKey", _imageKey, compileContext);
            _subPage = ValdazaElement.Compile("valdaza_menuextV2@subPage", _subPage, compileContext);
            _maxChildByLevel = ValdazaElement.Compile("valdaza_menuextV2@maxChildByLevel", _maxChildByLevel, compileContext);
            _maxLength = ValdazaElement.Compile("valdaza_menuextV2@maxLength", _maxLength, compileContext);
            _size = ValdazaElement.Compile("valdaza_menuextV2@size", _size, compileContext);
            _maxNodeByDepth = ValdazaElement.Compile("valdaza_menuextV2@maxNodeByDepth", _maxNodeByDepth, compileContext);
            _nowrap = ValdazaElement.Compile("valdaza_menuextV2@nowrap", _nowrap, compileContext);
        }

        /// <summary>
        /// The chain of &amp;&amp; means that once the base call or any ApplyTo returns false, the
        /// remaining fields are skipped and false is returned. Fields after the first failure are
        /// therefore never visited. The fields are visited in the same order as in
        /// CompileExpression.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool retVal = true;
            retVal = retVal && base.PropagateOperationToExpression(operation, parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_menuType), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_mode), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_menuIndent), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_isMultiOpen), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_imageSubKey), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_imageKey), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_subPage), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_maxChildByLevel), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_maxLength), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_size), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_maxNodeByDepth), parameter);
            retVal = retVal && operation.ApplyTo(ValdazaElement.GetExpression(_nowrap), parameter);
            return retVal;
        }

        /// <summary>
        /// Builds the tree the menu renders from whichever source is attached to the tag: a
        /// resource takes priority over the data source. For example, a tag with both a menu
        /// resource and a data source builds from the resource.
        /// </summary>
        public Tree GetMenuTree(RenderingContext ctx, Node node) {
            Tree tree = null;

            //datasource or menu
            Object data = GetDataSource(ctx);
            //resource
            Object resource = GetResource(ctx);
            //resource first, datasource otherwise
            Object casted = resource ?? data;

            // Neither a resource nor a data source is attached, so there is nothing to build a
            // tree from.
            if (casted == null)
            {  
                //nothing to build a tree from
                return null;
            }

            // A ValdazaMenu is compiled against the rendering context's compile context before
            // MenuTreeBuilder reads it. A UbiDatasource goes straight to the builder, and an
            // existing Tree is returned as is. Any other type leaves tree null, so the caller gets
            // null just as when no source is attached.
            if (casted is  ValdazaMenu)
            {
                 ((ValdazaMenu)casted).Compile(ctx.CompileContext, false);
                 tree = MenuTreeBuilder.InitTree(ctx, ((ValdazaMenu)casted), node);
            }
            else if (casted is UbiDatasource)
            {
                tree = MenuTreeBuilder.InitTree(ctx, ((UbiDatasource)casted), node);
            }
            else if (casted is Tree) {
                tree = (Tree)casted;
            }
            return tree;
        }

        /// <summary>
        /// Identifies the kind of sub-resource this tag takes, here a menu resource, which
        /// GetMenuTree prefers over the data source.
        /// </summary>
        public override string SubResourceType
        {
            get { return ValdazaResourceStrings.MENU_RESOURCE; }
        }

        /// <summary>
        /// Same result as GetIsMultiOpen, including its false default when unset.
        /// </summary>
        public bool GetMultiOpen(ProgEvalContext ctx) {
            return GetIsMultiOpen(ctx);
        }

        /// <summary>
        /// Same result as GetMode.
        /// </summary>
        public string GetMenuMode(ProgEvalContext ctx) {
            return GetMode(ctx);
        }

        /// <summary>
        /// The context is ignored; the default Ajax target is the literal "section" for every
        /// instance.
        /// </summary>
        public override String GetDefaultAjaxTarget(ProgEvalContext evalCtx)
        {
            return "section";
        }
    }
}
