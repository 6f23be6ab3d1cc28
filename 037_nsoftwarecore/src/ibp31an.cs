using System;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace nsoftware.core
{
  using nsoftware.IBizPay;
  using nsoftware.core.j2cs;

    /// <summary>Encapsulates a base IBizPay object.</summary>
    internal class ibp31an:ibp31ed
    {
        /// <summary>
        /// oc, od and oe have no initializer here, so they must hold lists before the name/value or
        /// delimited parsers run, or the first add throws.
        /// </summary>
        protected internal ibp31ca oc;
        protected internal ibp31ca od;
        protected internal ibp31ca oe;
        /// <summary>
        /// ob holds the AIM hash secret as bytes; it starts as ibp31dh.b and is replaced only
        /// through ag.
        /// </summary>
        protected internal byte[] ob = ibp31dh.b;
        /// <summary>
        /// e holds request field names and of holds the matching values at the same index; g
        /// resizes both together so that they stay in step.
        /// </summary>
        protected internal ibp31ca e = new ibp31ca();
        protected internal ibp31ca of = new ibp31ca();

        /// <summary>Field Values from ProcessPayment</summary>
        protected internal ibp31d og = ibp31d.a("");
        protected internal ibp31d oh = ibp31d.a("");
        protected internal ibp31d i = ibp31d.a("");
        protected internal ibp31d j = ibp31d.a("");
        protected internal ibp31d k = ibp31d.a("");
        protected internal ibp31d l = ibp31d.a("");
        protected internal ibp31d m = ibp31d.a("");
        /// <summary>
        /// n is the only response field not reachable through c; a2 fills it with the raw
        /// name=value response text and bh clears it.
        /// </summary>
        protected internal ibp31d n = ibp31d.a("");

        public ibp31an(object owner, object context)
            : base(owner, context)
        {
        }

        /// <summary>
        /// Each getter here returns one response field as it stands: a3 og, a7 oh, a4 i, bn j, a5
        /// n, bc k, be l, a1 m.
        /// </summary>
        public ibp31d a3()
        {
            ibp31d result = og;
            return result;
        }

        public ibp31d a7()
        {
            ibp31d result = oh;
            return result;
        }

        public ibp31d a4()
        {
            ibp31d result = i;
            return result;
        }

        public ibp31d bn()
        {
            ibp31d result = j;
            return result;
        }

        public ibp31d a5()
        {
            ibp31d result = n;
            return result;
        }

        public ibp31d bc()
        {
            ibp31d result = k;
            return result;
        }

        public ibp31d be()
        {
            ibp31d result = l;
            return result;
        }

        public ibp31d a1()
        {
            ibp31d result = m;
            return result;
        }

        protected internal bool a(byte[] first, byte[] second)
        {
            bool equal;
            // Arrays of different lengths are unequal without a byte scan; two empty arrays
            // compare equal, and a null argument throws when its Length is read.
            if (first.Length != second.Length)
            {
                equal = false;
            }
            else
            {
                equal = true;
                for (int index = 0; index < first.Length; index++)
                {
                    if (first[index] != second[index])
                    {
                        equal = false;
                        break;
                    }
                }
            }
            return equal;
        }

        /// <summary>
        /// Clears all eight response fields, including n, so that values from an earlier response
        /// do not leak into the next one.
        /// </summary>
        protected internal void bh()
        {
            og = ibp31d.a("");
            oh = ibp31d.a("");
            i = ibp31d.a("");
            j = ibp31d.a("");
            k = ibp31d.a("");
            l = ibp31d.a("");
            m = ibp31d.a("");
            n = ibp31d.a("");
        }

        protected internal ibp31d ah(ibp31d value)
        {
            ibp31d result = ibp31au.b(3, value);
            return result;
        }

        /// <summary>
        /// Stores a parsed value into the response field chosen by fieldIndex, which is the
        /// position of the field in the callers' seven-entry name, path or position arrays.
        /// </summary>
        protected internal void c(int fieldIndex, ibp31d value)
        {
            ibp31d cleaned = value;
            cleaned = cleaned.a("\r", "");
            cleaned = cleaned.a("\n", "");
            // ai then drops one leading and one trailing double quote, so a value such as "OK"
            // followed by CRLF ends up as OK.
            cleaned = ai(cleaned);
            switch (fieldIndex)
            {
                case 0:
                    i = cleaned;
                    break;
                case 1:
                    l = cleaned;
                    break;
                case 2:
                    og = cleaned;
                    break;
                case 3:
                    oh = cleaned;
                    break;
                case 4:
                    m = cleaned;
                    break;
                case 5:
                    k = cleaned;
                    break;
                case 6:
                    j = cleaned;
                    break;
                // Only indexes 0 through 6 are mapped; any other value throws error 508.
                default:
                    ibp31d message = ibp31d.a("Error Indexing FieldVals.");
                    throw new ibp31cz(508, message);
            }
        }

        /// <summary>
        /// Splits text of the form name=value&amp;name=value, or one pair per line, into names in
        /// oc and values in od, and then copies each value whose name matches one of the seven
        /// fieldNames into its field.
        /// </summary>
        protected internal void a(ibp31d[] fieldNames, ibp31d response)
        {
            byte[] bytes = response.d();
            int pos;
            int start;
            bool seenEquals = false;
            pos = start = 0;
            for (; pos < bytes.Length; pos++)
            {
                switch (bytes[pos])
                {
                    // Byte 61 is '='. Only the first '=' in a pair ends the name; later ones stay
                    // in the value, so a=b=c gives the name a and the value b=c.
                    case 61:
                        if (seenEquals)
                        {
                            continue;
                        }
                        seenEquals = true;
                        oc.a(new ibp31d(bytes, start, pos - start));
                        start = pos + 1;
                        continue;
                    // Byte 38 is '&' and byte 10 is '\n'. Either one ends the value and starts a
                    // new pair.
                    case 38:
                    case 10:
                        seenEquals = false;
                        od.a(new ibp31d(bytes, start, pos - start));
                        start = pos + 1;
                        continue;
                    default:
                        continue;
                }
            }
            // The trailing segment has no terminator. It becomes a value when there are more names
            // than values, and a name otherwise. For example, in x=1&y=2 the final 2 goes to od.
            if (start != pos)
            {
                if (oc.a() > od.a())
                {
                    od.a(new ibp31d(bytes, start, pos - start));
                }
                else
                {
                    oc.a(new ibp31d(bytes, start, pos - start));
                }
            }
            // When the counts still differ, the shorter list is given the longer count, so that
            // the pairing loop below can index both lists up to the name count.
            if (od.a() < oc.a())
            {
                od.a(oc.a());
            }
            else
            {
                if (od.a() > oc.a())
                {
                    oc.a(od.a());
                }
            }
            pos = 0;
            for (; pos < oc.a(); pos++)
            {
                // Every field whose name matches is set, so one name listed twice in fieldNames
                // fills both fields. fieldNames must have at least seven entries.
                for (int field = 0; field < 7; field++)
                {
                    if (fieldNames[field].e(ibp31d.a(oc.b(pos))))
                    {
                        c(field, ah(od.b(pos)));
                    }
                }
            }
        }

        /// <summary>
        /// Splits delimited text into oe and then fills each field from the column number given as
        /// text in fieldPositions.
        /// </summary>
        protected internal void a(ibp31d[] fieldPositions, ibp31d response, char delimiter, bool quoted)
        {
            byte[] bytes = response.d();
            int start = 0;
            int pos = start;
            int length = 0;
            // Byte 34 is '"'. In quoted mode, a quote that opens a column is skipped by moving
            // start past it.
            if (quoted && bytes.Length > 0 && bytes[start] == 34)
            {
                pos++;
                start++;
            }
            for (; pos < bytes.Length; pos++)
            {
                if (bytes[pos] == delimiter)
                {
                    length = pos - start;
                    // The quote just before the delimiter is excluded. For "A","B" with ',' the
                    // first column is A; the last column keeps its closing quote here, and ai in c
                    // removes it later.
                    if (quoted && pos > 0 && bytes[pos - 1] == 34 && length > 0)
                    {
                        length--;
                    }
                    oe.a(new ibp31d(bytes, start, length));
                    start = pos + 1;
                    if (quoted && start < bytes.Length && bytes[start] == 34)
                    {
                        pos++;
                        start++;
                    }
                }
            }
            // A final empty column after a trailing delimiter is not added, so the count then
            // excludes it.
            if (start != pos)
            {
                oe.a(new ibp31d(bytes, start, pos - start));
            }
            for (int field = 0; field < 7; field++)
            {
                // A position of -1 leaves that field untouched; a position at or beyond the column
                // count throws error 512 for a truncated response.
                pos = int.Parse(ibp31d.a(fieldPositions[field]));
                if (pos == -1)
                {
                    continue;
                }
                if (pos >= oe.a())
                {
                    ibp31d message = ibp31d.a("Truncated response from Gateway.");
                    throw new ibp31cz(512, message);
                }
                c(field, oe.b(pos));
            }
        }

        /// <summary>
        /// Replaces every occurrence of oldValue in source with newValue. Example: source a--b, old
        /// --, new -. At index 1 the match appends -, index becomes 2, and the loop moves it to 3.
        /// 3 is past 4-2, so the loop stops and the remainder b is appended, giving a-b.
        /// </summary>
        protected internal ibp31d a(ibp31d source, ibp31d oldValue, ibp31d newValue)
        {
            ibp31m builder = new ibp31m();
            int index = 0;
            for (; index <= source.b() - oldValue.b(); index++)
            {
                if (ibp31d.a(source.a(index, index + oldValue.b())).e(ibp31d.a(oldValue)))
                {
                    builder.a(ibp31d.a(newValue));
                    // This skips the rest of the match, because the loop's own increment supplies
                    // the final step.
                    index += oldValue.b() - 1;
                }
                else
                {
                    builder.a(source.b(index));
                }
            }
            // The last oldValue.b()-1 characters are never tested by the loop, so they are
            // appended here unchanged.
            if (index < source.b())
            {
                builder.a(source.a(index));
            }
            ibp31d result = builder.b();
            return result;
        }

        protected internal void ba()
        {
            // Applies ah to seven of the response fields; n keeps its raw text.
            og = ah(og);
            oh = ah(oh);
            i = ah(i);
            j = ah(j);
            k = ah(k);
            l = ah(l);
            m = ah(m);
        }

        /// <summary>
        /// Takes the text between the ECHOTYPE1 tags into l, and then parses the whole ECHOTYPE3
        /// element as XML with the paths under /ECHOTYPE3/.
        /// </summary>
        protected internal void b(ibp31d[] paths, ibp31d response)
        {
            int start = response.f("<ECHOTYPE1>");
            int end = response.f("</ECHOTYPE1>");
            if (start != -1 && end != -1)
            {
                // 11 is the length of <ECHOTYPE1>, so the value starts just after the opening tag.
                // It is set directly and does not pass through c's cleanup.
                l = ibp31d.a(response.a(start + 11, end));
            }
            start = response.f("<ECHOTYPE3>");
            if (start == -1)
            {
                return;
            }
            // The closing tag is searched from the opening tag onward; 12, the length of
            // </ECHOTYPE3>, keeps the closing tag in the text passed to the parser.
            end = response.a("</ECHOTYPE3>", start);
            if (end == -1)
            {
                return;
            }
            a(paths, ibp31d.a(response.a(start, end + 12)), ibp31d.a("/ECHOTYPE3/"));
        }

        protected internal ibp31d ai(ibp31d value)
        {
            if (value.b() > 0 && value.b(0) == 34)
            {
                value = ibp31d.a(value.a(1));
            }
            if (value.b() > 0 && value.b(value.b() - 1) == 34)
            {
                value = ibp31d.a(value.a(0, value.b() - 1));
            }
            ibp31d result = value;
            return result;
        }

        /// <summary>Sets an individual field in the request.</summary>
        /// <param name='index'>Index of the field requested.</param>
        /// <param name='name'>Field value to be set.</param>
        public void a(int index, ibp31d name)
        {
            // Request fields are numbered from 1, and the index is checked against the count in e;
            // any index outside that range throws error 159.
            if (index < 1 || index > e.a())
            {
                throw new ibp31cz(159);
            }
            else
            {
                e.a(index = index - 1, name);
            }
        }

        /// <summary>Retrieves an individual request field.</summary>
        /// <returns>Individual field</returns>
        public ibp31d h(int index)
        {
            if (index < 1 || index > e.a())
            {
                throw new ibp31cz(159);
            }
            ibp31d result = e.b(index = index - 1);
            return result;
        }

        /// <summary>Sets an individual field in the request.</summary>
        /// <param name='index'>Index of the field requested.</param>
        /// <param name='value'>Field value to be set.</param>
        public void b(int index, ibp31d value)
        {
            // Values are checked against the count in of, which g keeps equal to the count in e.
            if (index < 1 || index > of.a())
            {
                throw new ibp31cz(159);
            }
            else
            {
                of.a(index = index - 1, value);
            }
        }

        public ibp31d f(int index)
        {
            if (index < 1 || index > of.a())
            {
                throw new ibp31cz(159);
            }
            ibp31d result = of.b(index = index - 1);
            return result;
        }

        /// <summary>
        /// Sets the size of both the name list and the value list; a negative count throws error
        /// 159.
        /// </summary>
        public void g(int count)
        {
            if (count < 0)
            {
                throw new ibp31cz(159);
            }
            e.a(count);
            of.a(count);
        }

        public int bj()
        {
            int count = e.a();
            return count;
        }

        /// <summary>Adds a new name/value pair to the request to be sent to the Gateway.</summary>
        /// <param name='name'>Name of the pair to be added.</param>
        /// <param name='value'>Value for the pair to be added.</param>
        public void d(ibp31d name, ibp31d value)
        {
            // The new pair goes into the zero-based slot at the old count, which g has just
            // created.
            int count = bj();
            g(count + 1);
            e.a(count, name);
            of.a(count, value);
        }

        /// <summary>
        /// A parse failure raises a single error for the whole XML, while a path that cannot be
        /// read for one field is ignored and leaves that field as it was.
        /// </summary>
        public void a(ibp31d[] paths, ibp31d xml, ibp31d prefix)
        {
            ibp31bi parser = new ibp31bi(null, ((ibp31dh)this).s);
            try
            {
                parser.o();
                parser.d(true);
                parser.g(xml);
            }
            catch (ibp31ez)
            {
                throw new ibp31cz(ibp31d.a("Unable to parse response XML."));
            }
            for (int field = 0; field < 7; field++)
            {
                try
                {
                    parser.b(ibp31d.a(prefix, paths[field]));
                    c(field, parser.m());
                }
                catch (ibp31ez)
                {
                }
            }
        }

        /// <summary>
        /// f returns the gateway URL used by a2; this class returns an empty string.
        /// </summary>
        public virtual ibp31d f()
        {
            ibp31d result = ibp31d.a("");
            return result;
        }

        /// <summary>
        /// g receives the response bytes after a2 finishes; it does nothing in this class.
        /// </summary>
        internal virtual void g(byte[] response)
        {
        }

        public void a2()
        {
            string host = ibp31d.a(f());
            int pos = host.IndexOf("://");
            if (pos != -1)
            {
                host = host.Substring(pos + 3);
            }
            pos = host.LastIndexOf(":");
            int port = (pos == -1 ? 80 : int.Parse(host.Substring(pos + 1)));
            if (pos != -1)
            {
                host = host.Substring(0, pos);
            }
            IntPtr request = IntPtr.Zero;
            IntPtr response = IntPtr.Zero;
            request = ibp31fv.ics_init(0);
            ibp31fv.ics_fadd(request, "server_host", host);
            ibp31fv.ics_fadd(request, "server_port", "" + port);
            ibp31fv.ics_fadd(request, "timeout", "" + br());
            // Proxy host, user and password are added only when they are non-empty.
            if (c4().b() > 0)
            {
                ibp31fv.ics_fadd(request, "http_proxy", ibp31d.a(c4()));
            }
            if (cu().b() > 0)
            {
                ibp31fv.ics_fadd(request, "http_proxy_username", ibp31d.a(cu()));
            }
            if (dd().b() > 0)
            {
                ibp31fv.ics_fadd(request, "http_proxy_password", ibp31d.a(dd()));
            }
            pos = 1;
            // Every inherited request pair from 1 through bt() is added as a named field.
            for (; pos <= bt(); pos++)
            {
                ibp31fv.ics_fadd(request, ibp31d.a(base.j(pos)), ibp31d.a(base.i(pos)));
            }
            
            response = ibp31fv.ics_send(request);
            // When the send returns no response, both handles are released and then error 513 is
            // thrown.
            if (response == IntPtr.Zero)
            {
            	ibp31fv.ics_destroy(request);
            	ibp31fv.ics_destroy(response);
				throw new ibp31cz(513,ibp31d.a("Error sending CyberSource ICS order. Response is null."));
            }

            n = ibp31d.a("");
            StringBuilder builder = new StringBuilder();
            pos = 0;
            // The response fields are joined as name=value lines, which is the form the name/value
            // parser above splits.
            for (; pos < ibp31fv.ics_fcount(response); pos++)
            {
                builder.Append(ibp31fv.ics_fname(response, pos));
                builder.Append('=');
                builder.Append(ibp31fv.ics_fget(response, pos));
                builder.Append('\n');
            }
            n = ibp31d.a(builder.ToString());
            // Both handles are released before g receives the text, so g works only with the
            // copied bytes.
            ibp31fv.ics_destroy(request);
            ibp31fv.ics_destroy(response);
            g(n.d());
        }

        public ibp31d bq()
        {
            ibp31d result = ibp31au.b(ob);
            return result;
        }

        public void ag(ibp31d secret)
        {
            ob = ibp31au.b(secret);
        }

        /// <summary>
        /// The AIMHashSecret setting is handled here, and every other setting goes to the base
        /// class. The no-argument check on the setting chooses between returning the stored secret
        /// through bq and storing setting.c() through ag, which returns ibp31dh.d.
        /// </summary>
        protected internal override ibp31d a4(ibp31k setting)
        {
            ibp31d result;
            if (setting.a(ibp31d.a("AIMHashSecret")))
            {
                if (setting.a())
                {
                    result = bq();
                }
                else
                {
                    ag(setting.c());
                    result = ibp31dh.d;
                }
            }
            else
            {
                result = base.a4(setting);
            }
            return result;
        }
    }
}
