/*
 * Provides the root manager object for publication items. Its nested Factory marks itself as root,
 * builds factories for papers, frames, groups, headings and publication items, and declares the
 * collection property that lists items by primary key. Instances come from Factory.NewInstance.
 * They read that property through the factory they were built with, so AllItems and GetItemsFor
 * depend on the property that the Factory constructor set up.
 */
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Collections;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Publications.Bd
{
    public class ValdazaPublicationManagerObject : UbiManagerObject
    {
        public class Factory : UbiManagerObject.Factory
        {
            ValdazaPaperObject.Factory ValdazaPaperFactory;
            ValdazaFrameObject.Factory ValdazaFrameObject;
            ValdazaGroupObject.Factory ValdazaGroupObject;
            ValdazaHeadingObject.Factory ValdazaHeadingObject;
            ValdazaPublicationItemObject.Factory ValdazaPublicationItemObject;

            public UbiProperty ColPubObject;

            public Factory(ValdazaWorld world)
                : base(world, typeof(ValdazaPublicationManagerObject), "ValdazaPublicationManagerObject")
            {
                // Root status is set before the child factories are built, and each child factory
                // is given this factory.
                SetIsRoot();
                ValdazaPaperFactory = new ValdazaPaperObject.Factory(this);
                ValdazaFrameObject = new ValdazaFrameObject.Factory(this);
                ValdazaGroupObject = new ValdazaGroupObject.Factory(this);
                ValdazaHeadingObject = new ValdazaHeadingObject.Factory(this);
                ValdazaPublicationItemObject = new ValdazaPublicationItemObject.Factory(this);

                // AllItems reads the collection 'colItems' through this property, so it must be
                // assigned before any manager instance reads its items.
                ColPubObject = new UbiProperty(this, "colItems", UbiCollection.DefaultDomain, "ValdazaPublicationItemObject.idxPrimaryKey(*)");
            }

            public override UbiBaseObject NewInstance(UbiMainManager mainMng)
            {
                return new ValdazaPublicationManagerObject(this, mainMng);
            }

            public ValdazaWorld ValdazaWorld {get {return (ValdazaWorld) WorldObject;}}
        }

        public ValdazaPublicationManagerObject(Factory factory, UbiMainManager mainMng)
            : base(factory, mainMng)
        {
        }

        public ValdazaWorld ValdazaWorld { get { return (ValdazaWorld)World; } }

        public UbiCollection AllItems { get { return CollectionPropertyValue(_getFactory().ColPubObject); } }

        /// <summary>
        /// Builds a new collection in one linear pass over AllItems and keeps each item whose
        /// DiffKey value equals diffKey. The string == comparison means an unmatched key gives an
        /// empty collection and a null diffKey matches items whose DiffKey is null. The foreach
        /// cast throws if AllItems holds anything other than a ValdazaPublicationItemObject.
        /// </summary>
        public UbiCollection GetItemsFor(string diffKey)
        {
            UbiCollection items = new UbiCollection();
            foreach (ValdazaPublicationItemObject item in AllItems)
                if (diffKey == (string) item[((ValdazaPublicationItemObject.Factory) item.GetFactory()).DiffKey]) items.Add(item);
            return items;
        }

        public ValdazaPublicationItemObject GetItemsById(string itemId)
        {
            // Builds a path from the id, for example itemId "42" gives
            // ValdazaPublicationItemObject.IdxPrimaryKey(42), and casts whatever GetValue returns
            // to the item type.
            return (ValdazaPublicationItemObject)GetValue("ValdazaPublicationItemObject.IdxPrimaryKey(" + itemId + ")");
        }


        private Factory _getFactory() { return (Factory)GetFactory(); }
    }

}
