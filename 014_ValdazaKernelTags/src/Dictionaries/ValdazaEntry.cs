/*
 * Represents one named entry of a dictionary, holding its value as a parsed object that
 * compilation may turn into an expression. Setting Value parses the text, and CompileExpression
 * replaces the stored object with its compiled form. GetValue turns that object into a string;
 * ValdazaDictionary.CompileI calls it with a null context when filling its table. The factory
 * declares the value, entry type and choice properties, and operation propagation reaches the
 * value's expression after the base.
 */
using System;
using System.ComponentModel;
using Ubiquis.Kernel.Core;
using Ubiquis.Desktop.Design;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Tags.Dictionaries
{
    /// <summary>
    /// Summary description for ValdazaEntry.
    /// </summary>
    public sealed class ValdazaEntry : ValdazaElement
    {
        /// <summary>
        /// Holds what ValdazaElement.Parse returned from the Value setter, replaced by the result
        /// of ValdazaElement.Compile during compilation.
        /// </summary>
        private object _value;
        private string _choice;

        [ReadOnly(true)]
        [Browsable(false)]
        public override bool IsElementEditable
        {
            get
            {
                return (true);
            }
        }

        [Category("BaseParameter")]
        public string Value
        {
            get
            {
                // Formats the stored object back to text through the base element's Format.
                return (base.Format(_value));
            }
            set
            {
                _value = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// evalCtx may be null, as it is when ValdazaDictionary.CompileI builds its table.
        /// </summary>
        public string GetValue(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_value, evalCtx);
        }
        [Category("BaseParameter")]
        [TypeConverter(typeof(UbiNullEnumConverter))]
        [Browsable(false)]
        [ReadOnly(true)]
        public ValdazaEntryTypeEnum? EntryType
        {
            get { return _entryType; }
            set { _entryType = value; }
        }
        public ValdazaEntryTypeEnum? GetEntryType()
        {
            return _entryType;
        }
        private ValdazaEntryTypeEnum? _entryType = null;

        [ReadOnly(true)]
        [Category("BaseParameter")]
        [Browsable(false)]
        public string Choice
        {
            get { return _choice; }
            set { _choice = value; }
        }
        public string GetChoice()
        {
            return _choice;
        }
        public override string ResourceType
        {
            get { return (ValdazaResourceStrings.DICTIONARY_RESOURCE); }
        }

        public static Factory FACTORY = new Factory("ValdazaEntry", "entry", "valdaza-dictionary", typeof(ValdazaEntry));

        public class Factory : ValdazaElement.Factory
        {
            public readonly UbiValdazaProperty ValueProperty;
            public readonly UbiValdazaProperty EntryTypeProperty;
            public readonly UbiValdazaProperty ChoiceProperty;
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                // Only the value property carries NOT_VOLATILE_EXPRESSION mode; entry type uses an
                // enum domain and choice uses the plain string domain.
                this.ValueProperty = new UbiValdazaProperty(this, "value", "value", UbiString.DefaultDomain, ValdazaExpressionModeEnum.NOT_VOLATILE_EXPRESSION);
                this.EntryTypeProperty = new UbiValdazaProperty(this, "entryType", "type", UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaEntryTypeEnum), true));
                this.ChoiceProperty = new UbiValdazaProperty(this, "choice", "choice", UbiString.DefaultDomain);
            }
            public override UbiSerializableObject CreateObject(object parent)
            {
                return (new ValdazaEntry(parent));
            }
            public override bool IsEditEnabled
            {
                get { return (false); }
            }
            public override bool IsAbstract
            {
                get { return (false); }
            }
        }

        public ValdazaEntry(object parent)
            : base(FACTORY, parent)
        {
        }

        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            // Runs after base compilation and stores the result back in _value, so Value and
            // GetValue then work on the compiled form.
            _value = ValdazaElement.Compile("ValdazaEntry@value", _value, compileContext);
        }
        /// <summary>
        /// Returns true if changes must be recorded.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            // Base first; the value's expression receives the operation only if the base returned
            // true.
            bool propagate = true;
            propagate = propagate && base.PropagateOperationToExpression(operation, parameter);
            propagate = propagate && operation.ApplyTo(ValdazaElement.GetExpression(_value), parameter);
            return (propagate);
        }
    }
}
