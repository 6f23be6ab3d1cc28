/*
 * Holds the input for one card transaction (card, expiry, customer, merchant, amount and
 * reference) and turns it into a request for one of the numbered gateways 1 to 55, then maps the
 * gateway's reply back into response values. The setters check expiry, gateway, transaction type
 * and card type ranges, and c(int) picks a gateway and loads its default special fields and
 * endpoint from the ibp31by.a table. p() is the single send path: BuildRequestFields and
 * AddGatewaySpecificFields build the request, it goes out through the inherited transport, the
 * native calls for gateway 10 or a2() for 46, and the reply bytes go to g(byte[]). c(ref, amount),
 * e(ref) and b(ref, amount) prepare per-gateway fields and then send types 3, 4 and 2 through
 * RunTransaction, which restores the previous type afterwards. Template builders fill ~n~
 * placeholders from FieldValue(n) with XML escaping, then fill named ~NAME~ placeholders raw
 * through ReplaceToken.
 */
using System;
using System.Text;
using java = nsoftware.core.j2cs;
namespace nsoftware.core
{
#pragma warning disable
    /// <summary>
    /// Works mostly through inherited members: the request pair list (e, bt, j, i), the
    /// special-field list (d, bj, h, f), the response values (base.i, base.l, base.j, base.m, og,
    /// oh) and the transport calls. The casts to ibp31ao, ibp31fj, ibp31a6, ibp31ff and ibp31dh
    /// reach members of those types on this same object.
    /// </summary>
    class ibp31cr : ibp31an
    {
        ibp31en owner;
        /// <summary>
        /// The expiry month as two digits "01".."12", or empty. ae() validates and pads it, but
        /// ClearCardFields and the branches of c, e and b write it directly and so skip that check.
        /// </summary>
        private java.ibp31d expMonth = java.ibp31d.a("");
        /// <summary>
        /// The expiry year as two digits "00".."99", or empty, normally written through ab() and
        /// blanked directly by the same paths as expMonth.
        /// </summary>
        private java.ibp31d expYear = java.ibp31d.a("");
        /// <summary>
        /// Holds what cardValidator.k() returned when validation is on, or the raw input when
        /// ValidateCardNumber is off. It is not necessarily the text passed to s().
        /// </summary>
        private java.ibp31d cardNumber = java.ibp31d.a("");
        private java.ibp31d cvv2Data = java.ibp31d.a("");
        private java.ibp31d customerAddress = java.ibp31d.a("");
        private java.ibp31d customerCity = java.ibp31d.a("");
        private java.ibp31d customerCountry = java.ibp31d.a("");
        private java.ibp31d customerEmail = java.ibp31d.a("");
        private java.ibp31d customerFax = java.ibp31d.a("");
        private java.ibp31d customerFirstName = java.ibp31d.a("");
        private java.ibp31d customerId = java.ibp31d.a("");
        private java.ibp31d customerLastName = java.ibp31d.a("");
        private java.ibp31d customerPhone = java.ibp31d.a("");
        private java.ibp31d customerState = java.ibp31d.a("");
        private java.ibp31d customerZip = java.ibp31d.a("");
        private java.ibp31d invoiceNumber = java.ibp31d.a("");
        private java.ibp31d merchantLogin = java.ibp31d.a("");
        private java.ibp31d merchantPassword = java.ibp31d.a("");
        private java.ibp31d merchantAlias = java.ibp31d.a("");
        private java.ibp31d transactionAmount = java.ibp31d.a("");
        private java.ibp31d transactionDesc = java.ibp31d.a("");
        private java.ibp31d transactionId = java.ibp31d.a("");

        /// <summary>
        /// Kept in 0..7 by b(int). It indexes the gateway's h table of card-type names, and
        /// FieldValue(21) sends it as digit text.
        /// </summary>
        private int cardType = 0;
        /// <summary>
        /// 0 means no gateway, and p() refuses to send with it. 1..55 index ibp31by.a. Only c(int)
        /// assigns it, after its range and retired-number checks.
        /// </summary>
        private int gateway = 0;
        /// <summary>
        /// Kept in 0..6 by d(int). It indexes the gateway's g table and chooses the template branch
        /// in the XML builders. RunTransaction changes it only for the length of one send.
        /// </summary>
        private int transactionType = 0;
        /// <summary>
        /// Loaded from the gateway table by c(int) and replaced by some per-gateway paths before a
        /// send. p() and SubmitPayflowPro read it through the f() override.
        /// </summary>
        private java.ibp31d gatewayUrl = java.ibp31d.a("");
        /// <summary>
        /// These four strings and cvv2Indicator are set and read only through a4(setting). They
        /// default to ibp31dh.d and are consumed by the template builders.
        /// </summary>
        private java.ibp31d payFuseTestMode = ibp31dh.d;
        private java.ibp31d timeZone = ibp31dh.d;
        private java.ibp31d authCode = ibp31dh.d;
        private java.ibp31d testMode = ibp31dh.d;
        private java.ibp31d cvv2Indicator = ibp31dh.d;
        /// <summary>
        /// Chooses whether BuildGoEMerchantRequest sends field 17 under the gateway_id key or under
        /// the password key.
        /// </summary>
        private bool useGatewayId = false;
        /// <summary>
        /// Starts true. When a4(setting) turns it off, s() stores the number as given and only
        /// derives the card type.
        /// </summary>
        private bool validateCardNumber = true;
        /// <summary>
        /// One validator instance serves s(), w() and g() for gateway 3. It keeps the last number
        /// and expiry given to it, so w() loads all three values before checking.
        /// </summary>
        private ibp31fb cardValidator = new ibp31fb(null, new Object());
        /// <summary>
        /// Written only by the av() override. p() follows it after error 151, and g() for gateway
        /// 11 parses it in place of the body.
        /// </summary>
        private java.ibp31d redirectLocation = java.ibp31d.a("");

        public ibp31cr(Object parent, Object context)
            : base(parent, context)
        {
            ((ibp31ao)this).ba = true;
            // owner stays null unless the parent passed in is an ibp31en.
            if (parent is ibp31en)
            {
                owner = (ibp31en)parent;
            }
        }

        /// <summary>
        /// Empty input clears the month. Otherwise int.Parse reads it, so non-numeric text throws
        /// FormatException, and a value outside 1..12 raises 503 without changing the field.
        /// Examples: "3" becomes "03", "012" becomes "12", "13" is rejected.
        /// </summary>
        public void ae(java.ibp31d value)
        {
            if (value.c(""))
            {
                expMonth = java.ibp31d.a("");
                return;
            }
            int month = int.Parse(java.ibp31d.a(value));
            if (month < 1 || month > 12)
            {
                java.ibp31d message = java.ibp31d.a("CardExpMonth must be between 01 and 12.");
                throw new ibp31cz(503, message);
            }
            expMonth = java.ibp31d.a((month < 10 ? "0" : "") + month);
        }

        public java.ibp31d ab()
        {
            java.ibp31d result = expMonth;
            return result;
        }

        /// <summary>
        /// Empty input clears the year. A full year from 2000 to 2099 is first reduced by 2000, so
        /// "2025" becomes 25 and then "25", and "7" becomes "07". Anything still outside 0..99
        /// raises 503: "2100" is not reduced and fails, and so does any negative number.
        /// </summary>
        public void ab(java.ibp31d value)
        {
            if (value.c(""))
            {
                expYear = java.ibp31d.a("");
                return;
            }
            int year = int.Parse(java.ibp31d.a(value));
            if (year >= 2000 && year <= 2099)
            {
                year = year - 2000;
            }
            if (year < 0 || year > 99)
            {
                java.ibp31d message = java.ibp31d.a("Out of range (CardExpYear must be between 00 and 99).");
                throw new ibp31cz(503, message);
            }
            expYear = java.ibp31d.a((year < 10 ? "0" : "") + year);
        }

        public java.ibp31d u()
        {
            java.ibp31d result = expYear;
            return result;
        }

        /// <summary>
        /// Sets the card number and derives cardType from it. A null value is treated as empty.
        /// With validation on, only a 502 error from the validator's j() is rethrown, and any other
        /// ibp31cz is swallowed.
        /// </summary>
        public void s(java.ibp31d value)
        {
            if (value == null)
            {
                value = java.ibp31d.a("");
            }
            // Validation of the card number can be switched off.
            if (!validateCardNumber)
            {
                // The raw value is kept, and the card type still comes from the validator's
                // a(value), which b(int) range-checks.
                cardNumber = value;
                b(cardValidator.a(value));
                return;
            }
            // The number must be loaded into the validator first, so that j() checks it and k()
            // returns the stored form afterwards.
            cardValidator.d(value);
            try
            {
                cardValidator.j();
            }
            catch (ibp31cz error)
            {
                if (error.b() == 502)
                {
                    throw error;
                }
            }
            finally
            {
                // The finally block runs even while the 502 error is being rethrown, so cardNumber
                // and cardType are updated before it leaves. If the derived type is outside 0..7,
                // b(int) throws 503 here, and that exception replaces the pending one.
                cardNumber = cardValidator.k();
                b(cardValidator.a(x()));
            }
        }

        public java.ibp31d x()
        {
            java.ibp31d result = cardNumber;
            return result;
        }

        public java.ibp31d aa()
        {
            java.ibp31d result = cvv2Data;
            return result;
        }

        public java.ibp31d r()
        {
            java.ibp31d result = customerAddress;
            return result;
        }

        public java.ibp31d ax()
        {
            java.ibp31d result = customerCity;
            return result;
        }

        public java.ibp31d o()
        {
            java.ibp31d result = customerCountry;
            return result;
        }

        public java.ibp31d aj()
        {
            java.ibp31d result = customerEmail;
            return result;
        }

        public java.ibp31d y()
        {
            java.ibp31d result = customerFax;
            return result;
        }

        public java.ibp31d at()
        {
            java.ibp31d result = customerFirstName;
            return result;
        }

        public java.ibp31d @as()
        {
            java.ibp31d result = customerId;
            return result;
        }

        public java.ibp31d az()
        {
            java.ibp31d result = customerLastName;
            return result;
        }

        public java.ibp31d ar()
        {
            java.ibp31d result = customerPhone;
            return result;
        }

        public java.ibp31d ag()
        {
            java.ibp31d result = customerState;
            return result;
        }

        public java.ibp31d ad()
        {
            java.ibp31d result = customerZip;
            return result;
        }

        public java.ibp31d t()
        {
            java.ibp31d result = invoiceNumber;
            return result;
        }

        public java.ibp31d q()
        {
            java.ibp31d result = merchantLogin;
            return result;
        }

        public java.ibp31d ah()
        {
            java.ibp31d result = merchantPassword;
            return result;
        }

        public java.ibp31d av()
        {
            java.ibp31d result = transactionAmount;
            return result;
        }

        public java.ibp31d aq()
        {
            java.ibp31d result = transactionDesc;
            return result;
        }

        public java.ibp31d al()
        {
            java.ibp31d result = transactionId;
            return result;
        }

        // ********************* PUBLIC ************************
        public int au()
        {
            // Most branches in request building, sending and reply parsing switch on this gateway
            // number rather than on the endpoint.
            int result = gateway;
            return result;
        }

        public int ai()
        {
            int result = transactionType;
            return result;
        }

        public int ap()
        {
            int result = cardType;
            return result;
        }

        /// <summary>
        /// p() and SubmitPayflowPro read the endpoint through this override, so a URL set with
        /// z(value) is what actually gets contacted.
        /// </summary>
        public override java.ibp31d f()
        {
            java.ibp31d result = gatewayUrl;
            return result;
        }

        /// <summary>
        /// This setter and the plain setters below store their value as given, with no checks. Only
        /// ae, ab and s validate their input.
        /// </summary>
        public void aa(java.ibp31d value)
        {
            cvv2Data = value;
        }

        public void t(java.ibp31d value)
        {
            customerAddress = value;
        }

        public void d(java.ibp31d value)
        {
            customerCity = value;
        }

        public void q(java.ibp31d value)
        {
            customerCountry = value;
        }

        public void x(java.ibp31d value)
        {
            customerEmail = value;
        }

        public void u(java.ibp31d value)
        {
            customerFax = value;
        }

        public void f(java.ibp31d value)
        {
            customerFirstName = value;
        }

        public void r(java.ibp31d value)
        {
            customerId = value;
        }

        public void j(java.ibp31d value)
        {
            customerLastName = value;
        }

        public void y(java.ibp31d value)
        {
            customerPhone = value;
        }

        public void v(java.ibp31d value)
        {
            customerState = value;
        }

        public void ad(java.ibp31d value)
        {
            customerZip = value;
        }

        public void h(java.ibp31d value)
        {
            invoiceNumber = value;
        }

        public void g(java.ibp31d value)
        {
            merchantLogin = value;
        }

        public void p(java.ibp31d value)
        {
            merchantPassword = value;
        }

        public void m(java.ibp31d value)
        {
            transactionAmount = value;
        }

        public void i(java.ibp31d value)
        {
            transactionDesc = value;
        }

        public void l(java.ibp31d value)
        {
            transactionId = value;
        }

        /// <summary>
        /// Sets only the endpoint and leaves the field list alone. This overload is different from
        /// the no-argument z(), which rebuilds the special fields.
        /// </summary>
        public void z(java.ibp31d value)
        {
            gatewayUrl = value;
        }

        /// <summary>
        /// Reports approval by comparing the response code from a4() with each entry of the
        /// gateway's approved-code list ibp31by.a[gateway].i. Null entries are skipped and the
        /// first match returns true. No match, or an empty list, gives false.
        /// </summary>
        public bool ac()
        {
            java.ibp31d[] approvedCodes = ibp31by.a[gateway].i;
            java.ibp31d responseCode = a4();
            int index;
            for (index = 0; index < approvedCodes.Length; index++)
            {
                if (approvedCodes[index] != null && approvedCodes[index].e(java.ibp31d.a(responseCode)))
                {
                    return true;
                }
            }
            return false;
        }

        public void c(int value)
        {
            // The range check, and the checks for the retired numbers 2, 11 and 7, all run before
            // any state changes, so a rejected number keeps the previous gateway, fields and
            // endpoint.
            if (value < 0 || value >= 56)
            {
                java.ibp31d message = java.ibp31d.a("Invalid Gateway (Please see help file for valid values).");
                throw new ibp31cz(503, message);
            }
            else if (value == 2)
            {
                throw new ibp31cz(503, java.ibp31d.a("This gateway is no longer in service. Please use gwTransFirst (50) instead."));
            }
            else if (value == 11)
            {
                throw new ibp31cz(503, java.ibp31d.a("This gateway is no longer in service. PayReady merchants have been switched to gwAuthorizeNet (1) accounts."));
            }
            else if (value == 7)
            {
                throw new ibp31cz(503, java.ibp31d.a("This gateway is no longer in service."));
            }
            // The gateway is stored before z() runs, so z() loads the new gateway's default pairs.
            // The endpoint is set last: cleared for 0, otherwise taken from the table entry b.
            gateway = value;
            z();
            if (value == 0)
            {
                z(java.ibp31d.a(""));
                return;
            }
            z(ibp31by.a[value].b);
        }

        public void d(int value)
        {
            // Accepts types 0..6, otherwise 503. A type can still be refused later with 511, when
            // the gateway's g table holds "NULL" at that index.
            if (value < 0 || value >= 7)
            {
                java.ibp31d message = java.ibp31d.a("Invalid Transaction Type (Please see help file for valid values).");
                throw new ibp31cz(503, message);
            }
            transactionType = value;
        }

        public void b(int value)
        {
            // Accepts 0..7. An out-of-range value resets cardType to 0 before 503 is thrown, so a
            // failed call never leaves the previous type in place.
            if (value >= 0 && value < 8)
            {
                cardType = value;
                return;
            }
            cardType = 0;
            java.ibp31d message = java.ibp31d.a("Invalid card type. See the documentation for a list of valid card types.");
            throw new ibp31cz(503, message);
        }

        /// <summary>
        /// Sends a type-3 transaction against the reference of an earlier one. Each gateway branch
        /// first adjusts fields, the endpoint or the type, and most end in RunTransaction.
        /// fieldIndex is used only by gateway 24.
        /// </summary>
        public void c(java.ibp31d referenceId, java.ibp31d amount)
        {
            int fieldIndex = 0;
            switch (gateway)
            {
                case 14:
                    // Gateway 14 carries the operation in a "mode" special field and sends it as
                    // type 1 instead of 3.
                    d(java.ibp31d.a("mode"), java.ibp31d.a("return"));
                    RunTransaction(1, referenceId, amount);
                    // The two calls after the send run only when RunTransaction returns normally.
                    base.e.b();
                    of.b();
                    break;
                case 21:
                case 37:
                case 55:
                    // The card, CVV, address, name, zip and description fields are blanked because
                    // BuildRequestFields skips empty fields, which leaves mainly the reference and
                    // amount in the request. Expiry is blanked through the fields directly,
                    // because ae would reject an empty month.
                    expMonth = java.ibp31d.a("");
                    expYear = java.ibp31d.a("");
                    // s("") still passes through the validator and derives cardType again from the
                    // empty number.
                    s(java.ibp31d.a(""));
                    aa(java.ibp31d.a(""));
                    t(java.ibp31d.a(""));
                    f(java.ibp31d.a(""));
                    j(java.ibp31d.a(""));
                    ad(java.ibp31d.a(""));
                    i(java.ibp31d.a(""));
                    // For these gateways, entry 3 of the g table is used as the endpoint for this
                    // send.
                    z(ibp31by.a[au()].g[3]);
                    RunTransaction(3, referenceId, amount);
                    break;
                case 24:
                    // base.e.b looks up a special field by name and returns -1 when it is absent,
                    // which is the test used for every required field below.
                    fieldIndex = base.e.b(java.ibp31d.a("DbCr"));
                    // An existing DbCr entry is overwritten in place through of.a at the found
                    // index, and a missing one is added with d, so DbCr appears only once in the
                    // request.
                    if (fieldIndex == -1)
                    {
                        d(java.ibp31d.a("DbCr"), java.ibp31d.a("C"));
                    }
                    else
                    {
                        of.a(fieldIndex, java.ibp31d.a("C"));
                    }
                    d(java.ibp31d.a("OrigTranNum"), referenceId);
                    // The type is set directly rather than through RunTransaction, so it stays 2
                    // after p() returns. p() sends whatever transactionAmount already holds.
                    d(2);
                    p();
                    break;
                case 25:
                    // Gateway 25 clears the stored card and customer data and calls g(0) before
                    // sending. z() then reloads the gateway's default special fields.
                    ClearCardFields();
                    g(0);
                    RunTransaction(3, referenceId, amount);
                    z();
                    break;
                case 38:
                    // Gateway 38 needs three special fields carried over from the earlier
                    // transaction. Each missing one raises 511 before anything is sent.
                    if (base.e.b(java.ibp31d.a("RelatedSecurityKey")) == -1)
                    {
                        throw new ibp31cz(511, java.ibp31d.a("'RelatedSecurityKey' Special Field must be set."));
                    }
                    if (base.e.b(java.ibp31d.a("RelatedTXAuthNo")) == -1)
                    {
                        throw new ibp31cz(511, java.ibp31d.a("'RelatedTXAuthNo' Special Field must be set. (ResponseApprovalCode)"));
                    }
                    if (base.e.b(java.ibp31d.a("RelatedVendorTXCode")) == -1)
                    {
                        throw new ibp31cz(511, java.ibp31d.a("'RelatedVendorTXCode' Special Field must be set. (InvoiceNumber)"));
                    }
                    // The reference travels in the RelatedVPSTxID special field, so RunTransaction
                    // gets an empty transactionId.
                    d(java.ibp31d.a("RelatedVPSTxID"), referenceId);
                    z(java.ibp31d.a("https://ukvpstest.protx.com/vps200/dotransaction.dll?service=VendorRefundTx"));
                    RunTransaction(3, java.ibp31d.a(""), amount);
                    z();
                    break;
                case 50:
                    // Gateway 50 sends to its own endpoint with the reference in the invoice
                    // number. Calling c(50) afterwards reloads the default special fields and
                    // restores the table endpoint.
                    z(java.ibp31d.a("https://epaysecure.transfirst.com/eLink/creditpd.asp"));
                    h(referenceId);
                    RunTransaction(3, java.ibp31d.a(""), amount);
                    c(50);
                    break;
                default:
                    // Every gateway not listed sends type 3 with the reference and amount as
                    // given.
                    RunTransaction(3, referenceId, amount);
                    break;
            }
        }

        /// <summary>
        /// Sends a type-4 transaction for an earlier reference, with per-gateway preparation like
        /// c(ref, amount). Only gateways 30, 40, 42, 43 and 51 pass the stored transactionAmount.
        /// All the others send an empty amount.
        /// </summary>
        public void e(java.ibp31d referenceId)
        {
            int fieldIndex;
            switch (gateway)
            {
                case 14:
                    // As in c(ref, amount), gateway 14 sends type 1 and names the operation in the
                    // "mode" special field.
                    d(java.ibp31d.a("mode"), java.ibp31d.a("void"));
                    RunTransaction(1, referenceId, java.ibp31d.a(""));
                    base.e.b();
                    of.b();
                    break;
                case 21:
                case 37:
                case 55:
                    expMonth = java.ibp31d.a("");
                    expYear = java.ibp31d.a("");
                    s(java.ibp31d.a(""));
                    aa(java.ibp31d.a(""));
                    t(java.ibp31d.a(""));
                    f(java.ibp31d.a(""));
                    j(java.ibp31d.a(""));
                    ad(java.ibp31d.a(""));
                    i(java.ibp31d.a(""));
                    // Entry 4 of the g table is used as the endpoint for this send.
                    z(ibp31by.a[au()].g[4]);
                    RunTransaction(4, referenceId, java.ibp31d.a(""));
                    break;
                case 30:
                case 40:
                case 42:
                case 43:
                case 51:
                    RunTransaction(4, referenceId, av());
                    break;
                case 36:
                    // Gateway 36 carries the reference in a TransactionID special field and sends
                    // with an empty transactionId and amount.
                    d(java.ibp31d.a("TransactionID"), referenceId);
                    RunTransaction(4, java.ibp31d.a(""), java.ibp31d.a(""));
                    base.e.b();
                    of.b();
                    break;
                case 38:
                    // For gateway 38, the SecurityKey and TxAuthNo special fields must both exist,
                    // and the first one missing raises 511.
                    if (base.e.b(java.ibp31d.a("SecurityKey")) == -1)
                    {
                        throw new ibp31cz(511, java.ibp31d.a("'RelatedSecurityKey' Special Field must be set."));
                    }
                    else if (base.e.b(java.ibp31d.a("TxAuthNo")) == -1)
                    {
                        throw new ibp31cz(511, java.ibp31d.a("'TxAuthNo' Special Field must be set. (ResponseApprovalCode)"));
                    }
                    else
                    {
                        z(java.ibp31d.a("https://ukvpstest.protx.com/vps200/dotransaction.dll?service=VendorAbortTx"));
                        RunTransaction(4, referenceId, java.ibp31d.a(""));
                        z();
                    }
                    break;
                case 44:
                case 45:
                    // Gateways 44 and 45 require pg_original_authorization_code, and raise 511
                    // without it.
                    if (base.e.b(java.ibp31d.a("pg_original_authorization_code")) == -1)
                    {
                        throw new ibp31cz(511, java.ibp31d.a("'pg_original_authorization_code' Special Field must be set."));
                    }
                    fieldIndex = base.e.b(java.ibp31d.a("pg_avs_method"));
                    // When pg_avs_method exists, a and b are called at fieldIndex + 1 with empty
                    // values before the customer data is blanked.
                    if (fieldIndex != -1)
                    {
                        a(fieldIndex + 1, java.ibp31d.a(""));
                        b(fieldIndex + 1, java.ibp31d.a(""));
                    }
                    // Emptying the card, customer, CVV and invoice fields keeps them out of the
                    // pairs that BuildRequestFields builds, and so out of the body built for these
                    // gateways.
                    expMonth = java.ibp31d.a("");
                    expYear = java.ibp31d.a("");
                    s(java.ibp31d.a(""));
                    x(java.ibp31d.a(""));
                    d(java.ibp31d.a(""));
                    s(java.ibp31d.a(""));
                    v(java.ibp31d.a(""));
                    j(java.ibp31d.a(""));
                    t(java.ibp31d.a(""));
                    y(java.ibp31d.a(""));
                    f(java.ibp31d.a(""));
                    ad(java.ibp31d.a(""));
                    x(java.ibp31d.a(""));
                    aa(java.ibp31d.a(""));
                    r(java.ibp31d.a(""));
                    h(java.ibp31d.a(""));
                    RunTransaction(4, referenceId, java.ibp31d.a(""));
                    break;
                case 50:
                    // Gateway 50 also empties the amount and description, sends to its void
                    // endpoint, and then c(50) restores the default fields and endpoint.
                    expMonth = java.ibp31d.a("");
                    expYear = java.ibp31d.a("");
                    s(java.ibp31d.a(""));
                    aa(java.ibp31d.a(""));
                    t(java.ibp31d.a(""));
                    d(java.ibp31d.a(""));
                    x(java.ibp31d.a(""));
                    f(java.ibp31d.a(""));
                    r(java.ibp31d.a(""));
                    y(java.ibp31d.a(""));
                    v(java.ibp31d.a(""));
                    ad(java.ibp31d.a(""));
                    h(java.ibp31d.a(""));
                    m(java.ibp31d.a(""));
                    i(java.ibp31d.a(""));
                    z(java.ibp31d.a("https://epaysecure.transfirst.com/eLink/voidpd.asp"));
                    RunTransaction(4, referenceId, java.ibp31d.a(""));
                    c(50);
                    break;
                default:
                    RunTransaction(4, referenceId, java.ibp31d.a(""));
                    break;
            }
        }

        /// <summary>
        /// Sends a type-2 transaction that completes an earlier one, with the same per-gateway
        /// pattern as c(ref, amount) and e(ref).
        /// </summary>
        public void b(java.ibp31d referenceId, java.ibp31d amount)
        {
            int fieldIndex;
            switch (gateway)
            {
                case 14:
                    // Gateway 14 again sends type 1, with the operation named in the "mode"
                    // special field.
                    d(java.ibp31d.a("mode"), java.ibp31d.a("mark"));
                    RunTransaction(1, referenceId, amount);
                    base.e.b();
                    of.b();
                    break;
                case 24:
                    // Gateway 24 sends type 0 with the reference in OrigTranNum. After the special
                    // fields are cleared, it leaves the transaction type at 1, whatever the type
                    // was before.
                    d(java.ibp31d.a("OrigTranNum"), referenceId);
                    m(amount);
                    d(0);
                    p();
                    base.e.b();
                    of.b();
                    d(1);
                    break;
                case 25:
                    // Same pattern as gateway 25 in c(ref, amount), with type 2.
                    ClearCardFields();
                    g(0);
                    RunTransaction(2, referenceId, amount);
                    z();
                    break;
                case 38:
                    // For gateway 38, SecurityKey and TxAuthNo must be present, otherwise 511 is
                    // raised before the endpoint changes.
                    if (base.e.b(java.ibp31d.a("SecurityKey")) == -1)
                    {
                        throw new ibp31cz(511, java.ibp31d.a("'SecurityKey' Special Field must be set."));
                    }
                    else if (base.e.b(java.ibp31d.a("TxAuthNo")) == -1)
                    {
                        throw new ibp31cz(511, java.ibp31d.a("'TxAuthNo' Special Field must be set. (ResponseApprovalCode)"));
                    }
                    else
                    {
                        z(java.ibp31d.a("https://ukvpstest.protx.com/vps200/dotransaction.dll?service=VendorReleaseTx"));
                        RunTransaction(2, referenceId, amount);
                        z();
                    }
                    break;
                case 40:
                    // Gateway 40 puts the reference in a postonly special field and sends type 0
                    // with an empty transactionId.
                    d(java.ibp31d.a("postonly"), referenceId);
                    RunTransaction(0, java.ibp31d.a(""), amount);
                    z();
                    break;
                case 44:
                case 45:
                    // This branch matches the gateway 44/45 branch of e(ref), but sends type 2.
                    if (base.e.b(java.ibp31d.a("pg_original_authorization_code")) == -1)
                    {
                        throw new ibp31cz(511, java.ibp31d.a("'pg_original_authorization_code' Special Field must be set."));
                    }
                    fieldIndex = base.e.b(java.ibp31d.a("pg_avs_method"));
                    if (fieldIndex != -1)
                    {
                        a(fieldIndex + 1, java.ibp31d.a(""));
                        b(fieldIndex + 1, java.ibp31d.a(""));
                    }
                    expMonth = java.ibp31d.a("");
                    expYear = java.ibp31d.a("");
                    s(java.ibp31d.a(""));
                    x(java.ibp31d.a(""));
                    d(java.ibp31d.a(""));
                    s(java.ibp31d.a(""));
                    v(java.ibp31d.a(""));
                    j(java.ibp31d.a(""));
                    t(java.ibp31d.a(""));
                    y(java.ibp31d.a(""));
                    f(java.ibp31d.a(""));
                    ad(java.ibp31d.a(""));
                    x(java.ibp31d.a(""));
                    aa(java.ibp31d.a(""));
                    r(java.ibp31d.a(""));
                    h(java.ibp31d.a(""));
                    RunTransaction(2, referenceId, java.ibp31d.a(""));
                    break;
                case 50:
                    expMonth = java.ibp31d.a("");
                    expYear = java.ibp31d.a("");
                    s(java.ibp31d.a(""));
                    aa(java.ibp31d.a(""));
                    t(java.ibp31d.a(""));
                    d(java.ibp31d.a(""));
                    x(java.ibp31d.a(""));
                    f(java.ibp31d.a(""));
                    r(java.ibp31d.a(""));
                    y(java.ibp31d.a(""));
                    v(java.ibp31d.a(""));
                    ad(java.ibp31d.a(""));
                    h(java.ibp31d.a(""));
                    m(java.ibp31d.a(""));
                    i(java.ibp31d.a(""));
                    z(java.ibp31d.a("https://epaysecure.transfirst.com/eLink/settlePD.asp"));
                    // Gateway 50 carries the amount in a SettlementAmount special field, and the
                    // amount sent through RunTransaction is empty.
                    d(java.ibp31d.a("SettlementAmount"), amount);
                    RunTransaction(2, referenceId, java.ibp31d.a(""));
                    c(50);
                    break;
                default:
                    RunTransaction(2, referenceId, amount);
                    break;
            }
        }

        // *********************** PRIVATE ***********************
        private void RunTransaction(int type, java.ibp31d referenceId, java.ibp31d amount)
        {
            // Saves the current type, sends with the given type, reference and amount, then puts
            // the saved type back and empties transactionId. transactionAmount keeps the passed
            // amount afterwards. The restore steps run only when p() returns normally.
            int previousType = ai();
            d(type);
            l(referenceId);
            m(amount);
            p();
            d(previousType);
            l(java.ibp31d.a(""));
        }

        /// <summary>
        /// Empties the card, expiry, CVV, name, address, phone and email fields directly, bypassing
        /// s(), so cardType keeps its current value. Fax, customerId, invoice, the merchant fields
        /// and the transaction fields are kept.
        /// </summary>
        private void ClearCardFields()
        {
            expMonth = java.ibp31d.a("");
            expYear = java.ibp31d.a("");
            cardNumber = java.ibp31d.a("");
            customerFirstName = java.ibp31d.a("");
            customerLastName = java.ibp31d.a("");
            customerAddress = java.ibp31d.a("");
            customerCity = java.ibp31d.a("");
            customerState = java.ibp31d.a("");
            customerZip = java.ibp31d.a("");
            customerCountry = java.ibp31d.a("");
            cvv2Data = java.ibp31d.a("");
            customerPhone = java.ibp31d.a("");
            customerEmail = java.ibp31d.a("");
        }
        // *********************** Misc ***********************

        public void p()
        {
            // et is cleared first. After that, a gateway of 0 raises 510 before anything is built.
            et = null;
            java.ibp31d message;
            if (gateway == 0)
            {
                message = java.ibp31d.a("Must specify gateway");
                throw new ibp31cz(510, message);
            }

            // Referer is read before the inherited calls bh(), k(0), e(2) and l(0) and written
            // back after them, so its earlier value is the one sent.
            bh();
            k(0);
            java.ibp31d referer = ce();
            e(2);
            l(0);
            ay(referer);
            // The request pairs must exist before AddGatewaySpecificFields runs, because gateways
            // 44 and 45 turn them into the body there. Both steps must finish before any sending
            // branch reads the request.
            BuildRequestFields();
            AddGatewaySpecificFields();
            // Gateway 10 goes through the native calls in SubmitPayflowPro, which parses its own
            // reply, and 46 goes through a2(). The reply handling at the end of this method runs
            // only for the other gateways.
            if (au() == 10)
            {
                SubmitPayflowPro();
            }
            else if (au() == 46)
            {
                a2();
            }
            else
            {
                // Gateways 28 and 41 get q(1) here, and also in AddGatewaySpecificFields.
                if (au() == 28)
                {
                    q(1);
                }
                if (au() == 41)
                {
                    q(1);
                }
                an(f());
                m(0);
                p(0);
                try
                {
                    // These gateways call o(2) in place of bu().
                    if (au() == 29 || au() == 44 || au() == 45 || au() == 47 || au() == 48 || au() == 52)
                    {
                        o(2);
                    }
                    else if (au() == 30 || au() == 42 || au() == 43 || au() == 51)
                    {
                        // Gateways 30, 42, 43 and 51 open a direct connection. The host starts
                        // after any "://" and ends at the ':' that d finds, and the port is the
                        // number after that colon, or 1129 when there is none. Example:
                        // "host:2000" gives host "host" and port 2000, while "host" alone gives
                        // port 1129.
                        java.ibp31d host = f();
                        int hostStart = 0;
                        int portSeparator = 0;
                        hostStart = host.f("://");
                        hostStart = hostStart < 0 ? 0 : hostStart + 3;
                        portSeparator = host.d(":");
                        int port = portSeparator == -1 ? 1129 : int.Parse(host.a(portSeparator + 1));
                        host = java.ibp31d.a(host.a(hostStart, portSeparator == -1 ? host.b() : portSeparator));
                        iw = 2;
                        iy = 1;
                        s(1);
                        ((ibp31fj)this).b(host, port);
                        // If c(b7()) raises ibp31ez, f(false) is called on the ibp31fj view before
                        // the error is rethrown. cp() runs only after that call succeeds.
                        try
                        {
                            ((ibp31a6)this).c(b7());
                        }
                        catch (ibp31ez connectError)
                        {
                            ((ibp31fj)this).f(false);
                            throw connectError;
                        }
                        cp();
                    }
                    else
                    {
                        bu();
                    }
                }
                catch (ibp31ez error)
                {
                    // Error 151 is recovered from by following redirectLocation with ap() when a
                    // location was recorded. For gateway number 11 it is swallowed. Any other
                    // code, or a 151 with no location, is rethrown.
                    if (error.b() == 151)
                    {
                        if (gateway != 11)
                        {
                            if (redirectLocation.b() > 0)
                            {
                                ap(redirectLocation);
                            }
                            else
                            {
                                throw error;
                            }
                        }
                    }
                    else
                    {
                        throw error;
                    }
                }
                // The reply from b1() is kept in base.n and parsed by g(). This also happens after
                // a 151 was redirected or swallowed.
                base.n = new java.ibp31d(b1());
                g(base.n.d());
            }
        }

        private void SubmitPayflowPro()
        {
            ((ibp31ff)this).f(null);
            // Calls the native functions on ibp31fx in a fixed order: init, create context,
            // submit, complete, destroy context, cleanup. Init, create and destroy failures are
            // thrown as ibp31cz with the native result as the code. A submit failure is only
            // recorded through f(...), cleared at the start by f(null), so the context is still
            // destroyed and the reply parsed before dh() throws it at the end.
            int result = 0;
            int context = 0;
            int timeout = br();
            String response = java.ibp31d.a(ibp31dh.d);
            StringBuilder parameters = new StringBuilder();
            // A configured timeout of 0 means 30 for the native call.
            if (timeout == 0)
            {
                timeout = 30;
            }
            result = ibp31fx.pfproInit();
            string message;
            if (result != 0)
            {
                message = "Unable to Initialize PayFlow Pro Interface.";
                throw new ibp31cz(result, java.ibp31d.a(message));
            }
            result = ibp31fx.pfproCreateContext(ref context, java.ibp31d.a(f()), 443, timeout, java.ibp31d.a(b5()), bw(), java.ibp31d.a(cg()), java.ibp31d.a(ch()));
            if (result != 0)
            {
                string contextMessage = "Unable to create PayFlow Pro context.";
                throw new ibp31cz(result, java.ibp31d.a(contextMessage));
            }
            parameters.Length = 0;
            // Every request pair is joined as name=value followed by '&', including the last one.
            // Nothing is encoded here: pairs A=1 and B=2 give "A=1&B=2&".
            for (int index = 1; index <= bt(); index++)
            {
                parameters.Append(java.ibp31d.a(j(index))).Append("=").Append(java.ibp31d.a(i(index))).Append("&");
            }
            string request = parameters.ToString();
            result = ibp31fx.pfproSubmitTransaction(context, request, request.Length, ref response);
            if (result != 0)
            {
                string submitMessage = "Error submitting PayFlow Pro transaction.";
                ((ibp31ff)this).f(new ibp31cz(result, java.ibp31d.a(submitMessage)));
            }
            // base.n takes the response text before pfproCompleteTransaction is called with it.
            base.n = java.ibp31d.a((string)response.Clone());
            // Releases the Payflow Pro response buffer.
            ibp31fx.pfproCompleteTransaction(response);
            result = ibp31fx.pfproDestroyContext(context);
            if (result != 0)
            {
                throw new ibp31cz(result, java.ibp31d.a("Unable to destroy PayFlow Pro context."));
            }
            ibp31fx.pfproCleanup();
            // The reply is parsed before any recorded submit error is thrown, so the response
            // values are filled even on that failure.
            g(base.n.d());
            if (dh() != null)
            {
                throw dh();
            }
        }

        /// <summary>
        /// Handles the configuration names tested below. When setting.a() is true the call is a
        /// read and returns the current value. Otherwise the value from setting.c(), or setting.d()
        /// for the two boolean settings, is stored and ibp31dh.d is returned. Unknown names go to
        /// the base class.
        /// </summary>
        protected internal override java.ibp31d a4(ibp31k setting)
        {
            java.ibp31d result;
            if (setting.a(java.ibp31d.a("Authorize.Net")))
            {
                // The first setting does not use a field here: it reads through ay() and writes
                // through w(), and so changes the shared table entries.
                if (setting.a())
                {
                    result = ay();
                }
                else
                {
                    w(setting.c());
                    result = ibp31dh.d;
                }
            }
            else if (setting.a(java.ibp31d.a("Referer")))
            {
                if (setting.a())
                {
                    result = ce();
                }
                else
                {
                    ay(setting.c());
                    result = ibp31dh.d;
                }
            }
            else if (setting.a(java.ibp31d.a("MerchantAlias")))
            {
                if (setting.a())
                {
                    result = ak();
                }
                else
                {
                    o(setting.c());
                    result = ibp31dh.d;
                }
            }
            else if (setting.a(java.ibp31d.a("PayFuseTestMode")))
            {
                if (setting.a())
                {
                    result = s();
                }
                else
                {
                    af(setting.c());
                    result = ibp31dh.d;
                }
            }
            else if (setting.a(java.ibp31d.a("AuthCode")))
            {
                if (setting.a())
                {
                    result = a0();
                }
                else
                {
                    n(setting.c());
                    result = ibp31dh.d;
                }
            }
            else if (setting.a(java.ibp31d.a("TimeZone")))
            {
                if (setting.a())
                {
                    result = aw();
                }
                else
                {
                    k(setting.c());
                    result = ibp31dh.d;
                }
            }
            else if (setting.a(java.ibp31d.a("TestMode")))
            {
                if (setting.a())
                {
                    result = am();
                }
                else
                {
                    ac(setting.c());
                    result = ibp31dh.d;
                }
            }
            else if (setting.a(java.ibp31d.a("ValidateCardNumber")))
            {
                if (setting.a())
                {
                    // Boolean settings read back as the strings True or False.
                    result = java.ibp31d.a(validateCardNumber ? "True" : "False");
                }
                else
                {
                    validateCardNumber = setting.d();
                    result = ibp31dh.d;
                }
            }
            else if (setting.a(java.ibp31d.a("CVV2Indicator")))
            {
                if (setting.a())
                {
                    result = cvv2Indicator;
                }
                else
                {
                    // cvv2Indicator is sent only by BuildEngineDocRequest, and only when cvv2Data
                    // is empty.
                    cvv2Indicator = setting.c();
                    result = ibp31dh.d;
                }
            }
            else if (setting.a(java.ibp31d.a("GoEMerchantUseGatewayId")))
            {
                if (setting.a())
                {
                    result = java.ibp31d.a(useGatewayId ? "True" : "False");
                }
                else
                {
                    useGatewayId = setting.d();
                    result = ibp31dh.d;
                }
            }
            else
            {
                result = base.a4(setting);
            }
            return result;
        }

        public java.ibp31d s()
        {
            java.ibp31d result = payFuseTestMode;
            return result;
        }

        public void af(java.ibp31d value)
        {
            payFuseTestMode = value;
        }

        public java.ibp31d a0()
        {
            java.ibp31d result = authCode;
            return result;
        }

        public void n(java.ibp31d value)
        {
            authCode = value;
        }

        public java.ibp31d aw()
        {
            java.ibp31d result = timeZone;
            return result;
        }

        public void k(java.ibp31d value)
        {
            timeZone = value;
        }

        public java.ibp31d am()
        {
            java.ibp31d result = testMode;
            return result;
        }

        public void ac(java.ibp31d value)
        {
            testMode = value;
        }

        // Description: Retrieves the XVersion from the gateway table.
        public java.ibp31d ay()
        {
            // The value comes from entry e[1] of gateway 1 in ibp31by.a. Only the two version
            // strings that w() writes map to names, and anything else gives an empty string.
            java.ibp31d version = ibp31by.a[1].e[1];
            java.ibp31d result;
            if (version.c("3.1"))
            {
                result = java.ibp31d.a("AIM");
            }
            else if (version.c("3.0"))
            {
                result = java.ibp31d.a("Weblink");
            }
            else
            {
                result = java.ibp31d.a("");
            }
            return result;
        }

        // Description: Translates a verbose version number like "AIM" or "Weblink"
        //                found in the syntax, to the techy "3.xx" numbers found in the matrix.
        public void w(java.ibp31d version)
        {
            // Does the reverse of ay(). An unknown name raises ibp31ez 202 before anything is
            // written. The version is then stored for gateways 1, 15, 16, 17 and 18, and the hash
            // check in g() reads gateway 1's copy.
            if (version.c("AIM"))
            {
                version = java.ibp31d.a("3.1");
            }
            else
            {
                if (!version.c("Weblink"))
                {
                    throw new ibp31ez(202, java.ibp31d.a("XVersion must be either AIM or Weblink."));
                }
                version = java.ibp31d.a("3.0");
            }
            // for gw 1
            ibp31by.a[1].e[1] = version;
            // for gw 18
            ibp31by.a[18].e[1] = version;
            // for gw 15-17
            ibp31by.a[15].e[1] = version;
            ibp31by.a[16].e[1] = version;
            ibp31by.a[17].e[1] = version;
        }

        public java.ibp31d ak()
        {
            java.ibp31d result = merchantAlias;
            return result;
        }

        public void o(java.ibp31d value)
        {
            merchantAlias = value;
        }

        /// <summary>
        /// Checks the stored month, year and number together through cardValidator and maps its
        /// results to error codes, in this order: c() false gives 504, d() false gives 506, and g()
        /// equal to 0 gives 507. An ibp31ez from j() is swallowed, so these three checks decide the
        /// outcome.
        /// </summary>
        public void w()
        {
            et = null;
            try
            {
                cardValidator.e(ab());
                cardValidator.b(u());
                cardValidator.d(x());
                cardValidator.j();
            }

            catch (ibp31ez)
            {
            }
            if (!cardValidator.c())
            {
                throw new ibp31cz(504);
            }
            if (!cardValidator.d())
            {
                throw new ibp31cz(506);
            }
            if (cardValidator.g() == 0)
            {
                throw new ibp31cz(507);
            }
        }

        /// <summary>
        /// Resets the object. Gateway 0 empties the endpoint, transaction type and card type go
        /// back to 0, expiry to "01"/"00", and the text fields to empty. Only gateway 1's version
        /// entry is set back to "3.1": gateways 15 to 18 keep whatever w() last wrote there.
        /// </summary>
        public void v()
        {
            c(0);
            e(2);
            k(0);
            g(0);
            bh();
            ae(java.ibp31d.a("01"));
            ab(java.ibp31d.a("00"));
            // s("") runs through the validator as well, so the card type set by b(0) below is the
            // final value.
            s(java.ibp31d.a(""));
            aa(java.ibp31d.a(""));
            t(java.ibp31d.a(""));
            d(java.ibp31d.a(""));
            q(java.ibp31d.a(""));
            x(java.ibp31d.a(""));
            u(java.ibp31d.a(""));
            f(java.ibp31d.a(""));
            r(java.ibp31d.a(""));
            j(java.ibp31d.a(""));
            y(java.ibp31d.a(""));
            v(java.ibp31d.a(""));
            ad(java.ibp31d.a(""));
            h(java.ibp31d.a(""));
            g(java.ibp31d.a(""));
            p(java.ibp31d.a(""));
            m(java.ibp31d.a(""));
            i(java.ibp31d.a(""));
            d(0);
            b(0);
            l(java.ibp31d.a(""));
            cvv2Indicator = ibp31dh.d;
            ibp31by.a[1].e[1] = java.ibp31d.a("3.1");
            // ob also feeds the hash check in g(), which is skipped whenever ob has length 0.
            ob = ibp31dh.b;
            ay(ibp31dh.d);
            merchantAlias = ibp31dh.d;
            payFuseTestMode = ibp31dh.d;
            useGatewayId = false;
        }

        /// <summary>
        /// Rebuilds the special fields from the gateway table. g(0) runs first. Then, for gateways
        /// 1..55, entry f gives the number of name/value pairs stored side by side in e, and each
        /// pair is added with d. Example: f = 2 adds (e[0], e[1]) and (e[2], e[3]). A table with
        /// more than 11 pairs raises 503 when index reaches 22, after the first 11 pairs were
        /// added.
        /// </summary>
        public void z()
        {
            g(0);
            if (gateway > 0 && gateway < 56)
            {
                for (int index = 0; index < ibp31by.a[gateway].f * 2; index += 2)
                {
                    if (index > 20)
                    {
                        throw new ibp31cz(503);

                    }
                    d(ibp31by.a[gateway].e[index], ibp31by.a[gateway].e[index + 1]);
                }
            }
        }

        // *********************** Gateway Specific ***********************
        private void BuildRequestFields()
        {
            // Gateways 27, 29, 30, 42, 43, 47, 48, 51 and 52 get a single body built from a
            // template. Every other gateway gets name/value request pairs built in the else
            // branch.
            if (au() == 27)
            {
                BuildEngineDocRequest();
            }
            else if (au() == 29)
            {
                BuildOrbitalRequest();
            }
            else if (au() == 30)
            {
                BuildOrderXmlRequest();
            }
            else if (au() == 51)
            {
                BuildOrderXmlRequest();
            }
            else if (au() == 42)
            {
                BuildOrderXmlRequest();
            }
            else if (au() == 43)
            {
                BuildOrderXmlRequest();
            }
            else if (au() == 47)
            {
                BuildEwayRequest();
            }
            else if (au() == 48)
            {
                BuildGoEMerchantRequest();
            }
            else if (au() == 52)
            {
                n();
            }

            else
            {
                int index;
                java.ibp31m fieldBuffer = new java.ibp31m();
                // All special fields, including the defaults loaded by z() and those added by c, e
                // and b, are copied into the request before the standard fields.
                for (index = 1; index <= bj(); index++)
                {
                    e(h(index), f(index));
                }
                for (index = 0; index < 23; index++)
                {
                    // The c table names the 23 standard fields in FieldValue order. "NULL" means
                    // the gateway does not take that field.
                    java.ibp31d[] fieldNames = ibp31by.a[au()].c;
                    if (!fieldNames[index].e("NULL"))
                    {
                        // Empty values are skipped, except for gateway 49, which sends them too.
                        // Fields 20 and 21 are digit text and never empty, so they always get
                        // here.
                        if ((FieldValue(index).b() > 0 || au() == 49))
                        {
                            // The buffer is cleared for each field, because several cases build
                            // their value in it.
                            fieldBuffer.b(0);
                            java.ibp31d[] transactionTypes;
                            java.ibp31d message;
                            switch (index)
                            {
                                case 0:
                                    // Gateways 8 and 53 send the month by name: "03" becomes int
                                    // 3, which selects MonthNames[3].
                                    if (gateway == 8 || gateway == 53)
                                    {
                                        e(fieldNames[index], MonthNames[int.Parse(java.ibp31d.a(ab()))]);

                                    }
                                    else if (fieldNames[1].e("NULL"))
                                    {
                                        // With no separate year field, month and year share the
                                        // month field: "03" and "25" become "0325", or "03/25" for
                                        // gateway 39.
                                        fieldBuffer.a(java.ibp31d.a(FieldValue(0)));
                                        if (gateway == 39)
                                        {
                                            fieldBuffer.a("/");
                                        }
                                        fieldBuffer.a(java.ibp31d.a(FieldValue(1)));
                                        e(fieldNames[index], fieldBuffer.b());

                                    }
                                    else
                                    {
                                        e(fieldNames[index], FieldValue(index));

                                    }
                                    break;
                                case 1:
                                    // These gateways get a four-digit year, so "25" becomes
                                    // "2025". The others send the two stored digits.
                                    if (gateway == 8 || gateway == 19 || gateway == 32 || gateway == 40 || gateway == 53 || gateway == 54)
                                    {
                                        fieldBuffer.a("20");
                                    }
                                    fieldBuffer.a(java.ibp31d.a(u()));
                                    e(fieldNames[index], fieldBuffer.b());
                                    break;
                                case 9:
                                    // With no last-name field, the first-name field carries "First
                                    // Last" with one space between.
                                    if (fieldNames[11].e("NULL"))
                                    {
                                        fieldBuffer.a(java.ibp31d.a(FieldValue(9)));
                                        fieldBuffer.a(' ');
                                        fieldBuffer.a(java.ibp31d.a(FieldValue(11)));
                                        e(fieldNames[index], fieldBuffer.b());

                                    }
                                    else
                                    {
                                        e(fieldNames[index], FieldValue(index));

                                    }
                                    break;
                                case 20:
                                    // The value sent is the gateway's own name for the type from
                                    // its g table. "NULL" there rejects the type with 511.
                                    transactionTypes = ibp31by.a[au()].g;
                                    if (transactionTypes[ai()].e("NULL"))
                                    {
                                        message = java.ibp31d.a("Invalid transaction type for this Gateway. Please see help file.");
                                        throw new ibp31cz(511, message);
                                    }
                                    else
                                    {
                                        e(fieldNames[index], transactionTypes[ai()]);
                                    }
                                    break;
                                case 21:
                                    {
                                        java.ibp31d[] cardTypes = ibp31by.a[au()].h;
                                        // A card-type entry of "*USR*" means no card-type field is
                                        // added. "NULL" rejects the type with 511. Any other entry
                                        // is sent as the value.
                                        if (cardTypes[ap()].e("*USR*"))
                                        {
                                        }
                                        else
                                        {
                                            java.ibp31d cardMessage;
                                            if (cardTypes[ap()].e("NULL"))
                                            {
                                                cardMessage = java.ibp31d.a("Invalid credit card type for this Gateway. Please see help file.");
                                                throw new ibp31cz(511, cardMessage);
                                            }
                                            e(fieldNames[index], cardTypes[ap()]);
                                        }
                                    }
                                    break;
                                default:
                                    e(fieldNames[index], FieldValue(index));
                                    break;
                            }
                        }
                    }
                }
            }
        }

        private void BuildEngineDocRequest()
        {
            // Builds gateway 27's XML from the header, a body chosen by type, and the footer, and
            // stores it as one request field with an empty name. Types 0 and 1 take saleBody, 2
            // and 3 amountBody, 4 voidBody, and types 5 and 6 raise 511.
            java.ibp31d header = java.ibp31d.a("<EngineDocList><DocVersion>1.0</DocVersion><EngineDoc><ContentType>OrderFormDoc</ContentType><User><Name>~16~</Name><Password>~17~</Password><Alias>~Alias~</Alias></User><Instructions><Pipeline>Payment</Pipeline></Instructions><OrderFormDoc><Mode>~mode~</Mode><Id>~22~</Id>");
            java.ibp31d saleBody = java.ibp31d.a("<Consumer><Email>~7~</Email><PaymentMech><CreditCard><Number>~2~</Number><Expires DataType=\"ExpirationDate\" Locale=\"840\">~0~/~1~</Expires><Cvv2Val>~3~</Cvv2Val><Cvv2Indicator>~cvv~</Cvv2Indicator></CreditCard></PaymentMech><BillTo><Location><TelVoice>~12~</TelVoice><TelFax>~8~</TelFax><Address><Name>~9~ ~10~</Name><Street1>~4~</Street1><Street2/><City>~5~</City><StateProv>~13~</StateProv><PostalCode>~14~</PostalCode><Country>~6~</Country><Company/></Address></Location></BillTo></Consumer><Transaction><Type>~TransType~</Type><CurrentTotals><Totals><Total DataType=\"Money\" Currency=\"840\">~18~</Total></Totals></CurrentTotals><ChargeDesc1>~19~</ChargeDesc1></Transaction>");
            java.ibp31d voidBody = java.ibp31d.a("<Transaction><Type>Void</Type></Transaction>");
            java.ibp31d amountBody = java.ibp31d.a("<Transaction><Type>~TransType~</Type><CurrentTotals><Totals><Total DataType=\"Money\" Currency=\"840\">~18~</Total></Totals></CurrentTotals></Transaction>");
            java.ibp31d footer = java.ibp31d.a("</OrderFormDoc></EngineDoc></EngineDocList>");
            java.ibp31m request = new java.ibp31m();
            request.a(java.ibp31d.a(header));
            switch (ai())
            {
                case 0:
                case 1:
                    request.a(java.ibp31d.a(saleBody));
                    break;
                case 2:
                case 3:
                    request.a(java.ibp31d.a(amountBody));
                    break;
                case 4:
                    request.a(java.ibp31d.a(voidBody));
                    break;
                default:
                    {
                        java.ibp31d message = java.ibp31d.a("Invalid transaction type for this Gateway. Please see help file.");
                        throw new ibp31cz(511, message);
                    }
            }
            request.a(java.ibp31d.a(footer));
            // Numeric placeholders are filled first and XML-escaped. The named ones survive that
            // pass, so the ReplaceToken calls below can insert their values, which go in
            // unescaped.
            FillFieldValues(request);
            // An empty test-mode setting sends "P" in the Mode element.
            ReplaceToken(request, java.ibp31d.a("mode"), payFuseTestMode.c("") ? java.ibp31d.a("P") : payFuseTestMode);
            ReplaceToken(request, java.ibp31d.a("Alias"), java.ibp31d.a(merchantAlias.ToString()));
            ReplaceToken(request, java.ibp31d.a("TransType"), ibp31by.a[27].g[ai()]);
            // With no CVV data, the configured cvv2Indicator is sent, otherwise "1".
            ReplaceToken(request, java.ibp31d.a("cvv"), cvv2Data.c("") ? cvv2Indicator : java.ibp31d.a("1"));
            e(java.ibp31d.a(""), request.b());
        }

        private void BuildOrbitalRequest()
        {
            // Builds gateway 29's request by type. Types 0 and 1 wrap authTemplate, avsTemplate
            // and capTemplate in <AC>, 2 wraps captureTemplate and capTemplate, and 5 wraps
            // authTemplate, authCodeTemplate and capTemplate. Type 3 is refundTemplate alone and 4
            // is voidTemplate alone, while 6 raises 511.
            java.ibp31d voidTemplate = java.ibp31d.a("<Void HcsTcsInd=\"T\" MessageType=\"V\" Version=\"2\" TzCode=\"705\"> \n  <MerchantID>~16~</MerchantID> \n  <TerminalID TermEntCapInd=\"05\" CATInfoInd=\"06\" TermLocInd=\"01\" CardPresentInd=\"N\" POSConditionCode=\"59\" AttendedTermDataInd=\"01\">001</TerminalID> <BIN>~17~</BIN> \n  <TxRefNum>~22~</TxRefNum> \n  <TxRefIdx>0</TxRefIdx> \n</Void>\n");
            java.ibp31d authCodeTemplate = java.ibp31d.a("<AuthOptional> \n  <AuthCd AuthSrc=\"\">~AUTHCODE~</AuthCd> \n</AuthOptional>\n");
            java.ibp31d avsTemplate = java.ibp31d.a("<AuthOptional> \n  <AVSextended> \n    <AVSname>~9~ ~11~</AVSname> \n    <AVSaddress1>~4~</AVSaddress1> \n    <AVSaddress2></AVSaddress2> \n    <AVScity>~5~</AVScity> \n    <AVSstate>~13~</AVSstate> \n    <AVSzip>~14~</AVSzip> \n  </AVSextended> \n</AuthOptional>\n");
            java.ibp31d refundTemplate = java.ibp31d.a("<Refund POSEntryMode=\"01\" AccountTypeInd=\"91\" TermEntCapInd=\"05\" CATInfoInd=\"06\" TermLocInd=\"01\" CardHolderAttendanceInd=\"01\" CardPresentInd=\"N\" POSConditionCode=\"59\" AttendedTermDataInd=\"01\" FormatInd=\"N\" HcsTcsInd=\"T\" TxCatg=\"7\" MessageType=\"FR\" Version=\"2\" TzCode=\"~TIMEZONE~\"> \n  <Comments>Customer Refund</Comments> \n  <AccountNum AccountTypeInd=\"91\">~2~</AccountNum> \n  <MerchantID>~16~</MerchantID> \n  <TerminalID TermEntCapInd=\"05\" CATInfoInd=\"06\" TermLocInd=\"01\" CardPresentInd=\"N\" POSConditionCode=\"59\" AttendedTermDataInd=\"01\">001</TerminalID> \n  <BIN>~17~</BIN> \n  <OrderID>~15~</OrderID> \n  <Amount>~18~</Amount> \n  <Currency CurrencyCode=\"840\" CurrencyExponent=\"2\"/> \n  <TxDateTime/> \n  <CardPresence> \n    <CardNP> \n      <Exp>~0~~1~</Exp> \n    </CardNP> \n  </CardPresence> \n  <POScardID>4</POScardID> \n  <EntryDataSrc>02</EntryDataSrc> \n</Refund>\n");
            java.ibp31d captureTemplate = java.ibp31d.a("<CommonData> \n  <CommonMandatory AuthOverrideInd=\"N\" LangInd=\"00\" CardHolderAttendanceInd=\"01\" HcsTcsInd=\"T\" TxCatg=\"7\" MessageType=\"C\" Version=\"2\" TzCode=\"~TIMEZONE~\"> \n    <AccountNum AccountTypeInd=\"91\">~2~</AccountNum> \n    <POSDetails POSEntryMode=\"01\"/> \n    <MerchantID>~16~</MerchantID> \n    <TerminalID TermEntCapInd=\"05\" CATInfoInd=\"06\" TermLocInd=\"01\" CardPresentInd=\"N\" POSConditionCode=\"59\" AttendedTermDataInd=\"01\">001</TerminalID> \n    <BIN>~17~</BIN> \n    <OrderID>~15~</OrderID> \n    <AmountDetails> \n      <Amount>~18~</Amount> \n    </AmountDetails> \n    <TxDateTime/> \n  </CommonMandatory> \n  <CommonOptional> \n    <TxRefNum>~22~</TxRefNum> \n    <TxRefIdx/> \n  </CommonOptional> \n</CommonData>\n");
            java.ibp31d authTemplate = java.ibp31d.a("<CommonData> \n  <CommonMandatory AuthOverrideInd=\"N\" LangInd=\"00\" CardHolderAttendanceInd=\"01\" HcsTcsInd=\"T\" TxCatg=\"7\" MessageType=\"~TRANSTYPE~\" Version=\"2\" TzCode=\"~TIMEZONE~\"> \n    <AccountNum AccountTypeInd=\"91\">~2~</AccountNum> \n    <POSDetails POSEntryMode=\"01\"/> \n    <MerchantID>~16~</MerchantID> \n    <TerminalID TermEntCapInd=\"05\" CATInfoInd=\"06\" TermLocInd=\"01\" CardPresentInd=\"N\" POSConditionCode=\"59\" AttendedTermDataInd=\"01\">001</TerminalID> \n    <BIN>~17~</BIN> \n    <OrderID>~15~</OrderID> \n    <AmountDetails> \n      <Amount>~18~</Amount> \n    </AmountDetails> \n    <TxTypeCommon TxTypeID=\"G\"~PRIOR~ \n    <Currency CurrencyCode=\"840\" CurrencyExponent=\"2\"/> \n      <CardPresence> \n        <CardNP> \n          <Exp>~0~~1~</Exp> \n        </CardNP> \n      </CardPresence> \n      <TxDateTime/> \n  </CommonMandatory> \n  <CommonOptional> \n    <Comments>This is an AVS/CVV2 auth request</Comments> \n    ~CVV2DATA~ \n    <ECommerceData ECSecurityInd=\"07\"> \n      <ECOrderNum>~15~</ECOrderNum> \n    </ECommerceData> \n  </CommonOptional> \n</CommonData>\n");
            java.ibp31d capTemplate = java.ibp31d.a("<Cap> \n  <CapMandatory> \n    <EntryDataSrc>02</EntryDataSrc> \n  </CapMandatory> \n  <CapOptional/> \n</Cap>\n");
            java.ibp31m request = new java.ibp31m();
            request.a("<Request>");
            switch (ai())
            {
                case 0:
                case 1:
                    request.a("<AC>");
                    request.a(java.ibp31d.a(authTemplate));
                    request.a("<Auth><AuthMandatory FormatInd=\"H\"/>");
                    request.a(java.ibp31d.a(avsTemplate));
                    request.a("</Auth>");
                    request.a(java.ibp31d.a(capTemplate));
                    request.a("</AC>");
                    break;
                case 2:
                    request.a("<AC>");
                    request.a(java.ibp31d.a(captureTemplate));
                    request.a(java.ibp31d.a(capTemplate));
                    request.a("</AC>");
                    break;
                case 5:
                    request.a("<AC>");
                    request.a(java.ibp31d.a(authTemplate));
                    request.a("<Auth><AuthMandatory FormatInd=\"H\"/>");
                    request.a(java.ibp31d.a(authCodeTemplate));
                    request.a("</Auth>");
                    request.a(java.ibp31d.a(capTemplate));
                    request.a("</AC>");
                    break;
                case 3:
                    request.a(java.ibp31d.a(refundTemplate));
                    break;
                case 4:
                    request.a(java.ibp31d.a(voidTemplate));
                    break;
                default:
                    {
                        java.ibp31d message = java.ibp31d.a("Invalid transaction type for this Gateway. Please see help file.");
                        throw new ibp31cz(511, message);
                    }
            }
            request.a("</Request>");
            FillFieldValues(request);
            java.ibp31m cvvData = new java.ibp31m();
            // The CVV element is built only when cvv2Data is non-empty, and card types 1 and 4 add
            // CardSecInd="1". Because it goes in through ReplaceToken, its content is not escaped.
            if (cvv2Data.b() > 0)
            {
                cvvData.a("<CardSecVal");
                if (ap() == 1 || ap() == 4)
                {
                    cvvData.a(" CardSecInd=\"1\"");
                }
                cvvData.a(">");
                cvvData.a(java.ibp31d.a(cvv2Data));
                cvvData.a("</CardSecVal>");
            }
            ReplaceToken(request, java.ibp31d.a("CVV2DATA"), cvvData.b());
            ReplaceToken(request, java.ibp31d.a("TRANSTYPE"), ibp31by.a[au()].g[ai()]);
            ReplaceToken(request, java.ibp31d.a("AUTHCODE"), authCode);
            // An empty timeZone sends 705 as TzCode.
            ReplaceToken(request, java.ibp31d.a("TIMEZONE"), timeZone.c("") ? java.ibp31d.a("705") : timeZone);
            // ~PRIOR~ finishes the open <TxTypeCommon tag. For type 5 it becomes
            // "><PriorAuthID/></TxTypeCommon>", and for every other type "/>", which self-closes
            // the tag.
            ReplaceToken(request, java.ibp31d.a("PRIOR"), java.ibp31d.a(ai() == 5 ? "><PriorAuthID/></TxTypeCommon>" : "/>"));
            // The extra header lines and the content type are set before the body is handed to
            // base.b.
            ax(java.ibp31d.a("Content-Transfer-Encoding: text\r\nMIME-Version: 1.0\r\nRequest-Number: 1\r\nDocument-Type: Request"));
            ar(java.ibp31d.a("application/PTI21"));
            base.b(ibp31au.b(request.b()));
        }

        private void BuildOrderXmlRequest()
        {
            // One template serves gateways 30, 42, 43 and 51 for every type. Types differ only by
            // the TRANSTYPE entry from the g table, and the optional CVV, street-number and result
            // parts become empty when their source is empty.
            java.ibp31d template = java.ibp31d.a("<order>\n  <merchantinfo>\n    <!-- Replace with your STORE NUMBER or STORENAME-->\n    <configfile>~16~</configfile>\n  </merchantinfo>\n  <orderoptions>\n    <ordertype>~TRANSTYPE~</ordertype>\n    ~TESTMODE~  </orderoptions>\n  <payment>\n    <chargetotal>~18~</chargetotal>\n  </payment>\n  <creditcard>\n    <cardnumber>~2~</cardnumber>\n    <cardexpmonth>~0~</cardexpmonth>\n    <cardexpyear>~1~</cardexpyear>\n    <!-- CVM is the three-digit security code usually found on the signature line on the back of the card -->\n    ~CVV2DATA~  </creditcard>\n  <billing>\n    <!-- Required for Address Verification -->\n    <addrnum>~ADDRNUM~</addrnum>\n    <zip>~14~</zip>\n    <!-- Billing name and address et al. --> \n    <name>~9~ ~11~</name> \n    <address1>~4~</address1> \n    <city>~5~</city> \n    <state>~13~</state> \n    <country>~6~</country> \n    <phone>~12~</phone> \n    <fax>~8~</fax> \n    <email>~7~</email> \n  </billing>\n  <transactiondetails> \n    <!-- Must be a valid order ID from a prior Sale or PostAuth --> \n    <oid>~22~</oid> \n    <!-- The reference number given over the phone --> \n    <reference_number>~AUTHCODE~</reference_number> \n  </transactiondetails> \n  <notes>\n    <comments>~19~</comments>\n  </notes>\n</order>");
            java.ibp31m request = new java.ibp31m();
            java.ibp31m addressNumber = new java.ibp31m();
            java.ibp31m cvvData = new java.ibp31m();
            java.ibp31m testModeData = new java.ibp31m();
            // ADDRNUM is filled only when the whole address is digits and not zero: "0042" gives
            // 42, while "0" and "12 Main" give nothing. A digit string beyond int range makes
            // int.Parse throw OverflowException.
            if (IsNumeric(customerAddress))
            {
                int streetNumber = int.Parse(java.ibp31d.a(customerAddress));
                if (streetNumber != 0)
                {
                    addressNumber.a(streetNumber);
                }
            }
            if (!cvv2Data.c(""))
            {
                cvvData.a("<cvmvalue>");
                cvvData.a(java.ibp31d.a(aa()));
                cvvData.a("</cvmvalue><cvmindicator>provided</cvmindicator>");
            }
            // The result element appears only when the test-mode setting is non-empty.
            if (!testMode.c(""))
            {
                testModeData.a("<result>");
                testModeData.a(java.ibp31d.a(testMode));
                testModeData.a("</result>");
            }
            request.a(java.ibp31d.a(template));
            FillFieldValues(request);
            ReplaceToken(request, java.ibp31d.a("TRANSTYPE"), ibp31by.a[au()].g[ai()]);
            ReplaceToken(request, java.ibp31d.a("CVV2DATA"), cvvData.b());
            ReplaceToken(request, java.ibp31d.a("AUTHCODE"), authCode);
            ReplaceToken(request, java.ibp31d.a("ADDRNUM"), addressNumber.b());
            ReplaceToken(request, java.ibp31d.a("TESTMODE"), testModeData.b());
            ar(java.ibp31d.a("application/url-encoded"));
            base.b(ibp31au.b(request.b()));
        }

        private void BuildEwayRequest()
        {
            // Gateway 47's template uses only numeric placeholders, so FillFieldValues alone
            // completes it. Type 0 raises 511, and every other type, 5 and 6 included, sends the
            // same body.
            java.ibp31d template = java.ibp31d.a("<ewaygateway>\n  <ewayCustomerID>~16~</ewayCustomerID>\n  <ewayTotalAmount>~18~</ewayTotalAmount>\n  <ewayCustomerFirstName>~9~</ewayCustomerFirstName>\n  <ewayCustomerLastName>~11~</ewayCustomerLastName>\n  <ewayCustomerEmail>~7~</ewayCustomerEmail>\n  <ewayCustomerAddress>~4~</ewayCustomerAddress>\n  <ewayCustomerPostcode>~14~</ewayCustomerPostcode>\n  <ewayCustomerInvoiceRef>~15~</ewayCustomerInvoiceRef>\n  <ewayCardHoldersName>~9~ ~11~</ewayCardHoldersName>\n  <ewayCardNumber>~2~</ewayCardNumber>\n  <ewayCardExpiryMonth>~0~</ewayCardExpiryMonth>\n  <ewayCardExpiryYear>~1~</ewayCardExpiryYear>\n  <ewayTrxnNumber>~22~</ewayTrxnNumber>\n  <ewayCVN>~3~</ewayCVN>\n</ewaygateway>");
            if (ai() == 0)
            {
                throw new ibp31cz(511, java.ibp31d.a("Invalid transaction type for this gateway. Please see the documentation for details."));
            }
            java.ibp31m request = new java.ibp31m();
            request.a(java.ibp31d.a(template));
            FillFieldValues(request);
            ar(java.ibp31d.a("application/url-encoded"));
            base.b(ibp31au.b(request.b()));
        }

        private void BuildGoEMerchantRequest()
        {
            // Builds gateway 48's body from pieces. Field 17 goes under gateway_id or password
            // depending on useGatewayId, then comes the operation type, then the part for the
            // type: 0/1 the sale fields, 2 the reference plus settle amount, 3 the reference plus
            // credit amount, 4 the reference only. Types 5 and 6 raise 511.
            java.ibp31d header = java.ibp31d.a("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<TRANSACTION>\n  <FIELDS>\n    <FIELD KEY=\"merchant\">~16~</FIELD>\n");
            java.ibp31d saleFields = java.ibp31d.a("    <FIELD KEY=\"password\">~17~</FIELD>\n    <FIELD KEY=\"operation_type\">~TRANSTYPE~</FIELD>\n    <FIELD KEY=\"order_id\">~15~</FIELD>\n    <FIELD KEY=\"total\">~18~</FIELD>\n    <FIELD KEY=\"card_name\">~CARDTYPE~</FIELD>\n    <FIELD KEY=\"card_number\">~2~</FIELD>\n    <FIELD KEY=\"card_exp\">~0~~1~</FIELD>\n    <FIELD KEY=\"cvv2\">~3~</FIELD>\n    <FIELD KEY=\"owner_name\">~9~ ~11~</FIELD>\n    <FIELD KEY=\"owner_street\">~4~</FIELD>\n    <FIELD KEY=\"owner_city\">~5~</FIELD>\n    <FIELD KEY=\"owner_state\">~13~</FIELD>\n    <FIELD KEY=\"owner_zip\">~14~</FIELD>\n    <FIELD KEY=\"owner_country\">~6~</FIELD>\n    <FIELD KEY=\"owner_email\">~7~</FIELD>\n    <FIELD KEY=\"owner_phone\">~12~</FIELD>\n    <FIELD KEY=\"recurring\">0</FIELD>\n");
            java.ibp31d referenceFields = java.ibp31d.a("<FIELD KEY=\"total_number_transactions\">1</FIELD>\n<FIELD KEY=\"reference_number1\">~22~</FIELD>\n");
            java.ibp31d creditFields = java.ibp31d.a("    <FIELD KEY=\"credit_amount1\">~18~</FIELD>\n");
            java.ibp31d settleFields = java.ibp31d.a("    <FIELD KEY=\"settle_amount1\">~18~</FIELD>\n");
            java.ibp31d footer = java.ibp31d.a("  </FIELDS>\n</TRANSACTION>");
            java.ibp31d passwordField = java.ibp31d.a("    <FIELD KEY=\"password\">~17~</FIELD>\n");
            java.ibp31d gatewayIdField = java.ibp31d.a("    <FIELD KEY=\"gateway_id\">~17~</FIELD>\n");
            java.ibp31d operationField = java.ibp31d.a("    <FIELD KEY=\"operation_type\">~TRANSTYPE~</FIELD>\n");
            // The card-type entry is checked for every transaction type, so an unsupported card
            // type fails even for types that send no card data.
            if (ibp31by.a[au()].h[ap()].c("NULL"))
            {
                throw new ibp31cz(511, java.ibp31d.a("Invalid card type for this gateway. Please see help file."));
            }
            java.ibp31m request = new java.ibp31m();
            request.a(java.ibp31d.a(header));
            request.a(java.ibp31d.a(useGatewayId ? gatewayIdField : passwordField));
            request.a(java.ibp31d.a(operationField));
            switch (ai())
            {
                case 0:
                case 1:
                    request.a(java.ibp31d.a(saleFields));
                    break;
                case 2:
                    request.a(java.ibp31d.a(referenceFields));
                    request.a(java.ibp31d.a(settleFields));
                    break;
                case 4:
                    request.a(java.ibp31d.a(referenceFields));
                    break;
                case 3:
                    request.a(java.ibp31d.a(referenceFields));
                    request.a(java.ibp31d.a(creditFields));
                    break;
                default:
                    throw new ibp31cz(511, java.ibp31d.a("Invalid transaction type for this Gateway. Please see help file."));
            }
            request.a(java.ibp31d.a(footer));
            FillFieldValues(request);
            ReplaceToken(request, java.ibp31d.a("TRANSTYPE"), ibp31by.a[au()].g[ai()]);
            ReplaceToken(request, java.ibp31d.a("CARDTYPE"), ibp31by.a[au()].h[ap()]);
            ar(java.ibp31d.a("text/xml"));
            base.b(ibp31au.b(request.b()));
        }

        private void ParseGoEMerchantResponse(java.ibp31d data)
        {
            // Walks the /RESPONSE/FIELDS children from last to first and collects each one as a
            // name=value line, taking the name from parser.c(1) and the value from parser.m(). Any
            // ibp31ez while parsing becomes 513.
            ibp31bi parser = new ibp31bi(null, ((ibp31dh)this).s);
            java.ibp31d fields = java.ibp31d.a("");
            try
            {
                parser.d(true);
                parser.g(data);
                parser.b(java.ibp31d.a("/RESPONSE/FIELDS"));
                for (int index = parser.n(); index > 0; index--)
                {
                    parser.b(java.ibp31d.a("/RESPONSE/FIELDS/[" + index + "]"));
                    fields = java.ibp31d.a(fields, java.ibp31d.a(java.ibp31d.a(java.ibp31d.a(parser.c(1), java.ibp31d.a("=")), parser.m()), java.ibp31d.a("\n")));
                }
            }
            catch (ibp31ez)
            {
                throw new ibp31cz(513, java.ibp31d.a("Empty or invaliud response returned from server."));
            }
            // Types 0 and 1 map the lines with the gateway's own response names. Other types use
            // the local seven-entry table, where "NULL" marks a slot with no source.
            if (ai() == 0 || ai() == 1)
            {
                a(ResponseFields(), fields);
            }
            else
            {
                java.ibp31d[] referenceFields;
                java.ibp31d[] names = new java.ibp31d[7];
                names[0] = java.ibp31d.a("status1");
                names[1] = java.ibp31d.a("response1");
                names[2] = java.ibp31d.a("NULL");
                names[3] = java.ibp31d.a("NULL");
                names[4] = java.ibp31d.a("reference_number1");
                names[5] = java.ibp31d.a("batch_number1");
                names[6] = java.ibp31d.a("NULL");
                referenceFields = names;
                a(referenceFields, fields);
            }
        }

        /// <summary>
        /// Builds gateway 52's XML. Types 0, 1 and 5 use saleTemplate, 2, 3 and 4 use
        /// followUpTemplate, and 6 raises 511. ~TRANSID~ receives transRefTemplate only for type 4,
        /// and ~VOICEAUTH~ receives the a0() code only for type 5. Both are emptied otherwise.
        /// </summary>
        internal void n()
        {
            java.ibp31d saleTemplate = java.ibp31d.a("<Order>\n  <StoreID>~16~</StoreID>\n  <Passphrase>~17~</Passphrase>\n  <Bname>~9~ ~11~</Bname>\n  <Baddress1>~4~</Baddress1>\n  <Bcity>~5~</Bcity>\n  <Bprovince>~13~</Bprovince>\n  <Bpostalcode>~14~</Bpostalcode>\n  <Bcountry>~6~</Bcountry>\n  <Phone>~12~</Phone>\n  <Fax>~8~</Fax>\n  <Email>~7~</Email>\n  <Comments>~19~</Comments>\n  <Subtotal>~18~</Subtotal>\n  <PaymentType>CC</PaymentType>\n  <CardAction>~TRANSTYPE~</CardAction>\n  <CardNumber>~2~</CardNumber>\n  <CardExpMonth>~0~</CardExpMonth>\n  <CardExpYear>~1~</CardExpYear>\n  <CardIDNumber>~3~</CardIDNumber>\n  <OrderID>~15~</OrderID>\n  ~VOICEAUTH~</Order>");
            java.ibp31d followUpTemplate = java.ibp31d.a("<Order>\n\t<StoreID>~16~</StoreID>\n\t<Passphrase>~17~</Passphrase>\n  <PaymentType>CC</PaymentType>\n\t<CardAction>~TRANSTYPE~</CardAction>\n\t<OrderID>~15~</OrderID>\n\t<Subtotal>~18~</Subtotal>\n\t~TRANSID~</Order>");
            java.ibp31d transRefTemplate = java.ibp31d.a("<TransRefNumber>~22~</TransRefNumber>\n");
            java.ibp31d voiceAuth = java.ibp31d.a("");
            voiceAuth = java.ibp31d.a(java.ibp31d.a(java.ibp31d.a("<CardAuthNumber>"), a0()), java.ibp31d.a("</CardAuthNumber>"));
            java.ibp31m request = new java.ibp31m();
            if (ai() == 5 || ai() == 0 || ai() == 1)
            {
                request.a(java.ibp31d.a(saleTemplate));
            }
            else if (ai() == 2 || ai() == 3 || ai() == 4)
            {
                request.a(java.ibp31d.a(followUpTemplate));
            }
            else
            {
                throw new ibp31cz(511, java.ibp31d.a("Invalid transaction type for this gateway."));
            }
            FillFieldValues(request);
            ReplaceToken(request, java.ibp31d.a("TRANSTYPE"), ibp31by.a[au()].g[ai()]);
            ReplaceToken(request, java.ibp31d.a("TRANSID"), ai() == 4 ? transRefTemplate : java.ibp31d.a(""));
            ReplaceToken(request, java.ibp31d.a("VOICEAUTH"), ai() == 5 ? voiceAuth : java.ibp31d.a(""));
            base.b(ibp31au.b(request.b()));
        }

        // Description: Replaces every numeric ~n~ placeholder in the template with
        //          the XML-escaped value of field n.
        private void FillFieldValues(java.ibp31m template)
        {
            // Copies the template character by character into a new buffer, then swaps that buffer
            // in. For a ~key~ whose key is all digits, the XML-escaped FieldValue(key) is written;
            // other keys are copied back with their tildes. Examples: "~0~~1~" with month "03" and
            // year "25" gives "0325", and O'Neil becomes O&apos;Neil. For a numeric key outside
            // 0..22, FieldValue throws, the catch ignores it, and nothing is written.
            java.ibp31m output = new java.ibp31m();
            char current;
            int position = 0;
            // The scan stops at the template's length or at the first char 0, whichever comes
            // first.
            while (position < template.a() && (current = template.c(position)) != 0)
            {
                if (current == '~')
                {
                    position++;
                    java.ibp31m keyBuffer = new java.ibp31m();
                    while (template.c(position) != '~')
                    {
                        keyBuffer.a(template.c(position++));
                    }

                    java.ibp31d key = keyBuffer.b();
                    if (IsNumeric(key))
                    {
                        try
                        {

                            java.ibp31d value = FieldValue(int.Parse(java.ibp31d.a(key)));
                            for (int index = 0; index < value.b(); index++)
                            {
                                switch (value.b(index))
                                {
                                    case '<':
                                        output.a("&lt;");
                                        break;
                                    case '>':
                                        output.a("&gt;");
                                        break;
                                    case '\'':
                                        output.a("&apos;");
                                        break;
                                    case '"':
                                        output.a("&quot;");
                                        break;
                                    case '&':
                                        output.a("&amp;");
                                        break;
                                    default:
                                        output.a(value.b(index));
                                        break;
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    else
                    {
                        output.a('~');
                        output.a(java.ibp31d.a(key));
                        output.a('~');
                    }
                }
                else
                {
                    output.a(current);
                }
                // After a key, position sits on its closing '~', so this step moves past it. That
                // is why two adjacent placeholders parse as two separate keys.
                ++position;
            }
            template.b(0);
            template.a(output);
        }


        // Description: Replaces every ~name~ placeholder in the template with the given value.
        private void ReplaceToken(java.ibp31m template, java.ibp31d name, java.ibp31d value)
        {
            // Same scan as FillFieldValues, but only keys equal to name are swapped, and the value
            // goes in raw with no escaping. Every other key, numeric ones included, is copied back
            // with its tildes. Each call rebuilds the whole template once.
            java.ibp31m output = new java.ibp31m();
            char current;
            int position = 0;
            while (position < template.a() && (current = template.c(position)) != 0)
            {
                if (current == '~')
                {
                    position++;
                    java.ibp31m keyBuffer = new java.ibp31m();
                    while (template.c(position) != '~')
                    {
                        keyBuffer.a(template.c(position++));
                    }

                    java.ibp31d key = keyBuffer.b();
                    if (key.e(java.ibp31d.a(name)))
                    {
                        output.a(java.ibp31d.a(value));
                    }
                    else
                    {
                        output.a('~');
                        output.a(java.ibp31d.a(key));
                        output.a('~');
                    }
                }
                else
                {
                    output.a(current);
                }
                ++position;
            }
            template.b(0);
            template.a(output);
        }

        /// <summary>
        /// True only for a non-empty string made entirely of char.IsDigit characters. Signs, spaces
        /// and decimal points fail: "007" is true, while "-5" and "" are false.
        /// </summary>
        private bool IsNumeric(java.ibp31d value)
        {
            int index;
            if (value.b() == 0)
            {
                return false;
            }
            for (index = 0; index < value.b(); index++)
            {
                if (!char.IsDigit(value.b(index)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Parses the reply. The gateway number alone decides which parser runs, and an unlisted
        /// gateway raises 503. oc, od and oe start as new empty lists. oe is read afterwards as the
        /// delimited columns, by gateway 3 and by the hash check.
        /// </summary>
        internal override void g(byte[] data)
        {
            oc = new ibp31ca(0);
            od = new ibp31ca(0);
            oe = new ibp31ca(0);
            int index, start, end;
            ibp31bl response = new ibp31bl();
            ibp31bl avsData = new ibp31bl();
            java.ibp31m xmlBuffer = new java.ibp31m();
            java.ibp31d responsePath = null;
            response.e(data);
            ibp31bi xml = new ibp31bi(null, ((ibp31dh)this).s);
            switch (gateway)
            {
                case 1:
                case 15:
                case 16:
                case 17:
                case 18:
                    // Gateways 1 and 15 to 18 try XML first. If loading fails or /response is
                    // missing, xmlParsed becomes false and the reply is read as delimited text
                    // instead. Each field lookup has its own catch, so one missing element does
                    // not end the XML path.
                    bool xmlParsed = true;
                    try
                    {
                        xml.d(true);
                        xml.g(response.c());
                        xml.b(java.ibp31d.a("/response"));
                        try
                        {
                            // ErrorText is preferred, and Message/Description is tried only when
                            // ErrorText is missing.
                            xml.b(java.ibp31d.a("/response/Errors/Error/ErrorText"));
                        }
                        catch (ibp31ez)
                        {
                            try
                            {
                                xml.b(java.ibp31d.a("/response/Messages/Message/Description"));
                            }
                            catch (ibp31ez)
                            {
                            }

                        }
                        base.l = xml.m();
                        try
                        {
                            xml.b(java.ibp31d.a("/response/ResponseCode"));
                        }
                        catch (ibp31ez)
                        {
                        }

                        base.i = xml.m();
                        try
                        {
                            xml.b(java.ibp31d.a("/response/AuthCode"));
                        }
                        catch (ibp31ez)
                        {
                        }

                        og = xml.m();
                        try
                        {
                            xml.b(java.ibp31d.a("/response/AVSResultCode"));
                        }
                        catch (ibp31ez)
                        {
                        }

                        oh = xml.m();
                        try
                        {
                            xml.b(java.ibp31d.a("/response/CVVResultCode"));
                        }
                        catch (ibp31ez)
                        {
                        }

                        base.j = xml.m();
                        try
                        {
                            xml.b(java.ibp31d.a("/response/TransID"));
                        }
                        catch (ibp31ez)
                        {
                        }

                        base.m = xml.m();
                    }
                    catch (ibp31ez)
                    {
                        xmlParsed = false;
                    }
                    if (xmlParsed)
                    {
                        break;
                    }
                    char delimiter = ',';
                    // The delimiter is the first character of the x_delim_char special field, with
                    // a later entry overriding an earlier one. A char 0 falls back to ','.
                    for (index = 1; index <= bj(); index++)
                    {
                        if (h(index).e("x_delim_char"))
                        {
                            delimiter = f(index).b(0);
                        }
                    }
                    if (delimiter == 0)
                    {
                        delimiter = ',';
                    }
                    try
                    {
                        ParseDelimited(response.c(), delimiter, true);
                    }
                    catch (ibp31ez)
                    {
                    }
                    // The hash check is skipped when gateway 1's stored version is "3.0" or ob is
                    // empty. Otherwise the bytes of ob, q(), a1() and av() go through ibp31au.a(6,
                    // ...), then ibp31au.a(8, ...), then ibp31au.b, and the result is compared
                    // with oe entry 37. A mismatch raises 542.
                    if (ibp31by.a[1].e[1].c("3.0") || ob.Length == 0)
                    {
                        break;
                    }
                    ibp31bl hashInput = new ibp31bl();
                    hashInput.a(ob);
                    hashInput.e(q().d());
                    hashInput.e(a1().d());
                    hashInput.e(av().d());
                    java.ibp31d computedHash = ibp31au.b(ibp31au.a(8, ibp31au.a(6, hashInput.e())));
                    if (!computedHash.e(java.ibp31d.a(oe.b(37))))
                    {
                        throw new ibp31cz(542, java.ibp31d.a("Hash data returned from server differs from computed hash. (Use Config method to add HASHVALUE)."));
                    }
                    break;
                case 2:
                    ParseDelimited(response.c(), '|', false);
                    break;
                case 50:
                    // For gateway 50, the reply's column numbers depend on the type. These tables
                    // give, slot by slot, the column to read, or -1 for none: for types 2 and 3,
                    // slot 0 comes from column 8 and slot 4 from column 9. Types 5 and 6 leave the
                    // reply unparsed.
                    java.ibp31d[] fieldTable = new java.ibp31d[7];
                    fieldTable[0] = java.ibp31d.a("8");
                    fieldTable[1] = java.ibp31d.a("-1");
                    fieldTable[2] = java.ibp31d.a("-1");
                    fieldTable[3] = java.ibp31d.a("-1");
                    fieldTable[4] = java.ibp31d.a("9");
                    fieldTable[5] = java.ibp31d.a("-1");
                    fieldTable[6] = java.ibp31d.a("-1");
                    java.ibp31d[] settleFields = fieldTable;
                    fieldTable = new java.ibp31d[7];
                    fieldTable[0] = java.ibp31d.a("6");
                    fieldTable[1] = java.ibp31d.a("-1");
                    fieldTable[2] = java.ibp31d.a("-1");
                    fieldTable[3] = java.ibp31d.a("-1");
                    fieldTable[4] = java.ibp31d.a("7");
                    fieldTable[5] = java.ibp31d.a("-1");
                    fieldTable[6] = java.ibp31d.a("-1");
                    java.ibp31d[] voidFields = fieldTable;
                    switch (ai())
                    {
                        case 0:
                        case 1:
                            a(ResponseFields(), response.c(), '|', false);
                            break;
                        case 2:
                        case 3:
                            a(settleFields, response.c(), '|', false);
                            break;
                        case 4:
                            a(voidFields, response.c(), '|', false);
                            break;
                    }
                    break;
                case 6:
                    ParseResponse(response.c());
                    // A response code starting with 'F' and no message gets a fixed message that
                    // points to the raw response.
                    if (a4().b(0) == 'F' && be().b() == 0)
                    {
                        base.l = java.ibp31d.a("Failed. See ResponseData for detailed explanation.");
                    }
                    break;
                case 20:
                    ParseResponse(response.c());
                    ba();
                    // An authorization code with no message counts as code "0". Otherwise the code
                    // is cut from "(error code N)" or "(errorcode N)" in the message, ending at
                    // the first ')': "Declined (error code 12)" gives "12". Without a match,
                    // base.i keeps what ParseResponse set.
                    if (og.b() > 0 && base.l.b() == 0)
                    {
                        base.i = java.ibp31d.a("0");
                        break;
                    }
                    java.ibp31d marker = java.ibp31d.a("(error code ");
                    start = base.l.d(java.ibp31d.a(marker));
                    if (start == -1)
                    {
                        start = base.l.d(java.ibp31d.a(marker = java.ibp31d.a("(errorcode ")));
                    }
                    end = base.l.d(")");
                    if (start != -1 && end != -1 && start < end)
                    {
                        base.i = java.ibp31d.a(base.l.a(start + marker.b(), end));
                        break;
                    }
                    break;
                case 14:
                    ParseResponse(ah(response.c()));
                    break;
                case 19:
                    // "<BR>" separators are turned into '&' before the text goes to ParseResponse.
                    java.ibp31d pairData = a(response.c(), java.ibp31d.a("<BR>"), java.ibp31d.a("&"));
                    ParseResponse(pairData);
                    break;
                case 5:
                    ParseDelimited(response.c(), ',', true);
                    // The message must equal the quoted string "authorized" for code "0". Anything
                    // else sets "1".
                    if (base.l.e("\"authorized\""))
                    {
                        base.i = java.ibp31d.a("0");
                        break;
                    }
                    base.i = java.ibp31d.a("1");
                    break;
                case 8:
                case 53:
                    ParseResponse(response.c());
                    ba();
                    // Approval depends only on whether an authorization code (a3()) came back:
                    // none gives "1", any gives "0".
                    if (a3().b() == 0)
                    {
                        c(0, java.ibp31d.a("1"));
                        break;
                    }
                    c(0, java.ibp31d.a("0"));
                    break;
                case 7:
                    java.ibp31d lineData = a(response.c(), java.ibp31d.a("<BR>"), java.ibp31d.a("\n"));
                    ParseResponse(lineData);
                    break;
                case 11:
                    // Gateway 11 ignores the body and parses the recorded redirect location from
                    // just after its first '?': "x?a=1&b=2" parses "a=1&b=2". A char 0 before any
                    // '?' raises 512.
                    response.a(redirectLocation.d());
                    for (index = 0; response.c().b(index) != '?'; index++)
                    {
                        if (response.c().b(index) == 0)
                        {
                            throw new ibp31cz(512, java.ibp31d.a("Truncated response from Gateway."));
                        }
                    }
                    response.a(response.d(index + 1));
                    ParseResponse(response.c());
                    break;
                case 3:
                    ParseDelimited(response.c(), ',', false);
                    // Gateway 3 needs a first column of at least five characters, otherwise 512.
                    // Its second character sets the code: 'Y' gives "0" plus an auth code from the
                    // six positions starting seven before the end (positions 2 to 7 of a
                    // 9-character column), 'N' gives "1", 'U' gives "2", and any other character
                    // is appended to base.i.
                    if (oe.a() == 0 || oe.b(0).b() < 5)
                    {
                        throw new ibp31cz(512, java.ibp31d.a("Truncated response from Gateway."));
                    }
                    switch (oe.b(0).b(1))
                    {
                        case 'Y':
                            c(0, java.ibp31d.a("0"));
                            og = new java.ibp31d(oe.b(0).d(), oe.b(0).b() - 7, 6);
                            break;
                        case 'N':
                            c(0, java.ibp31d.a("1"));
                            break;
                        case 'U':
                            c(0, java.ibp31d.a("2"));
                            break;
                        default:
                            base.i = java.ibp31d.a(java.ibp31d.a(base.i) + oe.b(0).b(1));
                            break;
                    }

                    // base.l takes the first column from position 2 up to three characters before
                    // its end, through a(2, length - 3).
                    base.l = new java.ibp31d(oe.b(0).a(2, oe.b(0).b() - 3));
                    if (oe.a() >= 2 && oe.b(1).b() > 5)
                    {
                        // When the second column is longer than five characters, its
                        // third-from-last character is appended to oh.
                        oh = java.ibp31d.a(java.ibp31d.a(oh) + oe.b(1).b(oe.b(1).b() - 3));
                    }
                    if (oe.a() >= 3)
                    {
                        base.j = cardValidator.a(oe.b(2), java.ibp31d.a("\""));
                    }
                    break;
                case 4:
                    c(0, java.ibp31d.a("0"));
                    // Approval requires the whole reply to equal "TRANSACTION APPROVED\r\n". The
                    // full text also goes into slot 1 either way.
                    if (!response.c().e("TRANSACTION APPROVED\r\n"))
                    {
                        c(0, java.ibp31d.a("1"));
                    }
                    c(1, response.c());
                    break;
                case 10:
                    ParseResponse(response.c());
                    // base.k is appended to oh and then emptied.
                    oh = java.ibp31d.a(oh, base.k);
                    base.k = java.ibp31d.a("");
                    break;
                case 22:
                    ParseQuotedResponse(response);
                    break;
                case 23:
                    base.b(ResponseFields(), response.c());
                    break;
                case 24:
                    // The first two bytes of the reply are dropped before parsing.
                    response.a(response.d(2));
                    ParseResponse(response.c());
                    ba();
                    break;
                case 21:
                case 37:
                case 55:
                    a(ibp31by.a[au()].d, response.c(), java.ibp31d.a("/[1]"));
                    break;
                case 26:
                    ParseDelimited(response.c(), ',', true);
                    break;
                case 54:
                    ParseDelimited(response.c(), ',', true);
                    // A four-character AVS code sets base.j from its first character: '1' gives P,
                    // '2' gives M, '3' gives N, and any other character is used as it is.
                    if (a7().b() == 4)
                    {
                        switch (a7().b(0))
                        {
                            case '1':
                                base.j = java.ibp31d.a("P");
                                break;
                            case '2':
                                base.j = java.ibp31d.a("M");
                                break;
                            case '3':
                                base.j = java.ibp31d.a("N");
                                break;
                            default:
                                base.j = java.ibp31d.a("" + a7().b(0));
                                break;
                        }
                    }
                    break;
                case 27:
                    // The mapped XML parse runs first. The MessageList text, when present, then
                    // overwrites slot 1.
                    ParseXmlResponse(response.c(), java.ibp31d.a(""));
                    xml.d(true);
                    xml.g(response.c());
                    try
                    {
                        xml.b(java.ibp31d.a("/EngineDocList/EngineDoc/MessageList/Message/Text"));
                        c(1, xml.m());
                    }
                    catch (ibp31ez)
                    {
                    }

                    break;
                case 28:
                case 41:
                    ParseNameValueResponse(response);
                    break;
                case 29:
                    xml.ap();
                    xml.d(true);
                    xml.g(response.c());
                    // A QuickResponse element marks an error reply. base.i gets a fixed prefix
                    // plus ProcStatus, base.l gets StatusMsg when present, and the normal mapping
                    // is skipped.
                    bool quickResponse = true;
                    try
                    {
                        xml.b(java.ibp31d.a("/Response/QuickResponse"));
                        try
                        {
                            xml.b(java.ibp31d.a("/Response/QuickResponse/ProcStatus"));
                        }
                        catch (ibp31ez missing)
                        {
                            throw new ibp31ez(missing.b(), java.ibp31d.a("Unable to find ProcStatus in QuickResponse."));
                        }
                        base.i = java.ibp31d.a(java.ibp31d.a("Orbital Server Error: "), xml.m());
                        try
                        {
                            xml.b(java.ibp31d.a("/Response/QuickResponse/StatusMsg"));
                            base.l = xml.m();
                        }
                        catch (ibp31ez)
                        {
                        }

                    }
                    catch (ibp31ez)
                    {
                        quickResponse = false;
                    }
                    if (quickResponse)
                    {
                        break;
                    }
                    // Types 3 and 4 map the first child of /Response. The other types map the
                    // CommonMandatoryResponse path.
                    if (ai() == 4 || ai() == 3)
                    {
                        responsePath = java.ibp31d.a("/Response/[1]");
                    }
                    else
                    {
                        responsePath = java.ibp31d.a("/Response/ACResponse/CommonDataResponse/CommonMandatoryResponse");
                    }
                    a(ibp31by.a[au()].d, response.c(), responsePath);
                    break;
                case 30:
                case 42:
                case 43:
                case 51:
                    xmlBuffer.b(0);
                    // The reply is wrapped in <root> so the parser sees a single root element, and
                    // the fields are mapped under /root/.
                    xmlBuffer.a("<root>").a(java.ibp31d.a(response.c())).a("</root>");
                    a(ibp31by.a[au()].d, xmlBuffer.b(), java.ibp31d.a("/root/"));
                    // Only the fourth character of base.j is kept, so "ABCD" gives "D". Values
                    // shorter than four characters become empty.
                    if (base.j.b() >= 4)
                    {
                        base.j = java.ibp31d.a(base.j.a(3, 4));
                    }
                    else
                    {
                        base.j = java.ibp31d.a("");
                    }
                    break;
                case 47:
                case 49:
                case 52:
                    a(ibp31by.a[au()].d, response.c(), java.ibp31d.a(""));
                    break;
                case 31:
                    // Parsing starts at response_order_id, and without it nothing is parsed.
                    // "<br>" becomes a line break and " = " becomes "=", so "a = 1<br>b = 2"
                    // becomes "a=1\nb=2".
                    start = response.d(ibp31au.b(java.ibp31d.a("response_order_id")));
                    if (start != -1)
                    {
                        response.a(response.d(start));
                        java.ibp31d normalized = a(response.c(), java.ibp31d.a("<br>"), java.ibp31d.a("\n"));
                        normalized = a(normalized, java.ibp31d.a(" = "), java.ibp31d.a("="));
                        ParseResponse(normalized);
                    }
                    break;
                case 9:
                case 12:
                case 13:
                case 25:
                case 32:
                case 33:
                case 34:
                case 36:
                case 38:
                case 39:
                case 44:
                case 45:
                case 46:
                    ParseResponse(response.c());
                    ba();
                    break;
                case 35:
                    // The reply must load as XML with the expected root, otherwise 513. Each
                    // name/value pair the parser exposes there, counted by r(), becomes a
                    // name=value line for ParseResponse.
                    try
                    {
                        xml.d(true);
                        xml.g(response.c());
                        xml.b(java.ibp31d.a("/ogone/ncresponse"));
                    }
                    catch (ibp31ez)
                    {
                        throw new ibp31cz(513, java.ibp31d.a("Unable to parse response: Invalid XML"));
                    }

                    response.b();
                    for (index = 0; index < xml.r(); index++)
                    {
                        response.e(xml.d(index).d());
                        response.e(java.ibp31d.a("=").d());
                        response.e(xml.c(index).d());
                        response.e(java.ibp31d.a("\n").d());
                    }
                    ParseResponse(response.c());
                    break;
                case 40:
                    // Everything up to and including the first line break is dropped before
                    // parsing.
                    start = response.d(java.ibp31d.a("\n").d());
                    if (start != -1)
                    {
                        response.a(response.d(start + 1));
                    }
                    ParseResponse(response.c());
                    // The AVS text is then split on ':' into slots 2, 3 and 6, from columns 1, 5
                    // and 7. oh is emptied first, and the split runs only when the AVS text is
                    // non-empty.
                    avsData.a(a7().d());
                    oh = java.ibp31d.a("");
                    java.ibp31d[] avsFields = new java.ibp31d[7];
                    avsFields[0] = java.ibp31d.a("-1");
                    avsFields[1] = java.ibp31d.a("-1");
                    avsFields[2] = java.ibp31d.a("1");
                    avsFields[3] = java.ibp31d.a("5");
                    avsFields[4] = java.ibp31d.a("-1");
                    avsFields[5] = java.ibp31d.a("-1");
                    avsFields[6] = java.ibp31d.a("7");

                    if (avsData.c().b() != 0)
                    {
                        a(avsFields, avsData.c(), ':', false);
                    }
                    break;
                case 48:
                    ParseGoEMerchantResponse(response.c());
                    break;
                default:
                    throw new ibp31cz(503, java.ibp31d.a("Invalid Gateway or Gateway not specified."));
            }
        }

        private void ParseNameValueResponse(ibp31bl data)
        {
            // Compares every returned name with each of the gateway's seven response names and
            // stores the value in every matching slot. If no message was set and the parser's a()
            // text is non-empty, that text goes to slot 1.
            ibp31ey parser = new ibp31ey(((ibp31dh)this).s);
            parser.e(false);
            parser.f(data.c());
            for (int entry = 0; entry < parser.c(); entry++)
            {
                for (int field = 0; field < 7; field++)
                {
                    if (parser.b(entry).e(java.ibp31d.a(ibp31by.a[au()].d[field])))
                    {
                        c(field, parser.a(entry));
                    }
                }
            }
            if (base.l.b() == 0 && parser.a().b() > 0)
            {
                c(1, parser.a());
            }
        }

        private void ParseResponse(java.ibp31d data)
        {
            // Maps name=value text onto the gateway's response names through the inherited
            // a(names, text).
            a(ResponseFields(), data);
        }

        private void ParseDelimited(java.ibp31d data, char delimiter, bool quoted)
        {
            a(ResponseFields(), data, delimiter, quoted);
        }

        private java.ibp31d[] ResponseFields()
        {
            // The gateway's table of response names. The loops in this class read its first seven
            // entries.
            return ibp31by.a[gateway].d;
        }

        private void ParseQuotedResponse(ibp31bl data)
        {
            // Expects a header line of quoted column names followed by quoted values. The first
            // line break is looked for as ibp31dh.k, then i, then j, and with none of them nothing
            // is parsed. Each column whose name matches a response name fills that slot.
            java.ibp31d header = java.ibp31d.a("");
            java.ibp31d values = java.ibp31d.a("");
            int lineEnd = data.d(ibp31dh.k);
            if (lineEnd == -1)
            {
                lineEnd = data.d(ibp31dh.i);
            }
            if (lineEnd == -1)
            {
                lineEnd = data.d(ibp31dh.j);
            }
            if (lineEnd == -1)
            {
                return;
            }
            else
            {
                header = ibp31au.b(data.b(0, lineEnd));
            }
            values = ibp31au.b(data.d(lineEnd + 1));
            ibp31ca names = new ibp31ca(0);
            ibp31ca entries = new ibp31ca(0);
            SplitQuoted(header, names);
            SplitQuoted(values, entries);
            for (int column = 0; column < names.a(); column++)
            {
                for (int field = 0; field < 7; field++)
                {
                    if (ibp31by.a[gateway].d[field].e(java.ibp31d.a(names.b(column))))
                    {
                        c(field, entries.b(column));
                    }
                }
            }
            // When ac() reports no approval and a szReturnCode column exists, its value is
            // appended to the message in parentheses: "Declined" with "05" becomes "Declined
            // (05)".
            if (ac())
            {
                return;
            }
            int returnCodeColumn = names.b(java.ibp31d.a("szReturnCode"));
            if (returnCodeColumn == -1)
            {
                return;
            }
            base.l = java.ibp31d.a(base.l, java.ibp31d.a(" ("));
            base.l = java.ibp31d.a(base.l, entries.b(returnCodeColumn));
            base.l = java.ibp31d.a(base.l, java.ibp31d.a(")"));
        }

        private void SplitQuoted(java.ibp31d line, ibp31ca items)
        {
            // Collects the text between each pair of double quotes, left to right. Text outside
            // quotes, including unquoted values, is skipped, and an unmatched final quote ends the
            // scan. Example: "a",5,"b c" gives a and b c.
            int open = -1;
            int close = -1;
            while (close < line.b())
            {
                open = line.a('"', close + 1);
                if (open == -1)
                {
                    break;
                }
                close = line.a('"', open + 1);
                if (close == -1)
                {
                    break;
                }
                items.a(java.ibp31d.a(line.a(open + 1, close)));
            }
        }

        private void ParseXmlResponse(java.ibp31d data, java.ibp31d path)
        {
            a(ResponseFields(), data, path);
        }

        // Description: Adds or checks request fields that only some gateways need.
        private void AddGatewaySpecificFields()
        {
            // Runs after BuildRequestFields and adds or checks what only some gateways need. The
            // checks that raise 511 do so before anything is sent.
            java.ibp31d message;
            switch (gateway)
            {
                case 3:
                    {
                        // Gateway 3 adds CVV2Type=1 only when CVV data is present.
                        if (aa().b() > 0)
                        {
                            e(java.ibp31d.a("CVV2Type"), java.ibp31d.a("1"));
                        }
                        break;
                    }
                case 12:
                    // Gateway 12 always sends the address and zip. When CVV data is present, it
                    // also adds a pair with an empty name and the value "present".
                    e(java.ibp31d.a("ssl_avs_address"), r());
                    e(java.ibp31d.a("ssl_avs_zip"), ad());
                    if (aa().b() != 0)
                    {
                        e(java.ibp31d.a(""), java.ibp31d.a("present"));
                    }
                    break;
                case 19:
                    // Gateway 19 refuses to send without a Referer.
                    if (ce().b() == 0)
                    {
                        message = java.ibp31d.a("For this gateway, Referer must be set to a website that can post requests for the merchant account.");
                        throw new ibp31cz(511, message);
                    }
                    break;
                case 24:
                case 25:
                case 27:
                case 29:
                case 35:
                    // These gateways take the amount as a whole number of minor units, so any '.'
                    // raises 511: "1000" passes and "10.00" fails.
                    if (av().f(".") != -1)
                    {
                        message = java.ibp31d.a("For this gateway the TransactionAmount must be formatted as the number of pennies with no decimal point.");
                        throw new ibp31cz(511, message);
                    }
                    break;
                case 28:
                case 41:
                    q(1);
                    break;
                case 39:
                    if (aa().b() == 0)
                    {
                        // Gateway 39 always sends cvdIndicator, "1" with CVV data and "0" without,
                        // and applies the same no-decimal-point amount rule.
                        e(java.ibp31d.a("cvdIndicator"), java.ibp31d.a("0"));
                    }
                    else
                    {
                        e(java.ibp31d.a("cvdIndicator"), java.ibp31d.a("1"));
                    }
                    if (av().f(".") != -1)
                    {
                        message = java.ibp31d.a("For this gateway the TransactionAmount must be formatted as the number of pennies with no decimal point.");
                        throw new ibp31cz(511, message);
                    }
                    break;
                case 40:
                    // Gateway 40 marks type 1 with Authonly=1.
                    if (ai() == 1)
                    {
                        e(java.ibp31d.a("Authonly"), java.ibp31d.a("1"));
                    }
                    break;

                case 44:
                case 45:
                    // Gateways 44 and 45 send every request pair as name=value&, followed by
                    // "endofdata&", as the body passed to base.b. Nothing is encoded here, so the
                    // pairs must already be complete.
                    java.ibp31m body = new java.ibp31m();
                    for (int index = 1; index <= bt(); index++)
                    {
                        body.a(java.ibp31d.a(j(index)));
                        body.a("=");
                        body.a(java.ibp31d.a(i(index)));
                        body.a("&");
                    }
                    body.a("endofdata&");
                    base.b(ibp31au.b(body.b()));
                    break;
                case 31:
                    // Gateway 31 adds cvd_indicator=1 only when CVV data is present.
                    if (aa().b() > 0)
                    {
                        e(java.ibp31d.a("cvd_indicator"), java.ibp31d.a("1"));
                    }
                    break;
            }
        }

        // *********************** Field Data*******************************
        private java.ibp31d FieldValue(int index)
        {
            // Maps the numeric index used by templates and c tables to a stored value: 0 month, 1
            // year, 2 card number, 3 CVV, 4 to 14 the customer fields, 15 invoice, 16 login, 17
            // password, 18 amount, 19 description, 20 transaction type and 21 card type as digit
            // text, 22 transactionId. Any other index raises 508.
            java.ibp31d message, value;
            switch (index)
            {
                case 0:
                    value = ab();
                    break;
                case 1:
                    value = u();
                    break;
                case 2:
                    value = x();
                    break;
                case 3:
                    value = aa();
                    break;
                case 4:
                    value = r();
                    break;
                case 5:
                    value = ax();
                    break;
                case 6:
                    value = o();
                    break;
                case 7:
                    value = aj();
                    break;
                case 8:
                    value = y();
                    break;
                case 9:
                    value = at();
                    break;
                case 10:
                    value = @as();
                    break;
                case 11:
                    value = az();
                    break;
                case 12:
                    value = ar();
                    break;
                case 13:
                    value = ag();
                    break;
                case 14:
                    value = ad();
                    break;
                case 15:
                    value = t();
                    break;
                case 16:
                    value = q();
                    break;
                case 17:
                    value = ah();
                    break;
                case 18:
                    value = av();
                    break;
                case 19:
                    value = aq();
                    break;
                case 20:
                    value = java.ibp31d.a(java.ibp31d.a(transactionType));
                    break;
                case 21:
                    value = java.ibp31d.a(java.ibp31d.a(cardType));
                    break;
                case 22:
                    value = al();
                    break;
                default:
                    message = java.ibp31d.a("Error Indexing FieldVals.");
                    throw new ibp31cz(508, message);
            }
            return value;
        }

        // *********************** Response Data *******************************
        // Description: Builds an XML summary of the transaction input and its result.
        public java.ibp31d af()
        {
            // Builds an XML summary of the input and result, and writes all values unescaped.
            // Street and zip AVS results come from a7(). For other gateways, the first letter
            // maps: 'X' or 'Z' gives Pass/Pass, 'W' street Fail with zip Pass, 'A' street Pass
            // with zip Fail, and unknown letters Fail/Fail.
            java.ibp31d nameOnCard = java.ibp31d.a(java.ibp31d.a(java.ibp31d.a(at()) + ' '), az());
            java.ibp31d avsStreet = java.ibp31d.a("");
            java.ibp31d avsZip = java.ibp31d.a("");
            // Gateway 54 reads a four-character code: position 1 gives the zip and position 2 the
            // street. '0' or '1' gives NotAvailible, '2' or '8' gives Pass, and anything else
            // Fail. A code of any other length leaves both results empty.
            if (au() == 54)
            {
                if (a7().b() == 4)
                {

                    avsZip = java.ibp31d.a("Fail");
                    avsStreet = java.ibp31d.a("Fail");
                    if (a7().b(1) == '0' || a7().b(1) == '1')
                    {
                        avsZip = java.ibp31d.a("NotAvailible");
                    }
                    if (a7().b(1) == '2' || a7().b(1) == '8')
                    {
                        avsZip = java.ibp31d.a("Pass");
                    }
                    if (a7().b(2) == '0' || a7().b(2) == '1')
                    {
                        avsStreet = java.ibp31d.a("NotAvailible");
                    }
                    if (a7().b(2) == '2' || a7().b(2) == '8')
                    {
                        avsStreet = java.ibp31d.a("Pass");
                    }
                }
            }
            else
            {
                switch (a7().b(0))
                {
                    case 'A':
                        avsStreet = java.ibp31d.a("Pass");
                        avsZip = java.ibp31d.a("Fail");
                        break;
                    case 'O':
                        avsStreet = java.ibp31d.a("Fail");
                        avsZip = java.ibp31d.a("Fail");
                        break;
                    case 'Q':
                        avsStreet = java.ibp31d.a("Fail");
                        avsZip = java.ibp31d.a("Fail");
                        break;
                    case 'T':
                        avsStreet = java.ibp31d.a("Fail");
                        avsZip = java.ibp31d.a("Fail");
                        break;
                    case 'V':
                        avsStreet = java.ibp31d.a("Fail");
                        avsZip = java.ibp31d.a("Fail");
                        break;
                    case 'Y':
                        avsStreet = java.ibp31d.a("Fail");
                        avsZip = java.ibp31d.a("Fail");
                        break;
                    case 'W':
                        avsStreet = java.ibp31d.a("Fail");
                        avsZip = java.ibp31d.a("Pass");
                        break;
                    case 'X':
                        avsStreet = java.ibp31d.a("Pass");
                        avsZip = java.ibp31d.a("Pass");
                        break;
                    case 'Z':
                        avsStreet = java.ibp31d.a("Pass");
                        avsZip = java.ibp31d.a("Pass");
                        break;
                    case 'E':
                        avsStreet = java.ibp31d.a("NotAvailible");
                        avsZip = java.ibp31d.a("NotAvailible");
                        break;
                    case 'N':
                        avsStreet = java.ibp31d.a("Fail");
                        avsZip = java.ibp31d.a("Fail");
                        break;
                    case 'P':
                        avsStreet = java.ibp31d.a("NotAvailible");
                        avsZip = java.ibp31d.a("NotAvailible");
                        break;
                    case 'R':
                        avsStreet = java.ibp31d.a("NotAvailible");
                        avsZip = java.ibp31d.a("NotAvailible");
                        break;
                    case 'S':
                        avsStreet = java.ibp31d.a("NotAvailible");
                        avsZip = java.ibp31d.a("NotAvailible");
                        break;
                    case 'U':
                        avsStreet = java.ibp31d.a("NotAvailible");
                        avsZip = java.ibp31d.a("NotAvailible");
                        break;
                    default:
                        avsStreet = java.ibp31d.a("Fail");
                        avsZip = java.ibp31d.a("Fail");
                        break;
                }
            }
            // Create XML Ouput
            java.ibp31m output = new java.ibp31m();
            output.a("<CreditCardTxnInfo><CreditCardTxnInputInfo>");
            a(output, java.ibp31d.a("CreditCardNumber"), x(), true);
            a(output, java.ibp31d.a("ExpirationMonth"), ab(), true);
            a(output, java.ibp31d.a("ExpirationYear"), u(), true);
            a(output, java.ibp31d.a("NameOnCard"), nameOnCard, true);
            a(output, java.ibp31d.a("CreditCardAddress"), r(), true);
            a(output, java.ibp31d.a("CreditCardPostalCode"), ad(), true);
            a(output, java.ibp31d.a("CommercialCardCode"), java.ibp31d.a(""), true);
            output.a("</CreditCardTxnInputInfo><CreditCardTxnResultInfo>");
            a(output, java.ibp31d.a("ResultCode"), a4(), true);
            a(output, java.ibp31d.a("ResultMessage"), be(), true);
            a(output, java.ibp31d.a("CreditCardTransId"), a1(), true);
            a(output, java.ibp31d.a("MerchantAccountNumber"), q(), true);
            a(output, java.ibp31d.a("AuthorizationCode"), a3(), true);
            a(output, java.ibp31d.a("AVSStreet"), avsStreet, true);
            a(output, java.ibp31d.a("AVSZip"), avsZip, true);
            a(output, java.ibp31d.a("ReconBatchId"), java.ibp31d.a(""), true);
            a(output, java.ibp31d.a("PaymentGroupingCode"), java.ibp31d.a(""), true);
            // PaymentStatus is Completed only when ac() matches an approved code, otherwise
            // Unknown.
            a(output, java.ibp31d.a("PaymentStatus"), java.ibp31d.a(ac() ? "Completed" : "Unknown"), true);
            a(output, java.ibp31d.a("TxnAuthorizationTime"), java.ibp31d.a(""), true);
            a(output, java.ibp31d.a("TxnAuthorizationStamp"), java.ibp31d.a(""), true);
            output.a("</CreditCardTxnResultInfo></CreditCardTxnInfo>");
            java.ibp31d result = output.b();
            return result;
        }

        /// <summary>
        /// Writes &lt;name&gt;value&lt;/name&gt; with the value as given. With includeEmpty false,
        /// an empty value writes nothing. af passes true every time, so every element appears.
        /// </summary>
        internal void a(java.ibp31m output, java.ibp31d name, java.ibp31d value, bool includeEmpty)
        {
            if (!includeEmpty && value.b() == 0)
            {
                return;
            }
            output.a("<");
            output.a(java.ibp31d.a(name));
            output.a(">");
            output.a(java.ibp31d.a(value));
            output.a("</");
            output.a(java.ibp31d.a(name));
            output.a(">");
        }

        public override void av(java.ibp31d location, bool[] handled)
        {
            // The location is kept for p() and for gateway 11's parsing. The handled array is left
            // untouched.
            redirectLocation = location;
        }

        public override void az(java.ibp31d name, java.ibp31d value, java.ibp31d detail1, java.ibp31d detail2, java.ibp31d detail3, bool option)
        {
            // Only name and value are used, passed to f(name, value). An ibp31ez from it is
            // ignored.
            try
            {
                f(name, value);
            }
            catch (ibp31ez)
            {
            }
        }

        /// <summary>
        /// Index 0 holds "00" so that a month number indexes its name directly: 1 gives January and
        /// 12 gives December.
        /// </summary>
        static private java.ibp31d[] MonthNames = new java.ibp31d[] { java.ibp31d.a("00"), java.ibp31d.a("January"), java.ibp31d.a("February"), java.ibp31d.a("March"), java.ibp31d.a("April"), java.ibp31d.a("May"), java.ibp31d.a("June"), java.ibp31d.a("July"), java.ibp31d.a("August"), java.ibp31d.a("September"), java.ibp31d.a("October"), java.ibp31d.a("November"), java.ibp31d.a("December") };
    }
}
