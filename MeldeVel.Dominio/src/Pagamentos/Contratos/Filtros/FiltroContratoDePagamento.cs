/*
 * Criteria for searching payment contracts by bank, branch, description and enabled features. The
 * constructor starts both code lists empty, so callers can add to them without null checks.
 */
namespace MeldeVel.Dominio.Pagamentos.Contratos.Filtros
{
    public class FiltroContratoDePagamento
    {
        public FiltroContratoDePagamento()
        {
            CodigosBancos = new List<string>();
            CodigosFilial = new List<int>();
        }

        public List<string> CodigosBancos { get; set; }
        public List<int> CodigosFilial { get; set; }
        public string Descricao { get; set; }
        public bool HabilitarWebHook { get; set; }
        public bool PagamentoOnlineApi { get; set; }
        public bool PreencheCombos { get; set; }
        public bool ProcessamentoRemessaAutomatico { get; set; }
    }
}
