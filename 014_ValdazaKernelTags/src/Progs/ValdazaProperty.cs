/*
 * Defines the script property tag. When its prog compiles, BuildMember creates a Property from
 * several inputs: the identifier, the property type text, the value expression, the scope (Local
 * when unset) and the readOnly text read as a boolean with false as default. It then adds the
 * Property to the script under the identifier. The value is stored as a UbiExpression, parsed by
 * the Value setter and replaced by its compiled form in CompileExpression. Propagated operations
 * reach both the base element and that expression. Build failures are rethrown as compile errors
 * naming the property.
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
    using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
    /// <summary>
    /// Represents a script member of type property.   
    /// </summary>	
    /// <remarks>Property can only be declared declared in a Script.</remarks>
    public sealed class ValdazaProperty : ValdazaMember
    {
        /// <summary>
        /// Shared factory binding the "property" tag with the "valdaza-prog" prefix to this type.
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaProperty","property", "valdaza-prog", typeof(ValdazaProperty));

    public class Factory : ValdazaMember.Factory {
        public readonly UbiValdazaProperty ValueProperty;
        public readonly UbiValdazaProperty PropertyTypeProperty;
        public readonly UbiValdazaProperty ScopeProperty;
        public readonly UbiValdazaProperty ReadOnlyProperty;
        
        public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) {
            // Declared in Editor expression mode, unlike the param value, which uses ValueEditor.
            ValueProperty = new UbiValdazaProperty(this, "value", "value", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Editor);
            // Registered with the two names "propertyType" and "type".
            PropertyTypeProperty = new UbiValdazaProperty(this, "propertyType", "type", UbiString.DefaultDomain);
            ScopeProperty = new UbiValdazaProperty(this, "scope", "scope", UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaVariableScopeEnum), true));
            // readOnly is held as text and turned into a boolean only in BuildMember.
            ReadOnlyProperty = new UbiValdazaProperty(this, "readOnly", "readOnly", UbiString.DefaultDomain);
        }

        public override UbiSerializableObject CreateObject(object parent) {
            return new ValdazaProperty(parent);
        }

        public override bool IsEditEnabled { 
            get { return false; }
        }

        public override bool IsAbstract {
            get { return false; }
        }
    }    

    /// <summary>
    /// Overridden from <see cref="ValdazaMember.BuildMember"/>
    /// </summary>
    public override void BuildMember(Script script, ProgCompileContext context)
    {      
        // Read before the try block so the catch can append the name to the error.
        string fieldName = Identifier;
        try
        {  
            
            // Type and read-only flag are evaluated with a null evaluation context; an unset
            // readOnly gives false through the default argument, and an unset scope gives Local.
            Property prop = new Property(this, script, context, fieldName,
                                         ValdazaElement.GetStringValue(_propertyType, null),
                                         _value, _scope ?? ValdazaVariableScopeEnum.Local, ValdazaElement.GetBooleanValue(_readOnly, null, false));

            
            // Add property to script
            script.AddProperty(fieldName, prop);
        }
        catch(Exception e)
        {
            // Wraps failures with ERR_COMPILE_PROPERTY followed by the property name, at
            // FilePosition.
            throw ErrorHelper.GetValdazaError(e, EngineLocalizedStringsBase.ERR_COMPILE_PROPERTY + fieldName, FilePosition);
        }
    }          
    
    #region Script Fields
		
    /// <summary>
    /// Must hold a UbiExpression; the setter and CompileExpression both cast into this type.
    /// </summary>
    private UbiExpression _value;
		
    private string _propertyType;
		
    /// <summary>
    /// Null means no scope attribute was given.
    /// </summary>
    private ValdazaVariableScopeEnum? _scope = null;

    /// <summary>
    /// Raw readOnly text; converted only at build time.
    /// </summary>
    private string _readOnly;
    
    #endregion		
    
    public ValdazaProperty(object parent) : base(FACTORY, parent)
    {
    }
    
    #region Scripting Properties
    

    /// <summary>
    /// Prop value method.
    /// </summary>
    [ReadOnly(true)]
    [Category("Scripting")]
    public string Value
    {
        get { return Format(_value); }
        // The cast throws InvalidCastException if Parse returns anything that is not a
        // UbiExpression.
        set { _value = (UbiExpression)ValdazaElement.Parse(value); }
    }
    
    public string GetValue(ProgEvalContext evalCtx)
    {
        // Evaluates the stored expression against the given context and returns it as text.
        return ValdazaElement.GetStringValue(_value, evalCtx);
    }
    
    /// <summary>
    /// PropertyType.
    /// </summary>
    [ReadOnly(true)]
    [Category("Scripting")]
    public string PropertyType
    {
        get { return _propertyType;}
        set { _propertyType = value;}
    }

    public string GetPropertyType()
    {
        return _propertyType;
    }
    
    /// <summary>
    /// Scope.
    /// </summary>
    [Category("Scripting")]
    [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiNullEnumConverter))]
    [ReadOnly(true)]
    public ValdazaVariableScopeEnum? Scope
    {
        get { return _scope;}
        set { _scope = value;}
    }
  
    /// <summary>
    /// Never returns null, because an unset scope is reported as Local.
    /// </summary>
    public ValdazaVariableScopeEnum? GetScope()
    {
        if(_scope == null)
            return ValdazaVariableScopeEnum.Local;
        else
            return _scope;
        
    }
    
    /// <summary>
    /// ReadOnly.
    /// </summary>
    [ReadOnly(true)]
    [Category("Scripting")]
    public string ReadOnly
    {
        get { return _readOnly;}
        set { _readOnly = value;}
    }
    
    public string GetReadOnly()
    {
        return _readOnly;
    }

    #endregion

        
    /// <summary>
    /// Overridden from <see cref="ValdazaElement.CompileExpression"/>
    /// </summary>
    protected override void CompileExpression(ProgCompileContext compileContext)
    {
        base.CompileExpression(compileContext);
        // Runs after the base compile; the compiled result is cast back to UbiExpression and
        // replaces the parsed one.
        _value = (UbiExpression)ValdazaElement.Compile("ValdazaProperty@value", _value, compileContext);      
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
        // Short-circuits: the value expression is visited only if the base call returned true.
        ret = ret && operation.ApplyTo(ValdazaElement.GetExpression(_value), parameter);
        
        return ret;
    }    
    
}
}
