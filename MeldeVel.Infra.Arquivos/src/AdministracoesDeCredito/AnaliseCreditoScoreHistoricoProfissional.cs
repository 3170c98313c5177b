namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// An entry of the person's professional history. No bureau answer fills it yet, so the list
    /// of AnaliseCreditoScore stays empty.
    /// </summary>
    public class AnaliseCreditoScoreHistoricoProfissional
    {
    }
}
