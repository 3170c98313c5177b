namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// An address of the party in the score report.
    /// </summary>
    public class RelatorioScoreEndereco
    {
        public int ScoreCodigo { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }
        public string Cep { get; set; }
    }
}
