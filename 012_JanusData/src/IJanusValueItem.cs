/*
 * Describes value items pairing a stored value with display text and an image, given either as an
 * Image or an index. It also defines a collection of them reachable by position or by value, and a
 * lookup that finds an item from a value or from its text.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Data
{
    public interface IJanusValueItem
    {
        #region Properties

        object DataRow { get; }
        object Value { get; set; }
        string Text { get; set; }
        Image Image { get; set; }
        int ImageIndex { get; set; }
        #endregion
    }

    public interface IJanusValueItemCollection : System.Collections.IEnumerable
    {
        IJanusValueItem this[int index] { get; }
        /// <summary>
        /// Looks up by stored value rather than position; an int argument binds to the int indexer
        /// above at compile time, so an int value must be cast to object to use this one.
        /// </summary>
        IJanusValueItem this[object value] { get; }
        int Count { get; }
        bool ReplaceValues { get; set; }

        #region Methods

        IJanusValueItem Add(object value, string text);
        IJanusValueItem Add(object value, string text, int imageIndex);
        IJanusValueItem Add(object value, string text, Image image);
        /// <summary>
        /// Unlike the other Add overloads, this one returns an int rather than the item.
        /// </summary>
        int Add(IJanusValueItem item);
        void Insert(int index, IJanusValueItem item);
        bool Contains(object value);
        void Remove(IJanusValueItem item);
        void RemoveAt(int index);
        void Clear();
        void Sort();
        #endregion
    }

    public interface ILookUpTable
    {
        #region Methods

        IJanusValueItem GetItemFromValue(object value);
        IJanusValueItem GetItemFromText(string text);
        /// <summary>
        /// Read-only here, while the collection's ReplaceValues is settable.
        /// </summary>
        bool ReplaceValues { get; }
        #endregion
    }
}
