/*
 * Sets up the DDA service, which implements IServicoDeDda, by receiving its collaborators through
 * constructor injection and keeping them in fields. The collaborators are repositories, filters,
 * validators, a transaction control, API and certificate services and a server clock. Most fields
 * are readonly and are assigned exactly once, in the constructor. The constructor does two things
 * beyond plain assignment, both during construction: it copies the connected user's name and it
 * loads the payment parameters. Constants for document-number lengths and an occurrence code sit
 * beside the fields so that the service's logic can share them.
 */
using FluentValidation;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public partial class ServicoDeDda : IServicoDeDda
    {
        /// <summary>
        /// The DDA repository is readonly like most collaborators here, so the instance keeps this
        /// reference for its whole life.
        /// </summary>
        private readonly ITodosDda _todosDda;
        readonly ITodasAsOcorrenciasDDA _todasAsOcorrenciasDda;
        /// <summary>
        /// Unlike most collaborators, this field and _ddaArquivo below are not readonly, so code in
        /// this class may reassign them after construction.
        /// </summary>
        private IFabricaDeOrigemDeImportacaoDeDdaApi _fabricaDeOrigemDeImportacaoDeDdaApi;
        /// <summary>
        /// The constructor does not assign this field, so it stays null until the class's own code
        /// sets it.
        /// </summary>
        private DdaArquivo _ddaArquivo;
        /// <summary>
        /// The user name is captured as a string during construction. A later change of the
        /// connected user does not reach an existing instance.
        /// </summary>
        private readonly string _userName;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly IServicoDePagamento _servicoDePagamento;
        /// <summary>
        /// This is one of two fields of type IValidator&lt;MeioDePagamentoBoleto&gt;. Each is
        /// filled from its own constructor parameter, so the container may supply the same instance
        /// or different ones.
        /// </summary>
        private readonly IValidator<MeioDePagamentoBoleto> _validatorDeMeioDePagamentoBoleto;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento _todosOsVinculosDeFormaDePagamentoBancoComMeio;
        private readonly ITodosOsTiposDeFormasDePagamentoBanco _todosOsTiposDeFormasDePagamentoBanco;
        private readonly ITodosOsContratos _todosOsContratos;
        private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento _filtroFormaDePagamentoBancoComMeioDePagamento;
        private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly ITodosOsParceiros _todosOsParceiros;
        private readonly ITodasAsParcelas _todasAsParcelas;
        private readonly IFiltroPorFornecedor _filtroPorFornecedor;
        private readonly IFiltroDdaPorStatus _filtroDdaPorStatus;
        private readonly IFiltroDdaPorVencimento _filtroDdaPorVencimento;
        private readonly IFiltroDdaPorFilial _filtroDdaPorFilial;
        private readonly IFiltroDdaPorContrato _filtroDdaPorContrato;
        private readonly IFiltroDdaPorFornecedor _filtroDdaPorFornecedor;
        private readonly IFiltroDdaPorServicoVinculoAutomatico _filtroDdaPorServicoVinculoAutomatico;
        private readonly IDataDoServidor _dataDoServidor;
        private readonly IServicoDeParcela _servicoDeParcela;
        private readonly ITodasAsTaxaDeCambio _todasAsTaxaDeCambio;
        /// <summary>
        /// This second boleto validator is kept separate from _validatorDeMeioDePagamentoBoleto.
        /// Code that edits validation should check which of the two fields it reads.
        /// </summary>
        private readonly IValidator<MeioDePagamentoBoleto> _validadorDeMeiodePagamentoBoleto;
        private readonly IFiltroPorVencimento _filtroPorVencimento;
        private readonly IFiltroPorCodigosDoFornecedor _filtroPorCodigoFornecedor;
        private readonly IFiltroPorStatusDaParcela _filtroPorStatusDaParcela;
        private readonly ITodosOsDadosFiscaisDoParceiro _todosOsDadosFiscaisDoParceiro;
        private readonly ITodosOsParceiroContato _todosOsParceiroContato;
        private readonly IEmpresaLogada _empresaLogada;
        readonly ITodosStatusDda _todosStatusDda;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        /// <summary>
        /// This field is a snapshot of the payment parameters taken once by the constructor. It is
        /// not readonly, so it can be reloaded through _todosOsParametros.
        /// </summary>
        private Parametro _parametrosPagamento;
        private readonly ITodosOsParametros _todosOsParametros;
        private readonly IServicoVencimentoDiaUtil _servicoVencimentoDiaUtil;
        private readonly IDdaOnline _ddaOnline;
        /// <summary>
        /// The occurrence code is kept as the two-character string "02" rather than a number, so
        /// comparisons must match the zero-padded text exactly.
        /// </summary>
        private const string OcorrenciaDeBaixa = "02";
        private readonly IServicoApiDeDdaOnline _servicoApiDeDdaOnline;
        private readonly IServicoCertificado _servicoCertificado;
        private readonly IServicoDeFilial _servicoDeFilial;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        private readonly ITodosOsContratoBancarioDePagamentoParametroApi _todosOsContratoBancarioDePagamentoParametroApi;
        /// <summary>
        /// This constant is plain zero, named so that comparisons and defaults elsewhere in the
        /// class read uniformly.
        /// </summary>
        private const int NumeroZero = 0;
        /// <summary>
        /// A Brazilian CPF has 11 digits. A document string of this length can be told apart from a
        /// CNPJ by length alone.
        /// </summary>
        private const int TamanhoCpf = 11;
        /// <summary>
        /// The CNPJ root is its first 8 digits, which identify the company regardless of branch.
        /// For example, the first 8 characters of a 14-digit CNPJ give this root.
        /// </summary>
        private const int TamnhoRaizCnpj = 8;
        /// <summary>
        /// An unmasked CNPJ has 14 digits, which is the 8-digit root plus 4 branch digits and 2
        /// check digits. This is an expression-bodied property, not a const, but it always returns
        /// the same value.
        /// </summary>
        private int TamanhoDoCnpjSemMascara => 14;
        /// <summary>
        /// This is a public settable flag, false by default, that callers set after construction.
        /// Nothing in the constructor reads it, so its value depends only on the caller.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }

        public ServicoDeDda(ITodosDda todosDda,
            IUsuarioConectado usuario,
            ITodasAsFiliais todasAsFiliais,
            IServicoDePagamento servicoDePagamento,
            IValidator<MeioDePagamentoBoleto> validatorDeMeioDePagamentoBoleto,
            IControleDeTransacao controleDeTransacao,
            ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeio,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            ITodosOsContratos todosOsContratos,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamento,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            IServicoDoContrato servicoDoContrato,
            ITodosOsParceiros todosOsParceiros,
            ITodasAsParcelas todasAsParcelas,
            IFiltroPorFornecedor filtroPorFornecedor,
            IFiltroDdaPorStatus filtroDdaPorStatus,
            IFiltroDdaPorVencimento filtroDdaPorVencimento,
            IFiltroDdaPorFilial filtroDdaPorFilial,
            IFiltroDdaPorContrato filtroDdaPorContrato,
            IFiltroDdaPorFornecedor filtroDdaPorFornecedor,
            IFiltroDdaPorServicoVinculoAutomatico filtroDdaPorServicoVinculoAutomatico,
            IDataDoServidor dataDoServidor,
            IServicoDeParcela servicoDeParcela,
            ITodasAsTaxaDeCambio todasAsTaxaDeCambio,
            IValidator<MeioDePagamentoBoleto> validadorDeMeiodePagamentoBoleto,
            ITodosOsParametros todosOsParametros,
            IFiltroPorVencimento filtroPorVencimento,
            IFiltroPorStatusDaParcela filtroPorStatusDaParcela,
            IFiltroPorCodigosDoFornecedor filtroPorCodigoFornecedor,
            ITodosOsDadosFiscaisDoParceiro todosOsDadosFiscaisDoParceiro,
            ITodosOsParceiroContato todosOsParceiroContato,
            IEmpresaLogada empresaLogada,
            IServicoDeInfraArquivo servicoDeInfraArquivo,
            IServicoVencimentoDiaUtil servicoVencimentoDiaUtil,
            IDdaOnline ddaOnline,
            IServicoApiDeDdaOnline servicoApiDeDdaOnline,
            IServicoCertificado servicoCertificado,
            IServicoDeFilial servicoDeFilial,
            ITodosStatusDda todosStatusDda,
            ITodasAsOcorrenciasDDA todasAsOcorrenciasDda,
            IFabricaDeOrigemDeImportacaoDeDdaApi fabricaDeOrigemDeImportacaoDeDdaApi,
            IInformacoesAmbiente informacoesAmbiente,
            ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi)
        {
            _todosDda = todosDda;
            _todasAsOcorrenciasDda = todasAsOcorrenciasDda;
            // usuario is read here and not stored, so a null usuario throws NullReferenceException
            // during construction.
            _userName = usuario.UserName;
            _todasAsFiliais = todasAsFiliais;
            _servicoDePagamento = servicoDePagamento;
            _validatorDeMeioDePagamentoBoleto = validatorDeMeioDePagamentoBoleto;
            _controleDeTransacao = controleDeTransacao;
            _todosOsVinculosDeFormaDePagamentoBancoComMeio = todosOsVinculosDeFormaDePagamentoBancoComMeio;
            _todosOsTiposDeFormasDePagamentoBanco = todosOsTiposDeFormasDePagamentoBanco;
            _todosOsContratos = todosOsContratos;
            _filtroFormaDePagamentoBancoComMeioDePagamento = filtroFormaDePagamentoBancoComMeioDePagamento;
            _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento = filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento;
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _servicoDoContrato = servicoDoContrato;
            _todosOsParceiros = todosOsParceiros;
            _todasAsParcelas = todasAsParcelas;
            _filtroPorFornecedor = filtroPorFornecedor;
            _filtroDdaPorStatus = filtroDdaPorStatus;
            _filtroDdaPorVencimento = filtroDdaPorVencimento;
            _filtroDdaPorFilial = filtroDdaPorFilial;
            _filtroDdaPorContrato = filtroDdaPorContrato;
            _filtroDdaPorFornecedor = filtroDdaPorFornecedor;
            _filtroDdaPorServicoVinculoAutomatico = filtroDdaPorServicoVinculoAutomatico;
            _filtroPorCodigoFornecedor = filtroPorCodigoFornecedor;
            _dataDoServidor = dataDoServidor;
            _servicoDeParcela = servicoDeParcela;
            _todasAsTaxaDeCambio = todasAsTaxaDeCambio;
            _validadorDeMeiodePagamentoBoleto = validadorDeMeiodePagamentoBoleto;
            _filtroPorVencimento = filtroPorVencimento;
            _filtroPorStatusDaParcela = filtroPorStatusDaParcela;
            _todosOsDadosFiscaisDoParceiro = todosOsDadosFiscaisDoParceiro;
            _todosOsParceiroContato = todosOsParceiroContato;
            _empresaLogada = empresaLogada;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            // Obter() runs once per service instance during construction. Its result becomes
            // _parametrosPagamento, and a failure there aborts construction. Assigning the field
            // before _todosOsParametros is harmless, because the call uses the parameter and not
            // the field.
            _parametrosPagamento = todosOsParametros.Obter();
            _todosOsParametros = todosOsParametros;
            _servicoVencimentoDiaUtil = servicoVencimentoDiaUtil;
            _ddaOnline = ddaOnline;
            _servicoApiDeDdaOnline = servicoApiDeDdaOnline;
            _servicoCertificado = servicoCertificado;
            _servicoDeFilial = servicoDeFilial;
            _todosStatusDda = todosStatusDda;
            // The factory is stored like the other collaborators, but its field is not readonly,
            // so this assignment is only the starting value.
            _fabricaDeOrigemDeImportacaoDeDdaApi = fabricaDeOrigemDeImportacaoDeDdaApi;
            _informacoesAmbiente = informacoesAmbiente;
            // This is the last assignment, and after it every field except _ddaArquivo holds a
            // value taken from the constructor arguments.
            _todosOsContratoBancarioDePagamentoParametroApi = todosOsContratoBancarioDePagamentoParametroApi;
        }
    }
}
