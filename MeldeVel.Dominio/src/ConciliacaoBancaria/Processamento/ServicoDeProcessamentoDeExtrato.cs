/*
 * Queries and imports bank-statement processings; this part of the class holds the injected
 * collaborators and the read paths. A query by filter turns each filled criterion of the request
 * into one of the injected filter objects, asks the processing repository for matches, and can
 * load all their lines in one batch and attach them to each processing by its id. When asked, it
 * then rewrites code fields into "code - name" display text, using the statement configurations,
 * branches and form items. The filter objects are shared fields whose properties are overwritten
 * on every query, so they always hold the criteria of the last query built. Importing from the
 * outside only forwards to ImportarExtrato with no simulated API returns and with the call marked
 * as not coming from the service.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable CS0618 // Type or member is obsolete

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        private readonly ITodosOsExtratoProcessamento _todosOsExtratoProcessamento;
        private readonly ITodosOsExtratoProcessamentoLinha _todosOsExtratoProcessamentoLinha;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IExtratoArquivo _extratoArquivo;
        private readonly IServicoDeExtratoConfiguracao _servicoDeExtratoConfiguracao;
        private readonly IDataDoServidor _dataDoServidor;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IServicoDeExtratoBancario _servicoDeExtratoBancario;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly ITodosOsSboExtratoBancario _todosOsSboExtratoBancario;
        /// <summary>
        /// Each filter field is one reused instance: ObterFiltros writes the current request's
        /// criteria into its properties before adding it to the list, so its state is whatever the
        /// last call set.
        /// </summary>
        private readonly IFiltraExtratoProcessamentoPorBanco _filtraExtratoProcessamentoPorBanco;
        private readonly IFiltraExtratoProcessamentoPorIds _filtraExtratoProcessamentoPorIds;
        private readonly IFiltraExtratoProcessamentoPorStatus _filtraExtratoProcessamentoPorStatus;
        private readonly IFiltraExtratoProcessamentoPorUsuario _filtraExtratoProcessamentoPorUsuario;
        private readonly IFiltraExtratoProcessamentoPorDataCriacao _filtraExtratoProcessamentoPorDataCriacao;
        private readonly IFiltraExtratoProcessamentoPorDataExtrato _filtraExtratoProcessamentoPorDataExtrato;
        private readonly IExtratoBancarioOnline _extratoBancarioOnline;
        private readonly IFabricaDeOrigemDeImportacaoDeExtratoApi _fabricaDeOrigemDeImportacaoDeExtratoApi;
        private readonly ITodosOsLancamentoContabilLinhaDoSap _todosOsLancamentoContabilLinhaDoSap;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        private readonly ITodosOsExtratoConfiguracao _todosOsExtratoConfiguracao;
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
        private readonly ITodosOsExtratoConfiguracaoCategoria _todosOsExtratoConfiguracaoCategoria;
        private readonly ITodosOsExtratoConfiguracaoCategoriaConta _todosOsExtratoConfiguracaoCategoriaConta;
        private readonly ITodosOsExtratoConfiguracaoHistoricoContaContabil _todosOsExtratoConfiguracaoHistoricoContaContabil;
        private readonly ITodasAsReconciliacaoExternaSap _todasAsReconciliacaoExternaSap;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
        private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;
        private readonly ITodasAsContasBancariasDoParceiro _todasAsContasBancariasDoParceiro;
        private readonly ITodosOsPreLancamentoContabilSap _todosOsPreLancamentoContabilSap;
        private readonly ITodosSboVersion _todosSboVersion;
        private readonly IServicoDeDocumentoImpressao _servicoDeDocumentoImpressao;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly ITodosOsContasAReceberDoSap _todosOsContasAReceberDoSap;
        private readonly ITodosOsContaPagarDoSap _todosOsContaPagarDoSap;
        private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        private readonly IFiltraExtratoProcessamentoPorContaBancaria _filtraExtratoProcessamentoPorContaBancaria;
        private readonly IServicoCertificado _servicoCertificado;
        private readonly IServicoDeParceiro _servicoDeParceiro;
        private const string Ocorrencia206Cdb = "206";
        public bool ChamdoPeloServico { get; set; }
        ExtratoConfiguracao _extratoConfiguracao;
        private bool _ehSap10OuSuperior;
        private readonly ITodosOsProcessamentoExtratoHistorico _todosOsProcessamentoExtratoHistorico;
        private readonly ITodasAsTaxaDeCambio _todasAsTaxaDeCambio;
        private readonly ITodosOsLogBloqueioProcessamento _todosOsLogBloqueioProcessamento;
        private Action<string, object> _logDeErroServico;



        private const string CodigoMoedaCorrente = "##";
        private readonly IServicoDeLogBloqueioProcessamento _servicoDeLogBloqueioProcessamento;
        private readonly ITodosOsExtratoConfiguracaoParametroApi _todosOsExtratoConfiguracaoParametroApi;
        /// <summary>
        /// Unlike the other collaborators this one is a public field; it is filled from the
        /// constructor parameter named filtraExtratoProcessamentoPorLayout.
        /// </summary>
        public readonly IFiltraExtratoProcessamentoPorConfiguracaoExtrato _filtraExtratoProcessamentoPorConfiguracaoExtrato;
        private const string LogDeHistoricoDaCategoriaNaoEncontrado = "Não foi encontrado nenhum histórico da categoria para geração do LCM.";
        private readonly ITodosOsExtratoConfiguracaoContas _todosOsExtratoConfiguracaoContas; 
        private readonly IValidadorDeLicenca _validadorDeLicenca;

        /// <summary>
        /// Only stores each collaborator in its field, with no null checks and no other work, so a
        /// missing dependency shows up only when a method first uses it.
        /// </summary>
        public ServicoDeProcessamentoDeExtrato(
            ITodosOsExtratoProcessamento todosOsExtratoProcessamento,
            ITodosOsExtratoProcessamentoLinha todosOsExtratoProcessamentoLinha,
            IControleDeTransacao controleDeTransacao,
            IExtratoArquivo extratoArquivo,
            IServicoDeExtratoConfiguracao servicoDeExtratoConfiguracao,
            IDataDoServidor dataDoServidor,
            IUsuarioConectado usuarioConectado,
            IServicoDeExtratoBancario servicoDeExtratoBancario,
            ITodasAsFiliais todasAsFiliais,
            IServicoDeInfraArquivo servicoDeInfraArquivo,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodosOsSboExtratoBancario todosOsSboExtratoBancario,
            ITodosOsLancamentoContabilLinhaDoSap todosOsLancamentoContabilLinhaDoSap,
            IFiltraExtratoProcessamentoPorBanco filtraExtratoProcessamentoPorBanco,
            IFiltraExtratoProcessamentoPorIds filtraExtratoProcessamentoPorIds,
            IFiltraExtratoProcessamentoPorStatus filtraExtratoProcessamentoPorStatus,
            IFiltraExtratoProcessamentoPorUsuario filtraExtratoProcessamentoPorUsuario,
            IFiltraExtratoProcessamentoPorDataCriacao filtraExtratoProcessamentoPorDataCriacao,
            IFiltraExtratoProcessamentoPorDataExtrato filtraExtratoProcessamentoPorDataExtrato,
            IExtratoBancarioOnline extratoBancarioOnline,
            IFabricaDeOrigemDeImportacaoDeExtratoApi fabricaDeOrigemDeImportacaoDeExtratoApi,
            IInformacoesAmbiente informacoesAmbiente,
            ITodosOsExtratoConfiguracao todosOsExtratoConfiguracao,
            ITodosOsBancos todosOsBancos,
            ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            ITodosOsExtratoConfiguracaoCategoria todosOsExtratoConfiguracaoCategoria,
            ITodosOsExtratoConfiguracaoCategoriaConta todosOsExtratoConfiguracaoCategoriaConta,
            ITodosOsExtratoConfiguracaoHistoricoContaContabil todosOsExtratoConfiguracaoHistoricoContaContabil,
            ITodasAsReconciliacaoExternaSap todasAsReconciliacaoExternaSap,
            ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap,
            ITodasAsContaContabilDoSap todasAsContaContabilDoSap,
            ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro,
            ITodosOsPreLancamentoContabilSap todosOsPreLancamentoContabilSap,
            ITodosSboVersion todosSboVersion,
            IServicoDeDocumentoImpressao servicoDeDocumentoImpressao,
            IEmpresaDoSapConectada empresaDoSapConectada,
            ITodosOsContasAReceberDoSap todosOsContasAReceberDoSap,
            ITodosOsContaPagarDoSap todosOsContaPagarDoSap,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            IFiltraExtratoProcessamentoPorContaBancaria filtraExtratoProcessamentoPorContaBancaria,
            IServicoCertificado servicoCertificado,
            ITodosOsExtratoConfiguracaoContas todosOsExtratoConfiguracaoContas,
            IServicoDeParceiro servicoDeParceiro,
            ITodosOsProcessamentoExtratoHistorico todosOsProcessamentoExtratoHistorico,
            ITodasAsTaxaDeCambio todasAsTaxaDeCambio,
            ITodosOsLogBloqueioProcessamento todosOsLogBloqueioProcessamento,
            IServicoDeLogBloqueioProcessamento servicoDeLogBloqueioProcessamento,
            ITodosOsExtratoConfiguracaoParametroApi todosOsExtratoConfiguracaoParametroApi,
            IFiltraExtratoProcessamentoPorConfiguracaoExtrato filtraExtratoProcessamentoPorLayout,
            IValidadorDeLicenca validadorDeLicenca
        )
        {
            _todosOsExtratoProcessamento = todosOsExtratoProcessamento;
            _todosOsExtratoProcessamentoLinha = todosOsExtratoProcessamentoLinha;
            _controleDeTransacao = controleDeTransacao;
            _extratoArquivo = extratoArquivo;
            _servicoDeExtratoConfiguracao = servicoDeExtratoConfiguracao;
            _dataDoServidor = dataDoServidor;
            _usuarioConectado = usuarioConectado;
            _servicoDeExtratoBancario = servicoDeExtratoBancario;
            _todasAsFiliais = todasAsFiliais;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _todosOsSboExtratoBancario = todosOsSboExtratoBancario;
            _todosOsLancamentoContabilLinhaDoSap = todosOsLancamentoContabilLinhaDoSap;
            _filtraExtratoProcessamentoPorBanco = filtraExtratoProcessamentoPorBanco;
            _filtraExtratoProcessamentoPorIds = filtraExtratoProcessamentoPorIds;
            _filtraExtratoProcessamentoPorStatus = filtraExtratoProcessamentoPorStatus;
            _filtraExtratoProcessamentoPorUsuario = filtraExtratoProcessamentoPorUsuario;
            _filtraExtratoProcessamentoPorDataCriacao = filtraExtratoProcessamentoPorDataCriacao;
            _filtraExtratoProcessamentoPorDataExtrato = filtraExtratoProcessamentoPorDataExtrato;
            _extratoBancarioOnline = extratoBancarioOnline;
            _fabricaDeOrigemDeImportacaoDeExtratoApi = fabricaDeOrigemDeImportacaoDeExtratoApi;
            _informacoesAmbiente = informacoesAmbiente;
            _todosOsExtratoConfiguracao = todosOsExtratoConfiguracao;
            _todosOsBancos = todosOsBancos;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _todosOsExtratoConfiguracaoCategoria = todosOsExtratoConfiguracaoCategoria;
            _todosOsExtratoConfiguracaoCategoriaConta = todosOsExtratoConfiguracaoCategoriaConta;
            _todosOsExtratoConfiguracaoHistoricoContaContabil = todosOsExtratoConfiguracaoHistoricoContaContabil;
            _todasAsReconciliacaoExternaSap = todasAsReconciliacaoExternaSap;
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
            _todasAsContaContabilDoSap = todasAsContaContabilDoSap;
            _todasAsContasBancariasDoParceiro = todasAsContasBancariasDoParceiro;
            _todosOsPreLancamentoContabilSap = todosOsPreLancamentoContabilSap;
            _todosSboVersion = todosSboVersion;
            _servicoDeDocumentoImpressao = servicoDeDocumentoImpressao;
            _empresaDoSapConectada = empresaDoSapConectada;
            _todosOsContasAReceberDoSap = todosOsContasAReceberDoSap;
            _todosOsContaPagarDoSap = todosOsContaPagarDoSap;
            _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
            _filtraExtratoProcessamentoPorContaBancaria = filtraExtratoProcessamentoPorContaBancaria;
            _servicoCertificado = servicoCertificado;
            _todosOsExtratoConfiguracaoContas = todosOsExtratoConfiguracaoContas;
            _servicoDeParceiro = servicoDeParceiro;
            _todosOsProcessamentoExtratoHistorico = todosOsProcessamentoExtratoHistorico;
            _todasAsTaxaDeCambio = todasAsTaxaDeCambio;
            _todosOsLogBloqueioProcessamento = todosOsLogBloqueioProcessamento;
            _servicoDeLogBloqueioProcessamento = servicoDeLogBloqueioProcessamento;
            _todosOsExtratoConfiguracaoParametroApi = todosOsExtratoConfiguracaoParametroApi;
            // The parameter name says layout while the field says statement configuration; both
            // refer to the same object, which ObterFiltros fills with ConfiguracaoExtratoId.
            _filtraExtratoProcessamentoPorConfiguracaoExtrato = filtraExtratoProcessamentoPorLayout;
            _validadorDeLicenca = validadorDeLicenca;
        }

        /// <summary>
        /// Goes straight to the repository; unlike the filter overload it neither attaches lines
        /// nor formats display fields.
        /// </summary>
        public ExtratoProcessamento ObterPor(int id)
        {
            return _todosOsExtratoProcessamento.ObterPor(id);
        }

        /// <summary>
        /// Builds the filter list from the request, runs one repository query, then either returns
        /// at once or also loads the lines; in both paths PreencherCombo runs last, so display
        /// formatting sees the final list.
        /// </summary>
        public List<ExtratoProcessamento> ObterPor(FiltraExtratoProcessamento filtro)
        {
            // Declared here but assigned only on the path with lines, since the early return below
            // never needs it.
            List<ExtratoProcessamentoLinha> linhas;

            List<IFiltraExtratoProcessamento> listaDeFiltros = ObterFiltros(filtro);

            // The list becomes an array to match the params overload, which passes every filter to
            // the repository in one call.
            List<ExtratoProcessamento> extratosProcessamentos = ObterPor(listaDeFiltros.ToArray());

            // Without ComLinhas no line query is made and each processing keeps whatever Linhas
            // the repository gave it.
            if (!filtro.ComLinhas)
            {
                PreencherCombo(filtro.PreencherCombos, extratosProcessamentos);
                return extratosProcessamentos;
            }

            // All ids go to a single line query instead of one query per processing; the grouping
            // happens in memory below.
            var idsExtratoProcessamento = extratosProcessamentos.Select(x => x.Id).ToList();
            // ObterLinhasPor is called with its default of no formatting, so the lines keep raw
            // codes; the PreencherCombo call below formats only the processings.
            linhas = ObterLinhasPor(idsExtratoProcessamento.ToArray());
            // Each processing gets the lines whose ProcessamentoId equals its Id, in ascending
            // line Id order. Example: processings 7 and 9 with lines for 7, 7 and 9 give 7 two
            // lines and 9 one; a processing with no lines gets an empty list, not null.
            extratosProcessamentos.ForEach(e => e.Linhas = linhas.Where(l => l.ProcessamentoId == e.Id).ToList());
            PreencherCombo(filtro.PreencherCombos, extratosProcessamentos);
            return extratosProcessamentos;
        }

        /// <summary>
        /// Turns code fields into "code - name" text for display. All configurations, branches and
        /// form items are loaded on every call that gets past the flag, whichever list was passed.
        /// The fields are overwritten in place, so after this call BancoCodigo and Banco no longer
        /// hold the bare code, and a later lookup by code on the same objects would find no match.
        /// </summary>
        private void PreencherCombo(bool preencherCombos, List<ExtratoProcessamento> extratosProcessamentos = null, List<ExtratoProcessamentoLinha> extratoProcessamentoLinhas = null)
        {
            if (!preencherCombos)
                return;

            var extratosConfiguracao = _todosOsExtratoConfiguracao.ObterTodas();
            var filiais = _todasAsFiliais.ObterTodas();
            var itemsDeFormulario = _todosOsSboItensDeFormulario.ObterTodos();

            if (extratosProcessamentos != null)
            {
                extratosProcessamentos.ForEach(d =>
                {
                    // The processing's bank must have a statement configuration: the match is used
                    // on the next line with no null check. If several configurations share a code,
                    // the first is used.
                    var extratoConfiguracao = extratosConfiguracao.FirstOrDefault(f => f.BancoCodigo == d.BancoCodigo);
                    d.BancoCodigo = extratoConfiguracao.BancoCodigo + " - " + extratoConfiguracao.BancoNome;
                });
            }

            if (extratoProcessamentoLinhas != null)
            {
                extratoProcessamentoLinhas.ForEach(l =>
                {
                    // The branch is optional: with no match the null-conditionals leave both parts
                    // empty and the text becomes " - ".
                    var filial = filiais.FirstOrDefault(f => f.Codigo == l.CodigoDaFilial);
                    // Unlike the branch, origin bank and form item, the line's bank configuration
                    // is required, since it is used below without a null check.
                    var extratoConfiguracao = extratosConfiguracao.FirstOrDefault(f => f.BancoCodigo == l.Banco);
                    var extratoConfiguracaoBancoOrigem = extratosConfiguracao.FirstOrDefault(b => b.BancoCodigo == l.BancoOrigem);
                    var itemDeFormulario = itemsDeFormulario.FirstOrDefault(i => i.Codigo == l.ItemFormularioPadrao);

                    l.NomeEmpresa = $"{filial?.Codigo} - {filial?.NomeDaEmpresa}";
                    l.Banco = extratoConfiguracao.BancoCodigo + " - " + extratoConfiguracao.BancoNome;
                    // Shows the stored operation and entry types with the text GetDescription
                    // returns for their enum values, as "value - description".
                    l.TipoOperacaoDescricao = $"{l.TipoDeOperacao} - {l.TipoDeOperacaoEnum.GetDescription()}";
                    l.TipoLancamentoDescricao = $"{l.TipoDeLancamento} - {l.TipoDeLancamentoEnum.GetDescription()}";

                    // With no configuration for the origin bank the field keeps its original value
                    // instead of being formatted.
                    if (extratoConfiguracaoBancoOrigem != null)
                        l.BancoOrigem = extratoConfiguracaoBancoOrigem.BancoCodigo + " - " + extratoConfiguracaoBancoOrigem.BancoNome;

                    // The form-item text is set only on a match; otherwise
                    // ItemDeFormularioDescricao is left as it was.
                    if (itemDeFormulario != null) 
                        l.ItemDeFormularioDescricao = $"{itemDeFormulario.Codigo} - {itemDeFormulario.Descricao}";
                });
            }
        }

        /// <summary>
        /// Builds the list in a fixed order: bank, status, ids, user, bank account, statement
        /// configuration, then the two date filters. Optional filters are added only when their
        /// criterion is filled, so an empty request still yields the two date filters.
        /// </summary>
        private List<IFiltraExtratoProcessamento> ObterFiltros(FiltraExtratoProcessamento filtro)
        {
            var listaDeFiltros = new List<IFiltraExtratoProcessamento>();

            if (!string.IsNullOrEmpty(filtro.BancoCodigo))
            {
                _filtraExtratoProcessamentoPorBanco.BancoCodigo = filtro.BancoCodigo;
                listaDeFiltros.Add(_filtraExtratoProcessamentoPorBanco);
            }
            // StatusIds and ListaIds must not be null, since Any is called on them directly; an
            // empty list just skips the filter.
            if (filtro.StatusIds.Any())
            {
                _filtraExtratoProcessamentoPorStatus.StatusIds = filtro.StatusIds;
                listaDeFiltros.Add(_filtraExtratoProcessamentoPorStatus);
            }
            if (filtro.ListaIds.Any())
            {
                _filtraExtratoProcessamentoPorIds.Ids = filtro.ListaIds;
                listaDeFiltros.Add(_filtraExtratoProcessamentoPorIds);
            }
            if (!string.IsNullOrEmpty(filtro.UsuarioProcesso))
            {
                _filtraExtratoProcessamentoPorUsuario.UsuarioProcesso = filtro.UsuarioProcesso;
                listaDeFiltros.Add(_filtraExtratoProcessamentoPorUsuario);
            }
            if (!string.IsNullOrEmpty(filtro.ContaBancaria))
            {
                // Keeps only the text before the first hyphen, with no trimming. Example:
                // "12345-6" gives "12345", "ABC - Main" gives "ABC " with a trailing space, and
                // text without a hyphen is kept whole.
                _filtraExtratoProcessamentoPorContaBancaria.ContaBancaria = filtro.ContaBancaria.Split('-')[0];
                listaDeFiltros.Add(_filtraExtratoProcessamentoPorContaBancaria);
            }
            // Zero or a negative id means no statement-configuration filter.
            if (filtro.ConfiguracaoExtratoId > 0)
            {
                _filtraExtratoProcessamentoPorConfiguracaoExtrato.ConfiguracaoExtratoId = filtro.ConfiguracaoExtratoId;
                listaDeFiltros.Add(_filtraExtratoProcessamentoPorConfiguracaoExtrato);
            }

            // Both date filters are always added, even when the request leaves these dates unset;
            // what an unset date does is up to the filter's own code.
            _filtraExtratoProcessamentoPorDataCriacao.DataDeInicio = filtro.DataCriacaoIni;
            _filtraExtratoProcessamentoPorDataCriacao.DataDeTermino = filtro.DataCriacaoFim;
            listaDeFiltros.Add(_filtraExtratoProcessamentoPorDataCriacao);

            _filtraExtratoProcessamentoPorDataExtrato.DataDeInicio = filtro.DataExtratoIni;
            _filtraExtratoProcessamentoPorDataExtrato.DataDeTermino = filtro.DataExtratoFim;
            listaDeFiltros.Add(_filtraExtratoProcessamentoPorDataExtrato);
            return listaDeFiltros;
        }

        /// <summary>
        /// Returns the lines of all given processings sorted by Id, which ObterPor relies on for
        /// the line order within each processing. Formatting is optional because it loads all
        /// configurations, branches and form items.
        /// </summary>
        public List<ExtratoProcessamentoLinha> ObterLinhasPor(int[] processamentoIds, bool preencherCombo = false)
        {
            var linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(processamentoIds)
                .OrderBy(e => e.Id)
                .ToList();

            if (preencherCombo)
            {
                // Only the line list is passed, so only line fields are rewritten; the processings
                // argument stays null and is skipped.
                PreencherCombo(preencherCombo, null, linhas);
            }

            return linhas;
        }
        /// <summary>
        /// Passes the filters straight to the repository; with no filters an empty array is passed,
        /// and what that returns is up to the repository.
        /// </summary>
        public List<ExtratoProcessamento> ObterPor(params IFiltraExtratoProcessamento[] filtros)
        {
            return _todosOsExtratoProcessamento.ObterPor(filtros);
        }

        /// <summary>
        /// Every argument is optional and forwarded unchanged. SemRetornosSimulados supplies the
        /// setting with no simulated API returns, and chamadoPeloServico is fixed to false on this
        /// path. The progress callback keeps its shape of two integers and a text.
        /// </summary>
        public void Importar(ExtratoConfiguracao extratoConfiguracao = null, string fileName = null, List<OrigemDeImportacaoDeExtratoApi> origemDeImportacaoDeExtratoApi = null, Action<int, int, string> barraDeProgresso = null)
        {
            ImportarExtrato(extratoConfiguracao, fileName, origemDeImportacaoDeExtratoApi, ExtensoesDeSimulacaoDeApi.SemRetornosSimulados(), barraDeProgresso, chamadoPeloServico: false);
        }
    }
}
