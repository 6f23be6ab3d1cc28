/*
 * Pairs any object with a display name; both stay settable after construction, and ToString
 * returns the name so a list or combo box shows that text instead of the object's own.
 */
using System;

namespace Janus.Windows.TimeLine
{
    public class ObjectName
    {
        object obj;
        string name;

        internal ObjectName(object obj, string name)
        {
            this.obj = obj;
            this.name = name;
        }
        public object Object
        {
            get { return obj; }
            set { obj = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        public override string  ToString()
        {
            return Name;
        }
    }
}
