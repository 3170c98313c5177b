/*
 * Holds one bank collection contract as a flat set of settings for the web API layer. It covers
 * identity and bank data, boleto layout and charges, remessa and retorno handling, API and VAN
 * integration, accounting accounts and profit centers, plus child collections typed with domain
 * classes. Its only logic is the constructor, which gives every collection property an empty list
 * so a new instance can be iterated or appended to at once. Single reference-typed objects and
 * strings start as null, numbers and flags as zero or false, and DateTime fields as
 * DateTime.MinValue until whoever builds the DTO fills them in.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace TortaRia.Web.API.ViewModels.ContratosCobranca
{
    public class ContratoBancarioDto
    {

        /// <summary>
        /// Each of the eleven list properties gets a new empty List here. Their setters are public,
        /// so a caller can still replace any of them with null afterwards. Code that reads these
        /// lists after an outside assignment cannot rely on this constructor alone.
        /// </summary>
        public ContratoBancarioDto()
        {
            ContratosBancario = new List<ContratoBancario>();
            Licencas = new List<ContratoBancarioLicenca>();
            ContratoBancarioEmpresa = new List<ContratoBancarioEmpresa>();
            ContratoBancarioComandoDaRemessa = new List<ContratoBancarioComandoDaRemessa>();
            ParametrosApi = new List<ParametroApi>();
            BandeirasCartao = new List<BandeiraCartaoDto>();
            CampoCustomizados = new List<ContratoBancarioCampoCustomizado>();
            ContratoBancarioParametrosApi = new List<ContratoBancarioParametrosApi>();
            ContratoBancarioBandeirasCartao = new List<ContratoBancarioBandeiraCartao>();
            AcoesDaRemessa = new List<ContratoBancarioAcoesDaRemessa>();
            IdentificacoesClienteNoBanco = new List<ContratoBancarioIdentificacaoClienteNoBanco>();
        }


        #region ContratoBancario

        /// <summary>
        /// Codigo, Descricao, FormaDePagamento, Banco, Agencia and Conta have internal setters.
        /// Code in this assembly can assign them, but code in any other assembly sees them as
        /// read-only, unlike every later property in the class.
        /// </summary>
        public int Codigo { get; internal set; }
        public string Descricao { get; internal set; }
        public string FormaDePagamento { get; internal set; }
        public string Banco { get; internal set; }
        public string Agencia { get; internal set; }
        public string Conta { get; internal set; }
        /// <summary>
        /// Data is a DateTime and reads as DateTime.MinValue when never assigned. DataInativacao
        /// below is kept as a string, so this class enforces no date format or conversion for it.
        /// </summary>
        public DateTime Data { get; set; }
        public string Convenio { get; set; }
        public int BancoId { get; set; }
        public string BancoNumero { get; set; }
        public string EmpresaDescricao { get; set; }
        public int EmpresaId { get; set; }
        public string EmpresaNome { get; set; }
        public string LayoutDeRemessa { get; set; }
        public string LayoutDeRetorno { get; set; }
        public string ModalidadeDescricao { get; set; }
        public bool Inativo { get; set; }
        public string DataInativacao { get; set; }
        public string BancoDescricao { get; set; }
        public int CodigoFilial { get; set; }
        /// <summary>
        /// ContratosBancario holds domain ContratoBancario entities inside a DTO that itself
        /// describes one contract. The class does not relate this list to Codigo or to any other
        /// scalar field.
        /// </summary>
        public List<ContratoBancario> ContratosBancario { get; set; }
        public List<ContratoBancarioLicenca> Licencas { get; set; }
        public string LayoutDoBoleto { get; set; }
        public string EspecieDeDocumento { get; set; }
        public bool AlterarBeneficiarioBoleto { get; set; }
        /// <summary>
        /// EmpresaLocal is not created by the constructor, so it stays null until assigned, unlike
        /// the neighbouring ContratoBancarioEmpresa list, which starts empty.
        /// </summary>
        public EmpresaLocal EmpresaLocal { get; set; }
        public List<ContratoBancarioEmpresa> ContratoBancarioEmpresa { get; set; }
        public bool BancoEmiteBoleto { get; set; }
        public bool InformarCodigoDeInstrucao1 { get; set; }
        public bool InformarCodigoDeInstrucao2 { get; set; }
        public bool DescontoAtivadoParaBoleto { get; set; }
        public bool JurosBoletoAtivado { get; set; }
        public bool HabilitarDescontoAvancado { get; set; }
        public bool UsarImagemBancoCustomizada { get; set; }
        public bool GerarArquivoCsvEmailClienteRemessa { get; set; }
        public bool CedenteArquivoDiferenteBoleto { get; set; }
        public bool IntegracaoVanApi { get; set; }
        public bool BuscarArquivoRetornoPorNomeConfigurado { get; set; }
        public string TemplateNomeArquivoRetornoVan { get; set; }
        public bool RegistrarBoletoOnlineApi { get; set; }
        public bool HabilitarWebHook { get; set; }
        public bool HabilitaCentroDeCusto { get; set; }
        public string TipoProtestoNegativacao { get; set; }
        /// <summary>
        /// NomeDoArquivoDeRemessa, NomeDoProximoArquivoDeRemessa and SequenciaDeRemessa are
        /// independent values. Nothing here derives the next name from the sequence or keeps the
        /// three consistent, so whoever changes one must update the others.
        /// </summary>
        public string NomeDoArquivoDeRemessa { get; set; }
        public string NomeDoProximoArquivoDeRemessa { get; set; }
        public int SequenciaDeRemessa { get; set; }
        public bool UtilizarRateioCreditoEntreFilial { get; set; }
        public List<ContratoBancarioComandoDaRemessa> ContratoBancarioComandoDaRemessa { get; set; }
        /// <summary>
        /// ParametrosApi holds ParametroApi items while ContratoBancarioParametrosApi further down
        /// holds the domain ContratoBancarioParametrosApi type. BandeirasCartao (BandeiraCartaoDto)
        /// and ContratoBancarioBandeirasCartao form a similar pair. This class copies nothing
        /// between either pair.
        /// </summary>
        public List<ParametroApi> ParametrosApi { get; set; }
        public List<BandeiraCartaoDto> BandeirasCartao { get; set; }
        public int ModalidadeId { get; set; }
        public string OutrasInformacoes1 { get; set; }
        public string OutrasInformacoes2 { get; set; }
        public string OutrasInformacoes3 { get; set; }
        public string ChavePix { get; set; }
        public int TipoChavePix { get; set; }
        public string SacadorAvalista { get; set; }
        public string SacadorAvalistaCnpjCpf { get; set; }
        public int SacadorAvalistaTipoCnpjCpf { get; set; }
        public bool BancoGeraNossoNumero { get; set; }
        /// <summary>
        /// NossoNumeroInicial, NossoNumeroFinal and ProximoNossoNumero are strings, so leading
        /// zeros are kept exactly as given. No range check or ordering between them happens here.
        /// </summary>
        public string NossoNumeroInicial { get; set; }
        public string NossoNumeroFinal { get; set; }
        public string ProximoNossoNumero { get; set; }
        public string LocalDoPagamento { get; set; }
        public string IdentificacaoBeneficiarioBoleto { get; set; }
        /// <summary>
        /// If never assigned, OrigemDaLicencaEnum holds the enum value 0, whether or not the enum
        /// declares a member with that value.
        /// </summary>
        public OrigemDaLicencaDoContratoEnum OrigemDaLicencaEnum { get; set; }
        public string Demonstrativo { get; set; }
        public bool BancoEnviaBoletoPorEmail { get; set; }
        public string InstrucoesParaBoleto { get; set; }
        public bool ImprimirModeloFaturaComBoleto { get; set; }
        public int DiasMinimoParaVencimento { get; set; }
        public string Aceite { get; set; }
        public string SimboloDaMoeda { get; set; }
        public int BoletoIdentificadoPor { get; set; }
        /// <summary>
        /// MultaEmPercentual and UsarTaxaJurosMensal are plain flags next to the decimal Multa and
        /// Juros, and this class applies neither of them to the numbers. For example, a Multa of 2
        /// stays 2 whether MultaEmPercentual is true or false, and the consumer decides what it
        /// means.
        /// </summary>
        public bool MultaEmPercentual { get; set; }
        public bool UsarTaxaJurosMensal { get; set; }
        public bool CodigoDaMulta { get; set; }
        public decimal Multa { get; set; }
        public int AplicarMultaAposDiaDoVencimento { get; set; }
        public decimal Juros { get; set; }
        public int AplicarJurosAposDiaDoVencimento { get; set; }
        public int ProtestarEmDias { get; set; }
        public bool MensagemDeMulta { get; set; }
        public bool MensagemDeJuros { get; set; }
        public bool MensagemDeProtesto { get; set; }
        public string CodigoDeInstrucao1 { get; set; }
        public string CodigoDeInstrucao2 { get; set; }
        public string CodigoDeBaixaERetorno { get; set; }
        public int DiasParaBaixaOuDevolucao { get; set; }
        public int DiaLimitePagamento { get; set; }
        public int OrigemNrDocumento { get; set; }
        public bool ExibirPercentualDeJurosEMultaNoBoleto { get; set; }
        public bool VerificaSeClienteTemCredito { get; set; }
        public bool CopiarObservacaoDaNotaParaBoleto { get; set; }
        public bool ImprimirNumeroNotaCorpoBoleto { get; set; }
        public bool PermtirGerarBoletoEmMoedaExtrangeira { get; set; }
        public bool ImprimirBoletoSomenteAposConfirmado { get; set; }
        public bool AgruparBoletoGeracaoAutomaticaParceiroEVencimento { get; set; }
        public bool NaoGerarBoletoParceiroTemCreditoFilial { get; set; }
        public bool GravarQueryNfseNoBoleto { get; set; }
        public bool UsarDadoFiscalFilialNotaNoBoleto { get; set; }
        public bool GerarQrCodePix { get; set; }
        public bool AtualizarBoletoVencidoJuroMulta { get; set; }
        public bool ConsiderarMultaJurosDoDocumento { get; set; }
        public string ModalidadeDescontoId { get; set; }
        public decimal DescontoBoletoPercentual { get; set; }
        public string DescontoBoletoCampoUsuario { get; set; }
        public string OrigemDeJurosEMultasId { get; set; }
        public string CampoJurosMultaBoleto { get; set; }
        public string CampoJurosMoraBoleto { get; set; }
        public string ModoOrigemVencimento { get; set; }
        public string NomeCampoJurosParcela { get; set; }
        public bool UsarDataVencimentoDaParcelaSeCampoDeUsuarioForNulo { get; set; }
        public bool DescontoPorDiaDeAntecipacao { get; set; }
        /// <summary>
        /// The three DescontoAvancado groups each repeat the same four fields: DiasVencimento,
        /// Combo, Percentual and CampoDeUsuario. The class neither ties them to
        /// HabilitarDescontoAvancado nor checks that the percentages or day counts fall in any
        /// range.
        /// </summary>
        public int DescontoAvancado1DiasVencimento { get; set; }
        public string ComboDescontoAvancado1 { get; set; }
        public decimal DescontoAvancado1Percentual { get; set; }
        public string DescontoAvancado1CampoDeUsuario { get; set; }
        public int DescontoAvancado2DiasVencimento { get; set; }
        public string ComboDescontoAvancado2 { get; set; }
        public decimal DescontoAvancado2Percentual { get; set; }
        public string DescontoAvancado2CampoDeUsuario { get; set; }
        public int DescontoAvancado3DiasVencimento { get; set; }
        public string ComboDescontoAvancado3 { get; set; }
        public decimal DescontoAvancado3Percentual { get; set; }
        public string DescontoAvancado3CampoDeUsuario { get; set; }
        public string DiretorioLogomarcaEmpresa { get; set; }
        public string DiretorioImagemCampanha { get; set; }
        public int ImagemCampanhaLargura { get; set; }
        public int ImagemCampanhaAltura { get; set; }
        /// <summary>
        /// GerarRemessaAutomatica, DiretorioParaRemessa and DiretorioParaRetorno are set
        /// independently. A true flag with a null or empty directory is not rejected here.
        /// </summary>
        public bool GerarRemessaAutomatica { get; set; }
        public string DiretorioParaRemessa { get; set; }
        public string DiretorioParaRetorno { get; set; }
        public bool AtualizarLinhaDigitavelNoRetorno { get; set; }
        public bool ProcessarRetornoAutomatico { get; set; }
        public string FiltroIdentificarArquivoRetorno { get; set; }
        public int ConfigTelefoneNoParceiro { get; set; }
        public int ComportamentoDaParcelaFechada { get; set; }
        public bool ValidarDiferencaValorRetornoBoleto { get; set; }
        public string AgenciaCedenteRemessa { get; set; }
        public string ContaCedenteRemessa { get; set; }
        public bool GerarRegistroNotaFiscalNaRemessa { get; set; }
        public bool ExecutarValidacaoRemessa { get; set; }
        public bool BuscarIdentificacaoClienteNoBancoNoDocumento { get; set; }
        public bool VanApiNaoSalvarArquivoRemessaDiretorio { get; set; }
        public bool NaoValidarArquivoImportadoOutroContrato { get; set; }
        public int VanApiCodigo { get; set; }
        public string VersaoApi { get; set; }
        public int TipoAmbienteApi { get; set; }
        public string ChaveAutenticacao1Api { get; set; }
        public string ChaveAutenticacao2Api { get; set; }
        public string ChaveAutenticacao3Api { get; set; }
        public string UrlTokenApi { get; set; }
        public string UrlRegistroBoletoApi { get; set; }
        public string TokenApi { get; set; }
        /// <summary>
        /// ValidadeTokenApi is a non-nullable DateTime, so an unset value reads as
        /// DateTime.MinValue rather than null. Any comparison of it against the current time sees a
        /// date already in the past.
        /// </summary>
        public DateTime ValidadeTokenApi { get; set; }
        public int CertificadoApi { get; set; }
        public string VersaoWebHook { get; set; }
        public string FormaDePagamentoNome { get; set; }
        /// <summary>
        /// Several settings come as a code plus a matching Nome string, such as Projeto/ProjetoNome
        /// and ContaContabil/ContaContabilNome through
        /// ContaContabilDescontoPadrao/ContaContabilDescontoPadraoNome. Each half is assigned
        /// separately, so changing a code leaves its name as it was.
        /// </summary>
        public string Projeto { get; set; }
        public string ProjetoNome { get; set; }
        public string ContaContabil { get; set; }
        public string ContaContabilNome { get; set; }
        public string ContaContabilDespesa { get; set; }
        public string ContaContabilDespesaNome { get; set; }
        public string ContaContabilBaixa { get; set; }
        public string ContaContabilBaixaNome { get; set; }
        public string ContaContabilDesconto { get; set; }
        public string ContaContabilDescontoNome { get; set; }
        public string ContaContabilJuros { get; set; }
        public string ContaContabilJurosNome { get; set; }
        public string ContaContabilIof { get; set; }
        public string ContaContabilIofNome { get; set; }
        public string ContaContabilBaixaCartorio { get; set; }
        public string ContaContabilBaixaCartorioNome { get; set; }
        public bool UsarDataDoCreditoParaBaixa { get; set; }
        public bool CreditarCustaComCartorio { get; set; }
        public bool NaoConsiderarConfiguracaoMoedas { get; set; }
        public string ContaContabilMultaJuros { get; set; }
        public string ContaContabilMultaJurosNome { get; set; }
        public string ContaContabilDescontoPadrao { get; set; }
        public string ContaContabilDescontoPadraoNome { get; set; }
        public int TipoDataBaixaRetorno { get; set; }
        public bool NaoContabilizarRetorno { get; set; }
        public bool ContabilizarPelaContaBancariaDoRetorno { get; set; }
        public bool PermitirInformarDebitoDaContaDoBanco { get; set; }
        public bool NaoContabilizarTarifaBancaria { get; set; }
        public bool NaoProcessarOcorrenciaDeBaixaSemPagamento { get; set; }
        public bool NaoContabilizarDescontoNoRetorno { get; set; }
        public bool NaoProcessarLancamentoContabilSemValor { get; set; }
        public bool ConsiderarComoPagoDocumentoBaixaPagoComCheque { get; set; }
        public bool PermitirDefinirDataCreditoNoRetorno { get; set; }
        public bool SomarTarifaBancariaValorDoCredito { get; set; }
        public bool BaixarCrNaContaDoRetorno { get; set; }
        public bool NaoContabilizarAbatimentoNoRetorno { get; set; }
        public int ItemDeFormularioPadrao { get; set; }
        /// <summary>
        /// CentroDeLucro through CentroDeLucro5 are five unrelated strings. No shared validation or
        /// ordering between them exists in this class.
        /// </summary>
        public string CentroDeLucro { get; set; }
        public string CentroDeLucro2 { get; set; }
        public string CentroDeLucro3 { get; set; }
        public string CentroDeLucro4 { get; set; }
        public string CentroDeLucro5 { get; set; }
        public bool PermiteAlterarCentroDeCustoDocumentoRetorno { get; set; }
        public bool HabilitaCentroDeCustoNoLocamentoContabil { get; set; }
        public bool AtualizaLancamentoContabilDoTipoReceira { get; set; }
        public bool AtualizaLancamentoContabilDoTipoDespesa { get; set; }
        public List<ContratoBancarioCampoCustomizado> CampoCustomizados { get; set; }
        public string ObservacaoDoDiario { get; set; }
        public List<ContratoBancarioParametrosApi> ContratoBancarioParametrosApi { get; set; }
        public List<ContratoBancarioBandeiraCartao> ContratoBancarioBandeirasCartao { get; set; }
        public List<ContratoBancarioAcoesDaRemessa> AcoesDaRemessa { get; set; }
        public string Historico { get; set; }
        /// <summary>
        /// ParametroCustodiaDeCheque is a single object the constructor leaves null, so readers
        /// must handle its absence.
        /// </summary>
        public ContratoBancarioParametroCustodiaDeCheque ParametroCustodiaDeCheque { get; set; }
        public List<ContratoBancarioIdentificacaoClienteNoBanco> IdentificacoesClienteNoBanco { get; set; }
        public string CodigoItemAdiantamentoParaCliente { get; set; }
        public string ItemAdiantamentoParaClienteDescricao { get; set; }

        #endregion
    }
}
