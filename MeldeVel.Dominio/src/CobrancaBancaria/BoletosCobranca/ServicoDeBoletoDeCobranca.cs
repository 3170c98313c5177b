/*
 * Holds the state of a boleto charging service. It declares string and number constants for bank
 * layouts, action codes and field names, and public flags and settings that any holder of the
 * instance can set. It also keeps a progress counter, two configuration objects that can be
 * reassigned, and references to repositories, filters and services. Every non-constant member here
 * belongs to the instance, so a value written during one call stays visible to later calls on the
 * same object until something overwrites it.
 */
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Localizacoes;
using System;
using static System.FormattableString;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.Arquivos.Arquivos;
using Swashbuckle.AspNetCore.SwaggerGen;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CredenciamentosExterno;
using MeldeVel.Dominio.CobrancaBancaria.DadosFiscais;
using MeldeVel.Dominio.ParametroGerais.Certificados;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Layout identifiers held as exact strings; CNAB240 is the Brazilian bank file layout
        /// whose records are 240 characters wide. Being const, these values are copied into every
        /// place that uses them at compile time.
        /// </summary>
        private const string LayoutCaixaSigcb240 = "SIGCB240";
        private const string LayoutCaixaCnab240 = "CNAB240";
        /// <summary>
        /// Upper-case suffix text; an ordinal string comparison would treat a lower-case spelling
        /// such as "debito" as a different value.
        /// </summary>
        private const string SufixoLayoutDebito = "DEBITO";
        /// <summary>
        /// Plain int instance field that starts at 0; its count is shared by every call on the same
        /// instance and keeps its value until something resets it.
        /// </summary>
        private int _progressoContador;
        /// <summary>
        /// Both flags default to false and have public setters, so any holder of the instance can
        /// change them at any time.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }
        public bool ChamadoPeloServicoDeEnvioDeEmail { get; set; }
        /// <summary>
        /// Error callback taking a message and an object; it is null until assigned, and invoking a
        /// null delegate directly throws NullReferenceException, while ?.Invoke skips the call
        /// instead.
        /// </summary>
        public Action<string, object> LogDeErroServico { get; set; }
        /// <summary>
        /// Compile-time constant of 3000. If it serves as a page size, N ids split into
        /// ceil(N/3000) pages; for example, 7000 ids give pages of 3000, 3000 and 1000.
        /// </summary>
        private const int TamanhoPaginacaoBuscaId = 3000;
        /// <summary>
        /// Field names held as strings; the compiler cannot check a string against the real field,
        /// so each value must match the target name exactly, character for character.
        /// </summary>
        private const string NomeCampoMensagemProtesto = "MensagemProtesto";
        private const string NomeCampoPrefixoInstrucoesMultaJuros = "PrefixoInstrucoesMultaJuros";
        private const string FlashLut = "LUT";
        /// <summary>
        /// Reference settings start as null and the bool flags as false until a caller assigns
        /// them; with public setters, the instance keeps whatever the last assignment left.
        /// </summary>
        public string DiretorioOuNomeDoArquivoParaExportacao { get; set; }
        public ParametroCobranca Parametros { get; set; }
        public bool EhRemessa { get; set; }
        public bool EhGeracao { get; set; }
        public bool EhRecalculo { get; set; }
        /// <summary>
        /// Constant -1, which differs from 0 and from every positive number.
        /// </summary>
        private const int NaoBuscarPorParcela = -1;

        /// <summary>
        /// These readonly references can be assigned only in a constructor or field initializer of
        /// this class; the references stay fixed for the instance's life, though the objects behind
        /// them may hold state of their own.
        /// </summary>
        private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
        private readonly ITodosOsDocumentosDoSap _todosOsDocumentosDoSap;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly IServicoDeParametroDeCobranca _servicoDeParametroDeCobranca;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly ITodasAsParcelasDosDocumentosDoSap _todasAsParcelasDosDocumentosDoSap;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IServicoDeDocumentoImpressao _servicoDeDocumentoImpressao;
        private readonly IFiltraBoletoCobrancaPorIdDocumento _filtraBoletoCobrancaPorIdDocumento;
        private readonly IFiltraBoletoCobrancaPorParcela _filtraBoletoCobrancaPorParcela;
        private readonly IFiltraBoletoCobrancaPorEmpressaId _filtraBoletoCobrancaPorEmpressaId;
        private readonly ITodosOsBoletoDeCobrancaParcela _todosOsBoletoDeCobrancaParcela;
        private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
        private readonly ITodosOsParceiros _todosOsParceiros;
        private readonly ITodosOsParceiroTemCredito _todosOsParceiroTemCredito;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly IDataDoServidor _dataDoServidor;
        private readonly ITodasAsSboCondicaoDePagamento _todasAsSboCondicaoDePagamento;
        private readonly IServicoDeContaCorrente _servicoDeContaCorrente;
        private readonly ITodosOsDadosFiscaisDoParceiro _todosOsDadosFiscaisDoParceiro;
        private readonly ITodosOsEnderecosDoParceiro _todosOsEnderecosDoParceiro;
        private readonly ITodosOsMunicipios _todosOsMunicipios;
        private readonly ITodosOsNumeroDeDocumentoCustomizado _todosOsNumeroDeDocumentoCustomizado;
        private readonly IServicoDeConfiguracoesGerais _servicoDeConfiguracoesGerais;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        private readonly IServicoVencimentoDiaUtil _servicoVencimentoDiaUtil;
        private readonly IServicoWhatsAppMensagem _servicoWhatsAppMensagem;
        private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;
        private readonly IEmpresaLogada _empresaLogada;
        private readonly ITodosOsContratoBancarioIdentificacaoClienteNoBanco _todosOsContratoBancarioIdentificacaoClienteNoBanco;
        private readonly ITodosOsCredenciamentoExterno _todosOsCredenciamentoExterno;
        private readonly IFiltraBoletoCobrancaPorOrder _filtraBoletoCobrancaPorOrder;
        private readonly ITodosOsContratoBancarioEmpresa _todosOsContratoBancarioEmpresa;
        private readonly IFiltraBoletoCobrancaPorLancamento _filtraBoletoCobrancaPorLancamento;
        private readonly IServicoDeParametrosGerais _servicoDeParametrosGerais;
        private readonly ITodasAsContasBancariasDoParceiro _todasAsContasBancariasDoParceiro;
        private readonly ITodasAsInstrucaoDeProtestoDoParceiro _todasAsInstrucaoDeProtestoDoParceiro;
        private readonly ITodasAsInstrucaoDeProtesto _todasAsInstrucaoDeProtesto;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly ITodasAsExecucaoDeQuery _todasAsExecucaoDeQuery;
        private readonly ITodosOsDocumentoDoSapEnderecoDestinatario _todosOsDocumentoDoSapEnderecoDestinatario;
        private readonly ITodosOsDocumentoDoSapEnderecoPagamento _todosOsDocumentoDoSapEnderecoPagamento;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly IFiltraBoletoCobrancaPorStatus _filtraBoletoCobrancaPorStatus;
        private readonly IFiltraBoletoCobrancaPorSituacaoIds _filtraBoletoCobrancaPorSituacaoIds;
        private readonly ITodasAsExportacaoDeBoletoDeCobrancaStream _todasAsExportacaoDeBoletoDeCobrancaStream;
        private readonly IServicoDeDanfeXml _servicoDeDanfeXml;
        private readonly IServicoDeDadosFiscais _servicoDeDadosFiscais;
        private readonly ITodasAsImpressaoBoletoOuDanfe _todasAsImpressaoBoletoOuDanfe;
        private readonly ITodosOsBoletoDeCobrancaHistorico _todosOsBoletoDeCobrancaHistorico;
        private readonly IServicoDeEnvioDeEmail _servicoDeEnvioDeEmail;
        private readonly IFiltraBoletoCobrancaPorProcesso _filtraBoletoCobrancaPorProcesso;
        private readonly IFiltraBoletoCobrancaPorLimitarLinha _filtraBoletoCobrancaPorLimitarLinha;
        private readonly IFiltraBoletoCobrancaPorEmissao _filtraBoletoCobrancaPorEmissao;
        private readonly IFiltraBoletoCobrancaPorVencimento _filtraBoletoCobrancaPorVencimento;
        private readonly IFiltraBoletoCobrancaPorContrato _filtraBoletoCobrancaPorContrato;
        private readonly IFiltraBoletoCobrancaPorContratos _filtraBoletoCobrancaPorContratos;
        private readonly IFiltraBoletoCobrancaPorNossoNumero _filtraBoletoCobrancaPorNossoNumero;
        private readonly IFiltraBoletoCobrancaPorParceiro _filtraBoletoCobrancaPorParceiro;
        private readonly IFiltraBoletoCobrancaPorProjeto _filtraBoletoCobrancaPorProjeto;
        private readonly IFiltraBoletoCobrancaPorSerialNota _filtraBoletoCobrancaPorSerialNota;
        private readonly IFiltraBoletoCobrancaPorDataDoPagamento _filtraBoletoCobrancaPorDataDoPagamento;
        private readonly IFiltraBoletoCobrancaPorNumerosSerial _filtraBoletoCobrancaPorNumerosSerial;
        private readonly IFiltraBoletoCobrancaPorMeioDePagamento _filtraBoletoCobrancaPorMeioDePagamento;
        private readonly IFiltraBoletoCobrancaPorTxIdsPix _filtraBoletoCobrancaPorTxIdsPix;
        private readonly ITodosOsTaxOneDocumento _todosOsTaxOneDocumento;
        private readonly IFiltraBoletoCobrancaPorNumeroDeControle _filtraBoletoCobrancaPorNumeroDeControle;
        private readonly ITodosOsRelatorioModeloDeFaturamento _todosOsRelatorioModeloDeFaturamento;
        private readonly IServicoApiDeRegistroDeBoletoOnline _servicoApiDeRegistroDeBoletoOnline;
        private readonly IRegistroOnlineCobranca _registroOnlineCobranca;
        private readonly IValidadorDeLicenca _validadorDeLicenca;
        private readonly ITodosOsLancamentoContabilLinhaDoSap _todosOsLancamentoContabilLinhaDoSap;
        /// <summary>
        /// Unlike the surrounding references, these two fields are not readonly, so they can be
        /// assigned after construction; until then they hold their type's default value.
        /// </summary>
        private ConfiguracaoGeral _configuracaoGeral;
        private ParametroGeral _parametrosGerais;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly ITodosOsParametroCobranca _todosOsParametrosDeCobranca;
        private readonly IServicoDeTemplateEmail _servicoDeTemplateEmail;
        private readonly IFiltraBoletoCobrancaPorTotalPaginados _filtraBoletoCobrancaPorTotalPaginados;
        private readonly IFiltraBoletoCobrancaPorTipoCobranca _filtraBoletoCobrancaPorTipoCobranca;
        private readonly IFiltraBoletoCobrancaPorDocumentosIds _filtraBoletoCobrancaPorDocumentosIds;
        private readonly IFiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao _filtraBoletoCobrancaPorNaoImprimirBoletoRenegociacao;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
        /// <summary>
        /// Kept as the two-character string "01" rather than a number, so the leading zero survives
        /// when the value is compared or written as text; an int 1 would become "1".
        /// </summary>
        private const string AcaoRemessaEntrada = "01";
        private const string AcaoEntradaPix = "PIX";
        /// <summary>
        /// Named integer constants 0 and 1; being const, their values are fixed at compile time.
        /// </summary>
        private const int NumeroZero = 0;
        private const int NumeroUm = 1;
        /// <summary>
        /// Names of user-defined document fields with the U_ prefix; as plain strings they must
        /// match the stored field names exactly, including case whenever they are compared
        /// ordinally.
        /// </summary>
        private const string CampoUsuarioMultaDocumento = "U_IV_Multa";
        private const string CampoUsuarioJurosDocumento = "U_IV_Juros";
        /// <summary>
        /// Further readonly references under the same rule: they are fixed once the constructor
        /// finishes.
        /// </summary>
        private readonly IFiltraBoletoCobrancaPorUfCobranca _filtraBoletoCobrancaPorUfCobranca;
        private readonly IFiltraBoletoCobrancaPorNumerosNfse _filtraBoletoCobrancaPorNumerosNfse;
        private readonly IFiltraBoletoCobrancaPorCodigoMunicipioCobranca _filtraBoletoCobrancaPorCodigoMunicipioCobranca;
        private readonly IServicoCertificado _servicoCertificado;
        private readonly IIntegracaoWebHook _integracaoWebHook;
        private readonly IFiltraBoletoCobrancaPorInscricaoParceiro _filtraBoletoCobrancaPorInscricaoParceiro;
        private readonly ITodosOsSboProjeto _todosOsSboProjeto;
        private readonly ITodasAsBoletoDeCobrancaSituacao _todasAsBoletoDeCobrancaSituacao;
        private readonly ITodosOsSboEstado _todosOsSboEstado;
        private readonly ITodosOsDetalhesDoFeriado _todosOsDetalhesDoFeriado;
    }
}
