/*
 * Defines the dynimage render tag, whose attributes are kept as fields. Most of these fields are
 * parsed into expression objects by their property setters and later evaluated against a
 * ProgEvalContext by the matching Get methods. Border, resize mode, miss mode and default image
 * stay plain strings, and no-sub-state and image type hold a boolean object and a nullable enum.
 * Several Get methods substitute a fixed default when a field is unset. CompileExpression rewrites
 * each expression-backed field in place, and PropagateOperationToExpression walks the same fields
 * in the same order, so the two lists must change together. The nested Factory declares the
 * matching attribute metadata and builds instances, and the static FACTORY is handed to the base
 * constructor.
 */
using System;
using System.ComponentModel;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Ubiquis.Desktop.Design;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;

namespace Valdaza.Kernel.Tags.Render
{
    /// <summary>
    /// Sealed render action element; every instance is tied to the shared static FACTORY through
    /// its only constructor.
    /// </summary>
    public sealed class valdaza_dynimage : ValdazaRenderActionElement
    {
        /// <summary>
        /// Expression-backed fields: each holds whatever ValdazaElement.Parse returned for the
        /// attribute text, and CompileExpression later replaces it with what Compile returns.
        /// </summary>
        private object _imageKey;
        private object _prompt;
        private object _alt;
        /// <summary>
        /// Plain string; null means unset, which GetBorder turns into "0".
        /// </summary>
        private string _border;
        /// <summary>
        /// Null until assigned; GetResizeMode reports "key" while it stays null.
        /// </summary>
        private string _resizeMode = null;
        private object _fontFamily;
        private object _fontSize;
        private object _fontStyle;
        private object _fontWeight;
        private object _fontUnderline;
        private object _fontColor;
        private object _fontColorButtonOver;
        /// <summary>
        /// Null until assigned; GetMissMode reports "empty" while it stays null.
        /// </summary>
        private string _missMode = null;
        /// <summary>
        /// Stored as raw text and never parsed or compiled; GetDefImg returns it unchanged, while
        /// GetDefaultImage hands it to GetStringValue.
        /// </summary>
        private string _defImg;
        /// <summary>
        /// Kept as an untyped object and read through UbiBoolean.Unbox, with null meaning false.
        /// </summary>
        private object _noSubState;
        /// <summary>
        /// Expression for a numeric value read through GetDoubleValue; null makes GetMark yield
        /// -1.0.
        /// </summary>
        private object _mark = null;

        /// <summary>
        /// Nullable so that an unset type can be told apart from a chosen one; GetImageType falls
        /// back to METHOD.
        /// </summary>
        private ValdazaImageTypeEnum? _imageType = null;

        /// <summary>
        /// Passes the shared FACTORY so the base element gets this tag's metadata; parent is
        /// forwarded unchanged.
        /// </summary>
        public valdaza_dynimage(object parent)
            :
            base(FACTORY, parent)
        {
        }

        [Category("BaseParameter")]
        public String ImageKey
        {
            get
            {
                // Returns the stored parsed value passed through Format, not the raw text the
                // setter received.
                return Format(_imageKey);
            }
            set
            {
                // Stores the parsed form rather than the string; evaluation happens later, in
                // GetImageKey.
                _imageKey = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// Evaluates whatever _imageKey currently holds in the given context: the parsed object
        /// before CompileExpression runs, the compiled one after.
        /// </summary>
        public String GetImageKey(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_imageKey, evalCtx);
        }

        [Category("BaseParameter")]
        public String Prompt
        {
            get
            {
                return Format(_prompt);
            }
            set
            {
                _prompt = ValdazaElement.Parse(value);
            }
        }

        public String GetPrompt(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_prompt, evalCtx);
        }

        [Category("BaseParameter")]
        public String Alt
        {
            get
            {
                return Format(_alt);
            }
            set
            {
                _alt = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// Same evaluation path as GetImageKey, applied to the alt expression.
        /// </summary>
        public String GetAlt(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_alt, evalCtx);
        }

        [Category("Format")]
        public String Border
        {
            get
            {
                return _border;
            }
            set
            {
                // Stored verbatim; unlike the font attributes, it is never parsed, compiled or
                // evaluated.
                _border = value;
            }
        }

        /// <summary>
        /// Example: if Border was never set, _border is null and this returns "0"; Border set to
        /// "2" returns "2". An empty string is returned as is, because only null triggers the
        /// default.
        /// </summary>
        public String GetBorder()
        {
            if (_border == null)
            {
                return "0";
            }
            return _border;
        }

        [Category("BaseParameter")]
        public String ResizeMode
        {
            get
            {
                return _resizeMode;
            }
            set
            {
                _resizeMode = value;
            }
        }

        /// <summary>
        /// Only null selects the default "key"; an empty string or any other value passes through
        /// unchanged.
        /// </summary>
        public String GetResizeMode()
        {
            if (_resizeMode == null)
            {
                return "key";
            }
            return _resizeMode;
        }

        [Category("Format")]
        public String FontFamily
        {
            get
            {
                return Format(_fontFamily);
            }
            set
            {
                _fontFamily = ValdazaElement.Parse(value);
            }
        }

        public String GetFontFamily(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontFamily, evalCtx);
        }

        [Category("Format")]
        public String FontSize
        {
            get
            {
                return Format(_fontSize);
            }
            set
            {
                _fontSize = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// The size comes back as a string, so any numeric reading is left to the caller.
        /// </summary>
        public String GetFontSize(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontSize, evalCtx);
        }

        [Category("Format")]
        public String FontStyle
        {
            get
            {
                return Format(_fontStyle);
            }
            set
            {
                _fontStyle = ValdazaElement.Parse(value);
            }
        }

        public String GetFontStyle(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontStyle, evalCtx);
        }

        [Category("Format")]
        public String FontWeight
        {
            get
            {
                return Format(_fontWeight);
            }
            set
            {
                _fontWeight = ValdazaElement.Parse(value);
            }
        }

        public String GetFontWeight(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontWeight, evalCtx);
        }

        [Category("Format")]
        public String FontUnderline
        {
            get
            {
                return Format(_fontUnderline);
            }
            set
            {
                _fontUnderline = ValdazaElement.Parse(value);
            }
        }

        public String GetFontUnderline(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontUnderline, evalCtx);
        }

        [Category("Format")]
        public String FontColor
        {
            get
            {
                return Format(_fontColor);
            }
            set
            {
                _fontColor = ValdazaElement.Parse(value);
            }
        }

        public String GetFontColor(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontColor, evalCtx);
        }

        /// <summary>
        /// In the Factory, this attribute is registered under the name hoverColor rather than a
        /// font-prefixed name.
        /// </summary>
        [Category("Format")]
        public String FontColorButtonOver
        {
            get
            {
                return Format(_fontColorButtonOver);
            }
            set
            {
                _fontColorButtonOver = ValdazaElement.Parse(value);
            }
        }

        public String GetFontColorButtonOver(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontColorButtonOver, evalCtx);
        }

        [Category("BaseParameter")]
        public String MissMode
        {
            get
            {
                return _missMode;
            }
            set
            {
                _missMode = value;
            }
        }

        /// <summary>
        /// Example: MissMode left unset gives "empty"; any non-null value, including an empty
        /// string, is returned as set.
        /// </summary>
        public String GetMissMode()
        {
            if (_missMode == null)
                return "empty";
            return _missMode;
        }

        [Category("BaseParameter")]
        public String DefImg
        {
            get
            {
                return _defImg;
            }
            set
            {
                _defImg = value;
            }
        }

        /// <summary>
        /// Returns the raw attribute text with no evaluation, unlike GetDefaultImage below.
        /// </summary>
        public String GetDefImg()
        {
            return _defImg;
        }


        /// <summary>
        /// Typed as object so the boolean converter can hold the designer value; Browsable(false)
        /// keeps it out of the property grid.
        /// </summary>
        [TypeConverter(typeof (UbiBooleanConverter))]
        [Browsable(false)]
        [Category("BaseParameter")]
        public object NoSubState
        {
            get
            {
                return _noSubState;
            }
            set
            {
                _noSubState = value;
            }
        }

        /// <summary>
        /// Example: if the property was never set, the result is false; otherwise the stored object
        /// goes through UbiBoolean.Unbox.
        /// </summary>
        public Boolean GetNoSubState()
        {
            if (_noSubState == null)
            {
                return false;
            }
            else
            {
                return UbiBoolean.Unbox(_noSubState);
            }
        }

        /// <summary>
        /// The null-aware enum converter lets the property stay unset, which GetImageType then maps
        /// to METHOD.
        /// </summary>
        [TypeConverter(typeof (UbiNullEnumConverter))]
        [Browsable(false)]
        public ValdazaImageTypeEnum? ImageType
        {
            get
            {
                return _imageType;
            }
            set
            {
                _imageType = value;
            }
        }

        /// <summary>
        /// The return type stays nullable, but this method never returns null: an unset value
        /// becomes ValdazaImageTypeEnum.METHOD, and a set value is returned as is.
        /// </summary>
        public ValdazaImageTypeEnum? GetImageType()
        {
            if (_imageType == null)
            {
                return ValdazaImageTypeEnum.METHOD;
            }
            else
            {
                return this._imageType;
            }
        }

        [Browsable(false)]
        public String Mark
        {
            get { return Format(_mark); }
            set { _mark = ValdazaElement.Parse(value); }
        }

        /// <summary>
        /// Example: if Mark was never assigned, _mark is null and the result is -1.0 without
        /// consulting the context. Once it is assigned, the expression is evaluated to a double in
        /// evalCtx.
        /// </summary>
        public Double GetMark(ProgEvalContext evalCtx)
        {
            if (_mark == null)
            {
                return -1.0d;
            }
            return ValdazaElement.GetDoubleValue(_mark, evalCtx);
        }

        /// <summary>
        /// Base fields compile first. Then each expression-backed field is replaced by what Compile
        /// returns, and the string labels name the tag and attribute. Border, ResizeMode, MissMode,
        /// DefImg, NoSubState and ImageType are not part of this list.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            _imageKey = ValdazaElement.Compile("valdaza_dynimage@imageKey", _imageKey, compileContext);
            _prompt = ValdazaElement.Compile("valdaza_dynimage@prompt", _prompt, compileContext);
            _alt = ValdazaElement.Compile("valdaza_dynimage@alt", _alt, compileContext);
            _fontFamily = ValdazaElement.Compile("valdaza_dynimage@fontFamily", _fontFamily, compileContext);
            _fontSize = ValdazaElement.Compile("valdaza_dynimage@fontSize", _fontSize, compileContext);
            _fontStyle = ValdazaElement.Compile("valdaza_dynimage@fontStyle", _fontStyle, compileContext);
            _fontWeight = ValdazaElement.Compile("valdaza_dynimage@fontWeight", _fontWeight, compileContext);
            _fontUnderline = ValdazaElement.Compile("valdaza_dynimage@fontUnderline", _fontUnderline, compileContext);
            _fontColor = ValdazaElement.Compile("valdaza_dynimage@fontColor", _fontColor, compileContext);
            _fontColorButtonOver = ValdazaElement.Compile("valdaza_dynimage@fontColorButtonOver", _fontColorButtonOver, compileContext);
            _mark = ValdazaElement.Compile("valdaza_dynimage@mark", _mark, compileContext);
        }

        /// <summary>
        /// Applies the operation to the base element and then to the same eleven expression fields
        /// compiled above, in the same order. Because of &amp;&amp;, once any step yields false the
        /// later ApplyTo calls are skipped and false is returned. For example, a false from _alt
        /// leaves the font and mark expressions unvisited.
        /// </summary>
        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean result = true;

            result = result && base.PropagateOperationToExpression(operation, parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_imageKey), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_prompt), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_alt), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontFamily), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontSize), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontStyle), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontWeight), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontUnderline), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontColor), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontColorButtonOver), parameter);
            result = result && operation.ApplyTo(ValdazaElement.GetExpression(_mark), parameter);
            return result;
        }

        /// <summary>
        /// _defImg is a string that was never parsed or compiled, so GetStringValue receives the
        /// attribute text itself.
        /// </summary>
        public String GetDefaultImage(ProgEvalContext ctx)
        {
            return ValdazaElement.GetStringValue(_defImg, ctx);
        }

        /// <summary>
        /// Always answers "section", whatever the context holds.
        /// </summary>
        public override String GetDefaultAjaxTarget(ProgEvalContext evalCtx)
        {
            return "section";
        }

        /// <summary>
        /// Shared factory for the tag: internal name valdaza_dynimage, tag dynimage, prefix
        /// valdaza-render. The instance constructor reads this static field, so it is initialized
        /// before the first element is built.
        /// </summary>
        public static Factory FACTORY = new Factory("valdaza_dynimage", "dynimage", "valdaza-render", typeof(valdaza_dynimage));

        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : ValdazaRenderActionElement.Factory
        {
            public readonly UbiValdazaProperty ImageKeyProperty;
            public readonly UbiValdazaProperty PromptProperty;
            public readonly UbiValdazaProperty AltProperty;
            public readonly UbiValdazaProperty BorderProperty;
            public readonly UbiValdazaProperty ResizeModeProperty;
            public readonly UbiValdazaProperty FontFamilyProperty;
            public readonly UbiValdazaProperty FontSizeProperty;
            public readonly UbiValdazaProperty FontStyleProperty;
            public readonly UbiValdazaProperty FontWeightProperty;
            public readonly UbiValdazaProperty FontUnderlineProperty;
            public readonly UbiValdazaProperty FontColorProperty;
            public readonly UbiValdazaProperty FontColorButtonOverProperty;
            public readonly UbiValdazaProperty MissModeProperty;
            public readonly UbiValdazaProperty DefImgProperty;
            public readonly UbiValdazaProperty NoSubStateProperty;
            public readonly UbiValdazaProperty ImageTypeProperty;
            public readonly UbiValdazaProperty MarkProperty;

            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
                :
                base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                // Each property gets a member name, an attribute name and a domain. Those given
                // ValdazaExpressionModeEnum.EXPRESSION match the fields the element parses and
                // compiles. Border, resizeMode, missMode, defImg, noSubState and imageType omit it
                // and match the plainly stored fields.
                ImageKeyProperty = new UbiValdazaProperty(this, "imageKey", "image-key", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                PromptProperty = new UbiValdazaProperty(this, "prompt", "prompt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                AltProperty = new UbiValdazaProperty(this, "alt", "alt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                BorderProperty = new UbiValdazaProperty(this, "border", "border", UbiString.DefaultDomain);
                ResizeModeProperty = new UbiValdazaProperty(this, "resizeMode", "resizemode", UbiString.DefaultDomain);
                FontFamilyProperty = new UbiValdazaProperty(this, "fontFamily", "font-family", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                FontSizeProperty = new UbiValdazaProperty(this, "fontSize", "font-size", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                FontStyleProperty = new UbiValdazaProperty(this, "fontStyle", "font-style", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                FontWeightProperty = new UbiValdazaProperty(this, "fontWeight", "font-weight", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                FontUnderlineProperty = new UbiValdazaProperty(this, "fontUnderline", "font-underline", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                // The attribute names here are color and hoverColor, not font-prefixed like the
                // other font attributes.
                FontColorProperty = new UbiValdazaProperty(this, "fontColor", "color", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                FontColorButtonOverProperty = new UbiValdazaProperty(this, "fontColorButtonOver", "hoverColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
                MissModeProperty = new UbiValdazaProperty(this, "missMode", "missMode", UbiString.DefaultDomain);
                DefImgProperty = new UbiValdazaProperty(this, "defImg", "defimg", UbiString.DefaultDomain);
                // Only noSubState uses the boolean domain, and only imageType uses a domain built
                // from ValdazaImageTypeEnum.
                NoSubStateProperty = new UbiValdazaProperty(this, "noSubState", "noSubState", UbiBoolean.DefaultDomain);
                ImageTypeProperty = new UbiValdazaProperty(this, "imageType", "imageType", UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaImageTypeEnum), true));
                MarkProperty = new UbiValdazaProperty(this, "mark", "mark", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
            }

            /// <summary>
            /// Creates the element with the given parent; the element constructor pairs it with the
            /// static FACTORY rather than with this factory instance.
            /// </summary>
            public override UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_dynimage(parent);
            }

            /// <summary>
            /// Both flags are fixed: the tag can be edited and is concrete, not abstract.
            /// </summary>
            public override Boolean IsEditEnabled
            {
                get
                {
                    return true;
                }
            }

            public override Boolean IsAbstract
            {
                get
                {
                    return false;
                }
            }
        }
    }
}
