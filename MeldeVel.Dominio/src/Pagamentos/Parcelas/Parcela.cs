/*
 * Carries one payable instalment as the instalment queries fill it, with no behaviour beyond
 * conversions. Several members come in pairs of a raw stored code and a typed view. The read-write
 * views (TipoDeDocumento, Status, ParcelaTipoDeJurosEnum and StatusProcessamentoEnum) write back
 * into their raw field, so both forms always agree. The read-only views (Filial, MeioPagamentoEnum
 * and EhPagamentoAutomatico) change only through their source. Amounts appear in three sets,
 * plain, MoedaEstrangeira and Me, and nothing here keeps them consistent with each other or with
 * the rates.
 */
using System;
using LinqToDB.Mapping;
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace MeldeVel.Dominio.Pagamentos.Parcelas
{
    /// <summary>
    /// An open instalment of a payable document (invoice, advance or manual journal entry), read
    /// from the installments view. The amounts in "Me" and "MoedaEstrangeira" are in the document
    /// currency.
    /// </summary>
    public class Parcela
    {
        public int NumeroInterno { get; set; }
        public int NumeroManual { get; set; }
        /// <summary>
        /// The document type as its enum; the same value as CodigoDoTipoDeDocumento, which the
        /// instalment queries fill and the payments compare.
        /// </summary>
        public TiposDeDocumentosDaParcelaEnum TipoDeDocumento { get => (TiposDeDocumentosDaParcelaEnum)CodigoDoTipoDeDocumento; set => CodigoDoTipoDeDocumento = (int)value; }
        public int CodigoDoTipoDeDocumento { get; set; }
        public string DescricaoTipoDeDocumento { get; set; }
        public int NumeroNota { get; set; }
        public string SerieStr { get; set; }
        public string NumeroDasNotas { get; set; }
        public string CodigoFornecedor { get; set; }
        public string NomeFornecedor { get; set; }
        public int GrupoParceiro { get; set; }
        public string CpfCnpj { get; set; }
        public DateTime DataLancamento { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime DataDocumento { get; set; }
        public DateTime DataPagamento { get; set; }
        public DateTime DataRealVencimento { get; set; }
        public string FormaDePagamento { get; set; }
        public short CondicaoDePagamento { get; set; }
        public decimal TotalNota { get; set; }
        public int NumeroDaParcela { get; set; }
        public decimal PercentualDaParcela { get; set; }
        /// <summary>
        /// Stored as filled; it is not recomputed from DataVencimento or the current date.
        /// </summary>
        public int DiasAtraso { get; set; }
        public decimal ValorParcela { get; set; }
        public decimal ValorPago { get; set; }
        public decimal SaldoParcela { get; set; }
        /// <summary>
        /// Filled by the queries; it is not derived here from ValorParcela, discounts, fines or
        /// interest.
        /// </summary>
        public decimal TotalAPagar { get; set; }
        public decimal ValorDoDesconto { get; set; }
        public decimal PorcentagemDesconto { get; set; }
        public decimal ValorMulta { get; set; }
        public decimal PorcentagemMulta { get; set; }
        public decimal ValorDoJurosMora { get; set; }
        public decimal PorcentagemJurosMora { get; set; }
        public decimal ValorTotalJurosMora { get; set; }
        public decimal ValorDoImpostoRetido { get; set; }
        public decimal ImpostoRetidoTempParaCalculo { get; set; }
        public decimal ValorImpostoIcms { get; set; }
        public decimal TotalDoPagamento { get; set; }
        public int CodigoDaFilial { get; set; }
        public string FilialDescricao { get; set; }

        /// <summary>
        /// The branch of the instalment, the same as CodigoDaFilial.
        /// </summary>
        public int Filial => CodigoDaFilial;

        public string Dimensao1 { get; set; }
        public string Dimensao2 { get; set; }
        public string Dimensao3 { get; set; }
        public string Dimensao4 { get; set; }
        public string Dimensao5 { get; set; }
        public string Projeto { get; set; }
        public string ChaveDeAcesso { get; set; }
        /// <summary>
        /// The status as the instalment query gives it: 'Aberto' or 'Fechado'.
        /// </summary>
        public string CodigoDoStatusDaParcela { get; set; }
        public StatusDaParcela Status
        {
            // Only the exact text "Fechado" reads as closed; null, an empty code, "fechado" or any
            // other value reads as Aberto.
            get => CodigoDoStatusDaParcela == nameof(StatusDaParcela.Fechado) ? StatusDaParcela.Fechado : StatusDaParcela.Aberto;
            // Stores the member name, so setting Fechado writes "Fechado" and reads back the same;
            // an undefined value such as (StatusDaParcela)9 writes "9", which then reads as
            // Aberto.
            set => CodigoDoStatusDaParcela = value.ToString();
        }
        public int CodigoDoPagamento { get; set; }
        public string Observacao { get; set; }
        public string CodigoDeBarras { get; set; }
        public string LinhaDigitavel { get; set; }
        public int TipoImposto { get; set; }
        public string CodigoDaReceita { get; set; }
        public string IdentificadorFgts { get; set; }
        public string QrCodePix { get; set; }
        public int ItemDeFormulario { get; set; }
        public string Ref1Lancamento { get; set; }
        public string NumRefFornecedor { get; set; }
        public int IdUsuarioDeOrigem { get; set; }
        public string CodigoBloqueioPagamento { get; set; }
        public string NumeroDaFatura { get; set; }
        public int DonoTitular { get; set; }
        public string DonoTitularNome { get; set; }
        public string DescontoCodigo { get; set; }
        public string DescontoDescricao { get; set; }
        public int TipoTransfRealizar { get; set; }
        public int ContaPagarId { get; set; }

        public int BeneficiarioDePagamento { get; set; }
        public string NomeBeneficiarioDePagamento { get; set; }
        public string ContaBancariaParceiro { get; set; }
        public string BancoPagamento { get; set; }
        public string AgenciaPagamento { get; set; }
        public string ContaPagamento { get; set; }
        public string CodigoBancoPadrao { get; set; }
        public string NomeDoBancoPadrao { get; set; }
        public string AgenciaPadrao { get; set; }
        public string DigitoAgenciaPadrao { get; set; }
        public string NumeroContaPadrao { get; set; }
        public string DigitoContaPadrao { get; set; }
        public string ChavePix { get; set; }
        public string TipoDeConta { get; set; }

        public string Moeda { get; set; }
        public decimal TaxaMoeda { get; set; }
        /// <summary>
        /// Kept separate from TaxaMoeda; VariacaoCambial is a stored value and is not computed here
        /// from the two rates.
        /// </summary>
        public decimal TaxaMoedaCorrente { get; set; }
        public decimal VariacaoCambial { get; set; }
        public decimal TotalMoedaEstrangeira { get; set; }
        public decimal ValorDescontoMoedaEstrangeira { get; set; }
        public decimal PercentualDescontoMoedaEstrangeira { get; set; }
        public decimal TotalAPagarMoedaEstrangeira { get; set; }
        public decimal ValorParcelaMoedaEstrangeira { get; set; }
        public decimal SaldoParcelaMoedaEstrangeira { get; set; }
        /// <summary>
        /// Set independently of SaldoParcelaMoedaEstrangeira; nothing here converts between the
        /// two.
        /// </summary>
        public decimal SaldoParcelaMe { get; set; }
        public decimal ValorDoDescontoMe { get; set; }
        public decimal ValorMultaMe { get; set; }
        public decimal ValorDoJurosMe { get; set; }
        public decimal TotalDoPagamentoMe { get; set; }

        /// <summary>
        /// Raw id behind ParcelaTipoDeJurosEnum; TipoDeJurosDescricao is filled separately and does
        /// not follow changes to this id.
        /// </summary>
        public int TipoDeJurosId { get; set; }
        public string TipoDeJurosDescricao { get; set; }
        public ParcelaTipoDeJurosEnum ParcelaTipoDeJurosEnum
        {
            // The cast does not validate, so an id that matches no member passes through
            // unchanged.
            get => (ParcelaTipoDeJurosEnum)TipoDeJurosId;
            set => TipoDeJurosId = (int)value;
        }

        /// <summary>
        /// Automatic payment generation fields of the instalment (U_IV_*): "1" in
        /// PagamentoAutomatico marks the instalment for the automatic run.
        /// </summary>
        public string PagamentoAutomatico { get; set; }
        /// <summary>
        /// NotColumn keeps this derived flag out of the LinqToDB mapping. It is true only for the
        /// exact text "1", while null, "0", " 1" or "S" give false, and because it is read-only,
        /// marking an instalment means setting PagamentoAutomatico.
        /// </summary>
        [NotColumn] public bool EhPagamentoAutomatico => PagamentoAutomatico == "1";
        public int ContratoId { get; set; }
        public int MeioDePagamento { get; set; }
        /// <summary>
        /// Read-only unchecked cast of MeioDePagamento; to change the means of payment, set
        /// MeioDePagamento.
        /// </summary>
        public TiposDeMeioPagamento MeioPagamentoEnum => (TiposDeMeioPagamento)MeioDePagamento;
        /// <summary>
        /// Raw integer behind StatusProcessamentoEnum; either one can be set and the other follows.
        /// </summary>
        public int StatusProcessamento { get; set; }
        public StatusProcessamentoEnum StatusProcessamentoEnum
        {
            // Unchecked cast: a number with no StatusProcessamentoEnum member is kept as it is.
            get => (StatusProcessamentoEnum)StatusProcessamento;
            set => StatusProcessamento = (int)value;
        }
        /// <summary>
        /// Free text; nothing here clears it when the status changes.
        /// </summary>
        public string LogErro { get; set; }
        /// <summary>
        /// Plain counter: nothing in this class increments it or compares it with a limit.
        /// </summary>
        public int NrTentativasGerarPagamento { get; set; }
    }
}
