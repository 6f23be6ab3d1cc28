/*
 * One payment group within a file: debtor name and account, a reference, a preferred date and a
 * total amount, all kept as text, plus the transactions it owns. The parent file and group id are
 * fixed at construction. AddTransactions creates each transaction already linked to this group and
 * gives it an id built from the group id and the transaction's position.
 */
using System;
using System.Collections.Generic;

namespace PluginViewer.SEPA
{
    public class BkESepaPaymentInfo
    {
        List<BkESepaPaymentTransaction> _transactions;
        string _DebtorName;
        string _Ref;
        string _DebtorAccount;
        string _datePref;
        int _id;
        string _info;
        BkESepaFile _file;
        string _totalAmount;

        public BkESepaPaymentInfo(BkESepaFile file, int id)
        {
            _transactions = new List<BkESepaPaymentTransaction>();
            _id = id;
            _file = file;
        }

        public BkESepaFile File
        {
            get { return _file; }
        }

        public int Id
        {
            get { return _id; }
        }

        public List<BkESepaPaymentTransaction> Transactions
        {
            get { return _transactions; }
        }

        public string DebtorName
        {
            get { return _DebtorName; }
            set { _DebtorName = value; }
        }

        public string DebtorAccount
        {
            get { return _DebtorAccount; }
            set { _DebtorAccount = value; }
        }


        public string Ref
        {
            get { return _Ref; }
            set { _Ref = value; }
        }

        public string DatePref
        {
            get { return _datePref; }
            set { _datePref = value; }
        }

        /// <summary>
        /// Stored as given; nothing here sums the transactions' amounts.
        /// </summary>
        public string TotalAmount
        {
            get { return _totalAmount; }
            set { _totalAmount = value; }
        }


        public BkESepaPaymentTransaction AddTransactions()
        {
            // The group id is shifted into the bits above the low eight, and the position is added
            // into those low bits. For example, group 2 with two transactions already present
            // gives (2 << 8) + 2 = 512 + 2 = 514.
            BkESepaPaymentTransaction payment = new BkESepaPaymentTransaction(this, (this._id << 8) + this._transactions.Count);
            _transactions.Add(payment);
            return payment;
        }

    }
}
