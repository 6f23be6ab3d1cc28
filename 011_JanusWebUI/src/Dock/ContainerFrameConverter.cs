/*
 * Converts a UIPanel's inner container frame to and from the text "<index>key>", with null shown
 * as "(none)", matching the labels of the frame drop-down editor. Parsing reads only the number
 * between the first '<' and the first '>'. It looks the frame up by that position in the panel's
 * InnerContainerFrames, so the key part is ignored on the way back.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Web.UI.Dock
{
	[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
    public class ContainerFrameConverter : TypeConverter
    {
        public ContainerFrameConverter()
            : base()
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, type);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                return "(none)";
            }

            UIInnerContainerFrame frame = ((UIInnerContainerFrame)value);

            // Index 2 and Key Left give "<2>Left>".
            return "<" + frame.Index + ">" + frame.Key + ">";
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value == null)
            {
                return null;
            }

            // Without an instance there is no panel in which to look up the frame.
            if (context == null || context.Instance == null)
            {
                return null;
            }

            int lowerPos = -1, higherPos = -1;
            string text = ((string)value);

            lowerPos = text.IndexOf("<");
            higherPos = text.IndexOf(">");

            // "(none)" contains neither bracket, so it converts back to null.
            if (lowerPos == -1 || higherPos == -1)
            {
                return null;
            }

            UIInnerContainerFrame frame = null;
            int index = -1;
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
            
            if (context.Instance is UIPanel)
            {
                // For "<2>Left>", lowerPos is 0 and higherPos is 2, so the one-character substring
                // "2" is parsed and frame 2 is returned.
                index = (int)converter.ConvertFromString(context, culture, text.Substring(lowerPos + 1, higherPos - lowerPos - 1));

                frame = ((UIPanel)context.Instance).InnerContainerFrames[index];
            }
            
            return frame;
        }
    }
}
