/*
 * Defines the heading entry in the publication item table, exposed as IHeading. Its Factory reuses
 * the base item columns, adds a TestLabel2 string column and a primary key on ItemId. Its frames
 * are its child items: FrameCount and index lookup read AllChildItems directly.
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
    /// Represents a ValdazaHeadingObject table entry
    /// </summary>
    public sealed class ValdazaHeadingObject : ValdazaPublicationItemObject, IHeading
    {
        public class Factory : ValdazaPublicationItemObject.Factory
        {

            #region Fields

            /// <summary>
            /// Column handle created in the factory constructor and not read by any code shown
            /// here.
            /// </summary>
            UbiProperty TestLabel2;

            #endregion Fields

            public Factory(ValdazaPublicationManagerObject.Factory manager) : base(manager.ValdazaWorld, typeof(ValdazaHeadingObject), "ValdazaHeadingObject")
            {
                // Adds a TestLabel2 column with a string domain of size 10, on heading entries
                // only.
                TestLabel2 = new UbiProperty(this, "TestLabel2", UbiString.Domain.Make(10, true));

                // Primary key "IdxPrimaryKey" over ItemId, with an extra "0" argument.
                MakePrimaryKey("IdxPrimaryKey", new UbiProperty[1] { ItemId }, "0");

            }

            public override UbiBaseObject NewInstance(UbiMainManager mainMng)
            {
                return new ValdazaHeadingObject(this, mainMng);
            }

        }


        private ValdazaHeadingObject(Factory factory, UbiMainManager mainMng)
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

        public int FrameCount
        {
            // Counts every child item, whatever its type.
            get { return this.AllChildItems.Count; }
        }

        public IFrame GetFrame(int index)
        {
            // Casts the child at the index; a child that is not an IFrame raises
            // InvalidCastException.
            return (IFrame)this.AllChildItems[index];
        }


        public IFrame GetFrame(string frameName)
        {
            // The name is not consulted: this always returns the first child item.
            return (IFrame)this.AllChildItems[0];
        }
    }
}
