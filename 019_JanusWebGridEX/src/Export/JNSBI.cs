using System.Collections;
namespace Janus.Web.GridEX.Export
{
    class JNSBI
    {
        ArrayList _styles;
        public JNSBI()
        {
            _styles = new ArrayList();
        }
        public string Add(JNSC style)
        {
            if (style.ISEMPTY() == true)
                return null;

            foreach (JNSC istyle in _styles)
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
