namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.RelatorioLiberacao.Retorno
{
    /// <summary>
    /// How often the release report is generated: the type ("daily") and the hour of the day.
    /// </summary>
    public class ConfiguracaoDeFrequencia
    {
        public int hour { get; set; }

        public string type { get; set; }
    }
}
