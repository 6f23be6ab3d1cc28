/*
 * Declares forty-five static, read-only objects that carry no data and differ only by reference
 * identity, which makes them usable as private lookup keys. Because they are static, one set is
 * created when the type initializes, and every Schedule instance shares it.
 */
namespace Janus.Windows.Schedule
{
    public partial class Schedule
    {
        /// <summary>
        /// Each key is a distinct new object, so no two keys ever compare equal and no outside code
        /// can build a matching one. Comparisons must be by reference, not by value or by field
        /// name.
        /// </summary>
        private static readonly object eventKey00 = new object();
        /// <summary>
        /// Being readonly keeps each key fixed after type initialization, so the same instance is
        /// seen for the life of the process.
        /// </summary>
        private static readonly object eventKey01 = new object();
        private static readonly object eventKey02 = new object();
        private static readonly object eventKey03 = new object();
        private static readonly object eventKey04 = new object();
        private static readonly object eventKey05 = new object();
        private static readonly object eventKey06 = new object();
        private static readonly object eventKey07 = new object();
        private static readonly object eventKey08 = new object();
        private static readonly object eventKey09 = new object();
        private static readonly object eventKey10 = new object();
        private static readonly object eventKey11 = new object();
        private static readonly object eventKey12 = new object();
        private static readonly object eventKey13 = new object();
        private static readonly object eventKey14 = new object();
        private static readonly object eventKey15 = new object();
        private static readonly object eventKey16 = new object();
        private static readonly object eventKey17 = new object();
        private static readonly object eventKey18 = new object();
        private static readonly object eventKey19 = new object();
        private static readonly object eventKey20 = new object();
        private static readonly object eventKey21 = new object();
        private static readonly object eventKey22 = new object();
        private static readonly object eventKey23 = new object();
        private static readonly object eventKey24 = new object();
        private static readonly object eventKey25 = new object();
        private static readonly object eventKey26 = new object();
        private static readonly object eventKey27 = new object();
        private static readonly object eventKey28 = new object();
        private static readonly object eventKey29 = new object();
        private static readonly object eventKey30 = new object();
        private static readonly object eventKey31 = new object();
        private static readonly object eventKey32 = new object();
        private static readonly object eventKey33 = new object();
        private static readonly object eventKey34 = new object();
        private static readonly object eventKey35 = new object();
        private static readonly object eventKey36 = new object();
        private static readonly object eventKey37 = new object();
        private static readonly object eventKey38 = new object();
        private static readonly object eventKey39 = new object();
        private static readonly object eventKey40 = new object();
        private static readonly object eventKey41 = new object();
        private static readonly object eventKey42 = new object();
        private static readonly object eventKey43 = new object();
        /// <summary>
        /// The numbering runs from 00 to 44 with no gaps. Any new key needs its own new object(),
        /// because reusing an existing instance would make the two keys indistinguishable.
        /// </summary>
        private static readonly object eventKey44 = new object();
    }
}
