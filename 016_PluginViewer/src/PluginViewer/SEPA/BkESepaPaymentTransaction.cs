/*
 * One transfer line within a payment group: amount, currency, creditor name, account and account
 * type, and two references, all kept as text with no parsing or validation. The parent group and
 * id are fixed at construction. Other fields stay null until set, except Info.
 */
namespace PluginViewer.SEPA
{
    public class BkESepaPaymentTransaction
    {
        string _amount;
        string _currency;
        string _creditorAccount;
        string _creditorName;
        string _ref;
        string _refTrade;
        string _info;
        BkESepaPaymentInfo _paymentInfo;
        string _creditorAccountType;
        int _id;

        /// <summary>
        /// When created by AddTransactions, Id &gt;&gt; 8 recovers the group id and Id &amp; 0xFF
        /// the position. For example, 514 gives group 2 and position 2.
        /// </summary>
        public BkESepaPaymentTransaction(BkESepaPaymentInfo pi, int id)
        {
            _paymentInfo = pi;
            _id = id;
            // Starts as an empty string rather than null, so callers can read or append to it
            // without a null check.
            _info = "";
        }

        public int Id
        {
            get { return _id; }
        }

        public BkESepaPaymentInfo PaymentInfo
        {
            get { return _paymentInfo; }
        }

        public string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        public string CreditorAccount
        {
            get { return _creditorAccount; }
            set { _creditorAccount = value; }
        }

        public string CreditorAccountType
        {
            get { return _creditorAccountType; }
            set { _creditorAccountType = value; }
        }

        public string CreditorName
        {
            get { return _creditorName; }
            set { _creditorName = value; }
        }
        public string Ref
        {
            get { return _ref; }
            set { _ref = value; }
        }

    public string RefTrade
    {
      get { return _refTrade; }
      set { _refTrade = value; }
    }

    public string Info
    {
      get { return _info; }
      set { _info = value; }
    }
  }
}
