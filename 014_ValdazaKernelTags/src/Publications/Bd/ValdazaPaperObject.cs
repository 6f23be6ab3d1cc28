/*
 * Defines the paper entry in the publication item table, exposed as IPaper. Its headings are its
 * child items. HeadingCount and index lookup read AllChildItems directly, while CurrentHeading and
 * lookup by name return fixed results.
 */
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.Publications.Interface;

namespace Valdaza.Kernel.Tags.Publications.Bd
{
    /// <summary>
    /// Represents a ValdazaPaperObject table entry
    /// </summary>
    public sealed class ValdazaPaperObject : ValdazaPublicationItemObject, IPaper
    {
        public class Factory : ValdazaPublicationItemObject.Factory
        {

            #region Fields

            #endregion Fields

            public Factory(ValdazaPublicationManagerObject.Factory manager) : base(manager.ValdazaWorld, typeof(ValdazaPaperObject), "ValdazaPaperObject")
            {
                // Primary key "IdxPrimaryKey" over ItemId, with an extra "0" argument.
                MakePrimaryKey("IdxPrimaryKey", new UbiProperty[1] { ItemId }, "0");

            }

            public override UbiBaseObject NewInstance(UbiMainManager mainMng)
            {
                return new ValdazaPaperObject(this, mainMng);
            }
        }

        private ValdazaPaperObject(Factory factory, UbiMainManager mainMng)
            : base(factory, mainMng)
        {
        }

        private Factory _getFactory()
        {
            return ((Factory)GetFactory());
        }
        
        public override string tostring()
        {
            return "";
        }

        public int HeadingCount
        {
            // Counts every child item, whatever its type.
            get { return this.AllChildItems.Count; }
        }
        
        public string CurrentHeading
        {
            // Fixed text, independent of the actual child items.
            get { return "head1"; }
        }
        
        public IHeading GetHeading(int index)
        {
            // Casts the child at the index; a child that is not an IHeading raises
            // InvalidCastException.
            return (IHeading)this.AllChildItems[index];
        }


        public IHeading GetHeading(string headingName)
        {
            // The name is not consulted: this always returns the first child item.
            return (IHeading)this.AllChildItems[0];
        }
        
    }
}
