/*
 * Reads bank files in fixed-length records using an XML model. LoadModele deserializes and
 * normalizes a BkECFonbFichierDefinition, and it must be called before LoadFile. LoadFile creates
 * a BkECFonbFile, or the subclass the model names, found by reflection, and then passes every
 * record to its ProcessLine. A path with wildcards is first merged into one temporary file, and
 * any text line longer than the configured length is cut into fixed-length records.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PluginViewer.CFONB
{
    public class BkECFonbLoader
    {
        private string _banque;
        private string _service;
        private int    _longueur;
        private BkECFonbFichierDefinition _definitionFile;

        public BkECFonbLoader(string banque, string service, string longueur)
        {
            _banque = banque;
            _service = service;
            // int.Parse throws on text that is not a number; the record length is fixed for the
            // life of the loader.
            _longueur = int.Parse(longueur);
        }

        public BkECFonbFichierDefinition DefinitionFile
        {
            get { return _definitionFile; }
        }

        public void LoadModele(string fileModele)
        {
            using (FileStream fs = new FileStream(fileModele, FileMode.Open, FileAccess.Read))
            {
                // With no resolver, the reader does not fetch external resources that the model
                // document refers to.
                using (XmlReader reader = new XmlTextReader(fs) { XmlResolver = null })
                {
                    // Model files must use the namespace given here as their default XML
                    // namespace, or deserialization fails.
                    XmlSerializer serializer = new XmlSerializer(typeof(BkECFonbFichierDefinition), "http://sage.com/SagePortal/V3.0/");
                    _definitionFile = (BkECFonbFichierDefinition)serializer.Deserialize(reader);
                    // The definition is normalized right after loading, before any file is built
                    // from it.
                    _definitionFile.Normalize();
                }
            }
        }

        private BkECFonbFile _createFile(string fileName, string title, string typeMDP)
        {
            BkECFonbFile file = null;

            // An empty ClassName in the model means the generic parser is used.
            if ( string.IsNullOrEmpty(_definitionFile.ClassName))
            {
                file = new BkECFonbFile(_definitionFile);
            }
            else
            {
                try
                {
                    Assembly execAssembly = Assembly.GetExecutingAssembly();
                    // Looks in this assembly for PluginViewer.CFONB plus ClassName with a public
                    // constructor that takes the definition; for example, "BkECFonbFileCRPC" gives
                    // the CRPC reader. Any failure here, such as an unknown type name or no such
                    // constructor, falls back to the generic parser.
                    Type type = execAssembly.GetType("PluginViewer.CFONB." + _definitionFile.ClassName);
                    ConstructorInfo constr = type.GetConstructor(new Type[] { typeof(BkECFonbFichierDefinition) });
                    file = (BkECFonbFile)constr.Invoke(new object[] { _definitionFile });
                }
                catch
                {
                    file = new BkECFonbFile(_definitionFile);
                }
            }
            file.Banque = _banque;
            file.Service = _service;
            file.FileName = _getName(fileName);
            file.Title = title;
            file.TypeMDP = typeMDP;
            return file;
        }

        /// <summary>
        /// Only a backslash counts as a separator: "C:\in\a.txt" gives "a.txt", and a name without
        /// one is returned unchanged.
        /// </summary>
        private string _getName(string fileName)
        {
            int pos = fileName.LastIndexOf('\\');
            if (pos>-1)
            {
                return fileName.Substring(pos + 1, fileName.Length - pos - 1);
            }
            return fileName;
        }

        public BkECFonbFile LoadFile(string fileName, string title, string typeMDP)
        {
            // The file is created from the name as given, so with a wildcard path its FileName is
            // the pattern, for example "*.crp".
            BkECFonbFile file = _createFile(fileName, title, typeMDP);
            bool concat = false;
            if (fileName.Contains("*") || fileName.Contains("?") )
            {
                // Matches the wildcard in the directory part of the path and throws an IOException
                // when nothing matches.
                string[] files = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
                if (files.Length==0)
                {
                    throw new IOException("Aucun fichier correspond au chemin : " + fileName);
                }
                string fileTmp = Path.GetTempFileName();
                // Files are read and written as ISO-8859-1, so the merged temporary file keeps
                // every byte, in the order GetFiles returns the files.
                using (StreamWriter sw = new StreamWriter(fileTmp, false, System.Text.Encoding.GetEncoding("ISO-8859-1")) )
                {
                    foreach(string f in files)
                    {
                        using(StreamReader sr = new StreamReader(f, System.Text.Encoding.GetEncoding("ISO-8859-1")))
                        {
                            sw.Write(sr.ReadToEnd());
                        }
                    }
                }
                concat = true;
                fileName = fileTmp;
            }
            using (StreamReader sr = new StreamReader(fileName, System.Text.Encoding.GetEncoding("ISO-8859-1") ) )
            {
                string line;
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    // A line longer than the record length is cut into records. With a length of
                    // 120, a 250-character line gives 120, 120 and 10 characters. Lines of 120
                    // characters or fewer are passed whole.
                    if (line.Length > _longueur)
                    {
                        int pos = 0;
                        int nb = line.Length;
                        while (pos < nb)
                        {
                            file.ProcessLine(line.Substring(pos, Math.Min(_longueur, nb - pos)));
                            pos += _longueur;
                        }
                    }
                    else
                    {
                        file.ProcessLine(line);
                    }
                }
            }
            // Only the merged temporary file is deleted, and a failure to delete it is ignored.
            try
            {
                if (concat)
                {
                    File.Delete(fileName);
                }
            }
            catch
            {
            }
           
            return file;
        }
    }
}
