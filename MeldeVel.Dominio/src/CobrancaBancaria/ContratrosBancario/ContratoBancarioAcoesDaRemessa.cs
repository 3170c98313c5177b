/*
 * LinqToDB mapping for one remittance action set up on a bank contract. Each row pairs a command
 * Code and an integer Status with flags that say what the action may change, plus options for
 * automatic processing, InclusaoDeProtestoNegativacao and InclusaoDeVendor. ContratoCodigo links
 * the row to its contract.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ContractBankRemittanceAction")]
    public class ContratoBancarioAcoesDaRemessa
    {
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)] public int Codigo { get; set; }
        [Column("ContractBankID")] public int ContratoCodigo { get; set; }
        [Column("Code")] public string OcorrenciaCodigo { get; set; }
        /// <summary>
        /// NotColumn, so LinqToDB neither reads nor writes it; the occurrence name stays null
        /// unless a caller fills it.
        /// </summary>
        [NotColumn] public string OcorrrenciaNome { get; set; }
        [Column("Status")] public int Status { get; set; }
        [Column("DueDateCommand")] public bool AlteraVencimento { get; set; }
        [Column("ChangeFieldCommand")] public bool AlteraCampo { get; set; }
        [Column("DiscountComissionCommand")] public bool AlteraDesconto { get; set; }
        [Column("AbatementChange")] public bool AlteraAbatimento { get; set; }

        /// <summary>
        /// A bare Column attribute maps to a column with the same name as the property.
        /// </summary>
        [Column] public bool ProcessamentoAutomatico { get; set; }

        [Column] public bool InclusaoDeProtestoNegativacao { get; set; }

        [Column] public bool InclusaoDeVendor { get; set; }
    }
}
