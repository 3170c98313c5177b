/*
 * One economic activity code entry; Principal flags the main one among several in
 * AnaliseCreditoScore.Cnaes.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScoreCnae
    {
        public bool Principal { get; set; }
        public string Cnae { get; set; }
        public string Grupo { get; set; }
        public string SubGrupo { get; set; }
        public string Descricao { get; set; }
    }
}
