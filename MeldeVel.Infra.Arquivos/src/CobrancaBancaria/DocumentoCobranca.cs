/*
 * Carries every value one slip needs as a plain bag of public read-write properties, so separate
 * code fills and reads it in stages rather than computing anything here. The only logic is the
 * constructor, which creates the collection properties and the SacadorAvalista entity so later
 * stages can add to them without null checks. Every other property starts at its language default:
 * null for strings, interfaces and TabelaCustomizada, zero for numbers and enums, false for flags,
 * and DateTime.MinValue for dates. Nothing validates or links the fields, so keeping related
 * values consistent is left to the code that sets them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// One slip to be calculated, printed, sent in a remittance or registered online. The domain
    /// fills it from the contract, the account and the slip; the bank processors complete the own
    /// number, barcode and payment line, and the online APIs record what they sent and got back.
    /// </summary>
    public class DocumentoCobranca : IDocumento
    {
        /// <summary>
        /// Each list is a new instance, so two documents never share a message, invoice or field
        /// list unless a caller assigns the same list to both.
        /// </summary>
        public DocumentoCobranca()
        {
            Mensagens = new List<IMensagem>();
            ErrosRegistro = new List<string>();
            NotasFiscais = new List<INotaFiscal>();
            NotasFiscaisNfse = new List<INotaFiscal>();
            CamposBoleto = new List<IMeusCampos>();
            MeusCampos = new List<IMeusCampos>();
            DocumentosRateio = new List<DocumentoRateio>();
            // TabelasCustomizadas starts as an empty dictionary, while the StringBuilder
            // TabelaCustomizada is left null, so code appending to the latter must create it
            // first.
            TabelasCustomizadas = new Dictionary<string, object>();
            // A new EntidadeBancaria, so SacadorAvalista is non-null from the start even when no
            // such party exists. Cedente and Sacado, of the same interface type, get no default
            // and stay null until assigned.
            SacadorAvalista = new EntidadeBancaria();
        }

        // Bank, account and parties
        public string NumeroBanco { get; set; }
        /// <summary>
        /// As strings these keep any leading zeros they are given: "017" stays "017", which an int
        /// would reduce to 17.
        /// </summary>
        public string Carteira { get; set; }
        public string CodigoConvenio { get; set; }
        public string AgenciaCedente { get; set; }
        public string ContaCedente { get; set; }
        public bool CendenteDifBoleto { get; set; }
        public IEntidadeBancaria Cedente { get; set; }
        public IEntidadeBancaria Sacado { get; set; }
        public IEntidadeBancaria SacadorAvalista { get; set; }
        public IIdentificacaoDaContaCorrente ContaCorrenteCedente { get; set; }
        public IIdentificacaoDaContaCorrente ContaCorrenteSacado { get; set; }
        public string ContaVinculadaRetorno { get; set; }
        public bool UsarDadoFiscalFilialNota { get; set; }
        public string IdentificacaoBeneficiarioBoleto { get; set; }
        public string IdentificacaoBeneficiarioRecibo { get; set; }
        public EmailCliente EmailCliente { get; set; }

        // Identification of the slip
        public string NossoNumero { get; set; }
        public string NossoNumeroCorrespondente { get; set; }
        public string NumeroControle { get; set; }
        public string NumeroDocumento { get; set; }
        public string NumeroDaParcela { get; set; }
        /// <summary>
        /// An int, so it holds digits only with no leading zeros, while NumeroDaParcela above keeps
        /// whatever text it is given.
        /// </summary>
        public int NumeroDaParcelaDoCarne { get; set; }
        public string TipoDocumento { get; set; }
        public string Aceito { get; set; }
        public string SiglaMoeda { get; set; }
        public string Moeda { get; set; }
        public bool MoedaEstrangeira { get; set; }
        public decimal QuantidadeMoeda { get; set; }
        /// <summary>
        /// Enum properties start at the member whose value is 0, so a document that never sets them
        /// reports that member.
        /// </summary>
        public BoletoIdentificadoPorEnum BoletoIdentificadoPor { get; set; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; set; }
        public TipoCobrancaEnum TipoCobrancaEnum { get; set; }
        public TipoEmissaoDistribuicaoTituloGenericoEnum TipoEmissaoDistribuicaoTituloEnum { get; set; }
        public StatusDeBoletoEnum StatusRegistro { get; set; }
        /// <summary>
        /// These flags are false on a new document, so each behaviour they stand for is off until
        /// set.
        /// </summary>
        public bool BancoEmiteBoleto { get; set; }
        public bool BancoGeraNossoNumero { get; set; }
        public bool BancoEnviaBoletoPorEmail { get; set; }
        public bool RecalcularNossoNumero { get; set; }
        public string InformacaoCobranca { get; set; }
        public string Observacao { get; set; }
        public string UsoDoBanco { get; set; }

        // Dates
        public DateTime DataDocumento { get; set; }
        /// <summary>
        /// Like DataDocumento above, this and the dates below equal DateTime.MinValue when unset
        /// rather than null. Code that must tell an empty date apart compares against that value.
        /// </summary>
        public DateTime DataVencimento { get; set; }
        public DateTime DataProcessamento { get; set; }
        public DateTime DataGeracaoBoleto { get; set; }
        /// <summary>
        /// Being a DateTime, this must be turned into six characters before it can fill a text
        /// column such as the type-7 record's DataLimiteDesconto.
        /// </summary>
        public DateTime DataLimiteDesconto { get; set; }
        public DateTime DataProtesto { get; set; }

        // Values
        public decimal ValorDocumento { get; set; }
        /// <summary>
        /// These are decimal, so cents are held exactly: 0.10 + 0.20 is exactly 0.30 here, which
        /// double does not guarantee.
        /// </summary>
        public decimal ValorCobrado { get; set; }
        public decimal ValorAbatimento { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal DescontoFinanceiro { get; set; }
        public decimal ValorAquisicao { get; set; }
        public decimal ValorOutrosAcrescimos { get; set; }
        public decimal JurosPorDia { get; set; }
        public decimal ValorJurosPorAtraso { get; set; }
        public decimal ValorJurosDiaAtraso { get; set; }
        /// <summary>
        /// Interest and fine each have both a value and a percentage, plus a flag below. The class
        /// does not keep them in step, so setting one leaves the other at whatever it held.
        /// </summary>
        public decimal PercentualJurosDiaAtraso { get; set; }
        public decimal ValorMultaAtraso { get; set; }
        public decimal PercentualMultaAtraso { get; set; }
        public decimal ValorMoraMulta { get; set; }
        public bool JurosEmPercentul { get; set; }
        public bool MultaEmPercentual { get; set; }
        public int AplicarJurosAposDiaDoVencimento { get; set; }
        public int AplicarMultaAposDiaDoVencimento { get; set; }
        public int DiaLimitePagamento { get; set; }

        // Instructions, protest and write-off
        public string CodigoInstrucao1 { get; set; }
        public string CodigoInstrucao2 { get; set; }
        /// <summary>
        /// ValorInstrucao1 and ValorInstrucao3 are ints that default to 0 and are separate from the
        /// text fields Instrucao1 to Instrucao3.
        /// </summary>
        public int ValorInstrucao1 { get; set; }
        public int ValorInstrucao3 { get; set; }
        public string Instrucao1 { get; set; }
        public string Instrucao2 { get; set; }
        public string Instrucao3 { get; set; }
        public string InstrucoesCaixa { get; set; }
        public string LocalPagamento { get; set; }
        public string Demonstrativo { get; set; }
        /// <summary>
        /// Also settable, so assigning null here replaces the constructor's empty list, and callers
        /// that add to it would then throw.
        /// </summary>
        public List<IMensagem> Mensagens { get; set; }
        public bool MensagemDeProtesto { get; set; }
        public bool NaoGerarMensagemJuros { get; set; }
        public bool NaoGerarMensagemMulta { get; set; }
        public bool NaoGerarMensagemProtesto { get; set; }
        public TipoProtestoNegativacaoEnum ProtestoNegativacao { get; set; }
        /// <summary>
        /// Two separate day counts; neither is derived from the other here.
        /// </summary>
        public int DiasProtesto { get; set; }
        public int ProtestarEmDias { get; set; }
        public bool ProtestoDiasUteis { get; set; }
        public int CodigoBaixaDevolucao { get; set; }
        public int DiasParaBaixaDevolucao { get; set; }
        public int TipoDataBaixa { get; set; }

        // Barcode, payment line and Pix
        public string CodigoDeBarras { get; set; }
        /// <summary>
        /// Nothing here derives the payment line from the barcode, so setting one leaves the other
        /// unchanged.
        /// </summary>
        public string LinhaDigitavel { get; set; }
        public bool GerarQrCodePix { get; set; }
        public int TipoChavePix { get; set; }
        public string ChavePix { get; set; }
        public string QrCodePix { get; set; }
        /// <summary>
        /// LinkUrlPix and TxIdPix share their names with the Pix return record's fields, which are
        /// ten characters each.
        /// </summary>
        public string LinkUrlPix { get; set; }
        public string TxIdPix { get; set; }
        public string ChaveBoletoApi { get; set; }
        public string RecorrenciaId { get; set; }
        public string ClienteRecorrenciaId { get; set; }
        public int ParcelamentoCartao { get; set; }

        // Invoices
        public bool GerarRegistroNotaFiscalNaRemessa { get; set; }
        /// <summary>
        /// Both invoice lists start empty, so a document with no invoices has a Count of 0 rather
        /// than null.
        /// </summary>
        public List<INotaFiscal> NotasFiscais { get; set; }
        public List<INotaFiscal> NotasFiscaisNfse { get; set; }
        public int ModeloDaNota { get; set; }
        public string CodigoModeloDaNota { get; set; }

        // Cheques
        public string NumeroDoCheque { get; set; }
        public string ChequeCodigoDeBarra { get; set; }
        public int ChequeC1 { get; set; }
        public int ChequeC2 { get; set; }
        public int ChequeC3 { get; set; }

        // Printing
        public IImagem LogoDoBanco { get; set; }
        public IImagem Logomarca { get; set; }
        public IImagem ImagemCampanha { get; set; }
        public bool AjustarDpiNoPdf { get; set; }
        /// <summary>
        /// Two separate lists of the same element type; adding to one does not affect the other.
        /// </summary>
        public List<IMeusCampos> CamposBoleto { get; set; }
        public List<IMeusCampos> MeusCampos { get; set; }
        public StringBuilder TabelaCustomizada { get; set; }
        public Dictionary<string, object> TabelasCustomizadas { get; set; }
        public bool UsarTagDestinatarioReciboPagador { get; set; }
        public string TagParaEnderecoDestinatario { get; set; }
        public string EnderecoDestinatarioReciboPagador { get; set; }

        // Credit split between branches
        public List<DocumentoRateio> DocumentosRateio { get; set; }

        // Online registration
        public string JsonEnviadoNaApi { get; set; }
        /// <summary>
        /// Raw text, null until stored. ErrosRegistro below starts empty, so a Count of 0 means no
        /// error has been recorded.
        /// </summary>
        public string JsonRetornoApi { get; set; }
        public List<string> ErrosRegistro { get; set; }
        /// <summary>
        /// Null on a new document until a caller assigns it.
        /// </summary>
        public OcorrenciaCobranca OcorrenciaCobranca { get; set; }
    }
}
