/*
 * Supplies design-time style attributes for the parts of an integer up/down editor under the
 * Office 2003 visual styles. InitializeSchemeElements fills a name table with one slot per
 * IntegerUpDownSchemeElement value. GetDesignTimeSchemeDefinition writes attributes for one
 * element index into a GridEXFormatStyle, choosing a colour from the visualStyle field held by the
 * base scheme.
 */
using System;

namespace Janus.Web.GridEX.EditControls.Internal
{
   internal class IntegerUpDownOffice2003Scheme : IntegerUpDownScheme
   {
      public IntegerUpDownOffice2003Scheme( IntegerUpDown integerUpDown, VisualStyle visualStyle ) : base( integerUpDown, visualStyle )
      {
      }

      protected override void InitializeSchemeElements()
      {
         // The array is sized from the enum's member count so every element value has a slot, but
         // only indexes 0 to 4 are filled here; any further slots stay null.
         schemeElements = new string[ Enum.GetNames( typeof( IntegerUpDownSchemeElement ) ).Length ];
         schemeElements[0] = StringDecoder.Decode( "ᓞᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᓜ" );
         schemeElements[ 1 ] = StringDecoder.Decode( "ᓞᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒾᓙ" );
         schemeElements[ 2 ] = StringDecoder.Decode( "ᓞᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒭᓘᓠᓗ" );
         schemeElements[ 3 ] = StringDecoder.Decode( "ᓖᓊᓜᓔᓎᓍᒮᓍᓒᓝᓘᓛᒬᓘᓗᓝᓊᓒᓗᓎᓛ" );
         schemeElements[ 4 ] = StringDecoder.Decode( "ᓞᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒱᓘᓝ" );
      }

      public override void GetDesignTimeSchemeDefinition( GridEXFormatStyle style, int schemeElement )
      {
         // The int is cast without a range check, so a value outside the enum matches none of the
         // branches below and leaves the style unchanged.
         IntegerUpDownSchemeElement integerUpDownSchemeElement = ( IntegerUpDownSchemeElement ) schemeElement;	
         if (integerUpDownSchemeElement == IntegerUpDownSchemeElement.UpDownButtons ||
             integerUpDownSchemeElement == IntegerUpDownSchemeElement.UpDownButtonDown ||
             integerUpDownSchemeElement == IntegerUpDownSchemeElement.UpDownButtonUp)
         {
            // The separate up and down buttons get one attribute pair, while the combined
            // UpDownButtons element gets a different pair. All three then receive the same further
            // attribute, whose value is formatted around the URL that GetResourceUrl returns.
            if (integerUpDownSchemeElement != IntegerUpDownSchemeElement.UpDownButtons)
            {
               style.SetStyleAttribute(StringDecoder.Decode("ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), StringDecoder.Decode("ᓌᓎᓗᓝᓎᓛ"));
            }
            else
            {
               style.SetStyleAttribute(StringDecoder.Decode("ᓙᓊᓍᓍᓒᓗᓐ"), StringDecoder.Decode("ᒙᓙᓡᒉᒙᓙᓡ"));
            }
            style.SetStyleAttribute(StringDecoder.Decode("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍ"), string.Format(StringDecoder.Decode("ᓞᓛᓕᒑᓤᒙᓦᒒ"), this.GetResourceUrl(StringDecoder.Decode("ᓋᓊᓌᓔᒫᓞᓝᓝᓘᓗᒗᓐᓒᓏ"))));
         }
         // UpDownButtonDown is not in this list, so it gets only the attributes from the block
         // above. UpDownButtonUp is in both lists, so both blocks run for it.
         if ((integerUpDownSchemeElement == IntegerUpDownSchemeElement.NumericEditBoxContainer) || (integerUpDownSchemeElement == IntegerUpDownSchemeElement.UpDownButtonUp) || (integerUpDownSchemeElement == IntegerUpDownSchemeElement.UpDownButtons))
         {
            string str = string.Empty;
            // str keeps its initial value for any visual style other than the three Office 2003
            // ones, and that value is still formatted into the attribute below.
            if (this.visualStyle == VisualStyle.Office2003Blue)
            {
               str = StringDecoder.Decode("ᒌᒙᒙᒛᒭᒢᒟ");
            }
            else if (this.visualStyle == VisualStyle.Office2003Olive)
            {
               str = StringDecoder.Decode("ᒌᒟᒙᒡᒙᒞᒡ");
            }
            else if (this.visualStyle == VisualStyle.Office2003Silver)
            {
               str = StringDecoder.Decode("ᒌᒠᒬᒠᒬᒢᒝ");
            }
            // The up button uses a different attribute name from the container and the combined
            // buttons, but the format pattern and colour are the same.
            if (integerUpDownSchemeElement == IntegerUpDownSchemeElement.UpDownButtonUp)
            {
               style.SetStyleAttribute(StringDecoder.Decode("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), string.Format(StringDecoder.Decode("ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓤᒙᓦ"), str));
            }
            else
            {
               style.SetStyleAttribute(StringDecoder.Decode("ᓋᓘᓛᓍᓎᓛ"), string.Format(StringDecoder.Decode("ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓤᒙᓦ"), str));
            }
         }
      }
   }
}
