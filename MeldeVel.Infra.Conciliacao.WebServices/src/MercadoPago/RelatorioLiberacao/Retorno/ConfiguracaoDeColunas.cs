namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.RelatorioLiberacao.Retorno
{
    /// <summary>
    /// One column asked of the release report, named by its key in the configuration JSON.
    /// </summary>
    public class ConfiguracaoDeColunas
    {
        public ConfiguracaoDeColunas(string key)
        {
            this.key = key;
        }

        public string key { get; set; }
    }
}
