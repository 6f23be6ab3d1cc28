/*
 * Keeps distinct export styles, skipping empty ones and returning a stored equal style's name
 * instead of adding a duplicate.
 */
using System.Collections;
namespace Janus.Web.GridEX.Export
{
    class ExportStyleList
    {
        ArrayList _styles;
        public ExportStyleList()
        {
            _styles = new ArrayList();
        }
        public string Add(ExportStyle style)
        {
            if (style.ISEMPTY() == true)
                return null;

            foreach (ExportStyle istyle in _styles)
            {
                if (istyle.CompareTo(style) == true)
                    return istyle.GetName();
            }
            if (style.GetName() == null)
                style.SetName("X" + (_styles.Count + 1));
            _styles.Add(style);
            return style.GetName();
        }
        public ArrayList StyleCollection()
        {
            return _styles;
        }
    }
}
