using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    [GeneratedCode("xsd", "4.6.1055.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlRoot("Conciliation", Namespace = "", IsNullable = true)]
    public class ConciliationV22
    {
        public Header Header;
        public Transaction[] FinancialTransactions;
        public Event[] FinancialEvents;
        public Transaction[] FinancialTransactionsAccounts;
        public Event[] FinancialEventAccounts;
        public Payment[] Payments;
        public Trailer Trailer;
    }
}
