using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    /// <summary>
    /// A reason the bank gave for an occurrence (IV_IB_CustodiaDeChequeRetornoOcorrenciaMotivo).
    /// </summary>
    [Table(Name = "IV_IB_CustodiaDeChequeRetornoOcorrenciaMotivo")]
    public class CustodiaDeChequeRetornoOcorrenciaMotivo
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column]
        public int OcorrenciaId { get; set; }

        /// <summary>
        /// The bank's reason code.
        /// </summary>
        [Column]
        public string Motivo { get; set; }

        [Column]
        public string Descricao { get; set; }
    }
}
