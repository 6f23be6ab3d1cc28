/*
 * Plugs dictionary lookups into expression compilation. ResolveName turns a bare name into a
 * resource expression when a dictionary resource of that name exists. MakePropertyGet then turns a
 * member access on such an expression into a UbiDictExpression that reads the entry at evaluation
 * time. When ValdazaEnvironment.VerifyDictionaryEntry is set, that property access also compiles
 * the dictionary chain and throws at compile time for a missing key. Method calls and operations
 * are not handled and return null.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.CoreElements;

namespace Valdaza.Kernel.Tags.Dictionaries.Helpers
{
    /// <summary>
    /// Summary description for DicoCompileContextExtender.
    /// </summary>
    public class DicoCompileContextExtender : ICompileContextExtender
    {
        public DicoCompileContextExtender()
        { }
        #region ICompileContextExtender Members
        public void Init(ProgCompileContext pCtx)
        { }

        /// <summary>
        /// Returns null when GetResource finds no dictionary resource with this name; otherwise it
        /// returns an expression that carries the name, the dictionary resource type and the
        /// resource's runtime type.
        /// </summary>
        public UbiExpression ResolveName(ProgCompileContext pCtx, string name)
        {
            // resolve late binding names as dictionaries
            ValdazaResource r = pCtx.GetResource(ValdazaResourceStrings.DICTIONARY_RESOURCE, name, false);
            if (r != null)
            {
                return (new UbiValdazaResourceExpression (name, ValdazaResourceStrings.DICTIONARY_RESOURCE, r.GetType ()));
            }
            return (null);

        }

        public UbiExpression MakeGlobalMethodCall(UbiCompilationContext compileContext, string methodName, UbiExpression[] args)
        {
            // not resolved
            return (null);
        }

        public UbiExpression MakeMethodCall(UbiCompilationContext compileContext, UbiExpression target, string name, UbiExpression[] args)
        {
            // not resolved
            return (null);
        }

        public UbiExpression MakePropertyGet(UbiCompilationContext compileContext, UbiExpression target, string name)
        {
            if (target is UbiValdazaResourceExpression)
            {
                UbiValdazaResourceExpression resTarget = (UbiValdazaResourceExpression)target;
                // Compares the exact runtime type of the domain, so only expressions whose domain
                // is exactly ValdazaDictionary.Factory are treated as dictionaries.
                if ((resTarget.Domain.GetType() == typeof(ValdazaDictionary.Factory)))
                {
                    if (ValdazaEnvironment.VerifyDictionaryEntry)
                    {
                        // Detect accesses to undefined dictionary entries at compile time:
                        // every dictionary of the chain is compiled and checked for the requested key.
                        ProgCompileContext progCompileContext = (ProgCompileContext)compileContext;
                        string resourceName = resTarget.ResourceName;
                        string resourceType = resTarget.ResourceType;
                        // Follows NextNode from the named dictionary until it reaches null. Each
                        // dictionary is compiled before the check because IsEntryFor reads the
                        // table that compilation fills.
                        for (ValdazaDictionary dict = (ValdazaDictionary)progCompileContext.GetResource(resourceType, resourceName); dict != null; dict = (ValdazaDictionary)dict.NextNode)
                        {
                            dict.Compile(progCompileContext, false);
                            // With VerifyAllDictEntry, every dictionary in the chain must define
                            // the key. Otherwise only dictionaries whose SiteName is null or
                            // "_global" are checked. For example, in a chain [site dictionary,
                            // "_global" dictionary] where only the site dictionary has the key,
                            // the "_global" check throws.
                            if (ValdazaEnvironment.VerifyAllDictEntry)
                            {
                                if (!dict.IsEntryFor(name))
                                {
                                    throw (new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_NAME_NOT_DEFINE_IN_CONTEXT, name, target)));
                                }

                            }
                            else
                            {
                                string siteName = dict.SiteName;
                                if (siteName == null || siteName.Equals("_global"))
                                {
                                    if (!dict.IsEntryFor(name))
                                    {
                                        throw (new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_NAME_NOT_DEFINE_IN_CONTEXT, name, target)));
                                    }

                                }
                            }

                        }
                    }
                    // Returned whether or not verification ran; the lookup itself happens at
                    // evaluation time.
                    return (new UbiDictExpression(resTarget, name));
                }
            }
            else
                if (target is IResolve)
            {
                // Any other target that can resolve names must resolve this one: a null result is
                // a compile error here rather than a null return.
                IResolve resolveTarget = (IResolve)target;
                UbiExpression resolved = resolveTarget.ResolveName(name);
                if (resolved == null)
                {
                    throw (new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_NAME_NOT_DEFINE_IN_CONTEXT, name, target)));
                }
                return (resolved);
            }
            // Reached for resource expressions that are not dictionaries and for targets that are
            // neither resource expressions nor IResolve.
            return (null);
        }

        public void CompileSubExpressions(ProgCompileContext compileContext)
        { }

        public ValdazaBaseOperation AllocOperation(ProgCompileContext pCtx, string operationName, object parameter)
        {
            return null;
        }
        #endregion
    }
}
