/*
 * Holds settable search criteria for payable instalments: nullable posting, due and payment date
 * bounds, lists of branches, document numbers, invoice numbers, processing statuses and document
 * types, and single values for group, payment form, supplier reference, partner and project. The
 * flags and CodigoGrupo start at false and 0, and the class has no behaviour beyond its
 * constructor.
 */
namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros
{
    public class FiltroDaParcela
    {
        /// <summary>
        /// Every list starts empty rather than null, so callers can add values without a null
        /// check; the public setters can still replace them.
        /// </summary>
        public FiltroDaParcela()
        {
            CodigoDaFilial = new List<int>();
            NumeroDoDocumento = new List<int>();
            NumerosDaNotaFiscal = new List<int>();
            StatusProcessamento = new List<MeldeVel.Dominio.Pagamentos.Administracoes.StatusProcessamentoEnum>();
            TiposDeDocumentosDaParcelas = new List<MeldeVel.Dominio.Pagamentos.Parcelas.TiposDeDocumentosDaParcelaEnum>();
        }

        public DateTime? DataLancamentoInicio { get; set; }
        public DateTime? DataLancamentoTermino { get; set; }
        public DateTime? DataVencimentoInicio { get; set; }
        public DateTime? DataVencimentoTermino { get; set; }
        public DateTime? DataPagamentoTermino { get; set; }
        public bool BloqueioDePagamento { get; set; }
        public List<int> CodigoDaFilial { get; set; }
        public int CodigoGrupo { get; set; }
        public DateTime? DataPagamentoInicio { get; set; }
        public string FormaDePagamento { get; set; }
        public string NumRefFornecedor { get; set; }
        public List<int> NumeroDoDocumento { get; set; }
        public List<int> NumerosDaNotaFiscal { get; set; }
        public string ParceiroCodigo { get; set; }
        public bool ParcelasAbertas { get; set; }
        public bool PreencherCombo { get; set; }
        public string Projeto { get; set; }
        public List<MeldeVel.Dominio.Pagamentos.Administracoes.StatusProcessamentoEnum> StatusProcessamento { get; set; }
        public List<MeldeVel.Dominio.Pagamentos.Parcelas.TiposDeDocumentosDaParcelaEnum> TiposDeDocumentosDaParcelas { get; set; }
    }
}
