/*
 * Lists the card consolidators and, for the one in focus, its contracts, and opens each contract
 * in a modal ContratoDeCartaoForm to add, edit or duplicate it. The constructor stores the
 * services, runs the permission check, defines the columns of both grids, hooks the focus change
 * and loads the consolidators. ListarContratos re-queries the contract grid whenever the focused
 * consolidator changes, after a dialog closes with OK and after a removal. Every button handler
 * wraps its work in a try/catch that shows any exception as an error message, so the guard
 * exceptions thrown when nothing is selected reach the user as messages.
 */
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos;

/// <summary>
/// The screen of TortaRia > Conciliação de Cartão > Configurações > Administração de Consolidadores: the
/// card consolidators and the contracts of the one in focus; Novo, Editar and Duplicar open the contract
/// in ContratoDeCartaoForm, Remover removes it. The services held beyond the contracts' are handed on to
/// that screen.
/// </summary>
public partial class ContratoDeCartaoFormList : Nampula.UI.Form
{
    /// <summary>
    /// Read only once, in the constructor, to fill the consolidator grid.
    /// </summary>
    private readonly ITodosConsolidadorDeCartao _todosConsolidadorDeCartao;
    /// <summary>
    /// Used here to list, reload, duplicate and remove contracts, and also handed to
    /// ContratoDeCartaoForm.
    /// </summary>
    private readonly IServicoDeContratoDeCartaoDeCredito _servicoDeContratoDeCartaoDeCredito;
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly ITodasAsOperadoras _todasAsOperadoras;
    private readonly ITodosStatusDoContratoDeCartao _todosStatusDoContratoDeCartao;
    private readonly ITodasOrigemContaContabilCartao _todasOrigemContaContabilCartao;
    private readonly IServicoDeLayoutDeConciliacaoDeCartao _servicoDeLayoutDeConciliacaoDeCartao;
    private readonly ITodoTipoDeConciliacaoDeCartao _todoTipoDeConciliacaoDeCartao;
    private readonly ITodosTipoDeIdenticadorDeComprovante _todosTipoDeIdenticadorDeComprovante;
    private readonly ITodasAsFilialDoContrato _todasAsFilialDoContrato;
    private readonly ITodosOsSboCartaoDeCredito _todosOsSboCartaoDeCredito;
    private readonly ITodosOsSboMetodoPagamentoCartao _todosOsSboMetodoPagamentoCartao;
    private readonly ITodosOsCamposDeUsuarioRemessaEExtrato _todosOsCamposDeUsuarioRemessaEExtrato;
    private readonly IServicoDeImportacaoDeMovimentoDeCartao _servicoDeImportacaoDeMovimentoDeCartao;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
    private readonly IServicoProdutoDoContrato _servicoProdutoDoContrato;
    private readonly IServicoLogCadastro _servicoLogCadastro;
    private readonly IPermissao _permissao;
    private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
    private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;
    private readonly IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;
    private readonly ITodasFilialUsuario _todasFilialUsuario;
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoSboContaContabil;

    public ContratoDeCartaoFormList(ITodosConsolidadorDeCartao todosConsolidadorDeCartao,
        IServicoDeContratoDeCartaoDeCredito servicoDeContratoDeCartaoDeCredito, IEmpresaLogada empresaLogada, ITodasAsFiliais todasAsFiliais,
        ITodasAsOperadoras todasAsOperadoras, ITodosStatusDoContratoDeCartao todosStatusDoContratoDeCartao,
        ITodasOrigemContaContabilCartao todasOrigemContaContabilCartao, IServicoDeLayoutDeConciliacaoDeCartao servicoDeLayoutDeConciliacaoDeCartao,
        ITodoTipoDeConciliacaoDeCartao todoTipoDeConciliacaoDeCartao, ITodosTipoDeIdenticadorDeComprovante todosTipoDeIdenticadorDeComprovante,
        ITodasAsFilialDoContrato todasAsFilialDoContrato, ITodosOsSboCartaoDeCredito todosOsSboCartaoDeCredito,
        ITodosOsSboMetodoPagamentoCartao todosOsSboMetodoPagamentoCartao, ITodosOsCamposDeUsuarioRemessaEExtrato todosOsCamposDeUsuarioRemessaEExtrato,
        IServicoDeImportacaoDeMovimentoDeCartao servicoDeImportacaoDeMovimentoDeCartao, IUsuarioConectado usuarioConectado,
        ITodosOsEnumeradores todosOsEnumeradores, ITodasListaDeSelecao<Filial> listaDeSelecaoFilial, IServicoProdutoDoContrato servicoProdutoDoContrato,
        IServicoLogCadastro servicoLogCadastro, IPermissao permissao, IDetalhesDaEmpresa detalhesDaEmpresa, ITodosOsParametrosGerais todosOsParametrosGerais,
        IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto, ITodasFilialUsuario todasFilialUsuario,
        ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil)
    {
        // Must run first: both grids, both views and the buttons are null until it creates them,
        // and the lines below configure them.
        InitializeComponent();
        _todosConsolidadorDeCartao = todosConsolidadorDeCartao;
        _servicoDeContratoDeCartaoDeCredito = servicoDeContratoDeCartaoDeCredito;
        _empresaLogada = empresaLogada;
        _todasAsFiliais = todasAsFiliais;
        _todasAsOperadoras = todasAsOperadoras;
        _todosStatusDoContratoDeCartao = todosStatusDoContratoDeCartao;
        _todasOrigemContaContabilCartao = todasOrigemContaContabilCartao;
        _servicoDeLayoutDeConciliacaoDeCartao = servicoDeLayoutDeConciliacaoDeCartao;
        _todoTipoDeConciliacaoDeCartao = todoTipoDeConciliacaoDeCartao;
        _todosTipoDeIdenticadorDeComprovante = todosTipoDeIdenticadorDeComprovante;
        _todasAsFilialDoContrato = todasAsFilialDoContrato;
        _todosOsSboCartaoDeCredito = todosOsSboCartaoDeCredito;
        _todosOsSboMetodoPagamentoCartao = todosOsSboMetodoPagamentoCartao;
        _todosOsCamposDeUsuarioRemessaEExtrato = todosOsCamposDeUsuarioRemessaEExtrato;
        _servicoDeImportacaoDeMovimentoDeCartao = servicoDeImportacaoDeMovimentoDeCartao;
        _usuarioConectado = usuarioConectado;
        _todosOsEnumeradores = todosOsEnumeradores;
        _listaDeSelecaoFilial = listaDeSelecaoFilial;
        _servicoProdutoDoContrato = servicoProdutoDoContrato;
        _servicoLogCadastro = servicoLogCadastro;
        _permissao = permissao;
        _detalhesDaEmpresa = detalhesDaEmpresa;
        _todosOsParametrosGerais = todosOsParametrosGerais;
        _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
        _todasFilialUsuario = todasFilialUsuario;
        _listaDeSelecaoSboContaContabil = listaDeSelecaoSboContaContabil;
        // Runs before any column is defined or any data is read. Whatever this check does with the
        // read-only level and the flag happens before a consolidator or contract is loaded.
        _permissao.TemPermisssao(Seguranca.ConciliacaoDeCartaoContrato, TipoDePermissaoEnum.SomenteLeitura, true);

        // Only the listed properties become columns. The header text is the second argument.
        viewConsolidadores.DefinirColunasCom<ConsolidadorDeCartao>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Nome, "Consolidador");
        // Operadora and Filial show the raw OperadoraCodigo and FilialId values, not names.
        // ComoData applies only to the start date column just before it.
        viewContratos.DefinirColunasCom<ContratoDeCartaoDeCredito>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Descricao, "Descrição")
            .IncluirCampo(c => c.NumeroDoContrato, "Número do Contrato")
            .IncluirCampo(c => c.OperadoraCodigo, "Operadora")
            .IncluirCampo(c => c.FilialId, "Filial")
            .IncluirCampo(c => c.DataInicio, "Data de Início").ComoData();
        // The handler is attached before the data source is set, so any focus change raised during
        // binding also reloads the contracts. The explicit call after binding covers the case
        // where no change is raised, such as an empty consolidator list.
        viewConsolidadores.FocusedRowChanged += (s, e) => ListarContratos();
        grdConsolidadores.DataSource = _todosConsolidadorDeCartao.ObterTodos();
        viewConsolidadores.BestFitColumns();
        ListarContratos();
    }

    /// <summary>
    /// Null when the grid has no focused row, for example when there are no consolidators, or when
    /// the row is not a ConsolidadorDeCartao.
    /// </summary>
    private ConsolidadorDeCartao ConsolidadorEmFoco => viewConsolidadores.GetFocusedRow() as ConsolidadorDeCartao;

    private void ListarContratos()
    {
        // A null source empties the contract grid when no consolidator is focused. Otherwise the
        // focused consolidator's Codigo selects the contracts: a consolidator with Codigo 7 shows
        // the contracts returned for 7.
        grdContratos.DataSource = ConsolidadorEmFoco == null ? null : _servicoDeContratoDeCartaoDeCredito.ObterPorConsoliador(ConsolidadorEmFoco.Codigo);
        // Refit after every reload, because the column widths depend on the rows just loaded.
        viewContratos.BestFitColumns();
    }

    /// <summary>
    /// Throws instead of returning null, so Editar, Duplicar and Remover stop before doing anything
    /// when no contract row is focused. The button's catch shows the message.
    /// </summary>
    private ContratoDeCartaoDeCredito ObterContratoSelecionado() =>
        viewContratos.GetFocusedRow() as ContratoDeCartaoDeCredito ?? throw new Exception("Nenhum contrato selecionado!");

    /// <summary>
    /// Needs a focused consolidator even when editing or duplicating, since the form receives it
    /// together with the contract. Without one, the exception is thrown before the form is built.
    /// </summary>
    private void AbrirContrato(ContratoDeCartaoDeCredito contrato, BoFormMode modo)
    {
        var consolidador = ConsolidadorEmFoco ?? throw new Exception("Nenhum consolidador selecionado!");
        var form = new ContratoDeCartaoForm(consolidador, contrato, modo, _servicoDeContratoDeCartaoDeCredito, _empresaLogada, _todasAsFiliais,
            _todasAsOperadoras, _todosStatusDoContratoDeCartao, _todasOrigemContaContabilCartao, _servicoDeLayoutDeConciliacaoDeCartao,
            _todoTipoDeConciliacaoDeCartao, _todosTipoDeIdenticadorDeComprovante, _todasAsFilialDoContrato, _todosOsSboCartaoDeCredito,
            _todosOsSboMetodoPagamentoCartao, _todosOsCamposDeUsuarioRemessaEExtrato, _servicoDeImportacaoDeMovimentoDeCartao, _usuarioConectado,
            _todosOsEnumeradores, _listaDeSelecaoFilial, _servicoProdutoDoContrato, _servicoLogCadastro, _permissao, _detalhesDaEmpresa,
            _todosOsParametrosGerais, _servicoDeSboCentroDeCusto, _todasFilialUsuario, _listaDeSelecaoSboContaContabil);
        // Modal with this screen as owner. The contract list is reloaded only on OK, so cancelling
        // leaves the grid as it was.
        if (form.ShowDialog(this) == DialogResult.OK)
            ListarContratos();
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        try
        {
            // A fresh contract object in add mode. It still needs a focused consolidator through
            // AbrirContrato.
            AbrirContrato(new ContratoDeCartaoDeCredito(), BoFormMode.fm_ADD_MODE);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btEditar_Click(object sender, EventArgs e)
    {
        try
        {
            // Opens the grid row object itself in update mode.
            AbrirContrato(ObterContratoSelecionado(), BoFormMode.fm_UPDATE_MODE);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btDuplicar_Click(object sender, EventArgs e)
    {
        try
        {
            // The grid row supplies only its Codigo. The contract is fetched again with
            // ObterPorComLinhas, and that result is what Duplicar receives.
            var contrato = _servicoDeContratoDeCartaoDeCredito.ObterPorComLinhas(ObterContratoSelecionado().Codigo);
            // The duplicate opens in add mode, the same as Novo, rather than in update mode on the
            // source contract.
            AbrirContrato(_servicoDeContratoDeCartaoDeCredito.Duplicar(contrato), BoFormMode.fm_ADD_MODE);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            // The selection is resolved before the prompt, so with no contract focused the error
            // appears without asking for confirmation.
            var contrato = ObterContratoSelecionado();
            // Any answer other than Yes leaves the data and the grid untouched.
            if (MessageBox("Deseja remover o contrato selecionado?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // If Remover throws, the list is not refreshed and the success message is skipped. The
            // catch shows the error instead.
            _servicoDeContratoDeCartaoDeCredito.Remover(contrato);
            ListarContratos();
            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
