/*
 * Search criteria for transfers to customers. The service turns each criterion that is set into
 * one filter object for the repository. A null or empty list and an empty customer code add no
 * filter.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public class FiltroTransferenciaParaCliente
    {
        public List<int> ListaDeIds { get; set; }
        public string CodigoCliente { get; set; }
        public List<int> ContratosCodigo { get; set; }
        /// <summary>
        /// Either bound of a date pair is enough to add its filter; the other bound goes through as
        /// null.
        /// </summary>
        public DateTime? DataVencimentoAte { get; set; }
        public DateTime? DataVencimentoDe { get; set; }
        public DateTime? DataLancamentoAte { get; set; }
        public DateTime? DataLancamentoDe { get; set; }
        public List<int> ListaDeSituacao { get; set; }
        public List<int> ListaDeStatus { get; set; }
        public List<string> Protocolos { get; set; }
        /// <summary>
        /// Fills the captions of the transfers found (PreencherCombos).
        /// </summary>
        public bool PreencherCombos { get; set; }
    }
}
