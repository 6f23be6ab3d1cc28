/*
 * Pairs any object with a display name. ToString returns the name, so a list or editor that shows
 * the pair shows that name rather than the object. The constructor is internal, yet both members
 * stay settable.
 */
namespace Janus.Windows.ExplorerBar
{
    using System;
    using Janus.Windows.Common;

    public class ObjectName
    {

        private object target;
        private string name = "";

        internal ObjectName(object obj, string name)
        {
            target = obj;
            this.name = name;
        }

        public object Object
        {
            get { return target; }
            set { target = value; }
        }
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        public override string ToString()
        {
            return this.Name;
        }
    }
}
