/*
 * The frame handler an OfficeFormAdorner puts on its form: the form's frame handler NonClientAreaHandler with no
 * ribbon, whose title bar reads the adorner's document and application names and whose frame is
 * painted in the adorner's colours. On creation the form's frame is recomputed (performUpdate) and
 * its non-client area repainted (invalidate).
 */
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class OfficeFormNonClientRenderer : NonClientAreaHandler
    {
        public OfficeFormNonClientRenderer(Form form, OfficeFormAdorner adorner, bool invalidate, bool performUpdate)
            : base(form, null)
        {
            this.adorner = adorner;
            if (performUpdate)
            {
                this.UpdateFrame();
            }
            if (invalidate)
            {
                this.InvalidateNonClientArea();
            }
        }

        /// <summary>
        /// Gets the adorner's document name, followed by a separator when the adorner also has an
        /// application name.
        /// </summary>
        public override string DocumentText
        {
            get
            {
                string text = this.adorner != null ? this.adorner.DocumentName : "";
                if (text.Length > 0 && this.adorner.ApplicationName.Length > 0)
                {
                    text = text + " - ";
                }
                return text;
            }
        }

        /// <summary>
        /// Gets the adorner's colours (built from its visual style and colour scheme).
        /// </summary>
        public override RibbonColors ColorScheme
        {
            get { return this.adorner != null ? this.adorner.data : null; }
        }

        /// <summary>
        /// Gets the adorner's application name.
        /// </summary>
        public override string ApplicationText
        {
            get { return this.adorner != null ? this.adorner.ApplicationName : ""; }
        }
    }
}
