/*
 * In-memory model of a payment file: a header, file-level text fields and a list of payment
 * groups, each owning its transactions. Groups are created by AddInfo, which ties each one to this
 * file and gives it its list position as id. GetLines then flattens every group's transactions in
 * group order, then transaction order.
 */
using System;
using System.Collections.Generic;

namespace PluginViewer.SEPA
{
    public class BkESepaFile
    {

    List<BkESepaPaymentInfo> _infos;
    string _banque;
        string _service;
        string _fileName;
        int _blocks;
        BkESepaHeader _header;

    public BkESepaPaymentInfo AddInfo()
    {
      // The id is the count before adding, so the first group gets 0 and the second gets 1.
      BkESepaPaymentInfo info = new BkESepaPaymentInfo(this, _infos.Count);
      _infos.Add(info);
      return info;
    }

    /// <summary>
    /// Returns a new list, so adding to or removing from it leaves the groups untouched, though the
    /// transaction objects themselves are shared.
    /// </summary>
    public List<BkESepaPaymentTransaction> GetLines()
    {
      List<BkESepaPaymentTransaction> lines = new List<BkESepaPaymentTransaction>();
      for (int i = 0; i < _infos.Count; i++)
      {
        for (int j = 0; j < _infos[i].Transactions.Count; j++)
        {
          lines.Add(_infos[i].Transactions[j]);
        }
      }
      return lines;
    }

        List<BkESepaLine> _lines;

        public BkESepaFile()
        {
            _blocks = 0;
            _lines = new List<BkESepaLine>();
      _infos = new List<BkESepaPaymentInfo>();
            // The header keeps a back reference to this file.
            _header = new BkESepaHeader(this);
        }

        public BkESepaHeader Header
        {
            get { return _header; }
        }

        public List<BkESepaLine> Lines
        {
            get { return _lines; }
        }

        public int NbBlocks
        {
            get { return _blocks; }
            set { _blocks = value; }
        }

        public string Banque
        {
            get { return _banque; }
            set { _banque = value; }
        }

        public string Service
        {
            get { return _service; }
            set { _service = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

    public List<BkESepaPaymentInfo> PaymentInfos
    {
      get { return _infos; }
    }
  }
}
