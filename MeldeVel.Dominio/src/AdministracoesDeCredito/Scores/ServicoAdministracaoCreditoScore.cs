/*
 * Runs credit consultations against a bureau API and keeps the results. ProcessarScore configures
 * the shared integration from the agreement and sends one transaction per partner. It hands each
 * answer to Salvar, which inserts the score row first and then every detail list under its new
 * Codigo. A failure never stops the loop; failures wait until the optional customer registration
 * has run. ObterPor builds its criteria from injected filter objects whose properties it
 * overwrites on each call, and the other readers pass straight through to one repository per
 * detail table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Credit consultations of partners: each partner is asked of the bureau's API configured in
    /// the agreement, and every answer is stored with its parts (registration, protests, debts,
    /// addresses, ...). Partners that failed are reported together at the end, after the answered
    /// ones are stored.
    /// </summary>
    public class ServicoAdministracaoCreditoScore : IServicoAdministracaoCreditoScore
    {
        /// <summary>
        /// Codes written to CodigoDoTipoDeEndereco on the delivery and billing copies that
        /// CriarParceiro adds.
        /// </summary>
        private const string TipoDeEnderecoDeEntrega = "S";
        private const string TipoDeEnderecoDeCobranca = "B";

        /// <summary>
        /// One repository per stored table; each detail repository is read by score code and
        /// written with a whole list at once.
        /// </summary>
        private readonly ITodosOsAdministracaoCreditoScore _todosOsScores;
        private readonly ITodosOsAdministracaoCreditoScoreCadastro _todosOsCadastros;
        private readonly ITodosOsAdministracaoCreditoScoreCobrancaEmAberto _todasAsCobrancasEmAberto;
        private readonly ITodosOsAdministracaoCreditoScoreProtesto _todosOsProtestos;
        private readonly ITodosOsAdministracaoCreditoScoreDebito _todosOsDebitos;
        private readonly ITodosOsAdministracaoCreditoScoreAtividade _todasAsAtividades;
        private readonly ITodosOsAdministracaoCreditoScoreEmpresa _todasAsEmpresas;
        private readonly ITodosOsAdministracaoCreditoScoreSocio _todosOsSocios;
        private readonly ITodosOsAdministracaoCreditoScoreEndereco _todosOsEnderecos;
        private readonly ITodosOsAdministracaoCreditoScoreContato _todosOsContatos;
        private readonly ITodosOsAdministracaoCreditoScoreUltimaConsulta _todasAsUltimasConsultas;
        private readonly ITodosOsAdministracaoCreditoScoreEmpresasAntecessora _todasAsEmpresasAntecessoras;
        private readonly ITodosOsAdministracaoCreditoScoreFaturamentoPositivo _todosOsFaturamentosPositivos;
        private readonly ITodosOsAdministracaoCreditoScoreHistoricoPagamento _todosOsHistoricosDePagamento;
        private readonly ITodosOsAdministracaoCreditoScoreParticipacoes _todasAsParticipacoes;
        private readonly ITodosOsAdministracaoCreditoScoreParticipantes _todosOsParticipantes;
        /// <summary>
        /// Each filter is a single injected instance; ObterFiltros sets its properties and hands
        /// back the same object, so two searches on one service instance share them.
        /// </summary>
        private readonly IFiltroAdministracaoCreditoScorePorParceiro _filtroPorParceiro;
        private readonly IFiltroAdministracaoCreditoScorePorEntidade _filtroPorEntidade;
        private readonly IFiltroAdministracaoCreditoScorePorConvenio _filtroPorConvenio;
        private readonly IFiltroAdministracaoCreditoScorePorData _filtroPorData;
        private readonly IFiltroAdministracaoCreditoScorePorTipoRisco _filtroPorTipoRisco;
        private readonly IFiltroAdministracaoCreditoScorePorCnpj _filtroPorCnpj;
        /// <summary>
        /// Settings on this object persist between calls; ConfigurarIntegracao overwrites them
        /// before every use.
        /// </summary>
        private readonly IIntegracaoAdminCreditoOnline _integracaoAdminCreditoOnline;
        private readonly IServicoDeParceiro _servicoDeParceiro;
        private readonly IUsuarioConectado _usuarioConectado;

        /// <summary>
        /// Only stores the dependencies; nothing is checked, so a null dependency shows up on its
        /// first use.
        /// </summary>
        public ServicoAdministracaoCreditoScore(
            ITodosOsAdministracaoCreditoScore todosOsScores,
            ITodosOsAdministracaoCreditoScoreCadastro todosOsCadastros,
            ITodosOsAdministracaoCreditoScoreCobrancaEmAberto todasAsCobrancasEmAberto,
            ITodosOsAdministracaoCreditoScoreProtesto todosOsProtestos,
            ITodosOsAdministracaoCreditoScoreDebito todosOsDebitos,
            ITodosOsAdministracaoCreditoScoreAtividade todasAsAtividades,
            ITodosOsAdministracaoCreditoScoreEmpresa todasAsEmpresas,
            ITodosOsAdministracaoCreditoScoreSocio todosOsSocios,
            ITodosOsAdministracaoCreditoScoreEndereco todosOsEnderecos,
            ITodosOsAdministracaoCreditoScoreContato todosOsContatos,
            ITodosOsAdministracaoCreditoScoreUltimaConsulta todasAsUltimasConsultas,
            ITodosOsAdministracaoCreditoScoreEmpresasAntecessora todasAsEmpresasAntecessoras,
            ITodosOsAdministracaoCreditoScoreFaturamentoPositivo todosOsFaturamentosPositivos,
            ITodosOsAdministracaoCreditoScoreHistoricoPagamento todosOsHistoricosDePagamento,
            ITodosOsAdministracaoCreditoScoreParticipacoes todasAsParticipacoes,
            ITodosOsAdministracaoCreditoScoreParticipantes todosOsParticipantes,
            IFiltroAdministracaoCreditoScorePorParceiro filtroPorParceiro,
            IFiltroAdministracaoCreditoScorePorEntidade filtroPorEntidade,
            IFiltroAdministracaoCreditoScorePorConvenio filtroPorConvenio,
            IFiltroAdministracaoCreditoScorePorData filtroPorData,
            IFiltroAdministracaoCreditoScorePorTipoRisco filtroPorTipoRisco,
            IFiltroAdministracaoCreditoScorePorCnpj filtroPorCnpj,
            IIntegracaoAdminCreditoOnline integracaoAdminCreditoOnline,
            IServicoDeParceiro servicoDeParceiro,
            IUsuarioConectado usuarioConectado)
        {
            _todosOsScores = todosOsScores;
            _todosOsCadastros = todosOsCadastros;
            _todasAsCobrancasEmAberto = todasAsCobrancasEmAberto;
            _todosOsProtestos = todosOsProtestos;
            _todosOsDebitos = todosOsDebitos;
            _todasAsAtividades = todasAsAtividades;
            _todasAsEmpresas = todasAsEmpresas;
            _todosOsSocios = todosOsSocios;
            _todosOsEnderecos = todosOsEnderecos;
            _todosOsContatos = todosOsContatos;
            _todasAsUltimasConsultas = todasAsUltimasConsultas;
            _todasAsEmpresasAntecessoras = todasAsEmpresasAntecessoras;
            _todosOsFaturamentosPositivos = todosOsFaturamentosPositivos;
            _todosOsHistoricosDePagamento = todosOsHistoricosDePagamento;
            _todasAsParticipacoes = todasAsParticipacoes;
            _todosOsParticipantes = todosOsParticipantes;
            _filtroPorParceiro = filtroPorParceiro;
            _filtroPorEntidade = filtroPorEntidade;
            _filtroPorConvenio = filtroPorConvenio;
            _filtroPorData = filtroPorData;
            _filtroPorTipoRisco = filtroPorTipoRisco;
            _filtroPorCnpj = filtroPorCnpj;
            _integracaoAdminCreditoOnline = integracaoAdminCreditoOnline;
            _servicoDeParceiro = servicoDeParceiro;
            _usuarioConectado = usuarioConectado;
        }

        /// <summary>
        /// A null filter is treated as an empty one, which adds no criteria; the criteria that are
        /// set reach the repository together as one array.
        /// </summary>
        public List<AdministracaoCreditoScore> ObterPor(FiltroAdministracaoCreditoScore filtro) =>
            _todosOsScores.ObterPor(ObterFiltros(filtro ?? new FiltroAdministracaoCreditoScore()).ToArray());

        /// <summary>
        /// Partners are asked one at a time, so the progress moves per partner; the callback gets
        /// (total, current, message).
        /// </summary>
        public void ProcessarScore(ConvenioAdminCredito convenio, List<Parceiro> parceiros, Action<int, int, string> progresso = null)
        {
            // Configured once before the loop, so every partner in the call uses the same
            // agreement settings.
            ConfigurarIntegracao(convenio);

            // erros gets one line per failed partner; scoresSemParceiro gets the stored answers
            // that have no partner code, for the optional registration step.
            var erros = new List<string>();
            var scoresSemParceiro = new List<AdministracaoCreditoScore>();
            // Count is read first, so a null list throws here; an empty list only configures the
            // integration and returns without error.
            var total = parceiros.Count;

            for (var indice = 0; indice < total; indice++)
            {
                var parceiro = parceiros[indice];
                // Position is one-based: for 3 partners the callback sees (3, 1, …), (3, 2, …) and
                // then (3, 3, …).
                progresso?.Invoke(total, indice + 1, $"Consultando o parceiro [{parceiro.Codigo} - {parceiro.Nome}]");

                var transacao = CriarTransacao(parceiro);
                try
                {
                    // Each partner goes alone in its own list, so a failing request affects only
                    // that partner.
                    _integracaoAdminCreditoOnline.ProcessarNoWebService(new List<IDocumento> { transacao }, EnumTipoProcessoWebService.ConsultarScore);
                }
                catch (Exception e)
                {
                    // A thrown exception becomes a processing error of the transaction, so the
                    // check below treats thrown and reported failures the same way.
                    transacao.ErrosProcessamento.Add(e.Message);
                }

                // A call with no errors but no Score also counts as a failure, and nothing is
                // stored for it.
                if (transacao.ErrosProcessamento.Any() || transacao.Score == null)
                {
                    // Several errors are joined with spaces; when there are none, the fixed
                    // no-answer message is used instead.
                    var motivo = transacao.ErrosProcessamento.Any() ? string.Join(" ", transacao.ErrosProcessamento) : "Consulta sem retorno.";
                    erros.Add($"Parceiro [{parceiro.Codigo} {parceiro.CpfCnpj}]: {motivo}");
                    continue;
                }

                // Stored immediately, before the remaining partners are consulted, so answers
                // already stored stay stored even if the method throws later.
                var score = Salvar(transacao.Score, convenio);
                // The partner code comes from the answer, not from the partner that was sent, so
                // an answer without one is queued for registration.
                if (string.IsNullOrEmpty(score.ParceiroCodigo))
                    scoresSemParceiro.Add(score);
            }

            // Registration runs only after every consultation, and it reuses the progress
            // callback, which then counts scores being registered instead of partners. If
            // registration throws, that exception replaces the collected consultation errors.
            if (convenio.CadastrarPnDaConsulta && scoresSemParceiro.Any())
                CadastarParceiroNoSap(scoresSemParceiro, convenio, progresso);

            // Errors are raised only after the successful answers are stored and registered; each
            // line names the partner's code and CPF/CNPJ.
            if (erros.Any())
                throw new Exception(string.Join(Environment.NewLine, erros));
        }

        /// <summary>
        /// Registers as customers the consulted companies that have no partner yet, with the
        /// consulted data, the first address as the agreement's delivery and billing addresses and
        /// the first phone; the score is then linked to the partner found by its document.
        /// </summary>
        public void CadastarParceiroNoSap(List<AdministracaoCreditoScore> scores, ConvenioAdminCredito convenio, Action<int, int, string> progresso = null)
        {
            // Filters again, so scores that already have a partner code are skipped even if they
            // are passed in.
            var paraCadastrar = scores.Where(s => string.IsNullOrEmpty(s.ParceiroCodigo)).ToList();

            for (var indice = 0; indice < paraCadastrar.Count; indice++)
            {
                var score = paraCadastrar[indice];
                // The total here is the number of scores still without a partner, not the number
                // passed in.
                progresso?.Invoke(paraCadastrar.Count, indice + 1, $"Cadastrando o parceiro [{score.ParceiroDocumento} - {score.ParceiroNome}]");

                // Looks the partner up by document first, so an existing partner is linked instead
                // of being created twice.
                var parceiro = _servicoDeParceiro.ObterPorCnpj(new List<string> { score.ParceiroDocumento }).FirstOrDefault();
                if (parceiro == null)
                {
                    _servicoDeParceiro.Incluir(CriarParceiro(score, convenio));
                    // The new partner's code is found by reading it back by document.
                    parceiro = _servicoDeParceiro.ObterPorCnpj(new List<string> { score.ParceiroDocumento }).FirstOrDefault();
                }

                // Still no partner means the registration did not take effect; the loop stops
                // here, and scores linked earlier in it keep their link.
                if (parceiro == null)
                    throw new Exception($"O parceiro [{score.ParceiroDocumento} - {score.ParceiroNome}] não foi cadastrado no SAP.");

                // The link is written to the stored score, and the in-memory object passed in
                // changes as well.
                score.ParceiroCodigo = parceiro.Codigo;
                _todosOsScores.Atualizar(score);
            }
        }

        public string TestarComunicacao(ConvenioAdminCredito convenio)
        {
            // Uses the same configuration as a consultation, so the test exercises the agreement's
            // current settings.
            ConfigurarIntegracao(convenio);
            return _integracaoAdminCreditoOnline.TestarComunicacaoComWebService();
        }

        /// <summary>
        /// Reads the single registration row of a score; each reader below returns every row stored
        /// under the given score code.
        /// </summary>
        public AdministracaoCreditoScoreCadastro ObterCadastro(int scoreCodigo) => _todosOsCadastros.ObterPor(scoreCodigo);

        /// <summary>
        /// Grouped, the installments of one document become one line with their summed balance and
        /// the earliest due date.
        /// </summary>
        public List<AdministracaoCreditoScoreCobrancaEmAberto> ObterCobrancasEmAberto(int scoreCodigo, bool agrupado = true)
        {
            var cobrancas = _todasAsCobrancasEmAberto.ObterPor(scoreCodigo);
            // Ungrouped, the repository's rows are returned as they came.
            if (!agrupado)
                return cobrancas;

            return cobrancas
                .GroupBy(c => new { c.FilialId, c.TipoDocumento, c.DocumentoId })
                .Select(grupo =>
                {
                    // The earliest row is reused and its SaldoParcela overwritten, so the object
                    // returned is a repository item changed in place.
                    var primeira = grupo.OrderBy(c => c.DataVencimento).First();
                    primeira.SaldoParcela = grupo.Sum(c => c.SaldoParcela);
                    return primeira;
                })
                .ToList();
        }

        public List<AdministracaoCreditoScoreProtesto> ObterProtestos(int scoreCodigo) => _todosOsProtestos.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreDebito> ObterDebitos(int scoreCodigo) => _todosOsDebitos.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreAtividade> ObterAtividade(int scoreCodigo) => _todasAsAtividades.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreEmpresa> ObterEmpresas(int scoreCodigo) => _todasAsEmpresas.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreSocio> ObterSocios(int scoreCodigo) => _todosOsSocios.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreEndereco> ObterEnderecos(int scoreCodigo) => _todosOsEnderecos.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreContato> ObterContatos(int scoreCodigo) => _todosOsContatos.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreUltimaConsulta> ObterUltimasConsultas(int scoreCodigo) => _todasAsUltimasConsultas.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreEmpresasAntecessora> ObterEmpresasAntecessora(int scoreCodigo) => _todasAsEmpresasAntecessoras.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreFaturamentoPositivo> ObterFaturamentoPositivo(int scoreCodigo) => _todosOsFaturamentosPositivos.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreHistoricoDePagamento> ObterHistoricoDePagamentos(int scoreCodigo) => _todosOsHistoricosDePagamento.ObterPor(scoreCodigo);

        /// <summary>
        /// Payment history can be narrowed to one Identificador, the value
        /// ConverterHistoricoDePagamento copies from the answer.
        /// </summary>
        public List<AdministracaoCreditoScoreHistoricoDePagamento> ObterHistoricoDePagamentosPorIdentificadorEScoreId(int identificador, int scoreCodigo) =>
            _todosOsHistoricosDePagamento.ObterPor(identificador, scoreCodigo);

        public List<AdministracaoCreditoScoreParticipacoes> ObterParticipacoes(int scoreCodigo) => _todasAsParticipacoes.ObterPor(scoreCodigo);

        public List<AdministracaoCreditoScoreParticipantes> ObterParticipantesPorParticipacaoEScore(string documentoDaParticipacao, int scoreCodigo) =>
            _todosOsParticipantes.ObterPor(documentoDaParticipacao, scoreCodigo);

        /// <summary>
        /// Adds a filter only when its criterion is set; a filter object with nothing set yields an
        /// empty list.
        /// </summary>
        private List<IFiltroAdministracaoCreditoScore> ObterFiltros(FiltroAdministracaoCreditoScore filtro)
        {
            var filtros = new List<IFiltroAdministracaoCreditoScore>();

            if (!string.IsNullOrEmpty(filtro.ParceiroCodigo))
            {
                // The shared filter's property is overwritten before the filter is added, so a
                // value from an earlier search is never carried over.
                _filtroPorParceiro.ParceiroCodigo = filtro.ParceiroCodigo;
                filtros.Add(_filtroPorParceiro);
            }

            // A zero or negative id means no filter on entity; the agreement check below works the
            // same way.
            if (filtro.EntidadeId > 0)
            {
                _filtroPorEntidade.EntidadeId = filtro.EntidadeId;
                filtros.Add(_filtroPorEntidade);
            }

            if (filtro.ConvenioId > 0)
            {
                _filtroPorConvenio.ConvenioId = filtro.ConvenioId;
                filtros.Add(_filtroPorConvenio);
            }

            // Either bound alone turns the date filter on, and the missing bound is passed as
            // null.
            if (filtro.DataInicio.HasValue || filtro.DataFinal.HasValue)
            {
                _filtroPorData.DataDeInicio = filtro.DataInicio;
                _filtroPorData.DataDeTermino = filtro.DataFinal;
                filtros.Add(_filtroPorData);
            }

            // A null or empty list of risk types leaves risk unfiltered.
            if (filtro.TiposRisco != null && filtro.TiposRisco.Any())
            {
                _filtroPorTipoRisco.TiposRisco = filtro.TiposRisco;
                filtros.Add(_filtroPorTipoRisco);
            }

            if (!string.IsNullOrEmpty(filtro.CpfCnpj))
            {
                _filtroPorCnpj.CpfCnpj = filtro.CpfCnpj;
                filtros.Add(_filtroPorCnpj);
            }

            return filtros;
        }

        /// <summary>
        /// The integration is shared within the scope, so every setting the agreement gives is
        /// written again on each call.
        /// </summary>
        private void ConfigurarIntegracao(ConvenioAdminCredito convenio)
        {
            // VersaoApi feeds CodigoApi; the environment and report type are plain casts of stored
            // integers, with no range check.
            _integracaoAdminCreditoOnline.CodigoApi = convenio.VersaoApi;
            _integracaoAdminCreditoOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi)convenio.TipoAmbienteApi;
            _integracaoAdminCreditoOnline.ChaveAutenticacao1 = convenio.ChaveAutenticacao1Api;
            _integracaoAdminCreditoOnline.ChaveAutenticacao2 = convenio.ChaveAutenticacao2Api;
            _integracaoAdminCreditoOnline.ChaveAutenticacao3 = convenio.ChaveAutenticacao3Api;
            // Token and validity come from the agreement as stored; this method does not refresh
            // them.
            _integracaoAdminCreditoOnline.Token = convenio.TokenApi;
            _integracaoAdminCreditoOnline.ValidadeToken = convenio.ValidadeTokenApi;
            _integracaoAdminCreditoOnline.WsUriRegistro = convenio.UrlProcessoApi;
            _integracaoAdminCreditoOnline.WsUriToken = convenio.UrlTokenApi;
            _integracaoAdminCreditoOnline.TipoRelatorio = (TipoRelatorioEnum)convenio.TipoRelatorio;
        }

        /// <summary>
        /// Carries the partner's code and CPF/CNPJ. The debtor name prefers RazaoSocial and falls
        /// back to Nome when RazaoSocial is null or empty, and the inscription type follows
        /// PessoaFisica.
        /// </summary>
        private static TransacaoAnaliseCredito CriarTransacao(Parceiro parceiro) => new TransacaoAnaliseCredito
        {
            ParceiroCodigo = parceiro.Codigo,
            InscricaoSacado = parceiro.CpfCnpj,
            Sacado = new EntidadeBancaria
            {
                Nome = string.IsNullOrEmpty(parceiro.RazaoSocial) ? parceiro.Nome : parceiro.RazaoSocial,
                CnpjCpf = parceiro.CpfCnpj,
                TipoDeInscricao = parceiro.PessoaFisica ? EnumTipoDeInscricaoGenerico.Cpf : EnumTipoDeInscricaoGenerico.Cnpj,
                EnderecoDeEmail = parceiro.Email,
                Telefone = parceiro.Telefone1
            }
        };

        /// <summary>
        /// Stores the answer and each of its parts under the new score's code.
        /// </summary>
        private AdministracaoCreditoScore Salvar(AnaliseCreditoScore analise, ConvenioAdminCredito convenio)
        {
            // User, agreement code and entity come from the caller's context; the rest copies the
            // answer, with Mensagem stored as Observacoes and the risk enum stored as an int.
            var score = new AdministracaoCreditoScore
            {
                Usuario = _usuarioConectado.UserName,
                ConvenioId = convenio.Codigo,
                EntidadeId = convenio.EntidadeId,
                ParceiroCodigo = analise.ParceiroCodigo,
                ParceiroNome = analise.ParceiroNome,
                ParceiroDocumento = analise.ParceiroDocumento,
                DataFundacao = analise.DataFundacao,
                PessoaFisica = analise.PessoaFisica,
                DataConsulta = analise.DataConsulta,
                Produto = analise.Produto,
                Funcionalidade = analise.Funcionalidade,
                ScorePontos = analise.Pontos,
                Protocolo = analise.Protocolo,
                Classe = analise.Classe,
                TipoRiscoCredito = (int)analise.Risco,
                RiscoCreditoDescricao = analise.RiscoDescricao,
                Observacoes = analise.Mensagem,
                RendaPresumida = analise.RendaPresumida,
                Acoes = analise.Acoes,
                ScoreLimiteDeCredito = analise.ScoreLimiteDeCredito,
                MensagemLimiteDeCredito = analise.MensagemLimiteDeCredito,
                JsonDeRetorno = analise.JsonDeRetorno
            };
            // Inserted first because every detail row needs the identity this insert returns.
            score.Codigo = _todosOsScores.Incluir(score);
            var codigo = score.Codigo;

            // Without registration data, the score's Cadastro stays null.
            if (analise.DadosCadastro != null)
            {
                score.Cadastro = ConverterCadastro(analise.DadosCadastro, codigo);
                _todosOsCadastros.Incluir(score.Cadastro);
            }

            // Each list is converted with the new code and inserted in one batch; the lists are
            // also kept on the score, where CriarParceiro reads contacts and addresses.
            score.Protestos = Incluir(analise.Protestos, o => ConverterProtesto(o, codigo), _todosOsProtestos.Incluir);
            score.Debitos = Incluir(analise.Debitos, o => ConverterDebito(o, codigo), _todosOsDebitos.Incluir);
            score.UltimasConsultas = Incluir(analise.UltimasConsultas, o => ConverterUltimaConsulta(o, codigo), _todasAsUltimasConsultas.Incluir);
            score.Atividades = Incluir(analise.Cnaes, o => ConverterAtividade(o, codigo), _todasAsAtividades.Incluir);
            score.Contatos = Incluir(analise.Contatos, o => ConverterContato(o, codigo), _todosOsContatos.Incluir);
            score.Enderecos = Incluir(analise.Enderecos, o => ConverterEndereco(o, codigo), _todosOsEnderecos.Incluir);
            score.Socios = Incluir(analise.Socios, o => ConverterSocio(o, codigo), _todosOsSocios.Incluir);
            score.Empresas = Incluir(analise.Empresas, o => ConverterEmpresa(o, codigo), _todasAsEmpresas.Incluir);
            score.EmpresasAntecessoras = Incluir(analise.EmpresasAntecessoras, o => ConverterEmpresaAntecessora(o, codigo), _todasAsEmpresasAntecessoras.Incluir);
            score.FaturamentoPositivo = Incluir(analise.FaturamentoPositivos, o => ConverterFaturamentoPositivo(o, codigo), _todosOsFaturamentosPositivos.Incluir);
            score.HistoricoDePagamento = Incluir(analise.HistoricoDePagamentos, o => ConverterHistoricoDePagamento(o, codigo), _todosOsHistoricosDePagamento.Incluir);
            // Participations and participants are stored but not kept on the returned score, which
            // has no property for them.
            Incluir(analise.Participacoes, o => ConverterParticipacao(o, codigo), _todasAsParticipacoes.Incluir);
            Incluir(analise.Participantes, o => ConverterParticipante(o, codigo), _todosOsParticipantes.Incluir);

            return score;
        }

        /// <summary>
        /// A null source counts as empty, the insert is skipped for an empty list, and the
        /// converted list, never null, is returned.
        /// </summary>
        private static List<TDestino> Incluir<TOrigem, TDestino>(List<TOrigem> origem, Func<TOrigem, TDestino> converter, Action<List<TDestino>> incluir)
        {
            var itens = (origem ?? new List<TOrigem>()).Select(converter).ToList();
            if (itens.Any())
                incluir(itens);

            return itens;
        }

        /// <summary>
        /// Reads Cadastro, Contatos and Enderecos from the object, not from storage, so they must
        /// already be filled on the score passed in. Phone and e-mail may come from different
        /// contacts, each the first with that value set.
        /// </summary>
        private static Parceiro CriarParceiro(AdministracaoCreditoScore score, ConvenioAdminCredito convenio)
        {
            // Always created as a customer, with the consulted name used as both name and
            // corporate name.
            var parceiro = new Parceiro
            {
                Nome = score.ParceiroNome,
                RazaoSocial = score.ParceiroNome,
                NomeFantasia = score.Cadastro?.NomeFantasia,
                CpfCnpj = score.ParceiroDocumento,
                PessoaFisica = score.PessoaFisica,
                TipoDeParceiro = TipoDeParceiro.Cliente,
                Telefone1 = score.Contatos.FirstOrDefault(c => !string.IsNullOrEmpty(c.Telefone))?.Telefone,
                Email = score.Contatos.FirstOrDefault(c => !string.IsNullOrEmpty(c.Email))?.Email
            };

            // Only the first address is used, and it is added twice, once under each name and
            // type; a company with no address gets no address at all.
            var endereco = score.Enderecos.FirstOrDefault();
            if (endereco != null)
            {
                parceiro.Enderecos.Add(CriarEndereco(endereco, convenio.EnderecoDeEntrega, TipoDeEnderecoDeEntrega));
                parceiro.Enderecos.Add(CriarEndereco(endereco, convenio.EnderecoDeCobranca, TipoDeEnderecoDeCobranca));
            }

            return parceiro;
        }

        /// <summary>
        /// Copies the address field by field, with Uf stored as Estado; the name and type come from
        /// the caller.
        /// </summary>
        private static EnderecoDoParceiro CriarEndereco(AdministracaoCreditoScoreEndereco endereco, string nomeDoEndereco, string tipoDoEndereco) => new EnderecoDoParceiro
        {
            CodigoDoEndereco = nomeDoEndereco,
            CodigoDoTipoDeEndereco = tipoDoEndereco,
            TipoDeLogradouro = endereco.TipoLogradouro,
            Logradouro = endereco.Logradouro,
            Numero = endereco.Numero,
            Complemento = endereco.Complemento,
            Bairro = endereco.Bairro,
            Cidade = endereco.Cidade,
            Estado = endereco.Uf,
            Cep = endereco.Cep
        };

        /// <summary>
        /// Each converter copies fields one to one and stamps the score code, which links the row
        /// to its score.
        /// </summary>
        private static AdministracaoCreditoScoreCadastro ConverterCadastro(AnaliseCreditoScoreCadastro origem, int scoreCodigo) => new AdministracaoCreditoScoreCadastro
        {
            ScoreCodigo = scoreCodigo,
            NomeFantasia = origem.NomeFantasia,
            DataNascimento = origem.DataNascimento,
            Idade = origem.Idade,
            Sexo = origem.Sexo,
            ObitoProvavel = origem.ObitoProvavel,
            Rg = origem.Rg,
            UfRg = origem.UfRg,
            SituacaoCadastral = origem.SituacaoCadastral,
            DataSituacaoCadastral = origem.DataSituacaoCadastral,
            PorteEmpresa = origem.PorteEmpresa,
            NaturezaJuridica = origem.NaturezaJuridica,
            Site = origem.Site,
            QuantidadeFuncionarios = origem.QuantidadeFuncionarios,
            NomeMae = origem.NomeMae,
            CpfMae = origem.CpfMae
        };

        private static AdministracaoCreditoScoreProtesto ConverterProtesto(AnaliseCreditoScoreProtesto origem, int scoreCodigo) => new AdministracaoCreditoScoreProtesto
        {
            ScoreCodigo = scoreCodigo,
            Data = origem.Data,
            Uf = origem.Uf,
            Cidade = origem.Cidade,
            Cartorio = origem.Cartorio,
            Valor = origem.Valor
        };

        private static AdministracaoCreditoScoreDebito ConverterDebito(AnaliseCreditoScoreDebito origem, int scoreCodigo) => new AdministracaoCreditoScoreDebito
        {
            ScoreCodigo = scoreCodigo,
            Contrato = origem.Contrato,
            TipoDebito = origem.TipoDebito,
            Valor = origem.Valor,
            DataInclusao = origem.DataInclusao,
            DataVencimento = origem.DataVencimento,
            Uf = origem.Uf,
            Cidade = origem.Cidade,
            Credor = origem.Credor
        };

        private static AdministracaoCreditoScoreUltimaConsulta ConverterUltimaConsulta(AnaliseCreditoScoreConsulta origem, int scoreCodigo) => new AdministracaoCreditoScoreUltimaConsulta
        {
            ScoreCodigo = scoreCodigo,
            DataOcorrencia = origem.DataOcorrencia,
            Consultante = origem.Consultante,
            NomeDoConsultante = origem.NomeDoConsultante
        };

        /// <summary>
        /// Activities come from the answer's Cnaes list.
        /// </summary>
        private static AdministracaoCreditoScoreAtividade ConverterAtividade(AnaliseCreditoScoreCnae origem, int scoreCodigo) => new AdministracaoCreditoScoreAtividade
        {
            ScoreCodigo = scoreCodigo,
            Cnae = origem.Cnae,
            Principal = origem.Principal,
            Descricao = origem.Descricao,
            Grupo = origem.Grupo
        };

        /// <summary>
        /// Numero becomes Telefone, the contact type enum is stored as an int, and NaoPerturbe goes
        /// into NaoPertube.
        /// </summary>
        private static AdministracaoCreditoScoreContato ConverterContato(AnaliseCreditoScoreContato origem, int scoreCodigo) => new AdministracaoCreditoScoreContato
        {
            ScoreCodigo = scoreCodigo,
            Telefone = origem.Numero,
            TipoContato = (int)origem.Tipo,
            Relacao = origem.Relacao,
            NaoPertube = origem.NaoPerturbe,
            UltimoContato = origem.UltimoContato,
            WhatsApp = origem.WhatsApp,
            Email = origem.Email
        };

        /// <summary>
        /// Latitude, longitude and the responsible person are kept here, but CriarEndereco does not
        /// copy them onto a partner address.
        /// </summary>
        private static AdministracaoCreditoScoreEndereco ConverterEndereco(AnaliseCreditoScoreEndereco origem, int scoreCodigo) => new AdministracaoCreditoScoreEndereco
        {
            ScoreCodigo = scoreCodigo,
            TipoLogradouro = origem.TipoLogradouro,
            Logradouro = origem.Logradouro,
            Numero = origem.Numero,
            Complemento = origem.Complemento,
            Bairro = origem.Bairro,
            Cidade = origem.Cidade,
            Uf = origem.Uf,
            Cep = origem.Cep,
            Latitude = origem.Latitude,
            Longitude = origem.Longitude,
            Responsavel = origem.Responsavel
        };

        private static AdministracaoCreditoScoreSocio ConverterSocio(AnaliseCreditoScoreSocio origem, int scoreCodigo) => new AdministracaoCreditoScoreSocio
        {
            ScoreCodigo = scoreCodigo,
            Documento = origem.Documento,
            NomeOuRazaoSocial = origem.NomeOuRazaoSocial,
            DataEntrada = origem.DataEntrada,
            Nacionalidade = origem.Nacionalidade,
            CapitalVotante = origem.CapitalVotante,
            CapitalTotal = origem.CapitalTotal,
            Telefone = origem.Telefone
        };

        private static AdministracaoCreditoScoreEmpresa ConverterEmpresa(AnaliseCreditoScoreEmpresa origem, int scoreCodigo) => new AdministracaoCreditoScoreEmpresa
        {
            ScoreCodigo = scoreCodigo,
            Cnpj = origem.Cnpj,
            RazaoSocial = origem.RazaoSocial,
            Cargo = origem.Cargo,
            DataEntrada = origem.DataEntrada,
            Nacionalidade = origem.Nacionalidade,
            EstadoCivil = origem.EstadoCivil,
            DataInicioMandato = origem.DataInicioMandato,
            DataFimMandato = origem.DataFimMandato
        };

        private static AdministracaoCreditoScoreEmpresasAntecessora ConverterEmpresaAntecessora(AnaliseCreditoScoreEmpresasAntecessoras origem, int scoreCodigo) => new AdministracaoCreditoScoreEmpresasAntecessora
        {
            ScoreCodigo = scoreCodigo,
            NomeDaEmpresa = origem.NomeDaEmpresa,
            Data = origem.Data,
            CodigoNaturezaJuridica = origem.CodigoNaturezaJuridica
        };

        private static AdministracaoCreditoScoreFaturamentoPositivo ConverterFaturamentoPositivo(AnaliseCreditoScoreFaturamentoPositivo origem, int scoreCodigo) => new AdministracaoCreditoScoreFaturamentoPositivo
        {
            ScoreCodigo = scoreCodigo,
            Score = origem.Score,
            Modelo = origem.Modelo,
            ValorEmMilhares = origem.ValorEmMilhares,
            PontuacaoDe = origem.PontuacaoDe,
            PontuacaoAte = origem.PontuacaoAte
        };

        /// <summary>
        /// The participation's Documento pairs with the DocumentoDaParticipacao of participants,
        /// the key that ObterParticipantesPorParticipacaoEScore is given.
        /// </summary>
        private static AdministracaoCreditoScoreParticipacoes ConverterParticipacao(AnaliseCreditoParticipacoes origem, int scoreCodigo) => new AdministracaoCreditoScoreParticipacoes
        {
            ScoreCodigo = scoreCodigo,
            Documento = origem.Documento,
            NomeDaParticipacao = origem.NomeDaParticipacao,
            StatusDaEmpresa = origem.StatusDaEmpresa,
            CodigoDaPracaDaEmpresa = origem.CodigoDaPracaDaEmpresa,
            IndicatorDeNegativo = origem.IndicatorDeNegativo,
            DataDeAtualizacao = origem.DataDeAtualizacao,
            PercentualTotalDosParticipantes = origem.PercentualTotalDosParticipantes,
            NumeroDeParticipantes = origem.NumeroDeParticipantes,
            CidadeDaEmpresa = origem.CidadeDaEmpresa,
            EstadoDaEmpresa = origem.EstadoDaEmpresa
        };

        private static AdministracaoCreditoScoreParticipantes ConverterParticipante(AnaliseCreditoParticipantes origem, int scoreCodigo) => new AdministracaoCreditoScoreParticipantes
        {
            ScoreCodigo = scoreCodigo,
            DocumentoDaParticipacao = origem.DocumentoDaParticipacao,
            NomeDaParticipacao = origem.NomeDaParticipacao,
            DocumentoDoParticipante = origem.DocumentoDoParticipante,
            NomeDoParticipante = origem.NomeDoParticipante,
            TipoDoParticipante = origem.TipoDoParticipante,
            PercentualDeParticipacaoDoParticipante = origem.PercentualDeParticipacaoDoParticipante,
            IndicatorDeNegativo = origem.IndicatorDeNegativo,
            StatusDoParticipante = origem.StatusDoParticipante
        };

        /// <summary>
        /// Identificador is kept so history rows can be read back by identifier within a score.
        /// </summary>
        private static AdministracaoCreditoScoreHistoricoDePagamento ConverterHistoricoDePagamento(AnaliseCreditoHistoricoDePagamento origem, int scoreCodigo) => new AdministracaoCreditoScoreHistoricoDePagamento
        {
            ScoreCodigo = scoreCodigo,
            Identificador = origem.Identificador,
            Tipo = origem.Tipo,
            Emprestimos = origem.Emprestimos,
            Financiamentos = origem.Financiamentos,
            CartoesDeCredito = origem.CartoesDeCredito,
            ContasDeConsumo = origem.ContasDeConsumo,
            Consorcio = origem.Consorcio,
            OutrasOperacoes = origem.OutrasOperacoes
        };
    }
}
