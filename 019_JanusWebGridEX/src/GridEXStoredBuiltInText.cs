namespace Janus.Web.GridEX
{
    /// <summary>
    /// Provides functionality for hoding built-in text and its localized version.
    /// </summary>
    public class GridEXStoredBuiltInText
    {
        private GridEXBuiltInText _builtInText;
        private string _text;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEXStoredBuiltInText"/> class.
        /// </summary>
        public GridEXStoredBuiltInText() { }
        
        internal GridEXStoredBuiltInText(GridEXBuiltInText gridEXBuiltInText, string text)
        {
            this._builtInText = gridEXBuiltInText;
            this._text = text;
        }

        /// <summary>
        /// Gets or sets GridEXBuilt-inText.
        /// </summary>
        /// <value>An instance of the <see cref="GridEXBuiltInText"/> enumerator.</value>
        public GridEXBuiltInText GridEXBuiltInText
        {
            get { return _builtInText; }
            set { _builtInText = value; }
        }

        /// <summary>
        /// Gets or sets a value that specifies localized version of built-in text for this instance.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

}
