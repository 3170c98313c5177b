/*
 * Reads, saves, duplicates and replicates card contracts together with their child lists, and
 * resolves which ledger account a posting uses. Reads go straight to the repositories. Lines are
 * loaded only on request, through CarregarLinhas, which fetches each line kind once for all
 * requested codes and splits it per contract. Writes validate first and then run inside one
 * IControleDeTransacao transaction whose Complete call is the last step, so an exception anywhere
 * leaves Complete unreached. The layout helpers fill products and statement kinds in memory only;
 * nothing is stored until Incluir or Atualizar.
 */
using FluentValidation;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// The card contracts with their lines: branches, products (with their instalment fees),
    /// points of sale and statement kinds. The lines are stored by the contract's Codigo; saving a
    /// contract saves its lines in the same transaction, adding the new ones (Id 0), updating the
    /// others and removing those no longer on the contract.
    /// </summary>
    public class ServicoDeContratoDeCartaoDeCredito : IServicoDeContratoDeCartaoDeCredito
    {
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodosOsContratosDeCartaoDeCredito _todosOsContratosDeCartaoDeCredito;
        private readonly ITodasAsFilialDoContrato _todasAsFilialDoContrato;
        private readonly ITodosOsProdutosDoContrato _todosOsProdutosDoContrato;
        private readonly ITodasAsTaxaParcelamento _todasAsTaxaParcelamento;
        private readonly ITodosPontosDeVendaDoContrato _todosPontosDeVendaDoContrato;
        private readonly ITodosOsTiposDeExtratoDoContrato _todosOsTiposDeExtratoDoContrato;
        private readonly ITodosConsolidadorDeCartao _todosConsolidadorDeCartao;
        /// <summary>
        /// Used only by ObterContaContabil, to look up the ledger account of the company bank
        /// account that a bank or advance posting went to.
        /// </summary>
        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
        /// <summary>
        /// Supplies the layouts behind ObterLayoutsDaOperadora and ObterTodosLayouts, and through
        /// them the product and statement-kind lists loaded into a contract.
        /// </summary>
        private readonly IServicoDeLayoutDeConciliacaoDeCartao _servicoDeLayoutDeConciliacaoDeCartao;
        private readonly IValidator<ContratoDeCartaoDeCredito> _validadorDeContrato;
        private readonly IValidator<FilialDoContrato> _validadorDeFilialDoContrato;
        private readonly IValidator<ProdutoDoContrato> _validadorDeProdutoDoContrato;
        private readonly IValidator<PontosDeVendaDoContrato> _validadorDePontosDeVendaDoContrato;
        private readonly IValidator<ConsolidadorDeCartao> _validadorDeConsolidador;

        public ServicoDeContratoDeCartaoDeCredito(IControleDeTransacao controleDeTransacao,
            ITodosOsContratosDeCartaoDeCredito todosOsContratosDeCartaoDeCredito,
            ITodasAsFilialDoContrato todasAsFilialDoContrato,
            ITodosOsProdutosDoContrato todosOsProdutosDoContrato,
            ITodasAsTaxaParcelamento todasAsTaxaParcelamento,
            ITodosPontosDeVendaDoContrato todosPontosDeVendaDoContrato,
            ITodosOsTiposDeExtratoDoContrato todosOsTiposDeExtratoDoContrato,
            ITodosConsolidadorDeCartao todosConsolidadorDeCartao,
            ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            IServicoDeLayoutDeConciliacaoDeCartao servicoDeLayoutDeConciliacaoDeCartao,
            IValidator<ContratoDeCartaoDeCredito> validadorDeContrato,
            IValidator<FilialDoContrato> validadorDeFilialDoContrato,
            IValidator<ProdutoDoContrato> validadorDeProdutoDoContrato,
            IValidator<PontosDeVendaDoContrato> validadorDePontosDeVendaDoContrato,
            IValidator<ConsolidadorDeCartao> validadorDeConsolidador)
        {
            _controleDeTransacao = controleDeTransacao;
            _todosOsContratosDeCartaoDeCredito = todosOsContratosDeCartaoDeCredito;
            _todasAsFilialDoContrato = todasAsFilialDoContrato;
            _todosOsProdutosDoContrato = todosOsProdutosDoContrato;
            _todasAsTaxaParcelamento = todasAsTaxaParcelamento;
            _todosPontosDeVendaDoContrato = todosPontosDeVendaDoContrato;
            _todosOsTiposDeExtratoDoContrato = todosOsTiposDeExtratoDoContrato;
            _todosConsolidadorDeCartao = todosConsolidadorDeCartao;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _servicoDeLayoutDeConciliacaoDeCartao = servicoDeLayoutDeConciliacaoDeCartao;
            _validadorDeContrato = validadorDeContrato;
            _validadorDeFilialDoContrato = validadorDeFilialDoContrato;
            _validadorDeProdutoDoContrato = validadorDeProdutoDoContrato;
            _validadorDePontosDeVendaDoContrato = validadorDePontosDeVendaDoContrato;
            _validadorDeConsolidador = validadorDeConsolidador;
        }

        public List<ContratoDeCartaoDeCredito> ObterTodos() => _todosOsContratosDeCartaoDeCredito.ObterTodos();

        public List<ContratoDeCartaoDeCredito> ObterPorConsoliador(string consolidadorCodigo) =>
            _todosOsContratosDeCartaoDeCredito.ObterPorConsoliador(consolidadorCodigo);

        public List<ContratoDeCartaoDeCredito> ObterPorOperadora(string consolidadorCodigo, string operadoraCodigo) =>
            _todosOsContratosDeCartaoDeCredito.ObterPorOperadora(consolidadorCodigo, operadoraCodigo);

        public ContratoDeCartaoDeCredito ObterPor(int codigoDoContrato) =>
            _todosOsContratosDeCartaoDeCredito.ObterPor(codigoDoContrato);

        /// <summary>
        /// Lines are loaded only with comLinhas. Without it, every returned contract has empty
        /// Filiais, Produtos, PontosDeVenda and TiposDeExtrato, and such a contract must not be
        /// passed on to Atualizar.
        /// </summary>
        public List<ContratoDeCartaoDeCredito> ObterPor(int[] codigosDosContratos, bool comLinhas = false)
        {
            var contratos = _todosOsContratosDeCartaoDeCredito.ObterPor(codigosDosContratos);
            if (comLinhas)
                CarregarLinhas(contratos);
            return contratos;
        }

        /// <summary>
        /// Returns null when no contract has that code, since FirstOrDefault is then taken over an
        /// empty list.
        /// </summary>
        public ContratoDeCartaoDeCredito ObterPorComLinhas(int codigoDoContrato) =>
            ObterPor(new[] { codigoDoContrato }, true).FirstOrDefault();

        public List<ProdutoDoContrato> ObterProdutosPor(List<int> contratosCodigos) =>
            _todosOsProdutosDoContrato.ObterTodosPorContrato(contratosCodigos);

        /// <summary>
        /// A consolidator has no lines of its own in this version, so comLinhas changes nothing.
        /// </summary>
        public List<ConsolidadorDeCartao> ObterConsolidadoresPor(List<string> consolidadoCodigos, bool comLinhas = false) =>
            _todosConsolidadorDeCartao.ObterTodosPor(consolidadoCodigos);

        public List<ILayoutDeConciliacaoDeCartao> ObterLayoutsDaOperadora(string codigoDaOperadora) =>
            _servicoDeLayoutDeConciliacaoDeCartao.ObterLayoutsPorOperadora(codigoDaOperadora);

        public List<ILayoutDeConciliacaoDeCartao> ObterTodosLayouts() =>
            _servicoDeLayoutDeConciliacaoDeCartao.ObterTodosLayouts();

        /// <summary>
        /// Receivables are generated for the contracts that generate card receipts.
        /// </summary>
        public bool ValidaSeHabilitaGeracaoDeContasAReceber() =>
            ObterTodos().Any(c => c.GerarComprovanteCartao);

        /// <summary>
        /// True as soon as one stored contract has GerarLcmAgrupadoComprovanteCartao set; every
        /// call reads all contracts again.
        /// </summary>
        public bool ValidaSeHabilitaGeracaoLcms() =>
            ObterTodos().Any(c => c.GerarLcmAgrupadoComprovanteCartao);

        /// <summary>
        /// Order of precedence: the point of sale's account (rent and rent credit), the product's
        /// account when the contract takes its accounts from the product, the general-ledger
        /// account of the company's bank account the money went to (bank and advance), and last
        /// the contract's own account. An empty account falls through to the next.
        /// </summary>
        public string ObterContaContabil(ContratoDeCartaoDeCredito contratoDeCartao,
            TipoDeContaContabilEnum tipoDeContaContabil, string produto,
            string pontoDeVendaCodigo = null,
            string banco = null,
            string conta = null)
        {
            // Points of sale are searched only when a code is given. The match trims both sides
            // and takes the first point of sale found; for example, " 123" finds the one whose
            // NumeroDoPv is "123 ".
            if (!string.IsNullOrEmpty(pontoDeVendaCodigo))
            {
                var pontoDeVenda = contratoDeCartao.PontosDeVenda
                    .FirstOrDefault(p => p.NumeroDoPv?.Trim() == pontoDeVendaCodigo.Trim());
                // Only the two rent types read a point-of-sale account, so any other type leaves
                // this null and moves on. A point of sale that is not found also gives null here,
                // through the ?. operator.
                var contaDoPontoDeVenda = tipoDeContaContabil == TipoDeContaContabilEnum.ContaContabilAjusteAluguel ? pontoDeVenda?.ContaDoAluguel
                    : tipoDeContaContabil == TipoDeContaContabilEnum.ContaContabilAjusteAluguelCredito ? pontoDeVenda?.ContaCredito
                    : null;
                // A whitespace-only account counts as empty; for example, a ContaDoAluguel of "  "
                // falls through to the product, bank and contract sources.
                if (!string.IsNullOrWhiteSpace(contaDoPontoDeVenda))
                    return contaDoPontoDeVenda.Trim();
            }

            // Products are consulted only when the contract's OrigemContaEnum is Produto and a
            // product code is given; otherwise this step is skipped for every type.
            if (contratoDeCartao.OrigemContaEnum == OrigemContaContabilCartaoEnum.Produto && !string.IsNullOrEmpty(produto))
            {
                var produtoDoContrato = contratoDeCartao.Produtos.FirstOrDefault(p => p.Codigo?.Trim() == produto.Trim());
                // ContaDoProduto returns null for a product that was not found or for a type it
                // has no column for, and the lookup continues.
                var contaDoProduto = ContaDoProduto(produtoDoContrato, tipoDeContaContabil);
                if (!string.IsNullOrWhiteSpace(contaDoProduto))
                    return contaDoProduto.Trim();
            }

            // The company bank account is consulted only for bank and advance postings, and only
            // when both banco and conta are given. For example, type ContaContabilComissao with
            // banco and conta set skips this step and ends at the contract's
            // ContaContabilComissao.
            if (!string.IsNullOrEmpty(banco) && !string.IsNullOrEmpty(conta) &&
                (tipoDeContaContabil == TipoDeContaContabilEnum.ContaContabilBanco || tipoDeContaContabil == TipoDeContaContabilEnum.ContaContabilAntecipacao))
            {
                // Accounts are fetched for the trimmed bank code. The first account whose
                // NumeroDaConta or NumeroDaContaSap equals the trimmed conta wins.
                var contaBancaria = _todasAsContasBancariasDaEmpresa.ObterTodasPor(new List<string> { banco.Trim() })
                    .FirstOrDefault(c => c.NumeroDaConta?.Trim() == conta.Trim() || c.NumeroDaContaSap?.Trim() == conta.Trim());
                if (!string.IsNullOrWhiteSpace(contaBancaria?.ContaContabil))
                    return contaBancaria.ContaContabil.Trim();
            }

            // The last source is the contract's own column, returned as stored without Trim and
            // possibly null or empty, whereas the earlier sources are trimmed.
            return ContaDoContrato(contratoDeCartao, tipoDeContaContabil);
        }

        /// <summary>
        /// The contract and its lines are stored in one transaction; the lines take the code the
        /// database gave the contract. Instalment fees are not stored here: they are kept for
        /// contracts that already have a code.
        /// </summary>
        public int Incluir(ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // Validation runs before the transaction opens, so if a validator throws, nothing is
            // written.
            ValidarContratoELinhas(contratoDeCartao);

            using (var transacao = _controleDeTransacao.Crie())
            {
                // DataCadastro is set here on every include, replacing any date the caller put on
                // the object.
                contratoDeCartao.DataCadastro = DateTime.Now;
                // The repository returns the generated code, and it is written back before the
                // lines are stamped with it.
                contratoDeCartao.Codigo = _todosOsContratosDeCartaoDeCredito.Incluir(contratoDeCartao);
                // This must follow the insert, because until then the lines still carry the old
                // code, which is 0 for a new or duplicated contract.
                AtribuirContratoAsLinhas(contratoDeCartao);

                // Each line kind is inserted only if its list has items. Line Ids are sent as they
                // are; Duplicar is the method that sets them to 0.
                GravarSeHouver(contratoDeCartao.Filiais, _todasAsFilialDoContrato.Incluir);
                GravarSeHouver(contratoDeCartao.Produtos, _todosOsProdutosDoContrato.Incluir);
                GravarSeHouver(contratoDeCartao.PontosDeVenda, _todosPontosDeVendaDoContrato.Incluir);
                GravarSeHouver(contratoDeCartao.TiposDeExtrato, _todosOsTiposDeExtratoDoContrato.Incluir);

                transacao.Complete();
            }

            return contratoDeCartao.Codigo;
        }

        public void Atualizar(ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // An update goes through the same insert validators as Incluir.
            ValidarContratoELinhas(contratoDeCartao);
            // Lines are stamped before the transaction, so new lines (Id 0) are inserted under
            // this contract and updated lines keep pointing at it.
            AtribuirContratoAsLinhas(contratoDeCartao);
            var codigos = new List<int> { contratoDeCartao.Codigo };

            using (var transacao = _controleDeTransacao.Crie())
            {
                // The contract row is written first; then each line kind is compared against what
                // is stored for this code.
                _todosOsContratosDeCartaoDeCredito.Atualizar(contratoDeCartao);

                SalvarLinhas(contratoDeCartao.Filiais, _todasAsFilialDoContrato.ObterTodosPorContrato(codigos), f => f.Id,
                    _todasAsFilialDoContrato.Incluir, _todasAsFilialDoContrato.Atualizar, _todasAsFilialDoContrato.Remover);

                // The ids of removed products are kept because their instalment fees must go too.
                // Atualizar does not touch the fees of products still on the contract;
                // ServicoProdutoDoContrato.SalvarTaxasParcelamento is what rewrites those.
                var produtosRemovidos = SalvarLinhas(contratoDeCartao.Produtos, _todosOsProdutosDoContrato.ObterTodosPorContrato(codigos), p => p.Id,
                    _todosOsProdutosDoContrato.Incluir, _todosOsProdutosDoContrato.Atualizar, _todosOsProdutosDoContrato.Remover);
                var idsDosProdutosRemovidos = produtosRemovidos.Select(p => p.Id).ToList();
                // Example: the stored products are 4 and 7 and the incoming list has only 4.
                // Product 7 is removed along with the stored fees whose ProdutoId is 7, while
                // product 4's fees stay.
                GravarSeHouver(_todasAsTaxaParcelamento.ObterTodosPorContratos(codigos)
                    .Where(t => idsDosProdutosRemovidos.Contains(t.ProdutoId)).ToList(), _todasAsTaxaParcelamento.Remover);

                SalvarLinhas(contratoDeCartao.PontosDeVenda, _todosPontosDeVendaDoContrato.ObterTodosPorContrato(codigos), p => p.Id,
                    _todosPontosDeVendaDoContrato.Incluir, _todosPontosDeVendaDoContrato.Atualizar, _todosPontosDeVendaDoContrato.Remover);

                SalvarLinhas(contratoDeCartao.TiposDeExtrato, _todosOsTiposDeExtratoDoContrato.ObterTodosPorContrato(codigos), t => t.Id,
                    _todosOsTiposDeExtratoDoContrato.Incluir, _todosOsTiposDeExtratoDoContrato.Atualizar, _todosOsTiposDeExtratoDoContrato.Remover);

                transacao.Complete();
            }
        }

        /// <summary>
        /// Removes the contract with every line stored for it, the instalment fees included.
        /// </summary>
        public void Remover(ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // Only Codigo is read from the argument; its lists are not used, since every line is
            // found again by code.
            var codigos = new List<int> { contratoDeCartao.Codigo };

            using (var transacao = _controleDeTransacao.Crie())
            {
                // Fees are removed first and the contract row last, and each kind is removed only
                // if some rows exist. Complete is reached only when every call has returned.
                GravarSeHouver(_todasAsTaxaParcelamento.ObterTodosPorContratos(codigos), _todasAsTaxaParcelamento.Remover);
                GravarSeHouver(_todasAsFilialDoContrato.ObterTodosPorContrato(codigos), _todasAsFilialDoContrato.Remover);
                GravarSeHouver(_todosOsProdutosDoContrato.ObterTodosPorContrato(codigos), _todosOsProdutosDoContrato.Remover);
                GravarSeHouver(_todosPontosDeVendaDoContrato.ObterTodosPorContrato(codigos), _todosPontosDeVendaDoContrato.Remover);
                GravarSeHouver(_todosOsTiposDeExtratoDoContrato.ObterTodosPorContrato(codigos), _todosOsTiposDeExtratoDoContrato.Remover);
                _todosOsContratosDeCartaoDeCredito.Remover(contratoDeCartao);

                transacao.Complete();
            }
        }

        /// <summary>
        /// A deep copy with no code of its own, nor codes on its lines, so that including it
        /// stores a new contract.
        /// </summary>
        public ContratoDeCartaoDeCredito Duplicar(ContratoDeCartaoDeCredito contratoDeCartao)
        {
            var copia = contratoDeCartao.Copy();
            // With Codigo 0 and every line Id 0, Incluir stores everything as new rows when the
            // copy is saved.
            copia.Codigo = 0;
            copia.Filiais.ForEach(f => f.Id = 0);
            // Fees are dropped because they would still point at the original product Ids, so none
            // are copied.
            copia.Produtos.ForEach(p => { p.Id = 0; p.TaxasParcelamento = new List<TaxaParcelamento>(); });
            copia.PontosDeVenda.ForEach(p => p.Id = 0);
            copia.TiposDeExtrato.ForEach(t => t.Id = 0);
            // Stamps 0 onto every line until Incluir replaces it with the new code.
            AtribuirContratoAsLinhas(copia);
            return copia;
        }

        /// <summary>
        /// Adds the products of the contract's layouts that the contract does not have yet (by
        /// code); those already configured are kept as they are.
        /// </summary>
        public void CarregarProdutosDoLayoutParaOContrato(ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // Layouts come from ObterLayoutsDoContrato, and a layout whose ObterProdutos returns
            // null counts as having none. Products repeated across layouts are reduced by trimmed
            // code, keeping the first. For example, if layout A gives "01 " and layout B gives
            // "01", only one product "01" is considered.
            var produtosDosLayouts = ObterLayoutsDoContrato(contratoDeCartao)
                .SelectMany(l => l.ObterProdutos() ?? new List<ProdutoDoCartao>())
                .GroupBy(p => p.Codigo?.Trim())
                .Select(g => g.First());

            foreach (var produto in produtosDosLayouts)
            {
                // Codes are compared after trimming, so a configured "01" keeps its accounts and
                // rates and nothing is added for it.
                if (contratoDeCartao.Produtos.Any(p => p.Codigo?.Trim() == produto.Codigo?.Trim()))
                    continue;

                // The new product has Id 0, so the next Atualizar inserts it; this method stores
                // nothing.
                contratoDeCartao.Produtos.Add(new ProdutoDoContrato
                {
                    CodigoDoContrato = contratoDeCartao.Codigo,
                    Codigo = produto.Codigo?.Trim(),
                    Descricao = produto.Descricao
                });
            }
        }

        /// <summary>
        /// Replaces the contract's statement kinds with one active kind per layout of its
        /// operator, in layout code order.
        /// </summary>
        public void CarregarTiposDeExtratoDoLayoutParaOContrato(ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // The old kinds are discarded, whatever they were. Because the new kinds have Id 0,
            // the next Atualizar removes every stored kind and inserts these; for example, stored
            // kinds with Ids 5 and 6 are deleted and the layouts' kinds are inserted with new Ids.
            contratoDeCartao.TiposDeExtrato = ObterLayoutsDoContrato(contratoDeCartao)
                .OrderBy(l => l.CodigoDoLayout)
                .Select(l => new TipoDeExtratoDoContrato
                {
                    ContratoCodigo = contratoDeCartao.Codigo,
                    Codigo = l.CodigoDoLayout,
                    Descricao = l.DescricaoDoLayout,
                    TipoEnum = l.TipoDeConciliacao,
                    StatusEnum = StatusDoContratoEnum.Ativo
                })
                .ToList();
        }

        /// <summary>
        /// The consolidator's settings (how and when its statements are imported and reconciled)
        /// hold for all of its contracts.
        /// </summary>
        public void AtualizarConsolidador(ConsolidadorDeCartao consolidador)
        {
            // The consolidator is validated with the update rules before the repository call, and
            // no transaction is opened here.
            _validadorDeConsolidador.ValideParaAtualizar(consolidador);
            _todosConsolidadorDeCartao.Atualizar(consolidador);
        }

        /// <summary>
        /// Each destination gets the origin's accounts, cost centres and reconciliation settings,
        /// and the accounts and rates of the products it shares with the origin (by code); the
        /// origin's other products are added, without instalment fees. What identifies a destination (its number,
        /// description, operator, branches, points of sale, web service keys and status) stays.
        /// </summary>
        public void ReplicarConfiguracoes(ConsolidadorDeCartao consolidador,
            ContratoDeCartaoDeCredito contratoOrigem,
            List<ContratoDeCartaoDeCredito> contratosDestino,
            Action<int, int, string> barraDeProgresso)
        {
            // The origin is reloaded with its lines so its products are complete. If no stored
            // contract has that code, the instance passed in is used as it is.
            var origem = ObterPorComLinhas(contratoOrigem.Codigo) ?? contratoOrigem;
            var total = contratosDestino.Count;

            for (var indice = 0; indice < total; indice++)
            {
                // Each destination is reloaded with its lines because Atualizar removes stored
                // lines missing from the lists; an instance without lines would lose them all.
                var destino = ObterPorComLinhas(contratosDestino[indice].Codigo) ?? contratosDestino[indice];
                // Progress is reported 1-based, so with three destinations the callback gets 1/3,
                // 2/3 and 3/3. A null callback is skipped.
                barraDeProgresso?.Invoke(indice + 1, total, $"Replicando as configurações para o contrato {destino.Codigo} - {destino.Descricao}");

                CopiarConfiguracoes(origem, destino);
                // Each destination is validated and saved by its own Atualizar call. An exception
                // stops the loop at that destination, and the consolidator update after the loop
                // is not reached.
                Atualizar(destino);
            }

            // The consolidator is optional; with null, only the contracts are changed.
            if (consolidador != null)
                AtualizarConsolidador(consolidador);
        }

        /// <summary>
        /// The other contracts of the origin's consolidator and operator.
        /// </summary>
        public List<ContratoDeCartaoDeCredito> ObterContratosParaReplicarConfiguracao(ContratoDeCartaoDeCredito contratoOrigem,
            ConsolidadorDeCartao consolidador, OperadoraDeCartao operadora)
        {
            // Both consolidador and operadora must be non-null, since their Codigo is read. The
            // origin is left out by comparing codes.
            return ObterPorOperadora(consolidador.Codigo, operadora.Codigo)
                .Where(c => c.Codigo != contratoOrigem.Codigo)
                .ToList();
        }

        private void CarregarLinhas(List<ContratoDeCartaoDeCredito> contratos)
        {
            // Returns early for an empty list, so no repository is queried.
            if (!contratos.Any())
                return;

            // Runs one query per line kind for all codes at once, and the results are split per
            // contract in memory below instead of being queried per contract.
            var codigos = contratos.Select(c => c.Codigo).ToList();
            var filiais = _todasAsFilialDoContrato.ObterTodosPorContrato(codigos);
            var produtos = _todosOsProdutosDoContrato.ObterTodosPorContrato(codigos);
            var taxas = _todasAsTaxaParcelamento.ObterTodosPorContratos(codigos);
            var pontosDeVenda = _todosPontosDeVendaDoContrato.ObterTodosPorContrato(codigos);
            var tiposDeExtrato = _todosOsTiposDeExtratoDoContrato.ObterTodosPorContrato(codigos);

            // Fees are attached by ProdutoId before the products are split by contract, so each
            // product carries its own fees into its contract's list.
            produtos.ForEach(p => p.TaxasParcelamento = taxas.Where(t => t.ProdutoId == p.Id).ToList());

            foreach (var contrato in contratos)
            {
                // Each list is replaced, so lines already on the object are discarded in favour of
                // the stored ones.
                contrato.Filiais = filiais.Where(f => f.ContratoCodigo == contrato.Codigo).ToList();
                contrato.Produtos = produtos.Where(p => p.CodigoDoContrato == contrato.Codigo).ToList();
                contrato.PontosDeVenda = pontosDeVenda.Where(p => p.ContratoCodigo == contrato.Codigo).ToList();
                contrato.TiposDeExtrato = tiposDeExtrato.Where(t => t.ContratoCodigo == contrato.Codigo).ToList();
            }
        }

        /// <summary>
        /// A consolidator with a layout of its own reads its statements by its code; otherwise
        /// each operator has its layouts.
        /// </summary>
        private List<ILayoutDeConciliacaoDeCartao> ObterLayoutsDoContrato(ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // Example: for a contract of consolidator X whose EhLayoutProprio is true, the layouts
            // registered under X's code are used. If X is not found or the flag is false, the
            // layouts of the contract's OperadoraCodigo are used instead.
            var consolidador = _todosConsolidadorDeCartao.ObterPor(contratoDeCartao.ConsolidadorCodigo);
            return consolidador != null && consolidador.EhLayoutProprio
                ? ObterLayoutsDaOperadora(consolidador.Codigo)
                : ObterLayoutsDaOperadora(contratoDeCartao.OperadoraCodigo);
        }

        private void ValidarContratoELinhas(ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // Runs the contract validator and then the list validators for branches, products and
            // points of sale, in that order. The first one that throws stops the save before any
            // transaction opens.
            _validadorDeContrato.ValideParaIncluir(contratoDeCartao);
            _validadorDeFilialDoContrato.ValideParaIncluirLista(contratoDeCartao.Filiais);
            _validadorDeProdutoDoContrato.ValideParaIncluirLista(contratoDeCartao.Produtos);
            _validadorDePontosDeVendaDoContrato.ValideParaIncluirLista(contratoDeCartao.PontosDeVenda);
        }

        private static void AtribuirContratoAsLinhas(ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // All four line kinds receive the contract's current Codigo. This runs after an
            // insert, before an update and on a duplicate.
            contratoDeCartao.Filiais.ForEach(f => f.ContratoCodigo = contratoDeCartao.Codigo);
            contratoDeCartao.Produtos.ForEach(p => p.CodigoDoContrato = contratoDeCartao.Codigo);
            contratoDeCartao.PontosDeVenda.ForEach(p => p.ContratoCodigo = contratoDeCartao.Codigo);
            contratoDeCartao.TiposDeExtrato.ForEach(t => t.ContratoCodigo = contratoDeCartao.Codigo);
        }

        private static void GravarSeHouver<T>(List<T> linhas, Action<List<T>> gravar)
        {
            // Through this helper, a repository call is never made with an empty list.
            if (linhas.Any())
                gravar(linhas);
        }

        /// <summary>
        /// Writes the lines against those stored; returns the stored lines that were removed.
        /// </summary>
        private static List<T> SalvarLinhas<T>(List<T> linhas, List<T> gravadas, Func<T, int> id,
            Action<List<T>> incluir, Action<List<T>> atualizar, Action<List<T>> remover)
        {
            var idsDasLinhas = linhas.Select(id).Where(i => i > 0).ToList();
            var removidas = gravadas.Where(g => !idsDasLinhas.Contains(id(g))).ToList();

            // Removal runs before updates and inserts. A line with a negative Id is neither
            // updated nor inserted.
            GravarSeHouver(removidas, remover);
            GravarSeHouver(linhas.Where(l => id(l) > 0).ToList(), atualizar);
            GravarSeHouver(linhas.Where(l => id(l) == 0).ToList(), incluir);

            return removidas;
        }

        private static void CopiarConfiguracoes(ContratoDeCartaoDeCredito origem, ContratoDeCartaoDeCredito destino)
        {
            destino.ContaContabilBanco = origem.ContaContabilBanco;
            destino.ContaContabilProvisao = origem.ContaContabilProvisao;
            destino.ContaContabilComissao = origem.ContaContabilComissao;
            destino.ContaContabilAntecipacao = origem.ContaContabilAntecipacao;
            destino.ContaContabilCancelamento = origem.ContaContabilCancelamento;
            destino.ContaContabilAluguel = origem.ContaContabilAluguel;
            destino.ContaContabilCompensacao = origem.ContaContabilCompensacao;
            destino.ContaContabilAjusteDebito = origem.ContaContabilAjusteDebito;
            destino.ContaContabilAjusteCredito = origem.ContaContabilAjusteCredito;
            // OrigemConta is copied together with the accounts, so a destination follows the
            // origin in whether it takes its accounts from products.
            destino.OrigemConta = origem.OrigemConta;
            destino.CartaoCreditoId = origem.CartaoCreditoId;
            destino.MetodoDePagamentoCartaoId = origem.MetodoDePagamentoCartaoId;
            destino.IdentificarComprovantePor = origem.IdentificarComprovantePor;
            destino.OrigemNumeroDoComprovante = origem.OrigemNumeroDoComprovante;
            destino.RemoverZeroEsquerdaComprovante = origem.RemoverZeroEsquerdaComprovante;
            destino.ConciliacaoConsolidada = origem.ConciliacaoConsolidada;
            destino.ContasReceberAgrupado = origem.ContasReceberAgrupado;
            destino.GerarComprovanteCartao = origem.GerarComprovanteCartao;
            destino.GerarLcmAgrupadoComprovanteCartao = origem.GerarLcmAgrupadoComprovanteCartao;
            destino.GravarNrComprovanteLcmDeposito = origem.GravarNrComprovanteLcmDeposito;
            destino.UsarDataTransacaoCartao = origem.UsarDataTransacaoCartao;
            destino.UsarProjetoDoEquipamento = origem.UsarProjetoDoEquipamento;
            destino.ValidarValoresConciliacaoAutomatica = origem.ValidarValoresConciliacaoAutomatica;
            destino.VariacaoParaConciliacaoManual = origem.VariacaoParaConciliacaoManual;
            destino.HabilitarCentrosDeCustos = origem.HabilitarCentrosDeCustos;
            destino.CentroDeCustos = origem.CentroDeCustos;
            destino.CentroDeCustos2 = origem.CentroDeCustos2;
            destino.CentroDeCustos3 = origem.CentroDeCustos3;
            destino.CentroDeCustos4 = origem.CentroDeCustos4;
            destino.CentroDeCustos5 = origem.CentroDeCustos5;
            destino.HabilitaCentroDeCustosParaAjustes = origem.HabilitaCentroDeCustosParaAjustes;
            destino.CentroDeCustosAjustes = origem.CentroDeCustosAjustes;
            destino.CentroDeCustosAjustes2 = origem.CentroDeCustosAjustes2;
            destino.CentroDeCustosAjustes3 = origem.CentroDeCustosAjustes3;
            destino.CentroDeCustosAjustes4 = origem.CentroDeCustosAjustes4;
            destino.CentroDeCustosAjustes5 = origem.CentroDeCustosAjustes5;

            // Only the origin's products are walked, matched by trimmed code; destination products
            // the origin lacks stay as they are.
            foreach (var produtoDeOrigem in origem.Produtos)
            {
                var produto = destino.Produtos.FirstOrDefault(p => p.Codigo?.Trim() == produtoDeOrigem.Codigo?.Trim());
                if (produto == null)
                {
                    // A product missing on the destination is created with Id 0, which makes
                    // Atualizar insert it.
                    produto = new ProdutoDoContrato { Codigo = produtoDeOrigem.Codigo, Descricao = produtoDeOrigem.Descricao };
                    destino.Produtos.Add(produto);
                }

                // Id is saved before the copy and restored after it, and CodigoDoContrato is then
                // set to the destination. Whatever the copy brought from the origin therefore
                // cannot make the product point at the origin's row or contract.
                var id = produto.Id;
                produto.CopyPropertiesFrom(produtoDeOrigem);
                produto.Id = id;
                produto.CodigoDoContrato = destino.Codigo;
                // The list is emptied in memory only; Atualizar leaves the stored fees of kept
                // products as they are.
                produto.TaxasParcelamento = new List<TaxaParcelamento>();
            }
        }

        private static string ContaDoProduto(ProdutoDoContrato produto, TipoDeContaContabilEnum tipoDeContaContabil)
        {
            // A product that was not found gives null, which ObterContaContabil treats as empty.
            if (produto == null)
                return null;

            // Only five types have a product column; rent, credit adjustment and any other type
            // return null and fall through.
            switch (tipoDeContaContabil)
            {
                case TipoDeContaContabilEnum.ContaContabilBanco: return produto.ContaDoBanco;
                case TipoDeContaContabilEnum.ContaContabilProvisao: return produto.ContaDeProvisao;
                case TipoDeContaContabilEnum.ContaContabilComissao: return produto.ContaDeComissao;
                case TipoDeContaContabilEnum.ContaContabilAntecipacao: return produto.ContaDeAntecipacao;
                case TipoDeContaContabilEnum.ContaContabilCancelamento: return produto.ContaDeCancelamento;
                default: return null;
            }
        }

        /// <summary>
        /// The rent credit posts against the provision account, as the rent adjustment's
        /// counterpart does.
        /// </summary>
        private static string ContaDoContrato(ContratoDeCartaoDeCredito contrato, TipoDeContaContabilEnum tipoDeContaContabil)
        {
            // Types not listed here return null, which ObterContaContabil passes on to its caller
            // as the result.
            switch (tipoDeContaContabil)
            {
                case TipoDeContaContabilEnum.ContaContabilBanco: return contrato.ContaContabilBanco;
                case TipoDeContaContabilEnum.ContaContabilProvisao: return contrato.ContaContabilProvisao;
                case TipoDeContaContabilEnum.ContaContabilComissao: return contrato.ContaContabilComissao;
                case TipoDeContaContabilEnum.ContaContabilAntecipacao: return contrato.ContaContabilAntecipacao;
                case TipoDeContaContabilEnum.ContaContabilCancelamento: return contrato.ContaContabilCancelamento;
                case TipoDeContaContabilEnum.ContaContabilAjusteCredito: return contrato.ContaContabilAjusteCredito;
                case TipoDeContaContabilEnum.ContaContabilAjusteAluguel: return contrato.ContaContabilAluguel;
                case TipoDeContaContabilEnum.ContaContabilAjusteAluguelCredito: return contrato.ContaContabilProvisao;
                default: return null;
            }
        }
    }
}
