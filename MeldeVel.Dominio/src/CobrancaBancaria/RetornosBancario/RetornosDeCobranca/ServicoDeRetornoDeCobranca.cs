/*
 * Imports a bank return file for a bank contract and stores it as a RetornoCobranca with one
 * occurrence per entry read from the file. It also answers queries for stored returns, their
 * occurrences and their accounting entries, and can fill display descriptions on the results.
 * AdicionarRetorno runs in a fixed order: it validates the file, has the contract's
 * checking-account object parse it, builds the occurrences, applies modality-specific adjustments
 * and then calls SalvarRetorno. The constructor loads the local companies, the version flag and
 * the non-cancelled status list once, and every later call on the instance reuses them.
 * ChamadoPeloServico decides whether import errors reach the caller with their original message or
 * wrapped with the file name.
 */
using MeldeVel.Dominio.CobrancaBancaria.BancoCamposDaOcorrencia;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        private readonly ITodosOsRetornoCobranca _todosOsRetornoCobranca;
        private readonly ITodosOsRetornoCobrancaOcorrenciaMotivo _todosOsRetornoCobrancaOcorrenciaMotivo;
        private readonly ITodosOsRetornoCobrancaOcorrencia _todosOsRetornoCobrancaOcorrencia;
        private readonly ITodosOsRetornoCobrancaLancamento _todosOsRetornoCobrancaLancamento;
        private readonly IFiltraRetornoCobrancaPorContrato _filtraRetornoCobrancaPorContrato;
        private readonly IFiltraRetornoCobrancaPorData _filtraRetornoCobrancaPorData;
        private readonly IFiltraRetornoCobrancaPorStatus _filtraRetornoCobrancaPorStatus;

        private readonly IControleDeTransacao _controleDeTransacao;

        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;

        private readonly IServicoDeConfiguracoesGerais _servicoDeConfiguracoesGerais;
        private readonly IServicoDeRetornoBancoConfiguracao _servicoDeRetornoBancoConfiguracao;

        private readonly ITodosOsBancos _todosOsBancos;
        private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;

        private readonly ITodosOsBoletoDeCobrancaParcela _todosOsBoletoDeCobrancaParcela;

        private readonly ITodosOsDocumentosDoSap _todosOsDocumentosDoSap;
        private readonly ITodasAsParcelasDosDocumentosDoSap _todasAsParcelasDosDocumentosDoSap;

        private readonly IServicoDeContaCorrente _servicoDeContaCorrente;

        private readonly ITodosOsBancoCampoDaOcorrencia _todosOsBancoCampoDaOcorrencia;

        private readonly ITodasAsModalidadeDoBanco _todasAsModalidadeDoBanco;


        private readonly IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;

        private readonly ITodasAsBoletoDeCobrancaSituacao _todasAsBoletoDeCobrancaSituacao;

        private readonly ITodasAsTaxOneEntidade _todasAsTaxOneEntidade;

        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;

        private readonly ITodosOsParceiros _todosOsParceiros;

        private readonly ITodosOsContasAReceberDoSap _todosOsContasAReceberDoSap;

        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;

        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;

        private readonly ITodosOsLancamentoContabilLinhaDoSap _todosOsLancamentoContabilLinhaDoSap;

        private readonly ITodosOsAdiantamentoDeCliente _todosOsAdiantamentoDeCliente;

        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;

        private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;

        private readonly ITodosOsBoletoDeCobrancaHistorico _todosOsBoletoDeCobrancaHistorico;
        private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
        private readonly IUsuarioConectado _usuarioConectado;

        private readonly IInformacoesAmbiente _informacoesAmbiente;

        private readonly ITodosOsRetornoCobrancaOcorrenciaRateioCredito _todosOsRetornoCobrancaOcorrenciaRateioCredito;

        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;

        private readonly IServicoVencimentoDiaUtil _servicoVencimentoDiaUtil;

        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;

        private readonly ITodasAsTaxaDeCambio _todasAsTaxaDeCambio;

        private readonly IValidadorDeLicenca _validadorDeLicenca;

        private readonly IServicoDeEncargoRecebido _servicoDeEncargoRecebido;

        private readonly ITodasAsFiliais _todasAsFiliais;

        private readonly List<EmpresaLocal> _empresasLocal;

        #region Constantes

        /// <summary>
        /// Occurrence and reason codes are compared as strings. The CodigoOcorrencia* constants
        /// have no leading zeros because callers strip '0' from the file's code before comparing.
        /// </summary>
        private const string NumeroDaOcorrenciaDeDescontoParaBancoSicredi = "33";
        private const string CodigoDoMotivoDeDescontoParaBancoSicredi = "H4";
        private const string NumeroDaOcorrenciaDeDescontoParaBancoBradesco = "10";
        private const string CodigoDoMotivoDeDescontoParaBancoBradesco = "20";
        private const string NumeroDaOcorrenciaDeDescontoParaBeldeLor72 = "72";
        private const string CodigoOcorrenciaBaixaItau = "6";
        private const string CodigoOcorrenciaBaixaCartorioItau = "8";
        private const string CodigoOcorrenciaConfirmacaoItau = "2";
        private const string CodigoOcorrenciaDescontadoItau = "4";
        private const string SufixoLayoutDebito = "DEBITO";
        private const string LayoutCbr643 = "CBR643";
        private const string LayoutCbr641 = "CBR641";
        private const string LayoutSigCb400 = "SIGCB400";

        /// <summary>
        /// Layout names are compared as text against the layout reported by the checking-account
        /// object.
        /// </summary>
        private const string LayoutCnab400 = "CNAB400";
        private const string LayoutFebraban240 = "FEBRABAN240";
        private const string LayoutCnab240 = "CNAB240";
        private const string LayoutCob240 = "COB240";
        private const string LayoutItau400Ddp = "341_Cnab400Ddp";

        private const int Zero = 0;
        private const int TamanhoHistoricoSap10 = 249;
        private const int TamanhoHistoricoSap93 = 49;

        #endregion 

        #region IServicoDeRetornoDeCobranca Members

        /// <summary>
        /// When true, AdicionarRetorno rethrows the duplicate-file exception unchanged and reports
        /// other failures by their bare message, without adding the file name.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }

        private Action<string, object> LogDeErroServico { get; set; }

        private readonly int _tipoDeObjetoLcm = 30;

        /// <summary>
        /// Holds every boleto status except Cancelado, as ints, built once in the constructor.
        /// </summary>
        private readonly List<int> _statusDoBoletoSemCancelado;

        /// <summary>
        /// Read once at construction, so a version change takes effect only in a new instance.
        /// </summary>
        private readonly bool _ehSap10OuSuperior;

        #endregion

        #region Construtores

        /// <summary>
        /// Stores each dependency and then computes three cached values, so construction itself
        /// queries the local companies, the version source and the status list.
        /// </summary>
        public ServicoDeRetornoDeCobranca(ITodosOsRetornoCobranca todosOsRetornoCobranca, ITodosOsRetornoCobrancaOcorrenciaMotivo todosOsRetornoCobrancaOcorrenciaMotivo, ITodosOsRetornoCobrancaOcorrencia todosOsRetornoCobrancaOcorrencia, ITodosOsRetornoCobrancaLancamento todosOsRetornoCobrancaLancamento, IFiltraRetornoCobrancaPorContrato filtraRetornoCobrancaPorContrato, IFiltraRetornoCobrancaPorData filtraRetornoCobrancaPorData, IFiltraRetornoCobrancaPorStatus filtraRetornoCobrancaPorStatus, IControleDeTransacao controleDeTransacao, IServicoDeContratoBancario servicoDeContratoBancario, IServicoDeConfiguracoesGerais servicoDeConfiguracoesGerais, IServicoDeRetornoBancoConfiguracao servicoDeRetornoBancoConfiguracao,  ITodosOsBancos todosOsBancos, IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca, ITodosOsEnumeradores todosOsEnumeradores, IServicoDeEmpresaLocal servicoDeEmpresaLocal, ITodosOsBoletoDeCobrancaParcela todosOsBoletoDeCobrancaParcela, ITodosOsDocumentosDoSap todosOsDocumentosDoSap, ITodasAsParcelasDosDocumentosDoSap todasAsParcelasDosDocumentosDoSap, IServicoDeContaCorrente servicoDeContaCorrente, ITodosOsBancoCampoDaOcorrencia todosOsBancoCampoDaOcorrencia, ITodasAsModalidadeDoBanco todasAsModalidadeDoBanco, IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto, ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao, ITodasAsTaxOneEntidade todasAsTaxOneEntidade, ITodasAsTemplateDeString todasAsTemplateDeString, ITodosOsParceiros todosOsParceiros, ITodosOsContasAReceberDoSap todosOsContasAReceberDoSap, ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa, ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap, ITodosOsLancamentoContabilLinhaDoSap todosOsLancamentoContabilLinhaDoSap, ITodosOsAdiantamentoDeCliente todosOsAdiantamentoDeCliente, IServicoDeInfraArquivo servicoDeInfraArquivo, ITodasAsContaContabilDoSap todasAsContaContabilDoSap, ITodosOsParametrosGerais todosOsParametrosGerais, ITodosOsBoletoDeCobrancaHistorico todosOsBoletoDeCobrancaHistorico, ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca, IUsuarioConectado usuarioConectado, IInformacoesAmbiente informacoesAmbiente, ITodosOsRetornoCobrancaOcorrenciaRateioCredito todosOsRetornoCobrancaOcorrenciaRateioCredito, ITodosSboVersion todosSboVersion, IDetalhesDaEmpresa detalhesDaEmpresa, IServicoVencimentoDiaUtil servicoVencimentoDiaUtil, ITodasAsTaxaDeCambio todasAsTaxaDeCambio, IValidadorDeLicenca validadorDeLicenca, IServicoDeEncargoRecebido servicoDeEncargoRecebido, ITodasAsFiliais todasAsFiliais)
        {
            _todosOsRetornoCobranca = todosOsRetornoCobranca;
            _todosOsRetornoCobrancaOcorrenciaMotivo = todosOsRetornoCobrancaOcorrenciaMotivo;
            _todosOsRetornoCobrancaOcorrencia = todosOsRetornoCobrancaOcorrencia;
            _todosOsRetornoCobrancaLancamento = todosOsRetornoCobrancaLancamento;
            _filtraRetornoCobrancaPorContrato = filtraRetornoCobrancaPorContrato;
            _filtraRetornoCobrancaPorData = filtraRetornoCobrancaPorData;
            _filtraRetornoCobrancaPorStatus = filtraRetornoCobrancaPorStatus;
            _controleDeTransacao = controleDeTransacao;
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _servicoDeConfiguracoesGerais = servicoDeConfiguracoesGerais;
            _servicoDeRetornoBancoConfiguracao = servicoDeRetornoBancoConfiguracao;
            _todosOsBancos = todosOsBancos;
            _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
            _todosOsEnumeradores = todosOsEnumeradores;
            _todosOsBoletoDeCobrancaParcela = todosOsBoletoDeCobrancaParcela;
            _todosOsDocumentosDoSap = todosOsDocumentosDoSap;
            _todasAsParcelasDosDocumentosDoSap = todasAsParcelasDosDocumentosDoSap;
            _servicoDeContaCorrente = servicoDeContaCorrente;
            _todosOsBancoCampoDaOcorrencia = todosOsBancoCampoDaOcorrencia;
            _todasAsModalidadeDoBanco = todasAsModalidadeDoBanco;

            _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
            _todasAsBoletoDeCobrancaSituacao = todasAsBoletoDeCobrancaSituacao;
            _todasAsTaxOneEntidade = todasAsTaxOneEntidade;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _todosOsParceiros = todosOsParceiros;
            _todosOsContasAReceberDoSap = todosOsContasAReceberDoSap;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
            _todosOsLancamentoContabilLinhaDoSap = todosOsLancamentoContabilLinhaDoSap;
            _todosOsAdiantamentoDeCliente = todosOsAdiantamentoDeCliente;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _todasAsContaContabilDoSap = todasAsContaContabilDoSap;
            _todosOsParametrosGerais = todosOsParametrosGerais;
            _todosOsBoletoDeCobrancaHistorico = todosOsBoletoDeCobrancaHistorico;
            _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
            _usuarioConectado = usuarioConectado;
            _informacoesAmbiente = informacoesAmbiente;
            _todosOsRetornoCobrancaOcorrenciaRateioCredito = todosOsRetornoCobrancaOcorrenciaRateioCredito;
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _servicoVencimentoDiaUtil = servicoVencimentoDiaUtil;
            _todasAsTaxaDeCambio = todasAsTaxaDeCambio;
            _validadorDeLicenca = validadorDeLicenca;
            _servicoDeEncargoRecebido = servicoDeEncargoRecebido;
            _todasAsFiliais = todasAsFiliais;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            // The local companies are loaded a single time here; companies added later are not
            // seen by this instance.
            _empresasLocal = servicoDeEmpresaLocal.ObterTodas();

            _ehSap10OuSuperior = todosSboVersion.EhSap10OuSuperior();

            // Cancelado is removed before converting each enum value to int with To<int>, so the
            // list can be used directly as an integer status filter.
            _statusDoBoletoSemCancelado = ObterTodosOsStatusDeBoletoDeCobranca().Where(x => x != StatusDeBoletoEnum.Cancelado).Select(x => x.To<int>()).ToList();
        }

        #endregion

        /// <summary>
        /// Builds a new dictionary for each call, keyed by field name, from the document, the
        /// return and the boleto. Every value is read directly, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public Dictionary<string, object> ObterCamposParaObservacaoNoDiario(DocumentoDoSap documentoSap,
            RetornoCobranca retornoCobranca, BoletoDeCobranca boletoDeCobranca)
        {
            var dadosObservacao = new Dictionary<string, object>
            {
                {"ParceiroCodigo", documentoSap.ParceiroCodigo},
                {"ParceiroNome", documentoSap.ParceiroNome},
                {"NumeroSerial", documentoSap.NumeroSerial},
                {"DocumentoId", documentoSap.DocumentoId},
                {"Codigo", retornoCobranca.Codigo},
                {"ParcelaId", boletoDeCobranca.ParcelaId}
            };
            return dadosObservacao;
        }

        public bool EhStatusDoTipoPagamento(StatusDeBoletoEnum statusEnum)
        {
            // Settled, settled at the notary and settled discounted count as payment statuses.
            // Every other status returns false.
            return statusEnum == StatusDeBoletoEnum.Liquidado ||
                   statusEnum == StatusDeBoletoEnum.BaixaEmCartorio ||
                   statusEnum == StatusDeBoletoEnum.BaixaDescontado;
        }

        /// <summary>
        /// Returns the stored accounting entries of a return with no description filling, unlike
        /// the other queries.
        /// </summary>
        public List<RetornoCobrancaLancamento> ObterLancamentoContabil(int retornoId)
        {
            return _todosOsRetornoCobrancaLancamento.ObterPor(retornoId);
        }

        /// <summary>
        /// With the default false no lookups run. With true, each occurrence in the returned list
        /// gets its description fields filled in place.
        /// </summary>
        public List<RetornoCobrancaOcorrencia> ObterOcorrencias(int retornoId, bool preencherCombo = false)
        {
            var ocorrencias = _todosOsRetornoCobrancaOcorrencia.ObterPor(retornoId);

            PreencherCombo(preencherCombo, ocorrencias: ocorrencias);

            return ocorrencias;
        }

        /// <summary>
        /// ObterFiltros turns the filter into filter objects, and the repository receives them as
        /// an array. The same filter's PreencherCombo flag controls description filling.
        /// </summary>
        public List<RetornoCobranca> ObterPor(FiltroRetornoCobranca filtro)
        {
            var filtros = ObterFiltros(filtro);

            var retornos = _todosOsRetornoCobranca.ObterPor(filtros.ToArray());

            PreencherCombo(filtro.PreencherCombo, retornos);

            return retornos;
        }

        /// <summary>
        /// Both lists are optional and are filled in place. Each block is skipped for a null or
        /// empty list, so an empty query result triggers no lookup queries.
        /// </summary>
        private void PreencherCombo(bool preencherCombo, List<RetornoCobranca> retornos = null,
            List<RetornoCobrancaOcorrencia> ocorrencias = null)
        {
            if (!preencherCombo)
                return;

            if (retornos != null && retornos.Any())
            {
                // All contracts are loaded once and matched in memory, instead of one query per
                // return.
                var contratos = _servicoDeContratoBancario.ObterTodos(false);

                retornos.ForEach(retorno =>
                {
                    // If no contract matches, both interpolated parts are null, so
                    // ContratoDescricao becomes " - ".
                    var contrato = contratos.FirstOrDefault(x => x.Codigo == retorno.ContratoId);

                    retorno.ContratoDescricao = $"{contrato?.Codigo} - {contrato?.Descricao}";
                    // Produces the raw status value, a dash and the enum's description text.
                    retorno.StatusDescricao = $"{retorno.Status} - {retorno.StatusEnum.GetDescription()}";
                });
            }

            if (ocorrencias != null && ocorrencias.Any())
            {
                // The lookup lists are loaded once, before the loop, and reused for every
                // occurrence.
                var modalidades = _todosOsEnumeradores.ObterTodos<ModalidadeDeBoletoEnum>();
                var tiposDeBoleto = _todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>();
                var statusBoleto = _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>();
                var situacoes = _todasAsBoletoDeCobrancaSituacao.ObterTodos();

                ocorrencias.ForEach(ocorrencia =>
                {
                    // ModalidadeId and TipoDeDocumento must match a known enumerator entry, since
                    // Description is read without a null check.
                    ocorrencia.ModalidadeDescricao = modalidades.FirstOrDefault(x => x.ID.To<int>() == ocorrencia.ModalidadeId)
                        .Description;
                    ocorrencia.TipoDeDocumentoDescricao = tiposDeBoleto.FirstOrDefault(x => x.ID.To<int>() == ocorrencia.TipoDeDocumento)
                        .Description;
                    // Situacao and Status use null-conditional access, so an unknown value leaves
                    // the description null instead of throwing.
                    ocorrencia.SituacaoDescricao =
                        situacoes.FirstOrDefault(x => x.Id == ocorrencia.Situacao)?.Descricao;

                    ocorrencia.StatusDescricao = statusBoleto.FirstOrDefault(x => x.ID.To<int>() == ocorrencia.Status)?.Description;
                });
            }
        }

        /// <summary>
        /// Parses the file into a new return and saves it in one SalvarRetorno call at the end.
        /// Errors are rethrown according to ChamadoPeloServico. barraDeProgresso receives the
        /// current count, the total and a message, and may be null.
        /// </summary>
        public void AdicionarRetorno(ContratoBancario contratoBancario, string nomeDoArquivo, ModalidadeDeBoletoEnum modalidade, Action<int, int, string> barraDeProgresso = null)
        {
            try
            {
                // Rejected before any file is touched. This exception is rewrapped by the generic
                // catch below.
                if (modalidade == ModalidadeDeBoletoEnum.OutrosRecebiveis)
                    throw new Exception("Retorno não permitido para o layout Outros Recebíveis.");

                // The file's creation date, not its contents, becomes DataArquivo on the new
                // return.
                var nomeDoArquivoFileInfo = new FileInfo(nomeDoArquivo);

                // The name returned here is used both for validation and as the return's
                // Descricao.
                var nomeDoArquivoEhValido = _servicoDeInfraArquivo.ObterNomeDoArquivo(nomeDoArquivo);

                // Validation runs before the file is read, so a rejected file is never parsed.
                ValidarArquivoParaImportacao(nomeDoArquivoEhValido, nomeDoArquivoFileInfo, contratoBancario);

                // Every new return starts as EmAberto, and DataProcesso is the local time at
                // import.
                var retornoCobranca = new RetornoCobranca
                {
                    StatusEnum = RetornoCobrancaStatusEnum.EmAberto,
                    Descricao = nomeDoArquivoEhValido,
                    DataArquivo = nomeDoArquivoFileInfo.CreationTime.Date,
                    ContratoId = contratoBancario.Codigo,
                    HabilitaCentroCusto = contratoBancario.HabilitaCentroDeCusto,
                    DataProcesso = DateTime.Now,
                    UsuarioProcesso = ObterUsuarioDoProcesso()
                };

                // The checking-account object is chosen by contract and modality, and it parses
                // the file and holds the resulting occurrences and layout name.
                var contaCorrenteCobranca = _servicoDeContaCorrente.ObterContaCorrente(contratoBancario,
                    modalidade.To<int>(),
                    processarOsArquivosRemessaRetorno: true);

                // Fills OcorrenciasCobranca. The progress callback is passed through, so parsing
                // can report progress too.
                contaCorrenteCobranca.LeiaArquivoDeRetorno(nomeDoArquivo, barraDeProgresso);

                // Cost center data is filled from the contract before the empty-file check, so it
                // is set even when the import then fails.
                PreencherCentroDeCustoPeloContrato(retornoCobranca, contratoBancario);

                // A file with no occurrences throws. The generic catch below then reports it with
                // the file name unless ChamadoPeloServico is set.
                if (contaCorrenteCobranca.OcorrenciasCobranca.Count == 0)
                    throw new Exception("Não encontrado ocorrências nesse arquivo de retorno.");

                var empresaLocal = contratoBancario.EmpresaLocal;
                // The bank, its occurrence fields, modalities and return configurations are loaded
                // once per file and handed to every ObterNovaOcorrencia call.
                var banco = _todosOsBancos.ObterPor(contratoBancario.BancoId, empresaLocal.BancoDeDados);
                var bancosCamposDaOcorrencia = _todosOsBancoCampoDaOcorrencia.ObterAgrupadoComNovosCampos(banco.Codigo);
                var modalidadeCobrancas = _todasAsModalidadeDoBanco.ObterAgrupadoPor(banco.Codigo);
                var retornoBancoConfiguracoes = _servicoDeRetornoBancoConfiguracao.ObterPor(banco.Id);

                int progresso = 0;
                var limite = contaCorrenteCobranca.OcorrenciasCobranca.Count;
                var mensagem = $"Iniciando a gravação das ocorrências do retorno!";
                barraDeProgresso?.Invoke(progresso, limite, mensagem);

                // Above this threshold progress is reported in steps. For example, if it returns
                // 100 and the file has 1000 occurrences, reports go out at 0, 100, …, 900. With 50
                // occurrences, each one is reported with its NossoNumero.
                var limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

                foreach (var ocorrencia in contaCorrenteCobranca.OcorrenciasCobranca)
                {
                    if (limite > limiteAtualizacaoProgresso)
                    {
                        if (progresso % limiteAtualizacaoProgresso == 0)
                        {
                            mensagem = $"Adicionando ocorrencias {progresso} de {limite}";
                            barraDeProgresso?.Invoke(progresso, limite, mensagem);
                        }
                    }
                    else
                    {
                        mensagem = $"Adicionando a ocorrencia do Nosso Número [{ ocorrencia.NossoNumero}]";
                        barraDeProgresso?.Invoke(progresso, limite, mensagem);
                    }

                    // Each occurrence is built from the parsed entry with the same preloaded data.
                    // The switch below only changes the result for three modalities when
                    // EhBancoItau holds.
                    var retornoCobrancaOcorrencia = ObterNovaOcorrencia(ocorrencia, contratoBancario, bancosCamposDaOcorrencia, contaCorrenteCobranca, modalidadeCobrancas, banco, retornoBancoConfiguracoes);

                    switch (modalidade)
                    {
                        case ModalidadeDeBoletoEnum.DebitoAutomatico:

                            // Matching occurrences are tagged with the import's modality. All
                            // other occurrences keep the modality ObterNovaOcorrencia assigned.
                            if (_servicoDeContratoBancario.EhBancoItau(banco.Codigo) && EhOcorrenciaDeBaixaOuConfirmacaoItauOuDescontado(retornoCobrancaOcorrencia.OcorrenciaCodigo))
                            {
                                retornoCobrancaOcorrencia.ModalidadeEnum = modalidade;

                                // The layout name is compared case-insensitively. Only that layout
                                // has its discount zeroed.
                                if (contaCorrenteCobranca.LayoutDeCobranca.ToUpper().Equals(LayoutItau400Ddp.ToUpper()))
                                {
                                    retornoCobrancaOcorrencia.Desconto = 0;
                                }
                            }

                            break;

                        case ModalidadeDeBoletoEnum.Escritural:

                            // For Escritural only the confirmation code applies. For example, "02"
                            // becomes "2" after trimming and matches.
                            if (_servicoDeContratoBancario.EhBancoItau(banco.Codigo) && retornoCobrancaOcorrencia.OcorrenciaCodigo.TrimStart('0').Equals(CodigoOcorrenciaConfirmacaoItau))
                                retornoCobrancaOcorrencia.ModalidadeEnum = modalidade;
                            break;

                        case ModalidadeDeBoletoEnum.Pix:

                            if (_servicoDeContratoBancario.EhBancoItau(banco.Codigo) && EhOcorrenciaDeBaixaOuConfirmacaoItauOuDescontado(retornoCobrancaOcorrencia.OcorrenciaCodigo))
                                retornoCobrancaOcorrencia.ModalidadeEnum = modalidade;

                            break;
                    }

                    // Occurrences are appended in file order. The return is passed to
                    // SalvarRetorno whole, only after the loop finishes.
                    retornoCobranca.Ocorrencias.Add(retornoCobrancaOcorrencia);

                    progresso++;
                }

                mensagem = $"Finalizando a gravação do retorno bancário no banco de dados";
                barraDeProgresso?.Invoke(progresso, limite, mensagem);

                SalvarRetorno(retornoCobranca);

                mensagem = $"Finalizando as transaçoes do banco de dados!";
                barraDeProgresso?.Invoke(progresso, limite, mensagem);
            }
            catch (Excecoes.NomeDoArquivoDeRetornoJaExiste by)
            {
                // A service caller gets the original exception type, so it can tell a duplicate
                // file apart from other failures.
                if (ChamadoPeloServico)
                    throw;

                throw new Exception($"Erro na inclusão do retorno bancário [{_servicoDeInfraArquivo.ObterNomeDoArquivo(nomeDoArquivo)}]\n Detalhe: [{by.Message}]");
            }
            catch (Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND.RetornoVendorComSegmentoAusenteException)
            {
                // Listed before the generic catch, so this exception always reaches the caller
                // with its own type and message.
                throw;
            }
            catch (Exception e)
            {
                // The inner exception's message is preferred when present. The new exception keeps
                // only that text, not the original type or stack.
                var mensagemBase = e.InnerException?.Message ?? e.Message;
                if (ChamadoPeloServico)
                    throw new Exception(mensagemBase);

                throw new Exception(
                    $"Erro na inclusão do retorno bancário [{_servicoDeInfraArquivo.ObterNomeDoArquivo(nomeDoArquivo)}]\n Detalhe: [{mensagemBase}]");
            }
            finally
            {
                // Runs after every import, successful or not, forcing a full collection and
                // waiting for finalizers.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Leading zeros are stripped before the lookup. For example, "06" becomes "6" and matches.
        /// An all-zero code becomes "" and matches none. The list is rebuilt on each call.
        /// </summary>
        private bool EhOcorrenciaDeBaixaOuConfirmacaoItauOuDescontado(string ocorrenciaCodigo)
        {
            var itauCodigosOcorrenciasBaixaConfirmacao = new List<string>
            {
                CodigoOcorrenciaBaixaItau,
                CodigoOcorrenciaBaixaCartorioItau,
                CodigoOcorrenciaConfirmacaoItau,
                CodigoOcorrenciaDescontadoItau
            };

            return itauCodigosOcorrenciasBaixaConfirmacao.Contains(ocorrenciaCodigo.TrimStart('0'));
        }
    }
}
