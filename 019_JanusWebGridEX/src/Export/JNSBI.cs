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
            if (style.IsEmpty() == true)
                return null;

            foreach (JNSC istyle in _styles)
            {
                if (istyle.IsEqual(style) == true)
                    return istyle.Name();
            }
            if (style.Name() == null)
                style.SetName("X" + (_styles.Count + 1));
            _styles.Add(style);
            return style.Name();
        }
        public ArrayList StyleCollection()
        {
            return _styles;
        }
    }
}
