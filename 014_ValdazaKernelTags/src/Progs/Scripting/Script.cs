/*
 * Defines the compiled form of a prog script. It holds named properties, method declarations, and
 * five init blocks, one each for the GLOBAL, SESSION, PAGE, COOKIE and THREAD scopes. Members are
 * added through AddProperty and AddMethod. CompileSubExpressions then compiles the blocks,
 * properties and methods once, inside a pushed this-type and scope. At run time, ResolveName looks
 * up members, and InitVar runs the init block for a scope. Validate and AddPropertyConstraints
 * walk the properties and then call the script's own "validate" or "addValidateConstraintForField"
 * method if one was declared.
 */
#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Text;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Progs.Helpers;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

#endregion

namespace Valdaza.Kernel.Tags.Progs.Scripting
{
	/// <summary>
	/// Summary description for Script.
	/// </summary>
	public sealed class Script : ScriptExpression, UbiPropertyContainer, UbiBindable, IResolve, IVariableContext
	{
		public static readonly UbiDomain ScriptDomain = new UbiCSharpObject.Domain(typeof(Script));
		
		#region Members

		/// <summary>
		/// Each member is stored twice: the maps give lookup by name for ResolveName,
		/// IsPropertyEditable and the hook methods, and the lists keep insertion order for
		/// compiling, initialising, validating and debug output. AddProperty and AddMethod keep the
		/// two in step.
		/// </summary>
		private readonly UbiHashtable _propertiesMap = new UbiHashtable();
		private readonly UbiHashtable _methodsMap = new UbiHashtable();
		private readonly UbiArrayList _properties = new UbiArrayList();
		public ICollection Properties
		{
			get { return _properties; }
		}
		private readonly UbiArrayList _methods = new UbiArrayList();
		public ICollection Methods
		{
			get { return _methods; }
		}

		/// <summary>
		/// All five blocks are created in the constructor and never replaced; GetInitBlock chooses
		/// among them.
		/// </summary>
		private readonly Block _globalInitBlock;
		private readonly Block _sessionInitBlock;
		private readonly Block _pageInitBlock;
		private readonly Block _cookieInitBlock;
		private readonly Block _threadInitBlock;
		private readonly ValdazaVariableScopeEnum? _scope;
		private readonly string _name;

		/// <summary>
		/// Set only at the end of a successful CompileSubExpressions and cleared by Invalidate.
		/// While it is false, GetValuei may start compiling the source prog.
		/// </summary>
		private bool _compiled;
		private readonly object _source;

		#endregion

		#region Constructors

		/// <summary>
		/// The source is passed to the base and also kept in _source, where GetValuei, VariantKey
		/// and Identifier read it.
		/// </summary>
		public Script(object source, string name, ValdazaVariableScopeEnum? scope) : base(source, null, 0)
		{
			_name = name;
			_scope = scope;
			_sessionInitBlock = new Block(this, ValdazaVariableScopeEnum.SESSION);
			_pageInitBlock = new Block(this, ValdazaVariableScopeEnum.PAGE);
			_globalInitBlock = new Block(this, ValdazaVariableScopeEnum.GLOBAL);
			_cookieInitBlock = new Block(this, ValdazaVariableScopeEnum.COOKIE);
			_threadInitBlock = new Block(this, ValdazaVariableScopeEnum.THREAD);
			_source = source;
		}
		#endregion
		#region Implementation of UbiBaseObject

		public int MemberIndex
		{
			// Counts four plus every member, so a script with 2 properties and 3 methods gives 9.
			get{return 4 + _properties.Count + _methods.Count;	}
		}
		/// <summary>
		/// A null scope fails every comparison, so null and any unlisted value both throw
		/// ERR_BAD_SCOPE with the scope appended to the message.
		/// </summary>
		public Block GetInitBlock(ValdazaVariableScopeEnum? scope)
		{
			if (scope == ValdazaVariableScopeEnum.GLOBAL)
				return _globalInitBlock;
			if (scope == ValdazaVariableScopeEnum.PAGE)
				return _pageInitBlock;
			if (scope == ValdazaVariableScopeEnum.SESSION)
				return _sessionInitBlock;
			if (scope == ValdazaVariableScopeEnum.COOKIE)
				return _cookieInitBlock;
			if (scope == ValdazaVariableScopeEnum.THREAD)
				return _threadInitBlock;

			
			throw ErrorHelper.GetValdazaError(
				null,
				EngineLocalizedStringsBase.ERR_BAD_SCOPE + 
				scope, _filePosition);
	
		}

		private bool _alreadyVerify;
		public bool AlreadyVerify
		{
			get { return _alreadyVerify; }
			set { _alreadyVerify = value; }
		}
		private bool _isAlreadyCheckInProgress;
		public bool AlreadyCheckInProgress
		{
			get { return _isAlreadyCheckInProgress; }
			set { _isAlreadyCheckInProgress = value; }
		}

		/// <summary>
		/// A name already mapped to a non-null expression throws a UbiException that names the
		/// script and the property. Otherwise the expression goes into both the map and the ordered
		/// list.
		/// </summary>
		public void AddProperty(string name, UbiExpression exp)
		{
			// should not occur thanks to script editor dialog check
			if (_propertiesMap[name] != null)
			{
				// Force exception to be UbiException to avoid Valdaza Exception
				throw new UbiException("duplicate property: " + _name + "." + name);
			}
			_propertiesMap[name] = exp;
			_properties.Add(exp);
		}
		/// <summary>
		/// Methods use a separate map from properties. A method may share a name with a property,
		/// but ResolveName will then always return the property.
		/// </summary>
		public void AddMethod(MethodDeclaration method)
		{
			// should not occur thanks to script editor dialog check
			if (_methodsMap[method.Name] != null)
			{
				// Force exception to be UbiException to avoid Valdaza Exception
				throw new UbiException("duplicate method: " + _name + "." + method.Name);
			}
			_methodsMap[method.Name] = method;
			_methods.Add(method);

		}

		/// <summary>
		/// Runs once: later calls return at once. The init blocks compile first, in the order
		/// global, session, page, cookie, thread. Then come the list entries that are Property
		/// instances, then all methods. The finally block pops scope and this-type in reverse push
		/// order even on error. On error _compiled stays false, so the next call compiles again.
		/// </summary>
		public override void CompileSubExpressions(ProgCompileContext compileContext)
		{
			if (_compiled)
				return;

			compileContext.PushThisType(this);
			compileContext.PushScope(true);

			try
			{
				_globalInitBlock.CompileSubExpressions(compileContext);
				_sessionInitBlock.CompileSubExpressions(compileContext);
				_pageInitBlock.CompileSubExpressions(compileContext);
				_cookieInitBlock.CompileSubExpressions(compileContext);
				_threadInitBlock.CompileSubExpressions(compileContext);

				for (int i = 0; i < _properties.Count; i++)
				{
					UbiExpression exp = (UbiExpression)_properties[i];
					if (exp is Property)
					{
						Property property = (Property)exp;
						property.CompileSubExpressions(compileContext);
					}
				}

				for (int i = 0; i < _methods.Count; i++)
				{
					MethodDeclaration method = (MethodDeclaration)_methods[i];
					method.CompileSubExpressions(compileContext);
				}

				// These calls and the flag are reached only after every block and member compiled
				// without throwing.
				_properties.SetReadOnly();
				_methods.SetReadOnly();
				_propertiesMap.SetReadOnly();
				_methodsMap.SetReadOnly();

				_compiled = true;
			}
			finally
			{
				compileContext.PopScope();
				compileContext.PopThisType();
			}
		}

		#region Implementation of ValdazaVariableContainer
		public ValdazaVariableScopeEnum? Scope
		{
			get { return _scope; }
		}

		public override string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Name followed by VariantKey; for "Cart" with a non-customizable source this is "Cart".
		/// VarContextKey gives "Cart#" for the same case.
		/// </summary>
		public override string Key
		{
			get { return _name + VariantKey;}
		}

		#endregion
		/// <summary>
		/// For each Property whose domain type implements UbiPropertyContainer, reads its current
		/// value. A null value of a non-interface type is filled with a new instance. The instance
		/// comes from the domain's factory when the domain is a UbiBaseObject.Factory, otherwise
		/// from reflection, and is stored as an initial assignment. Null interface-typed values are
		/// left as they are. Any failure while creating or assigning is rethrown as a Valdaza error
		/// naming the property and its type.
		/// </summary>
		public override void SubInitProperties(ProgEvalContext evalContext)
		{
			using (SbfContext context = SbfContext.FromExpressionContext(evalContext))
			{
				for (int i = 0; i < _properties.Count; i++)
				{
					UbiExpression exp = (UbiExpression)_properties[i];
					if (exp is Property)
					{
						Property property = (Property)exp;
						UbiDomain propertyDomain = property.Domain;
						Type propertyType = propertyDomain.Type;
						Type propertyContainerType = typeof(UbiPropertyContainer);
						if (propertyContainerType.IsAssignableFrom(propertyType))
						{
							object propertyContainer =
								property.GetValue(context,null);
							if (propertyContainer == null && !propertyType.IsInterface)
							{
								// Object must be initialized before assigning to property
								// As objects can be prototypes created by the form designer
								// prototypes on which we cannot call the ctor we call
								// domain particular instantiation.
								try
								{
									if (propertyDomain is UbiBaseObject.Factory)
									{
										propertyContainer = ((UbiBaseObject.Factory)propertyDomain).NewInstance();
									}
									else
									{
										propertyContainer = UbiReflect.Instantiate(propertyType);
									}
									property.SetValue(context, null, propertyContainer, true);
								}
								catch (Exception e)
								{
									throw ErrorHelper.GetValdazaError(e, 
										UbiString.Format(EngineLocalizedStringsBase.ERR_ASSIGNING_PROPERTY, 
										                 property.Name, propertyType.Name),
										                 _filePosition);
								}
							}
						}

					}
			
				}
			}
		}
		/// <summary>
		/// The eval context is cast to ProgEvalContext to reach its compile context. The value
		/// returned is prog.Script, which is not necessarily this instance.
		/// </summary>
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			// if it is not compiled and from a prog (ie it comes from a .prog.valdaza xml definition), 
			// triger prog compilation and return script
			// else return this script
			// Note that prog may not be compiled (if is is xml language)
			if(!_compiled && _source is ValdazaProg)
			{
				ValdazaProg prog = (ValdazaProg)_source;
				prog.Compile(((ProgEvalContext)context.ExpressionContext).CompileContext,false);
				return prog.Script;
			}

			return this;
		}

		/// <summary>
		/// Assigning the script to itself is skipped; every other value goes to the base
		/// assignment.
		/// </summary>
		protected override void SetValuei(SbfContext context, object thisObj, object value, bool isInitialAssign)
		{
			// At compile time there may be an assign to a Script
			// This series of tests in meant to allow it
			if (value == this)
				return;
			base.SetValuei(context, thisObj, value, isInitialAssign);
		}

		public override UbiDomain Domain
		{
			get
			{
				return UbiDomain.ForType(typeof(Script));
			}
		}
	 

		#endregion
		#region Implementation of IResolve

		/// <summary>
		/// Properties win over methods of the same name; returns null when neither map holds the
		/// name.
		/// </summary>
		public UbiExpression ResolveName(string name)
		{
			UbiExpression val = null;
			// try local properties first
			val = (UbiExpression)_propertiesMap[name];
			if (val == null)
			{
				// try local methods
				val = (UbiExpression)_methodsMap[name];
			}
			return val;
		}

		#endregion

		public object Source
		{
			get { return _source; }
		}

		#region Implementation of UbiPropertyContainer
		/// <summary>
		/// Edit constraints are evaluated against this script, or against the value of the
		/// FilterTargetPropertyName member when that resolves to another expression. A field
		/// expression whose target is a Property holding a UbiPropertyContainer passes the call on
		/// to that container. A declared addValidateConstraintForField method is then called in its
		/// own stack frame, with the constraints as parameter 0 and the expression's text as
		/// parameter 1.
		/// </summary>
		public void AddPropertyConstraints(UbiEvaluationContext evalContext, UbiExpression expression,
		                                   string bindingName, UbiValidateConstraints validateConstraints)
		{
			// Wrap execution stack for evaluating property constraints in script context
			object context = this;
			using(SbfContext sbfContext  = SbfContext.FromExpressionContext(evalContext))
			{
				UbiExpression targetExpression = ResolveName(ValdazaHelper.FilterTargetPropertyName);
				if (targetExpression != this && targetExpression != null)
					context = targetExpression.GetValue(sbfContext, null);

				expression.AddEditConstraints(evalContext, context, bindingName, validateConstraints);

				if (expression is UbiJavaFieldExpression)
				{
					UbiJavaFieldExpression fieldExp = (UbiJavaFieldExpression) expression;
					UbiExpression targetExp = fieldExp.Target;
					if (targetExp is Property)
					{
						Property p = (Property) targetExp;
						object obj = p.GetValue(sbfContext, null);
						if (obj is UbiPropertyContainer)
						{
							UbiPropertyContainer pc = (UbiPropertyContainer) obj;
							pc.AddPropertyConstraints(evalContext, expression, bindingName, validateConstraints);
						}
					}
				}
				Script scriptbean = this;
				MethodDeclaration addValidateConstraintForField = 
					(MethodDeclaration)scriptbean._methodsMap["addValidateConstraintForField"];
				if (addValidateConstraintForField != null)
				{
					// The frame is closed in finally, so a throwing script method does not leave
					// the parameter bindings on the stack.
					int savedFrameId = evalContext.OpenStackFrame();
					try
					{
						UbiVariableExpression param0 =
							(UbiVariableExpression)addValidateConstraintForField.GetParameterExpression(0);
						param0.SetValue(sbfContext, null, validateConstraints, true);
						UbiVariableExpression param1 =
							(UbiVariableExpression)addValidateConstraintForField.GetParameterExpression(1);
						param1.SetValue(sbfContext, null, expression + "", true);
						addValidateConstraintForField.GetValue(sbfContext, null);
					}
					finally
					{
						evalContext.CloseStackFrame(savedFrameId);
					}
				}
			}
		}

		/// <summary>
		/// Evaluates every property expression, not only Property instances, and asks each value
		/// that is a UbiPropertyContainer to validate itself into the same error container. Then
		/// runs the script's "validate" method, if declared, with formErrors bound as its first
		/// parameter in a separate stack frame.
		/// </summary>
		public void Validate(UbiEvaluationContext evalContext, UbiErrorContainer formErrors)
		{
			// Wrap execution stack for evaluating property validation in script context
			using(SbfContext context  = SbfContext.FromExpressionContext(evalContext))
			{
				for (int i = 0; i < _properties.Count; i++)
				{
					UbiExpression exp = (UbiExpression) _properties[i];
					object obj = exp.GetValue(context,null); // Performed within this script context
					if(obj is UbiPropertyContainer)
					{
						UbiPropertyContainer pc= (UbiPropertyContainer) obj;
						pc.Validate(evalContext, formErrors);
					}
				}
				Script scriptbean = this;
				MethodDeclaration validate = 
					(MethodDeclaration)scriptbean._methodsMap["validate"];
				if (validate != null)
				{
					int savedFrameId = evalContext.OpenStackFrame();
					try
					{
						UbiVariableExpression param0 =
							(UbiVariableExpression)validate.GetParameterExpression(0);
						param0.SetValue(context, null, formErrors, true);
						validate.GetValue(context, null);
					}
					finally
					{
						evalContext.CloseStackFrame(savedFrameId);
					}
				}
			}
		}


		[Browsable(false), ReadOnly(true)]
		public bool IsEditable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Names that are unknown, or that map to something other than a Property, count as
		/// editable. A known Property is editable only when IsAssignable is true.
		/// </summary>
		public bool IsPropertyEditable(string propertyName)
		{
			// check for local properties first
			Property property = _propertiesMap[propertyName] as Property;
			if (property == null)
				return true;

			// referenced on a script, if there is no validate constraint, therefore
			// the referenced object IS editable
			if (property.IsAssignable)
				return true;

			return false;
		}
		private object _bindingKey = null;
		public object BindingKey {
			get{return _bindingKey;}
			set{_bindingKey = value;}
		}
		#endregion

		#region Debug
		public   string Debugstring()
		{
			return Debugstring(0);
		}


		#endregion

		#region Overrides of ValdazaExpression

		public override string Format(bool exact)
		{
			return _name;
		}

		/// <summary>
		/// Appends the debug text of each Property and each method at indent + 1. The script's own
		/// name is not included.
		/// </summary>
		public override string Debugstring(int indent)
		{
			StringBuilder sb = new StringBuilder(500); 
			for (int i = 0; i < _properties.Count; i++)
			{
				UbiExpression exp = (UbiExpression)_properties[i];
				if (exp is Property)
				{
					Property property = (Property) exp;
					sb.Append(property.Debugstring(indent+1));
				}
			}

			for (int i = 0; i < _methods.Count; i++)
			{
				MethodDeclaration method = (MethodDeclaration)_methods[i];
				sb.Append(method.Debugstring(indent+1));
			}
			return sb.ToString();
		}
		
		#endregion

		#region IVariantKey
		/// <summary>
		/// Returns an empty string unless the source is UbiCustomizable.
		/// </summary>
		public string VariantKey
		{
			get
			{
				if (_source is UbiCustomizable)
				{
					return ((UbiCustomizable) _source).VariantKey;
				}
				else
				{
					return "";
				}
			}
		}
		#endregion

		#region Operations propagation

		/// <summary>
		/// Because of &amp;&amp;, once any member returns false the remaining members are not
		/// visited. Properties are visited before methods.
		/// </summary>
		public override bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			for(int i=0; i<_properties.Count; i++)	
			{
				UbiExpression exp = (UbiExpression) _properties[i];
				result = result && exp.PropagateOperation(operation, parameter);
			}

			for(int i=0; i<_methods.Count; i++)	
			{
				MethodDeclaration method = (MethodDeclaration) _methods[i];
				result = result && method.PropagateOperation(operation, parameter);
			}
			return result;
		}
		#endregion
		#region Implementation of IVariableContext

		public bool IsCompiled
		{
			get { return _compiled; }
		}

		public string VarContextKey
		{
			get { return Name + "#" + VariantKey; }
		}
		/// <summary>
		/// Evaluates the init block chosen by GetInitBlock, so an unknown or null scope throws
		/// before anything runs.
		/// </summary>
		public void InitVar(ProgEvalContext evalContext, ValdazaVariableScopeEnum? scope)
		{
			using (SbfContext context = SbfContext.FromExpressionContext(evalContext))
			{
				Block initBlock = GetInitBlock(scope);
				initBlock.GetValue(context, null);
			}

		}
		/// <summary>
		/// Only clears the compiled flag; the member collections and their contents are not
		/// touched.
		/// </summary>
		public void Invalidate()
		{
			_compiled = false;
		}

		#endregion

		#region Ubiquis.Kernel.Meta.UbiPoolable Members

		/// <summary>
		/// The full key of the source prog, or null when the source is not a ValdazaProg.
		/// </summary>
		public override string Identifier
		{
			get {
				if (_source is ValdazaProg) {
					return ((ValdazaProg) _source).FullKey;
				}
				return null;
			}
		}

		#endregion
	}
}
