/*
 * Query criteria for transfers between accounts. ServicoDeTransferenciaEntreConta.ObterFiltros
 * turns each criterion that is set into a filter, skipping null or empty lists and ranges with no
 * bound, and PreencherCombos asks for captions.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros
{
    public class FiltroTransferenciaEntreConta
    {
        public List<int> ContratosCodigo { get; set; }
        public DateTime? DataVencimentoAte { get; set; }
        public DateTime? DataVencimentoDe { get; set; }
        public DateTime? DataLancamentoAte { get; set; }
        public DateTime? DataLancamentoDe { get; set; }
        public List<int> ListaDeIds { get; set; }
        public List<int> ListaDeSituacao { get; set; }
        public List<int> ListaDeStatus { get; set; }
        public List<string> Protocolos { get; set; }
        public bool PreencherCombos { get; set; }
    }
}
