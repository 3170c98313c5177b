/*
 * Request and response shapes for payment administration. They cover lot parameters for tax
 * payments and transfers, a detailed payment view with its installments and occurrences, client
 * transfers with their installments, and a filter for client-transfer installments. Only classes
 * holding lists have a constructor that creates them. Every other reference member, including
 * nested parameter objects, is null until assigned.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Parcelas;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento;

/// <summary>
/// Parameters for paying taxes in a lot. ValorDosTributos is a double, while the transfer amounts
/// below are decimal.
/// </summary>
public class ParametroTributoEmLoteDto
{
    public int ContratoCodigo { get; set; }
    public string ContratoCombo { get; set; }
    /// <summary>
    /// A non-nullable DateTime, so an omitted value stays at DateTime.MinValue rather than null.
    /// </summary>
    public DateTime DataDoPagamento { get; set; }
    public bool RestringirProjeto { get; set; }
    public int ItemDeFormulario { get; set; }
    public int TiposDeFormaDePagamentoId { get; set; }
    public bool PagarNoContratoPadraoDaFilial { get; set; }
    public double ValorDosTributos { get; set; }
    public string Contrato { get; set; }
}

/// <summary>
/// Parameters for a lot transfer. TaxaAntecipacao and ValorDaTransferencia are decimals, and unset
/// numbers and flags default to 0 and false.
/// </summary>
public class ParametroDaTransferenciaEmLoteDto
{
    public string Contrato { get; set; }
    public int ContratoCodigo { get; set; }
    public DateTime DataDaTransferencia { get; set; }
    public string Finalidade { get; set; }
    public int ItemDeFormulario { get; set; }
    public int FormaDePagamentoBanco { get; set; }
    public bool PermitirRiscoSacado { get; set; }
    public decimal TaxaAntecipacao { get; set; }
    public decimal ValorDaTransferencia { get; set; }
    public string TipoDeTransferencia { get; set; }
    public bool PagaNoContratoPadraoFilial { get; set; }
    public bool AgrupaParcelas { get; set; }
    public bool PagarNaDataVencimentoParcela { get; set; }
}

/// <summary>
/// Detailed view of one payment, with its installments and occurrence log. Parcelas and Ocorrencias
/// start as empty lists.
/// </summary>
public class AdministracaoPagamentoPrevisaoSelecaoDto
{
    public AdministracaoPagamentoPrevisaoSelecaoDto()
    {
        Parcelas = [];
        Ocorrencias = [];
    }

    public int NumeroInterno { get; set; }
    public int SituacaoId { get; set; }
    public int ContratoId { get; set; }
    public bool ExComCodigoDoCedente { get; set; }
    public string StatusComprovanteTexto { get; set; }
    public string NumeroPagamento { get; set; }
    public string ContratoPagamentoCombo { get; set; }
    public string Usuario { get; set; }
    public string StatusCombo { get; set; }
    public string SituacaoCombo { get; set; }
    /// <summary>
    /// DataVencimento is nullable, but DataVencimentoOrigem is not, so an unset origin date reads
    /// as DateTime.MinValue instead of null.
    /// </summary>
    public DateTime? DataVencimento { get; set; }
    public DateTime DataVencimentoOrigem { get; set; }
    public int TipoMeioDePagamento { get; set; }
    public string MeioDePagamentoCombo { get; set; }
    public decimal TotalPagamento { get; set; }
    public string ParceiroCodigo { get; set; }
    public string ParceiroNome { get; set; }
    public DateTime? DataGeracao { get; set; }
    public int ContasPagar { get; set; }
    public string CodigoBarras { get; set; }
    public string LinhaDigitavel { get; set; }
    public string SegmentoDoBoletoCombo { get; set; }
    public string TipoTransfCombo { get; set; }
    public string CodigoDaReceita { get; set; }
    public string IdentificadorFgts { get; set; }
    public decimal ValorPrincipal { get; set; }
    public decimal ValorDeMulta { get; set; }
    public decimal ValorOutraEntidade { get; set; }
    public decimal ValorDeJuros { get; set; }
    public string FilialCombo { get; set; }
    public DateTime? DataPagamento { get; set; }
    public DateTime? DataLancamento { get; set; }
    public DateTime? DataTransferencia { get; set; }
    public string TipoContaFornecedorCombo { get; set; }
    public string FavorecidoBanco { get; set; }
    public string FavorecidoAgencia { get; set; }
    public string FavorecidoConta { get; set; }
    public string TipoChavePixCombo { get; set; }
    public string ChavePix { get; set; }
    public string QrCodePix { get; set; }
    public string LinkUrlPix { get; set; }
    public string TxIdPix { get; set; }
    public string AutenticacaoPagamento { get; set; }
    public int QuantidadeAssinaturas { get; set; }
    public string ProtocoloPagamentoOnline { get; set; }
    public string CentrosDeCusto { get; set; }
    public string Observacao { get; set; }
    public string DonoTitularNome { get; set; }
    public string EmailSolicitante { get; set; }
    public string ContratoOrigemCombo { get; set; }
    public string NumeroDaNota { get; set; }
    public string ContratoDestinoCombo { get; set; }
    public string ValorPorExtenso { get; set; }
    public string ContaDestino { get; set; }
    /// <summary>
    /// Nullable, so it stays null when unset, unlike the plain int members, which default to 0.
    /// </summary>
    public int? LcmDestino { get; set; }
    public string FormaDePagamentoBancoCombo { get; set; }
    public string LogErro { get; set; }
    public string LinkComprovante { get; set; }
    public List<Parcela> Parcelas { get; set; }
    public List<OcorrenciasDoPagamento> Ocorrencias { get; set; }
}

/// <summary>
/// Client transfer request. Parcelas starts empty, but the parameters object is null until
/// assigned.
/// </summary>
public class AdministracaoPagamentoTansferenciaParaClienteDto
{
    public AdministracaoPagamentoTansferenciaParaClienteDto()
    {
        Parcelas = [];
    }

    public MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.ParametrosTransferenciaParaCliente
        ParametrosTransferenciaParaCliente {get; set;}


    public List<MeldeVel.Dominio.Pagamentos.ParcelaClientes.ParcelaCliente> Parcelas {get; set;}
}

/// <summary>
/// There is no constructor, so both nested objects are null until the caller sets them.
/// </summary>
public class AdministracaoPagamentoTributosEmLoteDto
{
    public ParametroTributoEmLoteDto ParametroTributoEmLoteDto { get; set; }
    public AdministracaoPagamentoBoletoDto BoletoDto { get; set; }
}

/// <summary>
/// Filter for client-transfer installments. Each date bound is nullable and can be left unset,
/// while NumeroDoDocumento and CodigoDaFilial default to 0 when omitted.
/// </summary>
public class FiltroParcelasTransferenciaParaClienteDto
{
    public DateTime? DataLancamentoDe {get; set;}
    public DateTime? DataLancamentoAte {get; set;}
    public DateTime? DataVencimentoDe {get; set;}
    public DateTime? DataVencimentoAte {get; set;}
    public int NumeroDoDocumento {get; set;}
    public string CodigoParceiroDeNegocio {get; set;}
    public int CodigoDaFilial {get; set;}
    public bool AgrupaPorParceiro {get; set;}
}
