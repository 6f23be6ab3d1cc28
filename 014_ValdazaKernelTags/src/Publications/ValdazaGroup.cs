/*
 * Defines the group tag, whose child elements are its papers. The count, index lookup and name
 * lookup map directly onto the element's children and cast each one to IPaper. The default paper
 * name is a constant rather than being read from the element. The Factory makes concrete,
 * non-editable instances for the group tag.
 */
using System;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.CoreElements;

using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Compiler;

using Valdaza.Kernel.Tags.Publications.Interface;
using Ubiquis.Kernel.Expressions;

namespace Valdaza.Kernel.Tags.Publications
{
    //------------------------------------------------------------------------------------
    public sealed class ValdazaGroup : ValdazaPublicationItem, IGroup
    {
        public class Factory : ValdazaPublicationItem.Factory
        {
            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }
            public override UbiSerializableObject CreateObject(Object parent)
            {
                return new ValdazaGroup(parent);
            }

            public override Boolean IsEditEnabled
            {
                get
                {
                    return false;
                }
            }

            public override bool IsAbstract
            {
                get
                {
                    return false;
                }
            }
        }

        public static Factory FACTORY = new Factory("ValdazaGroup", "group", "valdaza-publication", typeof(ValdazaGroup));

        public ValdazaGroup(Object parent) : base(FACTORY, parent)
        {
        }
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }

        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean ret = true;

            ret = ret && base.PropagateOperationToExpression(operation, parameter);
            return ret;
        }
        //------------------------------------------------------------------------------------
        public String DefaultPaper { get { return "paper1"; } }

        //------------------------------------------------------------------------------------
        public int PaperCount { get { return ChildrenCount; } }

        //------------------------------------------------------------------------------------
        public IPaper GetPaper(int index)
        {
            // The explicit cast throws InvalidCastException when the child does not implement
            // IPaper. A null child passes the cast and comes back as null.
            return (IPaper) GetChild(index);
        }

        //------------------------------------------------------------------------------------
        public IPaper GetPaper(String paperName)
        {
            // Looks the child up by name through GetChild(string). The cast throws if the child
            // found is not an IPaper.
            return (IPaper) GetChild(paperName);
        }

    }
}
