/*
 * Serves credit administration records and their history. It forwards lookups, inserts, updates
 * and removals to the record and history repositories, and splits large key lists into batches of
 * 1000. A filtered search goes from ObterPor(filtros) through ObterListaDeFiltros, which sets up
 * the injected filter objects, then to the repository, then through RemoverTitulosDuplicados.
 * Status changes go through AtualizarStatusAdminCredito. It reloads the records by NossoNumero,
 * leaves cancelled ones alone, and writes history and updates in one transaction. It throws
 * afterwards if any records were skipped.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.AdministracoesDeCredito
{
    public class ServicoDeAdminCredito : IServicoDeAdminCredito
    {
        private readonly ITodosOsArquivosAdminCredito _todosOsArquivosAdminCredito;
        private readonly ITodosOsArquivosAdminCreditoHistorico _todosOsArquivosAdminCreditoHistorico;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly IUsuarioConectado _usuarioConectado;
        /// <summary>
        /// The filter objects below are injected once and reconfigured by ObterListaDeFiltros on
        /// every filtered search, so a filter keeps the values from the last call that activated it
        /// even when a later call leaves it out of the list.
        /// </summary>
        private readonly IFiltraAdministracaoDeCreditoPorParceiro _filtraAdminCreditoPorParceiro;
        private readonly IFiltraAdministracaoDeCreditoPorConvenio _filtraAdminCreditoPorConvenio;
        private readonly IFiltraAdministracaoDeCreditoPorEmissao _filtraAdminCreditoPorEmissao;
        private readonly IFiltraAdministracaoDeCreditoPorEmpressaId _filtraAdminCreditoPorEmpresaId;
        private readonly IFiltraAdministracaoDeCreditoPorStatus _filtraAdminCreditoPorStatus;
        private readonly IFiltraAdministracaoDeCreditoPorVencimento _filtraAdminCreditoPorVencimento;

        public ServicoDeAdminCredito(ITodosOsArquivosAdminCredito todosOsArquivosAdminCredito,
                                     ITodosOsArquivosAdminCreditoHistorico todosOsArquivosAdminCreditoHistorico,
                                     IControleDeTransacao controleDeTransacao,
                                     IServicoDeEmpresaLocal servicoDeEmpresaLocal,
                                     IUsuarioConectado usuarioConectado,
                                     IFiltraAdministracaoDeCreditoPorParceiro filtraAdminCreditoPorParceiro,
                                     IFiltraAdministracaoDeCreditoPorConvenio filtraAdminCreditoPorConvenio,
                                     IFiltraAdministracaoDeCreditoPorEmissao filtraAdminCreditoPorEmissao,
                                     IFiltraAdministracaoDeCreditoPorEmpressaId filtraAdminCreditoPorEmpresaId,
                                     IFiltraAdministracaoDeCreditoPorStatus filtraAdminCreditoPorStatus,
                                     IFiltraAdministracaoDeCreditoPorVencimento filtraAdminCreditoPorVencimento)
        {
            _todosOsArquivosAdminCredito = todosOsArquivosAdminCredito;
            _controleDeTransacao = controleDeTransacao;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _todosOsArquivosAdminCreditoHistorico = todosOsArquivosAdminCreditoHistorico;
            _usuarioConectado = usuarioConectado;
            _filtraAdminCreditoPorParceiro = filtraAdminCreditoPorParceiro;
            _filtraAdminCreditoPorParceiro = filtraAdminCreditoPorParceiro;
            _filtraAdminCreditoPorConvenio = filtraAdminCreditoPorConvenio;
            _filtraAdminCreditoPorEmissao = filtraAdminCreditoPorEmissao;
            _filtraAdminCreditoPorEmpresaId = filtraAdminCreditoPorEmpresaId;
            _filtraAdminCreditoPorStatus = filtraAdminCreditoPorStatus;
            _filtraAdminCreditoPorVencimento = filtraAdminCreditoPorVencimento;
        }

        /// <summary>
        /// Unlike ObterPorNossoNumero, this passes the whole list to the repository in one call,
        /// with no batching.
        /// </summary>
        public List<ArquivosAdministracaoDeCredito> ObterPor(List<string> seriaisNf)
        {
            return _todosOsArquivosAdminCredito.ObterPor(seriaisNf);
        }

        public List<ArquivosAdministracaoDeCredito> ObterPorNossoNumero(List<string> nossoNumeros)
        {
            var adminCreditos = new List<ArquivosAdministracaoDeCredito>();

            // An empty list returns at once, without calling the repository.
            if (!nossoNumeros.Any()) return adminCreditos;

            // Keys are sent in batches of at most 1000; for 2500 keys the loop queries 1000, 1000
            // and 500, with batchInicio going 0, 1000, 2000, 2500 and then stopping.
            const int batchSizeMaximo = 1000;
            var batchInicio = 0;
            var totalItens = nossoNumeros.Count;

            while (batchInicio < totalItens)
            {
                var batch = nossoNumeros
                    .Skip(batchInicio)
                    .Take(batchSizeMaximo)
                    .ToList();

                // Advancing by the real batch size lets the last, shorter batch end the loop
                // exactly at totalItens.
                batchInicio += batch.Count;

                var credito = _todosOsArquivosAdminCredito.ObterPorNossoNumero(batch);

                adminCreditos.AddRange(credito);
            }

            return adminCreditos;
        }

        /// <summary>
        /// Uses the same 1000-item batching as ObterPorNossoNumero but has no early return; an
        /// empty list simply skips the loop and yields an empty result.
        /// </summary>
        public List<ArquivosAdministracaoDeCreditoHistorico> ObterHistoricosPor(List<int> boletoIds)
        {
            var historicos = new List<ArquivosAdministracaoDeCreditoHistorico>();

            const int batchSizeMaximo = 1000;
            var batchInicio = 0;

            while (batchInicio < boletoIds.Count)
            {
                var batch = boletoIds
                            .Skip(batchInicio)
                            .Take(batchSizeMaximo)
                            .ToList();

                batchInicio += batch.Count;

                historicos.AddRange(_todosOsArquivosAdminCreditoHistorico.ObterTodosPor(batch));
            }

            return historicos;
        }

        public List<ArquivosAdministracaoDeCredito> ObterPor(int remessaId)
        {
            return _todosOsArquivosAdminCredito.ObterTodosPor(remessaId);
        }

        /// <summary>
        /// A null filter object gives an empty filter array, which is still passed to the
        /// repository; the result is then deduplicated.
        /// </summary>
        public List<ArquivosAdministracaoDeCredito> ObterPor(FiltroAdministracaoDeCredito filtros)
        {
            var filtrosAtivos = ObterListaDeFiltros(filtros);

            var administracaoDeCredito = _todosOsArquivosAdminCredito.ObterPor(filtrosAtivos.ToArray());

            return RemoverTitulosDuplicados(administracaoDeCredito);
        }

        /// <summary>
        /// Records with the same trimmed NossoNumero, ValorBoleto and due date, ignoring the time,
        /// count as one title, and the one with the highest Codigo is kept. For example, Codigo 5
        /// with " 123" due at 10:00 and Codigo 9 with "123" due at 15:00 the same day, same value,
        /// leave only 9. Null NossoNumero values group together, and the output is sorted by
        /// ascending Codigo.
        /// </summary>
        private static List<ArquivosAdministracaoDeCredito> RemoverTitulosDuplicados(List<ArquivosAdministracaoDeCredito> arquivosAdminCredito)
        {
            // Remove Titulos duplicados
            return arquivosAdminCredito
                .GroupBy(a => new
                {
                    NossoNumero = a.NossoNumero?.Trim(),
                    a.ValorBoleto,
                    a.BoletoVencimento.Date
                })
                .Select(g => g
                    .OrderByDescending(a => a.Codigo)
                    .First())
                .OrderBy(a => a.Codigo)
                .ToList();
        }

        public List<ArquivosAdministracaoDeCredito> ObterPor(List<int> boletoIds, int movimentoId)
        {
            return _todosOsArquivosAdminCredito.ObterPor(boletoIds, movimentoId);
        }

        public List<ArquivosAdministracaoDeCredito> ObterPorNumeroDoDocumento(List<string> documentoId)
        {
            return _todosOsArquivosAdminCredito.ObterPorNumeroDoDocumento(documentoId);
        }

        public void Salvar(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos)
        {
            _todosOsArquivosAdminCredito.Incluir(arquivosAdminCreditos);
        }

        public void Atualizar(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos)
        {
            _todosOsArquivosAdminCredito.Atualizar(arquivosAdminCreditos);
        }

        /// <summary>
        /// The caller's list only supplies NossoNumero keys: the records are reloaded, split by
        /// status, updated and logged in one transaction, and the caller's list is then refilled.
        /// </summary>
        public void AtualizarStatusAdminCredito(List<ArquivosAdministracaoDeCredito> administracaoDeCreditos, AdminCreditoStatusEnum adminCreditoStatusEnum, bool gerarHistorico = true, string mensagemHistorico = "")
        {
            // Cancelled records are never changed here; they are set aside so the error at the end
            // can name them.
            List<AdminCreditoStatusEnum> statusNaoPermitido = new List<AdminCreditoStatusEnum>() { AdminCreditoStatusEnum.Cancelado };

            // Statuses are judged on the stored values returned by this lookup, not on the objects
            // passed in.
            var itensSelecionados = ObterPorNossoNumero(administracaoDeCreditos.Select(x => x.NossoNumero).ToList());

            var itensNaoAtualizado = itensSelecionados.Where(c => statusNaoPermitido.Contains(c.AdminCreditoStatusEnum)).ToList();

            var itensAtualizar = itensSelecionados.Where(c => !statusNaoPermitido.Contains(c.AdminCreditoStatusEnum)).ToList();

            itensAtualizar.ForEach(c =>
            {
                c.AdminCreditoStatus = adminCreditoStatusEnum.To<int>();
                // An existing positive OperacaoId is kept, and only zero or negative ones are
                // filled with EnumTipoDeOperacao.Valor.
                c.OperacaoId = c.OperacaoId > 0 ? c.OperacaoId : EnumTipoDeOperacao.Valor.To<int>();
            });

            // The caller's list is refilled with Copy2 of every reloaded record, cancelled ones
            // included, taken after the new status was set on the rest.
            administracaoDeCreditos.Clear();
            administracaoDeCreditos.AddRange(itensSelecionados.Copy2());

            using (var transacao = _controleDeTransacao.Crie())
            {
                // History is built from itensAtualizar after the status change, and GerarHistorico
                // reads AdminCreditoStatus from each entity, so every history row records the new
                // status.
                if (gerarHistorico)
                    GerarHistorico(itensAtualizar, mensagemHistorico);

                Atualizar(itensAtualizar);

                // Nothing is committed unless both the history insert and the update succeed.
                transacao.Complete();
            }

            // This runs only after the transaction has committed, so the allowed records stay
            // updated even though the caller gets an exception listing the Codigo of each
            // cancelled record.
            if (itensNaoAtualizado.Any())
            {
                throw new Exception("Não e possivel alterar o status para a(s) remesa(s) [" + string.Join(", ", itensNaoAtualizado.Select(c => c.Codigo)) + "], com status [" + string.Join("/", statusNaoPermitido.Select(c => c.GetDescription())) + "]");
            }
        }

        public void RemoverAdminCredito(List<ArquivosAdministracaoDeCredito> administracaoDeCreditos)
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                // Removal runs in its own transaction and is committed only if Remover returns
                // without throwing.
                _todosOsArquivosAdminCredito.Remover(administracaoDeCreditos);

                transacao.Complete();
            }
        }

        /// <summary>
        /// Each row uses the record's current AdminCreditoStatus, falling back to 0m converted with
        /// To&lt;int&gt; when it is null; unlike the other overload, this one calls Incluir even
        /// for an empty list.
        /// </summary>
        public void GerarHistorico(List<ArquivosAdministracaoDeCredito> administracaoDeCreditos, string mensagem = "")
        {
            var historico = administracaoDeCreditos
                .Select(b => ObterHistorico(b, mensagem, b.AdminCreditoStatus ?? ((int)0m.To<int>())))
                .ToList();

            _todosOsArquivosAdminCreditoHistorico.Incluir(historico);
        }

        /// <summary>
        /// Uses one given status for every row and a per-record message; an empty list returns
        /// before the message function or the repository is called.
        /// </summary>
        public void GerarHistorico(List<ArquivosAdministracaoDeCredito> administracaoDeCreditos, AdminCreditoStatusEnum status, Func<ArquivosAdministracaoDeCredito, string> obterMensagem)
        {
            if (!administracaoDeCreditos.Any()) return;

            var historico = administracaoDeCreditos
                .Select(b => ObterHistorico(b, obterMensagem(b), status.To<int>()))
                .ToList();

            _todosOsArquivosAdminCreditoHistorico.Incluir(historico);
        }

        /// <summary>
        /// Copies the record's identifiers into a history row stamped with the connected user's
        /// name and the local DateTime.Now; a null TipoMovimentoId becomes
        /// EnumTipoDeMovimentoGenerico.NaoInformado.
        /// </summary>
        private ArquivosAdministracaoDeCreditoHistorico ObterHistorico(ArquivosAdministracaoDeCredito b, string mensagem, int status)
        {
            return new ArquivosAdministracaoDeCreditoHistorico
            {
                BoletoId = b.BoletoId,
                DocumentoId = b.DocumentoId,
                ConvenioId = b.ConvenioId,
                RemessaId = b.RemessaId,
                DataRemessa = b.DataRemessa,
                Mensagem = mensagem,
                Usuario = _usuarioConectado.UserName,
                DataHistorico = DateTime.Now,
                TipoDocumentoId = b.TipoDocumentoId,
                TipoMovimentoId = b.TipoMovimentoId ?? EnumTipoDeMovimentoGenerico.NaoInformado.To<int>(),
                CotasAReceberId = b.ContasAReceberId,
                EmpresaId = b.EmpresaId,
                AdminCreditoStatus = status
            };
        }

        private List<IFiltraAdministracaoDeCredito> ObterListaDeFiltros(FiltroAdministracaoDeCredito filtros)
        {
            var fAdminCreditos = new List<IFiltraAdministracaoDeCredito>();

            if (filtros == null) return fAdminCreditos;

            // Company ids come from the database name, from EmpresaIds, or both. If the database
            // yields companies 1, 2, 3 and EmpresaIds is [2, 7], the match gives [2] and 7 is
            // appended, giving [2, 7]. With only the database name, the result is [1, 2, 3].
            if (filtros.EmpresaIds.Any() || !string.IsNullOrEmpty(filtros.BancoDeDadosEmpresa))
            {
                var idsEmpresas = new List<int>();

                if (!string.IsNullOrEmpty(filtros.BancoDeDadosEmpresa))
                {
                    var empresas = _servicoDeEmpresaLocal.ObterPor(filtros.BancoDeDadosEmpresa);

                    // Verifica se no filtro possui a empresa, e retorna apenas ela
                    if (filtros.EmpresaIds.Any())
                    {
                        idsEmpresas.AddRange(empresas.Where(e => filtros.EmpresaIds.Contains(e.Codigo)).Select(x => x.Codigo));
                    }
                    // Caso contrario, retorna todas as empresas do banco
                    else if (empresas.Any())
                    {
                        idsEmpresas.AddRange(empresas.Select(x => x.Codigo));
                    }
                }

                // Verifica se nem todas as empresas foram incluidas na lista
                if (filtros.EmpresaIds.Any())
                {
                    // Requested ids not found in the database list are still appended, so whenever
                    // EmpresaIds is given the final list holds all of them, with database matches
                    // first; the database name then only decides the ids when EmpresaIds is empty.
                    idsEmpresas.AddRange(filtros.EmpresaIds.Where(e => !idsEmpresas.Contains(e)));
                }

                // If the database name matches no company and no ids are given, the list is empty
                // but the filter is still added.
                _filtraAdminCreditoPorEmpresaId.EmpresaIds = idsEmpresas;
                fAdminCreditos.Add(_filtraAdminCreditoPorEmpresaId);
            }

            if (!string.IsNullOrEmpty(filtros.ParceiroCodigo))
            {
                _filtraAdminCreditoPorParceiro.ParceiroCodigo = filtros.ParceiroCodigo;

                fAdminCreditos.Add(_filtraAdminCreditoPorParceiro);
            }

            if (filtros.ConvenioId > 0)
            {
                _filtraAdminCreditoPorConvenio.ConvenioId = filtros.ConvenioId;

                fAdminCreditos.Add(_filtraAdminCreditoPorConvenio);
            }

            // Either bound alone activates the filter, and the missing bound is passed on as null;
            // the due-date filter below follows the same rule.
            if (filtros.EmissaoInicio.HasValue || filtros.EmissaoFinal.HasValue)
            {
                _filtraAdminCreditoPorEmissao.DataDeInicio = filtros.EmissaoInicio;
                _filtraAdminCreditoPorEmissao.DataDeTermino = filtros.EmissaoFinal;

                fAdminCreditos.Add(_filtraAdminCreditoPorEmissao);
            }

            if (filtros.VencimentoInicio.HasValue || filtros.VencimentoFinal.HasValue)
            {
                _filtraAdminCreditoPorVencimento.DataDeInicio = filtros.VencimentoInicio;
                _filtraAdminCreditoPorVencimento.DataDeTermino = filtros.VencimentoFinal;

                fAdminCreditos.Add(_filtraAdminCreditoPorVencimento);
            }

            // An empty StatusIds list leaves the status filter out of the query.
            if (filtros.StatusIds.Any())
            {
                _filtraAdminCreditoPorStatus.StatusIds = filtros.StatusIds;

                fAdminCreditos.Add(_filtraAdminCreditoPorStatus);
            }

            return fAdminCreditos;
        }
    }
}
