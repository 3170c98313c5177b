using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    /// <summary>
    /// The bureau's motive for an occurrence and the title status it leads to.
    /// </summary>
    [Table(Name = "IV_IB_AdministracaoDeCreditoRetornoOcorrenciaMotivo")]
    public class AdminCreditoRetornoOcorrenciaMotivo
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int OcorrenciaId { get; set; }
        [Column] public string Motivo { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public int StatusTitulo { get; set; }
    }
}
