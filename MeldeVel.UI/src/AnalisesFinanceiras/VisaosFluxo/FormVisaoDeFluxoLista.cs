/*
 * Lists the connected user's cash-flow views in a grid and handles their upkeep. Every button
 * handler reads the focused row, opens the edit screen modally through one shared opener and then
 * reloads the grid. The opener passes on every held service along with a form mode. Removal asks
 * for confirmation and calls the view service directly. Any failure, including having no row
 * selected, is caught inside the handler and shown as an error message, so it never escapes the
 * click.
 */
using System.Windows.Forms;
using MeldeVel.Dominio.AnalisesFinanceiras.Categorias;
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// The screen of TortaRia > Análises Financeiras > Visões para Análises de Fluxo Financeiro: the connected
/// user's cash-flow views; Novo, Editar and Duplicar open the view in FormVisaoDeFluxo, Remover removes
/// it. The services held beyond the views' are handed on to that screen.
/// </summary>
public partial class FormVisaoDeFluxoLista : Nampula.UI.Form
{
    private readonly IPermissao _permissao;
    private readonly IServicoDeVisaoFluxo _servicoDeVisaoFluxo;
    private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoContaContabil;
    private readonly ITodasListaDeSelecao<SboProjeto> _listaDeSelecaoContaProjeto;
    private readonly ITodasAsBoletoDeCobrancaSituacao _todasAsBoletoDeCobrancaSituacao;
    private readonly ITodasListaDeSelecao<SboItensDeFormulario> _listaDeSelecaoItemDeFluxo;
    private readonly ITodasListaDeSelecao<CategoriaFinanceira> _listaDeSelecaoCategoriaFinanceira;
    private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
    private readonly ITodasListaDeSelecao<UsuarioSbo> _listaDeSelecaoUsuarioSap;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly ITodosOsVisaoFluxoTipoDeDocumento _todosOsVisaoFluxoTipoDeDocumento;
    private readonly IUsuarioConectado _usuarioConectado;

    public FormVisaoDeFluxoLista(IPermissao permissao, IServicoDeVisaoFluxo servicoDeVisaoFluxo, IDetalhesDaEmpresa detalhesDaEmpresa,
        ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoContaContabil, ITodasListaDeSelecao<SboProjeto> listaDeSelecaoContaProjeto,
        ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao, ITodasListaDeSelecao<SboItensDeFormulario> listaDeSelecaoItemDeFluxo,
        ITodasListaDeSelecao<CategoriaFinanceira> listaDeSelecaoCategoriaFinanceira, ITodasListaDeSelecao<Filial> listaDeSelecaoFilial,
        ITodasListaDeSelecao<UsuarioSbo> listaDeSelecaoUsuarioSap, ITodosOsEnumeradores todosOsEnumeradores,
        ITodosOsVisaoFluxoTipoDeDocumento todosOsVisaoFluxoTipoDeDocumento, IUsuarioConectado usuarioConectado)
    {
        // Must come first: the grid, its view and the buttons are created there, and the column
        // setup and Listar below use them.
        InitializeComponent();
        _permissao = permissao;
        _servicoDeVisaoFluxo = servicoDeVisaoFluxo;
        _detalhesDaEmpresa = detalhesDaEmpresa;
        _listaDeSelecaoContaContabil = listaDeSelecaoContaContabil;
        _listaDeSelecaoContaProjeto = listaDeSelecaoContaProjeto;
        _todasAsBoletoDeCobrancaSituacao = todasAsBoletoDeCobrancaSituacao;
        _listaDeSelecaoItemDeFluxo = listaDeSelecaoItemDeFluxo;
        _listaDeSelecaoCategoriaFinanceira = listaDeSelecaoCategoriaFinanceira;
        _listaDeSelecaoFilial = listaDeSelecaoFilial;
        _listaDeSelecaoUsuarioSap = listaDeSelecaoUsuarioSap;
        _todosOsEnumeradores = todosOsEnumeradores;
        _todosOsVisaoFluxoTipoDeDocumento = todosOsVisaoFluxoTipoDeDocumento;
        _usuarioConectado = usuarioConectado;
        // Runs before any column or row is set up, so the permission check happens ahead of the
        // first load.
        _permissao.TemPermisssao(Seguranca.AnaliseFinanceiraVisao, TipoDePermissaoEnum.SomenteLeitura, true);

        // Columns are bound by property, so the grid rows must be VisaoFluxo objects.
        // ObterVisaoSelecionada depends on this when it casts the focused row.
        viewVisoes.DefinirColunasCom<VisaoFluxo>()
            .IncluirCampo(v => v.Id, "Código")
            .IncluirCampo(v => v.Descricao, "Descrição")
            .IncluirCampo(v => v.TipoAnaliseEnum, "Tipo de Análise")
            .IncluirCampo(v => v.TipoIntervaloEnum, "Intervalo")
            .IncluirCampo(v => v.PeriodoInicio, "Início").ComoData()
            .IncluirCampo(v => v.PeriodoFinal, "Fim").ComoData()
            .IncluirCampo(v => v.Inativo, "Inativo").ComoBooleano();
        Listar();
    }

    /// <summary>
    /// Reloads from the service on every call instead of patching the grid, so rows added, edited
    /// or removed elsewhere show up.
    /// </summary>
    private void Listar()
    {
        grdVisoes.DataSource = _servicoDeVisaoFluxo.ObterPor(_usuarioConectado.UserName);
        // Column widths are fitted after the new data source is set, so they match the rows just
        // loaded.
        viewVisoes.BestFitColumns();
    }

    /// <summary>
    /// A missing focus (empty grid) or a row of another type yields null, and this turns it into an
    /// exception with a readable message for the caller's catch.
    /// </summary>
    private VisaoFluxo ObterVisaoSelecionada() =>
        viewVisoes.GetFocusedRow() as VisaoFluxo ?? throw new Exception("Nenhuma visão selecionada!");

    /// <summary>
    /// The edit screen gets the same services this form received, plus the view and the mode.
    /// </summary>
    private void AbrirVisao(VisaoFluxo visaoFluxo, BoFormMode modo)
    {
        var form = new FormVisaoDeFluxo(_permissao, _servicoDeVisaoFluxo, _detalhesDaEmpresa, _listaDeSelecaoContaContabil,
            _listaDeSelecaoContaProjeto, _todasAsBoletoDeCobrancaSituacao, _listaDeSelecaoItemDeFluxo, _listaDeSelecaoCategoriaFinanceira,
            _listaDeSelecaoFilial, _listaDeSelecaoUsuarioSap, _todosOsEnumeradores, _todosOsVisaoFluxoTipoDeDocumento, visaoFluxo, modo);
        // Modal: the code below runs only after the edit screen closes.
        form.ShowDialog(this);
        // Reloads whether the dialog was confirmed or cancelled, so any save made there appears in
        // the list.
        Listar();
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        try
        {
            // No view and add mode, so the edit screen starts blank.
            AbrirVisao(null, BoFormMode.fm_ADD_MODE);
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
            // Opens the selected view itself in OK mode. If nothing is selected, the exception
            // fires before any form is created.
            AbrirVisao(ObterVisaoSelecionada(), BoFormMode.fm_OK_MODE);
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
            // The service's copy is opened in add mode, so the edit screen handles it as a new
            // view rather than the original.
            AbrirVisao(_servicoDeVisaoFluxo.Duplicar(ObterVisaoSelecionada()), BoFormMode.fm_ADD_MODE);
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
            // The selection is read before asking, so an empty grid fails straight away with no
            // confirmation prompt.
            var visao = ObterVisaoSelecionada();
            if (MessageBox("Deseja remover a visão selecionada?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // If removal throws, the refresh and success message are skipped and only the error is
            // shown.
            _servicoDeVisaoFluxo.Remover(visao);
            Listar();
            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
