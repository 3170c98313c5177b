/*
 * Holds, in flat settable properties, one SAP document or installment as the print and slip
 * screens show it, together with counters and flags for slip, print and e-mail work. The raw int
 * and string codes are kept as read. The read-only properties near the end turn them into enums
 * and enum descriptions, so the screens' status and type texts all come from those raw fields.
 * Nothing in the class reads or writes storage; it only carries values.
 */
using System;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao
{
    /// <summary>
    /// A SAP document (or one of its installments) as the print and slip screens list it: the
    /// partner, values and balances, the billing address, and how many slips, prints and e-mails
    /// the service already made for it. It is read from a query, not from a table of its own.
    /// </summary>
    public class DocumentoImpressao
    {
        /// <summary>
        /// DocumentoTipo is the raw value behind DocumentoTipoEnum. TipoDoObjetoDoSap is kept
        /// separately, and nothing here converts it.
        /// </summary>
        public int DocumentoId { get; set; }
        public int DocumentoTipo { get; set; }
        public int TipoDoObjetoDoSap { get; set; }
        public int ParcelaId { get; set; }
        public int SequenciaId { get; set; }
        public int Numero { get; set; }
        public int NumeroSerial { get; set; }
        public string NumeroRefCliente { get; set; }
        public string Serie { get; set; }
        public string NumeroNfse { get; set; }
        public string NumeroDaFatura { get; set; }
        public string NumeroDaRota { get; set; }
        /// <summary>
        /// Raw status text, turned into StatusDoDocumentoEnum by DocStatusEnum below.
        /// </summary>
        public string Status { get; set; }
        public int Parcelas { get; set; }
        public DateTime DataDoDocumento { get; set; }
        public DateTime DataLancamento { get; set; }
        public DateTime DataVencimento { get; set; }
        /// <summary>
        /// Nullable, unlike the three dates above, so a row may carry no slip generation or sending
        /// date.
        /// </summary>
        public DateTime? DataGeracaoBoleto { get; set; }
        public DateTime? DataDeEnvio { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public string ParceiroFantasia { get; set; }
        public string ParceiroEstado { get; set; }
        public string ParceiroCnpj { get; set; }
        public string ParceiroCpf { get; set; }
        public string InscricaoParceiro { get; set; }
        public string GrupoDoParceiro { get; set; }
        public string EstadoUf { get; set; }
        public int FilialCodigo { get; set; }
        public string Filial { get; set; }
        public int ModeloId { get; set; }
        public string ModeloCodigo { get; set; }
        public string Modelo { get; set; }
        public string Projeto { get; set; }
        public string ProjetoNome { get; set; }
        public int ContratoId { get; set; }
        public string Contrato { get; set; }
        public string FormaDePagamento { get; set; }
        public string FormaDePagamentoDaParcela { get; set; }
        /// <summary>
        /// A one-letter code that MeioDePagamento below turns into a payment kind.
        /// </summary>
        public string CodigoDoMeioDePagamento { get; set; }
        public int CondicaoDePagamentoCodigo { get; set; }
        public int CodigoVendedor { get; set; }
        public string Observacao { get; set; }
        public string ObservacaoAbertura { get; set; }
        public string ObservacaoEncerramento { get; set; }
        public string InformacaoCobranca { get; set; }
        public string MoedaCodigo { get; set; }
        public decimal TaxaMoeda { get; set; }
        public decimal TotalDaParcela { get; set; }
        public decimal TotalDaParcelaFc { get; set; }
        public decimal TotalDocumento { get; set; }
        public decimal ValorTotalFc { get; set; }
        public decimal SaldoDaParcela { get; set; }
        public decimal SaldoDaParcelaFc { get; set; }
        public decimal SaldoDocumento { get; set; }
        public decimal SaldoDocumentoFc { get; set; }
        public decimal ImpostoRetidoNoPagamento { get; set; }
        public decimal TotalImpostoRetidoNoPagamento { get; set; }
        public string ContaControle { get; set; }
        public string Ref1Lancamento { get; set; }
        public int TipoLancamento { get; set; }
        public string TipoDeItemServicoId { get; set; }
        public int TipoDeTransporte { get; set; }
        public string TipoDeTransporteNome { get; set; }
        public string CodEstadoEnderecoCobranca { get; set; }
        public string EstadoEnderecoCobranca { get; set; }
        public string CodMunicipioEnderecoCobranca { get; set; }
        public string MunicipioEnderecoCobranca { get; set; }
        public string BeneficiarioFinalCodigo { get; set; }
        public string BeneficiarioFinalNome { get; set; }
        public bool BloqueioDePagamento { get; set; }
        public bool PdfModelo2122Gerado { get; set; }
        /// <summary>
        /// Raw int statuses. StatusBoletoServico, StatusDanfe and StatusXml have enum views below;
        /// StatusBoleto has none here.
        /// </summary>
        public int StatusBoleto { get; set; }
        public int StatusBoletoServico { get; set; }
        public int StatusDanfe { get; set; }
        public int StatusXml { get; set; }
        public bool BoletoSalvo { get; set; }
        public bool BoletoImpresso { get; set; }
        public bool BoletoGeradoPeloServico { get; set; }
        public bool NfeImpresso { get; set; }
        public bool NaoGeraBoleto { get; set; }
        public bool GeracaoAutomaticaBoleto { get; set; }
        public bool GerarBoleto { get; set; }
        public int NrTentativaGerarBoleto { get; set; }
        public int NrImpressaoNfeNfse { get; set; }
        public int QuantidadeDeBoleto { get; set; }
        public int QuantidadeDeBoletoImpresso { get; set; }
        public int QuantidadeBoletoEnviado { get; set; }
        public int QuantidadeEmailEnviado { get; set; }
        public int QuantidadeGerarBoleto { get; set; }
        public bool Selecionado { get; set; }
        public bool Agrupado { get; set; }

        /// <summary>
        /// A plain cast, so any int is accepted, whether or not the enum defines it.
        /// </summary>
        public TipoDeDocumentoDeBoletoEnum DocumentoTipoEnum => (TipoDeDocumentoDeBoletoEnum)DocumentoTipo;
        public string DocumentoTipoNome => DocumentoTipoEnum.GetDescription();
        /// <summary>
        /// The text is passed to the GetStatusDoDocumentoEnum extension as is, null included.
        /// </summary>
        public StatusDoDocumentoEnum DocStatusEnum => Status.GetStatusDoDocumentoEnum();
        /// <summary>
        /// The slip service, DANFE and XML statuses share StatusDoServicoEnum and the same
        /// cast-then-describe pattern.
        /// </summary>
        public StatusDoServicoEnum StatusBoletoServicoEnum => (StatusDoServicoEnum)StatusBoletoServico;
        public string StatusBoletoServicoNome => StatusBoletoServicoEnum.GetDescription();
        public StatusDoServicoEnum StatusDanfeEnum => (StatusDoServicoEnum)StatusDanfe;
        public string StatusDanfeNome => StatusDanfeEnum.GetDescription();
        public StatusDoServicoEnum StatusXmlEnum => (StatusDoServicoEnum)StatusXml;
        public string StatusXmlNome => StatusXmlEnum.GetDescription();

        /// <summary>
        /// The kind of the payment method from its SAP letter: "C" cheque, "T" transfer, "B" slip.
        /// </summary>
        public MeiosDaFormaDePagamento MeioDePagamento
        {
            get
            {
                switch (CodigoDoMeioDePagamento)
                {
                    case "C": return MeiosDaFormaDePagamento.Cheque;
                    case "T": return MeiosDaFormaDePagamento.Transferencia;
                    case "B": return MeiosDaFormaDePagamento.Boleto;
                    // Matching is exact and case-sensitive, so a lowercase letter, an empty string
                    // or null all give Nenhum.
                    default: return MeiosDaFormaDePagamento.Nenhum;
                }
            }
        }
    }
}
