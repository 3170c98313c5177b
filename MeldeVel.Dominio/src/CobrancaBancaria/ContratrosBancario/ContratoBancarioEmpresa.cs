/*
 * LinqToDB mapping of the companies a bank contract serves. For each company it stores the payment
 * method, the ledger accounts for write-off and discount, and the bank branch, account and ledger
 * account. The NotColumn name and description fields are display text filled outside the mapping.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ContractBankCompany")]
    public class ContratoBancarioEmpresa
    {
        /// <summary>
        /// Both key columns declare PrimaryKeyOrder 0; a row is identified only by the pair of
        /// contract and company.
        /// </summary>
        [Column("ContractBank", IsPrimaryKey = true, PrimaryKeyOrder = 0)]
        public int ContratoCodigo { get; set; }

        [Column("CompanyID", IsPrimaryKey = true, PrimaryKeyOrder = 0)]
        public int EmpresaCodigo { get; set; }

        [NotColumn] public string EmpresaNome { get; set; }

        [NotColumn] public string EmpresaDescricao { get; set; }

        [Column("PayMethCode")] public string FormaDePagamentoCodigo { get; set; }

        [NotColumn] public string FormaDePagamentoNome { get; set; }

        [Column("AccountDown")] public string ContaContabilParaBaixa { get; set; }

        [NotColumn] public string ContaContabilParaBaixaNome { get; set; }

        [Column("AccountDiscount")] public string ContaContabilParaDesconto { get; set; }

        [NotColumn] public string ContaContabilParaDescontoNome { get; set; }

        [Column] public string AgenciaBanco { get; set; }

        [Column] public string ContaBanco { get; set; }

        [Column] public string ContaContabilBanco { get; set; }

        [NotColumn] public string ContaContabilBancoNome { get; set; }
    }
}
