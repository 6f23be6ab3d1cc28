/*
 * Models the grid's group-by area as an accessible grouping whose children are built from the
 * current array of groups. A changed array, passed in through the setter, rebuilds one child
 * object per group and tells accessibility clients the children were reordered. With no groups,
 * the single child is a lazily created read-only text object, so the area always reports at least
 * one child.
 */
using System.Drawing;

namespace Janus.Windows.GridEX.Accessibility
{
    internal class JNSV : System.Windows.Forms.AccessibleObject
    {
        private GridEX owner;
        private GridEXGroup[] groups;
        private JNSQ[] groupAccesibleObjects;
        private JNSW infoObject;
        
        internal JNSV(GridEX gridEX)
        {
            owner = gridEX;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal GridEXGroup[] a()
        {
            return groups;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void a(GridEXGroup[] value)
        {
            // An empty array is stored as null, so empty and null count as the same no-groups
            // state in the comparison and the child logic.
            if (value != null && value.Length == 0)
                value = null;

            // Input equal to the current groups does nothing, so no children are rebuilt and no
            // Reorder event is sent.
            if (!SameGroups(this.groups, value))
            {
                this.groups = value;
                HandleGroupChange();
                if (owner != null)
                {
                    ((System.Windows.Forms.Control.ControlAccessibleObject)owner.AccessibilityObject).NotifyClients(System.Windows.Forms.AccessibleEvents.Reorder);
                }
            }
        }

        private void HandleGroupChange()
        {
            if (groups == null)
            {
                groupAccesibleObjects = null;
                return;
            }

            // Child objects are recreated on every change, so children obtained earlier still
            // refer to their old groups.
            groupAccesibleObjects = new JNSQ[groups.Length];
            for (int i = 0; i < groups.Length; i++)
            {
                groupAccesibleObjects[i] = new JNSQ(this, groups[i]);
            }
        }

        private bool SameGroups(GridEXGroup[] p1, GridEXGroup[] p2)
        {
            if (p1 == null && p2 == null)
                return true;

            if (p1 == null || p2 == null)
                return false;

            if (p1.Length != p2.Length)
                return false;

            // Arrays match only when each position holds the same group by the != operator, so
            // {g1, g2} and {g2, g1} differ.
            for (int i = 0; i < p1.Length; i++)
            {
                if (p1[i] != p2[i])
                    return false;
            }

            return true;
        }

        public override string Name
        {
            get { return global::a.ciu("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡ"); }
        }

        public override Rectangle Bounds
        {
            get { return owner.o(false); }
        }

        public override int GetChildCount()
        {
            // The count reads groups while GetChild reads the child array, and HandleGroupChange
            // keeps both null or of equal length.
            if (groups == null)
                return 1;
            return groups.Length;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private JNSW GetInfoObject()
        {
            if (infoObject == null)
            {
                infoObject = new JNSW(owner);
            }
            return infoObject;
        }

        public override System.Windows.Forms.AccessibleObject GetChild(int index)
        {
            if (groupAccesibleObjects == null)
            {
                if (index == 0)
                    return GetInfoObject();
            }
            else
            {
                // Any index outside this range gives null, and so does any index other than 0 when
                // there are no groups.
                if (index >= 0 && index < groupAccesibleObjects.Length)
                    return groupAccesibleObjects[index];
            }

            return null;
        }

        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {
                // A hidden group-by box reports only Invisible, which replaces the base state.
                if (owner.GroupByBoxVisible == false)
                    return System.Windows.Forms.AccessibleStates.Invisible;
                return base.State;
            }
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get { return System.Windows.Forms.AccessibleRole.Grouping; }
        }
    }
}
