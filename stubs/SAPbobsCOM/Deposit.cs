// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
using System;

namespace SAPbobsCOM
{
    public interface Deposit
    {
        BoDepositTypeEnum DepositType { get; set; }

        BoDepositAccountTypeEnum DepositAccountType { get; set; }

        string DepositAccount { get; set; }

        string JournalRemarks { get; set; }

        int BPLID { get; set; }

        string DistributionRule { get; set; }

        string DistributionRule2 { get; set; }

        string DistributionRule3 { get; set; }

        string DistributionRule4 { get; set; }

        string DistributionRule5 { get; set; }

        DateTime DepositDate { get; set; }

        string VoucherAccount { get; set; }

        string CommissionAccount { get; set; }

        DateTime CommissionDate { get; set; }

        double Commission { get; set; }

        CreditLines Credits { get; }
    }
}
