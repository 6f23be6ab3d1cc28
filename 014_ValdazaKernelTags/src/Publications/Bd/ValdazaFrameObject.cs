/*
 * Defines the frame entry in the publication item table, exposed as IFrame. Its Factory reuses the
 * base item columns under the name "ValdazaFrameObject" and adds a primary key on ItemId. Because
 * the constructor is private, instances come only from Factory.NewInstance.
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
    /// Represents a ValdazaFrameObject table entry
    /// </summary>
    public sealed class ValdazaFrameObject : ValdazaPublicationItemObject, IFrame
    {
        public class Factory : ValdazaPublicationItemObject.Factory
        {

            #region Fields

            #endregion Fields

            public Factory(ValdazaPublicationManagerObject.Factory manager) : base(manager.ValdazaWorld,typeof(ValdazaFrameObject), "ValdazaFrameObject")
            {
                // Primary key "idxPrimaryKey" over ItemId alone, made without the extra "0"
                // argument that the group, heading and paper factories pass.
                MakePrimaryKey("idxPrimaryKey", new UbiProperty[1] { ItemId });

            }

            public override UbiBaseObject NewInstance(UbiMainManager mainMng)
            {
                // The only place a frame object is constructed, bound to the given main manager.
                return new ValdazaFrameObject(this, mainMng);
            }
        }

        private ValdazaFrameObject(Factory factory, UbiMainManager mainMng)
            : base(factory, mainMng)
        {
        }

        private Factory _getFactory()
        {
            return ((Factory)GetFactory());
        }
        
        public override string tostring()
        {
            // Always returns an empty string.
            return "";
        }
    }
}
