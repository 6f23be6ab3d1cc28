/*
 * Defines the script method tag. When its enclosing prog compiles, BuildMember declares a
 * MethodDeclaration in the given Script. It then builds one parameter variable for each leading
 * ValdazaParam child and builds the body from the remaining content. Only after that does it
 * register the method on the script. The nested Factory binds the tag to this type, declares the
 * returnType attribute and creates instances. Any exception raised while building is rethrown as a
 * compile error naming the method and this element's file position.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.CoreElements;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Globalization;

namespace Valdaza.Kernel.Tags.Progs
{
    using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
    /// <summary>
    /// Represents a script member of type method.   
    /// </summary>	
    /// <remarks>Methods can only be declared declared in a Script.</remarks>
    public sealed class ValdazaMethod : ValdazaMember  
    {
        /// <summary>
        /// Shared factory that binds the "method" tag with the "valdaza-prog" prefix to this type;
        /// every instance passes it to the base constructor.
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaMethod", "method", "valdaza-prog", typeof(ValdazaMethod));
        
    public class Factory : ValdazaMember.Factory {
        public readonly UbiValdazaProperty ReturnTypeProperty;
        
        public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) {
            // Declares the returnType attribute with the default string domain.
            ReturnTypeProperty = new UbiValdazaProperty(this, "returnType", "returnType", UbiString.DefaultDomain);
        }

        /// <summary>
        /// Each call returns a new ValdazaMethod attached to the given parent.
        /// </summary>
        public override UbiSerializableObject CreateObject(object parent) {
            return new ValdazaMethod(parent);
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
        // Read before the try block so the catch can append the name to the error message.
        string methodName = Identifier;
        try
        {
  
            // Declare method in script
            MethodDeclaration method = new MethodDeclaration(this, script,
                                                             script.MemberIndex, context, methodName, _returnType);
            
            // Loop on method explicit parameters
            int paramCount = 0;
            // Children are walked in order, and only the leading run of ValdazaParam children
            // counts as parameters.
            IEnumerator it = GetChildrenEnumerator();
            while(it.MoveNext())
            {
                // Build param variable
                object child = it.Current;
                // The loop stops at the first child that is not a parameter, so a param placed
                // after any other child is not built as a variable here.
                if (!(child is ValdazaParam))
                    break;
                ValdazaParam param = (ValdazaParam)child;
                
                param.BuildVariable(method, context);
                // The count goes to BuildBlock; for children param, param, set it ends at 2.
                paramCount++;
            }
            
            // Build method body
            BuildBlock(method.Body, context, paramCount);
            
            // Add method to script
            script.AddMethod(method);
        }
        catch(Exception e)
        {
            // Wraps failures from the declaration, the parameters, the body or AddMethod alike,
            // with ERR_COMPILE_METHOD followed by the method name.
            throw ErrorHelper.GetValdazaError(e, EngineLocalizedStringsBase.ERR_COMPILE_METHOD + methodName, ValdazaFilePosition);
        }
    }          
    
    #region Script Fields
		
    /// <summary>
    /// Declared return type kept as raw text and handed unchanged to MethodDeclaration; null when
    /// the attribute was never set.
    /// </summary>
    private string  _returnType;
		
    #endregion		
    
    public ValdazaMethod(object parent) : base(FACTORY, parent)
    {
    }
    
    #region Scripting Properties
		
    
    /// <summary>
    /// ReturnType.
    /// </summary>
    [ReadOnly(true)]
    [Category("Scripting")]
    public string ReturnType
    {
        get { return _returnType;}
        set { _returnType = value;}
    }

    /// <summary>
    /// Returns the same field as the ReturnType property.
    /// </summary>
    public string GetReturnType()
    {
        return _returnType;
    }
    #endregion

        
    /// <summary>
    /// Overridden from <see cref="ValdazaElement.CompileExpression"/>
    /// </summary>
    protected override void CompileExpression(ProgCompileContext compileContext)
    {
        base.CompileExpression(compileContext);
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
        
        // Because ret starts true, the result is exactly the base result.
        ret = ret && base.PropagateOperationToExpression(operation, parameter);
        
        return ret;
    }    
    
}
}
