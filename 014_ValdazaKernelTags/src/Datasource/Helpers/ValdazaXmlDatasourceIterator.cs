/*
 * Walks the child nodes of an XML datasource's node, either all of them or a single page. The
 * position starts one before the first item, so the first MoveNext lands on it. Each move reloads
 * the current node and its attributes. Because the position is clamped to the last valid index,
 * Current still holds the final item after MoveNext has returned false.
 */
using System;
using System.Collections;
using System.Xml;
using Valdaza.Kernel.Core.Compiler;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Ubiquis.Desktop.Design;

namespace Valdaza.Kernel.Tags.Datasource.Helpers
{
    /// <summary>
    /// Summary description for ValdazaXmlDatasourceIterator.
    /// </summary>
    public sealed class ValdazaXmlDatasourceIterator : IEnumerator
    {

        private ValdazaXmlDatasource _source;
        private XmlNode _xmlSource;
        private XmlNode _current;
        private XmlNamedNodeMap _currentAtt;
        /// <summary>
        /// _startPos is the index just before the range, and Reset returns to it; _pos is the
        /// current index; _max is the exclusive end index.
        /// </summary>
        private int _startPos = -1;
        private int _pos = -1;
        private int _max = -1;

        public ValdazaXmlDatasourceIterator(ValdazaXmlDatasource source)
        {
            _source = source;
            _xmlSource = _source.XmlNode;
            _startPos = -1;
            _pos = -1;
            _max = _xmlSource.ChildNodes.Count;

            _updateCurrent();
        }

        public ValdazaXmlDatasourceIterator(ValdazaXmlDatasource source, int page, int length, int lastPageLength)
        {
            _source = source;
            _xmlSource = _source.XmlNode;
            // Page is zero-based. For example, page 2, length 10, 25 children and lastPageLength 5
            // give _startPos 19. Because 19 + 10 > 25, _max becomes 19 + 5 + 1 = 25, so the items
            // are 20 to 24.
            _startPos = (page * length) - 1;
            _pos = _startPos; //-1 for using moveNext
            if (_pos + length > _xmlSource.ChildNodes.Count)
            {
                _max = _pos + lastPageLength + 1;
            }
            else
            {
                _max = _pos + length + 1;
            }
            // Keeps the end inside the child list even when lastPageLength is larger than what is
            // left.
            if (_max > _xmlSource.ChildNodes.Count)
            {
                _max = _xmlSource.ChildNodes.Count;
            }
            _updateCurrent();
        }
        private void _updateCurrent()
        {
            // Clamps the position to the range -1 to _max - 1, so moving past the end reloads the
            // last item.
            if (_pos < -1)
                _pos = -1;
            if (_pos > (_max - 1))
                _pos = _max - 1;
            // -1 means before the first item, so there is no node to load. With no children,
            // _current stays null.
            if (_pos == -1)
                return;

            _current = _xmlSource.ChildNodes.Item(_pos);
            _currentAtt = _current.Attributes;
        }

        public bool MoveNext()
        {
            _pos++;
            bool more = _pos < _max;
            _updateCurrent();
            return more;

        }

        public int Count
        {
            get { return (_max - _pos + 1); }
        }

        public object Current
        {
            get { return _current; }
        }

        public void Reset()
        {
            _pos = _startPos;
        }

    }

}
