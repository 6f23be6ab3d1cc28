/*
 * Holds the string and numeric settings of one transaction request, builds a gateway-specific
 * request from them and parses the reply. The gateway number chosen through c(int) indexes the
 * table ibp31f4.a. Its entry supplies the value stored as gatewayUrl, default name/value pairs,
 * per-slot names, the codes picked by transactionType and accountType, and the d member handed to
 * the reply parsers. g() checks that a gateway is set, copies extra pairs and the 29 field slots
 * into the request and lets PrepareRequest apply gateway rules. It then sends by one of three
 * routes and feeds the reply bytes to g(byte[]) before rethrowing a held send error. k() returns
 * every setting to its start value, and a(A_0, A_1) runs a second single-request routine whose
 * steps vary by gateway.
 */
using System;

namespace nsoftware.core {
	// IBizPay Implementation.
	internal class ibp31c6 : ibp31an {
		// Implementation specific members.
		private ibp31ew ibizpay_ctl;

		// Configures the Property
		public void v(nsoftware.core.j2cs.ibp31d A_0) {
			// Each one-argument setter below stores its argument as given, with no range or null
			// check; GetFieldValue later reads the same fields by slot number, so a setter's
			// effect on the request depends on which slot its field occupies.
			field04 = A_0;
		}
		// Configures the Property
		public void y(nsoftware.core.j2cs.ibp31d A_0) {
			field01 = A_0;
		}
		// Configures the Property
		public void ab(nsoftware.core.j2cs.ibp31d A_0) {
			field03 = A_0;
		}
		// Configures the Property
		public void n(nsoftware.core.j2cs.ibp31d A_0) {
			field00 = A_0;
		}
		// Configures the Property
		public void d(nsoftware.core.j2cs.ibp31d A_0) {
			field05 = A_0;
		}
		// Configures the Property
		public void b(nsoftware.core.j2cs.ibp31d A_0) {
			field08 = A_0;
		}
		// Configures the Property
		public void o(nsoftware.core.j2cs.ibp31d A_0) {
			field06 = A_0;
		}
		// Configures the Property
		public void z(nsoftware.core.j2cs.ibp31d A_0) {
			field07 = A_0;
		}
		// Configures the Property
		public void p(nsoftware.core.j2cs.ibp31d A_0) {
			field09 = A_0;
		}
		// Configures the Property
		public void r(nsoftware.core.j2cs.ibp31d A_0) {
			field10 = A_0;
		}
		// Configures the Property
		public void q(nsoftware.core.j2cs.ibp31d A_0) {
			field11 = A_0;
		}
		// Configures the Property
		public void a(nsoftware.core.j2cs.ibp31d A_0) {
			field12 = A_0;
		}
		// Configures the Property
		public void l(nsoftware.core.j2cs.ibp31d A_0) {
			field13 = A_0;
		}
		// Configures the Property
		public void u(nsoftware.core.j2cs.ibp31d A_0) {
			field14 = A_0;
		}
		// Configures the Property
		public void s(nsoftware.core.j2cs.ibp31d A_0) {
			field15 = A_0;
		}
		// Configures the Property
		public void c(nsoftware.core.j2cs.ibp31d A_0) {
			field16 = A_0;
		}
		// Configures the Property
		public void m(nsoftware.core.j2cs.ibp31d A_0) {
			field17 = A_0;
		}
		// Configures the Property
		public void h(nsoftware.core.j2cs.ibp31d A_0) {
			field18 = A_0;
		}
		// Configures the Property
		public void w(nsoftware.core.j2cs.ibp31d A_0) {
			field19 = A_0;
		}
		// Configures the Property
		public void t(nsoftware.core.j2cs.ibp31d A_0) {
			field20 = A_0;
		}
		// Configures the Property
		public void aa(nsoftware.core.j2cs.ibp31d A_0) {
			field21 = A_0;
		}
		// Configures the Property
		public void f(nsoftware.core.j2cs.ibp31d A_0) {
			field22 = A_0;
		}
		// Configures the Property
		public void e(nsoftware.core.j2cs.ibp31d A_0) {
			field23 = A_0;
		}
		// Configures the Property
		public void k(nsoftware.core.j2cs.ibp31d A_0) {
			field24 = A_0;
		}
		// Configures the Property
		public void j(nsoftware.core.j2cs.ibp31d A_0) {
			// transactionAmount fills slot 25; for gateway 25 PrepareRequest rejects it when it
			// contains a decimal point.
			transactionAmount = A_0;
		}
		// Configures the Property
		public void g(nsoftware.core.j2cs.ibp31d A_0) {
			field26 = A_0;
		}
		// Configures the Property
		public void i(nsoftware.core.j2cs.ibp31d A_0) {
			field28 = A_0;
		}
		// Configures the Property
		public void x(nsoftware.core.j2cs.ibp31d A_0) {
			// Besides direct calls, c(int) and slot 27 in BuildRequestFields also overwrite
			// gatewayUrl, and g() reads it through f() only after building fields, so the last
			// writer wins.
			gatewayUrl = A_0;
		}

		//PROPERTIES

		public void b(int A_0) {
			// Only 0 and 1 are accepted; accountType later indexes the table entry's h array for
			// slot 2 in BuildRequestFields.
			if ((A_0 < 0) || (A_0 >= 2)) {
				throw new ibp31cz(503);
			}
			accountType = A_0;
		}

		public void c(int A_0) {
			// Accepts 0 to 55 when the table entry's a member is not -1; the range test runs
			// first, so the table is never read out of range.
			if ((A_0 < 0) || (A_0 >= 56) || (ibp31f4.a[A_0].a == -1)) {
				nsoftware.core.j2cs.ibp31d message = nsoftware.core.j2cs.ibp31d.a("Invalid Gateway (Please see help file for valid values).");
				throw new ibp31cz(503, message);
			}
			gateway = A_0;
			// ab() runs after gateway is stored because it reads af(); if it throws, gateway stays
			// set while gatewayUrl keeps its earlier value. Gateway 0 then gets an empty URL, any
			// other the entry's b member.
			ab();
			if (gateway == 0) {
				x(nsoftware.core.j2cs.ibp31d.a(""));
			} else {
				x(ibp31f4.a[gateway].b);
			}
		}

		public void d(int A_0) {
			// Only 0 and 1; transactionType indexes the entry's g array for slot 27, so a value
			// accepted here can still fail there with 511 when that code is NULL.
			if ((A_0 < 0) || (A_0 >= 2)) {
				nsoftware.core.j2cs.ibp31d message = nsoftware.core.j2cs.ibp31d.a("Data out of range (Please see help file for valid values).");
				throw new ibp31cz(503, message);
			}
			transactionType = A_0;
		}

		public nsoftware.core.j2cs.ibp31d o() {
			// The getters below return the stored field unchanged; GetFieldValue maps slot numbers
			// onto them.
			nsoftware.core.j2cs.ibp31d value = field04;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d al() {
			nsoftware.core.j2cs.ibp31d value = field01;
			return value;
		}

		public int aj() {
			int value = accountType;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d p() {
			nsoftware.core.j2cs.ibp31d value = field03;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d q() {
			nsoftware.core.j2cs.ibp31d value = field00;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d n() {
			nsoftware.core.j2cs.ibp31d value = field05;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d y() {
			nsoftware.core.j2cs.ibp31d value = field08;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d l() {
			nsoftware.core.j2cs.ibp31d value = field06;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d w() {
			nsoftware.core.j2cs.ibp31d value = field07;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d ah() {
			nsoftware.core.j2cs.ibp31d value = field09;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d r() {
			nsoftware.core.j2cs.ibp31d value = field10;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d i() {
			nsoftware.core.j2cs.ibp31d value = field11;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d ai() {
			nsoftware.core.j2cs.ibp31d value = field12;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d d() {
			nsoftware.core.j2cs.ibp31d value = field13;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d x() {
			nsoftware.core.j2cs.ibp31d value = field14;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d m() {
			nsoftware.core.j2cs.ibp31d value = field15;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d ad() {
			nsoftware.core.j2cs.ibp31d value = field16;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d ac() {
			nsoftware.core.j2cs.ibp31d value = field17;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d am() {
			nsoftware.core.j2cs.ibp31d value = field18;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d aa() {
			nsoftware.core.j2cs.ibp31d value = field19;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d u() {
			nsoftware.core.j2cs.ibp31d value = field20;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d t() {
			nsoftware.core.j2cs.ibp31d value = field21;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d j() {
			nsoftware.core.j2cs.ibp31d value = field22;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d h() {
			nsoftware.core.j2cs.ibp31d value = field23;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d v() {
			nsoftware.core.j2cs.ibp31d value = field24;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d ag() {
			nsoftware.core.j2cs.ibp31d value = transactionAmount;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d z() {
			nsoftware.core.j2cs.ibp31d value = field26;
			return value;
		}

		public nsoftware.core.j2cs.ibp31d ak() {
			nsoftware.core.j2cs.ibp31d value = field28;
			return value;
		}

		public int af() {
			int value = gateway;
			return value;
		}

		public override nsoftware.core.j2cs.ibp31d f() {
			nsoftware.core.j2cs.ibp31d value = gatewayUrl;
			return value;
		}

		public bool s() {
			// Looks at up to three codes in the current gateway's i array, skipping null entries,
			// and returns true at the first one a4().g accepts; false when none do or all three
			// are null.
			for (int index = 0; index < 3; index++) {
				nsoftware.core.j2cs.ibp31d code = ibp31f4.a[af()].i[index];
				if ((code != null) && a4().g(nsoftware.core.j2cs.ibp31d.a(code))) {
					return true;
				}
			}
			return false;
		}

		public void g() {
			ibp31ez error = null;
			// Gateway 0 means none chosen, so the send stops here with 510 before any request
			// state is touched.
			if (af() == 0) {
				nsoftware.core.j2cs.ibp31d message = nsoftware.core.j2cs.ibp31d.a("Must specify gateway");
				throw new ibp31cz(510, message);
			}
			bh();
			k(0);
			e(2);
			l(0);
			// Fields are built before PrepareRequest because gateways 44 and 45 serialise the
			// finished pairs, and before an(f()) because slot 27 may replace gatewayUrl.
			BuildRequestFields();
			PrepareRequest();
			an(f());
			m(0);
			p(0);
			try {
				// Gateways 44 and 45 go through al with the URL, 46 through a2, all others through
				// bu.
				if (af() == 44 || af() == 45) {
					al(f());
				} else if (af() == 46) {
					a2();
				} else {
					bu();
				}
			} catch (ibp31ez ex) {
				error = ex;
			}
			// The reply is parsed even after a failed send, through the overriding g(byte[])
			// below; the held error is rethrown only afterwards, so an exception from parsing
			// would replace it.
			base.n = new nsoftware.core.j2cs.ibp31d(b1());
			((ibp31an)this).g(base.n.d());
			if (error != null) {
				throw error;
			}
		}

		public void a(nsoftware.core.j2cs.ibp31d A_0, nsoftware.core.j2cs.ibp31d A_1) {
			// Gateway 25 clears twelve fields, puts A_0 in field28 and A_1 in the amount, sends
			// with transactionType 1, then reloads the table defaults via ab() and returns the
			// type to 0. Gateway 50 instead points gatewayUrl at a fixed address, uses field22 for
			// A_0, sends, and re-selects gateway 50 so c(int) restores the table URL and defaults.
			// If g() throws, none of the steps after it run.
			switch (af()) {
				case 25:
					c(nsoftware.core.j2cs.ibp31d.a(""));
					h(nsoftware.core.j2cs.ibp31d.a(""));
					q(nsoftware.core.j2cs.ibp31d.a(""));
					this.a(nsoftware.core.j2cs.ibp31d.a(""));
					t(nsoftware.core.j2cs.ibp31d.a(""));
					aa(nsoftware.core.j2cs.ibp31d.a(""));
					l(nsoftware.core.j2cs.ibp31d.a(""));
					w(nsoftware.core.j2cs.ibp31d.a(""));
					u(nsoftware.core.j2cs.ibp31d.a(""));
					n(nsoftware.core.j2cs.ibp31d.a(""));
					y(nsoftware.core.j2cs.ibp31d.a(""));
					v(nsoftware.core.j2cs.ibp31d.a(""));
					i(A_0);
					j(A_1);
					d(1);
					g(0);
					g();
					ab();
					d(0);
					return ;
				case 50:
					x(nsoftware.core.j2cs.ibp31d.a("https://epaysecure.transfirst.com/eLink/checkcreditpd.asp"));
					f(A_0);
					j(A_1);
					g();
					c(50);
					return ;
				default:
					// Other gateways send with field28 and the amount set and transactionType 1,
					// leaving every other field as it is, then return the type to 0.
					i(A_0);
					j(A_1);
					d(1);
					g();
					d(0);
					return ;
			}
		}

		public void k() {
			// Clears every string field, gatewayUrl included, then resets the numeric settings;
			// c(0) comes last, so gateway 0 is checked against entry 0 and ab() only runs g(0) for
			// it.
			e(2);
			l(0);
			k(0);
			bh();
			v(nsoftware.core.j2cs.ibp31d.a(""));
			y(nsoftware.core.j2cs.ibp31d.a(""));
			ab(nsoftware.core.j2cs.ibp31d.a(""));
			n(nsoftware.core.j2cs.ibp31d.a(""));
			d(nsoftware.core.j2cs.ibp31d.a(""));
			b(nsoftware.core.j2cs.ibp31d.a(""));
			o(nsoftware.core.j2cs.ibp31d.a(""));
			z(nsoftware.core.j2cs.ibp31d.a(""));
			p(nsoftware.core.j2cs.ibp31d.a(""));
			r(nsoftware.core.j2cs.ibp31d.a(""));
			q(nsoftware.core.j2cs.ibp31d.a(""));
			this.a(nsoftware.core.j2cs.ibp31d.a(""));
			l(nsoftware.core.j2cs.ibp31d.a(""));
			u(nsoftware.core.j2cs.ibp31d.a(""));
			s(nsoftware.core.j2cs.ibp31d.a(""));
			c(nsoftware.core.j2cs.ibp31d.a(""));
			m(nsoftware.core.j2cs.ibp31d.a(""));
			h(nsoftware.core.j2cs.ibp31d.a(""));
			w(nsoftware.core.j2cs.ibp31d.a(""));
			t(nsoftware.core.j2cs.ibp31d.a(""));
			aa(nsoftware.core.j2cs.ibp31d.a(""));
			f(nsoftware.core.j2cs.ibp31d.a(""));
			e(nsoftware.core.j2cs.ibp31d.a(""));
			k(nsoftware.core.j2cs.ibp31d.a(""));
			j(nsoftware.core.j2cs.ibp31d.a(""));
			g(nsoftware.core.j2cs.ibp31d.a(""));
			i(nsoftware.core.j2cs.ibp31d.a(""));
			x(nsoftware.core.j2cs.ibp31d.a(""));
			g(0);
			b(0);
			c(0);
			d(0);
		}

		public void ab() {
			// g(0) runs for every gateway before pairs are added. For gateways 1 to 55, e is read
			// as f name/value pairs; index steps by 2 and any index above 20 throws 503, so at
			// most 11 pairs load. With f = 3 the loop passes e[0]/e[1], e[2]/e[3] and e[4]/e[5] to
			// d.
			g(0);
			if ((af() > 0) && (af() < 56)) {
				for (int index = 0; index < (ibp31f4.a[af()].f * 2); index += 2) {
					if (index > 20) {
						throw new ibp31cz(503);
					}
					d(ibp31f4.a[af()].e[index], ibp31f4.a[af()].e[index + 1]);
				}
			}
		}

		internal override void g(byte[] A_0) {
			// oc, od and oe are replaced by new objects before parsing, so values from an earlier
			// reply never carry over.
			oc = new ibp31ca(0);
			od = new ibp31ca(0);
			oe = new ibp31ca(0);
			int position;
			ibp31bl response = new ibp31bl();
			response.e(A_0);
			nsoftware.core.j2cs.ibp31d message;
			switch (af()) {
				case 1:
				case 15:
				case 16:
				case 17:
				case 18: {
					// Comma-split parse with the gateway's d member; the hash check that follows
					// is skipped when entry 1's e[1] passes c("3.0") or ob is empty.
					a(ibp31f4.a[af()].d, response.c(), ',', true);
					if (ibp31f4.a[1].e[1].c("3.0") || (ob.Length == 0)) {
						break;
					}
					// The digest input is ob followed by the bytes of field23, a1() and the
					// amount; ibp31au.a is applied twice (6, then 8) and the result is compared
					// via base.a with the bytes the buffer takes from oe.b(37), failing with 542
					// on mismatch.
					ibp31bl hashInput = new ibp31bl();
					hashInput.a(ob);
					hashInput.e(h().d());
					hashInput.e(a1().d());
					hashInput.e(ag().d());
					byte[] computedHash = ibp31au.a(8, ibp31au.a(6, hashInput.e()));
					response.a(oe.b(37).d());
					if (!base.a(computedHash, response.e())) {
						message = nsoftware.core.j2cs.ibp31d.a("Hash data returned from server differs from computed hash. (Use Config method to add HASHVALUE).");
						throw new ibp31cz(542, message);
					}
					break;
				}
				case 9:
				case 13:
				case 25:
				case 33:
				case 44:
				case 45:
				case 46:
					// These gateways use the shared base parser followed by ba().
					base.a(ibp31f4.a[af()].d, response.c());
					ba();
					break;
				case 8:
				case 53:
					base.a(ibp31f4.a[af()].d, response.c());
					ba();
					// Slot 0 is set to "1" when a3().b() is 0 and to "0" otherwise.
					if (a3().b() == 0) {
						c(0, nsoftware.core.j2cs.ibp31d.a("1"));
					} else {
						c(0, nsoftware.core.j2cs.ibp31d.a("0"));
					}
					break;
				case 21:
					// When TransID occurs in the reply, the buffer is replaced by
					// response.d(position) before parsing; slot 0 then becomes "1" when a3()
					// passes c("") or e("Declined"), else "0".
					position = response.d(ibp31au.b(nsoftware.core.j2cs.ibp31d.a("TransID")));
					if (position != -1) {
						response.a(response.d(position));
					}
					base.a(ibp31f4.a[af()].d, response.c());
					if (a3().c("") || a3().e("Declined")) {
						c(0, nsoftware.core.j2cs.ibp31d.a("1"));
					} else {
						c(0, nsoftware.core.j2cs.ibp31d.a("0"));
					}
					break;
				case 23:
					b(ibp31f4.a[af()].d, response.c());
					break;
				case 40:
					// Position + 1 drops the first newline itself; a reply without any newline is
					// parsed whole.
					position = response.d(ibp31au.b(nsoftware.core.j2cs.ibp31d.a("\n")));
					if (position != -1) {
						response.a(response.d(position + 1));
					}
					base.a(ibp31f4.a[af()].d, response.c());
					break;
				case 50:
					// Pipe-split parse with the last argument false, unlike the comma-split
					// gateways.
					a(ibp31f4.a[af()].d, response.c(), '|', false);
					break;
				default:
					// Any gateway not listed above, including 0, ends here with 503.
					message = nsoftware.core.j2cs.ibp31d.a("Invalid Gateway or Gateway not specified: ParseResponse");
					throw new ibp31cz(503, message);
			}
		}

		private void BuildRequestFields() {
			int index;
			nsoftware.core.j2cs.ibp31m combined = new nsoftware.core.j2cs.ibp31m();
			index = 1;
			// Pairs 1 to bj() from the base are copied first, so the slot pairs below are added
			// after them.
			while (index <= bj()) {
				e(h(index), f(index));
				index++;
			}
			index = 0;
			while (index < 29) {
				// A slot is sent only when its table name does not pass e("NULL") and its value's
				// b() is above 0; slots 2 and 27 get fixed placeholder text from GetFieldValue, so
				// they pass the value test whenever their name is present.
				if (!ibp31f4.a[af()].c[index].e("NULL") && (GetFieldValue(index).b() > 0)) {
					nsoftware.core.j2cs.ibp31d message;
					switch (index) {
						case 16:
							// When slot 18's name is NULL, slots 16 and 18 go out together under
							// slot 16's name, joined by one space: "A" and "B" give "A B".
							// combined is shared, so b(0) is called before each reuse.
							if (ibp31f4.a[af()].c[18].c("NULL")) {
								combined.b(0);
								combined.a(nsoftware.core.j2cs.ibp31d.a(GetFieldValue(16)));
								combined.a(" ");
								combined.a(nsoftware.core.j2cs.ibp31d.a(GetFieldValue(18)));
								e(ibp31f4.a[af()].c[index], combined.b());
							} else {
								e(ibp31f4.a[af()].c[index], GetFieldValue(index));
							}
							break;
						case 27:
							// An -HTTP- name means the transaction code replaces gatewayUrl
							// instead of being sent as a pair.
							if (ibp31f4.a[af()].c[27].c("-HTTP-")) {
								x(ibp31f4.a[af()].g[transactionType]);
							} else {
								if (ibp31f4.a[af()].g[transactionType].c("NULL")) {
									message = nsoftware.core.j2cs.ibp31d.a("Invalid transaction type for this Gateway. Please see help file.");
									throw new ibp31cz(511, message);
								}
								e(ibp31f4.a[af()].c[index], ibp31f4.a[af()].g[transactionType]);
							}
							break;
						case 2:
							// A gateway with no h array sends no account code.
							if (ibp31f4.a[af()].h == null) {
								break;
							}
							e(ibp31f4.a[af()].c[index], ibp31f4.a[af()].h[aj()]);
							break;
						case 1:
							// With slot 0's name NULL, slots 0 and 1 are sent as one value under
							// slot 1's name: "abc" and "xyz" give "abc:xyz".
							if (ibp31f4.a[af()].c[0].c("NULL")) {
								combined.b(0);
								combined.a(nsoftware.core.j2cs.ibp31d.a(q()));
								combined.a(':');
								combined.a(nsoftware.core.j2cs.ibp31d.a(al()));
								e(ibp31f4.a[af()].c[index], combined.b());
							} else {
								e(ibp31f4.a[af()].c[index], GetFieldValue(index));
							}
							break;
						default:
							e(ibp31f4.a[af()].c[index], GetFieldValue(index));
							break;
					}
				}
				index++;
			}
		}

		private nsoftware.core.j2cs.ibp31d GetFieldValue(int index) {
			nsoftware.core.j2cs.ibp31d value;
			// Slots 0 to 28 map one to one onto the getters, with 2 and 27 returning placeholder
			// text rather than a field; any other index throws 508.
			switch (index) {
				case 0:
					value = q();
					break;
				case 1:
					value = al();
					break;
				case 2:
					value = nsoftware.core.j2cs.ibp31d.a("ACCTTYPE");
					break;
				case 3:
					value = p();
					break;
				case 4:
					value = o();
					break;
				case 5:
					value = n();
					break;
				case 6:
					value = l();
					break;
				case 7:
					value = w();
					break;
				case 8:
					value = y();
					break;
				case 9:
					value = ah();
					break;
				case 10:
					value = r();
					break;
				case 11:
					value = i();
					break;
				case 12:
					value = ai();
					break;
				case 13:
					value = d();
					break;
				case 14:
					value = x();
					break;
				case 15:
					value = m();
					break;
				case 16:
					value = ad();
					break;
				case 17:
					value = ac();
					break;
				case 18:
					value = am();
					break;
				case 19:
					value = aa();
					break;
				case 20:
					value = u();
					break;
				case 21:
					value = t();
					break;
				case 22:
					value = j();
					break;
				case 23:
					value = h();
					break;
				case 24:
					value = v();
					break;
				case 25:
					value = ag();
					break;
				case 26:
					value = z();
					break;
				case 27:
					value = nsoftware.core.j2cs.ibp31d.a("TRANSTYPE");
					break;
				case 28:
					value = ak();
					break;
				default:
					throw new ibp31cz(508, nsoftware.core.j2cs.ibp31d.a("Error Indexing FieldVals."));
			}
			return value;
		}

		private void PrepareRequest() {
			switch (af()) {
				case 25:
					// An f(".") result other than -1 raises 511 as ibp31ez, thrown before g()'s
					// try block, so no reply parsing follows.
					if (transactionAmount.f(".") != -1) {
						throw new ibp31ez(511, nsoftware.core.j2cs.ibp31d.a("For this gateway the TransactionAmount must be formatted as the number of pennies with no decimal point."));
					}
					return ;
				case 44:
				case 45:
					nsoftware.core.j2cs.ibp31m postData = new nsoftware.core.j2cs.ibp31m();
					// Pairs 1 to bt() are written as name=value& and the terminator is appended:
					// names A and B with values 1 and 2 give "A=1&B=2&endofdata&".
					for (int index = 1; index <= bt(); index++) {
						postData.a(nsoftware.core.j2cs.ibp31d.a(j(index)));
						postData.a("=");
						postData.a(nsoftware.core.j2cs.ibp31d.a(i(index)));
						postData.a("&");
					}
					postData.a("endofdata&");
					base.b(ibp31au.b(postData.b()));
					return ;
				default:
					return ;
			}
		}

		//StringProperties
		private nsoftware.core.j2cs.ibp31d field04 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field01 = nsoftware.core.j2cs.ibp31d.a("");
		/// <summary>
		/// 0 or 1, enforced by b(int).
		/// </summary>
		private int accountType = 0;
		private nsoftware.core.j2cs.ibp31d field03 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field00 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field05 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field08 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field06 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field07 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field09 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field10 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field11 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field12 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field13 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field14 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field15 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field16 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field17 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field18 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field19 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field20 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field21 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field22 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field23 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field24 = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d transactionAmount = nsoftware.core.j2cs.ibp31d.a("");
		private nsoftware.core.j2cs.ibp31d field26 = nsoftware.core.j2cs.ibp31d.a("");
		/// <summary>
		/// 0 or 1, enforced by d(int); a(A_0, A_1) sets it to 1 only around its own send.
		/// </summary>
		private int transactionType = 0;
		private nsoftware.core.j2cs.ibp31d field28 = nsoftware.core.j2cs.ibp31d.a("");

		//Properties
		private int gateway = 0;

		private nsoftware.core.j2cs.ibp31d gatewayUrl = nsoftware.core.j2cs.ibp31d.a("");

		// Constructor for implementation instantiation.
		public ibp31c6(System.Object A_0, System.Object A_1) : base(A_0, A_1) {
			((ibp31ao)this).ba = true;
			// ibizpay_ctl is set only when the first argument is an ibp31ew; otherwise it stays
			// null.
			if (A_0 is ibp31ew) {
				ibizpay_ctl = (ibp31ew)A_0;
			}
		}
	}
}
