/*
 * Manages bank payment contracts: it lists the payment layouts and banks available for the
 * company's country, saves contracts with their child records, reads contracts back, and checks
 * whether a contract may be made the default or deleted. Incluir and Atualizar share one save path
 * inside a transaction created by _controleDeTransacao. That path validates the contract, encrypts
 * its six authentication keys, writes the contract, then syncs payment methods, branches and API
 * parameters. After the transaction the keys are decrypted again, and most read methods also
 * decrypt keys before returning contracts. Several injected filter objects are shared fields whose
 * properties are set just before each query that uses them.
 */
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.LogsCadastro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    /// <summary>
    /// Application service for ContratoBancarioDePagamento. Repositories, validators and filter
    /// objects are all received through the constructor, and the company details are read once when
    /// the service is built.
    /// </summary>
    public class ServicoDoContrato : IServicoDoContrato
    {
        private readonly ITodosOsContratos _todosOsContratos;
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly IValidator<ContratoBancarioDePagamento> _validatorDeContrato;
        private readonly IValidator<FormaDePagamentoDoContratoDePagamento> _validatorFormaDePagamentoDoContrato;
        private readonly ITodasAsFormasDePagamentoDoContratoDePagamento _todasAsFormasDePagamentoDoContratoDePagamento;
        private readonly ITodosOsBoletos _todosOsBoletos;
        /// <summary>
        /// Shared filter instance. ValidaRemocaoDeContratoDePagamento sets its CodigoDoContrato
        /// before each boleto query, so the value left over from the previous call stays on the
        /// object.
        /// </summary>
        private readonly IFiltroBoletoPorContrato _filtroBoletoPorContrato;
        private readonly ITodasAsOrdensDePagamento _todasAsOrdensDePagamento;
        /// <summary>
        /// Creates the disposable transaction scope used by Incluir and Atualizar. Complete is
        /// called on it only after every step inside the using block has succeeded.
        /// </summary>
        private readonly IControleDeTransacao _controleDeTransacao;
        /// <summary>
        /// Shared online payment client. TestarComunicacaoBoletoOnlineApi overwrites all its
        /// connection properties on each call before it runs the test.
        /// </summary>
        private readonly IPagamentoOnline _pagamentoOnline;
        private readonly IEmpresaLogada _empresaLogada;
        private readonly IServicoLogCadastro _servicoLogCadastro;
        private readonly ITodasAsFilialDoContratoDePagamento _todasAsFilialDoContratoDePagamento;
        private readonly IValidator<FilialDoContratoDePagamento> _validatorFilialDoContratoPagamento;
        /// <summary>
        /// Company details read once in the constructor. The layout methods use Pais to filter by
        /// country, and ObterContaContratoSacado uses BaseEstrangeira to decide whether to trim
        /// zeros.
        /// </summary>
        private readonly DetalheDaEmpresa _detalheEmpresa;
        private readonly ITodosOsContratoBancarioDePagamentoParametroApi _todosOsContratoBancarioDePagamentoParametroApi;
        private readonly IFiltraContratoBancarioDePagamentoPorHabilitarWebHook _filtraContratoBancarioDePagamentoPorHabilitarWebHook;
        private readonly IFiltraContratoBancarioDePagamentoPorPagamentoOnlineApi _filtraContratoBancarioDePagamentoPorPagamentoOnlineApi;
        private readonly IFiltraContratoBancarioDePagamentoPorFilial _filtraContratoBancarioDePagamentoPorFilial;
        private readonly ITodosOsParametros _todosOsParametros;
        private readonly ITodosOsPagamento _todosOsPagamento;
        private readonly IFiltroPagamentoPorContrato _filtroPagamentoPorContrato;
        private readonly ITodasAsContaContabilDoSap _todosOsSboContaContabil;
        private readonly IFiltraContratoBancarioDePagamentoPorCodigosBancos _filtraContratoBancarioDePagamentoPorCodigosBancos;
        private readonly IFiltraContratoBancarioDePagamentoPorDescricao _filtraContratoBancarioDePagamentoPorDescricao;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly IFiltraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico _filtraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico;

        public ServicoDoContrato(
            ITodosOsContratos todosOsContratos,
            ITodosOsBancos todosOsBancos,
            IValidator<ContratoBancarioDePagamento> validatorDeContrato,
            IValidator<FormaDePagamentoDoContratoDePagamento> validatorFormaDePagamentoDoContrato,
            ITodasAsFormasDePagamentoDoContratoDePagamento todasAsFormasDePagamentoDoContratoDePagamento,
            ITodosOsBoletos todosOsBoletos,
            IFiltroBoletoPorContrato filtroBoletoPorContrato,
            ITodasAsOrdensDePagamento todasAsOrdensDePagamento,
            IControleDeTransacao controleDeTransacao,
            IPagamentoOnline pagamentoOnline,
            IEmpresaLogada empresaLogada,
            IServicoLogCadastro servicoLogCadastro,
            ITodasAsFilialDoContratoDePagamento todasAsFilialDoContratoDePagamento,
            IValidator<FilialDoContratoDePagamento> validatorFilialDoContratoPagamento,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi,
            IFiltraContratoBancarioDePagamentoPorHabilitarWebHook filtraContratoBancarioDePagamentoPorHabilitarWebHook,
            IFiltraContratoBancarioDePagamentoPorPagamentoOnlineApi filtraContratoBancarioDePagamentoPorPagamentoOnlineApi,
            IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            ITodosOsParametros todosOsParametros,
            ITodosOsPagamento todosOsPagamento,
            IFiltroPagamentoPorContrato filtroPagamentoPorContrato,
            ITodasAsContaContabilDoSap todosOsSboContaContabil,
            IFiltraContratoBancarioDePagamentoPorCodigosBancos filtraContratoBancarioDePagamentoPorCodigosBancos,
            IFiltraContratoBancarioDePagamentoPorDescricao filtraContratoBancarioDePagamentoPorDescricao,
            ITodasAsFiliais todasAsFiliais,
            IFiltraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico filtraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico)
        {
            _todosOsContratos = todosOsContratos;
            _todosOsBancos = todosOsBancos;
            _validatorDeContrato = validatorDeContrato;
            _validatorFormaDePagamentoDoContrato = validatorFormaDePagamentoDoContrato;
            _todasAsFormasDePagamentoDoContratoDePagamento = todasAsFormasDePagamentoDoContratoDePagamento;
            _todosOsBoletos = todosOsBoletos;
            _filtroBoletoPorContrato = filtroBoletoPorContrato;
            _todasAsOrdensDePagamento = todasAsOrdensDePagamento;
            _controleDeTransacao = controleDeTransacao;
            _pagamentoOnline = pagamentoOnline;
            _empresaLogada = empresaLogada;
            _servicoLogCadastro = servicoLogCadastro;
            _todasAsFilialDoContratoDePagamento = todasAsFilialDoContratoDePagamento;
            _validatorFilialDoContratoPagamento = validatorFilialDoContratoPagamento;
            // Obter is called with null, and the result is kept for the whole lifetime of this
            // service instance. Later changes to the company details are not seen by an instance
            // that already exists.
            _detalheEmpresa = detalhesDaEmpresa.Obter(null);
            _todosOsContratoBancarioDePagamentoParametroApi = todosOsContratoBancarioDePagamentoParametroApi;
            _filtraContratoBancarioDePagamentoPorHabilitarWebHook = filtraContratoBancarioDePagamentoPorHabilitarWebHook;
            _filtraContratoBancarioDePagamentoPorPagamentoOnlineApi = filtraContratoBancarioDePagamentoPorPagamentoOnlineApi;
            _filtraContratoBancarioDePagamentoPorFilial = filtraContratoBancarioDePagamentoPorFilial;
            _todosOsParametros = todosOsParametros;
            _todosOsPagamento = todosOsPagamento;
            _filtroPagamentoPorContrato = filtroPagamentoPorContrato;
            _todosOsSboContaContabil = todosOsSboContaContabil;
            _filtraContratoBancarioDePagamentoPorCodigosBancos = filtraContratoBancarioDePagamentoPorCodigosBancos;
            _filtraContratoBancarioDePagamentoPorDescricao = filtraContratoBancarioDePagamentoPorDescricao;
            _todasAsFiliais = todasAsFiliais;
            _filtraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico = filtraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico;
        }

        /// <summary>
        /// Returns the banks that have at least one payment layout for the company's country. Bank
        /// codes are gathered from every matching layout and then loaded in one repository call.
        /// </summary>
        public IEnumerable<Banco> ObterBancosComLayouties()
        {
            var layouties = new LayoutsDePagamento().ObterTodosOsLayouts()
                .Where(x => x.Paises.Contains(_detalheEmpresa.Pais));

            // Codes are added without removing duplicates. A bank served by two layouts, for
            // example, appears twice in this list before ObterPor runs.
            List<string> codigosDeBancos = new();

            foreach (var layout in layouties)
            {
                foreach (string codigoDeBanco in layout.CodigosDeBanco)
                {
                    codigosDeBancos.Add(codigoDeBanco);
                }
            }

            var bancosComLayouties = _todosOsBancos.ObterPor(codigosDeBancos);
            return bancosComLayouties;
        }

        /// <summary>
        /// Maps layout code to layout description for every layout in the company's country.
        /// ToDictionary throws if two of these layouts share the same CodigoDoLayout.
        /// </summary>
        public Dictionary<object, string> ObterLayouties()
        {
            LayoutsDePagamento todosOsLayouts = new();

            Dictionary<object, string> layouts = todosOsLayouts.ObterTodosOsLayouts()
                .Where(x => x.Paises.Contains(_detalheEmpresa.Pais))
                .ToDictionary(c => (object)c.CodigoDoLayout, d => d.DescricaoDoLayout);

            return layouts;
        }

        /// <summary>
        /// Same mapping as the overload without parameters, restricted to layouts whose TipoLayout
        /// is in the given list. An empty list gives an empty dictionary.
        /// </summary>
        public Dictionary<object, string> ObterLayouties(List<int> tipoLayout)
        {
            LayoutsDePagamento todosOsLayouts = new();

            Dictionary<object, string> layouts = todosOsLayouts.ObterTodosOsLayouts()
                .Where(x => tipoLayout.Contains(x.TipoLayout)
                            && x.Paises.Contains(_detalheEmpresa.Pais))
                .ToDictionary(c => (object)c.CodigoDoLayout, d => d.DescricaoDoLayout);

            return layouts;
        }
        /// <summary>
        /// Further restricts the layouts to those whose CodigosDeBanco contains the given bank
        /// code. Entries are inserted in layout-code order, and duplicate codes still make
        /// ToDictionary throw.
        /// </summary>
        public Dictionary<object, string> ObterLayouties(List<int> tipoLayout, string banco)
        {
            LayoutsDePagamento todosOsLayouts = new();

            Dictionary<object, string> layouts = todosOsLayouts.ObterTodosOsLayouts()
                .Where(x => tipoLayout.Contains(x.TipoLayout)
                            && x.CodigosDeBanco.Contains(banco)
                            && x.Paises.Contains(_detalheEmpresa.Pais))
                .OrderBy(x => x.CodigoDoLayout)
                .ToDictionary(c => (object)c.CodigoDoLayout, d => d.DescricaoDoLayout);

            return layouts;
        }

        /// <summary>
        /// Creates a contract together with its payment methods, branches and API parameters. The
        /// two default-contract checks run before the transaction, so a conflict throws before
        /// anything is written.
        /// </summary>
        public void Incluir(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            // Throws if another stored contract is already the global default. This check only
            // runs when this contract has ContratoPadrao set.
            ValidarContratoPadrao(contratoBancarioDePagamento);
            ValidarContratoPadraoDaFilial(contratoBancarioDePagamento);
            // An unset token validity date (MinValue) is replaced with one day before now, so a
            // MinValue date is never stored for the regular token or the DDA token.
            if (contratoBancarioDePagamento.ValidadeTokenApi == DateTime.MinValue) contratoBancarioDePagamento.ValidadeTokenApi = DateTime.Now.AddDays(-1);
            if (contratoBancarioDePagamento.DdaValidadeTokenApi == DateTime.MinValue) contratoBancarioDePagamento.DdaValidadeTokenApi = DateTime.Now.AddDays(-1);
            // When branches are not restricted, the branch list is emptied.
            // SalvarFiliaisDoContrato then has nothing to add, and it removes any stored branch
            // rows for this contract.
            if (!contratoBancarioDePagamento.RestringirFilial)
            {
                contratoBancarioDePagamento.Filiais.Clear();
            }


            using (var controle = _controleDeTransacao.Crie())
            {
                contratoBancarioDePagamento.DataCadastro = DateTime.Now;
                // The value returned by MaxLength(25) replaces ParametroTransmissao before
                // validation, so the validator checks the processed value.
                contratoBancarioDePagamento.ParametroTransmissao = contratoBancarioDePagamento.ParametroTransmissao.MaxLength(25);
                _validatorDeContrato.ValidateAndThrow(contratoBancarioDePagamento);
                // Keys are encrypted after validation, so the validator sees the plain values. The
                // encrypted values are what get persisted.
                CriptografaChaveESenhasCasoNecessario(contratoBancarioDePagamento);
                // The repository returns the new code. It must be assigned here because the three
                // child save steps that follow all link their rows through
                // contratoBancarioDePagamento.Codigo.
                contratoBancarioDePagamento.Codigo = _todosOsContratos.Incluir(contratoBancarioDePagamento);
                SalvarFormasDePagamentoDoContrato(contratoBancarioDePagamento);
                SalvarFiliaisDoContrato(contratoBancarioDePagamento);
                SalvarParametroApiContrato(contratoBancarioDePagamento);
                controle.Complete();
            }
            // Runs after the transaction so the caller's object holds the plain keys again instead
            // of the encrypted ones. If any step inside the block threw, this line is not reached.
            DescriptografaChaveESenhasCasoNecessario(contratoBancarioDePagamento);
        }

        /// <summary>
        /// Syncs API parameter rows with the stored rows by Codigo. New rows are added, matching
        /// rows are updated, and stored rows missing from the contract are removed.
        /// </summary>
        private void SalvarParametroApiContrato(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            // The stored rows are read before any add, so rows added in this call are never in
            // this list. The remove step therefore cannot delete them.
            List<ContratoBancarioDePagamentoParametroApi> parametroApiBanco = _todosOsContratoBancarioDePagamentoParametroApi.ObterPor(contratoBancarioDePagamento.Codigo);
            List<ContratoBancarioDePagamentoParametroApi> parametroApiContrato = contratoBancarioDePagamento.ParametrosApi;
            // An empty incoming list returns here, so the stored parameter rows are left
            // untouched. This differs from branches, where an empty list removes every stored row.
            if (!parametroApiContrato.Any()) return;
            parametroApiContrato.ForEach(c => c.ContratoCodigo = contratoBancarioDePagamento.Codigo);
            AdicionarParametroApi(parametroApiContrato, parametroApiBanco);
            AtualizarParametroApi(parametroApiContrato, parametroApiBanco);
            RemoverParametroApi(parametroApiContrato, parametroApiBanco);
        }

        /// <summary>
        /// Removes stored parameters whose Codigo does not appear in the incoming list. For
        /// example, stored {4, 7} with incoming {7} removes 4.
        /// </summary>
        private void RemoverParametroApi(List<ContratoBancarioDePagamentoParametroApi> parametroApiContrato, List<ContratoBancarioDePagamentoParametroApi> parametroApiBanco)
        {
            IEnumerable<int> idsParametroContrato = parametroApiContrato.Select(c => c.Codigo);
            List<ContratoBancarioDePagamentoParametroApi> parametroApiParaRemover = parametroApiBanco.Where(c => !idsParametroContrato.Contains(c.Codigo)).ToList();
            if (!parametroApiParaRemover.Any()) return;
            _todosOsContratoBancarioDePagamentoParametroApi.RemoverPor(parametroApiParaRemover);
        }

        /// <summary>
        /// Updates the incoming parameters whose Codigo already exists among the stored rows. The
        /// repository is not called when there are none.
        /// </summary>
        private void AtualizarParametroApi(List<ContratoBancarioDePagamentoParametroApi> parametroApiContrato, List<ContratoBancarioDePagamentoParametroApi> parametroApiBanco)
        {
            IEnumerable<int> idsParametroContratoBanco = parametroApiBanco.Select(c => c.Codigo);
            List<ContratoBancarioDePagamentoParametroApi> parametroApiParaAtualizar = parametroApiContrato.Where(c => idsParametroContratoBanco.Contains(c.Codigo)).ToList();
            if (!parametroApiParaAtualizar.Any()) return;
            _todosOsContratoBancarioDePagamentoParametroApi.Atualizar(parametroApiParaAtualizar);
        }

        /// <summary>
        /// Adds the incoming parameters whose Codigo is not among the stored rows, which includes
        /// rows with a new, unsaved code.
        /// </summary>
        private void AdicionarParametroApi(List<ContratoBancarioDePagamentoParametroApi> parametroApiContrato, List<ContratoBancarioDePagamentoParametroApi> parametroApiBanco)
        {
            IEnumerable<int> idsParametroContratoBanco = parametroApiBanco.Select(c => c.Codigo);
            List<ContratoBancarioDePagamentoParametroApi> parametroApiParaAdicionar = parametroApiContrato.Where(c => !idsParametroContratoBanco.Contains(c.Codigo)).ToList();
            if (!parametroApiParaAdicionar.Any()) return;
            _todosOsContratoBancarioDePagamentoParametroApi.Adicionar(parametroApiParaAdicionar);
        }

        /// <summary>
        /// Syncs the contract's branch rows with the stored rows using the same add, update, remove
        /// pattern as the API parameters. Each incoming branch is validated first.
        /// </summary>
        private void SalvarFiliaisDoContrato(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            List<FilialDoContratoDePagamento> filiaisBanco = _todasAsFilialDoContratoDePagamento.ObterPor(contratoBancarioDePagamento.Codigo);
            List<FilialDoContratoDePagamento> filiaisContrato = contratoBancarioDePagamento.Filiais;

            // Each branch gets the contract code before validation, so the validator sees the
            // link. The first invalid branch throws before any branch row is written.
            filiaisContrato.ForEach(f =>
            {
                f.ContratoId = contratoBancarioDePagamento.Codigo;
                _validatorFilialDoContratoPagamento.ValidateAndThrow(f);
            });

            // Example: stored branches {1, 2} and incoming {2, new} adds the new one, updates 2
            // and removes 1. filiaisBanco was read before the add, so newly added rows are never
            // removed.
            AdicionarFiliais(filiaisContrato, filiaisBanco);
            AtualizarFiliais(filiaisContrato, filiaisBanco);
            RemoverFiliais(filiaisContrato, filiaisBanco);
        }

        /// <summary>
        /// Stored branches whose Codigo is absent from the incoming list are removed. An incoming
        /// list emptied earlier because RestringirFilial was false removes them all.
        /// </summary>
        private void RemoverFiliais(List<FilialDoContratoDePagamento> filiaisContrato, List<FilialDoContratoDePagamento> filiaisBanco)
        {
            IEnumerable<int> idsParaRemover = filiaisContrato.Select(c => c.Codigo);
            List<FilialDoContratoDePagamento> filiaisParaRemover = filiaisBanco.Where(c => !idsParaRemover.Contains(c.Codigo)).ToList();
            if (!filiaisParaRemover.Any()) return;
            _todasAsFilialDoContratoDePagamento.Remover(filiaisParaRemover);
        }

        /// <summary>
        /// Updates the incoming branches whose Codigo matches a stored row for this contract.
        /// </summary>
        private void AtualizarFiliais(List<FilialDoContratoDePagamento> filiaisContrato, List<FilialDoContratoDePagamento> filiaisBanco)
        {
            IEnumerable<int> idsParaAtualizar = filiaisBanco.Select(c => c.Codigo);
            List<FilialDoContratoDePagamento> filiaisParaAtualizar = filiaisContrato.Where(c => idsParaAtualizar.Contains(c.Codigo)).ToList();
            if (!filiaisParaAtualizar.Any()) return;
            _todasAsFilialDoContratoDePagamento.Atualizar(filiaisParaAtualizar);
        }

        /// <summary>
        /// Adds the incoming branches whose Codigo is not among the stored rows.
        /// </summary>
        private void AdicionarFiliais(List<FilialDoContratoDePagamento> filiaisContrato, List<FilialDoContratoDePagamento> filiaisBanco)
        {
            IEnumerable<int> idsParaAdicionar = filiaisBanco.Select(c => c.Codigo);
            List<FilialDoContratoDePagamento> filiaisParaAdicionar = filiaisContrato.Where(c => !idsParaAdicionar.Contains(c.Codigo)).ToList();
            if (!filiaisParaAdicionar.Any()) return;
            _todasAsFilialDoContratoDePagamento.Adicionar(filiaisParaAdicionar);
        }

        /// <summary>
        /// Applies the changes to payment methods according to each item's StateRecord. Removals
        /// run first, then additions, then updates, and items with any other state are ignored.
        /// </summary>
        private void SalvarFormasDePagamentoDoContrato(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            List<FormaDePagamentoDoContratoDePagamento> paraRemover =
                contratoBancarioDePagamento.FormasDePagamento
                    .Where(x => x.StateRecord == EnumStateRecord.eRemove)
                    .ToList();

            // Removal uses only the item's Codigo. No validation runs on items marked for removal.
            paraRemover.ForEach(c => _todasAsFormasDePagamentoDoContratoDePagamento.Remover(c.Codigo));

            List<FormaDePagamentoDoContratoDePagamento> paraAdicionar =
                contratoBancarioDePagamento.FormasDePagamento
                    .Where(x => x.StateRecord == EnumStateRecord.eAdd)
                    .ToList();

            // New items get the contract code before validation and insert. This is why Incluir
            // assigns Codigo before calling this method.
            paraAdicionar.ForEach(c =>
            {
                c.CodigoDoContrato = contratoBancarioDePagamento.Codigo;
                _validatorFormaDePagamentoDoContrato.ValidateAndThrow(c);
                _todasAsFormasDePagamentoDoContratoDePagamento.Incluir(c);
            });

            List<FormaDePagamentoDoContratoDePagamento> paraAlterar =
                contratoBancarioDePagamento.FormasDePagamento
                    .Where(x => x.StateRecord == EnumStateRecord.eUpdate)
                    .ToList();

            paraAlterar.ForEach(c =>
            {
                _validatorFormaDePagamentoDoContrato.ValidateAndThrow(c);
                _todasAsFormasDePagamentoDoContratoDePagamento.Atualizar(c);
            });
        }

        /// <summary>
        /// Updates a contract through the same save path as Incluir, and also writes a change log
        /// against the stored state read at the start.
        /// </summary>
        public void Atualizar(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            // Reads the stored contract and its payment methods before anything is written.
            // GerarLogModificacoes needs this earlier state to compare against. ObterPorCodigo
            // returns the keys decrypted.
            ContratoBancarioDePagamento contratoDoBanco = ObterPorCodigo(contratoBancarioDePagamento.Codigo);
            contratoDoBanco.FormasDePagamento = _todasAsFormasDePagamentoDoContratoDePagamento.ObterPorContrato(contratoDoBanco.Codigo).ToList();
            if (contratoBancarioDePagamento.ValidadeTokenApi == DateTime.MinValue) contratoBancarioDePagamento.ValidadeTokenApi = DateTime.Today.AddDays(-1);
            if (contratoBancarioDePagamento.DdaValidadeTokenApi == DateTime.MinValue) contratoBancarioDePagamento.DdaValidadeTokenApi = DateTime.Now.AddDays(-1);
            if (!contratoBancarioDePagamento.RestringirFilial)
            {
                contratoBancarioDePagamento.Filiais.Clear();
            }
            // Unlike Incluir, the default-contract checks run after the token dates are set and
            // the branch list is cleared. Both still run before the transaction starts.
            ValidarContratoPadrao(contratoBancarioDePagamento);
            ValidarContratoPadraoDaFilial(contratoBancarioDePagamento);
            using (var controle = _controleDeTransacao.Crie())
            {
                contratoBancarioDePagamento.ParametroTransmissao = contratoBancarioDePagamento.ParametroTransmissao.MaxLength(25);
                _validatorDeContrato.ValidateAndThrow(contratoBancarioDePagamento);
                CriptografaChaveESenhasCasoNecessario(contratoBancarioDePagamento);
                _todosOsContratos.Atualizar(contratoBancarioDePagamento);
                SalvarFormasDePagamentoDoContrato(contratoBancarioDePagamento);
                SalvarFiliaisDoContrato(contratoBancarioDePagamento);
                SalvarParametroApiContrato(contratoBancarioDePagamento);
                // Logging runs inside the transaction after the saves. A failure while saving the
                // log prevents Complete from being called.
                GerarLogModificacoes(contratoBancarioDePagamento, contratoDoBanco);
                controle.Complete();
            }
            DescriptografaChaveESenhasCasoNecessario(contratoBancarioDePagamento);
        }

        /// <summary>
        /// Replaces each of the six API and DDA authentication keys with the result of
        /// EncryptString. It must run exactly once per save, because the plain values are restored
        /// afterwards by DescriptografaChaveESenhasCasoNecessario.
        /// </summary>
        private void CriptografaChaveESenhasCasoNecessario(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            contratoBancarioDePagamento.ChaveAutenticacao1Api = contratoBancarioDePagamento.ChaveAutenticacao1Api.EncryptString();
            contratoBancarioDePagamento.ChaveAutenticacao2Api = contratoBancarioDePagamento.ChaveAutenticacao2Api.EncryptString();
            contratoBancarioDePagamento.ChaveAutenticacao3Api = contratoBancarioDePagamento.ChaveAutenticacao3Api.EncryptString();
            contratoBancarioDePagamento.DdaChaveAutenticacao1Api = contratoBancarioDePagamento.DdaChaveAutenticacao1Api.EncryptString();
            contratoBancarioDePagamento.DdaChaveAutenticacao2Api = contratoBancarioDePagamento.DdaChaveAutenticacao2Api.EncryptString();
            contratoBancarioDePagamento.DdaChaveAutenticacao3Api = contratoBancarioDePagamento.DdaChaveAutenticacao3Api.EncryptString();
        }

        /// <summary>
        /// Builds LogCadastro entries for the contract's changed public properties and for changed
        /// payment methods marked for update, then saves them if there are any.
        /// </summary>
        private void GerarLogModificacoes(ContratoBancarioDePagamento contratoBancarioDePagamento, ContratoBancarioDePagamento contratoDoBanco)
        {
            var listaParaLog = new List<LogCadastro>();

            // The six keys are excluded from the comparison. At this point the incoming keys are
            // already encrypted, while the stored snapshot holds decrypted values.
            var diferentes = contratoBancarioDePagamento.PropriedadePublicaDiferente(contratoDoBanco,
                nameof(ContratoBancarioDePagamento.ChaveAutenticacao1Api),
                nameof(ContratoBancarioDePagamento.ChaveAutenticacao2Api),
                nameof(ContratoBancarioDePagamento.ChaveAutenticacao3Api),
                nameof(ContratoBancarioDePagamento.DdaChaveAutenticacao1Api),
                nameof(ContratoBancarioDePagamento.DdaChaveAutenticacao2Api),
                nameof(ContratoBancarioDePagamento.DdaChaveAutenticacao3Api));
            // Each entry is tagged with the contract code, and its field is shown as "Class =>
            // Field".
            diferentes.ForEach(f =>
            {
                f.Objeto = contratoBancarioDePagamento.Codigo.ToString();
                f.Campo = $"{f.Classe} => {f.Campo}";
            });
            listaParaLog.AddRange(diferentes);

            // Only payment methods marked eUpdate are compared. Additions and removals produce no
            // log entries here.
            var naData = 
                contratoBancarioDePagamento.FormasDePagamento.Where(x => x.StateRecord == EnumStateRecord.eUpdate).ToList();

            if (naData.Any())
            {
                // Matches incoming and stored payment methods by Codigo and ignores StateRecord,
                // which always differs between the incoming and stored objects.
                diferentes = naData.ObterDiferentesParaLog(contratoDoBanco.FormasDePagamento, (o, s) => o.Codigo == s.Codigo, nameof(FormaDePagamentoDoContratoDePagamento.StateRecord));
                diferentes.ForEach(f =>
                {
                    f.Objeto = contratoBancarioDePagamento.Codigo.ToString();
                    f.Campo = $"{f.Classe} => {f.Campo}";
                    // Classe is set only after Campo has used the original class name, so payment
                    // method entries are filed under the contract class.
                    f.Classe = nameof(ContratoBancarioDePagamento);
                });
                listaParaLog.AddRange(diferentes);
            }

            SalvarLogSeNecessario(listaParaLog);
        }

        /// <summary>
        /// Does nothing for an empty list. Otherwise it stamps each entry with the logged company's
        /// database name before saving.
        /// </summary>
        private void SalvarLogSeNecessario(List<LogCadastro> listaParaLog)
        {
            if (!listaParaLog.Any()) return;
            listaParaLog.ForEach(f => f.Ambiente = _empresaLogada.CompanyDb);
            _servicoLogCadastro.Incluir(listaParaLog);
        }

        /// <summary>
        /// Loads one contract with decrypted keys. With comLayout set, it also attaches the
        /// remittance layout, looked up only among layout types 1 and 3. A missing contract returns
        /// null.
        /// </summary>
        public ContratoBancarioDePagamento ObterPorCodigo(int codigo, bool comLayout = false)
        {
            ContratoBancarioDePagamento contratoBancarioDePagamento = _todosOsContratos.ObterPor(codigo);
            DescriptografaChaveESenhasCasoNecessario(contratoBancarioDePagamento);
            if (!comLayout || contratoBancarioDePagamento == null) return contratoBancarioDePagamento;
            ILayoutDePagamento layout = ObterLayout(contratoBancarioDePagamento.CodigoDoLayoutDaRemessa);
            contratoBancarioDePagamento.LayoutDaRemessa = layout;
            return contratoBancarioDePagamento;
        }


        /// <summary>
        /// Deletes a contract after validation, removing payment methods and branch rows before the
        /// contract itself. These steps do not use _controleDeTransacao.
        /// </summary>
        public void Remover(int codigo)
        {
            ValidaRemocaoDeContratoDePagamento(codigo);
            RemoveFormaDePagamentoDoContrato(codigo);
            RemoverFiliaisDoContratoDePagamento(codigo);
            _todosOsContratos.Remover(codigo);
        }

        private void RemoverFiliaisDoContratoDePagamento(int codigoDoContrato)
        {
            _todasAsFilialDoContratoDePagamento.RemoverPor(codigoDoContrato);
        }

        /// <summary>
        /// Returns all contracts with decrypted keys and the name of the risk account. The name is
        /// null when no account of the logged company matches ContaRiscoSacadoCodigo.
        /// </summary>
        public List<ContratoBancarioDePagamento> ObterTodos()
        {
            List<ContratoBancarioDePagamento> contratos = _todosOsContratos.ObterTodos();
            // Accounts are loaded once for the logged company's database and searched in memory
            // for each contract.
            List<ContaContabilDoSap> contasContabeis = _todosOsSboContaContabil.ObterTodosPor(_empresaLogada.CompanyDb);

            contratos.ForEach(contrato => {
                DescriptografaChaveESenhasCasoNecessario(contrato);
                var contaContabil = contasContabeis.FirstOrDefault(x => x.Codigo == contrato.ContaRiscoSacadoCodigo);
                contrato.ContaRiscoSacadoDescricao = contaContabil?.Nome;
            });
            
            
            return contratos;
        }

        /// <summary>
        /// Returns the repository's VAN API contracts with their keys decrypted.
        /// </summary>
        public List<ContratoBancarioDePagamento> ObterIntegradosAVanApi()
        {
            List<ContratoBancarioDePagamento> contratos = _todosOsContratos.ObterIntegradosAVanApi();
            contratos.ForEach(DescriptografaChaveESenhasCasoNecessario);
            return contratos;
        }

        /// <summary>
        /// Throws if the contract has payment forecasts or payment orders. The parameter
        /// NaoUtilizarFuncionalidadeBoletosSap decides whether forecasts are counted from boletos
        /// or from payments.
        /// </summary>
        private void ValidaRemocaoDeContratoDePagamento(int codigo)
        {
            Parametro parametro = _todosOsParametros.Obter();

            decimal quantidadePrevisoes = 0;

            if (!parametro.NaoUtilizarFuncionalidadeBoletosSap)
            {
                _filtroBoletoPorContrato.CodigoDoContrato = codigo;
                quantidadePrevisoes = _todosOsBoletos.ObterBoletosPor(new IFiltroBoleto[] { _filtroBoletoPorContrato }).Count;
            }
            else
            {
                _filtroPagamentoPorContrato.CodigoDoContrato = codigo;
                quantidadePrevisoes =  _todosOsPagamento.ObterPor(new IFiltroPagamento[] { _filtroPagamentoPorContrato }).Count;
            }

            // Any count above zero blocks deletion. The payment order check runs only when no
            // forecasts exist.
            if (quantidadePrevisoes > 0)
            {
                throw new Exception(
                    "Exclusão não permitida! Existem previsões de Pagamentos geradas para esse contrato!");
            }

            List<OrdemDePagamento.OrdemDePagamento> ordensDePagamento = _todasAsOrdensDePagamento.ObterTodasPorContrato(codigo);
            if(ordensDePagamento.Count > 0)
            {
                throw new Exception("Exclusão não permitida para contratos com Ordem de Pagamento!");
            }
        }

        /// <summary>
        /// Loads the contract's payment methods and deletes them one by one by Codigo.
        /// </summary>
        private void RemoveFormaDePagamentoDoContrato(int codigo)
        {
            List<FormaDePagamentoDoContratoDePagamento> formas =
                _todasAsFormasDePagamentoDoContratoDePagamento.ObterPorContrato(codigo).ToList();

            formas.ForEach(f => _todasAsFormasDePagamentoDoContratoDePagamento.Remover(f.Codigo));
        }

        /// <summary>
        /// Returns code and description pairs for every contract. Building the dictionary throws if
        /// two contracts share a code.
        /// </summary>
        public List<KeyValuePair<int, string>> ObterDicionarioComTodosOsContratos()
        {
            var dicionario = _todosOsContratos.ObterTodos()
                .ToDictionary(x => x.Codigo, d => d.Descricao);

            return dicionario.ToList();
        }

        /// <summary>
        /// Loads contracts by code with decrypted keys. With comLayout set, each contract gets its
        /// layout, or null when no type 1 or 3 layout matches.
        /// </summary>
        public List<ContratoBancarioDePagamento> ObterPor(int[] codigos, bool comLayout = false)
        {
            var contratos = _todosOsContratos.ObterPor(codigos);
            contratos.ForEach(DescriptografaChaveESenhasCasoNecessario);
            if (comLayout)
            {
                PreencherLayouts(contratos);
            }
            return contratos;
        }

        /// <summary>
        /// Loads contracts by code and attaches their API parameters with a single repository query
        /// for all of them.
        /// </summary>
        public List<ContratoBancarioDePagamento> ObterComParametrosApiPor(int[] codigos)
        {
            List<ContratoBancarioDePagamento> contratosBancarios = ObterPor(codigos);
            // An empty result returns here, so the parameter repository is not queried with an
            // empty list.
            if (!contratosBancarios.Any()) return contratosBancarios;
            List<int> contratoIds = contratosBancarios.Select(c => c.Codigo).ToList();
            List<ContratoBancarioDePagamentoParametroApi> parametrosApiDoBanco = _todosOsContratoBancarioDePagamentoParametroApi.ObterPor(contratoIds);
            ILookup<int, ContratoBancarioDePagamentoParametroApi> parametrosPorContrato = parametrosApiDoBanco.ToLookup(p => p.ContratoCodigo);
            // A lookup returns an empty sequence for a missing key, so contracts without
            // parameters get an empty list rather than null.
            contratosBancarios.ForEach(c => c.ParametrosApi = parametrosPorContrato[c.Codigo].ToList());
            return contratosBancarios;
        }

        /// <summary>
        /// Loads contracts matching the given filters and attaches their branches from one query
        /// over all returned codes. Keys are not decrypted here.
        /// </summary>
        public List<ContratoBancarioDePagamento> ObterPor(IFiltraContratoBancarioDePagamento[] filtros, bool comLayout = false)
        {
            var contratos = _todosOsContratos.ObterPor(filtros);

            var contratoIds = contratos.Select(x => x.Codigo).ToList();

            var filiaisContrato = _todasAsFilialDoContratoDePagamento.ObterTodosPorContrato(contratoIds);

            contratos.ForEach(c => c.Filiais = filiaisContrato.Where(x => x.ContratoId == c.Codigo).ToList());

            if (comLayout)
            {
                PreencherLayouts(contratos);
            }

            return contratos;
        }

        /// <summary>
        /// Loads the type 1 and 3 layouts once, then assigns each contract the first layout whose
        /// code matches its remittance layout code.
        /// </summary>
        private void PreencherLayouts(List<ContratoBancarioDePagamento> contratos)
        {
            var layoutsDePagamento = ObterLayoutsDePagamento();
            contratos.ForEach(c => c.LayoutDaRemessa = layoutsDePagamento.FirstOrDefault(x => x.CodigoDoLayout == c.CodigoDoLayoutDaRemessa));
        }

        /// <summary>
        /// Returns the repository's default contract, with its layout when comLayout is set. This
        /// method does not decrypt keys.
        /// </summary>
        public ContratoBancarioDePagamento ObterPadrao(bool comLayout = false)
        {
            ContratoBancarioDePagamento contratoBancarioDePagamento = _todosOsContratos.ObterPadrao();
            if (!comLayout || contratoBancarioDePagamento == null) return contratoBancarioDePagamento;
            ILayoutDePagamento layout = ObterLayout(contratoBancarioDePagamento.CodigoDoLayoutDaRemessa);
            contratoBancarioDePagamento.LayoutDaRemessa = layout;
            return contratoBancarioDePagamento;
        }

        public List<ContratoBancarioDePagamento> ObterPorFilial(int filialSelecionada)
        {
            return _todosOsContratos.ObterPorFilial(filialSelecionada);
        }

        /// <summary>
        /// Finds a layout by code among types 1 and 3 only. A code of another type, or an unknown
        /// code, returns null.
        /// </summary>
        public ILayoutDePagamento ObterLayout(string codigoLayout)
        {
            List<ILayoutDePagamento> layoutsDePagamento = ObterLayoutsDePagamento();
            ILayoutDePagamento layout = layoutsDePagamento.FirstOrDefault(x => x.CodigoDoLayout == codigoLayout);
            return layout;
        }

        /// <summary>
        /// Layout types 1 and 3 are the only ones used when resolving a contract's remittance
        /// layout in this service.
        /// </summary>
        private static List<ILayoutDePagamento> ObterLayoutsDePagamento()
        {
            LayoutsDePagamento todosOsLayouts = new();
            var tiposDelayout = new List<int> {1, 3};
            List<ILayoutDePagamento> layoutsDePagamento = todosOsLayouts.ObterTodosOsLayouts()
                .Where(x => tiposDelayout.Contains(x.TipoLayout)).ToList();
            return layoutsDePagamento;
        }

        /// <summary>
        /// Tests the connection to the bank API with the contract's settings. In a simulation
        /// environment it returns a message and makes no call.
        /// </summary>
        public string TestarComunicacaoBoletoOnlineApi(ContratoBancarioDePagamento contrato)
        {
            if (((EnumTipoAmbienteProcessoApi) contrato.TipoAmbienteApi).EhSimulacao())
                return "Simulação de API: o teste de comunicação não é realizado no ambiente de simulação, nenhuma chamada é feita ao banco.";
            _pagamentoOnline.Token = contrato.TokenApi;
            _pagamentoOnline.BancoCodigo = contrato.CodigoDoBanco;
            _pagamentoOnline.ChaveAutenticacao1 = contrato.ChaveAutenticacao1Api;
            _pagamentoOnline.ChaveAutenticacao2 = contrato.ChaveAutenticacao2Api;
            _pagamentoOnline.ChaveAutenticacao3 = contrato.ChaveAutenticacao3Api;
            _pagamentoOnline.CodigoApi = contrato.VersaoApi;
            // The token validity is set ten minutes before now, and the other properties are
            // copied from the contract, before the test runs on the shared client.
            _pagamentoOnline.ValidadeToken = DateTime.Now.AddMinutes(-10);
            _pagamentoOnline.WsUriRegistro = contrato.UrlProcessoApi;
            _pagamentoOnline.WsUriToken = contrato.UrlTokenApi;
            _pagamentoOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi) contrato.TipoAmbienteApi;
            return _pagamentoOnline.TestarComunicacaoComWebService();
        }

        /// <summary>
        /// Builds the account identification for the contract. Leading zeros are kept for a foreign
        /// company base and trimmed otherwise.
        /// </summary>
        public IdentificacaoDaContaCorrente ObterContaContratoSacado(ContratoBancarioDePagamento contrato)
        {
            // Example: "000123" becomes "123" when trimming, and "0000" becomes an empty string. A
            // null account stays null in both cases.
            string numeroDaConta = _detalheEmpresa.BaseEstrangeira ? contrato.ContaCorrente : contrato.ContaCorrente?.TrimStart('0');
            // For a foreign base a null agency becomes an empty string. For a domestic base a null
            // agency stays null.
            string numeroDaAgencia = _detalheEmpresa.BaseEstrangeira ? contrato.Agencia ?? "" : contrato.Agencia?.TrimStart('0');

            return new IdentificacaoDaContaCorrente
            {
                CodigoDoBanco = contrato.CodigoDoBanco,
                NumeroDaAgencia = numeroDaAgencia,
                ContaOperacao = contrato.ContaOperacao,
                NumeroDaConta = numeroDaConta,
                DigitoVerificadorDaAgencia = contrato.AgenciaDigito,
                DigitoVerificadorDaConta = contrato.ContaDigito
            };
        }

        public void AtualizarDadosApi(ContratoBancarioDePagamento contrato)
        {
            _todosOsContratos.AtualizarDadosApi(contrato);
        }

        /// <summary>
        /// Delegates to the repository's AtualizarDadosApi, the same call that AtualizarDadosApi
        /// above makes.
        /// </summary>
        public void AtualizarSquencialApi(ContratoBancarioDePagamento contrato)
        {
            _todosOsContratos.AtualizarDadosApi(contrato);
        }

        public void AtualizarSequencialPagamentoOnline(ContratoBancarioDePagamento contrato)
        {
            _todosOsContratos.AtualizarSequencialPagamentoOnline(contrato);
        }

        public void AtualizarSequenciaRemessa(ContratoBancarioDePagamento contrato)
        {
            _todosOsContratos.AtualizarSequenciaRemessa(contrato);
        }

        /// <summary>
        /// Allows only one global default contract. When this contract is marked as default and any
        /// other contract, compared by Codigo, also is, it throws with the first conflicting
        /// contract in the message.
        /// </summary>
        public void ValidarContratoPadrao(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            if (!contratoBancarioDePagamento.ContratoPadrao) return;
            var outrosContratosPadroes = _todosOsContratos.ObterTodos().Where(x => x.ContratoPadrao && !(x.Codigo == contratoBancarioDePagamento.Codigo)).ToList();
            if (!outrosContratosPadroes.Any()) return;
            throw new Exception($"Existe outro contrato [{outrosContratosPadroes.FirstOrDefault()?.Codigo} - {outrosContratosPadroes.FirstOrDefault()?.DescricaoComContaEBanco}] definido como padrão!\n" +
                                 "Somente um contrato poderá ser definido como padrão!\n" +
                                "Remova a definição de um contrato padrão antes de definir outro!");
        }

        /// <summary>
        /// Allows one branch default per branch. A conflict is another branch-default contract on
        /// the same branch, or any other branch-default contract when this contract's branch code
        /// is 0.
        /// </summary>
        public void ValidarContratoPadraoDaFilial(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            if (!contratoBancarioDePagamento.ContratoPadraoDaFilial) return;
            var outrosContratosPadroes = _todosOsContratos.ObterTodos().Where(x =>
                x.ContratoPadraoDaFilial && x.Codigo != contratoBancarioDePagamento.Codigo && (x.CodigoDaFilial == contratoBancarioDePagamento.CodigoDaFilial || contratoBancarioDePagamento.CodigoDaFilial == 0)).ToList();
            if (!outrosContratosPadroes.Any()) return;
            ContratoBancarioDePagamento? contratoExistente = outrosContratosPadroes.FirstOrDefault();
            // When the branch code is 0 the message shows no branch number, because the conflict
            // may involve any branch.
            string codigoDaFilialTexto = contratoBancarioDePagamento.CodigoDaFilial == 0 ? " " : $" [{contratoExistente?.CodigoDaFilial}]";
            throw new Exception($"Existe outro contrato [{contratoExistente?.Codigo} - {contratoExistente?.DescricaoComContaEBanco}] definido como padrão para a Filial {codigoDaFilialTexto}!\n" +
                                 "Somente um contrato poderá ser definido como padrão da Filial!\n" +
                                 "Remova a definição de um contrato padrão da filial antes de definir outro!");
        }

        /// <summary>
        /// Loads one contract with decrypted keys. When comLinha is true (the default), it also
        /// loads the API parameters, payment methods and branches.
        /// </summary>
        public ContratoBancarioDePagamento ObterPor(int codigo, bool comLinha = true)
        {
            ContratoBancarioDePagamento contratoBancarioDePagamento = _todosOsContratos.ObterPor(codigo);
            DescriptografaChaveESenhasCasoNecessario(contratoBancarioDePagamento);
            if (!comLinha || contratoBancarioDePagamento == null) return contratoBancarioDePagamento;
            DescriptografaChaveESenhasCasoNecessario(contratoBancarioDePagamento);
            contratoBancarioDePagamento.ParametrosApi = _todosOsContratoBancarioDePagamentoParametroApi.ObterPor(contratoBancarioDePagamento.Codigo);
            contratoBancarioDePagamento.FormasDePagamento = _todasAsFormasDePagamentoDoContratoDePagamento.ObterPorContrato(contratoBancarioDePagamento.Codigo).ToList();
            contratoBancarioDePagamento.Filiais = _todasAsFilialDoContratoDePagamento.ObterPor(contratoBancarioDePagamento.Codigo);
            return contratoBancarioDePagamento;
        }

        private void DescriptografaChaveESenhasCasoNecessario(ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            if (contratoBancarioDePagamento == null) return;
            contratoBancarioDePagamento.ChaveAutenticacao1Api = contratoBancarioDePagamento.ChaveAutenticacao1Api.DecryptStringAndNotError();
            contratoBancarioDePagamento.ChaveAutenticacao2Api = contratoBancarioDePagamento.ChaveAutenticacao2Api.DecryptStringAndNotError();
            contratoBancarioDePagamento.ChaveAutenticacao3Api = contratoBancarioDePagamento.ChaveAutenticacao3Api.DecryptStringAndNotError();
            contratoBancarioDePagamento.DdaChaveAutenticacao1Api = contratoBancarioDePagamento.DdaChaveAutenticacao1Api.DecryptStringAndNotError();
            contratoBancarioDePagamento.DdaChaveAutenticacao2Api = contratoBancarioDePagamento.DdaChaveAutenticacao2Api.DecryptStringAndNotError();
            contratoBancarioDePagamento.DdaChaveAutenticacao3Api = contratoBancarioDePagamento.DdaChaveAutenticacao3Api.DecryptStringAndNotError();
        }

        /// <summary>
        /// Queries contracts with the filters built from the given criteria. When no criteria are
        /// set the filter array is empty, and the repository decides what that returns.
        /// </summary>
        public List<ContratoBancarioDePagamento> ObterPor(FiltroContratoDePagamento filtros)
        {
            List<IFiltraContratoBancarioDePagamento> listaDeFiltros = ObterFiltros(filtros);
            List<ContratoBancarioDePagamento> contratos = _todosOsContratos.ObterPor(listaDeFiltros.ToArray());

            PreencherCombos(contratos, filtros.PreencheCombos);
            
             
            return contratos;
        }

        /// <summary>
        /// Fills display strings such as "code - name" for bank and branch. Banks and branches are
        /// loaded once and matched in memory, and an empty string is used when nothing matches.
        /// </summary>
        private void PreencherCombos(List<ContratoBancarioDePagamento> contratos, bool preencheCombos)
        {
            // Skipped when there are no contracts or the caller did not ask for combos, so the
            // bank and branch lists are not loaded for nothing.
            if (!contratos.Any() || !preencheCombos) return;
            List<Banco> listaDeBancos = _todosOsBancos.ObterTodos();
            List<Filial> listaDeFilial = _todasAsFiliais.ObterTodas(null);
            contratos.ForEach(contrato =>
            {
                Banco? banco = listaDeBancos.FirstOrDefault(c => c.Codigo == contrato.CodigoDoBanco);
                Filial? filial = listaDeFilial.FirstOrDefault(f => f.Codigo == contrato.CodigoDaFilial);
                contrato.BancoCombo = banco != null ? $"{banco.Codigo} - {banco.Nome}" : string.Empty;
                contrato.FilialCombo = filial != null ? $"{filial.Codigo} - {filial.NomeDaEmpresa}" : string.Empty;

            });
        }

        /// <summary>
        /// Turns the criteria into shared filter objects. Each filter is added only when its
        /// criterion is set.
        /// </summary>
        private List<IFiltraContratoBancarioDePagamento> ObterFiltros(FiltroContratoDePagamento filtros)
        {
            List<IFiltraContratoBancarioDePagamento> filtrosContatoBancario =
                new List<IFiltraContratoBancarioDePagamento>();

            // Boolean criteria are added only when true. False means no restriction on that field,
            // not "only contracts where it is false".
            if (filtros.HabilitarWebHook)
            {
                _filtraContratoBancarioDePagamentoPorHabilitarWebHook.HabilitarWebHook = filtros.HabilitarWebHook;
                filtrosContatoBancario.Add(_filtraContratoBancarioDePagamentoPorHabilitarWebHook);
            }

            if (filtros.PagamentoOnlineApi)
            {
                _filtraContratoBancarioDePagamentoPorPagamentoOnlineApi.PagamentoOnlineApi =
                    filtros.PagamentoOnlineApi;

                filtrosContatoBancario.Add(_filtraContratoBancarioDePagamentoPorPagamentoOnlineApi);
            }

            if (filtros.CodigosFilial.Any())
            {
                _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = filtros.CodigosFilial;

                filtrosContatoBancario.Add(_filtraContratoBancarioDePagamentoPorFilial);
            }

            if (filtros.CodigosBancos.Any())
            {
                _filtraContratoBancarioDePagamentoPorCodigosBancos.CodigosBancos = filtros.CodigosBancos;
                filtrosContatoBancario.Add(_filtraContratoBancarioDePagamentoPorCodigosBancos);
            }

            if (!string.IsNullOrEmpty(filtros.Descricao))
            {
                _filtraContratoBancarioDePagamentoPorDescricao.Descricao = filtros.Descricao;
                filtrosContatoBancario.Add(_filtraContratoBancarioDePagamentoPorDescricao);
            }

            if (filtros.ProcessamentoRemessaAutomatico)
            {
                _filtraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico.EnvioApiGeracaoRemessaServico = filtros.ProcessamentoRemessaAutomatico;
                filtrosContatoBancario.Add(_filtraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico);
            }

            return filtrosContatoBancario;
        }

        public void AtualizarDadosDdaApi(ContratoBancarioDePagamento contrato)
        {
            _todosOsContratos.AtualizarDadosDdaApi(contrato);
        }

        /// <summary>
        /// Returns the repository's contracts that process DDA returns through the service, with
        /// their keys decrypted.
        /// </summary>
        public List<ContratoBancarioDePagamento> ObterTodosQueProcessaRetornoDdaPeloServico()
        {
            List<ContratoBancarioDePagamento> contratos = _todosOsContratos.ObterTodosQueProcessaRetornoDdaPeloServico();
            contratos.ForEach(DescriptografaChaveESenhasCasoNecessario);
            return contratos;
        }
    }
}
