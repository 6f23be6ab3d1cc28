/*
 * Declares a markup element with thirteen attributes, each kept in an object field that holds
 * whatever Parse produced from the attribute text, and turns those stored values back into text
 * with Format. The values pass through three stages in order: the string setters store parsed
 * values, CompileExpression replaces every field with its compiled form, and the GetXxx(evalCtx)
 * methods then evaluate the stored value against a ProgEvalContext. PropagateOperationToExpression
 * hands an operation to the base and then to the expression behind each of the thirteen fields.
 * The nested Factory holds one property descriptor per attribute, builds instances through
 * CreateObject and reports the element as concrete and not editable.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Sage.Shared.Core;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Ubiquis.Desktop.Design;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Render
{
    public sealed class valdaza_imagebrowser : ValdazaRenderContainerElement
    {
        /// <summary>
        /// One shared factory for every instance, because the constructor hands FACTORY to the
        /// base. It carries the class name, the tag name and the tag prefix together with the
        /// runtime type.
        /// </summary>
        public static valdaza_imagebrowser.Factory FACTORY = new valdaza_imagebrowser.Factory(
            "valdaza_imagebrowser",                   // valdaza_imagebrowser class name
            "imagebrowser",                 // tag name
            "valdaza-render",                   // tag prefix
            typeof(valdaza_imagebrowser)            // type
            );


        /// <summary>
        /// The parent is passed through to the base together with the shared FACTORY, so every
        /// instance is tied to the same property descriptors.
        /// </summary>
        public valdaza_imagebrowser(object parent)
            : base(FACTORY, parent)
        {
        }

        #region properties
        //rootDir: string
        private object _rootDir;
        /// <summary>
        /// CategoryAttribute from System.ComponentModel groups this property under "BaseParameter"
        /// in a property grid. The backing field is typed object so it can hold whatever Parse
        /// returns rather than a plain string.
        /// </summary>
        [Category("BaseParameter")]
        public string RootDir
        {
            get
            {
                // Format turns the stored parsed value back into text for the designer, which is
                // the reverse of the setter's Parse.
                return Format(_rootDir);
            }
            set
            {
				// The text is parsed at assignment time and stored as is. It stays uncompiled
				// until CompileExpression runs.
				_rootDir = Parse(value);
            }
        }
        /// <summary>
        /// Evaluates the stored rootDir value as a string in the given evaluation context, so the
        /// result can differ from one context to the next.
        /// </summary>
        public string GetRootDir(ProgEvalContext evalCtx)
        {
            return GetStringValue(_rootDir, evalCtx);
        }

        //folderName: string
        private object _folderName;
        [Category("BaseParameter")]
        public string FolderName
        {
            get
            {
                return Format(_folderName);
            }
            set
            {
				_folderName = Parse(value);
            }
        }
        /// <summary>
        /// This follows the same pattern as GetRootDir: the stored folderName value is evaluated as
        /// a string against evalCtx.
        /// </summary>
        public string GetFolderName(ProgEvalContext evalCtx)
        {
            return GetStringValue(_folderName, evalCtx);
        }

        //imageAction: string
        private object _imageAction;
        [Category("BaseParameter")]
        public string ImageAction
        {
            get
            {
                return Format(_imageAction);
            }
            set
            {
				_imageAction = Parse(value);
            }
        }
        /// <summary>
        /// The stored imageAction value is evaluated as a string against the context and returned
        /// without further processing.
        /// </summary>
        public string GetImageAction(ProgEvalContext evalCtx)
        {
            return GetStringValue(_imageAction, evalCtx);
        }

        //colNumber: int
        private object _colNumber;
        /// <summary>
        /// Although the value is an integer, it is exposed and edited as a string. The integer
        /// conversion happens only in GetColNumber.
        /// </summary>
        [Category("BaseParameter")]
        public string ColNumber
        {
            get
            {
                return Format(_colNumber);
            }
            set
            {
				_colNumber = Parse(value);
            }
        }
        /// <summary>
        /// Converts the stored value to an int through GetIntValue. For example, the attribute text
        /// "3" is parsed on set and later evaluated to 3.
        /// </summary>
        public int GetColNumber(ProgEvalContext evalCtx)
        {
            // An unset column count is never evaluated and yields 0 rather than reaching
            // GetIntValue.
            if (_colNumber == null)
            {
				return 0; 
            }
            return GetIntValue(_colNumber, evalCtx);
        }

        //emptyError: string
        private object _emptyError;
        [Category("BaseParameter")]
        public string EmptyError
        {
            get
            {
                return Format(_emptyError);
            }
            set
            {
				_emptyError = Parse(value);
            }
        }
        /// <summary>
        /// Evaluates emptyError as a string; when the field is unset, the result is whatever
        /// GetStringValue gives for null.
        /// </summary>
        public string GetEmptyError(ProgEvalContext evalCtx)
        {
            return GetStringValue(_emptyError, evalCtx);
        }

        //hasSection: boolean
        private object _hasSection;
        /// <summary>
        /// UbiBooleanConverter lets the designer offer boolean choices even though the property
        /// type is string.
        /// </summary>
        [TypeConverter(typeof(UbiBooleanConverter)), Category("BaseParameter")]
        public string HasSection
        {
            get
            {
                return Format(_hasSection);
            }
            set
            {
				_hasSection = Parse(value);
            }
        }
        /// <summary>
        /// Evaluates the stored value as a boolean.
        /// </summary>
        public bool GetHasSection(ProgEvalContext evalCtx)
        {
            // A missing hasSection attribute means false, and the value is not evaluated in that
            // case.
            if (_hasSection == null)
            {
				return false; 
            }
            return GetBooleanValue(_hasSection, evalCtx);
        }

        //sectionHeader: string
        private object _sectionHeader;
        [Category("BaseParameter")]
        public string SectionHeader
        {
            get
            {
                return Format(_sectionHeader);
            }
            set
            {
				_sectionHeader = Parse(value);
            }
        }
        /// <summary>
        /// Both header values, sectionHeader here and tableHeader below, are evaluated as plain
        /// strings with no conversion.
        /// </summary>
        public string GetSectionHeader(ProgEvalContext evalCtx)
        {
            return GetStringValue(_sectionHeader, evalCtx);
        }

        //tableHeader: string
        private object _tableHeader;
        [Category("BaseParameter")]
        public string TableHeader
        {
            get
            {
                return Format(_tableHeader);
            }
            set
            {
				_tableHeader = Parse(value);
            }
        }
        public string GetTableHeader(ProgEvalContext evalCtx)
        {
            return GetStringValue(_tableHeader, evalCtx);
        }

        //thumbnailHeight: string
        private object _thumbnailHeight;
        /// <summary>
        /// The "Format" category separates the layout attributes (thumbnail height and width, font
        /// size, text position) from the base parameters. All four stay strings: no numeric parsing
        /// or unit handling happens here.
        /// </summary>
        [Category("Format")]
        public string ThumbnailHeight
        {
            get
            {
                return Format(_thumbnailHeight);
            }
            set
            {
				_thumbnailHeight = Parse(value);
            }
        }
        /// <summary>
        /// Returns the evaluated height text unchanged, so a value such as "120px" reaches the
        /// caller as it was written.
        /// </summary>
        public string GetThumbnailHeight(ProgEvalContext evalCtx)
        {
            return GetStringValue(_thumbnailHeight, evalCtx);
        }

        //thumbnailWidth: string
        private object _thumbnailWidth;
        [Category("Format")]
        public string ThumbnailWidth
        {
            get
            {
                return Format(_thumbnailWidth);
            }
            set
            {
				_thumbnailWidth = Parse(value);
            }
        }
        public string GetThumbnailWidth(ProgEvalContext evalCtx)
        {
            return GetStringValue(_thumbnailWidth, evalCtx);
        }

        //fontSize: string
        private object _fontSize;
        [Category("Format")]
        public string FontSize
        {
            get
            {
                return Format(_fontSize);
            }
            set
            {
				_fontSize = Parse(value);
            }
        }
        public string GetFontSize(ProgEvalContext evalCtx)
        {
            return GetStringValue(_fontSize, evalCtx);
        }

        //textPosition: string
        private object _textPosition;
        [Category("Format")]
        public string TextPosition
        {
            get
            {
                return Format(_textPosition);
            }
            set
            {
				_textPosition = Parse(value);
            }
        }
        /// <summary>
        /// The stored textPosition value is evaluated as a string. This class does not check it
        /// against any fixed set of values.
        /// </summary>
        public string GetTextPosition(ProgEvalContext evalCtx)
        {
            return GetStringValue(_textPosition, evalCtx);
        }

        //hasImageLabel: boolean
        private object _hasImageLabel;
        /// <summary>
        /// This is the same boolean-converter arrangement as HasSection, with the attributes listed
        /// in the opposite order.
        /// </summary>
        [Category("BaseParameter"),TypeConverter(typeof(UbiBooleanConverter))]
        public string HasImageLabel
        {
            get
            {
                return Format(_hasImageLabel);
            }
            set
            {
				_hasImageLabel = Parse(value);
            }
        }
        /// <summary>
        /// As with GetHasSection, an unset field short-circuits to false before GetBooleanValue is
        /// called.
        /// </summary>
        public bool GetHasImageLabel(ProgEvalContext evalCtx)
        {
            if (_hasImageLabel == null)
            {
				return false; 
            }
            return GetBooleanValue(_hasImageLabel, evalCtx);
        }


        #endregion

        /// <summary>
        /// The base compiles first, then each field is overwritten with its compiled form. Each
        /// field is keyed "valdaza_imagebrowser@" plus its attribute name. A new attribute needs
        /// its own line here and in PropagateOperationToExpression, or it would be evaluated
        /// uncompiled and skipped by operations.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            _rootDir = Compile("valdaza_imagebrowser@rootDir", _rootDir, compileContext);
            _folderName = Compile("valdaza_imagebrowser@folderName", _folderName, compileContext);
            _imageAction = Compile("valdaza_imagebrowser@imageAction", _imageAction, compileContext);
            _colNumber = Compile("valdaza_imagebrowser@colNumber", _colNumber, compileContext);
            _emptyError = Compile("valdaza_imagebrowser@emptyError", _emptyError, compileContext);
            _hasSection = Compile("valdaza_imagebrowser@hasSection", _hasSection, compileContext);
            _sectionHeader = Compile("valdaza_imagebrowser@sectionHeader", _sectionHeader, compileContext);
            _tableHeader = Compile("valdaza_imagebrowser@tableHeader", _tableHeader, compileContext);
            _thumbnailHeight = Compile("valdaza_imagebrowser@thumbnailHeight", _thumbnailHeight, compileContext);
            _thumbnailWidth = Compile("valdaza_imagebrowser@thumbnailWidth", _thumbnailWidth, compileContext);
            _fontSize = Compile("valdaza_imagebrowser@fontSize", _fontSize, compileContext);
            _textPosition = Compile("valdaza_imagebrowser@textPosition", _textPosition, compileContext);
            _hasImageLabel = Compile("valdaza_imagebrowser@hasImageLabel", _hasImageLabel, compileContext);
        }

        /// <summary>
        /// The &amp;&amp; chain stops at the first false. For example, if ApplyTo returns false for
        /// _colNumber, the nine fields after it are never visited and false is returned. The base
        /// is always tried first.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool b = true;
            b = b && base.PropagateOperationToExpression(operation, parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_rootDir), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_folderName), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_imageAction), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_colNumber), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_emptyError), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_hasSection), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_sectionHeader), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_tableHeader), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_thumbnailHeight), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_thumbnailWidth), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_fontSize), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_textPosition), parameter);
            b = b && operation.ApplyTo((UbiOperationTarget)GetExpression(_hasImageLabel), parameter);
            return b;
        }

        /// <summary>
        ///		valdaza_imagebrowser class name factory
        /// </summary>
        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : ValdazaRenderContainerElement.Factory
        {
            /// <summary>
            /// One descriptor per attribute is assigned once in the constructor and never changes.
            /// All thirteen use UbiString.DefaultDomain, including colNumber, hasSection and
            /// hasImageLabel, so int and boolean meaning comes only from the typed Get methods.
            /// </summary>
            public readonly UbiValdazaProperty RootDirProperty;
            public readonly UbiValdazaProperty FolderNameProperty;
            public readonly UbiValdazaProperty ImageActionProperty;
            public readonly UbiValdazaProperty ColNumberProperty;
            public readonly UbiValdazaProperty EmptyErrorProperty;
            public readonly UbiValdazaProperty HasSectionProperty;
            public readonly UbiValdazaProperty SectionHeaderProperty;
            public readonly UbiValdazaProperty TableHeaderProperty;
            public readonly UbiValdazaProperty ThumbnailHeightProperty;
            public readonly UbiValdazaProperty ThumbnailWidthProperty;
            public readonly UbiValdazaProperty FontSizeProperty;
            public readonly UbiValdazaProperty TextPositionProperty;
            public readonly UbiValdazaProperty HasImageLabelProperty;

            /// <summary>
            ///     create factory
            /// </summary>
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                // The property name and the tag name are identical, so the markup attribute is
                // spelled exactly like the property. ExpressionMode BOTH is given for every
                // attribute of this element.
                RootDirProperty = new UbiValdazaProperty(
                    this,
                    "rootDir",                   // name
                    "rootDir",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                FolderNameProperty = new UbiValdazaProperty(
                    this,
                    "folderName",                   // name
                    "folderName",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                ImageActionProperty = new UbiValdazaProperty(
                    this,
                    "imageAction",                   // name
                    "imageAction",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                ColNumberProperty = new UbiValdazaProperty(
                    this,
                    "colNumber",                   // name
                    "colNumber",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                EmptyErrorProperty = new UbiValdazaProperty(
                    this,
                    "emptyError",                   // name
                    "emptyError",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                HasSectionProperty = new UbiValdazaProperty(
                    this,
                    "hasSection",                   // name
                    "hasSection",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                SectionHeaderProperty = new UbiValdazaProperty(
                    this,
                    "sectionHeader",                   // name
                    "sectionHeader",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                TableHeaderProperty = new UbiValdazaProperty(
                    this,
                    "tableHeader",                   // name
                    "tableHeader",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                ThumbnailHeightProperty = new UbiValdazaProperty(
                    this,
                    "thumbnailHeight",                   // name
                    "thumbnailHeight",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                ThumbnailWidthProperty = new UbiValdazaProperty(
                    this,
                    "thumbnailWidth",                   // name
                    "thumbnailWidth",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                FontSizeProperty = new UbiValdazaProperty(
                    this,
                    "fontSize",                   // name
                    "fontSize",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                TextPositionProperty = new UbiValdazaProperty(
                    this,
                    "textPosition",                   // name
                    "textPosition",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
                HasImageLabelProperty = new UbiValdazaProperty(
                    this,
                    "hasImageLabel",                   // name
                    "hasImageLabel",                   // tag name
                    UbiString.DefaultDomain,        // domain
                    ValdazaExpressionModeEnum.BOTH      // mode
                    );
            }

            /// <summary>
            /// Builds a new element whose constructor attaches it to the static FACTORY, whichever
            /// factory instance is called.
            /// </summary>
            public override UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_imagebrowser(parent);
            }

            #region properties
            /// <summary>
            /// Returns false, in contrast to valdaza_include's factory, which reports true.
            /// </summary>
            public override bool IsEditEnabled
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Not abstract, so the factory can produce concrete instances through CreateObject.
            /// </summary>
            public override bool IsAbstract
            {
                get
                {
                    return false;
                }
            }
            #endregion

        }
    }
}
