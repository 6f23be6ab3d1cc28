/*
 * Defines a method parameter tag. ValdazaMethod.BuildMember calls BuildVariable, which compiles
 * the paramType text into a domain through the context's expression compiler and creates a
 * parameter with that name and domain on the MethodDeclaration. The tag also carries a value,
 * parsed from text by its setter and later replaced by its compiled form in CompileExpression.
 * Propagated operations are applied to the base element and then to that value expression.
 */
using System;
using System.ComponentModel;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Domains;
using Valdaza.Kernel.Core.CoreElements;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Globalization;

namespace Valdaza.Kernel.Tags.Progs
{
    /// <summary>
    /// Represents a parameter to a method.   
    /// </summary>	
    /// <remarks>Parameter can only be declared inside a method.</remarks>
    public sealed class ValdazaParam : ValdazaComponent 
    {
        /// <summary>
        /// Shared factory binding the "param" tag with the "valdaza-prog" prefix to this type.
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaParam", "param", "valdaza-prog", typeof(ValdazaParam));

        public class Factory : ValdazaComponent.Factory {
            public readonly UbiValdazaProperty ParamTypeProperty;
            public readonly UbiValdazaProperty ValueProperty;
            
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) {
                // The property is registered with the two names "paramType" and "type".
                ParamTypeProperty = new UbiValdazaProperty(this, "paramType", "type", UbiString.DefaultDomain);
                // Only the value attribute is declared with the ValueEditor expression mode.
                ValueProperty = new UbiValdazaProperty(this, "value", "value", UbiString.DefaultDomain, ValdazaExpressionModeEnum.ValueEditor);
            }
    
            public override UbiSerializableObject CreateObject(object parent) {
                return new ValdazaParam(parent);
            }

            public override bool IsEditEnabled { 
                get { return false; }
            }

            public override bool IsAbstract {
                get { return false; }
            }
        }    

    /// <summary>
    /// Creates the variables for method.
    /// </summary>
    public void BuildVariable(MethodDeclaration method, ProgCompileContext context)
    {
        string paramName = Identifier;
        // The domain is compiled on every call from the current _paramType text, so changing
        // ParamType affects the next build.
        UbiDomain domain = context.ExpressionCompiler.CompileDomain(_paramType);
        
        // Create variable in method
        method.CreateParameter(context, paramName, domain);        
    }    

    #region Method Fields
		
    /// <summary>
    /// Parameter type as raw text, compiled into a domain only in BuildVariable.
    /// </summary>
    private string _paramType;
    
    /// <summary>
    /// Holds whatever ValdazaElement.Parse returned, and after CompileExpression, the result of
    /// ValdazaElement.Compile.
    /// </summary>
    private object _value;
        
    #endregion		
    
    public ValdazaParam(object parent) : base(FACTORY, parent)
    {
    }
    
    #region Method Properties


    /// <summary>
    /// ParamType.
    /// </summary>
    [ReadOnly(true)]
    [Category("Scripting")]
    public string ParamType
    {
        get { return _paramType; }
        set { _paramType = value; }
    }

    public string GetParamType()
    {
        return _paramType;
    }

    /// <summary>
    /// Prop value method.
    /// </summary>
    [ReadOnly(true)]
    [Category("Scripting")]
    public string Value
    {
        // Reading formats the stored value back to text, and writing parses the text, so the field
        // never holds the raw string as given.
        get { return Format(_value); }
        set { _value = ValdazaElement.Parse(value); }
    }
    
    public string GetValue(ProgEvalContext evalCtx)
    {
        // Evaluates the stored value against the given evaluation context and returns it as text.
        return ValdazaElement.GetStringValue(_value, evalCtx);
    }
    
    #endregion

        
    /// <summary>
    /// Overridden from <see cref="ValdazaElement.CompileExpression"/>
    /// </summary>
    protected override void CompileExpression(ProgCompileContext compileContext)
    {
        base.CompileExpression(compileContext);
        // Runs after the base compile and overwrites _value with the compiled result; the
        // "ValdazaParam@value" label identifies this attribute to the compiler.
        _value = ValdazaElement.Compile("ValdazaParam@value", _value, compileContext);        
    }    

    /// <summary>
    /// Called when an operation must be applied
    /// </summary>
    /// <param name="operation">The operation to apply</param>
    /// <param name="parameter">Parameter for operation</param>
    /// <returns>True if operation successful</returns>
    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    {
        bool ret = true;
        
        ret = ret && base.PropagateOperationToExpression(operation, parameter);
        // Short-circuits: the operation reaches the value expression only if the base call
        // returned true, and the method returns false if either step fails.
        ret = ret && operation.ApplyTo(ValdazaElement.GetExpression(_value), parameter);
        
        return ret;
    }    
    
}
}
