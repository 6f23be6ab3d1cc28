namespace Janus.Windows.GridEX.Export
{
    internal class ExcelXmlStyleCollection
    {
        private System.Collections.ArrayList objects;
        public System.Collections.ArrayList a()
        {
            return objects;
        }
        public ExcelXmlStyleCollection()
        {
            objects = new System.Collections.ArrayList();
        }
        public string a(ExcelXmlStyle oleObject)
        {
            if (oleObject.IsEmpty())
            {
                return null;
            }
            string result;
            foreach (ExcelXmlStyle current in objects)
            {
                if (current.SetsSameAs(oleObject))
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
