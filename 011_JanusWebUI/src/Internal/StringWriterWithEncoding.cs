/*
 * A StringWriter whose reported Encoding can be chosen through the constructor, since the base
 * class reports a fixed UTF-16 encoding. Constructors without an encoding behave exactly like the
 * base ones. Constructors with one store it, and the Encoding getter returns it, falling back to
 * the base value when none was given. Writers such as XmlWriter read this property to decide the
 * encoding named in their declaration.
 */
using System;
using System.Text;
using System.IO;

namespace Janus.Web.UI.Internal
{
    public class StringWriterWithEncoding : StringWriter
    {
        // A variable to keep track of the encoding.
        private Encoding _stringWriterEncoding;

        // Public constructors that mirror base class constructors.
        public StringWriterWithEncoding() {}

        public StringWriterWithEncoding(IFormatProvider formatProvider)
            : base(formatProvider) { }

        public StringWriterWithEncoding(System.Text.StringBuilder sb)
            : base(sb) { }

        public StringWriterWithEncoding(System.Text.StringBuilder sb, IFormatProvider formatProvider)
            : base(sb, formatProvider) { }

        // Public constructors that mirror base class constructors,
        // plus an encoding.
        public StringWriterWithEncoding(System.Text.Encoding encoding)
            : base() 
        { 
            // Only the reported encoding changes. The characters are still stored in the
            // StringBuilder as ordinary .NET strings, with no byte conversion.
            _stringWriterEncoding = encoding;
        }

        public StringWriterWithEncoding(IFormatProvider formatProvider, Encoding encoding)
            : base(formatProvider) 
        { 
            _stringWriterEncoding = encoding;
        }

        public StringWriterWithEncoding(StringBuilder sb, Encoding encoding)
            : base(sb) 
        { 
            _stringWriterEncoding = encoding;
        }

        public StringWriterWithEncoding(StringBuilder sb, IFormatProvider formatProvider, Encoding encoding)
            : base(sb, formatProvider) 
        { 
            _stringWriterEncoding = encoding;
        }

        // Public property to return our encoding.
        public override System.Text.Encoding Encoding
        {
            get 
            {
                // Passing null as the encoding behaves the same as giving none, so the base UTF-16
                // encoding is returned.
                if (_stringWriterEncoding != null)
                    return _stringWriterEncoding;
                else
                    return base.Encoding;
            }
        }

    }
}
