/*
 * Reads bank-statement configurations together with their child rows: categories, accounts under
 * each category, accounting histories tied to a category or to an account, configuration-level
 * accounts and API parameters. Reads run one repository query per child kind and match the results
 * in memory by Id fields, and ObterTodos can also add unsaved rows for banks that have a layout.
 * Salvar takes a snapshot through ObterTodos and checks the default flag and linked accounts. It
 * then inserts new configurations and diffs existing ones against the snapshot, deleting,
 * inserting and updating children in that order while it collects field-level audit logs. Entities
 * are changed in place throughout, so callers see altered keys, foreign keys and child lists after
 * a call.
 */
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Validacoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Conciliacao.WebServices;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// Application service for bank-statement setups. Reads return API keys decrypted and writes
    /// encrypt them, so entities pass through callers in plain text and are stored encrypted.
    /// </summary>
    public class ServicoDeExtratoConfiguracao : IServicoDeExtratoConfiguracao
    {
        /// <summary>
        /// All collaborators are injected through the constructor and kept read-only. The ITodosOs
        /// fields are the repositories for the configuration and for each child kind.
        /// </summary>
        private readonly IControleDeTransacao _controleDeTransacao;
        /// <summary>
        /// Validator for the configuration row, called through ValideParaIncluirLista before
        /// inserts and ValideParaAtualizar before updates.
        /// </summary>
        private readonly IValidator<ExtratoConfiguracao> _validadorDeExtratoConfiguracao;
        private readonly ITodosOsExtratoConfiguracao _todosOsExtratoConfiguracao;
        /// <summary>
        /// Category validator, used per category in IncluirCategoriasDaConfiguracao and per list
        /// when categories are inserted or updated during a save.
        /// </summary>
        private readonly IValidator<ExtratoConfiguracaoCategoria> _validadorDeExtratoConfiguracaoCategoria;
        /// <summary>
        /// Validator for accounts under a category, called before their inserts and updates in the
        /// save paths that diff against storage.
        /// </summary>
        private readonly IValidator<ExtratoConfiguracaoCategoriaConta> _validadorDeExtratoConfiguracaoCategoriaConta;
        private readonly ITodosOsExtratoConfiguracaoCategoria _todosOsExtratoConfiguracaoCategoria;
        /// <summary>
        /// Source of bank layouts. ObterTodos uses it for the banks that have a layout and for
        /// their layouts, and PreencherCategoriasComAsCategoriasDoLayout uses it for the categories
        /// a layout defines.
        /// </summary>
        private readonly IServicoDeExtratoBancario _servicoDeExtratoBancario;
        private readonly ITodosOsExtratoConfiguracaoCategoriaConta _todosOsExtratoConfiguracaoCategoriaConta;
        /// <summary>
        /// Supplies CompanyDb, which SalvarLogSeNecessario writes into the Ambiente of each audit
        /// log entry.
        /// </summary>
        private readonly IEmpresaLogada _empresaLogada;
        /// <summary>
        /// Receives the audit logs built during SalvarAtualizar in one batch.
        /// </summary>
        private readonly IServicoLogCadastro _servicoLogCadastro;
        /// <summary>
        /// Resolves an API implementation by VersaoApi. It is used only to read the categories that
        /// API offers when categories are filled from a layout.
        /// </summary>
        private readonly IServicoApiDeExtratoBancarioOnline _servicoApiDeExtratoBancarioOnline;
        /// <summary>
        /// One repository serves both category histories, read by CategoriaId, and account
        /// histories, read by ContaId, and it deletes and inserts both kinds.
        /// </summary>
        private readonly ITodosOsExtratoConfiguracaoHistoricoContaContabil _todosOsExtratoConfiguracaoHistoricoContaContabil;
        /// <summary>
        /// Repository for accounts that belong directly to a configuration, linked by
        /// IdDaConfiguracao, as opposed to the accounts under a category.
        /// </summary>
        private readonly ITodosOsExtratoConfiguracaoContas _todosOsExtratoConfiguracaoContas;
        /// <summary>
        /// Repository for API parameters. Their IdDaCategoria field holds the owning
        /// configuration's Id, as SalvarIncluir and SalvarParametroApiDoExtrato write it.
        /// </summary>
        private readonly ITodosOsExtratoConfiguracaoParametroApi _todosOsExtratoConfiguracaoParametroApi;

        /// <summary>
        /// Only stores the dependencies. Nothing is checked or loaded here.
        /// </summary>
        public ServicoDeExtratoConfiguracao(IControleDeTransacao controleDeTransacao
            , IValidator<ExtratoConfiguracao> validadorDeExtratoConfiguracao
            , ITodosOsExtratoConfiguracao todosOsExtratoConfiguracao
            , IValidator<ExtratoConfiguracaoCategoria> validadorDeExtratoConfiguracaoCategoria
            , IValidator<ExtratoConfiguracaoCategoriaConta> validadorDeExtratoConfiguracaoCategoriaConta
            , ITodosOsExtratoConfiguracaoCategoria todosOsExtratoConfiguracaoCategoria
            , IServicoDeExtratoBancario servicoDeExtratoBancario
            , ITodosOsExtratoConfiguracaoCategoriaConta todosOsExtratoConfiguracaoCategoriaConta
            , IEmpresaLogada empresaLogada
            , IServicoLogCadastro servicoLogCadastro
            , IServicoApiDeExtratoBancarioOnline servicoApiDeExtratoBancarioOnline
            , ITodosOsExtratoConfiguracaoHistoricoContaContabil todosOsExtratoConfiguracaoHistoricoContaContabil
            , ITodosOsExtratoConfiguracaoContas todosOsExtratoConfiguracaoContas
            , ITodosOsExtratoConfiguracaoParametroApi todosOsExtratoConfiguracaoParametroApi)
        {
            _controleDeTransacao = controleDeTransacao;
            _validadorDeExtratoConfiguracao = validadorDeExtratoConfiguracao;
            _todosOsExtratoConfiguracao = todosOsExtratoConfiguracao;
            _validadorDeExtratoConfiguracaoCategoria = validadorDeExtratoConfiguracaoCategoria;
            _validadorDeExtratoConfiguracaoCategoriaConta = validadorDeExtratoConfiguracaoCategoriaConta;
            _todosOsExtratoConfiguracaoCategoria = todosOsExtratoConfiguracaoCategoria;
            _servicoDeExtratoBancario = servicoDeExtratoBancario;
            _todosOsExtratoConfiguracaoCategoriaConta = todosOsExtratoConfiguracaoCategoriaConta;
            _empresaLogada = empresaLogada;
            _servicoLogCadastro = servicoLogCadastro;
            _servicoApiDeExtratoBancarioOnline = servicoApiDeExtratoBancarioOnline;
            _todosOsExtratoConfiguracaoHistoricoContaContabil = todosOsExtratoConfiguracaoHistoricoContaContabil;
            _todosOsExtratoConfiguracaoContas = todosOsExtratoConfiguracaoContas;
            _todosOsExtratoConfiguracaoParametroApi = todosOsExtratoConfiguracaoParametroApi;
        }

        /// <summary>
        /// Returns null when no configuration has the Id. Otherwise the object comes back with its
        /// keys decrypted and its whole child tree attached, and preencherCombos only adds
        /// BancoDescricao.
        /// </summary>
        public ExtratoConfiguracao ObterPor(int id, bool preencherCombos = false)
        {
            // This loads the configuration and then its categories, the category accounts,
            // histories by category and by account, the configuration accounts and the API
            // parameters, one query each.
            var configuracao = _todosOsExtratoConfiguracao.ObterPor(id);
            if (configuracao == null)
                return null;

            // The single entity is wrapped in a list so that the list-based decrypt helper can be
            // reused.
            DescriptografaChavesESenhaCasoNecessario(new List<ExtratoConfiguracao> { configuracao });

            configuracao.Categorias = ObterCategoriasPor(new[] { configuracao.Id });
            // Select is lazy and is turned into an array twice below, once for the category
            // accounts and once for the category histories. The null-conditional only matters if
            // the repository returned null.
            var idsDascategorias = configuracao.Categorias?.Select(c => c.Id);
            var contasDasCategorias = ObterContasDaCategoriasPor(idsDascategorias?.ToArray());
            List<ExtratoConfiguracaoHistoricoContaContabil> historicoContas = ObterHistoricoContasContabeisPor(idsDascategorias?.ToArray());
            // contasDasCategorias is used without a null check here and below, so this path relies
            // on the repository returning a list, possibly an empty one.
            var contasIds = contasDasCategorias.Select(c => c.Id).ToArray();
            var historicoDasContas = ObterHistoricoContasContabeisPorContasIds(contasIds);
            // Configuration-level accounts are assigned even when the list is empty, and
            // ObterContasPor has already decrypted their keys.
            configuracao.Contas = ObterContasPor(new[] { configuracao.Id });

            configuracao.Categorias?.ForEach(x =>
            {
                // Example: categories 5 and 7 with loaded accounts whose CategoriaId is 5, 5 and 7
                // give category 5 two accounts and category 7 one. ToList copies the references,
                // so the same account objects are shared.
                x.Contas = contasDasCategorias.Where(c => c.CategoriaId == x.Id).ToList();
                x.HistoricoContaContabil = historicoContas?.Where(hc => hc.CategoriaId == x.Id).ToList();
            });

            contasDasCategorias.ForEach(conta =>
            {
                // These are the same account objects just placed in the categories, so the
                // histories attached here are visible through configuracao.Categorias too.
                conta.HistoricoContaContabil = historicoDasContas.Where(x => x.ContaId == conta.Id).ToList();
            });

            // Unlike ObterTodos, the parameters are read by the single configuration Id through
            // ObterPor rather than by a batch of Ids.
            configuracao.ParametrosApi = _todosOsExtratoConfiguracaoParametroApi.ObterPor(configuracao.Id);

            // Runs after all children are attached. It only writes BancoDescricao.
            PreencherCombos(preencherCombos, new List<ExtratoConfiguracao> { configuracao });

            return configuracao;
        }

        /// <summary>
        /// Builds the same object graph as the Id overload but looks the configuration up by bank
        /// code. It returns null when nothing matches.
        /// </summary>
        public ExtratoConfiguracao ObterPor(string banco, bool preencherCombos = false)
        {
            var configuracao = _todosOsExtratoConfiguracao.ObterPor(banco);
            if (configuracao == null)
                return null;

            DescriptografaChavesESenhaCasoNecessario(new List<ExtratoConfiguracao> { configuracao });

            // ToList here and Select below are called without a null check, so this overload
            // relies on a non-null category list from the repository.
            configuracao.Categorias = ObterCategoriasPor(new[] { configuracao.Id }).ToList();
            var idsDascategorias = configuracao.Categorias.Select(c => c.Id);
            var contasDasCategorias = ObterContasDaCategoriasPor(idsDascategorias.ToArray());
            List<ExtratoConfiguracaoHistoricoContaContabil> historicoContas = ObterHistoricoContasContabeisPor(idsDascategorias?.ToArray());
            var contasIds = contasDasCategorias.Select(c => c.Id).ToArray();
            var historicoDasContas = ObterHistoricoContasContabeisPorContasIds(contasIds);
            // Unlike the Id overload, Contas is replaced only when at least one account exists, so
            // an empty list never overwrites the default.
            var contaPor = ObterContasPor(new[] { configuracao.Id });
            if (contaPor.Any())
                configuracao.Contas = contaPor;
            configuracao.Categorias?.ForEach(x =>
            {
                x.Contas = contasDasCategorias.Where(c => c.CategoriaId == x.Id).ToList();
                x.HistoricoContaContabil = historicoContas?.Where(hc => hc.CategoriaId == x.Id).ToList();
            });

            contasDasCategorias.ForEach(conta =>
            {
                conta.HistoricoContaContabil = historicoDasContas.Where(x => x.ContaId == conta.Id).ToList();
            });

            // Combos are filled before the API parameters here. The order has no effect because
            // PreencherCombos only touches BancoDescricao.
            PreencherCombos(preencherCombos, new List<ExtratoConfiguracao> { configuracao });

            configuracao.ParametrosApi = _todosOsExtratoConfiguracaoParametroApi.ObterPor(configuracao.Id);

            return configuracao;
        }

        /// <summary>
        /// Lists the configurations integrated with the VAN API, with their configuration-level
        /// accounts only. Categories and API parameters are not loaded.
        /// </summary>
        public List<ExtratoConfiguracao> ObterIntegradasAVanApi()
        {
            // The repository decides which configurations count as integrated. This method only
            // decrypts them, attaches accounts and sorts them.
            var configuracoes = _todosOsExtratoConfiguracao.ObterIntegradasAVanApi();
            // An empty result is returned as is, without decrypting or loading accounts.
            if (!configuracoes.Any())
                return configuracoes;

            DescriptografaChavesESenhaCasoNecessario(configuracoes);

            // Accounts are grouped by configuration Id, so a configuration with no accounts gets
            // an empty list rather than null.
            var contasPorConfiguracao = ObterContasPor(configuracoes.Select(x => x.Id).ToArray()).ToLookup(x => x.IdDaConfiguracao);

            // Example: configurations 1 and 2 with accounts whose IdDaConfiguracao is 1 and 1 give
            // configuration 1 two accounts and configuration 2 an empty list.
            configuracoes.ForEach(configuracao => configuracao.Contas = contasPorConfiguracao[configuracao.Id].ToList());

            // The non-empty result is reordered by BancoCodigo and returned as a new list.
            return configuracoes.OrderBy(x => x.BancoCodigo).ToList();
        }

        /// <summary>
        /// configurados drops the layout placeholders and sorts by bank code, semCategorias stops
        /// after the accounts are loaded, preencherCombos adds BancoDescricao, and bancoCodigo
        /// narrows the read to one bank. Salvar calls it with all defaults, so it gets placeholders
        /// and categories.
        /// </summary>
        public List<ExtratoConfiguracao> ObterTodos(bool configurados = false, bool semCategorias = false, bool preencherCombos = false, string bancoCodigo = null)
        {
            // A null or empty bancoCodigo reads every configuration. Any other value reads only
            // that bank's configurations.
            var configuracoes = string.IsNullOrEmpty(bancoCodigo) ? _todosOsExtratoConfiguracao.ObterTodas() : _todosOsExtratoConfiguracao.ObterTodosPor(bancoCodigo);
            DescriptografaChavesESenhaCasoNecessario(configuracoes);

            // Layouts are read before the early return for semCategorias, even though they are
            // only used further down.
            var layoutDisponiveis = _servicoDeExtratoBancario.ObterBancosComLayouties();
            // Configuration-level accounts for all loaded configurations are read in one query,
            // with their keys already decrypted.
            var contas = ObterContasPor(configuracoes.Select(x => x.Id).ToArray());
            // When no configuration has any account, Contas keeps whatever each entity already
            // held instead of being set to an empty list.
            if (contas.Any())
                configuracoes.ForEach(configuracao =>
                    configuracao.Contas = contas?.Where(x => x.IdDaConfiguracao == configuracao.Id).ToList());

            // With semCategorias the result has no categories, no API parameters and no
            // placeholders, and it keeps the repository order.
            if (semCategorias)
            {
                PreencherCombos(preencherCombos, configuracoes);
                return configuracoes;
            }

            // From here the children of all configurations are read in batches, one query per
            // kind, and then matched in memory.
            var idsDasConfiguraoes = configuracoes.Select(x => x.Id).ToArray();
            var categoriasDasConfiguracoes = ObterCategoriasPor(idsDasConfiguraoes);
            // idsDascategorias is null only if the category query returned null. The same array
            // feeds both the accounts query and the category-histories query.
            var idsDascategorias = categoriasDasConfiguracoes?.Select(c => c.Id).ToArray();
            var contasDasCategorias = ObterContasDaCategoriasPor(idsDascategorias);
            List<ExtratoConfiguracaoHistoricoContaContabil> historicoContas = ObterHistoricoContasContabeisPor(idsDascategorias);
            // API parameters are loaded by configuration Ids, and below they are matched to
            // configurations through IdDaCategoria.
            var parametrosApi = ObterParametrosApiPor(idsDasConfiguraoes);
            var idsDasContas = contasDasCategorias.Select(c => c.Id).ToArray();
            var historicoDasContas = ObterHistoricoContasContabeisPorContasIds(idsDasContas);

            foreach (var configuracao in configuracoes)
            {
                configuracao.Categorias = categoriasDasConfiguracoes?.Where(c => c.ConfiguracaoId == configuracao.Id).ToList(); ;

                configuracao.Categorias?.ForEach(x =>
                {
                    x.Contas = contasDasCategorias?.Where(cc => cc.CategoriaId == x.Id).ToList();
                    x.HistoricoContaContabil = historicoContas?.Where(hc => hc.CategoriaId == x.Id).ToList();
                });

                // This runs over all category accounts on every configuration pass. The result is
                // the same each time, because each account is matched only by its own Id.
                contasDasCategorias.ForEach(conta =>
                {
                    conta.HistoricoContaContabil = historicoDasContas.Where(x => x.ContaId == conta.Id).ToList();
                });

                // The filter compares each parameter's IdDaCategoria with the configuration Id,
                // which is how saves write that field. If no parameter exists at all,
                // ParametrosApi is left unchanged.
                if (parametrosApi.Any())
                    configuracao.ParametrosApi = parametrosApi.Where(x => x.IdDaCategoria == configuracao.Id).ToList();
            }

            if (configurados)
            {
                // Only stored configurations are returned in this branch, as a new list sorted by
                // bank code.
                var configuracoesOrdenadasPorCodigo = configuracoes.OrderBy(x => x.BancoCodigo).ToList();
                PreencherCombos(preencherCombos, configuracoesOrdenadasPorCodigo);
                return configuracoesOrdenadasPorCodigo;
            }

            foreach (var banco in layoutDisponiveis)
            {
                // Banks that already have a stored configuration are skipped. The others get an
                // unsaved placeholder with Id 0 and the first available layout, or null when the
                // bank has none.
                if (configuracoes.Count(x => x.BancoCodigo == banco.Codigo) > decimal.Zero)
                    continue;

                // Example: a bank whose layouts come back as L1 then L2 gets a placeholder whose
                // Layout is L1's CodigoDoLayout.
                var possiveisLayouts = _servicoDeExtratoBancario.ObterLayoutsDoBanco(banco.Codigo);
                // The placeholder is added to the same list that is returned, so callers such as
                // Salvar see it next to the stored rows.
                configuracoes.Add(new ExtratoConfiguracao
                {
                    BancoCodigo = banco.Codigo,
                    BancoNome = banco.Nome,
                    Layout = possiveisLayouts.FirstOrDefault()?.CodigoDoLayout
                });
            }

            // BancoDescricao is filled on the same objects in code order. The returned list is
            // ordered by Id, which puts placeholders with Id 0 first.
            PreencherCombos(preencherCombos, configuracoes.OrderBy(x => x.BancoCodigo).ToList());
            return configuracoes.OrderBy(x => x.Id).ToList();
        }

        /// <summary>
        /// Decrypts the three configuration-level keys in place. Account keys are decrypted
        /// separately, in ObterContasPor.
        /// </summary>
        private void DescriptografaChavesESenhaCasoNecessario(List<ExtratoConfiguracao> configuracoes)
        {
            configuracoes.ForEach(c =>
            {
                // This uses the decrypt variant that does not throw, so values that were never
                // encrypted can pass through these reads.
                c.ChaveAutenticacao1Api = c.ChaveAutenticacao1Api.DecryptStringAndNotError();
                c.ChaveAutenticacao2Api = c.ChaveAutenticacao2Api.DecryptStringAndNotError();
                c.ChaveAutenticacao3Api = c.ChaveAutenticacao3Api.DecryptStringAndNotError();
            });
        }

        /// <summary>
        /// Writes BancoDescricao only when the flag is set and the list is non-empty. Nothing else
        /// on the entities changes.
        /// </summary>
        private void PreencherCombos(bool preencherCombos, List<ExtratoConfiguracao> configuracoes)
        {
            if (!preencherCombos)
                return;

            if (configuracoes == null || !configuracoes.Any())
                return;

            configuracoes.ForEach(configuracao =>
            {
                // Example: BancoCodigo "001" and BancoNome "Name" give "001 - Name".
                configuracao.BancoDescricao = configuracao.BancoCodigo + " - " + configuracao.BancoNome;
            });
        }

        /// <summary>
        /// Passes the call through to the category repository. One call covers several
        /// configurations.
        /// </summary>
        public List<ExtratoConfiguracaoCategoria> ObterCategoriasPor(int[] configuracoesId)
        {
            return _todosOsExtratoConfiguracaoCategoria.ObterTodosPor(configuracoesId);
        }

        /// <summary>
        /// Reads the accounts for all given category Ids in one call. Callers split them by
        /// CategoriaId afterwards.
        /// </summary>
        private List<ExtratoConfiguracaoCategoriaConta> ObterContasDaCategoriasPor(int[] categoriasId)
        {
            return _todosOsExtratoConfiguracaoCategoriaConta.ObterTodosPor(categoriasId);
        }

        /// <summary>
        /// Returns the category histories for the given category Ids. Both the reads and Remover
        /// use it.
        /// </summary>
        public List<ExtratoConfiguracaoHistoricoContaContabil> ObterHistoricoContasContabeisPor(int[] categoriasId)
        {
            return _todosOsExtratoConfiguracaoHistoricoContaContabil.ObterTodosPor(categoriasId);
        }

        /// <summary>
        /// Returns the account histories for the given account Ids. Callers match them back to
        /// accounts through ContaId.
        /// </summary>
        public List<ExtratoConfiguracaoHistoricoContaContabil> ObterHistoricoContasContabeisPorContasIds(int[] contasIds)
        {
            return _todosOsExtratoConfiguracaoHistoricoContaContabil.ObterTodosPorContasIds(contasIds);
        }

        /// <summary>
        /// Unlike the other readers, this one also decrypts each returned account's keys in place
        /// before it returns the list.
        /// </summary>
        public List<ExtratoConfiguracaoContas> ObterContasPor(int[] configuracaoId)
        {
            var contas = _todosOsExtratoConfiguracaoContas.ObterTodosPor(configuracaoId);
            contas.ForEach(DescriptografaChaveESenhaContasSeNecessario);
            return contas;
        }

        /// <summary>
        /// Encrypts the three account keys in place. CriptografaChaveESenhaSeNecessario uses it on
        /// save, and AtualizarDadosApi uses it before writing accounts.
        /// </summary>
        private void CriptografaChaveESenhaContasSeNecessario(ExtratoConfiguracaoContas conta)
        {
            conta.ChaveAutenticacao1Api = conta.ChaveAutenticacao1Api.EncryptString();
            conta.ChaveAutenticacao2Api = conta.ChaveAutenticacao2Api.EncryptString();
            conta.ChaveAutenticacao3Api = conta.ChaveAutenticacao3Api.EncryptString();
        }

        /// <summary>
        /// Counterpart of the encrypt helper. It is applied to each account read by ObterContasPor
        /// and after AtualizarDadosApi writes accounts.
        /// </summary>
        private void DescriptografaChaveESenhaContasSeNecessario(ExtratoConfiguracaoContas conta)
        {
            conta.ChaveAutenticacao1Api = conta.ChaveAutenticacao1Api.DecryptStringAndNotError();
            conta.ChaveAutenticacao2Api = conta.ChaveAutenticacao2Api.DecryptStringAndNotError();
            conta.ChaveAutenticacao3Api = conta.ChaveAutenticacao3Api.DecryptStringAndNotError();
        }

        /// <summary>
        /// The array is converted to a list because the repository takes a list. A null array would
        /// throw on ToList.
        /// </summary>
        public List<ExtratoConfiguracaoParametroApi> ObterParametrosApiPor(int[] configuracaoId)
        {
            return _todosOsExtratoConfiguracaoParametroApi.ObterTodosPor(configuracaoId.ToList());
        }

        /// <summary>
        /// Saves a list of configurations. It throws before any write if more than one of them is
        /// flagged as default.
        /// </summary>
        public void Salvar(List<ExtratoConfiguracao> extratoConfiguracoes)
        {
            // This loads every stored configuration with its categories and, because configurados
            // is false, also adds unsaved placeholders for banks with a layout. All later steps
            // compare against this snapshot.
            var extratoConfiguracoesDoBanco = ObterTodos();

            // Only entries with FoiEditado set are saved. Unflagged entries are only counted for
            // the default check.
            var paraSalvar = extratoConfiguracoes.Where(x => x.FoiEditado).ToList();
            // DefinirComoPadrao is counted over the full input, so an unedited entry that carries
            // the flag still counts.
            var definirParaPadrao = extratoConfiguracoes.Where(x => x.DefinirComoPadrao)
                                                              .ToList();

            // Only one configuration may be flagged as default. For example, two flagged banks
            // throw and list both codes in the message.
            if (definirParaPadrao.Count() > decimal.One)
            {
                // Example: with codes 001 and 002 both flagged, the message contains [001,002].
                var bancosCodigo = string.Join(",", definirParaPadrao.Select(x => x.BancoCodigo));

                throw new Exception($@"Existem mais de um banco [{bancosCodigo}] definido como padrao. Defina apenas um como padrão");
            }


            // Linked-account validation runs on the edited entries against the snapshot before the
            // transaction opens, so if it throws, nothing has been written.
            ValidadorDeContasVinculadasDaConfiguracao.Validar(paraSalvar, extratoConfiguracoesDoBanco);


            // Includes run before updates, both in one transaction. SalvarAtualizarIncluirItens
            // opens its own nested transaction from the same controller.
            using (var transacao = _controleDeTransacao.Crie())
            {
                // SalvarAtualizar compares against snapshot Ids read before these inserts, so
                // configurations just inserted are not picked up again as updates.
                SalvarIncluir(paraSalvar, extratoConfiguracoesDoBanco);
                SalvarAtualizar(paraSalvar, extratoConfiguracoesDoBanco);
                // Complete is reached only when both steps finish without throwing.
                transacao.Complete();
            }
        }

        /// <summary>
        /// Deletes configurations with their categories, their category accounts and both kinds of
        /// history. Children are found only through the Ids of the passed entities.
        /// </summary>
        public void Remover(List<ExtratoConfiguracao> extratoConfiguracoes)
        {
            var configuracoesIds = extratoConfiguracoes.Select(c => c.Id).ToArray();
            var categorias = ObterCategoriasPor(configuracoesIds);
            var idsDascategorias = categorias.Select(c => c.Id).ToArray();
            var contasDasCategorias = ObterContasDaCategoriasPor(idsDascategorias);
            // This is the list returned by the repository, and AddRange below extends that same
            // list.
            var historicoDasContasDasCategorias = ObterHistoricoContasContabeisPor(idsDascategorias);
            // Account histories are found through the Ids of the stored accounts under these
            // categories.
            var contasIds = contasDasCategorias.Select(c => c.Id).ToArray();
            var historicoDasContas = ObterHistoricoContasContabeisPorContasIds(contasIds);
            // Category histories and account histories are merged so one Remover call deletes
            // both.
            historicoDasContasDasCategorias.AddRange(historicoDasContas);

            using (var transacao = _controleDeTransacao.Crie())
            {
                // Delete order is accounts, categories, configurations, then histories, all inside
                // one transaction so a failure removes nothing. Configuration-level accounts and
                // API parameters are not deleted here.
                _todosOsExtratoConfiguracaoCategoriaConta.Remover(contasDasCategorias.ToArray());
                _todosOsExtratoConfiguracaoCategoria.Remover(categorias.ToArray());
                _todosOsExtratoConfiguracao.Remover(extratoConfiguracoes.ToArray());
                _todosOsExtratoConfiguracaoHistoricoContaContabil.Remover(historicoDasContasDasCategorias.ToArray());
                transacao.Complete();
            }
        }

        /// <summary>
        /// Adds in place the categories that the configuration's layout or API defines but the
        /// configuration lacks. Existing categories are never changed.
        /// </summary>
        public void PreencherCategoriasComAsCategoriasDoLayout(ExtratoConfiguracao configuracaoDeExtratoCorrente)
        {
            // Starts empty, so an API-only configuration with no layout still gets its API
            // categories.
            var categoriasNaoExistentes = new List<ExtratoConfiguracaoCategoria>();

            // Layout categories whose code the configuration already has are skipped. A blank or
            // whitespace-only layout adds nothing from files.
            if (!string.IsNullOrEmpty(configuracaoDeExtratoCorrente.Layout?.Trim()))
            {
                // Layout categories come back as ExtratoConfiguracaoCategoria objects and are
                // added as they are, without setting defaults.
                var categoriasDoLayout = _servicoDeExtratoBancario.ObterCategoriasDoLayout(configuracaoDeExtratoCorrente.BancoCodigo, configuracaoDeExtratoCorrente.Layout);
                categoriasNaoExistentes = categoriasDoLayout
                                        .Where(x => !configuracaoDeExtratoCorrente
                                        .Categorias.Select(c => c.CategoriaCodigo)
                                        .Contains(x.CategoriaCodigo))
                                        .ToList();
            }

            if (configuracaoDeExtratoCorrente.ExtratoOnlineApi)
            {
                // The API implementation is chosen by VersaoApi, and ObterCategorias supplies
                // Codigo, Descricao and Situacao for each category.
                var extratoApi = _servicoApiDeExtratoBancarioOnline.ObterPor(configuracaoDeExtratoCorrente.VersaoApi);
                var categoriasConciliacao = extratoApi.ObterCategorias();
                var categorias = categoriasConciliacao
                    .Where(x => !configuracaoDeExtratoCorrente.Categorias.Select(c => c.CategoriaCodigo).Contains(x.Codigo))
                    .ToList();
                // API categories are also filtered against codes just taken from the layout, so a
                // code found in both sources is added only once.
                categorias = categorias.Where(x => !categoriasNaoExistentes.Select(c => c.CategoriaCodigo).Contains(x.Codigo)).ToList();
                categorias.ForEach(c =>
                {
                    // New API categories get fixed defaults: OrigemContaContabil 0, matching by
                    // date and value, and no entry type. Situacao becomes TipoOperacao.
                    var categoria = new ExtratoConfiguracaoCategoria
                    {
                        CategoriaCodigo = c.Codigo,
                        CategoriaDescricao = c.Descricao,
                        TipoOperacao = c.Situacao,
                        OrigemContaContabil = (byte)0,
                        CriterioConciliacaoEnum = ExtratoCriterioConciliacaoEnum.DataEValor,
                        TipoLancamentoEnum = ExtratoTipoLancamentoEnum.Nenhum,
                    };

                    categoriasNaoExistentes.Add(categoria);
                });
            }

            // Nothing is added when both sources yield only codes the configuration already has.
            if ((categoriasNaoExistentes?.Any()) ?? false)
                configuracaoDeExtratoCorrente.Categorias.AddRange(categoriasNaoExistentes);
        }

        private static string ObterDiretorioDeRetornoDaApi(ExtratoConfiguracao extratoConfiguracao)
        {
            // Only simulation environments keep a return directory. Every other environment stores
            // an empty string.
            return extratoConfiguracao.TipoAmbienteApiEnum.EhSimulacao() ? extratoConfiguracao.DiretorioRetorno : string.Empty;
        }

        /// <summary>
        /// Updates the configurations whose Id is in the snapshot, one entry at a time: children
        /// first, then the configuration rows in one batch.
        /// </summary>
        private void SalvarAtualizar(List<ExtratoConfiguracao> extratoConfiguracoes, List<ExtratoConfiguracao> extratoConfiguracoesDoBanco)
        {
            var listaParaLog = new List<Infra.Tipos.LogsCadastro.LogCadastro>();
            // Only snapshot rows with a positive Id count as stored, so layout placeholders with
            // Id 0 are left out.
            var idsDasConfiguracaoDoBanco = extratoConfiguracoesDoBanco.Where(x => x.Id > decimal.Zero).Select(x => x.Id).ToList();

            // Example: snapshot Ids 3 and 8 with incoming Ids 0, 3 and 5 select only Id 3 for
            // update.
            var paraAtualizar = extratoConfiguracoes.Where(x => idsDasConfiguracaoDoBanco.Contains(x.Id)).ToList();

            // Nothing to update means no logs are written either.
            if (!paraAtualizar.Any())
                return;

            paraAtualizar.ForEach(f =>
            {
                // API-based setups do not use file filters or VAN integration, so those fields are
                // cleared. The return directory is kept only for simulation environments.
                if (f.ExtratoOnlineApi)
                {
                    f.DiretorioRetorno = ObterDiretorioDeRetornoDaApi(f);
                    f.FiltroParaArquivo = string.Empty;
                    f.IntegracaoVanApi = false;
                    f.VanApiCodigo = 0;
                }

                // A token validity left at DateTime.MinValue is set to yesterday, so the token
                // counts as already expired.
                if (f.ValidadeTokenApi == DateTime.MinValue)
                {
                    f.ValidadeTokenApi = DateTime.Today.AddDays(-1);
                }
            });

            // Encryption happens before the comparison with extratoConfiguracoesDoBanco, whose
            // keys came back decrypted from ObterTodos, so the matching stored entries are
            // encrypted the same way and key fields compare like for like.
            CriptografaChaveESenhaSeNecessario(paraAtualizar);
            CriptografaChaveESenhaSeNecessario(extratoConfiguracoesDoBanco.Where(x => paraAtualizar.Any(p => p.Id == x.Id)).ToList());

            var paraAtualizarNoBancoDeDados = new List<ExtratoConfiguracao>();

            foreach (var extratoConfiguracao in paraAtualizar)
            {
                // A match always exists here, because paraAtualizar was filtered by these same
                // Ids.
                var extratoConfiguracaoDoBanco = extratoConfiguracoesDoBanco.FirstOrDefault(x => x.Id == extratoConfiguracao.Id);

                // The foreign keys of the incoming categories and configuration accounts are set
                // from the configuration before any child is written.
                extratoConfiguracao.Categorias.ForEach(x => x.ConfiguracaoId = extratoConfiguracao.Id);
                extratoConfiguracao.Contas.ForEach(x =>
                {
                    x.BancoCodigo = extratoConfiguracao.BancoCodigo;
                    x.IdDaConfiguracao = extratoConfiguracao.Id;
                });

                // Both sides were encrypted just above, so a changed key field shows up in the log
                // as encrypted values.
                PrepararLogExtratoConfiguracao(extratoConfiguracao, extratoConfiguracaoDoBanco, listaParaLog);

                // Removals run before inclusions and updates. Rows the caller dropped are deleted
                // first, so later steps that match by Id or by agency and account only see rows
                // that still exist.
                SalvarAtualizarRemoverItens(extratoConfiguracao, extratoConfiguracaoDoBanco);

                // Inclusions use the incoming lists after SalvarAtualizarRemoverItens has taken
                // the removed categories out of them.
                SalvarAtualizarIncluirItens(extratoConfiguracao, extratoConfiguracaoDoBanco);

                // Updates diff the children by Id and append category and account logs to the same
                // listaParaLog.
                SalvarAtualizarAtualizarItens(extratoConfiguracao, extratoConfiguracaoDoBanco, listaParaLog);

                // API parameters are synced for every updated entry, whether or not the
                // configuration row itself changed.
                SalvarParametroApiDoExtrato(extratoConfiguracao, extratoConfiguracaoDoBanco);

                // Child rows have already been written by the calls above. This comparison only
                // decides whether the parent row itself needs an update, and when it does, the
                // whole paraAtualizar list is validated and written, not just the changed entries.
                var naoEhIgual = !extratoConfiguracao.PublicInstancePropertiesEqual(extratoConfiguracaoDoBanco);

                if (naoEhIgual)
                    paraAtualizarNoBancoDeDados.Add(extratoConfiguracao);
            }

            // Logs are written even when no configuration row needs updating, because child
            // changes may have produced them.
            SalvarLogSeNecessario(listaParaLog);

            if (!paraAtualizarNoBancoDeDados.Any())
                return;

            // If any entry differs, validation and the batch update both take all of
            // paraAtualizar.
            _validadorDeExtratoConfiguracao.ValideParaAtualizar(paraAtualizar);
            _todosOsExtratoConfiguracao.Atualizar(paraAtualizar);
        }

        /// <summary>
        /// Syncs API parameters by Codigo against what storage holds now. The stored parameters are
        /// read fresh here rather than taken from the snapshot.
        /// </summary>
        private void SalvarParametroApiDoExtrato(ExtratoConfiguracao extratoConfiguracao, ExtratoConfiguracao extratoConfiguracaoDoBanco)
        {
            // The stored parameters are matched to incoming ones by Codigo, not by Id. Incoming
            // parameters get the configuration Id written into IdDaCategoria.
            var parametroApiBanco = _todosOsExtratoConfiguracaoParametroApi.ObterPor(extratoConfiguracaoDoBanco.Id);
            var parametroApiContrato = extratoConfiguracao.ParametrosApi;

            // An empty incoming list returns early, so stored parameters are never all removed
            // through this path.
            if (!parametroApiContrato.Any())
                return;

            parametroApiContrato.ForEach(c => c.IdDaCategoria = extratoConfiguracao.Id);

            // All three steps compare against parametroApiBanco as read before this call. Example:
            // with stored codes A and B and incoming codes B and C, C is added, B is updated and A
            // is removed.
            AdicionarParametroApi(parametroApiContrato, parametroApiBanco);

            AtualizarParametroApi(parametroApiContrato, parametroApiBanco);

            RemoverParametroApi(parametroApiContrato, parametroApiBanco);
        }

        /// <summary>
        /// Deletes the stored parameters whose Codigo is absent from the incoming list.
        /// </summary>
        private void RemoverParametroApi(List<ExtratoConfiguracaoParametroApi> parametroApiContrato, List<ExtratoConfiguracaoParametroApi> parametroApiBanco)
        {
            // This is a deferred query, enumerated again for each stored parameter checked.
            var idsParametroContrato = parametroApiContrato.Select(c => c.Codigo);

            var paraRemover = parametroApiBanco.Where(c => !idsParametroContrato.Contains(c.Codigo)).ToList();

            if (!paraRemover.Any())
                return;

            _todosOsExtratoConfiguracaoParametroApi.RemoverPor(paraRemover);
        }

        /// <summary>
        /// Passes to Atualizar every incoming parameter whose Codigo already exists in storage. The
        /// incoming objects are written, with whatever Id they carry.
        /// </summary>
        private void AtualizarParametroApi(List<ExtratoConfiguracaoParametroApi> parametroApiContrato, List<ExtratoConfiguracaoParametroApi> parametroApiBanco)
        {
            var idsParametroContratoBanco = parametroApiBanco.Select(c => c.Codigo);

            var paraRemover = parametroApiContrato.Where(c => idsParametroContratoBanco.Contains(c.Codigo)).ToList();

            if (!paraRemover.Any())
                return;

            _todosOsExtratoConfiguracaoParametroApi.Atualizar(paraRemover);
        }

        /// <summary>
        /// Inserts the incoming parameters whose Codigo is not yet stored.
        /// </summary>
        private void AdicionarParametroApi(List<ExtratoConfiguracaoParametroApi> parametroApiContrato, List<ExtratoConfiguracaoParametroApi> parametroApiBanco)
        {
            var idsParametroContratoBanco = parametroApiBanco.Select(c => c.Codigo);

            var paraAdicionar = parametroApiContrato.Where(c => !idsParametroContratoBanco.Contains(c.Codigo)).ToList();

            if (!paraAdicionar.Any())
                return;

            _todosOsExtratoConfiguracaoParametroApi.Adicionar(paraAdicionar);
        }

        /// <summary>
        /// Diffs the configuration's public properties against its snapshot row and tags each log
        /// entry with the configuration Id.
        /// </summary>
        private static void PrepararLogExtratoConfiguracao(ExtratoConfiguracao extratoConfiguracao, ExtratoConfiguracao importerDoBanco, List<Infra.Tipos.LogsCadastro.LogCadastro> listaParaLog)
        {
            // FoiEditado is excluded from the field diff, so the edit flag itself never shows up
            // in the audit log.
            var logs = extratoConfiguracao.PropriedadePublicaDiferente(importerDoBanco, nameof(ExtratoConfiguracao.FoiEditado));
            logs.ForEach(f =>
            {
                f.Objeto = extratoConfiguracao.Id.ToString();
                // Campo becomes the class name, an arrow and the field name, so a changed Layout
                // reads as that class name followed by " => Layout".
                f.Campo = $"{f.Classe} => {f.Campo}";
            });
            listaParaLog.AddRange(logs);
        }

        /// <summary>
        /// Does nothing on an empty list. Otherwise it stamps all entries and saves them in one
        /// call.
        /// </summary>
        private void SalvarLogSeNecessario(List<Infra.Tipos.LogsCadastro.LogCadastro> listaParaLog)
        {
            if (!listaParaLog.Any())
                return;

            // Every log entry is tagged with the logged-in company's database before it is saved
            // in one batch.
            listaParaLog.ForEach(f => f.Ambiente = _empresaLogada.CompanyDb);

            _servicoLogCadastro.Incluir(listaParaLog);
        }

        /// <summary>
        /// For one stored configuration, updates the configuration accounts first, then the
        /// categories with their accounts and histories. It returns at once when there is no stored
        /// match.
        /// </summary>
        private void SalvarAtualizarAtualizarItens(ExtratoConfiguracao extratoConfiguracao, ExtratoConfiguracao extratoConfiguracaoDoBanco, List<Infra.Tipos.LogsCadastro.LogCadastro> listaParaLog)
        {
            if (extratoConfiguracaoDoBanco == null)
                return;

            // Configuration-level accounts are processed only when the incoming entry has some.
            // Removals were already handled by SalvarAtualizarRemoverItens.
            if (extratoConfiguracao.Contas.Any())
            {
                var contasIdsDoBanco = extratoConfiguracaoDoBanco.Contas.Select(x => x.Id).ToList();
                var contasParaAtualizar = extratoConfiguracao.Contas.Where(x => contasIdsDoBanco.Contains(x.Id)).ToList();
                // Filtering the stored accounts by their own Ids keeps all of them, so this is the
                // full stored list.
                var contasDobancoDeDados = extratoConfiguracaoDoBanco.Contas.Where(x => contasIdsDoBanco.Contains(x.Id)).ToList();

                // Logs are prepared for every incoming account with a stored Id, before the
                // differing ones are written.
                PrepararLogContas(extratoConfiguracao, listaParaLog, contasParaAtualizar, contasDobancoDeDados);

                // Only accounts whose Id already exists in storage and whose values differ are
                // updated. New accounts are inserted by SalvarAtualizarIncluirItens.
                var contasImporteisEPossiveisDiferentes = contasParaAtualizar.ObterDiferentesPor(extratoConfiguracaoDoBanco.Contas, (x, c) => x.Id == c.Id);
                if (contasImporteisEPossiveisDiferentes.Any())
                    _todosOsExtratoConfiguracaoContas.Atualizar(contasImporteisEPossiveisDiferentes);
            }

            // With no incoming categories the method stops here, so configuration accounts may be
            // updated while the categories are untouched.
            if (!extratoConfiguracao.Categorias.Any())
                return;

            // categoriasDobancoDeDados is filtered by the stored categories' own Ids, so it is the
            // full stored category list.
            var categoriasIdsDoBanco = extratoConfiguracaoDoBanco.Categorias.Select(x => x.Id).ToList();
            var categoriasDobancoDeDados = extratoConfiguracaoDoBanco.Categorias.Where(x => categoriasIdsDoBanco.Contains(x.Id)).ToList();
            // Narrows the set to incoming categories that exist in storage and show some
            // difference. See ObterCategoriasParaAtualizar.
            var categoriasParaAtualizar = ObterCategoriasParaAtualizar(extratoConfiguracao, categoriasIdsDoBanco, categoriasDobancoDeDados);

            // Category logs are built only for the narrowed set, so unchanged categories produce
            // none.
            PrepararLogCategoria(extratoConfiguracao, listaParaLog, categoriasParaAtualizar, categoriasDobancoDeDados);

            if (categoriasParaAtualizar.Any())
            {
                // The order is removals, then inclusions, then updates, first for histories and
                // then for accounts. Deleted rows are gone before new rows are matched by agency
                // and account.
                SalvarAtualizarAtualizarItensRemoverHistoricoContas(categoriasParaAtualizar, categoriasDobancoDeDados);
                SalvarAtualizarAtualizarItensRemoverContas(categoriasParaAtualizar, categoriasDobancoDeDados);
                SalvarAtualizarAtualizarItensIncluirHistoricoContas(categoriasParaAtualizar, categoriasDobancoDeDados);
                SalvarAtualizarAtualizarItensIncluirContas(categoriasParaAtualizar, categoriasDobancoDeDados);
                SalvarAtualizarAtualizarItensAtualizarHistoricoContas(categoriasParaAtualizar, categoriasDobancoDeDados, listaParaLog);
                SalvarAtualizarAtualizarItensAtualizarContas(categoriasParaAtualizar, categoriasDobancoDeDados, listaParaLog);
            }

            // Only the categories that ObterDiferentesPor reports against the stored ones, matched
            // by Id, are validated and written.
            var categoriasImporteisEPossiveisDiferentes = categoriasParaAtualizar.ObterDiferentesPor(extratoConfiguracaoDoBanco.Categorias, (x, c) => x.Id == c.Id);
            if (!categoriasImporteisEPossiveisDiferentes.Any())
                return;

            _validadorDeExtratoConfiguracaoCategoria.ValideParaAtualizar(categoriasImporteisEPossiveisDiferentes);
            _todosOsExtratoConfiguracaoCategoria.Atualizar(categoriasImporteisEPossiveisDiferentes.ToArray());
        }

        /// <summary>
        /// Returns the incoming categories whose Id is stored and that differ from storage in their
        /// own fields, their accounts or either kind of history.
        /// </summary>
        private List<ExtratoConfiguracaoCategoria> ObterCategoriasParaAtualizar(ExtratoConfiguracao extratoConfiguracao, List<int> categoriasIdsDoBanco, List<ExtratoConfiguracaoCategoria> categoriasDobancoDeDados)
        {
            var categoriasParaAtualizar = extratoConfiguracao.Categorias.Where(x => categoriasIdsDoBanco.Contains(x.Id)).ToList();
            // Accounts and their histories are read fresh from storage here instead of being taken
            // from the snapshot.
            var contasDoBanco = ObterContasDaCategoriasPor(categoriasParaAtualizar.Select(x => x.Id).ToArray());
            var historicoDasContasDoBanco = ObterHistoricoContasContabeisPorContasIds(contasDoBanco.Select(x => x.Id).ToArray());

            categoriasParaAtualizar = categoriasParaAtualizar.Where(x =>
            {
                // catb is null when the Id is not among the stored categories. Such categories are
                // left out here because SalvarAtualizarIncluirItens handles them.
                var (catb, contasBanco, historicoDasContas) = ObterDadosComplementaresParaAtualizar(categoriasDobancoDeDados, x, contasDoBanco, historicoDasContasDoBanco);

                if (catb == null)
                    return false;

                // contasParaAtualizar holds all incoming accounts of the category, new ones
                // included.
                var contasParaAtualizar = x.Contas;
                var historicoContasParaAtualizar = contasParaAtualizar.SelectMany(c => c.HistoricoContaContabil).ToList();
                // Account histories are compared with the stored histories of this category's
                // accounts, keyed by Id.
                var possiveisHistoricoContasDiferentes = historicoContasParaAtualizar.ObterDiferentesPor(historicoDasContas, (h, c) => h.Id == c.Id);

                // Category histories are compared against the stored category's own list, also
                // keyed by Id.
                var possiveisHistoricoDasCategoriasDiferentes = x.HistoricoContaContabil.ObterDiferentesPor(catb.HistoricoContaContabil, (h, c) => h.Id == c.Id);

                // PublicInstancePropertiesEqual is applied both to the two category objects and to
                // the two account lists.
                var semDiferencasNasCategorias = x.PublicInstancePropertiesEqual(catb) &&
                                                 contasParaAtualizar.PublicInstancePropertiesEqual(contasBanco) &&
                                                 !possiveisHistoricoDasCategoriasDiferentes.Any() &&
                                                 catb.HistoricoContaContabil.Count == x.HistoricoContaContabil.Count;

                var comDiferencasNasContas = possiveisHistoricoContasDiferentes.Any() ||
                                            historicoDasContas.Count != historicoContasParaAtualizar.Count;

                // A category is kept when its own fields, accounts or category histories differ
                // from the stored ones, or when its account histories differ by content or by
                // count. Example: 2 stored account histories against 3 incoming keeps the
                // category.
                return !semDiferencasNasCategorias || comDiferencasNasContas;
            }).ToList();
            return categoriasParaAtualizar;
        }

        /// <summary>
        /// For one incoming category, gathers its stored category (null when absent), the stored
        /// accounts with its CategoriaId and the stored histories of those accounts.
        /// </summary>
        private static (ExtratoConfiguracaoCategoria catBanco, List<ExtratoConfiguracaoCategoriaConta> contasBanco, List<ExtratoConfiguracaoHistoricoContaContabil> historicosBanco) ObterDadosComplementaresParaAtualizar(
            List<ExtratoConfiguracaoCategoria> categoriasDobancoDeDados,
            ExtratoConfiguracaoCategoria categoria,
            List<ExtratoConfiguracaoCategoriaConta> contasDoBanco,
            List<ExtratoConfiguracaoHistoricoContaContabil> historicoDasContasDoBanco)
        {
            var categoriaDoBanco = categoriasDobancoDeDados
                .FirstOrDefault(catb => catb.Id == categoria.Id);

            var contasBanco = contasDoBanco
                .Where(catb => catb.CategoriaId == categoria.Id)
                .ToList();

            var contasIds = contasBanco
                .Select(c => c.Id)
                .ToList();

            var historicosBanco = historicoDasContasDoBanco
                .Where(hist => contasIds.Contains(hist.ContaId))
                .ToList();

            return (categoriaDoBanco, contasBanco, historicosBanco);
        }

        /// <summary>
        /// Appends a log entry for each changed category field. Classe is overwritten with the
        /// configuration class name, so all entries are filed under the configuration.
        /// </summary>
        private static void PrepararLogCategoria(ExtratoConfiguracao extratoConfiguracao, List<Infra.Tipos.LogsCadastro.LogCadastro> listaParaLog, List<ExtratoConfiguracaoCategoria> categoriasParaAtualizar, List<ExtratoConfiguracaoCategoria> categoriasDobancoDeDados)
        {
            categoriasParaAtualizar.ForEach(categoria =>
            {
                var catb = categoriasDobancoDeDados.FirstOrDefault(c => c.Id == categoria.Id);
                var logs = categoria.PropriedadePublicaDiferente(catb);
                logs.ForEach(f =>
                {
                    f.Objeto = extratoConfiguracao.Id.ToString();
                    // Example: a change to CategoriaDescricao in category code 10 gives a Campo
                    // ending in "CategoriaDescricao [Categoria: 10]".
                    f.Campo = $"{f.Classe} => {f.Campo} [Categoria: { categoria.CategoriaCodigo }]";
                    f.Classe = nameof(ExtratoConfiguracao);
                });
                listaParaLog.AddRange(logs);
            });
        }

        /// <summary>
        /// Applies the same tagging as PrepararLogCategoria to configuration-level accounts,
        /// without a category code.
        /// </summary>
        private static void PrepararLogContas(ExtratoConfiguracao extratoConfiguracao, List<Infra.Tipos.LogsCadastro.LogCadastro> listaParaLog, List<ExtratoConfiguracaoContas> contasParaAtualizar, List<ExtratoConfiguracaoContas> contasDobancoDeDados)
        {
            contasParaAtualizar.ForEach(conta =>
            {
                var cob = contasDobancoDeDados.FirstOrDefault(c => c.Id == conta.Id);
                var logs = conta.PropriedadePublicaDiferente(cob);
                logs.ForEach(f =>
                {
                    f.Objeto = extratoConfiguracao.Id.ToString();
                    f.Campo = $"{f.Classe} => {f.Campo}";
                    f.Classe = nameof(ExtratoConfiguracao);
                });
                listaParaLog.AddRange(logs);
            });
        }

        /// <summary>
        /// For each category, updates the accounts that exist in the stored category and differ
        /// from it, after updating their account histories.
        /// </summary>
        private void SalvarAtualizarAtualizarItensAtualizarContas(List<ExtratoConfiguracaoCategoria> categoriasParaAtualizar, List<ExtratoConfiguracaoCategoria> categoriasDobancoDeDados, List<Infra.Tipos.LogsCadastro.LogCadastro> listaParaLog)
        {
            // Nothing happens for an empty list.
            if (!categoriasParaAtualizar.Any() || !categoriasParaAtualizar.Any())
                return;

            categoriasParaAtualizar.ForEach(categoria =>
            {
                var catb = categoriasDobancoDeDados.FirstOrDefault(c => c.Id == categoria.Id);

                if (catb == null)
                    return;

                var idsDasContas = catb.Contas.Select(x => x.Id).ToList();
                // Only incoming accounts whose Id is in the stored category qualify. New ones were
                // inserted earlier in this save.
                var contasParaAtualizar = categoria.Contas.Where(x => idsDasContas.Contains(x.Id)).ToList();

                var contasImporteisEPossiveisDiferentes = contasParaAtualizar.ObterDiferentesPor(catb.Contas, (x, c) => x.Id == c.Id);

                // Account histories are updated for these accounts whether or not any account
                // itself differs.
                AtualizarHistoricoDasContasSeNecessario(contasParaAtualizar, catb);
                // Logs come only from the differing accounts.
                PrepararLogCategoriaContas(categoria, contasImporteisEPossiveisDiferentes, catb.Contas, listaParaLog);

                if (!contasImporteisEPossiveisDiferentes.Any())
                    return;

                _validadorDeExtratoConfiguracaoCategoriaConta.ValideParaAtualizar(contasImporteisEPossiveisDiferentes);
                _todosOsExtratoConfiguracaoCategoriaConta.Atualizar(contasImporteisEPossiveisDiferentes.ToArray());
            });
        }

        /// <summary>
        /// Updates the account histories whose incoming version differs from storage, matched by Id
        /// across all accounts of the category.
        /// </summary>
        private void AtualizarHistoricoDasContasSeNecessario(List<ExtratoConfiguracaoCategoriaConta> contasParaAtualizar, ExtratoConfiguracaoCategoria categoriaDoBanco)
        {
            var historicoContasParaAtualizar = contasParaAtualizar.SelectMany(x => x.HistoricoContaContabil).ToList();
            var historicoContasBanco = categoriaDoBanco.Contas.SelectMany(x => x.HistoricoContaContabil).ToList();

            var possiveisHistoricoContasDiferentes = historicoContasParaAtualizar.ObterDiferentesPor(historicoContasBanco, (x, c) => x.Id == c.Id);

            if (!possiveisHistoricoContasDiferentes.Any())
                return;

            _todosOsExtratoConfiguracaoHistoricoContaContabil.Atualizar(possiveisHistoricoContasDiferentes.ToArray());
        }

        /// <summary>
        /// Builds logs with ObterDiferentesParaLog and tags them with the category's ConfiguracaoId
        /// and code.
        /// </summary>
        private void PrepararLogCategoriaContas(ExtratoConfiguracaoCategoria categoria, List<ExtratoConfiguracaoCategoriaConta> contasParaAtualizar, List<ExtratoConfiguracaoCategoriaConta> contasDoBanco, List<Infra.Tipos.LogsCadastro.LogCadastro> listaParaLog)
        {
            var logs = contasParaAtualizar.ObterDiferentesParaLog(contasDoBanco, (o, s) => o.Id == s.Id);
            logs.ForEach(f =>
            {
                f.Objeto = categoria.ConfiguracaoId.ToString();
                f.Campo = $"{f.Classe} => {f.Campo} [Categoria: { categoria.CategoriaCodigo }]";
                f.Classe = nameof(ExtratoConfiguracao);
            });
            listaParaLog.AddRange(logs);
        }

        /// <summary>
        /// Inserts the new accounts of each category, then their histories with ContaId resolved.
        /// </summary>
        private void SalvarAtualizarAtualizarItensIncluirContas(List<ExtratoConfiguracaoCategoria> categoriasParaAtualizar, List<ExtratoConfiguracaoCategoria> categoriasDobancoDeDados)
        {
            if (!categoriasParaAtualizar.Any())
                return;

            categoriasParaAtualizar.ForEach(cat =>
            {
                var catb = categoriasDobancoDeDados.FirstOrDefault(x => x.Id == cat.Id);

                // If the stored category is missing or had no accounts, every incoming account is
                // inserted.
                if (catb == null || !catb.Contas.Any())
                {
                    cat.Contas.ForEach(cc => cc.CategoriaId = cat.Id);
                    _validadorDeExtratoConfiguracaoCategoriaConta.ValideParaIncluirLista(cat.Contas);
                    _todosOsExtratoConfiguracaoCategoriaConta.Incluir(cat.Contas.ToArray());

                    // An empty account list has no account histories to insert, so it returns
                    // here.
                    if (cat.Contas.Count == decimal.Zero)
                        return;

                    // ContaId is resolved from storage after the insert, then all account
                    // histories of the category are inserted.
                    PreencherIdDoHistoricoDasContas(cat);

                    var historicoContas = cat.Contas.SelectMany(x => x.HistoricoContaContabil).ToArray();
                    _todosOsExtratoConfiguracaoHistoricoContaContabil.Incluir(historicoContas);

                    return;
                }


                var idsDasContasDoBanco = catb.Contas.Select(x => x.Id);
                // Example: with stored account Ids 4 and 9 and incoming Ids 4 and 0, only the Id 0
                // account is inserted.
                var paraIncluir = cat.Contas.Where(c => !idsDasContasDoBanco.Contains(c.Id)).ToList();

                if (!paraIncluir.Any())
                {
                    // Even without new accounts, new histories on existing accounts get their
                    // ContaId and are inserted.
                    PreencherIdDoHistoricoDasContas(cat);
                    IncluirHistoricosDasContasSeNecessario(cat, catb);
                    return;
                }

                paraIncluir.ForEach(cc => cc.CategoriaId = cat.Id);
                _validadorDeExtratoConfiguracaoCategoriaConta.ValideParaIncluirLista(paraIncluir);
                _todosOsExtratoConfiguracaoCategoriaConta.Incluir(paraIncluir.ToArray());
                PreencherIdDoHistoricoDasContas(cat);
                IncluirHistoricosDasContasSeNecessario(cat, catb);
            });
        }

        /// <summary>
        /// Sets ContaId on each history of the category's accounts, using rows read from storage
        /// for this category.
        /// </summary>
        private void PreencherIdDoHistoricoDasContas(ExtratoConfiguracaoCategoria cat)
        {
            // The read happens after the inserts, so accounts added in this save are found.
            var contasDoBanco = _todosOsExtratoConfiguracaoCategoriaConta.ObterTodosPor(new[] { cat.Id });
            cat.Contas.ForEach(ct =>
            {
                // The stored account is found by agency, bank account and CategoriaId, because
                // accounts included in this save have no Id yet. If nothing matches, the history
                // keeps ContaId 0.
                var idDaConta = contasDoBanco.FirstOrDefault(x => x.Agencia == ct.Agencia &&
                                                                    x.ContaBancaria == ct.ContaBancaria &&
                                                                    x.CategoriaId == ct.CategoriaId)?.Id ?? 0;

                ct.HistoricoContaContabil.ForEach(hist => hist.ContaId = idDaConta);
            });
        }

        /// <summary>
        /// Inserts the incoming account histories whose Id matches none of the stored account
        /// histories of the category.
        /// </summary>
        private void IncluirHistoricosDasContasSeNecessario(ExtratoConfiguracaoCategoria cat, ExtratoConfiguracaoCategoria categoriaDoBanco)
        {
            var historicoContasParaAtualizar = cat.Contas.SelectMany(x => x.HistoricoContaContabil).ToList();
            var historicoContasDoBanco = categoriaDoBanco.Contas.SelectMany(x => x.HistoricoContaContabil).ToList();
            var idsDosHistoricosDasContasDoBanco = historicoContasDoBanco.Select(x => x.Id);

            var paraIncluir = historicoContasParaAtualizar
                .Where(c => !idsDosHistoricosDasContasDoBanco.Contains(c.Id))
                .ToArray();

            if (!paraIncluir.Any())
                return;

            _todosOsExtratoConfiguracaoHistoricoContaContabil.Incluir(paraIncluir);
        }

        /// <summary>
        /// Walks the stored categories and, for those also in the update set, deletes the stored
        /// accounts missing from the incoming list.
        /// </summary>
        private void SalvarAtualizarAtualizarItensRemoverContas(List<ExtratoConfiguracaoCategoria> categoriasParaAtualizar, List<ExtratoConfiguracaoCategoria> categoriasDoBancoDeDados)
        {
            if (!categoriasDoBancoDeDados.Any())
                return;

            categoriasDoBancoDeDados.ForEach(catBanco =>
            {
                var cat = categoriasParaAtualizar.FirstOrDefault(x => x.Id == catBanco.Id);

                if (cat == null)
                    return;

                var idsDasContas = cat.Contas.Select(x => x.Id);
                var paraRemover = catBanco.Contas.Where(c => !idsDasContas.Contains(c.Id)).ToList();

                // The category's account histories are removed before the accounts themselves.
                RemoverHistoricosDasContasSeNecessario(cat, catBanco);

                if (paraRemover.Any())
                {
                    _todosOsExtratoConfiguracaoCategoriaConta.Remover(paraRemover.ToArray());
                }
            });
        }

        /// <summary>
        /// Histories are compared by Id across all accounts of the category, so a history that
        /// moved to another account of the same category is not deleted.
        /// </summary>
        private void RemoverHistoricosDasContasSeNecessario(ExtratoConfiguracaoCategoria categoriaParaAtualizar, ExtratoConfiguracaoCategoria catBanco)
        {
            var historicoContasParaAtualizar = categoriaParaAtualizar.Contas.SelectMany(x => x.HistoricoContaContabil).ToList();
            var historicoContasBanco = catBanco.Contas.SelectMany(x => x.HistoricoContaContabil).ToList();

            var idDosHistoricosDasContas = historicoContasParaAtualizar.Select(x => x.Id).ToList();
            var paraRemover = historicoContasBanco
                .Where(c => !idDosHistoricosDasContas.Contains(c.Id))
                .ToArray();

            if (!paraRemover.Any())
                return;

            _todosOsExtratoConfiguracaoHistoricoContaContabil.Remover(paraRemover);
        }

        /// <summary>
        /// Deletes the stored category-level histories whose Id the incoming category no longer
        /// has. Only categories present on both sides are checked.
        /// </summary>
        private void SalvarAtualizarAtualizarItensRemoverHistoricoContas(List<ExtratoConfiguracaoCategoria> categoriasParaAtualizar, List<ExtratoConfiguracaoCategoria> categoriasDobancoDeDados)
        {
            if (!categoriasDobancoDeDados.Any())
                return;

            categoriasDobancoDeDados.ForEach(histBanco =>
            {
                var cat = categoriasParaAtualizar.FirstOrDefault(x => x.Id == histBanco.Id);
                if (cat == null)
                    return;

                var idsDasContas = cat.HistoricoContaContabil.Select(x => x.Id);
                // Example: with stored histories 11 and 12 and incoming history 12, history 11 is
                // deleted.
                var paraRemover = histBanco.HistoricoContaContabil.Where(c => !idsDasContas.Contains(c.Id)).ToList();

                if (paraRemover.Any())
                    _todosOsExtratoConfiguracaoHistoricoContaContabil.Remover(paraRemover.ToArray());
            });
        }

        /// <summary>
        /// Inserts the new category-level histories, setting their CategoriaId from the category.
        /// </summary>
        private void SalvarAtualizarAtualizarItensIncluirHistoricoContas(List<ExtratoConfiguracaoCategoria> categoriasParaAtualizar, List<ExtratoConfiguracaoCategoria> categoriasDobancoDeDados)
        {
            if (!categoriasParaAtualizar.Any())
                return;

            categoriasParaAtualizar.ForEach(cat =>
            {
                var catb = categoriasDobancoDeDados.FirstOrDefault(x => x.Id == cat.Id);

                // With no stored category or no stored histories, all incoming histories are
                // inserted.
                if (catb == null || !catb.HistoricoContaContabil.Any())
                {
                    cat.HistoricoContaContabil.ForEach(cc => cc.CategoriaId = cat.Id);
                    _todosOsExtratoConfiguracaoHistoricoContaContabil.Incluir(cat.HistoricoContaContabil.ToArray());
                    return;
                }

                var idsDasContasDoBanco = catb.HistoricoContaContabil.Select(x => x.Id);
                var paraIncluir = cat.HistoricoContaContabil.Where(c => !idsDasContasDoBanco.Contains(c.Id)).ToList();
                if (!paraIncluir.Any())
                    return;

                paraIncluir.ForEach(cc => cc.CategoriaId = cat.Id);
                _todosOsExtratoConfiguracaoHistoricoContaContabil.Incluir(paraIncluir.ToArray());
            });
        }

        /// <summary>
        /// Updates the category-level histories whose Id is stored and whose values differ, and
        /// logs the differences.
        /// </summary>
        private void SalvarAtualizarAtualizarItensAtualizarHistoricoContas(List<ExtratoConfiguracaoCategoria> categoriasParaAtualizar, List<ExtratoConfiguracaoCategoria> categoriasDobancoDeDados, List<Infra.Tipos.LogsCadastro.LogCadastro> listaParaLog)
        {
            if (!categoriasParaAtualizar.Any() || !categoriasParaAtualizar.Any())
                return;

            categoriasParaAtualizar.ForEach(categoria =>
            {
                var catb = categoriasDobancoDeDados.FirstOrDefault(c => c.Id == categoria.Id);
                if (catb == null)
                    return;

                var idsDasContas = catb.HistoricoContaContabil.Select(x => x.Id).ToList();
                var contasParaAtualizar = categoria.HistoricoContaContabil.Where(x => idsDasContas.Contains(x.Id)).ToList();
                // Only histories already stored qualify, and they are compared with the stored
                // list through ObterDiferentesPor, using Id as the match key.
                var contasImporteisEPossiveisDiferentes = contasParaAtualizar.ObterDiferentesPor(catb.HistoricoContaContabil, (x, c) => x.Id == c.Id);

                PrepararLogCategoriaHistoricoContas(categoria, contasImporteisEPossiveisDiferentes, catb.HistoricoContaContabil, listaParaLog);
                if (!contasImporteisEPossiveisDiferentes.Any())
                    return;

                _todosOsExtratoConfiguracaoHistoricoContaContabil.Atualizar(contasImporteisEPossiveisDiferentes.ToArray());
            });
        }

        /// <summary>
        /// Applies the same tagging as PrepararLogCategoriaContas to category histories.
        /// </summary>
        private void PrepararLogCategoriaHistoricoContas(ExtratoConfiguracaoCategoria categoria, List<ExtratoConfiguracaoHistoricoContaContabil> contasParaAtualizar, List<ExtratoConfiguracaoHistoricoContaContabil> contasDoBanco, List<Infra.Tipos.LogsCadastro.LogCadastro> listaParaLog)
        {
            var logs = contasParaAtualizar.ObterDiferentesParaLog(contasDoBanco, (o, s) => o.Id == s.Id);
            logs.ForEach(f =>
            {
                f.Objeto = categoria.ConfiguracaoId.ToString();
                f.Campo = $"{f.Classe} => {f.Campo} [Categoria: { categoria.CategoriaCodigo }]";
                f.Classe = nameof(ExtratoConfiguracao);
            });
            listaParaLog.AddRange(logs);
        }

        private void SalvarAtualizarIncluirItens(ExtratoConfiguracao extratoConfiguracao, ExtratoConfiguracao extratoConfiguracaoDoBanco)
        {
            // Without a stored configuration to compare against, nothing is included here.
            if (extratoConfiguracaoDoBanco == null)
                return;

            // New configuration accounts already carry BancoCodigo and IdDaConfiguracao from
            // SalvarAtualizar, and their keys were encrypted there.
            if (extratoConfiguracao.Contas.Any())
            {
                var idsDasContas = extratoConfiguracaoDoBanco.Contas.Select(x => x.Id).ToList();
                // Example: with stored Ids 2 and 6 and incoming Ids 2 and 0, the Id 0 account is
                // inserted.
                var paraIncluir = extratoConfiguracao.Contas.Where(x => !idsDasContas.Contains(x.Id)).ToList();

                if (paraIncluir.Any())
                {
                    _todosOsExtratoConfiguracaoContas.Incluir(paraIncluir);
                }
            }

            var categoriasIdsDoBanco = extratoConfiguracaoDoBanco.Categorias.Select(x => x.Id).ToList();
            // Incoming categories whose Id is not stored are new. Categories removed in this save
            // were already dropped from the list.
            var paraIncluirCategoria = extratoConfiguracao.Categorias.Where(x => !categoriasIdsDoBanco.Contains(x.Id)).ToList();

            if (!paraIncluirCategoria.Any())
                return;

            // The whole new-category list is validated before the nested transaction is opened.
            _validadorDeExtratoConfiguracaoCategoria.ValideParaIncluirLista(paraIncluirCategoria);

            using (var transacao = _controleDeTransacao.Crie())
            {
                // Categories without children can be inserted in one batch. Those with accounts or
                // histories go through SalvarCategoriaComContaOuHistorico, which needs each
                // generated Id.
                var incluirCategoria = paraIncluirCategoria.Where(x => !x.Contas.Any() && !x.HistoricoContaContabil.Any()).ToList();
                // A category with either kind of child goes to the one-by-one path.
                var incluirCategoriaComContaOuHistorico = paraIncluirCategoria.Where(x => x.Contas.Any() || x.HistoricoContaContabil.Any()).ToList();

                if (incluirCategoria.Any())
                    _todosOsExtratoConfiguracaoCategoria.Incluir(incluirCategoria);

                SalvarCategoriaComContaOuHistorico(incluirCategoriaComContaOuHistorico);
                transacao.Complete();
            }
        }

        /// <summary>
        /// Inserts each category alone, then its accounts and histories in batches, then inserts
        /// the account histories again with their ContaId.
        /// </summary>
        private void SalvarCategoriaComContaOuHistorico(List<ExtratoConfiguracaoCategoria> catComContaOuHistorico)
        {
            if (!catComContaOuHistorico.Any())
                return;

            // Collects the same category objects in the order they were inserted.
            var categorias = new List<ExtratoConfiguracaoCategoria>();

            catComContaOuHistorico.ForEach(cat =>
            {
                // The category is inserted alone to get its generated Id, which becomes the
                // CategoriaId of its accounts and histories before those are inserted.
                var categoriaId = _todosOsExtratoConfiguracaoCategoria.Incluir(cat);
                cat.Contas.ForEach(c => c.CategoriaId = categoriaId);
                cat.HistoricoContaContabil.ForEach(h => h.CategoriaId = categoriaId);
                categorias.Add(cat);
            });

            // The accounts and the category histories of all just-inserted categories are gathered
            // for one batch insert each.
            var contas = categorias.SelectMany(c => c.Contas).ToList();
            var contasContabeis = categorias.SelectMany(c => c.HistoricoContaContabil).ToList();

            _validadorDeExtratoConfiguracaoCategoriaConta.ValideParaIncluirLista(contas);
            _todosOsExtratoConfiguracaoCategoriaConta.Incluir(contas.ToArray());
            // Category histories and account histories are both inserted here before ContaId is
            // resolved. Account histories are inserted once more below with ContaId filled in.
            _todosOsExtratoConfiguracaoHistoricoContaContabil.Incluir(contasContabeis.ToArray());

            // Category Ids may repeat here, one per account.
            var idsDasCategoriaDoBanco = contas.Select(x => x.CategoriaId).ToArray();
            // Accounts are read back for those categories so that their new Ids can be matched.
            var contasDoBanco = _todosOsExtratoConfiguracaoCategoriaConta.ObterTodosPor(idsDasCategoriaDoBanco);

            contas.ForEach(ct =>
            {
                // After insertion, stored account Ids are found by agency, bank account and
                // category. If none match, ContaId becomes 0.
                var idDaConta = contasDoBanco.FirstOrDefault(x => x.Agencia == ct.Agencia &&
                                                                    x.ContaBancaria == ct.ContaBancaria &&
                                                                    x.CategoriaId == ct.CategoriaId)?.Id ?? 0;

                ct.HistoricoContaContabil.ForEach(hist => hist.ContaId = idDaConta);
            });

            var historicoContas = contas.SelectMany(x => x.HistoricoContaContabil).ToArray();
            _todosOsExtratoConfiguracaoHistoricoContaContabil.Incluir(historicoContas);
        }

        /// <summary>
        /// Deletes the stored configuration accounts and categories that the incoming entry no
        /// longer has, and uses the stored objects' children for the cascade.
        /// </summary>
        private void SalvarAtualizarRemoverItens(ExtratoConfiguracao extratoConfiguracao,
                                                ExtratoConfiguracao extratoConfiguracaoDoBanco)
        {
            if (extratoConfiguracaoDoBanco == null)
                return;

            // Only runs when storage has configuration accounts. An Id missing from the incoming
            // list means deletion.
            if (extratoConfiguracaoDoBanco.Contas.Any())
            {
                var idsDasContas = extratoConfiguracao.Contas.Select(x => x.Id).ToList();
                // Example: with stored Ids 1, 2 and 3 and incoming Ids 1 and 3, account 2 is
                // deleted. An empty incoming list deletes all stored accounts.
                var contasParaRemover = extratoConfiguracaoDoBanco.Contas.Where(x => !idsDasContas.Contains(x.Id)).ToList();

                if (contasParaRemover.Any())
                    _todosOsExtratoConfiguracaoContas.Remover(contasParaRemover);
            }

            var idsDasCategorias = extratoConfiguracao.Categorias.Select(x => x.Id).ToList();
            // Stored categories whose Id the incoming entry lacks are deleted along with their
            // children.
            var categoriasParaRemover = extratoConfiguracaoDoBanco.Categorias.Where(x => !idsDasCategorias.Contains(x.Id)).ToList();

            if (!categoriasParaRemover.Any())
                return;

            // Removed categories are also taken out of the incoming list, so the include and
            // update steps that follow do not see them.
            extratoConfiguracao.Categorias.RemoveAll(x => categoriasParaRemover.Select(r => r.Id).Contains(x.Id));
            categoriasParaRemover.ForEach(rm =>
            {
                // Each removed category's accounts and both kinds of history are deleted before
                // the category row itself.
                _todosOsExtratoConfiguracaoCategoriaConta.Remover(rm.Contas.ToArray());
                _todosOsExtratoConfiguracaoHistoricoContaContabil.Remover(rm.HistoricoContaContabil.ToArray());
                var historicoContas = rm.Contas.SelectMany(x => x.HistoricoContaContabil).ToArray();
                _todosOsExtratoConfiguracaoHistoricoContaContabil.Remover(historicoContas);
            });
            // The category rows are deleted in one batch after all their children.
            _todosOsExtratoConfiguracaoCategoria.Remover(categoriasParaRemover.ToArray());
        }

        private void SalvarIncluir(List<ExtratoConfiguracao> extratoConfiguracoes, List<ExtratoConfiguracao> extratoConfiguracoesDoBanco)
        {
            // A configuration is new when its Id is not among the stored Ids greater than zero.
            // Placeholders built by ObterTodos for banks with a layout have Id 0, so they are
            // always inserted here.
            var idsDasConfiguracaoDoBanco = extratoConfiguracoesDoBanco.Where(x => x.Id > decimal.Zero).Select(x => x.Id).ToList();
            var paraIncluir = extratoConfiguracoes.Where(x => !idsDasConfiguracaoDoBanco.Contains(x.Id)).ToList();

            // Encryption runs even when paraIncluir is empty. In that case ForEach simply does
            // nothing.
            CriptografaChaveESenhaSeNecessario(paraIncluir);

            if (!paraIncluir.Any())
                return;

            // Applies the same API normalization and token default as SalvarAtualizar.
            paraIncluir.ForEach(f =>
            {
                if (f.ExtratoOnlineApi)
                {
                    f.DiretorioRetorno = ObterDiretorioDeRetornoDaApi(f);
                    f.FiltroParaArquivo = string.Empty;
                    f.IntegracaoVanApi = false;
                    f.VanApiCodigo = 0;
                }

                if (f.ValidadeTokenApi == DateTime.MinValue)
                {
                    f.ValidadeTokenApi = DateTime.Today.AddDays(-1);
                }
            });

            // All new configurations are validated before the first insert.
            _validadorDeExtratoConfiguracao.ValideParaIncluirLista(paraIncluir);


            // Each configuration is inserted one at a time because the returned Id is needed to
            // attach its accounts and categories.
            paraIncluir.ForEach(configuracao =>
            {
                // Children take the returned Id. configuracao.Id itself is not set here.
                var configuracaoId = _todosOsExtratoConfiguracao.Incluir(configuracao);

                configuracao.Contas.ForEach(conta =>
                {
                    conta.BancoCodigo = configuracao.BancoCodigo;
                    conta.IdDaConfiguracao = configuracaoId;
                });

                // Account keys were encrypted together with the configuration at the start of
                // SalvarIncluir.
                if (configuracao.Contas.Any())
                    _todosOsExtratoConfiguracaoContas.Incluir(configuracao.Contas);

                // API parameters also store the configuration Id in IdDaCategoria.
                if (configuracao.ParametrosApi.Any())
                {
                    configuracao.ParametrosApi.ForEach(p => p.IdDaCategoria = configuracaoId);
                    _todosOsExtratoConfiguracaoParametroApi.Adicionar(configuracao.ParametrosApi);
                }

                // A configuration with no categories returns here.
                if (!configuracao.Categorias.Any())
                    return;

                IncluirCategoriasDaConfiguracao(configuracao, configuracaoId);
            });
        }

        /// <summary>
        /// Encrypts the three configuration keys and the keys of each configuration account in
        /// place.
        /// </summary>
        private void CriptografaChaveESenhaSeNecessario(List<ExtratoConfiguracao> paraInclusao)
        {
            paraInclusao.ForEach(e =>
            {
                e.ChaveAutenticacao1Api = e.ChaveAutenticacao1Api.EncryptString();
                e.ChaveAutenticacao2Api = e.ChaveAutenticacao2Api.EncryptString();
                e.ChaveAutenticacao3Api = e.ChaveAutenticacao3Api.EncryptString();

                e.Contas.ForEach(CriptografaChaveESenhaContasSeNecessario);
            });
        }

        /// <summary>
        /// Inserts all categories of a new configuration, then their accounts and histories.
        /// Category Ids are resolved by CategoriaCodigo and account Ids by agency and account.
        /// </summary>
        public void IncluirCategoriasDaConfiguracao(ExtratoConfiguracao configuracao, int configuracaoId)
        {
            var categorias = configuracao.Categorias;

            categorias.ForEach(ct =>
            {
                // ConfiguracaoId is set before validation, so the validator sees the new parent
                // Id.
                ct.ConfiguracaoId = configuracaoId;
                _validadorDeExtratoConfiguracaoCategoria.ValideParaIncluir(ct);
            });

            // The result of this batch call is not used, so category Ids are recovered by the
            // re-read below.
            _todosOsExtratoConfiguracaoCategoria.Incluir(categorias);

            var categoriasDoBanco = _todosOsExtratoConfiguracaoCategoria.ObterTodosPor(new[] { configuracaoId });
            categorias.ForEach(categoria =>
            {
                // Inserted categories are matched back to their stored rows by CategoriaCodigo. If
                // codes repeat within one configuration, children attach to the first match, and a
                // missing match throws on categoriaDoBanco.Id.
                var categoriaDoBanco = categoriasDoBanco.FirstOrDefault(x => x.CategoriaCodigo == categoria.CategoriaCodigo);
                categoria.Contas.ForEach(ct => ct.CategoriaId = categoriaDoBanco.Id);
                categoria.HistoricoContaContabil.ForEach(h => h.CategoriaId = categoriaDoBanco.Id);
            });

            // contas is a lazy query over categorias. It is enumerated again by Any and ToList
            // below, so it reflects the CategoriaId values set just above.
            var contas = categorias.SelectMany(x => x.Contas);
            _todosOsExtratoConfiguracaoCategoriaConta.Incluir(contas.ToArray());

            // Histories are inserted here with CategoriaId set. Account histories are inserted
            // again in the loop below once ContaId is known, so a history that is in both lists is
            // written twice.
            var historicoContas = categorias.SelectMany(x => x.HistoricoContaContabil);
            _todosOsExtratoConfiguracaoHistoricoContaContabil.Incluir(historicoContas.ToArray());

            // contas is enumerated again here after the inserts, and each account is handled with
            // its own category lookup.
            if (contas.Any())
            {
                contas.ToList().ForEach(conta =>
                {
                    // The stored category is found by the CategoriaId just set, and it is the
                    // stored object that gets changed, not the incoming one.
                    var categoria = categoriasDoBanco.FirstOrDefault(x => x.Id == conta.CategoriaId);
                    // This replaces the Contas of the stored category object with a single
                    // account, so PreencherIdDoHistoricoDasContas resolves ContaId only for that
                    // account before its histories are inserted.
                    categoria.Contas = new List<ExtratoConfiguracaoCategoriaConta> { conta };

                    PreencherIdDoHistoricoDasContas(categoria);

                    var histoContas = conta.HistoricoContaContabil.ToArray();
                    _todosOsExtratoConfiguracaoHistoricoContaContabil.Incluir(histoContas);
                });
            }
        }

        /// <summary>
        /// Writes only authentication data, either on the configuration accounts or on the
        /// configuration row, as the flag chooses.
        /// </summary>
        public void AtualizarDadosApi(ExtratoConfiguracao extrato)
        {
            // When authentication is per bank account, the API data lives on the accounts.
            // Otherwise it lives on the configuration row.
            if (extrato.HabilitarAutenticacaoApiPorContaBacaria)
            {
                // Keys are encrypted for the write and decrypted straight after, so the caller's
                // objects end up in plain text.
                extrato.Contas.ForEach(CriptografaChaveESenhaContasSeNecessario);
                _todosOsExtratoConfiguracaoContas.Atualizar(extrato.Contas);
                extrato.Contas.ForEach(DescriptografaChaveESenhaContasSeNecessario);
            }
            else
                _todosOsExtratoConfiguracao.AtualizarDadosApi(extrato);
        }

        /// <summary>
        /// Reads configurations by Id with decrypted keys and their configuration accounts.
        /// Categories and API parameters are not loaded.
        /// </summary>
        public List<ExtratoConfiguracao> ObterTodasPorIds(List<int> ids)
        {
            var configuracoes = _todosOsExtratoConfiguracao.ObterTodasPorIds(ids);
            DescriptografaChavesESenhaCasoNecessario(configuracoes);

            // Decryption runs before this check, and an empty list returns without loading
            // accounts.
            if (!configuracoes.Any())
                return configuracoes;

            var contas = ObterContasPor(configuracoes.Select(x => x.Id).ToArray());
            // Same assignment rule as ObterTodos: when no account exists at all, Contas keeps its
            // prior value.
            if (contas.Any())
                configuracoes.ForEach(configuracao => configuracao.Contas = contas?.Where(x => x.IdDaConfiguracao == configuracao.Id).ToList());

            return configuracoes;
        }
    }
}
