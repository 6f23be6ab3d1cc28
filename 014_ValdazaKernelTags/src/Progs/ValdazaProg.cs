/*
 * Defines the prog resource, which compiles its member children into one Script and caches it. On
 * the first CompileI it compiles itself without children and creates the Script from its
 * identifier and scope, using Local when no scope is set. Each child must be a ValdazaMember and
 * builds itself into that script. After all members are built the script's sub-expressions are
 * compiled, the server's variable manager is reset for the script, and the children are cleared.
 * Later CompileI calls only recompile the cached script's sub-expressions. Reload drops the cache;
 * InvalidateCache only invalidates it. The cached script is also the Resolver.
 */
using System;
using System.Collections;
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
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Globalization;

namespace Valdaza.Kernel.Tags.Progs
{
    using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
    /// <summary>
    /// Represents script element
    /// </summary>
    public sealed class ValdazaProg : ValdazaResource
    {
                
    /// <summary>
    /// Shared factory binding the "prog" tag with the "valdaza-prog" prefix to this type.
    /// </summary>
    public static Factory FACTORY = new Factory("ValdazaProg", "prog", "valdaza-prog", typeof(ValdazaProg));

    public class Factory : ValdazaResource.Factory {
        public readonly UbiValdazaProperty ScopeProperty;
        
        public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) {
            // The scope attribute's domain is built from ValdazaVariableScopeEnum.
            ScopeProperty = new UbiValdazaProperty(this, "scope", "scope", UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaVariableScopeEnum), true));
        }
    
        public override UbiSerializableObject CreateObject(object parent) {
            return new ValdazaProg(parent);
        }

        public override bool IsEditEnabled { 
            get { return false; }
        }

        public override bool IsAbstract {
            get { return false; }
        }
    }
    
    #region Prop accessor

    /// <summary>
    /// Setting null makes the next CompileI rebuild the script from the children.
    /// </summary>
    public Script Script
    {
        get { return _script; }
        set { _script = value; }
    }

    #endregion
    #region Cache Management methods

    /// <summary>
    /// Overridden from <see cref="ValdazaResource.Reload"/>
    /// </summary>
    public override void Reload()
    {
        // Cleared before the base reload so the next CompileI takes the full build path.
        _script = null;
        base.Reload();
    }

    public override void InvalidateCache()
    {
        // The script instance is kept, so after invalidation CompileI still takes the cached
        // branch.
        if(_script != null)
            _script.Invalidate();
        
        base.InvalidateCache ();
    }
    #endregion

    #region Compilation

    /// <summary>
    /// Overridden from <see cref="ValdazaElement.CompileI"/>
    /// </summary>
    public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
    {
        if (_script == null)
        {
            // Passes true for ignoreChild so the base does not compile the children; they are
            // built below as script members.
            base.CompileI(compileContext, true);
                        
            string progName = Identifier;

            // Unset scope falls back to Local, matching GetScope.
            if (_scope == null)
                _script = new Script(this, progName.ToString(), ValdazaVariableScopeEnum.Local);
            else
                _script = new Script(this, progName.ToString(), _scope);
            // _script is already assigned here, so if the build throws, the field stays set and a
            // later CompileI takes the cached branch.
            try
            {
                IEnumerator it = GetChildrenEnumerator();
                while(it.MoveNext())
                {
                    object child = it.Current; 
                    // Any child that is not a ValdazaMember stops the build; the error is thrown
                    // inside the try, so the catch wraps it again with ERR_COMPILE_SCRIPT.
                    if (!(child is ValdazaMember))
                        throw ErrorHelper.GetValdazaError(null, UbiString.Format(EngineLocalizedStringsBase.ERR_INVALID_SCRIPT_MEMBER, child), ValdazaFilePosition);
                    ValdazaMember member = (ValdazaMember)child;
                    // Members are built in child order into the same script; for example, a
                    // property child adds a property and a method child adds a method.
                    member.BuildMember(_script, compileContext);
                }
            
                // Runs only after every member has been added to the script.
                _script.CompileSubExpressions(compileContext);
            }
            catch (Exception e)
            {
                // Wraps every failure with ERR_COMPILE_SCRIPT followed by the prog name and this
                // element's file position.
                throw ErrorHelper.GetValdazaError(e, EngineLocalizedStringsBase.ERR_COMPILE_SCRIPT + progName, ValdazaFilePosition);
            }
            
            // Reset variable manager for future usage
            compileContext.ResourceManager.Server.ResetVariableManager(_script);
            
            // Avoid second child Compilation
            ResetChild();
        }
        else
        {
            // Cached path: no member is rebuilt, and only the script's sub-expressions are
            // compiled again.
            _script.CompileSubExpressions(compileContext);
        }

    }    
    #endregion
    
    #region Script Fields

    /// <summary>
    /// Compiled script cache; null until the first CompileI and again after Reload.
    /// </summary>
    private Script _script;
    
    /// <summary>
    /// Null means no scope attribute was given; both CompileI and GetScope treat that as Local.
    /// </summary>
    private ValdazaVariableScopeEnum? _scope = null;

    #endregion
        
    public override string ResourceType 
    {
        // Identifies this resource as a prog resource.
        get { return ValdazaResourceStrings.PROG_RESOURCE; }
    }

    public ValdazaProg(object parent) : base(FACTORY, parent)
    {
    }

    #region Scripting Properties
			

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
        
        ret = ret && base.PropagateOperationToExpression(operation, parameter);
        
        return ret;
    }
    
    /// <summary>
    /// Resolves through the cached script, so it is null before the first compile or after Reload.
    /// </summary>
    public override IResolve Resolver { get { return this.Script; } }        

}
}
