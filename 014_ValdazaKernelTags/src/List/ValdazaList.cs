/*
 * Represents a list resource tag whose children are columns and items, reached by position through
 * GetColumn and the indexer. It adds no attributes of its own. Compilation and operation
 * propagation only forward to ValdazaResource, both resource types report the list resource
 * string, and direct post-load is switched off.
 */
namespace Valdaza.Kernel.Tags.List
{
    using System;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Web;
    using Ubiquis.Desktop.Design;
    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.Expressions;
    using Ubiquis.Kernel.Meta;
    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.Resource;
    using Valdaza.Kernel.Tags.Render;

    public sealed class ValdazaList : ValdazaResource
    {
        #region List: Factory definition
        /// <summary>
        /// Shared factory with the tag name "list" and the prefix "valdaza-list"; the constructor
        /// casts it to the base resource factory type.
        /// </summary>
        public static ValdazaList.Factory FACTORY = new ValdazaList.Factory("ValdazaList"
            ,"list"
			,"valdaza-list"
            ,typeof(ValdazaList)
            );

        /// <summary>
        /// Classe interne du Factory de la liste.
        /// </summary>
        public new class Factory : ValdazaResource.Factory
        {
            #region Factory: Constructor

            public Factory(string name
                , string valdazaTagName
                , string valdazaTagPrefix
                , Type tp
                )
                : base(name
                    , valdazaTagName
                    , valdazaTagPrefix
                    , tp
                    )
            {
            }

            #endregion

            #region Factory: Object creation and registration

            public override UbiSerializableObject CreateObject(object parent)
            {
                return new ValdazaList(parent);
            }

            public override bool IsEditEnabled
            {
                get { return true; }
            }

            public override bool IsAbstract
            {
                get { return false; }
            }

            #endregion
        }
        #endregion

        #region Methods: Get and set
        public ValdazaColumn GetColumn(int index)
        {
            object o = null;

            // Only indexes at or above ChildrenCount are screened out here, leaving o null; any
            // other index goes to GetChild. A child that is not a ValdazaColumn also yields null.
            if (index < ChildrenCount)
            {
                o = GetChild(index);
            }

            if (o is ValdazaColumn)
                return (ValdazaColumn)o;

            return null;
        }

        /// <summary>
        /// Reads the same child list as GetColumn, so each position yields either an item here or a
        /// column there. For example, children [column, item] give the item for this[1] and null
        /// for this[0].
        /// </summary>
        public ValdazaItem this[int index]
        {
            get
            {
                object o = null;

                if (index < ChildrenCount)
                {
                    o = GetChild(index);
                }

                if (o is ValdazaItem)
                {
                    return (ValdazaItem)o;
                }
            
                return null;
            }
        }

        /// <summary>
        /// Both the sub-resource type and the resource type are the list resource string, the same
        /// value that ValdazaColumn and ValdazaItem report.
        /// </summary>
        public override string SubResourceType
        {
            get
            {
                return ValdazaResourceStrings.LIST_RESOURCE;
            }
        }

        public override string ResourceType
        {
            get { return ValdazaResourceStrings.LIST_RESOURCE; }
        }

        public override bool MayDoDirectPostLoad()
        {
            // Returns false unconditionally for lists.
            return false;
        }

        #endregion

        #region List: Constructor

        public ValdazaList(object parent)
            : base((ValdazaResource.Factory)FACTORY, parent)
        {

        }

        #endregion

        #region List: Expressions management
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            // The list has no expressions of its own, so only base compilation runs.
            base.CompileExpression(compileContext);
        }

        public override bool PropagateOperationToExpression(UbiOperation operation
            , UbiOperationParameter parameter
            )
        {
            bool result = true;

            // Only the base walk runs, so the result is exactly what the base returns.
            result = result && base.PropagateOperationToExpression(operation, parameter);

            return result;
        }

        #endregion
    }
}
