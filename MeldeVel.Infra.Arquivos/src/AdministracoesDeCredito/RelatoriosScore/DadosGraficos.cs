namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// One point of the score chart: the risk band on X and the points, as text, on Y.
    /// </summary>
    public class DadosGraficos
    {
        public string ScoreGraficoX { get; set; }
        public string ScoreGraficoY { get; set; }
    }
}
