/*
 * Shows billing contracts in a read-only grid filtered by the description text and the inactive
 * checkbox, and reloads that grid whenever the list may have changed: on Listar, after a
 * successful removal, and after the detail dialog closes with OK. New, edit and remove each run a
 * permission check first, then act on either a fresh contract from the service or the focused grid
 * row. Most injected dependencies are held only to be handed on unchanged to FormContratoBancario
 * when it opens. Errors in the button handlers are caught and shown as messages instead of leaving
 * the form.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.WebHook;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios;

/// <summary>
/// The list of billing contracts (menu TortaRia > Cobrança > Configurações > Contrato Bancário):
/// lists them by description and status and opens FormContratoBancario to add, edit or remove one.
/// </summary>
public partial class FormContratoBancarioLista : Nampula.UI.Form
{
    /// <summary>
    /// Apart from _permissao and _servicoDeContratoBancario, these fields are read only in
    /// AbrirContrato, where they are passed through to the detail form in the order its constructor
    /// takes them.
    /// </summary>
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _todasListaDeSelecaoSboContaContabil;
    private readonly IPermissao _permissao;
    private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly Dominio.Comum.Enumeradores.ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly Dominio.CobrancaBancaria.Arquivos.IServicoDeArquivoCobranca _servicoDeArquivoCobranca;
    private readonly Dominio.Sbo.CentrosDeCusto.IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;
    private readonly ITodosOsContratoBancarioLayoutCustomizado _todosOsContratoBancarioLayoutCustomizado;
    private readonly IServicoDeContaCorrente _servicoDeContaCorrente;
    private readonly ITodosOsCorrespondenteBancario _todosOsCorrespondenteBancario;
    private readonly IServicoCustodiaCheque _servicoCustodiaCheque;
    private readonly IServicoApiDeRegistroDeBoletoOnline _servicoApiDeRegistroDeBoletoOnline;
    private readonly ITodasListaDeSelecao<SboProjeto> _todasListaDeSelecaoSboProjeto;
    private readonly ITodasListaDeSelecao<Dominio.FormasDePagamento.FormaDePagamento> _todasListaDeSelecaoFormaDePagamento;
    private readonly ITodasListaDeSelecao<EmpresaLocal> _todasListaDeSelecaoEmpresaLocal;
    private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
    private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
    private readonly ITodasListaDeSelecao<Dominio.Sbo.Itens.SboItem> _todasListaDeSelecaoSboItem;
    private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
    private readonly IServicoDeRemessaDeCobranca _servicoDeRemessaDeCobranca;
    private readonly Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.IServicoDeRetornoDeCobranca _servicoDeRetornoDeCobranca;
    private readonly IServicoWebHook _servicoWebHook;

    public FormContratoBancarioLista(
        ITodasListaDeSelecao<ContaContabilDoSap> todasListaDeSelecaoSboContaContabil,
        IPermissao permissao,
        IServicoDeContratoBancario servicoDeContratoBancario,
        IServicoDeEmpresaLocal servicoDeEmpresaLocal,
        Dominio.Comum.Enumeradores.ITodosOsEnumeradores todosOsEnumeradores,
        Dominio.CobrancaBancaria.Arquivos.IServicoDeArquivoCobranca servicoDeArquivoCobranca,
        Dominio.Sbo.CentrosDeCusto.IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto,
        ITodosOsContratoBancarioLayoutCustomizado todosOsContratoBancarioLayoutCustomizado,
        IServicoDeContaCorrente servicoDeContaCorrente,
        ITodosOsCorrespondenteBancario todosOsCorrespondenteBancario,
        IServicoCustodiaCheque servicoCustodiaCheque,
        IServicoApiDeRegistroDeBoletoOnline servicoApiDeRegistroDeBoletoOnline,
        ITodasListaDeSelecao<SboProjeto> todasListaDeSelecaoSboProjeto,
        ITodasListaDeSelecao<Dominio.FormasDePagamento.FormaDePagamento> todasListaDeSelecaoFormaDePagamento,
        ITodasListaDeSelecao<EmpresaLocal> todasListaDeSelecaoEmpresaLocal,
        ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
        IServicoVanOnlineApi servicoVanOnlineApi,
        ITodasListaDeSelecao<Dominio.Sbo.Itens.SboItem> todasListaDeSelecaoSboItem,
        IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
        IServicoDeRemessaDeCobranca servicoDeRemessaDeCobranca,
        Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca,
        IServicoWebHook servicoWebHook)
    {
        // InitializeComponent must come first, because it creates viewContratos and the filter
        // controls that the column setup and PreencherGrid read below.
        InitializeComponent();
        _todasListaDeSelecaoSboContaContabil = todasListaDeSelecaoSboContaContabil;
        _permissao = permissao;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _todosOsEnumeradores = todosOsEnumeradores;
        _servicoDeArquivoCobranca = servicoDeArquivoCobranca;
        _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
        _todosOsContratoBancarioLayoutCustomizado = todosOsContratoBancarioLayoutCustomizado;
        _servicoDeContaCorrente = servicoDeContaCorrente;
        _todosOsCorrespondenteBancario = todosOsCorrespondenteBancario;
        _servicoCustodiaCheque = servicoCustodiaCheque;
        _servicoApiDeRegistroDeBoletoOnline = servicoApiDeRegistroDeBoletoOnline;
        _todasListaDeSelecaoSboProjeto = todasListaDeSelecaoSboProjeto;
        _todasListaDeSelecaoFormaDePagamento = todasListaDeSelecaoFormaDePagamento;
        _todasListaDeSelecaoEmpresaLocal = todasListaDeSelecaoEmpresaLocal;
        _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
        _servicoVanOnlineApi = servicoVanOnlineApi;
        _todasListaDeSelecaoSboItem = todasListaDeSelecaoSboItem;
        _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
        _servicoDeRemessaDeCobranca = servicoDeRemessaDeCobranca;
        _servicoDeRetornoDeCobranca = servicoDeRetornoDeCobranca;
        _servicoWebHook = servicoWebHook;
        // Checks read-only access to the contracts screen while the form is being built; the
        // returned value is not read here.
        _permissao.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.SomenteLeitura, true);
        // Defines the grid columns from ContratoBancario properties, each with its on-screen
        // caption; Data is formatted as a date and Inativo as a boolean.
        viewContratos
            .DefinirColunasCom<ContratoBancario>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Data, "Data").ComoData()
            .IncluirCampo(c => c.Descricao, "Descrição")
            .IncluirCampo(c => c.Convenio, "Convênio")
            .IncluirCampo(c => c.BancoDescricao, "Banco")
            .IncluirCampo(c => c.Agencia, "Agência")
            .IncluirCampo(c => c.Conta, "Conta")
            .IncluirCampo(c => c.FormaDePagamento, "Forma de Pagamento")
            .IncluirCampo(c => c.EmpresaDescricao, "Empresa")
            .IncluirCampo(c => c.LayoutDeRemessa, "Layout de Remessa")
            .IncluirCampo(c => c.LayoutDeRetorno, "Layout de Retorno")
            .IncluirCampo(c => c.ModalidadeDescricao, "Modalidade")
            .IncluirCampo(c => c.Inativo, "Inativo").ComoBooleano();
        // The first load runs after the columns exist, with the description box empty and the
        // checkbox unchecked, so the filter asks for active contracts.
        PreencherGrid();
    }

    /// <summary>
    /// Replaces the whole data source from the service each time instead of updating rows in place,
    /// so changes made by the detail form show after a reload.
    /// </summary>
    private void PreencherGrid()
    {
        // Ativo and Inativo are always opposite: unchecked gives Ativo=true and Inativo=false,
        // checked gives Ativo=false and Inativo=true. If ObterPor throws, the assignment never
        // happens and the grid keeps its previous data.
        grdContratos.DataSource = _servicoDeContratoBancario.ObterPor(new FiltroContratoBancario
        {
            Descricao = txtDescricao.Text,
            Ativo = !chkInativos.Checked,
            Inativo = chkInativos.Checked,
            PreencherCombo = true
        });
        // Column widths are refit after every load because the contents, and so the widths they
        // need, change with the filter.
        viewContratos.BestFitColumns();
    }

    /// <summary>
    /// Returns the focused row; when no row is focused or it is not a ContratoBancario, the cast
    /// gives null and an exception is thrown, which the calling handler shows as an error message.
    /// </summary>
    private ContratoBancario ObterSelecionado() =>
        viewContratos.GetFocusedRow() as ContratoBancario ?? throw new Exception("Nenhum contrato selecionado!");

    /// <summary>
    /// Opens the detail form modally with every dependency this list holds, plus the contract and
    /// the mode; the grid is reloaded only when the dialog returns OK, so a cancelled dialog leaves
    /// the list as it was.
    /// </summary>
    private void AbrirContrato(ContratoBancario contrato, BoFormMode modo)
    {
        var form = new FormContratoBancario(_todasListaDeSelecaoSboContaContabil, _permissao, _servicoDeContratoBancario,
            _servicoDeEmpresaLocal, _todosOsEnumeradores, _servicoDeArquivoCobranca, _servicoDeSboCentroDeCusto,
            _todosOsContratoBancarioLayoutCustomizado, _servicoDeContaCorrente, _todosOsCorrespondenteBancario,
            _servicoCustodiaCheque, _servicoApiDeRegistroDeBoletoOnline, _todasListaDeSelecaoSboProjeto,
            _todasListaDeSelecaoFormaDePagamento, _todasListaDeSelecaoEmpresaLocal, _todosOsSboItensDeFormulario,
            _servicoVanOnlineApi, _todasListaDeSelecaoSboItem, _servicoDeBoletoDeCobranca, _servicoDeRemessaDeCobranca,
            _servicoDeRetornoDeCobranca, _servicoWebHook, contrato, modo);
        if (form.ShowDialog(this) == DialogResult.OK)
            PreencherGrid();
    }

    /// <summary>
    /// Applies whatever the filter fields hold at the moment of the click; a failure from the
    /// service is shown as a message.
    /// </summary>
    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        try
        {
            // The permission check runs before the service creates the blank contract; its return
            // value is not read here.
            _permissao.TemPermisssao(Seguranca.CobrancaContratoNovo, TipoDePermissaoEnum.Completa, true);
            // The blank contract comes from the service rather than a plain constructor and opens
            // in add mode.
            AbrirContrato(_servicoDeContratoBancario.NovoContrato(), BoFormMode.fm_ADD_MODE);
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btEditar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.CobrancaContratoAlterar, TipoDePermissaoEnum.Completa, true);
            // Editing passes the focused row itself in fm_OK_MODE; with no row focused,
            // ObterSelecionado throws before the dialog opens.
            AbrirContrato(ObterSelecionado(), BoFormMode.fm_OK_MODE);
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.CobrancaContratoRemover, TipoDePermissaoEnum.Completa, true);
            // The selection is taken before the question so that, with no row focused, the user
            // sees the error and is never asked to confirm.
            var contrato = ObterSelecionado();
            // Answering no returns without removing, reloading or showing a success message.
            if (!ConfirmQuertion("Deseja remover o contrato selecionado?")) return;
            // If Remover throws, the catch below shows the error and the grid is not reloaded, so
            // the row stays listed.
            _servicoDeContratoBancario.Remover(contrato);
            PreencherGrid();
            // The success message comes last, only after both the removal and the reload have
            // finished without an exception.
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// Closes without setting a DialogResult.
    /// </summary>
    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
