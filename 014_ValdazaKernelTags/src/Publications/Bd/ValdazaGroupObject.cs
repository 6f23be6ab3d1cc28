/*
 * Defines the group entry in the publication item table, exposed as IGroup. Its papers are the
 * entries in its child-item collection. PaperCount and index lookup read AllChildItems directly,
 * while DefaultPaper and lookup by name return fixed results.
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
    /// Represents a ValdazaGroupObject table entry
    /// </summary>
    public sealed class ValdazaGroupObject : ValdazaPublicationItemObject, IGroup
    {
        public class Factory : ValdazaPublicationItemObject.Factory
        {

            #region Fields

            #endregion Fields

            public Factory(ValdazaPublicationManagerObject.Factory manager) : base(manager.ValdazaWorld, typeof(ValdazaGroupObject), "ValdazaGroupObject")
            {
                // Primary key "IdxPrimaryKey" over ItemId, with an extra "0" argument.
                MakePrimaryKey("IdxPrimaryKey", new UbiProperty[1] { ItemId}, "0");

            }

            public override UbiBaseObject NewInstance(UbiMainManager mainMng)
            {
                return new ValdazaGroupObject(this, mainMng);
            }


        }

        private ValdazaGroupObject(Factory factory, UbiMainManager mainMng)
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

        public string DefaultPaper
        {
            // Fixed text, independent of the actual child items.
            get { return "paper1";}
        }

        public int PaperCount
        {
            // Counts every child item, whatever its type.
            get { return this.AllChildItems.Count; }
        }

        public IPaper GetPaper(int index)
        {
            // Casts the child at the index; a child that is not an IPaper raises
            // InvalidCastException.
            return (IPaper)this.AllChildItems[index];
        }


        public IPaper GetPaper(string paperName)
        {
            // The name is not consulted: this always returns the first child item.
            return (IPaper)this.AllChildItems[0];
        }
    }
}
