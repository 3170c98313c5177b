/*
 * Maps one row of IV_IB_AdministracaoAprovacaoCobrancaLinha through LinqToDB, pairing a user with
 * a decimal limit and an integer AdmAprovacaoCobrancaId; Codigo is a database identity.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao
{
    [Table("IV_IB_AdministracaoAprovacaoCobrancaLinha")]
    public class AdministracaoAprovacaoCobrancaLinha
    {
        [Column]
        [PrimaryKey]
        [Identity]
        public int Codigo { get; set; }

        [Column]
        public string Usuario { get; set; }

        [Column]
        public decimal ValorLimite { get; set; }

        [Column]
        public int AdmAprovacaoCobrancaId { get; set; }
    }
}
