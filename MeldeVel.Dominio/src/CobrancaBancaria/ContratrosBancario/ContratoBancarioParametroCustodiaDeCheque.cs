/*
 * LinqToDB mapping of cheque custody settings for a bank contract. It stores the remittance
 * sequence and file name, the remittance and return directories, the delivery branch, the cheque
 * agreement, and the ledger accounts for custody and bank expenses. The two Nome fields are
 * NotColumn and hold account names supplied from outside.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ContratoBancarioParametroCustodiaDeCheque")]
    public class ContratoBancarioParametroCustodiaDeCheque
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)] public int Codigo { get; set; }
        [Column] public int SequenciaDeRemessa { get; set; }
        [Column] public string NomeDoArquivoDeRemessa { get; set; }
        [Column] public int ContratoId { get; set; }
        [Column] public string DiretorioParaRemessa { get; set; }
        [Column] public string DiretorioParaRetorno { get; set; }
        [Column] public string AgenciaEntrega { get; set; }
        [Column] public string ConvenioCheque { get; set; }
        [Column] public string ContaContabilCustodia { get; set; }
        [NotColumn] public string ContaContabilCustodiaNome { get; set; }
        [Column] public string ContaContabilDespesaBancaria { get; set; }
        [NotColumn] public string ContaContabilDespesaBancariaNome { get; set; }
    }
}
