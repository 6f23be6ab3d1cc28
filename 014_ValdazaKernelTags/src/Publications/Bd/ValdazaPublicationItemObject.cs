/*
 * Defines the base table entry for publication items. Its Factory declares the columns shared by
 * all item kinds, an index on ParentId and a colSubItems composition collection. That collection
 * links items into a tree by matching a child's ParentId to the parent's ItemId. The protected
 * factory constructor defines the columns but no primary key; the public constructor and each
 * subclass factory add their own. AllChildItems and ItemId read values through the factory's
 * property handles, and GetName returns the ItemId as text.
 */
using System;
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Collections;
using Valdaza.Kernel.Tags.Publications.Interface;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;

namespace Valdaza.Kernel.Tags.Publications.Bd
{
    /// <summary>
    /// Represents a ValdazaPublicationItemObject table entry
    /// </summary>
    public class ValdazaPublicationItemObject : UbiBaseObject, IPubObject
    {
        public class Factory : UbiBaseObject.Factory
        {
            #region Fields

            /// <summary>
            /// Column handles are internal so the item objects can read values through them; ItemId
            /// is the key every subclass uses.
            /// </summary>
            internal UbiProperty ItemId;
            internal UbiProperty ParentId;
            internal UbiProperty ClassName;
            internal UbiProperty DiffKey;
            internal UbiProperty Creator;
            internal UbiProperty ObjectName;
            
            public UbiIndex idxParentItem;
            
            internal readonly UbiProperty ColSubPubObject;

            #endregion Fields

            /// <summary>
            /// Creates columns, index and relationship only; callers must add the primary key
            /// themselves.
            /// </summary>
            protected Factory(ValdazaWorld world, Type tp, string name) : base(world, tp, name)
            {
                #region Columns creation

                ItemId = new UbiProperty(this, "ItemId",    UbiInteger.Int32Domain);
                ParentId = new UbiProperty(this, "ParentId",  UbiInteger.Int32Domain);
                ClassName = new UbiProperty(this, "ClassName",UbiString.Domain.Make(200, true));
                DiffKey = new UbiProperty(this, "DiffKey",   UbiString.Domain.Make(50, true));
                Creator = new UbiProperty(this, "Creator",   UbiString.Domain.Make(50, true));
                ObjectName = new UbiProperty(this, "ObjectName",UbiString.Domain.Make(50, true));
                #endregion

                #region Indexes

                // Index named "ParentId" over the ParentId column.
                idxParentItem = new UbiIndex(this, "ParentId", new UbiProperty[1]{ParentId}, false, false);


                #endregion

                #region RelationShips


                // The path "ValdazaPublicationItemObject.ParentId(ItemId)" relates each child's
                // ParentId to this row's ItemId; the Composition and Inverse flags mark the
                // collection as owned and derived from the child side.
                ColSubPubObject = new UbiProperty(this, "colSubItems",
                                                       UbiCollection.DefaultDomain,
                                                       "ValdazaPublicationItemObject.ParentId(ItemId)",
                                                       UbiProperty.Flags.Composition | UbiProperty.Flags.Inverse);


                #endregion
            }
            public Factory(ValdazaPublicationManagerObject.Factory manager)
                : this(manager.ValdazaWorld, typeof(ValdazaPublicationItemObject), "ValdazaPublicationItemObject")
            {
                // Primary key "idxPrimaryKey" over ItemId for the base type itself.
                MakePrimaryKey("idxPrimaryKey", new UbiProperty[1] { ItemId });

            }
            public override UbiBaseObject NewInstance(UbiMainManager mainMng)
            {
                return new ValdazaPublicationItemObject(this, mainMng);
            }

            public override bool IsAbstract
            {
                // Compares the runtime type of the factory, so only this base Factory reports
                // abstract; each subclass factory reports false.
                get { return (GetType() == typeof(Factory)); }
            }

        }



        protected ValdazaPublicationItemObject(Factory factory, UbiMainManager mainMng) : base(factory, mainMng)
        {
        }
        public UbiCollection AllChildItems
        {
            // Read on every access through the factory's ColSubPubObject handle, so this holds the
            // children of every kind.
            get { return CollectionPropertyValue(_getFactory().ColSubPubObject); }
        }

        public int ItemId
        {
            // Reads the integer ItemId column through the factory handle.
            get { return this.IntPropertyValue(_getFactory().ItemId); }
        }


        private Factory _getFactory()
        {
            return ((Factory)GetFactory());
        }


        public virtual string tostring()
        {
            return "";
        }

        public string GetName(ProgEvalContext ctx)
        {
            // The context is not used; an item with ItemId 42 is named "42".
            return ItemId.ToString();
        }

        public IPubObject GetPubObject(RenderingContext ctx)
        {
            // Returns this item, whatever the rendering context.
            return this;
        }
    }
}
