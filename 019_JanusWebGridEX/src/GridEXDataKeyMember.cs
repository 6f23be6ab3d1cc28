namespace Janus.Web.GridEX
{
    using System.ComponentModel;

    /// <summary>
    /// Represents a key name used for binding to server-side controls.
    /// </summary>
    public class GridEXDataKeyMember
    {
        private string myKey = string.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        public GridEXDataKeyMember()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">The name of the data key member.</param>
        public GridEXDataKeyMember(string key) : this()
        {
            this.myKey = key;
        }

        /// <summary>
        /// Gets or sets the key name of the field.
        /// </summary>
        /// <value>The key.</value>
        [Description("Gets or sets the key name of the field"), DefaultValue("")]
        public string Key
        {
            get
            {
                return this.myKey;
            }
            set
            {
                this.myKey = value;
            }
        }
    }
}
