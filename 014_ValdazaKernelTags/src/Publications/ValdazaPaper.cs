/*
 * Defines the paper tag, which sits between group and heading. HeadingCount and both GetHeading
 * overloads read its children and cast them to IHeading. CurrentHeading returns a constant and
 * does not depend on ValdazaPaperState, which tracks the selected heading per widget in the
 * session.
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
    public sealed class ValdazaPaper : ValdazaPublicationItem, IPaper
    {
        public class Factory : ValdazaPublicationItem.Factory
        {
            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }
            public override UbiSerializableObject CreateObject(Object parent)
            {
                return new ValdazaPaper(parent);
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

        public static Factory FACTORY = new Factory("ValdazaPaper", "paper", "valdaza-publication", typeof(ValdazaPaper));

        public ValdazaPaper(Object parent) : base(FACTORY, parent)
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

        /// <summary>
        /// Counts the same child list that GetHeading(int) indexes into.
        /// </summary>
        public int HeadingCount
        {
            get { return ChildrenCount; }
        }

        /// <summary>
        /// Always returns head1, whatever headings the paper holds.
        /// </summary>
        public String CurrentHeading { get { return "head1"; } }

        public IHeading GetHeading(int index)
        {
            // Returns the child at this position. The cast throws if that child is not an
            // IHeading.
            return (IHeading)GetChild(index);
        }

        public IHeading GetHeading(string headingName)
        {
            // Looks the child up by name; a non-IHeading child makes the cast throw.
            return (IHeading)GetChild(headingName);
        }
    }
}
