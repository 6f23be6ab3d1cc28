/*
 * Holds one pivot value with its display text; both setters run the change hook only when the new
 * value differs from the stored one.
 */
namespace Janus.Data.Pivot
{
    public class JanusPivotValue
    {
        object value;
        string text;

        /// <summary>
        /// Text is built by string concatenation, so a null value adds nothing to the result of
        /// JnTextBase.s.
        /// </summary>
        internal JanusPivotValue(object value)
            : this(value, global::a.yb("") + value)
        {
        }
        internal JanusPivotValue(object value, string text)
        {
            // A null text is stored as empty, so Text is never null after construction.
            if (text == null)
                text = string.Empty;
            this.value = value;
            this.text = text;
        }

        /// <summary>
        /// Does nothing here; a subclass can override it to react after Value or Text changes.
        /// </summary>
        protected virtual void OnPropertyChanged()
        {

        }

        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                if (!object.Equals(this.value, value))
                {
                    this.value = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                // String inequality compares contents, so assigning equal text does not run the
                // hook.
                if (this.text != value)
                {
                    this.text = value;
                    OnPropertyChanged();
                }
            }
        }
    }

}
