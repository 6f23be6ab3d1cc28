/*
 * Describes one delimiter: its kind flags, the occurrence period that triggers it, and its zone,
 * which the constructor marks as delimited.
 */
namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public class DelimiterDescriptor
    {

        public readonly int DelimiterType;
        public readonly int TagCount;
        public DelimiterDescriptor Assoc = null;
        public readonly ZoneDesc ZoneDesc;

        public DelimiterDescriptor(int delimiterType, int tagCount, ZoneDesc zoneDesc)
        {

            // TagCount is a modulus divisor when testing, so values below 1 become 1.
            if (tagCount <= 0) tagCount = 1;

            this.DelimiterType = delimiterType;
            this.TagCount = tagCount;

            this.ZoneDesc = zoneDesc;
            zoneDesc.HasKnowDelim = true;
            this.Assoc = null;
        }

    }

}
