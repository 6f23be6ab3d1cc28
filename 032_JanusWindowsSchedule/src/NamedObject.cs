/*
 * Pairs any object with a caller-chosen name that can be changed later; ToString returns that
 * name, so wherever the pair is shown as text the name appears instead of the object.
 */
namespace Janus.Windows.Schedule
{
    public class NamedObject
    {
        private object obj;
        private string name;

        /// <summary>
        /// Internal, so only code in the same assembly can create instances.
        /// </summary>
        internal NamedObject(object obj, string name)
        {
            this.obj = obj;
            this.name = name;
        }

        public object Object
        {
            get
            {
                return this.obj;
            }
            set
            {
                if (this.obj != value)
                {
                    this.obj = value;
                }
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

        public override string ToString()
        {
            // A null name gives a null result here.
            return this.Name;
        }
    }
}
