/*
 * Maps one predecessor-company entry of a score, with a name, an optional date and a legal-nature
 * code, onto the IV_IB_AdministracaoCreditoScoreEmpresasAntecessora table via LinqToDB. Each row
 * is keyed by a database identity and linked to its score by ScoreCodigo.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreEmpresasAntecessora")]
    public class AdministracaoCreditoScoreEmpresasAntecessora
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public string NomeDaEmpresa { get; set; }
        [Column] 
        public DateTime? Data { get; set; }
        [Column] 
        public string CodigoNaturezaJuridica { get; set; }
    }
}
