/*
 * Pairs an object with a display name, both freely settable. ToString returns the name, so
 * anything listing items by ToString shows the name.
 */
namespace Janus.Web.UI.Design
{
    internal class ContainerFrameListItem
    {
        private object value;
        private string name;

        internal ContainerFrameListItem(object obj, string name)
        {
            this.value = obj;
            this.name = name;
        }

        public object Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// A null Name makes this return null.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
