// Port of 006_JanusWindowsCommon's Janus.Windows.Common.Layouts.JanusLayoutReference, with 001's constructors, into the web namespace (the web assembly holds no copy of its own).
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace Janus.Web.Common.Layouts
{
    /// <summary>
    /// Represents a reference to an instance stored together with a layout.
    /// </summary>
    [ComVisible(false)]
    [TypeConverter(typeof(JanusLayoutReferenceConverter))]
    public partial class JanusLayoutReference : IJanusXmlLayoutsSupport
    {
        private string referenceId;
        private object instance;

        internal JanusLayoutReference()
        {
            referenceId = "";
        }

        public JanusLayoutReference(string referenceId)
        {
            this.referenceId = referenceId;
        }

        public JanusLayoutReference(string referenceId, object instance)
        {
            this.referenceId = referenceId;
            this.instance = instance;
        }

        string IJanusXmlLayoutsSupport.Identifier { get { return referenceId; } }

        bool IJanusXmlLayoutsSupport.IsCollection { get { return false; } }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            referenceId = (string)JanusLayoutReader.GetPropertyValue(reader, "ReferenceId", typeof(string), "");
            PropertyValue prop = reader["Instance"];
            if (prop != null)
                instance = prop.GetValueInternal();
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (referenceId.Length > 0)
                writer.AddValue("ReferenceId", referenceId);
            if (instance != null)
            {
                PropertyValue prop = new PropertyValue("Instance", instance);
                prop.serializing = true;
                writer.AddValue(prop);
            }
        }

        /// <summary>
        /// The id of the reference
        /// </summary>
        public string ReferenceId
        {
            get { return referenceId; }
            set { referenceId = value; }
        }

        /// <summary>
        /// The value referenced
        /// </summary>
        public object Instance
        {
            get { return instance; }
        }
    }
}
