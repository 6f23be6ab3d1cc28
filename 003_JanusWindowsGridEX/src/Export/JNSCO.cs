namespace Janus.Windows.GridEX.Export
{
    internal class JNSCO
    {
        private System.Collections.ArrayList objects;
        public System.Collections.ArrayList a()
        {
            return objects;
        }
        public JNSCO()
        {
            objects = new System.Collections.ArrayList();
        }
        public string a(JNSBP oleObject)
        {
            if (oleObject.clo())
            {
                return null;
            }
            string result;
            foreach (JNSBP current in objects)
            {
                if (current.a(oleObject))
                {
                    result = current.b();
                    return result;
                }
            }
            if (oleObject.b() == null)
            {
                oleObject.b("oleObj" + (objects.Count + 1));
            }
            objects.Add(oleObject);
            result = oleObject.b();
            return result;
        }
    }

}
