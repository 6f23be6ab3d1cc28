using System.Drawing.Design;
using System.ComponentModel;
    namespace Janus.Windows.Ribbon
    {
        /// <summary>
        /// Defines a command that displays the list of Mdi Forms.
        /// </summary>
        public class MdiListCommand : DropDownCommand
        {
            private bool showFormicon;

            #region Constructors

            /// <summary>
            /// Initializes a new instance of <see cref="MdiListCommand"/>.
            /// </summary>
            public MdiListCommand()
            {
            }

            /// <summary>
            /// Initializes a new instance of <see cref="MdiListCommand"/> with the Key property.
            /// </summary>
            /// <param name="key">The Key of the command.</param>
            public MdiListCommand(string key)
                : base(key)
            {

            }


            /// <summary>
            /// Initializes a new instance of <see cref="MdiListCommand"/> with the Key and Text properties.
            /// </summary>
            /// <param name="key">The Key of the command.</param>
            /// <param name="text">The Text of the command.</param>
            public MdiListCommand(string key, string text)
                : this(key, text, -1)
            {
            }

            /// <summary>
            /// Initializes a new instance of <see cref="MdiListCommand"/> with the Key, Text and ImageIndex properties.
            /// </summary>
            /// <param name="key">The Key of the command.</param>
            /// <param name="text">The Text of the command.</param>
            /// <param name="imageIndex">The ImageIndex of the command.</param>
            public MdiListCommand(string key, string text, int imageIndex)
                : base(key)
            {
                this.Key = key;
                this.Text = text;
                this.ImageIndex = imageIndex;
            }
            #endregion
            #region Properties

            internal override CommandType CommandType
            {
                get
                {
                    return base.CommandType;
                }
            }
        
            /// <summary>
            /// Indicates if the icon of with the MDI Forms is displayed on the list.
            /// </summary>
            [DefaultValue(false)]
            public bool ShowFormIcon
            {
                get { return this.showFormicon; }
                set
                {
                    if (this.showFormicon != value)
                    {
                        this.showFormicon = value;
                    }
                }
            }

            #endregion

        }
    }
