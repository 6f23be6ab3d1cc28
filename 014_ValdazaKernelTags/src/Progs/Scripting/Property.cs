/*
 * Declares a script variable whose value lives in the session's variable manager for its scope,
 * not in this object; reads and writes go there under a dotted fully qualified name. The
 * constructor checks that a type or default is given and builds that name from the parent chain.
 * It then settles the scope and, for a default with a non-null initial value, adds an initial
 * assignment to the script's init block for that scope. CompileSubExpressions later compiles the
 * stored default. The type may be left undeclared and set once through AutoType; Domain throws
 * until it is.
 */
using System.Text;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Expressions;

namespace Valdaza.Kernel.Tags.Progs.Scripting
{
    public sealed class Property : ScriptExpression, IProperty
    {
        private string _name;
        private string _fqname;
        private UbiDomain _type;
        private Script _script;
        private object _defValue;
        private bool _isReadOnly;
        private int _internalType = -1;
       
        /// <summary>
        /// This initializer is always overwritten by the constructor.
        /// </summary>
        private ValdazaVariableScopeEnum? _scope = ValdazaVariableScopeEnum.Context;

        public Property(
            object source,
            Script parent,
            ProgCompileContext context,
            string name,
            string typeAtb,
            object defValue,
            ValdazaVariableScopeEnum? scope,
            bool isReadOnly)
            : base(source, parent, parent.MemberIndex)
        {
            // Taken from the inherited Script member; it keys variable storage, supplies the init
            // block and prefixes Format.
            _script = Script;
            _name = name;

            string type = typeAtb;
            // At least one of a type name or a default with a non-null initial value is required.
            if(type == null && ValdazaElement.GetInitialValue(defValue) == null)
            {
                throw ErrorHelper.GetValdazaError(null, UbiString.Format(EngineLocalizedStringsBase.ERR_BAD_PROPERTY_DECLARATION, name), _filePosition);
            }

            // With no type name the type stays null until AutoType supplies one.
            _type = (type == null)
                ? null
                : context.ResolveType(type);

            _defValue = defValue;
            _isReadOnly = isReadOnly;

            // create the full name
            StringBuilder sb = new StringBuilder(50);

            // Walks from this property up through its parents, prepending "." and each name; for a
            // property count whose only ancestor is a script Main this gives ".Main.count". Each
            // parent must be a ScriptExpression or the cast throws.
            for (ScriptExpression loop = this; loop != null; loop = (ScriptExpression)loop.ParentContext)
            {
                sb.Insert(0, "." + loop.Name);
            }
            _fqname = sb.ToString();

            _scope = scope;

            // In design mode a Design-scoped property is stored with Context scope.
            if (_scope == ValdazaVariableScopeEnum.Design && ValdazaServer.IsDesignModeS)
            {
                _scope = ValdazaVariableScopeEnum.Context;
            }

            // A null scope inherits the script's own scope.
            if (_scope == null)
            {
                _scope = _script.Scope;
            }

            // implicit assign to body of script

            Block initBlock = _script.GetInitBlock(_scope);

            // SetInitialAssign flags the statement as the initial write; SetValuei lets a
            // read-only property be written only with isInitialAssign true.
            if (ValdazaElement.GetInitialValue(_defValue) != null)
            {
                AssignStatement st = new AssignStatement(this, initBlock, this, _defValue);
                st.SetInitialAssign();
            }
        }
      
        public override void CompileSubExpressions(ProgCompileContext compileContext)
        {
            if (_defValue != null)
            {
                // The raw default is replaced by its compiled form, which DefaultExpression and
                // PropagateOperation then read.
                _defValue = ValdazaElement.Compile("Property@defaultValue", _defValue, compileContext);
            }
        }

        public override bool IsAssignable
        {
            get
            {
                return !_isReadOnly;
            }
        }

        public UbiDomain AutoType
        {
            set
            {
                // Fills only an undeclared type; once a type is set, later values are ignored.
                if (_type == null)
                {
                    _type = value;
                }
            }
        }

        public override UbiDomain Domain
        {
            get
            {
                if (_type == null)
                {
                    throw ErrorHelper.GetValdazaError(null, UbiString.Format(EngineLocalizedStringsBase.ERR_PROPERTY_USE_BD, _name), _filePosition);
                }

                return _type;
            }
        }

        #region Evaluation methods

        protected override object GetValuei(SbfContext context, object thisObj)
        {
            ProgEvalContext progContext = (ProgEvalContext)context.ExpressionContext;

            // With no manager for the scope, a read returns null, and SetValuei below silently
            // drops the write.
            IVariableManager variableManager = progContext.Session.GetVariableManager(_scope);

            if (variableManager == null)
            {
                return null;
            }

            // Storage is keyed by script and fully qualified name, with the type passed along.
            return variableManager.GetVar(progContext, _script, _fqname, _type);
        }

        protected override void SetValuei(SbfContext context, object thisObj, object value, bool isInitialAssign)
        {
            // Read-only blocks every write except the initial assignment.
            if (_isReadOnly && !isInitialAssign)
            {
                throw ErrorHelper.GetValdazaError(null, EngineLocalizedStringsBase.ERR_ASSIGN_READONLY + _name, _filePosition);
            }

            ProgEvalContext progContext = (ProgEvalContext)context.ExpressionContext;

            IVariableManager variableManager = progContext.Session.GetVariableManager(_scope);

            if (variableManager != null)
            {
                variableManager.SetVar(progContext, _script, _fqname, value, isInitialAssign, _type);
            }
        }

        public object GetValue(SbfContext context)
        {
            throw new UbiException("NYI");
        }

        public void SetValue(SbfContext context, object thisObj, object val, bool isInitialAssign)
        {
            throw new UbiException("NYI");
        }

        #endregion

        #region IProgMember members

        public override string Debugstring(int indent)
        {
            StringBuilder sb = new StringBuilder(200);

            sb.Append("\n");
            sb.Append(MkIndent(indent));

            if(_internalType==0)
                sb.Append("Property:\n");
            else if (_internalType==1)
                sb.Append("Parameter:\n");
            else if (_internalType==2)
                sb.Append("Property:\n");

            sb.Append(MkIndent(indent+1));
            sb.Append("name  :" + _name + "\n");
            sb.Append(MkIndent(indent+1));
            sb.Append("type  :" + _type + "\n");
            sb.Append(MkIndent(indent+1));
            sb.Append("def v :" + ValdazaElement.GetInitialValue(_defValue) + "\n");

            return sb.ToString();
        }

        public override string Format(bool exact)
        {
            // Uses the script name and the short name, not the full dotted name.
            return _script.Name + "." + _name;
        }

        public ValdazaVariableScopeEnum? Scope
        {
            get { return _scope; }
        }

        #endregion

        public override string Name
        {
            get
            {
                return _name;
            }
        }

        public UbiExpression DefaultExpression
        {
            get
            {
                return ValdazaElement.GetExpression(_defValue);
            }
        }

        public override void AddEditConstraints(
            UbiEvaluationContext evalContext,
            object thisObj,
            string bindingName,
            UbiValidateConstraints constraints)
        {
            // Requires a known type; a null _type throws here.
            _type.AddPropertyConstraints(evalContext, thisObj, this, bindingName, constraints);
        }

        public override bool PropagateOperation(
            UbiOperation operation, 
            UbiOperationParameter parameter)
        {
            bool success = true;

            success = success && base.PropagateOperation(operation, parameter);
            // The default's expression also receives the operation, unless the base call already
            // failed.
            success = success && operation.ApplyTo(ValdazaElement.GetExpression(_defValue), parameter);

            return success;
        }

        public override string Identifier
        {
            get
            {
                UbiExpression p = ParentContext;
                // The fully qualified name already starts with ".", so script identifier S and
                // ".Main.count" give "S.Main.count".
                if (p is Script)
                    return ((Script)p).Identifier + _fqname;

                return _fqname;
            }
        }
    }
}
