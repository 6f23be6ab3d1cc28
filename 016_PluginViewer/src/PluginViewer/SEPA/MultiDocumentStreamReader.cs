using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace PluginViewer.SEPA
{
    /// <summary>
    /// Lecteur d'un fichier pouvant contenir plusieurs documents XML à la suite :
    /// Init() se positionne sur le document suivant, qui se lit ensuite comme un flux à part entière.
    /// </summary>
    public class MultiDocumentStreamReader : TextReader
    {
        string _text;
        int _next;
        int _pos;
        int _end;

        public MultiDocumentStreamReader(string fileName)
        {
            byte[] data = File.ReadAllBytes(fileName);
            _text = _getEncoding(data).GetString(data).TrimStart('\uFEFF');
            _next = 0;
            _pos = 0;
            _end = 0;
        }

        /// <summary>
        /// Encodage : marque d'ordre des octets, sinon déclaration XML, sinon UTF-8
        /// </summary>
        private static Encoding _getEncoding(byte[] data)
        {
            using (StreamReader sr = new StreamReader(new MemoryStream(data), Encoding.ASCII, true))
            {
                sr.Peek();
                if (!(sr.CurrentEncoding is ASCIIEncoding))
                    return sr.CurrentEncoding;
            }
            string head = Encoding.ASCII.GetString(data, 0, Math.Min(data.Length, 200));
            Match m = Regex.Match(head, "<\\?xml[^>]*encoding\\s*=\\s*[\"']([^\"']+)[\"']");
            if (m.Success)
            {
                try
                {
                    return Encoding.GetEncoding(m.Groups[1].Value);
                }
                catch (ArgumentException)
                {
                }
            }
            return new UTF8Encoding(false);
        }

        private int _skipSpaces(int pos)
        {
            while (pos < _text.Length && char.IsWhiteSpace(_text[pos]))
                pos++;
            return pos;
        }

        /// <summary>
        /// Vrai lorsqu'il ne reste plus de document à lire
        /// </summary>
        public bool EndOfStream
        {
            get { return _skipSpaces(_next) >= _text.Length; }
        }

        /// <summary>
        /// Se positionne sur le document suivant : de sa déclaration éventuelle à la fin de son élément racine
        /// </summary>
        public void Init()
        {
            _pos = _skipSpaces(_next);
            int root = _pos;
            // déclaration, commentaires et instructions avant l'élément racine
            while (root < _text.Length)
            {
                root = _skipSpaces(root);
                if (string.CompareOrdinal(_text, root, "<?", 0, 2) == 0)
                    root = _indexAfter("?>", root);
                else if (string.CompareOrdinal(_text, root, "<!--", 0, 4) == 0)
                    root = _indexAfter("-->", root);
                else
                    break;
            }
            Match m = new Regex("<([^\\s/>]+)").Match(_text, root);
            if (!m.Success)
            {
                _end = _text.Length;
            }
            else
            {
                string name = m.Groups[1].Value;
                int close = _text.IndexOf("</" + name, m.Index, StringComparison.Ordinal);
                _end = close < 0 ? _text.Length : _indexAfter(">", close);
            }
            _next = _end;
        }

        private int _indexAfter(string s, int from)
        {
            int i = _text.IndexOf(s, from, StringComparison.Ordinal);
            return i < 0 ? _text.Length : i + s.Length;
        }

        public override int Peek()
        {
            return _pos < _end ? _text[_pos] : -1;
        }

        public override int Read()
        {
            return _pos < _end ? _text[_pos++] : -1;
        }

        public override int Read(char[] buffer, int index, int count)
        {
            int n = Math.Min(count, _end - _pos);
            if (n <= 0)
                return 0;
            _text.CopyTo(_pos, buffer, index, n);
            _pos += n;
            return n;
        }
    }
}
