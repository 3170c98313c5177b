using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.RelatorioLiberacao.Retorno
{
    /// <summary>
    /// Release report configuration sent as the JSON body of the config call; names match the JSON
    /// fields.
    /// </summary>
    public class ConfiguracaoRelatorioLiberacao
    {
        public string file_name_prefix { get; set; }

        public bool include_withdrawal_at_end { get; set; }

        public bool scheduled { get; set; }

        public bool execute_after_withdrawal { get; set; }

        public List<ConfiguracaoDeColunas> columns { get; set; }

        public string separator { get; set; }

        public ConfiguracaoDeFrequencia frequency { get; set; }
    }
}
