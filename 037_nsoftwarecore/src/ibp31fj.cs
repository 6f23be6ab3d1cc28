/*
 * Manages one TCP connection that can go through an HTTP CONNECT, SOCKS4, SOCKS4a or SOCKS5 proxy,
 * and can switch to SSL before it reports itself connected. A connect runs through f and then
 * a(bool,bool), which points the socket wrapper r at the proxy or at the remote host. e(ibp31ez)
 * handles the result of opening the socket and e(byte[],bool) handles each piece of received data;
 * between them they drive the proxy handshake until OnTunnelEstablished starts SSL or fires the
 * connected event. connectionState (0 idle, 1 connecting, 2 connected, 3 closing) decides which
 * settings may change and where incoming data goes. Most entry points lock base.s, and an event
 * raised on a thread other than ev is queued through eventDispatcher while the caller waits in cs.
 */
using System;

namespace nsoftware.core
{
    /// <summary>
    /// Implements ibp31b and ibp31d as well as the event interfaces, so StartSsl can hand this
    /// object to ibp31x both as the SSL owner and as an ibp31d.
    /// </summary>
    class ibp31fj : ibp31ff, ibp31b, ibp31a3, ibp31ax, ibp31d
    {
        /// <summary>
        /// SOCKS address-type codes set in the static constructor: 1 marks a four-byte IPv4 address
        /// and 3 a length-prefixed domain name. EncodeSocksAddress writes one of them as the first
        /// byte of its result.
        /// </summary>
        private static byte socksAddressIPv4;
        private static byte socksAddressDomain;
        private static nsoftware.core.j2cs.ibp31d httpVersion;
        /// <summary>
        /// Texts for failed proxy replies. The SOCKS5 table is indexed by the reply code itself (1
        /// to 8), the SOCKS4 table by the code minus 90 (91 to 93). Codes outside a table get a
        /// generic text.
        /// </summary>
        private static nsoftware.core.j2cs.ibp31d[] socks5ReplyMessages;
        private static nsoftware.core.j2cs.ibp31d[] socks4ReplyMessages;
        /// <summary>
        /// 0 idle, 1 connecting, 2 connected, 3 closing. It is set by a(bool,bool), StartSsl, d and
        /// b, and the setters check it to refuse changes while a connection is being opened or is
        /// open.
        /// </summary>
        private int connectionState = 0;
        /// <summary>
        /// SOCKS5 handshake step: 1 waits for the method choice, 2 for the username/password
        /// result, 3 for a request reply header and 4 for the rest of the reply address. It is 0
        /// after a rejected step.
        /// </summary>
        private int socks5State = 0;
        /// <summary>
        /// 1 when a(bool,bool) blocks until connectionState changes, 2 when it returns at once. A
        /// handshake failure resets connectionState to 0 only in the blocking mode.
        /// </summary>
        private int waitMode;
        /// <summary>
        /// Receive settings kept here so they can be set before connecting. The setters pass them
        /// to r only while connected, and OnTunnelEstablished applies eol, maxLineLength and
        /// acceptData once the tunnel is up.
        /// </summary>
        private bool acceptData = true;
        private byte[] eol = ibp31dh.b;
        private int maxLineLength = 2048;
        private bool lineMode;
        private int remotePort;
        private nsoftware.core.j2cs.ibp31d remoteHost = ibp31dh.d;
        /// <summary>
        /// Proxy settings: 0 means no proxy, and the setters accept changes only while idle or
        /// closing.
        /// </summary>
        private int firewallType = 0;
        private int firewallPort;
        private nsoftware.core.j2cs.ibp31d firewallHost = ibp31dh.d;
        private nsoftware.core.j2cs.ibp31d firewallUser = ibp31dh.d;
        private nsoftware.core.j2cs.ibp31d firewallPassword = ibp31dh.d;
        private nsoftware.core.j2cs.ibp31d proxyAuthorization = ibp31dh.d;
        private byte[] extraConnectHeaders = ibp31dh.b;
        /// <summary>
        /// Gathers pieces of the HTTP proxy's status line when it arrives in more than one
        /// incomplete chunk.
        /// </summary>
        private ibp31bl lineBuffer = new ibp31bl();
        private nsoftware.core.j2cs.ibp31d boundHost = ibp31dh.d;
        private int boundPort;
        /// <summary>
        /// Address text built from a SOCKS5 reply. It stays null in connect mode, which tells
        /// OnSocks5ReplyAddress to skip parsing.
        /// </summary>
        private nsoftware.core.j2cs.ibp31d pendingAddress;
        /// <summary>
        /// Socket wrapper that receives the connect, disconnect, send and setting calls of this
        /// class.
        /// </summary>
        protected internal ibp31f3 r;
        /// <summary>
        /// First complete line of the HTTP proxy response. It is null until that line arrives and
        /// is reset before each CONNECT is sent.
        /// </summary>
        private byte[] httpStatusLine;
        /// <summary>
        /// Queues event calls for the thread ev when they are raised on another thread; cs waits
        /// for a queued call to finish.
        /// </summary>
        private ibp31co eventDispatcher;
        private bool fireStatusFromMainThread;
        /// <summary>
        /// Native certificate context owned by bh, which frees it before replacing it.
        /// </summary>
        internal unsafe ibp31ce* ak;
        internal int ar;
        /// <summary>
        /// Created once in the constructor and passed to each SSL handshake that StartSsl begins.
        /// </summary>
        private System.AsyncCallback handshakeCallback;
        /// <summary>
        /// Owner handed to ibp31x. The first time StartSsl runs it becomes this object if no owner
        /// was set.
        /// </summary>
        private ibp31b sslOwner;
        private ibp31a3 sslEventSink;
        private ibp31fm eventSink;
        private bool firewallListener = false;
        private bool synchronizeEvents = false;
        /// <summary>
        /// Subject name of the selected certificate. bh fills it from ak, bn sets it, and
        /// certificateStore receives it by reference.
        /// </summary>
        internal string af = nsoftware.core.j2cs.ibp31d.a(ibp31dh.d);
        /// <summary>
        /// Certificate store name, set through a8 and passed to certificateStore with the subject
        /// af.
        /// </summary>
        internal string ag = "My";
        internal string ah = nsoftware.core.j2cs.ibp31d.a(ibp31dh.d);
        internal int ai = 0;
        /// <summary>
        /// Bytes of "*". When am matches these bytes, FireSslServerAuthentication accepts any
        /// server certificate.
        /// </summary>
        internal byte[] aj = ibp31au.b(nsoftware.core.j2cs.ibp31d.a("*"));
        private ibp31ef certificateStore = new ibp31ef();
        /// <summary>
        /// am holds the certificate bytes the caller is ready to accept; an and gr keep the
        /// certificate and status text last accepted in FireSslServerAuthentication.
        /// </summary>
        internal byte[] am = ibp31dh.b;
        internal byte[] an = ibp31dh.b;
        internal string gr = nsoftware.core.j2cs.ibp31d.a(ibp31dh.d);
        /// <summary>
        /// ap and aq are read and written through the SSLEnabledProtocols and SSLCipherStrength
        /// options; ar is read and written through SSLSecurityFlags.
        /// </summary>
        internal int ap = 255;
        internal int aq = 40;
        internal string @as = nsoftware.core.j2cs.ibp31d.a(ibp31dh.d);
        /// <summary>
        /// SSL negotiation progress. OnTunnelEstablished acts on 0, 1 and 2. While av is 2,
        /// e(byte[],bool) routes data to the virtual a(byte[],bool,byte[][]). The handshake outcome
        /// sets 3, which ends the wait in StartSsl.
        /// </summary>
        protected internal int av = 0;
        /// <summary>
        /// Requested SSL start mode. Just before each connect, b turns it into gv. The default 3
        /// keeps the connection plain, and the constructor sets 0 for owners that take SSL events.
        /// </summary>
        private int sslStartMode = 3;
        protected internal int gv = 3;
        private bool sslClientMode = true;
        /// <summary>
        /// While null, the next data received after connecting goes to base.q.i instead of the data
        /// event.
        /// </summary>
        internal nsoftware.core.j2cs.ibp31d a0 = ibp31dh.d;
        /// <summary>
        /// An owner that implements ibp31fm receives connection events. An owner that implements
        /// ibp31a3 receives SSL events and switches sslStartMode to 0, which b later turns into
        /// immediate SSL (gv 1). r wraps the given socket and is given this object and the shared
        /// lock object.
        /// </summary>
        public ibp31fj(object owner, System.Net.Sockets.Socket socket, object syncObject) : base(syncObject)
        {
            if (owner is ibp31fm)
            {
                eventSink = (ibp31fm)owner;
            }
            eventDispatcher = new ibp31co(this);
            handshakeCallback = new System.AsyncCallback(OnSslHandshakeComplete);
            if (owner is ibp31a3)
            {
                sslEventSink = (ibp31a3)owner;
                sslStartMode = 0;
            }
            r = new ibp31el(this, socket, syncObject);
        }
        /// <summary>
        /// Named options. When option.a() is true the call is a read, answered with the current
        /// value as text. When it is false the call is a write, taking its value from option.b(),
        /// c(), d() or f(), and the result is ibp31dh.d. Names not matched here go to base.a4.
        /// HF12FireFromMasterThread, MustUseThreadPool and SocketTraceParams can only be written;
        /// reading them returns ibp31dh.d.
        /// </summary>
        protected internal override nsoftware.core.j2cs.ibp31d a4(ibp31k option)
        {
            nsoftware.core.j2cs.ibp31d result;
            if (option.a(nsoftware.core.j2cs.ibp31d.a("FirewallListener")))
            {
                if (!option.a())
                {
                    d(option.d());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + cz());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("TcpNoDelay")))
            {
                if (!option.a())
                {
                    e(option.d());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + c6());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("InBufferSize")))
            {
                if (!option.a())
                {
                    z(option.b());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + cw());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("OutBufferSize")))
            {
                if (!option.a())
                {
                    y(option.b());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + c7());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("MaxLineLength")))
            {
                if (!option.a())
                {
                    t(option.b());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + c9());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("SocketHandle")))
            {
                if (!option.a())
                {
                    a((object)option.c());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + cy());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("SynchronizeEvents")))
            {
                if (!option.a())
                {
                    // Only stored here. f and PrepareConnect read it to tie event firing to the
                    // thread that connects.
                    synchronizeEvents = option.d();
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + synchronizeEvents);
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("hf13FireConnectionStatusFromMainThread")))
            {
                if (!option.a())
                {
                    // Read by a(description, error) to decide whether status events are queued to
                    // ev or fired on the calling thread.
                    fireStatusFromMainThread = option.d();
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + fireStatusFromMainThread);
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("LocalHost")))
            {
                if (!option.a())
                {
                    a5(option.f());
                    result = ibp31dh.d;
                }
                else
                {
                    result = cv();
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("HF12FireFromMasterThread")))
            {
                if (!option.a())
                {
                    k(option.d());
                    result = ibp31dh.d;
                }
                else
                {
                    result = ibp31dh.d;
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("MustUseThreadPool")))
            {
                if (!option.a())
                {
                    r.hs = option.d();
                    result = ibp31dh.d;
                }
                else
                {
                    result = ibp31dh.d;
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("SocketTraceParams")))
            {
                if (!option.a())
                {
                    SetSocketTraceParams(nsoftware.core.j2cs.ibp31d.a(option.f()));
                    result = ibp31dh.d;
                }
                else
                {
                    result = ibp31dh.d;
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("SSLProvider")))
            {
                if (!option.a())
                {
                    a7(option.c());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(ibp31dh.d, a9());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("SSLCipherStrength")))
            {
                if (!option.a())
                {
                    ba(option.b());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + bb());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("SSLEnabledProtocols")))
            {
                if (!option.a())
                {
                    bc(option.b());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + bd());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("SSLSecurityFlags")))
            {
                if (!option.a())
                {
                    be(option.b());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + bf());
                }
            }
            else if (option.a(nsoftware.core.j2cs.ibp31d.a("SSLClientMode")))
            {
                if (!option.a())
                {
                    h(option.d());
                    result = ibp31dh.d;
                }
                else
                {
                    result = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(ibp31dh.d) + a6());
                }
            }
            else
            {
                result = base.a4(option);
            }
            return result;
        }
        /// <summary>
        /// Runs base.ao and then calls eventDispatcher.b when no event thread ev is set. f calls
        /// this after a timed connect while synchronizeEvents is on.
        /// </summary>
        internal void ao()
        {
            base.ao();
            if (ev == null)
            {
                eventDispatcher.b();
            }
        }
        /// <summary>
        /// The finally block runs even when base.a5 throws. On the event thread it calls r.o and
        /// eventDispatcher.b, then throws any stored error et, which replaces an exception already
        /// leaving base.a5.
        /// </summary>
        internal override void a5(int timeout)
        {
            try
            {
                base.a5(timeout);
            }
            finally
            {
                if (System.Threading.Thread.CurrentThread == ev)
                {
                    r.o();
                    eventDispatcher.b();
                    if (et != null)
                    {
                        throw et;
                    }
                }
            }
        }
        public bool dc()
        {
            bool value = lineMode;
            return value;
        }
        /// <summary>
        /// lineMode reaches r at once only while connected (state 2); in any other state only the
        /// field changes.
        /// </summary>
        public void g(bool value)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                lineMode = value;
                if (connectionState == 2)
                {
                    r.a(value);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// Allowed only while idle or closing; any other state throws ibp31c3 with 211. When true,
        /// SOCKS5 sends BIND instead of CONNECT after authentication.
        /// </summary>
        public void d(bool value)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 0 || connectionState == 3)
                {
                    firewallListener = value;
                }
                else
                {
                    throw new ibp31c3(211);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public bool cz()
        {
            bool value = firewallListener;
            return value;
        }
        private void SetSocketTraceParams(string parameters)
        {
            r.c(parameters);
        }
        /// <summary>
        /// Refused with 212 while connecting or connected. b copies sslStartMode into gv at the
        /// start of each connect, so a later change takes effect on the next connect.
        /// </summary>
        public void s(int value)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 1 || connectionState == 2)
                {
                    throw new ibp31c3(212);
                }
                sslStartMode = value;
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public int c5()
        {
            int value = sslStartMode;
            return value;
        }
        /// <summary>
        /// Examples: sslStartMode 0 gives gv 1, so OnTunnelEstablished starts SSL at once. 2 keeps
        /// gv 2, so SSL depends on av. 3 keeps gv 3, so no SSL starts.
        /// </summary>
        internal virtual void b()
        {
            gv = sslStartMode == 0 ? 1 : sslStartMode;
        }
        public bool a6()
        {
            bool value = sslClientMode;
            return value;
        }
        public void h(bool value)
        {
            sslClientMode = value;
        }
        /// <summary>
        /// The value passes through ibp31au.c before it is stored, and "*" is replaced by a fixed
        /// provider name.
        /// </summary>
        public void a7(nsoftware.core.j2cs.ibp31d provider)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                @as = nsoftware.core.j2cs.ibp31d.a(ibp31au.c(provider));
                if (@as.Equals("*"))
                {
                    @as = "Microsoft Unified Security Protocol Provider";
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public nsoftware.core.j2cs.ibp31d a9()
        {
            nsoftware.core.j2cs.ibp31d value = nsoftware.core.j2cs.ibp31d.a(@as);
            return value;
        }
        /// <summary>
        /// f stores ibp31au.g(value) and c stores a slice taken through ibp31au.c; either becomes
        /// am, which is checked against the server certificate during authentication.
        /// </summary>
        public void f(byte[] value)
        {
            am = ibp31au.g(value);
        }
        public void c(byte[] value, int offset, int length)
        {
            am = ibp31au.c(value, offset, length);
        }
        public byte[] cr()
        {
            byte[] value = am;
            return value;
        }
        private void SetAcceptedCertificate(byte[] value)
        {
            an = value;
        }
        public byte[] c3()
        {
            byte[] value = an;
            return value;
        }
        private void SetAcceptedCertificateStatus(nsoftware.core.j2cs.ibp31d value)
        {
            gr = nsoftware.core.j2cs.ibp31d.a(value);
        }
        public nsoftware.core.j2cs.ibp31d c0()
        {
            nsoftware.core.j2cs.ibp31d value = nsoftware.core.j2cs.ibp31d.a(gr);
            return value;
        }
        public void ba(int value)
        {
            aq = value;
        }
        public int bb()
        {
            int value = aq;
            return value;
        }
        public void bc(int value)
        {
            ap = value;
        }
        public int bd()
        {
            int value = ap;
            return value;
        }
        public void be(int value)
        {
            ar = value;
        }
        public int bf()
        {
            int value = ar;
            return value;
        }
        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool bg()
        {
            bool value = false;
            return value;
        }
        /// <summary>
        /// Releases the previous native context with CertFreeCertificateContext, then takes a
        /// duplicate of the new handle, so ak holds its own reference. A null argument leaves ak
        /// null and af set back to ibp31dh.d.
        /// </summary>
        public unsafe void bh(object certificate)
        {
            af = nsoftware.core.j2cs.ibp31d.a(ibp31dh.d);
            if ((IntPtr)(void*)ak != IntPtr.Zero)
            {
                ibp31ef.CertFreeCertificateContext((IntPtr)(void*)ak);
            }
            ak = certificate == null ? null : (ibp31ce*)(void*)(IntPtr)ibp31ef.CertDuplicateCertificateContext((IntPtr)certificate);
            if ((IntPtr)(void*)ak != IntPtr.Zero)
            {
                // The subject name is written by CertNameToStr into a 1001-char buffer, and af is
                // updated only when that call returns nonzero.
                char[] nameBuffer = new char[1001];
                fixed(char* namePointer = &nameBuffer[0])
                {
                    if (ibp31ef.CertNameToStr((*ak).a, ref (*(*ak).d).g, 536870915U, namePointer, nameBuffer.Length) != 0)
                    {
                        af = new string(namePointer);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the ak pointer boxed as IntPtr; it is zero when no certificate is held, which cx
        /// tests.
        /// </summary>
        public unsafe object bi()
        {
            object value = (IntPtr)(void*)ak;
            return value;
        }
        public void bj(byte[] value)
        {
            a8(ibp31au.b(value));
        }
        public void b(byte[] value, int offset, int length)
        {
            a8(ibp31au.b(value, offset, length));
        }
        /// <summary>
        /// Stores the store name, with null becoming ibp31dh.d. It then asks certificateStore to
        /// resolve the certificate again for the current subject af, which is passed by reference
        /// and so may be rewritten.
        /// </summary>
        public void a8(nsoftware.core.j2cs.ibp31d store)
        {
            ag = nsoftware.core.j2cs.ibp31d.a(store == null ? ibp31dh.d : store);
            certificateStore.a((ibp31a8)this, nsoftware.core.j2cs.ibp31d.a(ag), ref af, true);
        }
        public byte[] bk()
        {
            byte[] value = ibp31au.b(nsoftware.core.j2cs.ibp31d.a(ag));
            return value;
        }
        public void a9(nsoftware.core.j2cs.ibp31d value)
        {
            ah = nsoftware.core.j2cs.ibp31d.a(value);
        }
        public nsoftware.core.j2cs.ibp31d bl()
        {
            nsoftware.core.j2cs.ibp31d value = nsoftware.core.j2cs.ibp31d.a(ah);
            return value;
        }
        public void u(int value)
        {
            ai = value;
        }
        public int bm()
        {
            int value = ai;
            return value;
        }
        /// <summary>
        /// Same lookup as a8, but here the subject changes and the store name stays.
        /// </summary>
        public void bn(nsoftware.core.j2cs.ibp31d subject)
        {
            af = nsoftware.core.j2cs.ibp31d.a(subject == null ? ibp31dh.d : subject);
            certificateStore.a((ibp31a8)this, nsoftware.core.j2cs.ibp31d.a(ag), ref af, true);
        }
        public nsoftware.core.j2cs.ibp31d bo()
        {
            nsoftware.core.j2cs.ibp31d value = nsoftware.core.j2cs.ibp31d.a(af);
            return value;
        }
        /// <summary>
        /// Gets the encoded certificate by loading the current handle into a new ibp31ci; gives
        /// ibp31dh.b when no certificate is selected.
        /// </summary>
        public byte[] cx()
        {
            ibp31ci certificate;
            byte[] encoded;
            if ((IntPtr)bi() != IntPtr.Zero)
            {
                certificate = new ibp31ci(null, base.s);
                certificate.a(bi());
                encoded = certificate.k();
            }
            else
            {
                encoded = ibp31dh.b;
            }
            return encoded;
        }
        public void d(byte[] value)
        {
            if (value != null)
            {
                this.a(value, 0, value.Length);
            }
            else
            {
                bh(null);
            }
        }
        /// <summary>
        /// Parses the encoded bytes into an ibp31ci and selects its handle through bh; null clears
        /// the selection.
        /// </summary>
        public void a(byte[] value, int offset, int length)
        {
            if (value != null)
            {
                ibp31ci certificate = new ibp31ci(null, base.s);
                certificate.a(value, offset, length);
                bh(certificate.d());
            }
            else
            {
                bh(null);
            }
        }
        /// <summary>
        /// Adopting an existing socket handle is allowed only when idle (state 0). Unlike the proxy
        /// and host setters, it is refused while closing (3) too.
        /// </summary>
        public void a(object handle)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState != 0)
                {
                    throw new ibp31c3(211);
                }
                r.a(handle);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// The handle is reported only while connected; any other state gives null.
        /// </summary>
        public object cy()
        {
            object handle;
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                handle = connectionState == 2 ? r.i() : null;
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
            return handle;
        }
        /// <summary>
        /// Sets the remote host and port, which throws unless idle or closing, and then connects
        /// through f(true).
        /// </summary>
        public void b(nsoftware.core.j2cs.ibp31d host, int port)
        {
            a2(host);
            x(port);
            f(true);
        }
        public nsoftware.core.j2cs.ibp31d c4()
        {
            nsoftware.core.j2cs.ibp31d value = firewallHost;
            return value;
        }
        public void a6(nsoftware.core.j2cs.ibp31d host)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 0 || connectionState == 3)
                {
                    firewallHost = host != null ? host : ibp31dh.d;
                }
                else
                {
                    throw new ibp31c3(211);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public int da()
        {
            int value = firewallPort;
            return value;
        }
        public void w(int port)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 0 || connectionState == 3)
                {
                    firewallPort = port;
                }
                else
                {
                    throw new ibp31c3(211);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public int de()
        {
            int value = firewallType;
            return value;
        }
        /// <summary>
        /// The default port is filled in only while firewallPort is 0. Example: v(1) gives 80 and
        /// v(3) gives 1080, and a later v(1) keeps 1080 because the port is no longer 0. Types
        /// follow the dispatch in e(ibp31ez): 1 HTTP CONNECT, 2 SOCKS4, 3 SOCKS5, 4 SOCKS4a.
        /// </summary>
        public void v(int type)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 0 || connectionState == 3)
                {
                    firewallType = type;
                    if (firewallPort == 0)
                    {
                        firewallPort = type == 1 ? 80 : 1080;
                    }
                }
                else
                {
                    throw new ibp31c3(211);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// Rebuilt after each change of user or password. When both are of length 0, no header is
        /// sent. Otherwise "user:password" is run through ibp31br, and the result becomes the value
        /// of the Proxy-authorization line in SendHttpConnect. The SOCKS requests use the raw user
        /// and password fields instead.
        /// </summary>
        private void UpdateProxyAuthorization()
        {
            if (firewallUser.b() == 0 && firewallPassword.b() == 0)
            {
                proxyAuthorization = ibp31dh.d;
            }
            else
            {
                ibp31br encoder = new ibp31br(null, new object());
                encoder.ff = 1;
                encoder.a(ibp31au.b(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(firewallUser, nsoftware.core.j2cs.ibp31d.a(":")), firewallPassword)));
                try
                {
                    encoder.d(4);
                }
                catch (ibp31ez)
                {
                }
                proxyAuthorization = ibp31au.a(encoder.l());
            }
        }
        public nsoftware.core.j2cs.ibp31d cu()
        {
            nsoftware.core.j2cs.ibp31d value = firewallUser;
            return value;
        }
        public void a4(nsoftware.core.j2cs.ibp31d user)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 0 || connectionState == 3)
                {
                    firewallUser = user != null ? user : ibp31dh.d;
                    UpdateProxyAuthorization();
                }
                else
                {
                    throw new ibp31c3(211);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public nsoftware.core.j2cs.ibp31d dd()
        {
            nsoftware.core.j2cs.ibp31d value = firewallPassword;
            return value;
        }
        public void a3(nsoftware.core.j2cs.ibp31d password)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 0 || connectionState == 3)
                {
                    firewallPassword = password != null ? password : ibp31dh.d;
                    UpdateProxyAuthorization();
                }
                else
                {
                    throw new ibp31c3(211);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// The local bind address goes straight to r; the call is refused with 1119 while
        /// connecting or connected.
        /// </summary>
        public void a5(nsoftware.core.j2cs.ibp31d host)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 0 || connectionState == 3)
                {
                    r.a(nsoftware.core.j2cs.ibp31d.a(ibp31au.c(host)));
                }
                else
                {
                    throw new ibp31c3(1119);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// While connected, if a SOCKS5 BIND has reported a bound address, that address is
        /// returned; otherwise the result is r's local address.
        /// </summary>
        public nsoftware.core.j2cs.ibp31d cv()
        {
            nsoftware.core.j2cs.ibp31d host;
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                host = connectionState == 2 && boundHost.b() > 0 ? boundHost : r.g();
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
            return host;
        }
        public void a2(nsoftware.core.j2cs.ibp31d host)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 0 || connectionState == 3)
                {
                    remoteHost = ibp31au.c(host);
                }
                else
                {
                    throw new ibp31c3(101);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public nsoftware.core.j2cs.ibp31d bp()
        {
            nsoftware.core.j2cs.ibp31d value = remoteHost;
            return value;
        }
        public void x(int port)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (connectionState == 0 || connectionState == 3)
                {
                    remotePort = port;
                }
                else
                {
                    throw new ibp31c3(100);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public int c8()
        {
            int value = remotePort;
            return value;
        }
        /// <summary>
        /// Called by f only for timed connects. It runs ae, ties events to the current thread when
        /// synchronizeEvents is set, and clears av so SSL negotiation starts fresh.
        /// </summary>
        private void PrepareConnect()
        {
            ae();
            if (synchronizeEvents)
            {
                base.a(System.Threading.Thread.CurrentThread);
            }
            av = 0;
        }
        /// <summary>
        /// resetTimer is true when a timeout eu is set and base.e is 0. Only then does
        /// PrepareConnect run, and in that case the finally puts base.e back to 0, and calls ao
        /// when events are synchronized, even if connecting fails. Connecting again while
        /// connecting throws 1105, and while connected throws 104. Any nonzero eu makes
        /// a(bool,bool) block.
        /// </summary>
        public void f(bool connect)
        {
            bool resetTimer;
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                resetTimer = eu > 0 && base.e == 0;
                if (connect)
                {
                    if (connectionState == 1)
                    {
                        throw new ibp31c3(1105);
                    }
                    else if (connectionState == 2)
                    {
                        throw new ibp31c3(104);
                    }
                    else if (resetTimer)
                    {
                        PrepareConnect();
                    }
                    else
                    {
                        av = 0;
                    }
                }
                try
                {
                    a(connect, eu != 0);
                }
                finally
                {
                    if (resetTimer)
                    {
                        base.e = 0;
                        if (synchronizeEvents)
                        {
                            ao();
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// With a proxy, the TCP connection goes to firewallHost:firewallPort, and
        /// remoteHost:remotePort is sent later in the proxy handshake; without one it goes straight
        /// to the remote host. Example: type 3, proxy port 1080 and remote port 443 open the socket
        /// on 1080 and carry 443 in the SOCKS5 CONNECT.
        /// </summary>
        internal void a(bool connect, bool wait)
        {
            if (connect)
            {
                b();
                if (firewallType != 0)
                {
                    r.b(nsoftware.core.j2cs.ibp31d.a(firewallHost));
                    r.d(firewallPort);
                }
                else
                {
                    r.b(nsoftware.core.j2cs.ibp31d.a(remoteHost));
                    r.d(remotePort);
                }
                // State 1, a cleared error through base.f(null) and r.c(true), the call i uses for
                // acceptData, are all set before r.a starts the connect. OnTunnelEstablished turns
                // delivery off again.
                connectionState = 1;
                base.f(null);
                r.c(true);
            }
            else
            {
                // Disconnecting while idle only asks r to close without waiting, and leaves the
                // state unchanged.
                if (connectionState == 0)
                {
                    r.a(false, false);
                    return;
                }
                connectionState = 3;
                if (acceptData)
                {
                    r.o();
                }
            }
            waitMode = wait ? 1 : 2;
            // startState is the value the wait loop must leave: 1 for a connect, 3 for a
            // disconnect. d, b or a failure change it.
            int startState = connectionState;
            try
            {
                r.a(connect, wait);
            }
            catch (ibp31ez ex)
            {
                connectionState = 0;
                throw ex;
            }
            // Blocking mode pumps dg until connectionState moves. If dg fails, the state goes back
            // to 0 and r is closed without waiting before the error is rethrown.
            if (waitMode == 1)
            {
                while (startState == connectionState)
                {
                    try
                    {
                        dg();
                    }
                    catch (ibp31ez ex)
                    {
                        connectionState = 0;
                        r.a(false, false);
                        throw ex;
                    }
                }
            }
        }
        public bool c2()
        {
            bool connected = connectionState == 2;
            return connected;
        }
        /// <summary>
        /// acceptData reaches r at once only while connected; otherwise OnTunnelEstablished applies
        /// it.
        /// </summary>
        public void i(bool value)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                acceptData = value;
                if (connectionState == 2)
                {
                    r.c(value);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public bool ct()
        {
            bool value = acceptData;
            return value;
        }
        public void e(byte[] value)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                eol = ibp31au.g(value);
                if (connectionState == 2)
                {
                    r.c(eol);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// Applies the three line settings together while delivery is paused, then restores the
        /// previous acceptData. Monitor locks are reentrant, so the nested setters take base.s
        /// again without blocking.
        /// </summary>
        public void a(byte[] lineEnd, int lineLength, bool mode)
        {
            bool previousAcceptData;
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                previousAcceptData = ct();
                i(false);
                e(lineEnd);
                t(lineLength);
                g(mode);
                i(previousAcceptData);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public byte[] c1()
        {
            byte[] value = eol;
            return value;
        }
        /// <summary>
        /// Sends the range in pieces of at most chunkSize bytes. Example: a length of 150000 with
        /// chunkSize 65536 goes out as 65536, 65536 and 18928. A length of 0 sends nothing.
        /// </summary>
        internal void a(byte[] buffer, int offset, int length, int flags, int chunkSize)
        {
            int chunk;
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                while (length > 0)
                {
                    // The state is checked before each piece, so a connection lost midway throws
                    // 1117 after earlier pieces were already handed to r.
                    if (connectionState != 2)
                    {
                        throw new ibp31c3(1117);
                    }
                    chunk = length > chunkSize ? chunkSize : length;
                    r.b(buffer, offset, chunk, flags);
                    offset += chunk;
                    length -= chunk;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// Both overloads use pieces of 65536 bytes.
        /// </summary>
        internal void b(byte[] buffer, int flags)
        {
            a(buffer, 0, buffer.Length, flags, 65536);
        }
        internal void a(byte[] buffer, int offset, int length, int flags)
        {
            a(buffer, offset, length, flags, 65536);
        }
        public void t(int value)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                maxLineLength = value;
                if (connectionState == 2)
                {
                    r.b(value);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public int c9()
        {
            int value = maxLineLength;
            return value;
        }
        /// <summary>
        /// TcpNoDelay goes to r without any state check; c6 reads it back from r instead of from a
        /// field.
        /// </summary>
        public void e(bool value)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                r.b(value);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public bool c6()
        {
            bool value = r.h();
            return value;
        }
        /// <summary>
        /// Buffer sizes go to r in any state and are read back from r; both setters are virtual.
        /// </summary>
        public virtual void z(int size)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                r.a(size);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public int cw()
        {
            int value = r.r();
            return value;
        }
        public virtual void y(int size)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                r.c(size);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public int c7()
        {
            int value = r.k();
            return value;
        }
        /// <summary>
        /// Stores the timeout eu, which f uses to choose blocking mode, then calls ibp31p.a on
        /// base.s, the object that cs waits on.
        /// </summary>
        public override void bq(int timeout)
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                eu = timeout;
                nsoftware.core.j2cs.ibp31p.a(base.s);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        public override int br()
        {
            int value = eu;
            return value;
        }
        /// <summary>
        /// Sends the request line "CONNECT host:port HTTP/1.0" followed by ibp31dh.g, then a
        /// Proxy-authorization line when proxyAuthorization is set, then extraConnectHeaders as
        /// given, and last ibp31dh.k. Example: remoteHost h and remotePort 443 give "CONNECT h:443
        /// HTTP/1.0".
        /// </summary>
        private void SendHttpConnect()
        {
            nsoftware.core.j2cs.ibp31d request = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a("CONNECT "), remoteHost), nsoftware.core.j2cs.ibp31d.a(":"))) + remotePort + " "), httpVersion), ibp31dh.g), (proxyAuthorization.b() > 0 ? nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a("Proxy-authorization: basic "), proxyAuthorization), ibp31dh.g) : ibp31dh.d));
            r.b(ibp31au.b(nsoftware.core.j2cs.ibp31d.a(request.ToString())));
            if (extraConnectHeaders.Length > 0)
            {
                r.b(extraConnectHeaders);
            }
            r.b(ibp31dh.k);
        }
        /// <summary>
        /// Until httpStatusLine is set, incomplete pieces are buffered in lineBuffer, and the first
        /// complete line becomes the status line with a trailing byte 13 removed and any buffered
        /// pieces in front. After that, complete lines are headers, and only the line that ends the
        /// headers (empty, or starting with 13) is acted on.
        /// </summary>
        private void OnHttpProxyData(byte[] line, bool complete)
        {
            if (httpStatusLine == null)
            {
                if (complete)
                {
                    int length = line.Length;
                    if (line[line.Length - 1] == 13)
                    {
                        length--;
                        httpStatusLine = lineBuffer.a(line, 0, length).e();
                    }
                    else
                    {
                        httpStatusLine = lineBuffer.a() == 0 ? line : (lineBuffer.c(line).e());
                    }
                }
                else
                {
                    lineBuffer.c(line);
                }
            }
            else if (complete)
            {
                if (line.Length == 0 || line[0] == 13)
                {
                    try
                    {
                        // Byte 9 is the first digit of the status code in a line such as "HTTP/1.0
                        // 200 ...", so any 2xx code opens the tunnel. Other codes raise error 118
                        // with the status text.
                        if (httpStatusLine[9] == 50)
                        {
                            OnTunnelEstablished();
                        }
                        else
                        {
                            throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a("Firewall error. "), ibp31au.e(httpStatusLine)), nsoftware.core.j2cs.ibp31d.a(".")));
                        }
                    }
                    catch (Exception)
                    {
                        throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a("Firewall error. "), ibp31au.e(httpStatusLine)), nsoftware.core.j2cs.ibp31d.a(".")));
                    }
                }
            }
        }
        /// <summary>
        /// SOCKS4 carries only an IPv4 address, so a host name is resolved here with
        /// Dns.GetHostByName and remoteHost is replaced by the text of the first address. A failed
        /// lookup throws error 118, which SendSocks4aRequest watches for.
        /// </summary>
        private void SendSocks4Request()
        {
            byte[] address = EncodeSocksAddress(remoteHost);
            if (address[0] != socksAddressIPv4)
            {
                try
                {
                    remoteHost = nsoftware.core.j2cs.ibp31d.a(System.Net.Dns.GetHostByName(nsoftware.core.j2cs.ibp31d.a(remoteHost)).AddressList[0].ToString());
                    address = EncodeSocksAddress(remoteHost);
                }
                catch (System.Exception)
                {
                    throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a("Firewall error. Only resolved ip addresses are accepted."));
                }
            }
            byte[] user = ibp31au.b(firewallUser);
            // Layout: version 4, command 1, port high byte then low byte, four address bytes, the
            // user name, then a 0 terminator. Example: port 8080 (0x1F90) puts 0x1F in byte 2 and
            // 0x90 in byte 3, and a 5-byte user name makes a 14-byte request.
            byte[] request = new byte[8 + user.Length + 1];
            request[0] = 4;
            request[1] = 1;
            request[2] = (byte)(remotePort >> 8);
            request[3] = (byte)(remotePort & 0xFF);
            // Source offset 1 skips the address-type byte of EncodeSocksAddress's result.
            nsoftware.core.j2cs.ibp31k.a(address, 1, request, 4, 4);
            nsoftware.core.j2cs.ibp31k.a(user, 0, request, 8, user.Length);
            request[request.Length - 1] = 0;
            r.b(request);
        }
        /// <summary>
        /// The reply code is byte 1, and 90 means granted. Other codes index socks4ReplyMessages at
        /// code minus 90, so 91 gives "Request rejected or failed.". Codes outside 91 to 93 throw
        /// inside the try and are reported as "&lt;not known&gt;".
        /// </summary>
        private void OnSocks4Reply(byte[] reply, bool complete)
        {
            if (reply[1] == 90)
            {
                OnTunnelEstablished();
            }
            else
            {
                nsoftware.core.j2cs.ibp31d message;
                try
                {
                    message = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(reply[1] + ": "), socks4ReplyMessages[reply[1] - 90]);
                }
                catch (System.Exception)
                {
                    message = nsoftware.core.j2cs.ibp31d.a(reply[1] + ": <not known>");
                }
                throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a("Firewall error. "), message), nsoftware.core.j2cs.ibp31d.a(".")));
            }
        }
        /// <summary>
        /// Tries plain SOCKS4 first. Only when that fails with error 118, as after a failed name
        /// lookup, does it send the SOCKS4a form, which lets the proxy resolve the name. Other
        /// errors pass through.
        /// </summary>
        private void SendSocks4aRequest()
        {
            try
            {
                SendSocks4Request();
            }
            catch (ibp31ez ex)
            {
                if (ex.b() == 118)
                {
                    byte[] user = ibp31au.b(firewallUser);
                    byte[] address = EncodeSocksAddress(remoteHost);
                    int addressLength = address.Length;
                    byte[] request = new byte[8 + user.Length + 1 + (addressLength - 2) + 1];
                    request[0] = 4;
                    request[1] = 1;
                    request[2] = (byte)(remotePort >> 8);
                    request[3] = (byte)(remotePort & 0xFF);
                    request[4] = request[5] = request[6] = 0;
                    request[7] = 1;
                    nsoftware.core.j2cs.ibp31k.a(user, 0, request, 8, user.Length);
                    request[8 + user.Length] = 0;
                    nsoftware.core.j2cs.ibp31k.a(address, 2, request, 9 + user.Length, addressLength - 2);
                    request[request.Length - 1] = 0;
                    r.b(request);
                }
                else
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Version 5 offering two methods, 0 (no authentication) and 2 (username/password). The
        /// proxy's choice comes back in byte 1 of the 2-byte reply handled in state 1.
        /// </summary>
        private void SendSocks5Greeting()
        {
            byte[] greeting = new byte[4];
            greeting[0] = 5;
            greeting[1] = 2;
            greeting[2] = 0;
            greeting[3] = 2;
            r.b(greeting);
        }
        /// <summary>
        /// Username/password exchange: version 1, then user length and bytes, then password length
        /// and bytes. Example: a 4-byte user and a 6-byte password give 3+4+6 = 13 bytes.
        /// </summary>
        private void SendSocks5Credentials()
        {
            byte[] user = ibp31au.b(firewallUser);
            byte[] password = ibp31au.b(firewallPassword);
            byte[] request = new byte[3 + user.Length + password.Length];
            request[0] = 1;
            request[1] = (byte)user.Length;
            nsoftware.core.j2cs.ibp31k.a(user, 0, request, 2, user.Length);
            request[2 + user.Length] = (byte)password.Length;
            nsoftware.core.j2cs.ibp31k.a(password, 0, request, 3 + user.Length, password.Length);
            r.b(request);
        }
        /// <summary>
        /// Host text of up to four numeric dot-separated parts gives five bytes [1, a, b, c, d].
        /// Text with a non-numeric part, more than four parts or no parts gives the domain form [3,
        /// length, name bytes], where the length is one byte taken from the host length.
        /// </summary>
        private byte[] EncodeSocksAddress(nsoftware.core.j2cs.ibp31d host)
        {
            nsoftware.core.j2cs.ibp31a tokens = new nsoftware.core.j2cs.ibp31a(host, nsoftware.core.j2cs.ibp31d.a("."));
            byte[] address = new byte[5];
            address[0] = socksAddressIPv4;
            int index = 1;
            while (tokens.c())
            {
                try
                {
                    // A fifth token switches to the domain form by setting index to 6.
                    if (index > 4)
                    {
                        index = 6;
                        break;
                    }
                    address[index++] = (byte)(System.Int32.Parse(nsoftware.core.j2cs.ibp31d.a(tokens.b())));
                }
                catch (System.FormatException)
                {
                    // index 6 marks a non-numeric part; the next token, if any, then ends the loop
                    // through the index > 4 check.
                    index = 6;
                }
            }
            byte length;
            if (index == 1 || index == 6)
            {
                length = (byte)host.b();
                address = new byte[length + 2];
                address[0] = socksAddressDomain;
                address[1] = length;
                nsoftware.core.j2cs.ibp31k.a(ibp31au.b(host), 0, address, 2, (int)length);
            }
            byte[] encoded = address;
            return encoded;
        }
        /// <summary>
        /// After authentication, r.b(5) sets up the 5-byte start of the request reply: version,
        /// code, reserved byte, address type and the first address byte. In listener mode the bound
        /// and remote fields are cleared, so OnSocks5ReplyAddress can tell the first BIND reply
        /// from the second.
        /// </summary>
        private void OnSocks5Authenticated()
        {
            pendingAddress = null;
            r.b(5);
            if (firewallListener)
            {
                boundHost = ibp31dh.d;
                boundPort = 0;
                remoteHost = ibp31dh.d;
                remotePort = 0;
                SendSocks5Bind();
            }
            else
            {
                SendSocks5Connect();
            }
        }
        /// <summary>
        /// Layout: version 5, command 1 (CONNECT), reserved 0, the encoded address, then the port
        /// high byte and low byte. Example: a 5-byte IPv4 address gives a 10-byte request.
        /// </summary>
        private void SendSocks5Connect()
        {
            byte[] address = EncodeSocksAddress(remoteHost);
            int addressLength = address.Length;
            byte[] request = new byte[addressLength + 5];
            request[0] = 5;
            request[1] = 1;
            request[2] = 0;
            nsoftware.core.j2cs.ibp31k.a(address, 0, request, 3, addressLength);
            request[3 + addressLength] = (byte)(remotePort >> 8);
            request[4 + addressLength] = (byte)(remotePort & 0xFF);
            r.b(request);
        }
        /// <summary>
        /// Command 2 (BIND) with port 0. The proxy answers twice: first with its listening address,
        /// then with the peer that connected.
        /// </summary>
        private void SendSocks5Bind()
        {
            byte[] address = EncodeSocksAddress(ibp31dh.d);
            int addressLength = address.Length;
            byte[] request = new byte[addressLength + 5];
            request[0] = 5;
            request[1] = 2;
            request[2] = 0;
            nsoftware.core.j2cs.ibp31k.a(address, 0, request, 3, addressLength);
            request[3 + addressLength] = 0;
            request[4 + addressLength] = 0;
            r.b(request);
        }
        /// <summary>
        /// The first address byte already arrived in the header, so remaining counts the rest of
        /// the address plus 2 port bytes. IPv4 needs 3 + 2 = 5, a domain name needs its length byte
        /// + 2, and IPv6 needs 15 + 2 = 17. In listener mode the partial text goes into
        /// pendingAddress; otherwise pendingAddress stays null. Unknown address types raise error
        /// 118.
        /// </summary>
        private void OnSocks5ReplyHeader(byte addressType, byte firstByte)
        {
            int remaining;
            nsoftware.core.j2cs.ibp31d prefix;
            switch (addressType)
            {
                case 1:
                    prefix = nsoftware.core.j2cs.ibp31d.a((firstByte & 0xFF) + ".");
                    remaining = 5;
                    break;
                case 3:
                    prefix = ibp31dh.d;
                    remaining = (byte)(firstByte + 2);
                    break;
                case 4:
                    prefix = nsoftware.core.j2cs.ibp31d.a(ibp31au.b((int)firstByte), nsoftware.core.j2cs.ibp31d.a(":"));
                    remaining = 17;
                    break;
                default:
                    throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a("Firewall error. "), ibp31au.e(httpStatusLine)), nsoftware.core.j2cs.ibp31d.a(".")));
            }
            if (firewallListener)
            {
                pendingAddress = prefix;
            }
            // State 4 sends the next read, of length remaining, to OnSocks5ReplyAddress.
            socks5State = 4;
            r.b(remaining);
        }
        /// <summary>
        /// In connect mode (pendingAddress null) the bound address is ignored and the tunnel opens.
        /// In listener mode the address is completed from data and the port is taken from the two
        /// bytes after it. Example for IPv4: header byte a and data [b, c, d, 4, 56] give "a.b.c.d"
        /// and port 4*256+56 = 1080.
        /// </summary>
        private void OnSocks5ReplyAddress(byte[] data)
        {
            if (pendingAddress == null)
            {
                OnTunnelEstablished();
            }
            else
            {
                int port;
                try
                {
                    int index;
                    // pendingAddress.b(".") selects the IPv4 layout, a prefix whose b() is 0
                    // selects the domain layout, and anything else selects the IPv6 layout of 15
                    // more bytes joined by ":".
                    if (pendingAddress.b("."))
                    {
                        index = 3;
                        object[] parts = new object[5];
                        parts[0] = data[0] & 0xFF;
                        parts[1] = ".";
                        parts[2] = data[1] & 0xFF;
                        parts[3] = ".";
                        parts[4] = data[2] & 0xFF;
                        pendingAddress = nsoftware.core.j2cs.ibp31d.a(pendingAddress, nsoftware.core.j2cs.ibp31d.a(System.String.Concat(parts)));
                    }
                    else if (pendingAddress.b() == 0)
                    {
                        // For a domain, every byte before the final two is the name, so index
                        // lands on the port.
                        index = data.Length - 2;
                        pendingAddress = ibp31au.a(data, 0, index);
                    }
                    else
                    {
                        for (index = 0; index < 15; index++)
                        {
                            pendingAddress = nsoftware.core.j2cs.ibp31d.a(pendingAddress, ibp31au.b((int)data[index]));
                            if (index < 14)
                            {
                                pendingAddress = nsoftware.core.j2cs.ibp31d.a(pendingAddress, nsoftware.core.j2cs.ibp31d.a(":"));
                            }
                        }
                    }
                    // The port is big-endian. Data too short for the expected layout throws, and
                    // the catch turns that into error 118.
                    port = ((data[index] & 0xFF) << 8) | (data[index + 1] & 0xFF);
                }
                catch (System.Exception)
                {
                    throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a("Firewall error. "), ibp31au.e(httpStatusLine)), nsoftware.core.j2cs.ibp31d.a(".")));
                }
                // The first BIND reply fills boundHost and goes back to state 3 for the second
                // reply, which names the peer that connected and then opens the tunnel.
                if (boundHost.b() == 0)
                {
                    boundHost = pendingAddress;
                    boundPort = port;
                    socks5State = 3;
                }
                else
                {
                    remoteHost = pendingAddress;
                    remotePort = port;
                    OnTunnelEstablished();
                }
                pendingAddress = null;
            }
        }
        /// <summary>
        /// Dispatches on socks5State. State 1 reads the chosen method from byte 1: 2 sends the
        /// credentials and 0 goes straight to the request. 255 (no acceptable method) or any other
        /// value fails with error 118.
        /// </summary>
        private void OnSocks5Data(byte[] data, bool complete)
        {
            switch (socks5State)
            {
                case 1:
                    if (data[1] == 2)
                    {
                        socks5State = 2;
                        SendSocks5Credentials();
                        break;
                    }
                    else if (data[1] == 0)
                    {
                        socks5State = 3;
                        OnSocks5Authenticated();
                        break;
                    }
                    else if (data[1] == 255)
                    {
                        socks5State = 0;
                        throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a("Firewall error. Authentication method not accepted by server."));
                    }
                    else
                    {
                        throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a("Firewall error. Authentication method not accepted by server."));
                    }
                // State 2: byte 1 of the username/password reply is 0 on success; any other value
                // fails with a message naming the user.
                case 2:
                    if (data[1] == 0)
                    {
                        socks5State = 3;
                        OnSocks5Authenticated();
                        break;
                    }
                    else
                    {
                        socks5State = 0;
                        throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a("Firewall error. User "), firewallUser), nsoftware.core.j2cs.ibp31d.a(" not accepted.")));
                    }
                // State 3: byte 1 is the reply code. 0 continues with the address type in byte 3
                // and the first address byte in byte 4. Codes 1 to 8 index socks5ReplyMessages,
                // and higher codes are reported as "Unassigned".
                case 3:
                    if (data[1] == 0)
                    {
                        OnSocks5ReplyHeader(data[3], data[4]);
                        return;
                    }
                    nsoftware.core.j2cs.ibp31d message;
                    try
                    {
                        message = nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(data[1] + ": "), socks5ReplyMessages[data[1]]);
                    }
                    catch (System.Exception)
                    {
                        message = nsoftware.core.j2cs.ibp31d.a(data[1] + ": Unassigned");
                    }
                    socks5State = 0;
                    throw new ibp31c3(118, nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a(nsoftware.core.j2cs.ibp31d.a("Firewall error."), message), nsoftware.core.j2cs.ibp31d.a(".")));
                case 4:
                    OnSocks5ReplyAddress(data);
                    break;
            }
        }
        /// <summary>
        /// Handles the result of opening the TCP connection. A failure fires "Connection status"
        /// with the error and then the failed-connect event through d. On success with a proxy,
        /// "Firewall connection status" fires and the handshake for firewallType starts; without a
        /// proxy the tunnel counts as established at once.
        /// </summary>
        internal void e(ibp31ez error)
        {
            if (error != null)
            {
                a(nsoftware.core.j2cs.ibp31d.a("Connection status"), error);
                base.f(error);
                d(et);
            }
            else
            {
                if (this.firewallType != 0)
                {
                    a(nsoftware.core.j2cs.ibp31d.a("Firewall connection status"), (ibp31ez)null);
                }
                try
                {
                    switch (firewallType)
                    {
                        case 0:
                            OnTunnelEstablished();
                            break;
                        case 1:
                            // For HTTP the terminator becomes ibp31dh.j through r.c, the call
                            // e(byte[]) uses for eol. Leftovers of an earlier status line are
                            // cleared before CONNECT is sent.
                            r.c(ibp31dh.j);
                            lineBuffer.b();
                            httpStatusLine = null;
                            SendHttpConnect();
                            break;
                        case 2:
                            // r.b gets 8, the same call t uses for maxLineLength, matching the
                            // 8-byte SOCKS4 reply; SOCKS5 starts with 2 for the method reply.
                            r.b(8);
                            SendSocks4Request();
                            break;
                        case 4:
                            r.b(8);
                            SendSocks4aRequest();
                            break;
                        case 3:
                            socks5State = 1;
                            r.b(2);
                            SendSocks5Greeting();
                            break;
                    }
                }
                catch (ibp31ez ex)
                {
                    base.f(ex);
                    if (waitMode == 1)
                    {
                        connectionState = 0;
                    }
                    try
                    {
                        r.a(false, false);
                    }
                    catch (ibp31ez)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Handles received data, which is dropped once an error is stored in et. While connected
        /// it goes to the data event c, except that while a0 is null it is handed to base.q.i, the
        /// result is kept in a0 and delivery is paused. Before that, it feeds the proxy handshake
        /// for firewallType, or the pre-SSL exchange while av is 2.
        /// </summary>
        internal void e(byte[] data, bool complete)
        {
            if (et != null)
            {
                return;
            }
            else if (connectionState == 2)
            {
                if (a0 == null)
                {
                    a0 = base.q.i(data);
                    i(false);
                }
                else
                {
                    c(data, complete);
                }
            }
            else
            {
                try
                {
                    if (av == 2)
                    {
                        // The virtual a may return bytes to send in response[0], and returns true
                        // when the exchange is finished, which leads to OnTunnelEstablished
                        // starting SSL. The base version returns true at once with no response.
                        byte[][] response = new byte[1][];
                        bool done = a(data, complete, response);
                        if (response[0] != null)
                        {
                            r.b(response[0]);
                        }
                        if (done)
                        {
                            OnTunnelEstablished();
                        }
                        return;
                    }
                    switch (firewallType)
                    {
                        // Without a proxy, data can arrive before connectionState reaches 2. The
                        // loop waits on base.s in 100 ms steps while the same socket object is
                        // current and the connection is not closing, and delivers the data again
                        // once the state becomes 2. If the socket changes or closing begins, the
                        // loop ends without delivering it.
                        case 0:
                            object socket = r.j();
                            while (socket == r.j() && connectionState != 3)
                            {
                                nsoftware.core.j2cs.ibp31p.a(base.s, 100);
                                if (connectionState == 2)
                                {
                                    e(data, complete);
                                    break;
                                }
                            }
                            break;
                        case 1:
                            OnHttpProxyData(data, complete);
                            break;
                        case 2:
                        case 4:
                            OnSocks4Reply(data, complete);
                            break;
                        case 3:
                            OnSocks5Data(data, complete);
                            break;
                    }
                }
                catch (ibp31ez ex)
                {
                    base.f(ex);
                    if (waitMode == 1)
                    {
                        connectionState = 0;
                    }
                    try
                    {
                        r.a(false, false);
                    }
                    catch (ibp31ez)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Handles the socket closing. While connecting, the close becomes a failed connect through
        /// d, with a new ibp31ez when no error is stored. While connected or closing, it fires the
        /// disconnected event through b with et. When idle, nothing fires.
        /// </summary>
        internal void c(ibp31ez error)
        {
            if (error != null)
            {
                base.f(error);
            }
            if (connectionState == 1)
            {
                d(et == null ? (new ibp31ez()) : et);
            }
            else if (connectionState != 0)
            {
                b(et);
            }
        }
        /// <summary>
        /// Errors reach ax only while connected; db likewise reaches e only while connected.
        /// </summary>
        internal void a(ibp31ez error)
        {
            if (connectionState == 2)
            {
                ax(error);
            }
        }
        internal void db()
        {
            if (connectionState == 2)
            {
                e();
            }
        }
        /// <summary>
        /// Hook for data exchanged before SSL when gv is 2; see e(byte[],bool) for how the response
        /// and result are used.
        /// </summary>
        internal virtual bool a(byte[] data, bool complete, byte[][] response)
        {
            bool done = true;
            return done;
        }
        /// <summary>
        /// Wraps the current socket in ibp31x and waits for the handshake. It returns true at once
        /// when r.gw reports true through a(), or when the socket already is an ibp31x. Otherwise
        /// it begins the handshake, pumps dg until av is 3, and returns whether the ibp31x is still
        /// r's socket, looking through an ibp31ek wrapper.
        /// </summary>
        private bool StartSsl(bool noTimeout)
        {
            ibp31di socket;
            ibp31x sslSocket;
            long start;
            object current;
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                if (r.gw != null && r.gw.a())
                {
                    return true;
                }
                // The state goes back to 1 during the handshake, so setters and c treat the
                // connection as still opening.
                connectionState = 1;
                socket = r.j();
                if (socket is ibp31x)
                {
                    return true;
                }
                if (sslOwner == null)
                {
                    sslOwner = this;
                }
                sslSocket = new ibp31x(socket, sslOwner, this, base.s);
                sslSocket.a((ibp31a3)(new ibp31al(this)));
                if (df())
                {
                    sslSocket.a((ibp31d)this);
                }
                r.a(sslSocket);
                try
                {
                    sslSocket.s(null, handshakeCallback, sslSocket);
                }
                catch (System.Exception ex)
                {
                    throw new ibp31ez(ex);
                }
                // With noTimeout false the wait is limited to 20000 units of ibp31k.a() and then
                // throws 201. Both calls in OnTunnelEstablished pass true.
                start = noTimeout ? 0 : nsoftware.core.j2cs.ibp31k.a();
                while (av != 3)
                {
                    if (!noTimeout && (nsoftware.core.j2cs.ibp31k.a() - start) > 20000)
                    {
                        throw new ibp31ez(201);
                    }
                    dg();
                }
                connectionState = 2;
                current = r.j();
                if (current is ibp31ek)
                {
                    current = ((ibp31ek)current).a;
                }
                return sslSocket == current;
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// Completion callback for the handshake begun in StartSsl. sslSocket.t ends the operation,
        /// and any exception it throws is wrapped and stored. a(et, handle, sslSocket) then
        /// installs or drops the SSL socket, and ibp31p.a on base.s wakes waiters.
        /// </summary>
        private void OnSslHandshakeComplete(System.IAsyncResult result)
        {
            ibp31x sslSocket;
            object handle;
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                sslSocket = (ibp31x)result.AsyncState;
                // The handle is read before t, so a(et, handle, ...) can compare it with r's
                // current handle.
                handle = ((ibp31di)sslSocket).b;
                try
                {
                    sslSocket.t(result);
                }
                catch (System.Exception ex)
                {
                    base.f(new ibp31ez(ex));
                }
                a(et, handle, sslSocket);
                nsoftware.core.j2cs.ibp31p.a(base.s);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// Runs once the proxy handshake, if any, is done. It pauses delivery through r.c(false)
        /// and decides on SSL from gv and av. When ready, it applies eol, maxLineLength and
        /// acceptData to r, fires the connected event and restores delivery.
        /// </summary>
        private void OnTunnelEstablished()
        {
            a(nsoftware.core.j2cs.ibp31d.a("Plain connection status"), (ibp31ez)null);
            try
            {
                r.c(false);
                bool ready = true;
                switch (gv)
                {
                    case 3:
                        break;
                    // gv 1 starts SSL now. With gv 2 and av 1, av first becomes 2, the terminator
                    // is set to ibp31dh.k and delivery resumes, so the next data goes to the
                    // virtual a(byte[],bool,byte[][]) and this method runs again when that reports
                    // done; with av 2, SSL then starts. gv 3, or gv 2 with av 0, leaves the
                    // connection plain.
                    case 1:
                        ready = StartSsl(true);
                        break;
                    case 2:
                        switch (av)
                        {
                            case 0:
                                break;
                            case 1:
                                av = 2;
                                r.c(ibp31dh.k);
                                r.c(true);
                                return;
                            case 2:
                                ready = StartSsl(true);
                                break;
                        }
                        break;
                }
                // ready is false when StartSsl finds its ibp31x is no longer current; no connected
                // event fires here in that case.
                if (ready)
                {
                    r.a(eol, maxLineLength, acceptData);
                    d((ibp31ez)null);
                    i(acceptData);
                }
            }
            catch (ibp31ez ex)
            {
                base.f(ex);
                d(ex);
                try
                {
                    r.a(false, false);
                }
                catch (ibp31ez)
                {
                }
            }
        }
        /// <summary>
        /// Signals base.s, then waits on it in 100 ms steps until eventDispatcher.a() reports the
        /// queued call done or an error is stored in et.
        /// </summary>
        internal void cs()
        {
            nsoftware.core.j2cs.ibp31p.a(base.s);
            while (et == null && !eventDispatcher.a())
            {
                nsoftware.core.j2cs.ibp31p.a(base.s, 100);
            }
        }
        /// <summary>
        /// After the base teardown, disconnects at once without waiting and ignores errors from
        /// that disconnect.
        /// </summary>
        internal override void bs()
        {
            object syncRoot;
            System.Threading.Monitor.Enter(syncRoot = base.s);
            try
            {
                base.bs();
                try
                {
                    a(false, false);
                }
                catch (ibp31ez)
                {
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        /// <summary>
        /// Also releases the native certificate context through bh(null).
        /// </summary>
        internal override void bt(bool value)
        {
            base.bt(value);
            bh(null);
        }
        /// <summary>
        /// Same pattern as the event methods below: a call from a thread other than ev is queued in
        /// eventDispatcher and the caller blocks in cs. On ev itself, or when ev is null, the event
        /// runs directly.
        /// </summary>
        internal void ba(nsoftware.core.j2cs.ibp31d text)
        {
            if (ev != null && System.Threading.Thread.CurrentThread != ev)
            {
                eventDispatcher.a(text);
                cs();
            }
            else
            {
                bu(text);
            }
        }
        /// <summary>
        /// Forwards to sslEventSink when the owner supplied one; subclasses may override.
        /// </summary>
        public virtual void bu(nsoftware.core.j2cs.ibp31d text)
        {
            if (sslEventSink != null)
            {
                sslEventSink.bu(text);
            }
        }
        internal void a(byte[] certificate, nsoftware.core.j2cs.ibp31d subject, nsoftware.core.j2cs.ibp31d issuer, nsoftware.core.j2cs.ibp31d status, bool[] accept)
        {
            if (ev != null && System.Threading.Thread.CurrentThread != ev)
            {
                eventDispatcher.a(certificate, subject, issuer, status, accept);
                cs();
            }
            else
            {
                FireSslServerAuthentication(certificate, nsoftware.core.j2cs.ibp31d.a(subject), nsoftware.core.j2cs.ibp31d.a(issuer), nsoftware.core.j2cs.ibp31d.a(status), accept);
            }
        }
        /// <summary>
        /// When no handler has accepted yet and am is set, the certificate is accepted if am
        /// matches it or matches aj ("*"). The handler bv then sees the current decision and may
        /// change it. An accepted certificate and its status are recorded for c3 and c0.
        /// </summary>
        private void FireSslServerAuthentication(byte[] certificate, string subject, string issuer, string status, bool[] accept)
        {
            if (!accept[0] && am.Length > 0)
            {
                accept[0] = ibp31au.a(am, certificate) || ibp31au.a(am, aj);
            }
            bv(certificate, nsoftware.core.j2cs.ibp31d.a(subject), nsoftware.core.j2cs.ibp31d.a(issuer), nsoftware.core.j2cs.ibp31d.a(status), accept);
            if (accept[0])
            {
                SetAcceptedCertificate(certificate);
                SetAcceptedCertificateStatus(nsoftware.core.j2cs.ibp31d.a(status));
            }
        }
        public virtual void bv(byte[] certificate, nsoftware.core.j2cs.ibp31d subject, nsoftware.core.j2cs.ibp31d issuer, nsoftware.core.j2cs.ibp31d status, bool[] accept)
        {
            if (sslEventSink != null)
            {
                sslEventSink.bv(certificate, subject, issuer, status, accept);
            }
        }
        /// <summary>
        /// Applies the handshake outcome only if r still holds the socket the handshake began on,
        /// compared by handle. On success the SSL socket is installed in r and r.m is called; on
        /// failure the connection closes without waiting. "SSL connection status" fires and av
        /// becomes 3, which ends the wait in StartSsl.
        /// </summary>
        internal void a(ibp31ez error, object handle, object sslSocket)
        {
            if (ev != null && System.Threading.Thread.CurrentThread != ev)
            {
                eventDispatcher.a(error, handle, sslSocket);
                cs();
            }
            else if (r.i() == handle)
            {
                if (error != null)
                {
                    base.f(error);
                }
                a(nsoftware.core.j2cs.ibp31d.a("SSL connection status"), et);
                if (et == null)
                {
                    ibp31di socket = (ibp31di)sslSocket;
                    r.a(socket, false);
                    r.a(socket);
                    r.ab = true;
                    r.m();
                }
                else
                {
                    try
                    {
                        a(false, false);
                    }
                    catch (ibp31ez)
                    {
                    }
                }
                av = 3;
            }
        }
        /// <summary>
        /// Status events are queued to ev only when fireStatusFromMainThread is set; otherwise they
        /// fire on the calling thread. A null error is reported as code 0 with text "OK".
        /// </summary>
        public void a(nsoftware.core.j2cs.ibp31d description, ibp31ez error)
        {
            if (fireStatusFromMainThread && ev != null && System.Threading.Thread.CurrentThread != ev)
            {
                eventDispatcher.a(description, error);
                cs();
            }
            else if (error == null)
            {
                au(description, 0, nsoftware.core.j2cs.ibp31d.a("OK"), ibp31dh.d);
            }
            else
            {
                au(description, error.b(), error.ao(), ibp31dh.d);
            }
        }
        /// <summary>
        /// Connected event. connectionState becomes 2 on success or 0 on failure before the handler
        /// runs, so the handler sees the final state and the wait loop in a(bool,bool) ends.
        /// </summary>
        public virtual void d(ibp31ez error)
        {
            if (ev != null && System.Threading.Thread.CurrentThread != ev)
            {
                eventDispatcher.a(error);
                cs();
            }
            else
            {
                connectionState = error == null ? 2 : 0;
                if (error != null)
                {
                    at(error.b(), error.ao());
                }
                else
                {
                    at(0, nsoftware.core.j2cs.ibp31d.a("OK"));
                }
            }
        }
        /// <summary>
        /// Disconnected event. The state becomes 0 before the handler runs, which ends a blocking
        /// disconnect loop.
        /// </summary>
        public virtual void b(ibp31ez error)
        {
            if (ev != null && System.Threading.Thread.CurrentThread != ev)
            {
                eventDispatcher.b(error);
                cs();
            }
            else
            {
                connectionState = 0;
                if (error != null)
                {
                    aw(error.b(), error.ao());
                }
                else
                {
                    aw(0, nsoftware.core.j2cs.ibp31d.a("OK"));
                }
            }
        }
        /// <summary>
        /// The default handlers forward to eventSink when the owner implements ibp31fm. au drops
        /// its extra argument, and d(int, byte[]) does nothing.
        /// </summary>
        public virtual void at(int code, nsoftware.core.j2cs.ibp31d description)
        {
            if (eventSink != null)
            {
                eventSink.a(code, description);
            }
        }
        public virtual void au(nsoftware.core.j2cs.ibp31d connectionEvent, int code, nsoftware.core.j2cs.ibp31d description, nsoftware.core.j2cs.ibp31d extra)
        {
            if (eventSink != null)
            {
                eventSink.a(connectionEvent, code, description);
            }
        }
        public virtual void c(byte[] data, bool complete)
        {
            if (eventSink != null)
            {
                eventSink.a(data, complete);
            }
        }
        public virtual void d(int code, byte[] data)
        {
        }
        public virtual void ax(ibp31ez error)
        {
            if (eventSink != null)
            {
                eventSink.c(error.b(), error.ao());
            }
        }
        public virtual void e()
        {
            if (eventSink != null)
            {
                eventSink.a();
            }
        }
        public virtual void aw(int code, nsoftware.core.j2cs.ibp31d description)
        {
            if (eventSink != null)
            {
                eventSink.b(code, description);
            }
        }
        /// <summary>
        /// The tables are positional: socks5ReplyMessages[n] explains SOCKS5 reply code n, and
        /// socks4ReplyMessages[n] explains SOCKS4 code 90 + n. Entry 0 of each is unused, since
        /// those codes mean success.
        /// </summary>
        static ibp31fj()
        {
            socksAddressIPv4 = 1;
            socksAddressDomain = 3;
            httpVersion = nsoftware.core.j2cs.ibp31d.a("HTTP/1.0");
            nsoftware.core.j2cs.ibp31d[] messages = new nsoftware.core.j2cs.ibp31d[9];
            messages[0] = ibp31dh.d;
            messages[1] = nsoftware.core.j2cs.ibp31d.a("General SOCKS server failure.");
            messages[2] = nsoftware.core.j2cs.ibp31d.a("Connection not allowed by ruleset.");
            messages[3] = nsoftware.core.j2cs.ibp31d.a("Network unreachable.");
            messages[4] = nsoftware.core.j2cs.ibp31d.a("Host unreachable.");
            messages[5] = nsoftware.core.j2cs.ibp31d.a("Connection refused.");
            messages[6] = nsoftware.core.j2cs.ibp31d.a("TTL expired.");
            messages[7] = nsoftware.core.j2cs.ibp31d.a("Command not supported.");
            messages[8] = nsoftware.core.j2cs.ibp31d.a("Address type not supported.");
            socks5ReplyMessages = messages;
            messages = new nsoftware.core.j2cs.ibp31d[4];
            messages[0] = ibp31dh.d;
            messages[1] = nsoftware.core.j2cs.ibp31d.a("Request rejected or failed.");
            messages[2] = nsoftware.core.j2cs.ibp31d.a("Request rejected because SOCKS server cannot connect to identd on the client.");
            messages[3] = nsoftware.core.j2cs.ibp31d.a("Request rejected because the client program and identd report different user-ids.");
            socks4ReplyMessages = messages;
        }
    }
}
