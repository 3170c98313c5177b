using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// An economic activity (CNAE) of the consulted company, as the bureau returned it.
    /// </summary>
    [Table("IV_IB_AdministracaoCreditoScoreAtividade")]
    public class AdministracaoCreditoScoreAtividade
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column]
        public int ScoreCodigo { get; set; }
        [Column]
        public string Cnae { get; set; }
        [Column]
        public bool Principal { get; set; }
        [Column]
        public string Descricao { get; set; }
        [Column]
        public string Grupo { get; set; }
    }
}
