/*
 * Defines a tree view render element for menu-style data. It has three kinds of attributes. Font,
 * menu colour, image and actionOn are strings that pass through Parse, Compile and context
 * evaluation. xSpace and ySpace are plain strings kept exactly as given. The check, sort,
 * label-edit and line-display flags are stored as raw objects and unboxed to booleans with
 * per-flag defaults. GetTree picks a source, preferring the resource over the data source, and
 * turns it into a Tree. The static Factory declares one property descriptor per attribute and
 * creates instances.
 */
namespace Valdaza.Kernel.Tags.Render
{
    using System;
    using System.ComponentModel;
    using System.Drawing;

    using Sage.Shared.Core;

    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.Expressions;
    using Ubiquis.Kernel.Meta;

    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.CoreEnums;
    using Valdaza.Kernel.Core.Render;
    using Valdaza.Kernel.Core.Resource;
    using Valdaza.Kernel.Tags.Menu;
    using Valdaza.Kernel.Tags.Menu.Helpers;
    using Valdaza.Kernel.Tools.Collection;

    /// <summary>
    /// valdaza_treeview tag class.
    /// valdaza_treeview element
    /// </summary>
    public sealed class valdaza_treeview : ValdazaRenderChainedElement
    {
        /// <summary>
        /// The shared static FACTORY is passed to the base class, so every tree view uses the same
        /// property metadata.
        /// </summary>
        public valdaza_treeview(object parent)
            : base(FACTORY, parent)
        {
        }

        #region Object Model
        // properties
        object _fontFamily = null;
        /// <summary>
        /// These font fields, like the other object-typed string fields, start as null. They later
        /// hold the value returned by ValdazaElement.Parse, and after CompileExpression, the value
        /// returned by Compile.
        /// </summary>
        object _fontSize = null;
        object _fontStyle = null;
        object _fontWeight = null;
        object _fontUnderline = null;
        /// <summary>
        /// The string written here goes through Parse, and reading gives the Format of the stored
        /// value. The runtime value comes from GetFontFamily, which evaluates the stored value in
        /// an evaluation context.
        /// </summary>
        [Category("Format")]
        public string FontFamily
        {
            get { return this.Format(_fontFamily); }
            set { _fontFamily = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetFontFamily(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._fontFamily, evalCtx);
        }
        [Category("Format")]
        public string FontSize
        {
            get { return this.Format(_fontSize); }
            set { _fontSize = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetFontSize(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._fontSize, evalCtx);
        }
        [Category("Format")]
        public string FontStyle
        {
            get { return this.Format(_fontStyle); }
            set { _fontStyle = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetFontStyle(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._fontStyle, evalCtx);
        }
        [Category("Format")]
        public string FontWeight
        {
            get { return this.Format(_fontWeight); }
            set { _fontWeight = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetFontWeight(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._fontWeight, evalCtx);
        }
        [Category("Format")]
        public string FontUnderline
        {
            get { return this.Format(_fontUnderline); }
            set { _fontUnderline = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetFontUnderline(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._fontUnderline, evalCtx);
        }
        /// <summary>
        /// Unlike the font and colour attributes, _xSpace is stored as the raw string. It is not
        /// parsed, not compiled, and not visited by PropagateOperationToExpression, so any
        /// expression text in it is returned unevaluated.
        /// </summary>
        string _xSpace = null;
        [Category("Format")]
        public string XSpace
        {
            get { return _xSpace; }
            set { _xSpace = value; }
        }
        // formatting
        public string GetXSpace()
        {
            // No evaluation context is needed, because the stored string is returned as is, and
            // null when it was never set.
            return this._xSpace;
        }
        /// <summary>
        /// _ySpace follows the same raw-string rule as _xSpace. It is not parsed, compiled, or
        /// propagated.
        /// </summary>
        string _ySpace = null;
        [Category("Format")]
        public string YSpace
        {
            get { return _ySpace; }
            set { _ySpace = value; }
        }
        // formatting
        public string GetYSpace()
        {
            return this._ySpace;
        }
        // properties
        object _menuTextColor = null;
        /// <summary>
        /// The three menu colour attributes all go through Parse, Compile and context evaluation.
        /// Their Factory descriptors pair them with the shorter names textColor, hoverColor and
        /// hoverBgColor.
        /// </summary>
        [Category("Format")]
        public string MenuTextColor
        {
            get { return this.Format(_menuTextColor); }
            set { _menuTextColor = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetMenuTextColor(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._menuTextColor, evalCtx);
        }
        object _menuTextHoverColor = null;
        [Category("Format")]
        public string MenuTextHoverColor
        {
            get { return this.Format(_menuTextHoverColor); }
            set { _menuTextHoverColor = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetMenuTextHoverColor(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._menuTextHoverColor, evalCtx);
        }
        object _menuTextHoverBgColor = null;
        [Category("Format")]
        public string MenuTextHoverBgColor
        {
            get { return this.Format(_menuTextHoverBgColor); }
            set { _menuTextHoverBgColor = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetMenuTextHoverBgColor(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._menuTextHoverBgColor, evalCtx);
        }
        // properties
        object _image = null;
        /// <summary>
        /// Image is an expression-capable string. It is compiled and propagated like the font
        /// attributes.
        /// </summary>
        [Category("BaseParameter")]
        public string Image
        {
            get { return this.Format(_image); }
            set { _image = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetImage(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._image, evalCtx);
        }
        // properties
        object _withCheck = null;
        /// <summary>
        /// The boolean attributes are typed as object and hidden from the property browser by
        /// Browsable(false). Whatever value is assigned is stored without conversion until a getter
        /// unboxes it.
        /// </summary>
        [Category("BaseParameter")]
        [Browsable(false)]
        public object WithCheck
        {
            get { return _withCheck; }
            set { _withCheck = value; }
        }
        // formatting
        public bool GetWithCheck()
        {
            // An unset value (null) means false. Any other value is converted by UbiBoolean.Unbox.
            if (_withCheck == null)
            {
                return false;
            }
            return UbiBoolean.Unbox(_withCheck);
        }
        // properties
        object _sorted = null;
        [Category("BaseParameter")]
        [Browsable(false)]
        public object Sorted
        {
            get { return _sorted; }
            set { _sorted = value; }
        }
        // formatting
        public bool GetSorted()
        {
            // Sorting also defaults to false when unset.
            if (_sorted == null)
            {
                return false;
            }
            return UbiBoolean.Unbox(_sorted);
        }
        // properties
        object _labelEdit = null;
        [Category("BaseParameter")]
        [Browsable(false)]
        public object LabelEdit
        {
            get { return _labelEdit; }
            set { _labelEdit = value; }
        }
        // formatting
        public bool GetLabelEdit()
        {
            // Label editing defaults to false when unset.
            if (_labelEdit == null)
            {
                return false;
            }
            return UbiBoolean.Unbox(_labelEdit);
        }
        // properties
        object _actionOn = null;

        /// <summary>
        /// ActionOn is an expression-capable string. It is included in both CompileExpression and
        /// PropagateOperationToExpression.
        /// </summary>
        [Category("BaseParameter")]
        public string ActionOn
        {
            get { return this.Format(_actionOn); }
            set { _actionOn = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetActionOn(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._actionOn, evalCtx);
        }
        // properties
        object _showLines = null;
        [Category("BaseParameter")]
        [Browsable(false)]
        public object ShowLines
        {
            get { return _showLines; }
            set { _showLines = value; }
        }
        // formatting
        public bool GetShowLines()
        {
            // Unlike withCheck, sorted and labelEdit, an unset showLines defaults to true. A null
            // field therefore shows lines, and only an explicit value that unboxes to false turns
            // them off.
            if (_showLines == null)
            {
                return true;
            }
            return UbiBoolean.Unbox(_showLines);
        }
        object _showPlusMinus = null;
        [Category("BaseParameter")]
        [Browsable(false)]
        public object ShowPlusMinus
        {
            get { return _showPlusMinus; }
            set { _showPlusMinus = value; }
        }
        // formatting
        public bool GetShowPlusMinus()
        {
            if (_showPlusMinus == null)
            {
                // Plus/minus toggles also default to true when unset.
                return true;
            }
            return UbiBoolean.Unbox(_showPlusMinus);
        }
        // properties
        object _showRootLines = null;
        [Category("BaseParameter")]
        [Browsable(false)]
        public object ShowRootLines
        {
            get { return _showRootLines; }
            set { _showRootLines = value; }
        }
        // formatting
        public bool GetShowRootLines()
        {
            if (_showRootLines == null)
            {
                // Root lines also default to true when unset.
                return true;
            }
            return UbiBoolean.Unbox(_showRootLines);
        }

        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            // The base attributes are compiled before this element's own. Each attribute is then
            // replaced by what Compile returns for the key "valdaza_treeview@" followed by the
            // attribute name. xSpace, ySpace and the boolean flags are not compiled.
            base.CompileExpression(compileContext);
            _fontFamily = Compile("valdaza_treeview@fontFamily",  _fontFamily, compileContext);
            _fontSize = Compile("valdaza_treeview@fontSize",  _fontSize, compileContext);
            _fontStyle = Compile("valdaza_treeview@fontStyle",  _fontStyle, compileContext);
            _fontWeight = Compile("valdaza_treeview@fontWeight",  _fontWeight, compileContext);
            _fontUnderline = Compile("valdaza_treeview@fontUnderline",  _fontUnderline, compileContext);
            _menuTextColor = Compile("valdaza_treeview@menuTextColor",  _menuTextColor, compileContext);
            _menuTextHoverColor = Compile("valdaza_treeview@menuTextHoverColor",  _menuTextHoverColor, compileContext);
            _menuTextHoverBgColor = Compile("valdaza_treeview@menuTextHoverBgColor",  _menuTextHoverBgColor, compileContext);
            _image = Compile("valdaza_treeview@image",  _image, compileContext);
            _actionOn = Compile("valdaza_treeview@actionOn",  _actionOn, compileContext);
        }

        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool rc = true;
            // The calls are chained with &&, so the first false result stops the chain, and the
            // later expressions are not visited. The base expressions go first, then the same ten
            // attributes that CompileExpression handles, in the same order.
            rc = rc && base.PropagateOperationToExpression(operation, parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._fontFamily), parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._fontSize), parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._fontStyle), parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._fontWeight), parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._fontUnderline), parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._menuTextColor), parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._menuTextHoverColor), parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._menuTextHoverBgColor), parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._image), parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._actionOn), parameter);
            return rc;
        }
                
        #endregion

        // Return an initialized collection::tree coming from the underlying resource of this treeview
        public Tree GetTree(RenderingContext ctx, Node node)
        {
            // Stays null if the chosen source is none of the handled types, so a caller must
            // expect null either from a missing source or from an unsupported one.
            Tree tmpTree = null;

            // Both lookups run every time, even when the resource alone would be used.
            object menuDataSource = GetDataSource(ctx);
            object menuResource = GetResource(ctx);

            object o = menuResource;
            // The resource wins over the data source. For example, with no resource and a
            // UbiDatasource as data source, the data source is chosen and goes to the
            // UbiDatasource branch below.
            if (o == null)
            {
                o = menuDataSource;
            }

            if (o == null)
            {
                // With neither a resource nor a data source, there is nothing to build from, and
                // null is returned.
                return null;
            }

            if (o is ValdazaMenu)
            {
                ((ValdazaMenu)o).Compile(ctx.CompileContext, false);
                // The menu is compiled with the rendering context's compile context before the
                // tree is built, so the builder sees its compiled form. The false argument is
                // passed on to ValdazaMenu.Compile as given.
                tmpTree = MenuTreeBuilder.InitTree(ctx, (ValdazaMenu)o, node);
            }
            else if (o is UbiDatasource)
            {
                // A data source is handed to MenuTreeBuilder directly, with no compile step.
                tmpTree = MenuTreeBuilder.InitTree(ctx, (UbiDatasource)o, node);
            }
            else if (o is Tree)
            {
                // A source that is already a Tree is returned as it is, and the node argument is
                // not used for it.
                tmpTree = (Tree)o;
            }

            return tmpTree;
        }
        /// <summary>
        /// Returns the menu resource type constant unconditionally. It is the same value for every
        /// instance.
        /// </summary>
        public override string SubResourceType
        {
            get
            {
                return ValdazaResourceStrings.MENU_RESOURCE;
            }
        }

        #region Factory
        // Register the class factory.
        public static Factory FACTORY = new Factory("valdaza_treeview", "treeview", "valdaza-render", typeof(valdaza_treeview));

        /// <summary>
        /// Holds one UbiValdazaProperty per attribute of the element. Each is built in the
        /// constructor with this factory as owner, a property name, a second name, a value domain,
        /// and an expression mode for the expression-capable strings.
        /// </summary>
        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : ValdazaRenderChainedElement.Factory
        {
            // Define properties.
            public readonly UbiValdazaProperty FontFamilyProperty;
            public readonly UbiValdazaProperty FontSizeProperty;
            public readonly UbiValdazaProperty FontStyleProperty;
            public readonly UbiValdazaProperty FontWeightProperty;
            public readonly UbiValdazaProperty FontUnderlineProperty;
            public readonly UbiValdazaProperty XSpaceProperty;
            public readonly UbiValdazaProperty YSpaceProperty;
            public readonly UbiValdazaProperty MenuTextColorProperty;
            public readonly UbiValdazaProperty MenuTextHoverColorProperty;
            public readonly UbiValdazaProperty MenuTextHoverBgColorProperty;
            public readonly UbiValdazaProperty ImageProperty;
            public readonly UbiValdazaProperty WithCheckProperty;
            public readonly UbiValdazaProperty SortedProperty;
            public readonly UbiValdazaProperty LabelEditProperty;
            public readonly UbiValdazaProperty ActionOnProperty;
            public readonly UbiValdazaProperty ShowLinesProperty;
            public readonly UbiValdazaProperty ShowPlusMinusProperty;
            public readonly UbiValdazaProperty ShowRootLinesProperty;

            /// <summary>
            /// Base descriptors are set up first. The font, colour, image and actionOn descriptors
            /// get ValdazaExpressionModeEnum.Expression. The font ones pair camel-case property
            /// names with hyphenated second names, for example fontSize with font-size.
            /// </summary>
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                // Define properties.
                FontFamilyProperty = new UbiValdazaProperty(this, "fontFamily", "font-family", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                FontSizeProperty = new UbiValdazaProperty(this, "fontSize", "font-size", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                FontStyleProperty = new UbiValdazaProperty(this, "fontStyle", "font-style", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                FontWeightProperty = new UbiValdazaProperty(this, "fontWeight", "font-weight", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                FontUnderlineProperty = new UbiValdazaProperty(this, "fontUnderline", "font-underline", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                // xSpace and ySpace are declared with the string domain but without an expression
                // mode. This matches their raw-string handling in the element.
                XSpaceProperty = new UbiValdazaProperty(this, "xSpace", "xSpace", UbiString.DefaultDomain);
                YSpaceProperty = new UbiValdazaProperty(this, "ySpace", "ySpace", UbiString.DefaultDomain);
                MenuTextColorProperty = new UbiValdazaProperty(this, "menuTextColor", "textColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                MenuTextHoverColorProperty = new UbiValdazaProperty(this, "menuTextHoverColor", "hoverColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                MenuTextHoverBgColorProperty = new UbiValdazaProperty(this, "menuTextHoverBgColor", "hoverBgColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                ImageProperty = new UbiValdazaProperty(this, "image", "image", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                // The flag attributes use UbiBoolean.DefaultDomain. This matches the element
                // unboxing them with UbiBoolean.Unbox.
                WithCheckProperty = new UbiValdazaProperty(this, "withCheck", "withCheck", UbiBoolean.DefaultDomain);
                SortedProperty = new UbiValdazaProperty(this, "sorted", "sorted", UbiBoolean.DefaultDomain);
                LabelEditProperty = new UbiValdazaProperty(this, "labelEdit", "labelEdit", UbiBoolean.DefaultDomain);
                ActionOnProperty = new UbiValdazaProperty(this, "actionOn", "actionOn", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                ShowLinesProperty = new UbiValdazaProperty(this, "showLines", "showLines", UbiBoolean.DefaultDomain);
                ShowPlusMinusProperty = new UbiValdazaProperty(this, "showPlusMinus", "showPlusMinus", UbiBoolean.DefaultDomain);
                ShowRootLinesProperty = new UbiValdazaProperty(this, "showRootLines", "showRootLines", UbiBoolean.DefaultDomain);
            }

            /// <summary>
            /// Creates a tree view under the given parent. The instance is tied back to FACTORY
            /// through its constructor.
            /// </summary>
            public override UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_treeview(parent);
            }
            /// <summary>
            /// Both IsEditEnabled and IsAbstract return constants: the element is always reported
            /// as editable, and the factory as not abstract.
            /// </summary>
            public override bool IsEditEnabled
            {
                get
                {
                    return true;
                }
            }

            public override bool IsAbstract
            {
                get { return false; }
            }
        }
        #endregion
    }
}
