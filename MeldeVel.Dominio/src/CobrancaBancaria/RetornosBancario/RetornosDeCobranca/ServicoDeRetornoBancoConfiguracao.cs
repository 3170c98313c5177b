/*
 * Loads, synchronizes and deletes a bank's return configurations, each tied to an occurrence code
 * and carrying a list of motivos, and writes audit log entries for the changes made through
 * Salvar. Salvar takes the complete desired list for a bank and reads the stored set once. Inside
 * one transaction it then matches the two lists by Codigo: stored items missing from the input are
 * deleted, input items with unknown codes are inserted, and matching items are compared property
 * by property and motivo by motivo. Insert and update paths call the injected validators before
 * the repository call, and logs go through SalvarLogSeNecessario. ObterDoLayoutDoBanco instead
 * builds unsaved configurations from the occurrences of a contract's remittance layout.
 */
using FluentValidation;
using MeldeVel.Dominio.Comum.Validacoes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.LogsCadastro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public class ServicoDeRetornoBancoConfiguracao : IServicoDeRetornoBancoConfiguracao
    {
        private readonly ITodosOsRetornoBancoConfiguracao _todosOsRetornoBancoConfiguracao;
        private readonly ITodosOsRetornoBancoConfiguracaoMotivo _todosOsRetornoBancoConfiguracaoMotivo;
        private readonly IControleDeTransacao _controleDeTransacao;
        /// <summary>
        /// Validators are called with ValideParaIncluir, ValideParaIncluirLista or
        /// ValideParaAtualizar just before each matching repository insert or update, so a failure
        /// stops the write inside the open transaction.
        /// </summary>
        private readonly IValidator<RetornoBancoConfiguracao> _validadorDeRetornoBancoConfiguracao;
        private readonly IValidator<RetornoBancoConfiguracaoMotivo> _validadorDeRetornoBancoConfiguracaoMotivo;
        private readonly IServicoCobrancaLayout _servicoCobrancaLayout;
        /// <summary>
        /// Stamped as Situacao on every configuration and motivo that
        /// ConverteOcorrenciasEmRetornoConfiguracao and ConverterEmRetornoConfiguracaoMotivo
        /// generate from a layout.
        /// </summary>
        private const int SituacaoNaoAltera = -1;
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
        private readonly IServicoLogCadastro _servicoLogCadastro;

        public ServicoDeRetornoBancoConfiguracao(
            ITodosOsRetornoBancoConfiguracao todosOsRetornoBancoConfiguracao,
            ITodosOsRetornoBancoConfiguracaoMotivo todosOsRetornoBancoConfiguracaoMotivo,
            IControleDeTransacao controleDeTransacao,
            IValidator<RetornoBancoConfiguracao> validadorDeRetornoBancoConfiguracao,
            IValidator<RetornoBancoConfiguracaoMotivo> validadorDeRetornoBancoConfiguracaoMotivo,
            IServicoCobrancaLayout servicoCobrancaLayout,
            IBancoDeDadosAddon bancoDeDadosAddon,
            IServicoLogCadastro servicoLogCadastro)
        {
            _todosOsRetornoBancoConfiguracao = todosOsRetornoBancoConfiguracao;
            _todosOsRetornoBancoConfiguracaoMotivo = todosOsRetornoBancoConfiguracaoMotivo;
            _controleDeTransacao = controleDeTransacao;
            _validadorDeRetornoBancoConfiguracao = validadorDeRetornoBancoConfiguracao;
            _validadorDeRetornoBancoConfiguracaoMotivo = validadorDeRetornoBancoConfiguracaoMotivo;
            _servicoCobrancaLayout = servicoCobrancaLayout;
            _bancoDeDadosAddon = bancoDeDadosAddon;
            _servicoLogCadastro = servicoLogCadastro;
        }

        /// <summary>
        /// Reads the bank's configurations sorted by OcorrenciaCodigo. It then fetches all their
        /// motivos in one batch query and distributes them in memory by ConfiguracaoId, each list
        /// sorted by Codigo.
        /// </summary>
        public List<RetornoBancoConfiguracao> ObterPor(int bancoId)
        {
            List<RetornoBancoConfiguracao> retornosDoBancoConfiguracao = _todosOsRetornoBancoConfiguracao.ObterPor(bancoId).OrderBy(c => c.OcorrenciaCodigo).ToList();
            // With no configurations it returns the empty list at once, so the motivo repository
            // is never queried with an empty id list.
            if (!retornosDoBancoConfiguracao.Any()) return retornosDoBancoConfiguracao;

            List<int> idsDaConfiguracaoDoBanco = retornosDoBancoConfiguracao.Select(c => c.Codigo).ToList();

            List<RetornoBancoConfiguracaoMotivo> motivos = _todosOsRetornoBancoConfiguracaoMotivo.ObterPor(idsDaConfiguracaoDoBanco);

            retornosDoBancoConfiguracao.ForEach(c => { c.Motivos = motivos.Where(m => m.ConfiguracaoId == c.Codigo).OrderBy(x => x.Codigo).ToList(); });

            return retornosDoBancoConfiguracao;
        }

        /// <summary>
        /// The stored snapshot is read before the transaction opens, and all three steps compare
        /// against that same snapshot. Their sets are therefore disjoint by Codigo. Example: stored
        /// codes {1,2,3} and input codes {2,3,0} give removal of 1, insertion of the item with 0,
        /// and an update check for 2 and 3.
        /// </summary>
        public void Salvar(int bancoId, List<RetornoBancoConfiguracao> retornosBancoConfig)
        {
            List<RetornoBancoConfiguracao> retornosBancoConfiguracaoDoBanco = ObterPor(bancoId);

            // Input items with BancoId 0 take the bank passed in, so the inserts and the log
            // entries, which use BancoId as Objeto, refer to that bank.
            retornosBancoConfig.ForEach(r => { if (r.BancoId == 0) r.BancoId = bancoId; });

            using (var transacao = _controleDeTransacao.Crie())
            {
                SalvarRemover(retornosBancoConfig, retornosBancoConfiguracaoDoBanco);
                SalvarIncluir(retornosBancoConfig, retornosBancoConfiguracaoDoBanco);
                SalvarAtualizar(retornosBancoConfig, retornosBancoConfiguracaoDoBanco);

                // Complete is reached only when none of the steps threw, so a validation failure
                // in any step leaves the whole save uncommitted.
                transacao.Complete();
            }
        }

        /// <summary>
        /// Handles input configurations whose Codigo exists in the snapshot. Their motivos are
        /// synchronized every time, but a configuration row is rewritten only when its public
        /// properties differ from the stored copy.
        /// </summary>
        private void SalvarAtualizar(List<RetornoBancoConfiguracao> retornosBancoConfig, List<RetornoBancoConfiguracao> retornosBancoConfigDoBanco)
        {
            var idsDasConfiguracaoDoBanco = retornosBancoConfigDoBanco.Select(x => x.Codigo).ToList();
            var retornoBancoConfiguracoes = retornosBancoConfig.Where(x => idsDasConfiguracaoDoBanco.Contains(x.Codigo)).ToList();
            if (!retornoBancoConfiguracoes.Any()) return;

            var retorno = new List<RetornoBancoConfiguracao>();
            var listaParaLog = new List<LogCadastro>();
            foreach (var configuracao in retornoBancoConfiguracoes)
            {
                // Cannot be null here, because the filter above kept only codes present in the
                // stored list.
                var retornoBancoConfiguracao = retornosBancoConfigDoBanco.FirstOrDefault(x => x.Codigo == configuracao.Codigo);
                bool configuracaoItemAlterado = !configuracao.PublicInstancePropertiesEqual(retornoBancoConfiguracao);
                if (configuracaoItemAlterado) retorno.Add(configuracao);

                // Motivos are bound to the parent's Codigo before the three motivo steps, so
                // motivos that are inserted or updated carry the right ConfiguracaoId.
                configuracao.Motivos.ForEach(x => x.ConfiguracaoId = configuracao.Codigo);
                // The motivo order is removal, then insertion, then update. Each step recomputes
                // its own set from the stored motivos of this configuration.
                SalvarAtualizarRemoverMotivos(configuracao, retornoBancoConfiguracao);
                SalvarAtualizarIncluirMotivos(configuracao, retornoBancoConfiguracao);
                SalvarAtualizarAtualizarMotivos(configuracao, retornoBancoConfiguracao);
                // The differing properties are collected after the motivo steps have run. Each
                // entry gets the bank id as Objeto and the class name as a prefix on Campo, for
                // example "Classe => Campo".
                var listaPropriedadeParaLog = configuracao.PropriedadePublicaDiferente(retornoBancoConfiguracao);
                {
                    listaPropriedadeParaLog.ForEach(f =>
                    {
                        f.Objeto = configuracao.BancoId.ToString();
                        f.Campo = f.Classe + " => " + f.Campo;
                    });
                    listaParaLog.AddRange(listaPropriedadeParaLog);
                }
            }

            // When no configuration differs, the method returns here, and the property logs
            // gathered above are not written. Motivo changes have already been logged by the
            // sub-steps.
            if (!retorno.Any()) return;

            _validadorDeRetornoBancoConfiguracao.ValideParaAtualizar(retorno);
            _todosOsRetornoBancoConfiguracao.Atualizar(retorno);

            SalvarLogSeNecessario(listaParaLog);
        }

        /// <summary>
        /// Builds log entries for changed motivos by comparing the full input motivo list with the
        /// stored one, pairing items by Codigo. Campo is rewritten with the occurrence as context:
        /// occurrence "06" and field "Prioridade" give "Ocorrência: 06 =&gt; Motivo =&gt;
        /// Prioridade".
        /// </summary>
        private static List<LogCadastro> ObterLogMotivosAlterados(RetornoBancoConfiguracao configuracao, RetornoBancoConfiguracao retornoBancoConfiguracao)
        {
            var listaParaLog = configuracao.Motivos.ObterDiferentesParaLog(retornoBancoConfiguracao.Motivos, (x, c) => x.Codigo == c.Codigo);
            listaParaLog.ForEach(motivo =>
            {
                motivo.Objeto = configuracao.BancoId.ToString();
                motivo.Campo = "Ocorrência: " + configuracao.OcorrenciaCodigo + " => Motivo => " + motivo.Campo;
                motivo.Classe = "RetornoBancoConfiguracao";
            });

            return listaParaLog;
        }

        /// <summary>
        /// Updates motivos whose Codigo exists in both the input and the stored configuration. It
        /// proceeds only when the comparison by Codigo returns at least one motivo that differs.
        /// </summary>
        private void SalvarAtualizarAtualizarMotivos(RetornoBancoConfiguracao retornoConfiguracao, RetornoBancoConfiguracao retornoBancoConfiguracao)
        {
            if (retornoBancoConfiguracao == null || !retornoConfiguracao.Motivos.Any()) return;

            var motivosIdsDoBanco = retornoBancoConfiguracao.Motivos.Select(x => x.Codigo).ToList();
            var motivosParaAlteracao = retornoConfiguracao.Motivos.Where(x => motivosIdsDoBanco.Contains(x.Codigo)).ToList();

            var retornoConfiguracaoMotivo = motivosParaAlteracao.ObterDiferentesPor(retornoBancoConfiguracao.Motivos, (x, c) => x.Codigo == c.Codigo);
            if (!retornoConfiguracaoMotivo.Any()) return;
            // The parent configuration is validated for update before its motivos are validated
            // and written.
            _validadorDeRetornoBancoConfiguracao.ValideParaAtualizar(retornoConfiguracao);
            _validadorDeRetornoBancoConfiguracaoMotivo.ValideParaAtualizar(retornoConfiguracaoMotivo);

            _todosOsRetornoBancoConfiguracaoMotivo.Atualizar(retornoConfiguracaoMotivo);

            var logCadastro = ObterLogMotivosAlterados(retornoConfiguracao, retornoBancoConfiguracao);
            SalvarLogSeNecessario(logCadastro);
        }

        /// <summary>
        /// Inserts input motivos whose Codigo is not among the stored motivos of the same
        /// configuration. It sets their ConfiguracaoId again from the parent before validating the
        /// list.
        /// </summary>
        private void SalvarAtualizarIncluirMotivos(RetornoBancoConfiguracao retornoConfiguracao, RetornoBancoConfiguracao retornoBancoConfiguracao)
        {
            if (retornoBancoConfiguracao == null || !retornoConfiguracao.Motivos.Any()) return;

            var motivosIdsDoBanco = retornoBancoConfiguracao.Motivos.Select(x => x.Codigo).ToList();
            var motivosParaInclusao = retornoConfiguracao.Motivos.Where(x => !motivosIdsDoBanco.Contains(x.Codigo)).ToList();

            if (!motivosParaInclusao.Any()) return;
            motivosParaInclusao.ForEach(m => m.ConfiguracaoId = retornoConfiguracao.Codigo);
            _validadorDeRetornoBancoConfiguracao.ValideParaAtualizar(retornoConfiguracao);
            _validadorDeRetornoBancoConfiguracaoMotivo.ValideParaIncluirLista(motivosParaInclusao);
            _todosOsRetornoBancoConfiguracaoMotivo.Incluir(motivosParaInclusao);

            var retornoMotivosParaInclusaoLog = ObterLogMotivosIncluidos(retornoConfiguracao, motivosParaInclusao);

            SalvarLogSeNecessario(retornoMotivosParaInclusaoLog);
        }

        /// <summary>
        /// Produces one log entry per inserted motivo, with the motivo code as ValorNovo and no
        /// ValorAntigo.
        /// </summary>
        private static List<LogCadastro> ObterLogMotivosIncluidos(RetornoBancoConfiguracao retornoConfiguracao, List<RetornoBancoConfiguracaoMotivo> motivosParaInclusao)
        {
            var motivosParaInclusaoLog = new List<LogCadastro>();
            motivosParaInclusao.ForEach(motivo =>
            {
                motivosParaInclusaoLog.Add(new LogCadastro
                {
                    Objeto = retornoConfiguracao.BancoId.ToString(),
                    Campo = "Ocorrência: " + retornoConfiguracao.OcorrenciaCodigo + " => Motivo => MotivoCodigo",
                    Classe = "RetornoBancoConfiguracao",
                    ValorNovo = motivo.MotivoCodigo.ToString()
                });
            });

            return motivosParaInclusaoLog;
        }

        /// <summary>
        /// Deletes stored motivos whose Codigo no longer appears in the input configuration. The
        /// log entries are built before the deletion, from the stored items.
        /// </summary>
        private void SalvarAtualizarRemoverMotivos(RetornoBancoConfiguracao retornoConfiguracao, RetornoBancoConfiguracao retornoBancoConfiguracao)
        {
            if (retornoBancoConfiguracao == null) return;

            var idsDosMotivos = retornoConfiguracao.Motivos.Select(x => x.Codigo).ToList();
            var motivosParaRemover = retornoBancoConfiguracao.Motivos.Where(x => !idsDosMotivos.Contains(x.Codigo)).ToList();
            if (!motivosParaRemover.Any()) return;

            var logMotivosParaRemocao = ObterLogMotivosRemocao(retornoConfiguracao, motivosParaRemover);

            retornoConfiguracao.Motivos.RemoveAll(x => motivosParaRemover.Select(r => r.Codigo).Contains(x.Codigo));
            _todosOsRetornoBancoConfiguracaoMotivo.Remover(motivosParaRemover);

            SalvarLogSeNecessario(logMotivosParaRemocao);
        }

        /// <summary>
        /// Produces one log entry per deleted motivo, with its code as ValorAntigo and no
        /// ValorNovo.
        /// </summary>
        private static List<LogCadastro> ObterLogMotivosRemocao(RetornoBancoConfiguracao retornoConfiguracao, List<RetornoBancoConfiguracaoMotivo> motivosParaRemover)
        {
            var motivosParaRemocaoLog = new List<LogCadastro>();
            motivosParaRemover.ForEach(m =>
            {
                motivosParaRemocaoLog.Add(new LogCadastro
                {
                    Objeto = retornoConfiguracao.BancoId.ToString(),
                    Campo = "Ocorrência: " + retornoConfiguracao.OcorrenciaCodigo + " => Motivo => MotivoCodigo",
                    Classe = "RetornoBancoConfiguracao",
                    ValorAntigo = m.MotivoCodigo
                });
            });

            return motivosParaRemocaoLog;
        }

        /// <summary>
        /// Inserts input configurations whose Codigo is absent from the snapshot. Each one is
        /// validated, inserted and logged individually, so an exception midway leaves earlier items
        /// written but uncommitted.
        /// </summary>
        private void SalvarIncluir(List<RetornoBancoConfiguracao> retornosBancoConfig, List<RetornoBancoConfiguracao> retornosBancoConfigDoBanco)
        {
            var idsDasConfiguracaoDoBanco = retornosBancoConfigDoBanco.Select(x => x.Codigo).ToList();
            var configuracoesParaIncluir = retornosBancoConfig.Where(x => !idsDasConfiguracaoDoBanco.Contains(x.Codigo)).ToList();

            if (!configuracoesParaIncluir.Any()) return;

            configuracoesParaIncluir.ForEach(configuracao =>
            {
                _validadorDeRetornoBancoConfiguracao.ValideParaIncluir(configuracao);
                // The id returned by the insert, not configuracao.Codigo, is what links the new
                // configuration's motivos to it.
                int bancoConfiguracaoId = _todosOsRetornoBancoConfiguracao.Incluir(configuracao);
                IncluirMotivosDaConfiguracaoNova(configuracao, bancoConfiguracaoId);

                var logCadastroItem = new LogCadastro
                {
                    Objeto = configuracao.BancoId.ToString(),
                    Campo = "RetornoBancoConfiguracao => OcorrenciaCodigo",
                    Classe = "RetornoBancoConfiguracao",
                    ValorNovo = configuracao.OcorrenciaCodigo
                };

                SalvarLogSeNecessario(new List<LogCadastro> { logCadastroItem });
            });
        }

        /// <summary>
        /// Assigns the new configuration id to every motivo and inserts them as one validated list.
        /// A configuration without motivos makes no motivo calls.
        /// </summary>
        private void IncluirMotivosDaConfiguracaoNova(RetornoBancoConfiguracao configuracao, int configuracaoId)
        {
            if (!configuracao.Motivos.Any()) return;
            configuracao.Motivos.ForEach(m => m.ConfiguracaoId = configuracaoId);
            _validadorDeRetornoBancoConfiguracaoMotivo.ValideParaIncluirLista(configuracao.Motivos);
            _todosOsRetornoBancoConfiguracaoMotivo.Incluir(configuracao.Motivos);
        }

        /// <summary>
        /// Deletes stored configurations whose Codigo is missing from the input. An input list with
        /// no items that match stored codes therefore deletes all of the bank's configurations.
        /// </summary>
        private void SalvarRemover(List<RetornoBancoConfiguracao> retornosBancoConfig, List<RetornoBancoConfiguracao> retornosBancoConfigDoBanco)
        {
            if (!retornosBancoConfigDoBanco.Any()) return;

            var idsDosRetornoConfiguracao = retornosBancoConfig.Select(x => x.Codigo).ToList();
            var retornosParaRemover = retornosBancoConfigDoBanco.Where(x => !idsDosRetornoConfiguracao.Contains(x.Codigo)).ToList();
            if (!retornosParaRemover.Any()) return;

            var motivosDaConfiguracaoParaRemocao = retornosParaRemover.Select(r => r.Codigo).ToList();
            // Motivos are deleted by configuration id before their configurations, so no motivo is
            // left pointing at a removed configuration.
            _todosOsRetornoBancoConfiguracaoMotivo.Remover(motivosDaConfiguracaoParaRemocao);
            _todosOsRetornoBancoConfiguracao.Remover(retornosParaRemover);

            // Writes one log entry per removed configuration, with its occurrence code as
            // ValorAntigo.
            foreach (var retornoParaRemover in retornosParaRemover)
            {
                var logCadastroItem = new LogCadastro
                {
                    Objeto = retornoParaRemover.BancoId.ToString(),
                    Campo = "RetornoBancoConfiguracao => OcorrenciaCodigo",
                    Classe = "RetornoBancoConfiguracao",
                    ValorAntigo = retornoParaRemover.OcorrenciaCodigo
                };

                SalvarLogSeNecessario(new List<LogCadastro> { logCadastroItem });
            }
        }

        /// <summary>
        /// Deletes all of a bank's configurations and their motivos in one transaction, motivos
        /// first. It writes no log entries. When the bank has none, both repository calls still run
        /// with empty lists.
        /// </summary>
        public void Remover(int bancoId)
        {
            List<RetornoBancoConfiguracao> retornosBancoConfig = ObterPor(bancoId);
            var idsDosRetornoConfiguracao = retornosBancoConfig.Select(c => c.Codigo).ToList();

            using (var transacao = _controleDeTransacao.Crie())
            {
                _todosOsRetornoBancoConfiguracaoMotivo.Remover(idsDosRetornoConfiguracao);
                _todosOsRetornoBancoConfiguracao.Remover(retornosBancoConfig);
                transacao.Complete();
            }
        }

        /// <summary>
        /// Passes straight through to the motivo repository for a single configuration id.
        /// </summary>
        public List<RetornoBancoConfiguracaoMotivo> ObterMotivosPor(int configId)
        {
            return _todosOsRetornoBancoConfiguracaoMotivo.ObterPor(configId);
        }

        /// <summary>
        /// Builds unsaved configurations from the contract's remittance layout. It returns an empty
        /// list when no layout is found for the contract's LayoutDeRemessa.
        /// </summary>
        public List<RetornoBancoConfiguracao> ObterDoLayoutDoBanco(ContratoBancario contrato)
        {
            var layoutDeCobranca = _servicoCobrancaLayout.ObterPor(contrato.LayoutDeRemessa);
            if (layoutDeCobranca is null) return new List<RetornoBancoConfiguracao>();
            var ocorrencias = layoutDeCobranca.ObterOcorrenciaBancarias();
            return ConverteOcorrenciasEmRetornoConfiguracao(ocorrencias, contrato);
        }

        /// <summary>
        /// Same batch-load of motivos as ObterPor(bancoId), narrowed by occurrence code and
        /// modality. Here neither the configurations nor their motivos are re-sorted, so the
        /// repository's order is kept.
        /// </summary>
        public List<RetornoBancoConfiguracao> ObterPor(int bancoId, string ocorrenciaCodigo,
            ModalidadeDeBoletoEnum modalidade)
        {
            List<RetornoBancoConfiguracao> restornoBancoConfiguracaos =
                _todosOsRetornoBancoConfiguracao.ObterPor(bancoId, ocorrenciaCodigo, modalidade);

            if (!restornoBancoConfiguracaos.Any()) return restornoBancoConfiguracaos;

            List<int> idsDaConfiguracaoDoBanco =
                restornoBancoConfiguracaos.Select(c => c.Codigo).ToList();

            List<RetornoBancoConfiguracaoMotivo> configuracaoMotivos =
                _todosOsRetornoBancoConfiguracaoMotivo.ObterPor(idsDaConfiguracaoDoBanco);

            restornoBancoConfiguracaos.ForEach(c =>
            {
                c.Motivos = configuracaoMotivos.Where(m => m.ConfiguracaoId == c.Codigo).ToList();
            });

            return restornoBancoConfiguracaos;
        }

        /// <summary>
        /// Maps each layout occurrence to one configuration. It copies bank and modality from the
        /// contract and status, code and description from the occurrence. Codigo is left unset, and
        /// Situacao is set to SituacaoNaoAltera.
        /// </summary>
        private List<RetornoBancoConfiguracao> ConverteOcorrenciasEmRetornoConfiguracao(
            List<OcorrenciaBancaria> ocorrencias, ContratoBancario contrato)
        {
            var listaDeRetornoBancarioConfiguracao = new List<RetornoBancoConfiguracao>();

            ocorrencias.ForEach(o =>
            {
                var retornoBancoConfiguracao = new RetornoBancoConfiguracao
                {
                    BancoId = contrato.BancoId,
                    BoletoStatus = o.StatusTitulo,
                    ModalidadeEnum = contrato.ModalidadeEnum,
                    OcorrenciaCodigo = o.Codigo,
                    OcorrenciaNome = o.Descricao,
                    Motivos = ConverterEmRetornoConfiguracaoMotivo(o.Motivos, contrato.ModalidadeEnum),
                    Situacao = SituacaoNaoAltera
                };

                listaDeRetornoBancarioConfiguracao.Add(retornoBancoConfiguracao);
            });

            return listaDeRetornoBancarioConfiguracao;
        }

        /// <summary>
        /// Converts occurrence motivos while skipping repeated codes. Prioridade counts only the
        /// motivos kept: input codes 01, 02, 01, 03 give 01 with priority 1, 02 with priority 2 and
        /// 03 with priority 3, and the second 01 is dropped.
        /// </summary>
        private List<RetornoBancoConfiguracaoMotivo> ConverterEmRetornoConfiguracaoMotivo(
            List<OcorrenciaBancariaMotivo> motivosOcorrencia,
            ModalidadeDeBoletoEnum modalidade)
        {
            var listaDeConfiguracaoMotivo = new List<RetornoBancoConfiguracaoMotivo>();
            int prioridade = 0;
            motivosOcorrencia.ForEach(m =>
            {
                // A duplicate code returns before prioridade is incremented, so priorities stay
                // consecutive with no gaps.
                if (listaDeConfiguracaoMotivo.Exists(c => c.MotivoCodigo == m.Codigo)) return;
                prioridade++;
                var retornoBancoConfiguracaoMotivo = new RetornoBancoConfiguracaoMotivo
                {
                    Prioridade = prioridade,
                    BoletoStatus = m.StatusTitulo,
                    MotivoCodigo = m.Codigo,
                    MotivoDescricao = m.Descricao,
                    ModalidadeEnum = modalidade,
                    Situacao = SituacaoNaoAltera
                };

                listaDeConfiguracaoMotivo.Add(retornoBancoConfiguracaoMotivo);
            });

            return listaDeConfiguracaoMotivo;
        }

        /// <summary>
        /// Skips the log service entirely for an empty list. Otherwise it stamps each entry's
        /// Ambiente with the database name from the addon before writing the entries in one call.
        /// </summary>
        private void SalvarLogSeNecessario(List<LogCadastro> listaParaLog)
        {
            if (!listaParaLog.Any()) return;

            listaParaLog.ForEach(f => f.Ambiente = _bancoDeDadosAddon.BancoDeDados);
            _servicoLogCadastro.Incluir(listaParaLog);
        }
    }
}
