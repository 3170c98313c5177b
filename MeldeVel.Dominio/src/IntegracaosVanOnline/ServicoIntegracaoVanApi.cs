/*
 * Sends bank remittance files to a VAN through its API and downloads return, DDA, statement and
 * backup files from it, recording each attempt as an integration history with its per-request API
 * traces. Every operation first loads VAN credentials and account data into the one injected
 * IIntegracaoVanOnline through PreencherIntegracaoVanOnline, clears its ArquivosVan, calls
 * ProcessarNoWebService, and then reads the per-file outcome from ArquivoVan objects on that same
 * instance, so two operations must not run at once on one service object. Outcomes go through
 * ObterHistoricoIntegracaoApi into Salvar, which writes each history and its return rows inside
 * one transaction scope. ChamadoPeloServico changes the recorded user and suppresses the combined
 * exception at the end of ProcessarRetorno and ProcessarBaixaDeBackup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.IntegracaosVanOnline.Enums;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;
using MeldeVel.Dominio.IntegracaosVanOnline.Layouts;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;

using MeldeVel.Infra.Tipos.Extensoes;
using Servico = MeldeVel.Dominio.Arquivos.IServicoDeArquivo;

namespace MeldeVel.Dominio.IntegracaosVanOnline
{
    public class ServicoIntegracaoVanApi : IServicoIntegracaoVanApi
    {
        /// <summary>
        /// Repository for the history records: read by id or by filter list in the ObterPor
        /// overloads, and written by Salvar through Atualizar for records that already have an id
        /// and Incluir for new ones.
        /// </summary>
        private readonly ITodosOsHistoricoIntegracaoVanApi _todosOsHistoricoIntegracaoVanApi;
        /// <summary>
        /// These five filter objects are single injected instances, not built per query.
        /// ObterFiltros sets their properties and returns them, so a later ObterFiltros call on the
        /// same service overwrites the values seen by any list returned earlier.
        /// </summary>
        private readonly IFiltroHistoricoIntegracaoVanApiPorBanco _filtroHistoricoIntegracaoVanApiPorBanco;
        private readonly IFiltroHistoricoIntegracaoVanApiPorProcesso _filtroHistoricoIntegracaoVanApiPorProcesso;
        private readonly IFiltroHistoricoIntegracaoVanApiPorStatus _filtroHistoricoIntegracaoVanApiPorStatus;
        private readonly IFiltroHistoricoIntegracaoVanApiPorDataArquivo _filtroHistoricoIntegracaoVanApiPorDataArquivo;
        private readonly IFiltroHistoricoIntegracaoVanApiPorDataProcesso _filtroHistoricoIntegracaoVanApiPorDataProcesso;
        private readonly Servico _servicoDeArquivo;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        /// <summary>
        /// Shared, stateful integration object. Each caller overwrites its settings through
        /// PreencherIntegracaoVanOnline and clears ArquivosVan before calling
        /// ProcessarNoWebService, then reads the results back from it, so its contents belong only
        /// to the call in progress.
        /// </summary>
        private readonly IIntegracaoVanOnline _integracaoVanOnline;
        private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly IFabricaDeOrigemIntegracaoVanApi _fabricaDeOrigemIntegracaoVanApi;
        private readonly IControleDeTransacao _controleDeTransacao;
        /// <summary>
        /// Receives the send and receive trace rows of each history; GravarHistoricoRetornoVanApi
        /// inserts them after stamping them with their parent history id.
        /// </summary>
        private readonly ITodosHistoricoIntegracaoVanRetornoApi _todosHistoricoIntegracaoVanRetornoApi;
        private readonly Comum.IInformacoesAmbiente _informacoesAmbiente;
        /// <summary>
        /// When true, histories are stamped with the machine name instead of the logged-in user,
        /// and ProcessarRetorno and ProcessarBaixaDeBackup return normally instead of throwing the
        /// joined error list; individual messages then reach only LogErroServico.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }
        /// <summary>
        /// Null until ProcessarRetornoAutomatico assigns it, and every use is null-conditional, so
        /// calls made before that write no log. Once assigned, it stays in place for any later call
        /// on the same instance.
        /// </summary>
        private Action<String, object> LogErroServico { get; set; }
        public ServicoIntegracaoVanApi(ITodosOsHistoricoIntegracaoVanApi todosOsHistoricoIntegracaoVanApi,
                                       IFiltroHistoricoIntegracaoVanApiPorBanco filtroHistoricoIntegracaoVanApiPorBanco,
                                       IFiltroHistoricoIntegracaoVanApiPorProcesso filtroHistoricoIntegracaoVanApiPorProcesso,
                                       IFiltroHistoricoIntegracaoVanApiPorStatus filtroHistoricoIntegracaoVanApiPorStatus,
                                       IFiltroHistoricoIntegracaoVanApiPorDataArquivo filtroHistoricoIntegracaoVanApiPorDataArquivo,
                                       IFiltroHistoricoIntegracaoVanApiPorDataProcesso filtroHistoricoIntegracaoVanApiPorDataProcesso,
                                       IServicoDeArquivo servicoDeArquivo,
                                       IServicoDeInfraArquivo servicoDeInfraArquivo,
                                       IIntegracaoVanOnline integracaoVanOnline,
                                       IServicoVanOnlineApi servicoVanOnlineApi,
                                       IUsuarioConectado usuarioConectado,
                                       IServicoDeContratoBancario servicoDeContratoBancario,
                                       IServicoDoContrato servicoDoContrato,
                                       IFabricaDeOrigemIntegracaoVanApi fabricaDeOrigemIntegracaoVanApi,
                                       IControleDeTransacao controleDeTransacao,
                                       ITodosHistoricoIntegracaoVanRetornoApi todosHistoricoIntegracaoVanRetornoApi,
                                       Comum.IInformacoesAmbiente informacoesAmbiente)
        {
            _todosOsHistoricoIntegracaoVanApi = todosOsHistoricoIntegracaoVanApi;
            _filtroHistoricoIntegracaoVanApiPorBanco = filtroHistoricoIntegracaoVanApiPorBanco;
            _filtroHistoricoIntegracaoVanApiPorProcesso = filtroHistoricoIntegracaoVanApiPorProcesso;
            _filtroHistoricoIntegracaoVanApiPorStatus = filtroHistoricoIntegracaoVanApiPorStatus;
            _filtroHistoricoIntegracaoVanApiPorDataArquivo = filtroHistoricoIntegracaoVanApiPorDataArquivo;
            _filtroHistoricoIntegracaoVanApiPorDataProcesso = filtroHistoricoIntegracaoVanApiPorDataProcesso;
            _servicoDeArquivo = servicoDeArquivo;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _integracaoVanOnline = integracaoVanOnline;
            _servicoVanOnlineApi = servicoVanOnlineApi;
            _usuarioConectado = usuarioConectado;
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _servicoDoContrato = servicoDoContrato;
            _fabricaDeOrigemIntegracaoVanApi = fabricaDeOrigemIntegracaoVanApi;
            _controleDeTransacao = controleDeTransacao;
            _todosHistoricoIntegracaoVanRetornoApi = todosHistoricoIntegracaoVanRetornoApi;
            _informacoesAmbiente = informacoesAmbiente;
        }

        /// <summary>
        /// Picks the name stored in Usuario on each history: with ChamadoPeloServico set and a
        /// machine named SRV01 the result is "SERVICO - SRV01"; otherwise it is the connected
        /// user's UserName.
        /// </summary>
        private string ObterUsuarioDoProcesso()
        {
            return ChamadoPeloServico ? $"SERVICO - {_informacoesAmbiente.NomeMaquina}" : _usuarioConectado.UserName;
        }

        /// <summary>
        /// Loads one history and attaches its file content only when comArquivo is true, which
        /// saves the file lookup for callers that need only the record's fields.
        /// </summary>
        public HistoricoIntegracaoVanApi ObterPor(int id, bool comArquivo = false)
        {
            var historico = _todosOsHistoricoIntegracaoVanApi.ObterPor(id);
            if (!comArquivo) return historico;
            historico.Arquivo = _servicoDeArquivo.ObterPor(historico.ArquivoId);
            return historico;
        }
        /// <summary>
        /// Turns the search form into filter objects and hands the whole array to the repository,
        /// which applies them in one query.
        /// </summary>
        public List<HistoricoIntegracaoVanApi> ObterPor(FiltroHistoricoIntegracaoVanApi filtro)
        {
            var filtros = ObterFiltros(filtro);
            return _todosOsHistoricoIntegracaoVanApi.ObterPor(filtros.ToArray());
        }

        /// <summary>
        /// Bank, process and status filters are added only when those fields carry a value, while
        /// both date-range filters are always added with whatever dates the form holds; how unset
        /// dates behave is decided by those filter classes.
        /// </summary>
        private List<IFiltroHistoricoIntegracaoVanApi> ObterFiltros(FiltroHistoricoIntegracaoVanApi filtro)
        {
            var filtros = new List<IFiltroHistoricoIntegracaoVanApi>();
            // A bank made only of spaces passes this check and is trimmed to an empty code, so the
            // bank filter is still added for it.
            if (!string.IsNullOrEmpty(filtro.Banco))
            {
                _filtroHistoricoIntegracaoVanApiPorBanco.BancoCodigo = filtro.Banco?.Trim();
                filtros.Add(_filtroHistoricoIntegracaoVanApiPorBanco);
            }
            // A ProcessoVan equal to zero (after the To<int> conversion on the literal) means no
            // process restriction.
            if (filtro.ProcessoVan != 0.To<int>())
            {
                _filtroHistoricoIntegracaoVanApiPorProcesso.ProcessoVan = filtro.ProcessoVan;
                filtros.Add(_filtroHistoricoIntegracaoVanApiPorProcesso);
            }
            // Status is an enum; its zero value means "any status", and any other value is passed
            // on as its integer code.
            if (filtro.Status != 0)
            {
                _filtroHistoricoIntegracaoVanApiPorStatus.Status = (int)filtro.Status;
                filtros.Add(_filtroHistoricoIntegracaoVanApiPorStatus);
            }
            _filtroHistoricoIntegracaoVanApiPorDataArquivo.DataDeInicio = filtro.DataArquivoIni;
            _filtroHistoricoIntegracaoVanApiPorDataArquivo.DataDeTermino = filtro.DataArquivoFin;
            filtros.Add(_filtroHistoricoIntegracaoVanApiPorDataArquivo);
            _filtroHistoricoIntegracaoVanApiPorDataProcesso.DataDeInicio = filtro.DataProcessoIni;
            _filtroHistoricoIntegracaoVanApiPorDataProcesso.DataDeTermino = filtro.DataProcessoFin;
            filtros.Add(_filtroHistoricoIntegracaoVanApiPorDataProcesso);
            return filtros;
        }

        /// <summary>
        /// Writes a batch of histories inside one transaction scope. For each history the parent
        /// row is written first, because its id is needed to link the return rows written right
        /// after it.
        /// </summary>
        private void Salvar(List<HistoricoIntegracaoVanApi> historicosIntegracaoVan)
        {
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                historicosIntegracaoVan.ForEach(historico =>
                    {
                        // A positive Id marks a history already in the database, so it is updated
                        // and its existing id links the new return rows; otherwise Incluir returns
                        // the new id, which is used instead.
                        if (historico.Id > 0)
                        {
                            _todosOsHistoricoIntegracaoVanApi.Atualizar(new List<HistoricoIntegracaoVanApi> { historico });
                            GravarHistoricoRetornoVanApi(historico, historico.Id);
                        }
                        else
                        {
                            var id = _todosOsHistoricoIntegracaoVanApi.Incluir(historico);
                            GravarHistoricoRetornoVanApi(historico, id);
                        }
                    });
                // Complete is reached only after every history and all its return rows were
                // written; an exception from any of them leaves the using block before this line.
                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Stamps every trace row with the parent id before inserting them, so rows built with a
        /// placeholder id, or with none, end up pointing at the record Salvar just wrote.
        /// </summary>
        private void GravarHistoricoRetornoVanApi(HistoricoIntegracaoVanApi historico, int id)
        {
            historico.HistoricoRetornosApi.ForEach(r => r.HistoricoIntegracaoId = id);
            _todosHistoricoIntegracaoVanRetornoApi.Incluir(historico.HistoricoRetornosApi);
        }

        /// <summary>
        ///1 - Cobrança 
        ///3 - Pagamentos
        ///Não envia DDA e extratos
        /// </summary>
        public void ProcessarEnvio(List<HistoricoIntegracaoVanApi> historicoIntegracaoVanApis, Action<int, int, string> barraDeProgresso = null)
        {
            // Histories that are not Pendente are dropped, and the rest are grouped by process and
            // contract. Example: A and B are pending cobrança for contract 7, C is pending
            // pagamento for contract 7, and D is processed cobrança for contract 7; D is dropped,
            // giving groups {EnvioCobranca,7}:[A,B] and {EnvioPagamento,7}:[C].
            var listaProcessoVan = new List<ProcessoVanEnum> { ProcessoVanEnum.EnvioCobranca, ProcessoVanEnum.EnvioPagamento };
            var processos = historicoIntegracaoVanApis.Where(x => listaProcessoVan.Contains(x.ProcessoVanEnum) && x.StatusEnum == StatusProcessamentoVanEnum.Pendente)
                                                      .GroupBy(x => new { x.ProcessoVanEnum, x.ContratoId }).ToList();
            // Contract ids are split by process because cobrança contracts and payment contracts
            // are loaded from two different services, each in a single call.
            var codigosCobranca = processos.Where(x => x.Key.ProcessoVanEnum == ProcessoVanEnum.EnvioCobranca).Select(x => x.Key.ContratoId).ToList();
            var codigosPagamentos = processos.Where(x => x.Key.ProcessoVanEnum == ProcessoVanEnum.EnvioPagamento).Select(x => x.Key.ContratoId).ToList();
            var contratosCobranca = _servicoDeContratoBancario.ObterPor(codigosCobranca, true, false);
            var contratosDePagamento = _servicoDoContrato.ObterPor(codigosPagamentos.ToArray(), false);
            // VAN codes from both contract kinds are merged so every VAN needed by the batch is
            // fetched in one call; each group then finds its VAN by Id with FirstOrDefault, so
            // repeated codes do no harm.
            var vansCallBackCode = contratosCobranca.Select(x => x.VanApiCodigo).ToList();
            vansCallBackCode.AddRange(contratosDePagamento.Select(x => x.VanApiCodigo));
            var listaVanOnlineApi = _servicoVanOnlineApi.ObterPor(vansCallBackCode);
            // The progress total here is the number of groups, while the calls inside each group
            // report against that group's history count, so the bar is rescaled as groups are
            // processed.
            barraDeProgresso?.Invoke(0, processos.Count, $"Iniciando o processamento de Envio de arquivos para as VANs..Aguarde..");
            foreach (var grupo in processos)
            {
                if (grupo.Key.ProcessoVanEnum == ProcessoVanEnum.EnvioCobranca)
                {
                    var progressoAtual = 0;
                    // If the contract is not found, contratoCobranca is null and the VAN lookup
                    // yields null too. The overload then fails on its first line, before its own
                    // try, and that exception ends the loop for the remaining groups.
                    var contratoCobranca = contratosCobranca.FirstOrDefault(x => x.Codigo == grupo.Key.ContratoId);
                    var vanOnlineApi = listaVanOnlineApi.FirstOrDefault(x => x.Id == contratoCobranca?.VanApiCodigo);
                    var historicos = grupo.ToList();
                    // Files of the whole group are fetched in one call and then matched to each
                    // history by ArquivoId. Each history is sent on its own and passed to the
                    // overload, so its existing record is updated rather than duplicated.
                    var arquivosDosHistoricos = _servicoDeArquivo.ObterTodosPor(historicos.Select(x => x.ArquivoId).ToList());
                    historicos.ForEach(hist =>
                    {
                        progressoAtual++;
                        barraDeProgresso?.Invoke(progressoAtual, historicos.Count, $"Enviando o arquivo de cobrança [{hist.NomeDoArquivo}], para a VAN [{vanOnlineApi?.DescricaoApi}] ..Aguarde..");
                        var arquivos = arquivosDosHistoricos.Where(x => x.Id == hist.ArquivoId).ToList();
                        ProcessarEnvio(contratoCobranca, arquivos, vanOnlineApi, hist, barraDeProgresso);
                    });
                }
                else
                {
                    // Payment branch: same steps as cobrança, but the contract comes from the
                    // payment contract service, and the call resolves to the overload taking
                    // ContratoBancarioDePagamento.
                    var progressoAtual = 0;
                    var contratoDePagamento = contratosDePagamento.FirstOrDefault(x => x.Codigo == grupo.Key.ContratoId);
                    var vanOnlineApi = listaVanOnlineApi.FirstOrDefault(x => x.Id == contratoDePagamento?.VanApiCodigo);
                    var historicos = grupo.ToList();
                    var arquivosDosHistoricos = _servicoDeArquivo.ObterTodosPor(historicos.Select(x => x.ArquivoId).ToList());
                    historicos.ForEach(hist =>
                    {
                        progressoAtual++;
                        barraDeProgresso?.Invoke(progressoAtual, historicos.Count, $"Enviando o arquivo de Pagamento [{hist.NomeDoArquivo}], para a VAN [{vanOnlineApi?.DescricaoApi}] ..Aguarde..");
                        var arquivos = arquivosDosHistoricos.Where(x => x.Id == hist.ArquivoId).ToList();
                        ProcessarEnvio(contratoDePagamento, arquivos, vanOnlineApi, hist, barraDeProgresso);
                    });
                }
            }
        }

        /// <summary>
        /// Sends cobrança files and returns a pair (error flag, log message). Without
        /// historicoIntegracaoVanApi it creates one new history per file; with it, it rewrites a
        /// copy of that record. When the send throws, histories are saved as Pendente, so the batch
        /// ProcessarEnvio will pick them up again.
        /// </summary>
        public Tuple<bool, string> ProcessarEnvio(ContratoBancario contrato, List<Arquivo> arquivos, VanOnlineApi vanOnlineApi = null, HistoricoIntegracaoVanApi historicoIntegracaoVanApi = null, Action<int, int, string> barraDeProgresso = null)
        {
            // This check and the VAN lookup run before the try, so these failures propagate to the
            // caller and no history is recorded for them.
            if (!contrato.IntegracaoVanApi) throw new Exception($"Contrato de Cobrança Nº [{contrato.Codigo}] não configurado para Integração com VAN por API");
            vanOnlineApi = vanOnlineApi ?? _servicoVanOnlineApi.ObterPor(contrato.VanApiCodigo);
            if (vanOnlineApi == null)
            {
                throw new Exception($"A VAN de Codigo [{contrato.VanApiCodigo}], Contrato de Cobrança Nº [{contrato.Codigo}] encontrada para integração via API");
            }
            // Must run before ConverteArquivoEmArquivoVan, which copies ProcessoVan, bank, agency
            // and account from the integration object into each ArquivoVan. Both dates are today
            // because a send has no query period.
            PreencherIntegracaoVanOnline(vanOnlineApi, _integracaoVanOnline, ProcessoVanEnum.EnvioCobranca, contrato.BancoNumero, contrato.Agencia, contrato.Conta, DateTime.Today, DateTime.Today);
            // Declared outside the try because the final return uses it. The try always returns on
            // its own, so that last line is reached only after the catch has run.
            string ln;
            // Temp files are written outside the try: if writing one fails, the exception reaches
            // the caller with no history saved and no temp files removed.
            var arquivosVan = ConverteArquivoEmArquivoVan(_integracaoVanOnline, arquivos);
            List<HistoricoIntegracaoVanApi> historicos;
            try
            {
                barraDeProgresso?.Invoke(0, 1, $"Enviando o(s) arquivo(s) para a VAN [{vanOnlineApi.DescricaoApi}], Aguarde...");
                // Clears results left on the shared integration object by an earlier call so they
                // cannot mix with this send.
                _integracaoVanOnline.ArquivosVan.Clear();
                // The outcome of each file (ErroNoProcesso, MensagemErro, DadosArquivoApi) is read
                // afterwards from these same ArquivoVan objects, not from a return value.
                _integracaoVanOnline.ProcessarNoWebService(arquivosVan);
                // When the VAN is set to keep its token, the token and expiry obtained during the
                // call are stored, so the next PreencherIntegracaoVanOnline for this VAN starts
                // from the refreshed token.
                if (vanOnlineApi.IntegracaoVanOnlineApi.ExibirGravarValidadeToken)
                {
                    vanOnlineApi.ValidadeTokenApi = _integracaoVanOnline.ValidadeToken;
                    vanOnlineApi.TokenApi = _integracaoVanOnline.Token;
                    _servicoVanOnlineApi.AtualizarToken(vanOnlineApi);
                }
                historicos = new List<HistoricoIntegracaoVanApi>();
                if (historicoIntegracaoVanApi == null)
                {
                    // New histories are marked Processado even for files whose ErroNoProcesso is
                    // set; that flag and its message go only to ErroProcessamento and
                    // LogProcessamento. Temp files are deleted once the histories are built.
                    historicos = ObterHistoricoIntegracaoApi(arquivos, arquivosVan, StatusProcessamentoVanEnum.Processado, contrato.Codigo, contrato.DiretorioParaRemessa);
                    arquivosVan.ForEach(f => _servicoDeInfraArquivo.Remover((f as ArquivoVan)?.FilePath));
                }
                else
                {
                    // An existing history stands for a single file, so only the first ArquivoVan
                    // is examined. Example: ErroNoProcesso true gives status Erro with the VAN's
                    // message as log; false or no file gives Processado with no error.
                    var arquivoVan = arquivosVan.FirstOrDefault() as ArquivoVan;
                    var historico = historicoIntegracaoVanApi.Copy2();
                    historico.StatusEnum = (arquivoVan?.ErroNoProcesso ?? false) ? StatusProcessamentoVanEnum.Erro : StatusProcessamentoVanEnum.Processado;
                    historico.Usuario = ObterUsuarioDoProcesso();
                    historico.ErroProcessamento = arquivoVan?.ErroNoProcesso ?? false;
                    historico.LogProcessamento = arquivoVan?.MensagemErro;
                    historico.DataProcesso = DateTime.Now;
                    historico.HistoricoRetornosApi = arquivoVan?.DadosArquivoApi.Select(d => new HistoricoIntegracaoVanRetornoApi
                                                                                             {
                                                                                                 ConteudoRetorno = d.ConteudoRetorno.MaxLength4000(),
                                                                                                 ConteudoEnvio = d.ConteudoEnvio.MaxLength(1000),
                                                                                                 DataProcesso = d.DataProcesamento,
                                                                                                 TamanhoArquivo = d.Tamanho,
                                                                                                 HistoricoIntegracaoId = historico.Id
                                                                                             }).ToList();
                    historicos.Add(historico);
                    // The temp file is deleted before Salvar runs, so it is gone even if saving
                    // the history then fails.
                    _servicoDeInfraArquivo.Remover(arquivoVan?.FilePath);
                }
                Salvar(historicos);
                // With several files, only the first history's error flag and log are returned to
                // the caller; the other histories are saved but not reported here.
                return new Tuple<bool, string>(historicos.FirstOrDefault().ErroProcessamento, historicos.FirstOrDefault().LogProcessamento);
            }
            catch (Exception ex)
            {
                // Every file of the failed call is flagged with the exception message, so
                // ObterHistoricoIntegracaoApi copies that flag and text into each new history.
                ln = ex.Message;
                arquivosVan.ForEach(f =>
                {
                    var arquivoVan = f as ArquivoVan;
                    arquivoVan.ErroNoProcesso = true;
                    arquivoVan.MensagemErro = ex.Message;
                });
                var historicosCatch = new List<HistoricoIntegracaoVanApi>();
                if (historicoIntegracaoVanApi == null)
                {
                    // Pendente, not Erro or Processado, keeps these files eligible for the batch
                    // ProcessarEnvio, which selects only pending histories.
                    historicosCatch = ObterHistoricoIntegracaoApi(arquivos, arquivosVan, StatusProcessamentoVanEnum.Pendente, contrato.Codigo, contrato.DiretorioParaRemessa);
                    arquivosVan.ForEach(f => _servicoDeInfraArquivo.Remover((f as ArquivoVan)?.FilePath));
                }
                else
                {
                    // The copied record is returned to Pendente with the error flag and message.
                    // Its trace rows are not rebuilt here, so whatever Copy2 carried over is what
                    // Salvar inserts again.
                    var historico = historicoIntegracaoVanApi.Copy2();
                    historico.StatusEnum = StatusProcessamentoVanEnum.Pendente;
                    historico.Usuario = ObterUsuarioDoProcesso();
                    historico.ErroProcessamento = true;
                    historico.LogProcessamento = ln;
                    historico.DataProcesso = DateTime.Now;
                    historicosCatch.Add(historico);
                    var arquivoVan = arquivosVan.FirstOrDefault() as ArquivoVan;
                    _servicoDeInfraArquivo.Remover(arquivoVan?.FilePath);
                }
                // If saving inside the catch fails, that exception leaves the method and no tuple
                // is returned.
                Salvar(historicosCatch);
            }
            return new Tuple<bool, string>(true, ln);
        }

        /// <summary>
        /// Writes each file's content to the system temp folder under its own name and wraps it in
        /// an ArquivoVan that carries the integration's current process and account. Two files with
        /// the same Nome share one temp path, so the second write replaces the first while both
        /// wrappers still point at it.
        /// </summary>
        private List<IDocumento> ConverteArquivoEmArquivoVan(IIntegracaoVanOnline integracaoVanOnline, List<Arquivo> arquivos)
        {
            var arquivosVan = new List<IDocumento>();
            arquivos.ForEach(arq =>
            {
                // The date is written as dd/MM/yyyy because ObterHistoricoIntegracaoApi parses
                // DataArquivo back with the pt-BR culture for non-send processes.
                var nomeArquivo = Path.Combine(Path.GetTempPath(), arq.Nome);
                _servicoDeInfraArquivo.EscreverArquivo(nomeArquivo, arq.Conteudo);
                var arquivoVan = new ArquivoVan
                                 {
                                     ProcessoVan = integracaoVanOnline.ProcessoVan,
                                     FileName = arq.Nome,
                                     FilePath = nomeArquivo,
                                     Banco = integracaoVanOnline.BancoCodigo,
                                     Agencia = integracaoVanOnline.Agencia,
                                     ContaBancaria = integracaoVanOnline.ContaBancaria,
                                     DataArquivo = arq.Data.ToString("dd/MM/yyyy"),
                                     ErroNoProcesso = false,
                                     MensagemErro = String.Empty
                                 };
                arquivosVan.Add(arquivoVan);
            });
            return arquivosVan;
        }

        /// <summary>
        /// Copies a VAN's API settings and one account into the shared integration object. It
        /// overwrites every field it touches on each call, so no value from an earlier VAN or
        /// process survives except what the integration keeps outside these fields.
        /// </summary>
        private void PreencherIntegracaoVanOnline(VanOnlineApi vanOnlineApi, IIntegracaoVanOnline integracaoVanOnline,
                                                  ProcessoVanEnum processoVanEnum, string banco, string agencia, string contaBancaria,
                                                  DateTime dataInicial, DateTime dataFinal, ExtratoConfiguracao extratoConfiguracao = null)
        {
            // CodigoApi set here is later copied into every history by
            // ObterHistoricoIntegracaoApi, so histories record the VAN version that was active for
            // the call.
            integracaoVanOnline.CodigoApi = vanOnlineApi.VersaoApi;
            integracaoVanOnline.ProcessoVan = processoVanEnum;
            // Null bank, agency or account becomes an empty string; backup, redistribution and
            // statement calls pass empty values on purpose.
            integracaoVanOnline.BancoCodigo = banco ?? "";
            integracaoVanOnline.Agencia = agencia ?? "";
            integracaoVanOnline.ContaBancaria = contaBancaria ?? "";
            integracaoVanOnline.DataInicial = dataInicial;
            integracaoVanOnline.DataFinal = dataFinal;
            integracaoVanOnline.TipoDeAmbiente = vanOnlineApi.TipoAmbienteApiEnum;
            integracaoVanOnline.ChaveAutenticacao1 = vanOnlineApi.ChaveAutenticacao1Api;
            integracaoVanOnline.ChaveAutenticacao2 = vanOnlineApi.ChaveAutenticacao2Api;
            integracaoVanOnline.ChaveAutenticacao3 = vanOnlineApi.ChaveAutenticacao3Api;
            integracaoVanOnline.Token = vanOnlineApi.TokenApi;
            integracaoVanOnline.ValidadeToken = vanOnlineApi.ValidadeTokenApi;
            integracaoVanOnline.WsUriRegistro = vanOnlineApi.UrlProcessoApi;
            integracaoVanOnline.WsUriToken = vanOnlineApi.UrlTokenApi;

            // Reset on every call so accounts loaded for an earlier statement query do not carry
            // over into cobrança or payment calls.
            integracaoVanOnline.Contas = new List<IIdentificacaoDaContaCorrente>();
            if (extratoConfiguracao != null)
            {
                var identificacoesContaCorrente = new List<IIdentificacaoDaContaCorrente>();
                extratoConfiguracao.Contas.ForEach(conta =>
                {
                    var identificacaoDaContasCorrentes = new List<IIdentificacaoDaContaCorrente>
                                                         {
                                                             new IdentificacaoDaContaCorrente
                                                             {
                                                                 // Only the part before the first hyphen is kept for
                                                                 // the agency, and every hyphen is removed from the
                                                                 // account: agency "1234-5" becomes "1234" and
                                                                 // account "98765-4" becomes "987654".
                                                                 NumeroDaAgencia = conta.Agencia.Split('-')[0],
                                                                 NumeroDaConta = conta.Conta.Replace("-", "")
                                                             }
                                                         };
                    identificacoesContaCorrente.AddRange(identificacaoDaContasCorrentes);
                });
                integracaoVanOnline.Contas = identificacoesContaCorrente;
            }
            // Only checks that the integration already holds a certificate; nothing here loads
            // one, and a missing certificate throws with the certificate code and the VAN in the
            // message.
            if (vanOnlineApi.IntegracaoVanOnlineApi.HabilitaCertificado)
            {
                PreencherCertificadoSeNecessario(vanOnlineApi, integracaoVanOnline);
            }
        }

        /// <summary>
        /// Builds one history per ArquivoVan by pairing it with the Arquivo of the same name. An
        /// Arquivo without an id is saved first so the history can reference it. The history's
        /// status comes from the caller, while its error flag, message and trace rows come from the
        /// ArquivoVan.
        /// </summary>
        private List<HistoricoIntegracaoVanApi> ObterHistoricoIntegracaoApi(List<Arquivo> arquivos, List<IDocumento> arquivosVan, StatusProcessamentoVanEnum statusProcesso,
                                                                            int contratoCodigo, string diretorioOrigemDestino)
        {
            var historicos = new List<HistoricoIntegracaoVanApi>();
            arquivosVan.ForEach(arv =>
            {
                // The pairing is by exact name and the first match wins; when no Arquivo matches,
                // the history gets ArquivoId 0 and an empty NomeDoArquivo.
                var arqv = arv as ArquivoVan;
                var arquivoVan = arquivos.FirstOrDefault(x => x.Nome == arqv.FileName);
                var arquivoId = arquivoVan?.Id ?? 0;
                // Only an Arquivo that matched and has no positive id is stored; one that already
                // has an id is reused without writing it again.
                if (arquivoVan != null && !(arquivoId > 0))
                {
                    arquivoId = _servicoDeArquivo.Salvar(arquivoVan);
                }

                var processosComArquivoDeRetornoDeProcessamento = new List<ProcessoVanEnum?>
                                                                  {
                                                                      ProcessoVanEnum.EnvioCobranca,
                                                                      ProcessoVanEnum.EnvioPagamento
                                                                  };
                // Send processes keep the date of the Arquivo, or now if none matched. DDA, return
                // and statement files instead take the ArquivoVan's DataArquivo text, read as
                // day/month/year, so the first two digits are the day.
                DateTime dataArquivo = arquivoVan?.Data ?? DateTime.Now;
                if (!processosComArquivoDeRetornoDeProcessamento.Contains(arqv.ProcessoVan))
                {
                    // DDA, RETORNO DE COBRANÇA, EXTRATOS
                    dataArquivo = Convert.ToDateTime(arqv.DataArquivo, new CultureInfo("pt-BR"));
                }

                // CodigoApi comes from the shared integration object, so it reflects the last
                // PreencherIntegracaoVanOnline call. The trace rows get no parent id here; Salvar
                // supplies it when it writes the history.
                var historico = new HistoricoIntegracaoVanApi
                                {
                                    // Carregar historico
                                    Agencia = arqv.Agencia ?? "",
                                    Contabancaria = arqv.ContaBancaria ?? "",
                                    Banco = arqv.Banco,
                                    Usuario = ObterUsuarioDoProcesso(),
                                    ArquivoId = arquivoId,
                                    StatusEnum = statusProcesso,
                                    CodigoApi = _integracaoVanOnline.CodigoApi,
                                    ContratoId = contratoCodigo,
                                    DataArquivo = dataArquivo,
                                    ProcessoVanEnum = arqv.ProcessoVan,
                                    DataProcesso = DateTime.Now,
                                    DiretorioDoArquivo = diretorioOrigemDestino,
                                    NomeDoArquivo = arquivoVan?.Nome ?? string.Empty,
                                    ErroProcessamento = arqv.ErroNoProcesso,
                                    LogProcessamento = arqv.MensagemErro,
                                    HistoricoRetornosApi = arqv.DadosArquivoApi.Select(d => new HistoricoIntegracaoVanRetornoApi
                                                                                            {
                                                                                                ConteudoRetorno = d.ConteudoRetorno.MaxLength4000(),
                                                                                                ConteudoEnvio = d.ConteudoEnvio.MaxLength(1000),
                                                                                                DataProcesso = d.DataProcesamento,
                                                                                                TamanhoArquivo = d.Tamanho
                                                                                            }).ToList()
                                };
                historicos.Add(historico);
            });
            return historicos;
        }

        /// <summary>
        /// Returns at once when the VAN does not require a certificate, so callers may call it
        /// without checking that flag first.
        /// </summary>
        private static void PreencherCertificadoSeNecessario(VanOnlineApi vanOnlineApi, IIntegracaoVanOnline integracaoVanOnline)
        {
            if (!vanOnlineApi.IntegracaoVanOnlineApi.HabilitaCertificado) return;
            if (integracaoVanOnline.Certificado == null)
            {
                throw new Exception($"Erro: Não foi possivel carregar o Certificado de Código [{vanOnlineApi.CertificadoApi}], " +
                                    $"Vinculado a VAN [{vanOnlineApi.Id} - {vanOnlineApi.DescricaoApi}] não foi encontrado!");
            }
        }

        /// <summary>
        /// Same flow as the cobrança overload, applied to a payment contract: EnvioPagamento, the
        /// bank code and current account of the payment contract, and its default remittance
        /// folder. Unlike cobrança, the existing-history path keeps the copied trace rows instead
        /// of rebuilding them, and the catch returns from inside itself.
        /// </summary>
        public Tuple<bool, string> ProcessarEnvio(ContratoBancarioDePagamento contrato, List<Arquivo> arquivos, VanOnlineApi vanOnlineApi = null, HistoricoIntegracaoVanApi historicoIntegracaoVanApi = null, Action<int, int, string> barraDeProgresso = null)
        {
            // Like the cobrança overload, these checks run before the try, so a contract without
            // API integration or an unknown VAN reaches the caller with no history written.
            if (!contrato.IntegracaoVanApi) throw new Exception($"Contrato de Pagamento Nº [{contrato.Codigo}] não configurado para Integração com VAN por API");
            vanOnlineApi = vanOnlineApi ?? _servicoVanOnlineApi.ObterPor(contrato.VanApiCodigo);
            if (vanOnlineApi == null)
            {
                throw new Exception($"A VAN de Codigo [{contrato.VanApiCodigo}], Contrato de Pagamento Nº [{contrato.Codigo}] encontrada para integração via API");
            }
            PreencherIntegracaoVanOnline(vanOnlineApi, _integracaoVanOnline, ProcessoVanEnum.EnvioPagamento, contrato.CodigoDoBanco, contrato.Agencia, contrato.ContaCorrente, DateTime.Today, DateTime.Today);
            var arquivosVan = ConverteArquivoEmArquivoVan(_integracaoVanOnline, arquivos);
            List<HistoricoIntegracaoVanApi> historicos;
            try
            {
                barraDeProgresso?.Invoke(0, 1, $"Enviando o(s) arquivo(s) para a VAN [{vanOnlineApi.DescricaoApi}], Aguarde...");
                _integracaoVanOnline.ArquivosVan.Clear();
                _integracaoVanOnline.ProcessarNoWebService(arquivosVan);
                if (vanOnlineApi.IntegracaoVanOnlineApi.ExibirGravarValidadeToken)
                {
                    vanOnlineApi.ValidadeTokenApi = _integracaoVanOnline.ValidadeToken;
                    vanOnlineApi.TokenApi = _integracaoVanOnline.Token;
                    _servicoVanOnlineApi.AtualizarToken(vanOnlineApi);
                }
                historicos = new List<HistoricoIntegracaoVanApi>();
                if (historicoIntegracaoVanApi == null)
                {
                    // New histories are Processado whatever each file's error flag says; the flag
                    // and message are kept in ErroProcessamento and LogProcessamento.
                    historicos = ObterHistoricoIntegracaoApi(arquivos, arquivosVan, StatusProcessamentoVanEnum.Processado, contrato.Codigo, contrato.DiretorioPadraoDeRemessa);
                    arquivosVan.ForEach(f => _servicoDeInfraArquivo.Remover((f as ArquivoVan)?.FilePath));
                }
                else
                {
                    var arquivoVan = arquivosVan.FirstOrDefault() as ArquivoVan;
                    var historico = historicoIntegracaoVanApi.Copy2();
                    // Status Erro only when the first file came back flagged; otherwise
                    // Processado.
                    historico.StatusEnum = (arquivoVan?.ErroNoProcesso ?? false) ? StatusProcessamentoVanEnum.Erro : StatusProcessamentoVanEnum.Processado;
                    historico.Usuario = ObterUsuarioDoProcesso();
                    historico.ErroProcessamento = arquivoVan?.ErroNoProcesso ?? false;
                    historico.LogProcessamento = arquivoVan?.MensagemErro;
                    historico.DataProcesso = DateTime.Now;
                    historicos.Add(historico);
                    _servicoDeInfraArquivo.Remover(arquivoVan?.FilePath);
                }
                Salvar(historicos);
                return new Tuple<bool, string>(historicos.FirstOrDefault().ErroProcessamento, historicos.FirstOrDefault().LogProcessamento);
            }
            catch (Exception ex)
            {
                var ln = ex.Message;
                arquivosVan.ForEach(f =>
                {
                    var arquivoVan = f as ArquivoVan;
                    arquivoVan.ErroNoProcesso = true;
                    arquivoVan.MensagemErro = ex.Message;
                });
                var historicosCatch = new List<HistoricoIntegracaoVanApi>();
                if (historicoIntegracaoVanApi == null)
                {
                    // Pendente lets the batch ProcessarEnvio retry these files on its next run.
                    historicosCatch = ObterHistoricoIntegracaoApi(arquivos, arquivosVan, StatusProcessamentoVanEnum.Pendente, contrato.Codigo, contrato.DiretorioPadraoDeRemessa);
                    arquivosVan.ForEach(f => _servicoDeInfraArquivo.Remover((f as ArquivoVan)?.FilePath));
                }
                else
                {
                    var historico = historicoIntegracaoVanApi.Copy2();
                    historico.StatusEnum = StatusProcessamentoVanEnum.Pendente;
                    historico.Usuario = ObterUsuarioDoProcesso();
                    historico.ErroProcessamento = true;
                    historico.LogProcessamento = ln;
                    historico.DataProcesso = DateTime.Now;
                    historicosCatch.Add(historico);
                    var arquivoVan = arquivosVan.FirstOrDefault() as ArquivoVan;
                    _servicoDeInfraArquivo.Remover(arquivoVan?.FilePath);
                }
                Salvar(historicosCatch);
                return new Tuple<bool, string>(true, ln);
            }
        }

        /// <summary>
        /// Downloads VAN files for all configured origins, in this order: cobrança returns, payment
        /// returns, DDA, then statements. Each origin is handled inside its own try in
        /// ProcessarVan, so one failure is collected and the others still run. The collected
        /// messages are thrown together at the end unless ChamadoPeloServico is set.
        /// </summary>
        public void ProcessarRetorno(List<OrigemDeIntegracaoVanApi> origensIntegracaoVan, Action<int, int, string> barraDeProgresso = null)
        {
            // With no origins, the message is logged; interactive callers get an exception, while
            // the service continues into the helpers, which find nothing and return.
            if (!origensIntegracaoVan.Any())
            {
                var mensagem = "Nenhum processo configurado para intregração com VAN via API";
                LogErroServico?.Invoke(mensagem, null);
                if (!ChamadoPeloServico)
                    throw new Exception(mensagem);
            }

            var mensagemProg = $"Aguarde...Iniciando processo de downlaods dos arquivos da VAN";
            // The progress total is the number of all origins, but ProcessarVan reports against
            // the count of its own process type.
            barraDeProgresso?.Invoke(0, origensIntegracaoVan.Count, mensagemProg);
            LogErroServico?.Invoke(mensagemProg, null);

            var listaDeErros = new List<string>();

            // mensagemProg is passed by reference so each ProcessarVan can replace it with the
            // text of the request it is about to make.
            ProcessarVanDeCobranca(origensIntegracaoVan, barraDeProgresso, listaDeErros, ref mensagemProg);
            ProcessarVanDePagamento(origensIntegracaoVan, barraDeProgresso, listaDeErros, ref mensagemProg);
            ProcessarVanDeDDA(origensIntegracaoVan, barraDeProgresso, listaDeErros, ref mensagemProg);
            ProcessarVanDeExtratoBancario(origensIntegracaoVan, barraDeProgresso, listaDeErros, ref mensagemProg);

            // Errors are joined one per line. In service mode they were already logged one by one
            // and the method returns normally.
            if (!listaDeErros.Any()) return;
            if (ChamadoPeloServico) return;
            var erros = string.Join("\n", listaDeErros.Select(x => x));
            throw new Exception(erros);
        }

        /// <summary>
        /// Handles only RetornoCobranca origins, whose OrigemIntegracao must be a ContratoBancario.
        /// The cast runs outside ProcessarVan's try, so an origin of another type throws out of
        /// ProcessarRetorno entirely.
        /// </summary>
        private void ProcessarVanDeCobranca(List<OrigemDeIntegracaoVanApi> origensIntegracaoVan, Action<int, int, string> barraDeProgresso, List<string> listaDeErros, ref string mensagemProg)
        {
            var progressoAtual = 0;
            var origensCobranca = origensIntegracaoVan.Where(x => x.ProcessoVanEnum == ProcessoVanEnum.RetornoCobranca).ToList();

            if (!origensCobranca.Any()) return;

            foreach (var origem in origensCobranca)
            {
                var contratoCobranca = (ContratoBancario)origem.OrigemIntegracao;
                // The contract code is passed as text and converted back to int for the histories.
                // The return folder is both the place checked and the download target, and
                // "code/bank name" identifies the contract in messages.
                ProcessarVan(progressoAtual, origensCobranca.Count, origem, barraDeProgresso,
                             listaDeErros, ref mensagemProg, ProcessoVanEnum.RetornoCobranca, contratoCobranca.BancoNumero,
                             contratoCobranca.Agencia, contratoCobranca.Conta, contratoCobranca.Codigo.ToString(),
                             contratoCobranca.BancoNome, contratoCobranca.DiretorioParaRetorno,
                             $"{contratoCobranca.Codigo}/{contratoCobranca.BancoNome}");
            }
        }

        /// <summary>
        /// Handles RetornoPagamento origins, which must hold a ContratoBancarioDePagamento; the
        /// payment contract's description with account and bank names it in both message slots.
        /// </summary>
        private void ProcessarVanDePagamento(List<OrigemDeIntegracaoVanApi> origensIntegracaoVan, Action<int, int, string> barraDeProgresso, List<string> listaDeErros, ref string mensagemProg)
        {
            var progressoAtual = 0;
            var origensPagamento = origensIntegracaoVan.Where(x => x.ProcessoVanEnum == ProcessoVanEnum.RetornoPagamento).ToList();

            if (!origensPagamento.Any()) return;

            foreach (var origem in origensPagamento)
            {
                var contratoDePagamento = (ContratoBancarioDePagamento)origem.OrigemIntegracao;
                ProcessarVan(progressoAtual, origensPagamento.Count, origem, barraDeProgresso,
                             listaDeErros, ref mensagemProg, ProcessoVanEnum.RetornoPagamento, contratoDePagamento.CodigoDoBanco,
                             contratoDePagamento.Agencia, contratoDePagamento.ContaCorrente, contratoDePagamento.Codigo.ToString(),
                             contratoDePagamento.DescricaoComContaEBanco, contratoDePagamento.DiretorioPadraoDoDeRetorno,
                             contratoDePagamento.DescricaoComContaEBanco);
            }
        }

        /// <summary>
        /// DDA origins also carry a payment contract. A contract without a DDA folder is skipped
        /// without any request or message, because ValidarDiretorioDeRetorno would accept an empty
        /// folder.
        /// </summary>
        private void ProcessarVanDeDDA(List<OrigemDeIntegracaoVanApi> origensIntegracaoVan, Action<int, int, string> barraDeProgresso, List<string> listaDeErros, ref string mensagemProg)
        {
            var progressoAtual = 0;
            var origensDda = origensIntegracaoVan.Where(x => x.ProcessoVanEnum == ProcessoVanEnum.RetornoDda).ToList();

            if (!origensDda.Any()) return;

            foreach (var origemDda in origensDda)
            {
                var contratoDDA = (ContratoBancarioDePagamento)origemDda.OrigemIntegracao;
                if (string.IsNullOrEmpty(contratoDDA.DiretorioPadraoDeDda)) continue;
                ProcessarVan(progressoAtual, origensDda.Count, origemDda, barraDeProgresso,
                             listaDeErros, ref mensagemProg, ProcessoVanEnum.RetornoDda, contratoDDA.CodigoDoBanco,
                             contratoDDA.Agencia, contratoDDA.ContaCorrente, contratoDDA.Codigo.ToString(),
                             contratoDDA.DescricaoComContaEBanco, contratoDDA.DiretorioPadraoDeDda,
                             contratoDDA.DescricaoComContaEBanco);
            }
        }

        /// <summary>
        /// Statement origins hold an ExtratoConfiguracao. Agency and account are left empty and the
        /// configuration Id stands in for the contract code; passing the configuration makes
        /// PreencherIntegracaoVanOnline list its accounts in Contas.
        /// </summary>
        private void ProcessarVanDeExtratoBancario(List<OrigemDeIntegracaoVanApi> origensIntegracaoVan, Action<int, int, string> barraDeProgresso, List<string> listaDeErros, ref string mensagemProg)
        {
            var progressoAtual = 0;
            var origensExtratos = origensIntegracaoVan.Where(x => x.ProcessoVanEnum == ProcessoVanEnum.RetornoExtrato).ToList();

            if (!origensExtratos.Any()) return;


            foreach (var origem in origensExtratos)
            {
                var extratoConfiguracao = (ExtratoConfiguracao)origem.OrigemIntegracao;
                ProcessarVan(progressoAtual, origensExtratos.Count, origem, barraDeProgresso, listaDeErros, ref mensagemProg,
                             ProcessoVanEnum.RetornoExtrato, extratoConfiguracao.BancoCodigo, string.Empty,
                             string.Empty, extratoConfiguracao.Id.ToString(), string.Empty,
                             extratoConfiguracao.DiretorioRetorno, string.Empty, extratoConfiguracao);
            }
        }

        /// <summary>
        /// Runs one download query for one origin and records every file received. All failures,
        /// including a missing folder, a bad name template or files the VAN flagged, end in the
        /// catch, where they become one message in listaDeErros instead of stopping the other
        /// origins.
        /// </summary>
        private void ProcessarVan(
            int progressoAtual, int quantProcesso
            , OrigemDeIntegracaoVanApi origensIntegracaoVan
            , Action<int, int, string> barraDeProgresso
            , List<string> listaDeErros, ref string mensagemProg
            , ProcessoVanEnum processoVan, string banco, string agencia, string conta, string codigoContrato,
            string nomeBanco, string diretorio, string descricaoConta, ExtratoConfiguracao extratoConfiguracao = null)
        {
            // The increment only changes this call's copy, so the progress shown is the argument
            // plus one.
            progressoAtual++;
            try
            {
                // Checked before anything is sent, so a missing return folder costs no request to
                // the VAN.
                ValidarDiretorioDeRetorno(diretorio);
                PreencherIntegracaoVanOnline(origensIntegracaoVan.VanOnlineApi, _integracaoVanOnline,
                                             processoVan, banco, agencia, conta, origensIntegracaoVan.DataDeOperacaoInicial,
                                             origensIntegracaoVan.DataDeOperacaoFinal, extratoConfiguracao);
                // The request message uses the process description, while the error message in the
                // catch below interpolates the enum value itself.
                mensagemProg = $"Aguarde...Fazendo a requisição de {processoVan.GetDescription()} disponíveis na VAN [{origensIntegracaoVan.VanOnlineApi.DescricaoApi}] para o Contrato/Banco [{codigoContrato}/{nomeBanco}] " +
                               $"no período {$"[{origensIntegracaoVan.DataDeOperacaoInicial:dd/MM/yyyy} a {origensIntegracaoVan.DataDeOperacaoFinal:dd/MM/yyyy}]..."}";
                barraDeProgresso?.Invoke(progressoAtual, quantProcesso, mensagemProg);
                LogErroServico?.Invoke(mensagemProg, null);
                _integracaoVanOnline.ArquivosVan.Clear();
                // In this request FilePath holds the destination folder, not a file; the files the
                // integration then returns carry their own FilePath, which is read below.
                var arquivoVan = new ArquivoVan { FilePath = diretorio, Banco = banco, Agencia = agencia, ContaBancaria = conta, ProcessoVan = processoVan };
                // Throws when search by configured name is enabled without a template; the catch
                // below turns that into an entry in listaDeErros for this origin.
                PreencherConfiguracaoDeBuscaPorNome(arquivoVan, origensIntegracaoVan.OrigemIntegracao);
                var listaArquivosVan = new List<IDocumento> { arquivoVan };
                LogErroServico?.Invoke("Processando arquivos no web service...", null);
                _integracaoVanOnline.ProcessarNoWebService(listaArquivosVan, EnumTipoProcessoWebService.ConsultarVanOnline);
                var arquivosVan = _integracaoVanOnline.ArquivosVan;
                var listaDeHistoricos = new List<HistoricoIntegracaoVanApi>();

                // A file flagged both empty and failed lands in both the empty list and the error
                // list, so it is reported twice; only files that are neither are read and
                // recorded.
                var arquivosVazios = arquivosVan.Where(x => x.ArquivoVazio).ToList();
                var arquivosVanSelecionados = arquivosVan.Where(x => !x.ErroNoProcesso && !x.ArquivoVazio).ToList();
                var arquivosVanErro = arquivosVan.Where(x => x.ErroNoProcesso).ToList();

                // Empty files go into listaDeErros as messages only; no history is created for
                // them, and the text states they stay in the VAN mailbox.
                RegistrarArquivosVazios(arquivosVazios,
                                        $"da baixa de [{processoVan}] de [{origensIntegracaoVan.VanOnlineApi.DescricaoApi}] " +
                                        $"para o Contrato/Banco [{descricaoConta}], mantido na caixa da VAN", listaDeErros);

                LogErroServico?.Invoke("Obtendo históricos dos arquivos...", null);
                arquivosVanSelecionados.ForEach(arquivo =>
                {
                    // Each good file is read from the path the integration set, and its history is
                    // marked Processado with the origin's folder as DiretorioDoArquivo.
                    var arquivoSelecionado = _servicoDeArquivo.LerArquivo(arquivo.FilePath);
                    var historicosDoArquivo = ObterHistoricoIntegracaoApi(new List<Arquivo> { arquivoSelecionado }, new List<IDocumento> { arquivo }, StatusProcessamentoVanEnum.Processado,
                                                                          codigoContrato.To<int>(), diretorio);
                    listaDeHistoricos.AddRange(historicosDoArquivo);
                });


                LogErroServico?.Invoke("Salvando arquivos...", null);
                // Histories of the good files are saved before the flagged files are reported, so
                // a partial download still keeps its records.
                Salvar(listaDeHistoricos);

                // Thrown into this method's own catch so the file list gets the VAN, contract and
                // period added to it.
                if (arquivosVanErro.Any())
                {
                    var message = ObterMensagemDeArquivosComErro(arquivosVanErro);
                    throw new Exception(message);
                }
            }
            catch (Exception ex)
            {
                // Example text: "[Erro: ...] no processamento da baixa de RetornoCobranca da VAN
                // [X] para o Contrato/Banco [7/Banco] no período [dd/MM/yyyy a dd/MM/yyyy]...",
                // with the origin's dates filled in.
                var message = $"[{ex.Message}] " +
                              $"no processamento da baixa de {processoVan} da VAN [{origensIntegracaoVan.VanOnlineApi.DescricaoApi}] " +
                              $"para o Contrato/Banco [{descricaoConta}] " +
                              $"no período {$"[{origensIntegracaoVan.DataDeOperacaoInicial:dd/MM/yyyy} a {origensIntegracaoVan.DataDeOperacaoFinal:dd/MM/yyyy}]..."}";
                listaDeErros.Add(message);
                LogErroServico?.Invoke(message, ex);
            }
        }

        /// <summary>
        /// Lists every failed file as "name - message" joined by commas; files A and B with
        /// messages m1 and m2 give "Erro: Não foi possivel baixar os arquivos :[A - m1, B - m2]".
        /// </summary>
        private static string ObterMensagemDeArquivosComErro(List<ArquivoVan> arquivosComErro)
        {
            var erros = arquivosComErro.Select(x => x.FileName + " - " + x.MensagemErro);
            return "Erro: Não foi possivel baixar os arquivos :[" + String.Join(", ", erros) + "]";
        }

        /// <summary>
        /// A null or empty folder passes without any check; only a folder that is given but not
        /// found or not reachable throws.
        /// </summary>
        private void ValidarDiretorioDeRetorno(string diretorio)
        {
            if (string.IsNullOrEmpty(diretorio) || _servicoDeInfraArquivo.VerificaSeODiretorioExiste(diretorio)) return;
            throw new Exception("Erro: Diretório de Retorno [" + diretorio + "] não encontrado ou inacessível pela conta que executa o processo");
        }

        /// <summary>
        /// Adds one message per empty file, with its download time to the second, to listaDeErros
        /// and to the service log.
        /// </summary>
        private void RegistrarArquivosVazios(List<ArquivoVan> arquivosVazios, string descricaoDoProcessamento, List<string> listaDeErros)
        {
            foreach (var f in arquivosVazios)
            {
                var mensagem = $"[Arquivo {f.FileName} vazio, obtido em {f.DataHoraDoDownload:dd/MM/yyyy HH:mm:ss}] " +
                               $"no processamento {descricaoDoProcessamento}.";
                listaDeErros.Add(mensagem);
                LogErroServico?.Invoke(mensagem, null);
            }
        }

        /// <summary>
        /// Copies the match-by-name flag and template from the origin into the request. For a
        /// payment contract the pair depends on the request's process, and a process other than
        /// payment return or DDA leaves the request's defaults unchanged, as does an origin of any
        /// other type.
        /// </summary>
        private static void PreencherConfiguracaoDeBuscaPorNome(ArquivoVan arquivoVan, object origemIntegracao)
        {
            switch (origemIntegracao)
            {
                case ContratoBancario contratoCobranca:
                    arquivoVan.BuscarArquivoRetornoPorNomeConfigurado = contratoCobranca.BuscarArquivoRetornoPorNomeConfigurado;
                    arquivoVan.TemplateNomeArquivoRetorno = contratoCobranca.TemplateNomeArquivoRetornoVan;
                    break;
                case ContratoBancarioDePagamento contratoDePagamento:
                    switch (arquivoVan.ProcessoVan)
                    {
                        case ProcessoVanEnum.RetornoPagamento:
                            arquivoVan.BuscarArquivoRetornoPorNomeConfigurado = contratoDePagamento.BuscarArquivoRetornoPagamentoPorNomeConfigurado;
                            arquivoVan.TemplateNomeArquivoRetorno = contratoDePagamento.TemplateNomeArquivoRetornoPagamentoVan;
                            break;
                        case ProcessoVanEnum.RetornoDda:
                            arquivoVan.BuscarArquivoRetornoPorNomeConfigurado = contratoDePagamento.BuscarArquivoRetornoDdaPorNomeConfigurado;
                            arquivoVan.TemplateNomeArquivoRetorno = contratoDePagamento.TemplateNomeArquivoRetornoDdaVan;
                            break;
                    }
                    break;
                case ExtratoConfiguracao extratoConfiguracao:
                    arquivoVan.BuscarArquivoRetornoPorNomeConfigurado = extratoConfiguracao.BuscarArquivoRetornoPorNomeConfigurado;
                    arquivoVan.TemplateNomeArquivoRetorno = extratoConfiguracao.TemplateNomeArquivoRetornoVan;
                    break;
            }
            // The rule applies after the copy whatever the origin type was: name search turned on
            // with a blank template always throws.
            if (arquivoVan.BuscarArquivoRetornoPorNomeConfigurado && string.IsNullOrWhiteSpace(arquivoVan.TemplateNomeArquivoRetorno))
                throw new Exception("Informe o template do nome do arquivo de retorno para utilizar a busca pelo nome exato configurado.");
        }

        /// <summary>
        /// Exports the stored content of processed return files to the folder recorded on each
        /// history. DDA histories are not in the accepted list and are ignored. Failures are
        /// collected per file so one bad folder does not stop the rest, and all of them are thrown
        /// together at the end.
        /// </summary>
        public void SalvarArquivos(List<HistoricoIntegracaoVanApi> historicos, Action<int, int, string> barraDeProgresso = null)
        {
            var listaDeRetornos = new List<ProcessoVanEnum>
                                  {
                                      ProcessoVanEnum.RetornoCobranca,
                                      ProcessoVanEnum.RetornoExtrato,
                                      ProcessoVanEnum.RetornoPagamento
                                  };

            var historicosProcessados = historicos.Where(x => x.StatusEnum == StatusProcessamentoVanEnum.Processado && listaDeRetornos.Contains(x.ProcessoVanEnum)).ToList();
            // Throws before any file lookup when no selected history is a processed return.
            if (!historicosProcessados.Any()) throw new Exception("Não há arquivo de retorno processados selecionados!");
            var codigos = historicosProcessados.Select(x => x.ArquivoId).ToList();
            var arquivos = _servicoDeArquivo.ObterTodosPor(codigos);
            // The first progress total is the number of files found, while the loop reports
            // against the number of histories; the two differ when a file is missing or shared.
            barraDeProgresso?.Invoke(0, arquivos.Count, "Aguarde...Iniciando o salvando dos arquivos selecionados");
            var mensagemErro = new List<string>();
            var progressoAtual = 0;
            foreach (var processado in historicosProcessados)
            {
                try
                {
                    progressoAtual++;
                    // A history whose file is not found is skipped without an error message,
                    // though its progress step was already counted.
                    var arquivo = arquivos.FirstOrDefault(x => x.Id == processado.ArquivoId);
                    if (arquivo == null)
                    {
                        continue;
                    }

                    barraDeProgresso?.Invoke(progressoAtual, historicosProcessados.Count, $"Salvando o arquivo [{arquivo.Nome}] no diretorio [{processado.DiretorioDoArquivo}]...");
                    _servicoDeArquivo.Exportar(arquivo, processado.DiretorioDoArquivo, true, false);
                }
                catch (Exception ex)
                {
                    // The message keeps the history's file name and folder, so the joined error
                    // names every file that could not be written.
                    mensagemErro.Add($"[{ex.Message}] durante a tentativa de salvar o arquivo [{processado.NomeDoArquivo}] no diretorio [{processado.DiretorioDoArquivo}]");
                }
            }
            if (!mensagemErro.Any()) return;
            var erros = string.Join("\n", mensagemErro.Select(x => x));
            throw new Exception(erros);
        }

        /// <summary>
        /// Entry point for the background service: it installs the service logger, builds the
        /// origin list, widens each query window, adds DDA origins and runs ProcessarRetorno. Any
        /// exception, including one from building the list, is logged and not rethrown.
        /// </summary>
        public void ProcessarRetornoAutomatico(Action<string, object> logsServico)
        {
            try
            {
                LogErroServico = logsServico;
                _fabricaDeOrigemIntegracaoVanApi.MontaLista();
                _fabricaDeOrigemIntegracaoVanApi.OrigemDeIntegracaoVanApi.ForEach(d =>
                    {
                        // The start date moves back three days, so a window starting on the 10th
                        // starts on the 7th, and files from those earlier days are queried again.
                        d.DataDeOperacaoInicial = d.DataDeOperacaoInicial.AddDays(-3);
                    });
                // The DDA copies are made after the shift, from origins whose start date was
                // already moved.
                PreencherContratosDdaParaProcessamentoVan(_fabricaDeOrigemIntegracaoVanApi.OrigemDeIntegracaoVanApi);
                ProcessarRetorno(_fabricaDeOrigemIntegracaoVanApi.OrigemDeIntegracaoVanApi);
            }
            catch (Exception e)
            {
                logsServico?.Invoke(e.Message, e);
            }
        }

        /// <summary>
        /// Adds a DDA origin for every payment-return origin, because DDA uses the same payment
        /// contract. Example: two RetornoPagamento origins in a list of five make it seven, the
        /// last two set to RetornoDda. Origins already set to DDA are not removed, so callers
        /// should not run it twice on one list.
        /// </summary>
        public void PreencherContratosDdaParaProcessamentoVan(List<OrigemDeIntegracaoVanApi> origemDeIntegracaoVanApi)
        {
            var contratosDeProcessamentoVanSemDda = origemDeIntegracaoVanApi.Where(x => x.ProcessoVanEnum == ProcessoVanEnum.RetornoPagamento).ToList().Copy2();
            contratosDeProcessamentoVanSemDda.ForEach(c => c.ProcessoVanEnum = ProcessoVanEnum.RetornoDda);
            origemDeIntegracaoVanApi.AddRange(contratosDeProcessamentoVanSemDda);
        }

        /// <summary>
        /// Asks the VAN to make the named files available for download again. Nothing is read back
        /// and no history is saved.
        /// </summary>
        public void ProcessarRedisponibilizarArquivoParaDownload(
            VanOnlineApi vanOnlineApi,
            List<string> nomesDosArquivos,
            Action<int, int, string> barraDeProgresso = null)
        {
            var arquivosVan = new List<IDocumento>();
            // Only the Id of the argument is used; the VAN is reloaded so the request uses stored
            // credentials and token.
            vanOnlineApi = _servicoVanOnlineApi.ObterPor(vanOnlineApi.Id);
            nomesDosArquivos.ForEach(f =>
            {
                var file = new ArquivoVan
                {
                    FileName = f,
                    ProcessoVan = ProcessoVanEnum.RedisponibilizarDownload
                };
                arquivosVan.Add(file);
            });
            // No account applies to this request, so bank, agency and account are sent empty and
            // both dates are today.
            PreencherIntegracaoVanOnline(vanOnlineApi, _integracaoVanOnline,
                ProcessoVanEnum.RedisponibilizarDownload, string.Empty, string.Empty,
                string.Empty, DateTime.Today, DateTime.Today);
            barraDeProgresso?.Invoke(
                0,
                1,
                $"Aguarde..Fazendo a resuisição na VAN [{vanOnlineApi.DescricaoApi}] para redisponibilizar os arquivos [{string.Join(",", nomesDosArquivos.Select(x => x))}]");
            _integracaoVanOnline.ProcessarNoWebService(arquivosVan, EnumTipoProcessoWebService.RedisponibilizarDownloadVanOnline);
        }

        /// <summary>
        /// Downloads named files from the VAN backup once per configured origin and files each one
        /// under the origin whose name prefix it fits. Unlike ProcessarRetorno, every catch
        /// rethrows, so the first failing origin ends the whole method. Empty files are gathered
        /// across origins and reported once at the end.
        /// </summary>
        public void ProcessarBaixaDeBackup(List<OrigemDeIntegracaoVanApi> origensIntegracaoVan, VanOnlineApi vanOnlineApi,
                                           List<string> nomesDosArquivos, Action<int, int, string> barraDeProgresso = null)
        {
            if (!origensIntegracaoVan.Any())
            {
                var mensagem = "Nenhum processo configurado para intregração com VAN via API";
                LogErroServico?.Invoke(mensagem, null);
                if (!ChamadoPeloServico)
                    throw new Exception(mensagem);
            }

            var origenscobranca = origensIntegracaoVan.Where(x => x.ProcessoVanEnum == ProcessoVanEnum.RetornoCobranca).ToList();
            var origensPagamento = origensIntegracaoVan.Where(x => x.ProcessoVanEnum == ProcessoVanEnum.RetornoPagamento).ToList();
            var origensExtrato = origensIntegracaoVan.Where(x => x.ProcessoVanEnum == ProcessoVanEnum.RetornoExtrato).ToList();

            // The same request list of names is sent for every origin; only the account and
            // process loaded before each call change.
            var arquivosVan = new List<IDocumento>();
            vanOnlineApi = _servicoVanOnlineApi.ObterPor(vanOnlineApi.Id);
            nomesDosArquivos.ForEach(f =>
                                     {
                                         var file = new ArquivoVan
                                                    {
                                                        FileName = f,
                                                        ProcessoVan = ProcessoVanEnum.ArquivoDoBackup
                                                    };
                                         arquivosVan.Add(file);
                                     });
            var listaDeErros = new List<string>();
            // Keyed by file name so a file that comes back empty for several origins is reported
            // only once.
            var arquivosVazios = new Dictionary<string, ArquivoVan>();
            // Análise da Cobrança
            var cont = 0;
            // Cobrança loop: PreencherIntegracaoVanOnline uses the reloaded VAN, while the DDA and
            // statement loops use each origin's own VAN.
            foreach (var origem in origenscobranca)
            {
                cont++;
                var contratoCobranca = (ContratoBancario)origem.OrigemIntegracao;
                try
                {
                    PreencherIntegracaoVanOnline(vanOnlineApi, _integracaoVanOnline, ProcessoVanEnum.RetornoCobranca,
                                                 contratoCobranca.BancoNumero, contratoCobranca.Agencia,
                                                 contratoCobranca.Conta, origem.DataDeOperacaoInicial,
                                                 origem.DataDeOperacaoFinal);
                    barraDeProgresso?.Invoke(0, 1, $"Aguarde..Fazendo a resuisição na VAN [{vanOnlineApi.DescricaoApi}] para baixar o arquivo do backup [{string.Join(",", arquivosVan.Select(x => x))}]");
                    _integracaoVanOnline.ArquivosVan.Clear();
                    // Each call replaces the previous results, so arquivosVanRetorno refers only
                    // to this origin's answer.
                    _integracaoVanOnline.ProcessarNoWebService(arquivosVan, EnumTipoProcessoWebService.BaixarArquivoDoBackup);
                    var arquivosVanRetorno = _integracaoVanOnline.ArquivosVan;
                    var listaDeHistoricos = new List<HistoricoIntegracaoVanApi>();

                    var arquivosVazios2 = arquivosVanRetorno.Where(x => x.ArquivoVazio).ToList();
                    var arquivosVanSelecionados = arquivosVanRetorno.Where(x => !x.ErroNoProcesso && !x.ArquivoVazio).ToList();
                    var arquivosVanErro = arquivosVanRetorno.Where(x => x.ErroNoProcesso).ToList();

                    IncluirArquivosVaziosSemDuplicidade(arquivosVazios, arquivosVazios2);

                    arquivosVanSelecionados.ForEach(f =>
                    {
                        // Files without a local path are skipped. Names starting with the
                        // statement, payment or DDA prefixes are left to their own loops, so any
                        // other name, including one with none of the known prefixes, is filed as
                        // cobrança here.
                        if (string.IsNullOrEmpty(f.FilePath)) return;
                        if (f.FileName.StartsWith("EXT") 
                         || f.FileName.StartsWith("PAG")
                         || f.FileName.StartsWith("RPG")
                         || f.FileName.StartsWith("DDA")) return;
                        // The folder and the file name are joined with Path.Combine, so the
                        // folder may or may not end with a separator.
                        f.FilePath = Path.Combine(contratoCobranca.DiretorioParaRetorno, f.FileName);
                        // f belongs to the integration's result list and is changed in place. Its
                        // account and process are replaced with the contract's values, and the
                        // RetornoCobranca process makes ObterHistoricoIntegracaoApi take the date
                        // from the DataArquivo text.
                        f.Banco = contratoCobranca.BancoNumero;
                        f.Agencia = contratoCobranca.Agencia;
                        f.ContaBancaria = contratoCobranca.Conta;
                        f.ProcessoVan = ProcessoVanEnum.RetornoCobranca;
                        // The file is read back from the new path in the contract's return folder,
                        // not from the path the download reported.
                        var arquivo = _servicoDeArquivo.LerArquivo(f.FilePath);
                        var historicosDoArquivo = ObterHistoricoIntegracaoApi(new List<Arquivo> { arquivo }, new List<IDocumento> { f }, StatusProcessamentoVanEnum.Processado, contratoCobranca.Codigo, contratoCobranca.DiretorioParaRetorno);
                        listaDeHistoricos.AddRange(historicosDoArquivo);
                    });

                    // Histories are saved before flagged files are reported, so files read
                    // successfully from the backup stay recorded even when the loop then throws.
                    Salvar(listaDeHistoricos);
                    if (!arquivosVanErro.Any())
                    {
                        continue;
                    }
                    var message = ObterMensagemDeArquivosComErro(arquivosVanErro);
                    throw new Exception(message);
                }
                catch (Exception e)
                {
                    // The message goes into listaDeErros and the log and is then thrown. That ends
                    // the method, so the later loops and the empty-file report do not run.
                    var message = $"[{e.Message}] no processamento da baixa de Retorno de Cobrança da VAN " +
                                  $"[{origem.VanOnlineApi.DescricaoApi}] para o Contrato/Banco [{contratoCobranca.Codigo}/{contratoCobranca.BancoNome}]...";
                    listaDeErros.Add(message);
                    LogErroServico?.Invoke(message, e);
                    throw new Exception(message);
                }
            }
            cont = 0;
            // Payment loop: cobrança, statement and DDA prefixes are skipped, and the kept files
            // are placed in the payment contract's default return folder, joined with a backslash.
            foreach (var origem in origensPagamento)
            {
                cont++;
                var contratoDePagamento = (ContratoBancarioDePagamento)origem.OrigemIntegracao;
                try
                {
                    PreencherIntegracaoVanOnline(vanOnlineApi, _integracaoVanOnline, ProcessoVanEnum.RetornoPagamento,
                                                 contratoDePagamento.CodigoDoBanco, contratoDePagamento.Agencia,
                                                 contratoDePagamento.ContaCorrente, origem.DataDeOperacaoInicial,
                                                 origem.DataDeOperacaoFinal);
                    barraDeProgresso?.Invoke(0, 1, $"Aguarde..Fazendo a resuisição na VAN [{vanOnlineApi.DescricaoApi}] para baixar o arquivo do backup [{string.Join(",", arquivosVan.Select(x => x))}]");
                    _integracaoVanOnline.ArquivosVan.Clear();
                    _integracaoVanOnline.ProcessarNoWebService(arquivosVan, EnumTipoProcessoWebService.BaixarArquivoDoBackup);
                    var arquivosVanRetorno = _integracaoVanOnline.ArquivosVan;
                    var listaDeHistoricos = new List<HistoricoIntegracaoVanApi>();

                    var arquivosVazios2 = arquivosVanRetorno.Where(x => x.ArquivoVazio).ToList();
                    var arquivosVanSelecionados = arquivosVanRetorno.Where(x => !x.ErroNoProcesso && !x.ArquivoVazio).ToList();
                    var arquivosVanErro = arquivosVanRetorno.Where(x => x.ErroNoProcesso).ToList();

                    IncluirArquivosVaziosSemDuplicidade(arquivosVazios, arquivosVazios2);
                    arquivosVanSelecionados.ForEach(f =>
                                                    {
                                                        if (string.IsNullOrEmpty(f.FilePath)) return;
                                                        if (f.FileName.StartsWith("RCO") 
                                                         || f.FileName.StartsWith("COB") 
                                                         || f.FileName.StartsWith("EXT")
                                                         || f.FileName.StartsWith("DDA")) return;
                                                        f.FilePath = contratoDePagamento.DiretorioPadraoDoDeRetorno + "\\" + f.FileName;
                                                        f.Banco = contratoDePagamento.CodigoDoBanco;
                                                        f.Agencia = contratoDePagamento.Agencia;
                                                        f.ContaBancaria = contratoDePagamento.ContaCorrente;
                                                        f.ProcessoVan = ProcessoVanEnum.RetornoPagamento;
                                                        var arquivo = _servicoDeArquivo.LerArquivo(f.FilePath);
                                                        var historicosDoArquivo = ObterHistoricoIntegracaoApi(new List<Arquivo> { arquivo }, new List<IDocumento> { f },
                                                                                                              StatusProcessamentoVanEnum.Processado,
                                                                                                              contratoDePagamento.Codigo,
                                                                                                              contratoDePagamento.DiretorioPadraoDoDeRetorno);
                                                        listaDeHistoricos.AddRange(historicosDoArquivo);
                                                    });

                    Salvar(listaDeHistoricos);
                    if (!arquivosVanErro.Any())
                    {
                        continue;
                    }
                    var message = ObterMensagemDeArquivosComErro(arquivosVanErro);
                    throw new Exception(message);
                }
                catch (Exception e)
                {
                    var message = $"[{e.Message}] no processamento da baixa de Retorno de Pagamento da VAN " +
                                  $"[{origem.VanOnlineApi.DescricaoApi}] para o Contrato/Banco " +
                                  $"[{contratoDePagamento.DescricaoComContaEBanco}]...";
                    listaDeErros.Add(message);
                    LogErroServico?.Invoke(message, e);
                    throw new Exception(message);
                }
            }
            cont = 0;
            // DDA loop: it iterates the payment-return origins again because DDA shares their
            // contract. Contracts without a DDA folder are skipped, and the skip happens before
            // any request.
            foreach (var origem in origensPagamento)
            {
                cont++;
                var contratoDePagamento = (ContratoBancarioDePagamento)origem.OrigemIntegracao;
                try
                {
                    if (string.IsNullOrEmpty(contratoDePagamento.DiretorioPadraoDeDda))
                    {
                        continue;
                    }
                    PreencherIntegracaoVanOnline(origem.VanOnlineApi, _integracaoVanOnline, ProcessoVanEnum.RetornoDda,
                                                 contratoDePagamento.CodigoDoBanco, contratoDePagamento.Agencia,
                                                 contratoDePagamento.ContaCorrente, origem.DataDeOperacaoInicial,
                                                 origem.DataDeOperacaoFinal);
                    barraDeProgresso?.Invoke(0, 1, $"Aguarde..Fazendo a resuisição na VAN [{vanOnlineApi.DescricaoApi}] para baixar o arquivo do backup [{string.Join(",", arquivosVan.Select(x => x))}]");
                    _integracaoVanOnline.ArquivosVan.Clear();
                    _integracaoVanOnline.ProcessarNoWebService(arquivosVan, EnumTipoProcessoWebService.BaixarArquivoDoBackup);
                    var arquivosVanRetorno = _integracaoVanOnline.ArquivosVan;
                    var listaDeHistoricos = new List<HistoricoIntegracaoVanApi>();

                    var arquivosVazios2 = arquivosVanRetorno.Where(x => x.ArquivoVazio).ToList();
                    var arquivosVanSelecionados = arquivosVanRetorno.Where(x => !x.ErroNoProcesso && !x.ArquivoVazio).ToList();
                    var arquivosVanErro = arquivosVanRetorno.Where(x => x.ErroNoProcesso).ToList();

                    IncluirArquivosVaziosSemDuplicidade(arquivosVazios, arquivosVazios2);
                    arquivosVanSelecionados.ForEach(f =>
                                                    {
                                                        if (string.IsNullOrEmpty(f.FilePath)) return;
                                                        // Every non-DDA prefix is excluded, so only DDA
                                                        // files and names with no known prefix are filed
                                                        // here.
                                                        if (f.FileName.StartsWith("RCO") || f.FileName.StartsWith("COB") || f.FileName.StartsWith("EXT")
                                                         || f.FileName.StartsWith("PAG") || f.FileName.StartsWith("RPG")) return;
                                                        f.FilePath = contratoDePagamento.DiretorioPadraoDeDda + "\\" + f.FileName;
                                                        f.Banco = contratoDePagamento.CodigoDoBanco;
                                                        f.Agencia = contratoDePagamento.Agencia;
                                                        f.ContaBancaria = contratoDePagamento.ContaCorrente;
                                                        f.ProcessoVan = ProcessoVanEnum.RetornoDda;
                                                        var arquivo = _servicoDeArquivo.LerArquivo(f.FilePath);
                                                        var historicosDoArquivo = ObterHistoricoIntegracaoApi(new List<Arquivo> { arquivo }, new List<IDocumento> { f },
                                                                                                              StatusProcessamentoVanEnum.Processado,
                                                                                                              contratoDePagamento.Codigo,
                                                                                                              contratoDePagamento.DiretorioPadraoDeDda);
                                                        listaDeHistoricos.AddRange(historicosDoArquivo);
                                                    });

                    Salvar(listaDeHistoricos);
                    if (!arquivosVanErro.Any())
                    {
                        continue;
                    }
                    var message = ObterMensagemDeArquivosComErro(arquivosVanErro);
                    throw new Exception(message);
                }
                catch (Exception e)
                {
                    var message = $"[{e.Message}] no processamento da baixa de Retorno de DDA da VAN " +
                                  $"[{origem.VanOnlineApi.DescricaoApi}] para o Contrato/Banco " +
                                  $"[{contratoDePagamento.DescricaoComContaEBanco}]...";
                    listaDeErros.Add(message);
                    LogErroServico?.Invoke(message, e);
                    throw new Exception(message);
                }
            }
            // Análise do Extrato

            cont = 0;
            // Statement loop: the configuration is not passed to PreencherIntegracaoVanOnline, so
            // Contas is empty for these requests. Agency and account on the kept files are left as
            // the download set them.
            foreach (var origem in origensExtrato)
            {
                cont++;
                var extratoConfiguracao = (ExtratoConfiguracao)origem.OrigemIntegracao;
                try
                {
                    PreencherIntegracaoVanOnline(origem.VanOnlineApi, _integracaoVanOnline, ProcessoVanEnum.RetornoExtrato,
                                                 extratoConfiguracao.BancoCodigo, string.Empty, string.Empty,
                                                 origem.DataDeOperacaoInicial,
                                                 origem.DataDeOperacaoFinal);
                    barraDeProgresso?.Invoke(0, 1, $"Aguarde..Fazendo a resuisição na VAN [{vanOnlineApi.DescricaoApi}] para baixar o arquivo do backup [{string.Join(",", arquivosVan.Select(x => x))}]");
                    _integracaoVanOnline.ArquivosVan.Clear();
                    _integracaoVanOnline.ProcessarNoWebService(arquivosVan, EnumTipoProcessoWebService.BaixarArquivoDoBackup);
                    var arquivosVanRetorno = _integracaoVanOnline.ArquivosVan;
                    var listaDeHistoricos = new List<HistoricoIntegracaoVanApi>();

                    var arquivosVazios2 = arquivosVanRetorno.Where(x => x.ArquivoVazio).ToList();
                    var arquivosVanSelecionados = arquivosVanRetorno.Where(x => !x.ErroNoProcesso && !x.ArquivoVazio).ToList();
                    var arquivosVanErro = arquivosVanRetorno.Where(x => x.ErroNoProcesso).ToList();

                    IncluirArquivosVaziosSemDuplicidade(arquivosVazios, arquivosVazios2);
                    arquivosVanSelecionados.ForEach(f =>
                                                    {
                                                        if (string.IsNullOrEmpty(f.FilePath)) return;
                                                        if (f.FileName.StartsWith("RCO") || f.FileName.StartsWith("COB") || f.FileName.StartsWith("PAG") 
                                                         || f.FileName.StartsWith("RPG")
                                                         || f.FileName.StartsWith("DDA")) return;
                                                        // The configuration Id is used as the contract id of
                                                        // these histories, matching what
                                                        // ProcessarVanDeExtratoBancario does for normal
                                                        // downloads.
                                                        f.FilePath = extratoConfiguracao.DiretorioRetorno + "\\" + f.FileName;
                                                        f.Banco = extratoConfiguracao.BancoCodigo;
                                                        f.ProcessoVan = ProcessoVanEnum.RetornoExtrato;
                                                        var arquivo = _servicoDeArquivo.LerArquivo(f.FilePath);
                                                        var historicosDoArquivo = ObterHistoricoIntegracaoApi(new List<Arquivo> { arquivo }, new List<IDocumento> { f },
                                                                                                              StatusProcessamentoVanEnum.Processado,
                                                                                                              extratoConfiguracao.Id,
                                                                                                              extratoConfiguracao.DiretorioRetorno);
                                                        listaDeHistoricos.AddRange(historicosDoArquivo);
                                                    });

                    Salvar(listaDeHistoricos);
                    if (!arquivosVanErro.Any())
                    {
                        continue;
                    }
                    var message = ObterMensagemDeArquivosComErro(arquivosVanErro);
                    throw new Exception(message);
                }
                catch (Exception e)
                {
                    var message = $"[{e.Message}] no processamento de Baixa de Extratos Bancários da VAN " +
                                  $"[{origem.VanOnlineApi.DescricaoApi}] para o Banco [{extratoConfiguracao.BancoCodigo} - {extratoConfiguracao.BancoNome}]...";
                    listaDeErros.Add(message);
                    LogErroServico?.Invoke(message, e);
                    throw new Exception(message);
                }
            }
            // Because every catch above rethrows, reaching this line means no origin failed, and
            // listaDeErros holds only the empty-file messages added here.
            RegistrarArquivosVazios(arquivosVazios.Values.ToList(), $"da baixa do backup de [{vanOnlineApi.DescricaoApi}]",
                                    listaDeErros);
            // Service runs return quietly even when empty files were found; interactive callers
            // get them as one exception, one per line.
            if (!listaDeErros.Any() || ChamadoPeloServico) return;
            var erros = string.Join("\n", listaDeErros);
            throw new Exception(erros);
        }

        /// <summary>
        /// Assigning through the indexer replaces an entry with the same key: if "A.RET" comes back
        /// empty for two origins, the second object is kept and only one message is written.
        /// </summary>
        private static void IncluirArquivosVaziosSemDuplicidade(Dictionary<string, ArquivoVan> arquivosVaziosDoBackup, List<ArquivoVan> arquivosVazios)
        {
            foreach (var f in arquivosVazios)
                arquivosVaziosDoBackup[f.FileName] = f;
        }
    }
}
