/*
 * Lists the approval rules of every local company in an upper grid and, below it, the approver
 * lines of whichever rule has focus, both edited in place. The upper grid's list and each rule's
 * Linhas are the shared state: new rules and lines are appended to them, Salvar sends only the
 * focused rule to the service, and every save, removal or listing reloads the whole list from the
 * service, replacing the objects the grids hold.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.AdministracoesDeAprovacao;

/// <summary>
/// The rules that approve renegotiations (menu TortaRia > Cobrança > Configurações > Administração de
/// Aprovação de Renegociação): each company's rule (effective date, signatures) above, its approvers
/// (user, limit) below, edited in the grids and saved or removed through
/// IServicoDeAdministracaoAprovacaoCobranca, as TortaRia.Web.API's AdministracaoAprovacaoCobranca.
/// </summary>
public partial class FormAdministracaoDeAprovacaoCobrancaListar : Nampula.UI.Form
{
    private readonly IPermissao _permissao;
    private readonly IServicoDeAdministracaoAprovacaoCobranca _servicoDeAdministracaoAprovacaoCobranca;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;

    public FormAdministracaoDeAprovacaoCobrancaListar(IPermissao permissao,
        IServicoDeAdministracaoAprovacaoCobranca servicoDeAdministracaoAprovacaoCobranca, IServicoDeEmpresaLocal servicoDeEmpresaLocal)
    {
        InitializeComponent();
        _permissao = permissao;
        // Called outside any try, so an exception from it ends the constructor before the grids
        // get columns or data.
        _permissao.TemPermisssao(Seguranca.AdmAprovacao, TipoDePermissaoEnum.Completa, true);
        _servicoDeAdministracaoAprovacaoCobranca = servicoDeAdministracaoAprovacaoCobranca;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        // The company column is a combo built once here from all local companies, so a company
        // added later only shows after the form is reopened.
        viewRegras
            .DefinirColunasCom<AdministracaoAprovacaoCobranca>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.EmpresaId, "Empresa", false)
            .ComoCombo(servicoDeEmpresaLocal.ObterTodas(), x => x.Codigo, x => $"{x.Codigo} - {x.NomeDaEmpresa}")
            .IncluirCampo(c => c.DataVigencia, "Data de Vigência", false).ComoData()
            .IncluirCampo(c => c.QuantidadeAssinaturas, "Quantidade de Assinaturas", false);
        viewAprovadores
            .DefinirColunasCom<AdministracaoAprovacaoCobrancaLinha>()
            .IncluirCampo(c => c.Usuario, "Usuário", false)
            .IncluirCampo(c => c.ValorLimite, "Valor Limite", false).ComoDecimal();
        // Rebinds the lower grid on every focus move, so approver edits land directly in the
        // focused rule's Linhas and travel with that rule when it is saved.
        viewRegras.FocusedRowChanged += (sender, e) => MostrarAprovadores();
        PreencherGrid();
    }

    /// <summary>
    /// The cast holds because PreencherGrid always assigns a List built by ToList.
    /// </summary>
    private List<AdministracaoAprovacaoCobranca> Regras => (List<AdministracaoAprovacaoCobranca>)grdRegras.DataSource;

    /// <summary>
    /// Null when the grid has no rows, which the handlers below check before use.
    /// </summary>
    private AdministracaoAprovacaoCobranca RegraSelecionada => viewRegras.GetFocusedRow() as AdministracaoAprovacaoCobranca;

    private void PreencherGrid()
    {
        // Rules are fetched for the codes of all local companies, not just one.
        var empresas = _servicoDeEmpresaLocal.ObterTodas().Select(e => e.Codigo).ToList();
        // Each rule returned by ObterTodasPor is fetched again through ObterPor by its Codigo, one
        // service call per rule, and the grid holds those fetched objects.
        grdRegras.DataSource = _servicoDeAdministracaoAprovacaoCobranca.ObterTodasPor(empresas)
            .Select(r => _servicoDeAdministracaoAprovacaoCobranca.ObterPor(r.Codigo)).ToList();
        viewRegras.BestFitColumns();
        MostrarAprovadores();
    }

    private void MostrarAprovadores()
    {
        // With no focused rule the lower grid gets a null source and shows nothing.
        grdAprovadores.DataSource = RegraSelecionada?.Linhas;
        viewAprovadores.BestFitColumns();
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        // The new rule exists only in this list until saved; Codigo is not set here.
        Regras.Add(new AdministracaoAprovacaoCobranca { DataVigencia = DateTime.Today });
        grdRegras.RefreshDataSource();
        // The new row is last, so with 3 rules the list holds 4 and focus goes to index 3; this
        // matches the row handle only while the grid is not sorted or grouped.
        viewRegras.FocusedRowHandle = Regras.Count - 1;
        MostrarAprovadores();
    }

    private void btNovoAprovador_Click(object sender, EventArgs e)
    {
        if (RegraSelecionada == null) return;
        // The line takes the rule's current Codigo, so a line added to an unsaved rule carries
        // whatever Codigo that rule has at this moment.
        RegraSelecionada.Linhas.Add(new AdministracaoAprovacaoCobrancaLinha { AdmAprovacaoCobrancaId = RegraSelecionada.Codigo });
        grdAprovadores.RefreshDataSource();
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            // Closing both editors first commits a cell still being edited into the bound objects;
            // without it the last typed value would not reach Salvar.
            viewRegras.CloseEditor();
            viewAprovadores.CloseEditor();
            var regra = RegraSelecionada ?? throw new Exception("Nenhuma regra selecionada!");
            // A rule whose Codigo is zero or less, such as one just added with Novo, needs the add
            // permission; any other needs the update permission.
            _permissao.TemPermisssao(regra.Codigo <= 0 ? Seguranca.AdmAprovacaoAdd : Seguranca.AdmAprovacaoUpdate, TipoDePermissaoEnum.Completa, true);
            _servicoDeAdministracaoAprovacaoCobranca.Salvar(regra);
            // Reloading replaces every object in the grid, so unsaved changes to other rules are
            // discarded.
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.AdmAprovacaoRemove, TipoDePermissaoEnum.Completa, true);
            var regra = RegraSelecionada ?? throw new Exception("Nenhuma regra selecionada!");
            if (!ConfirmQuertion("Deseja remover a regra selecionada?")) return;
            // A rule never saved is not sent to the service; the reload that follows drops it
            // because it lived only in the grid's list.
            if (regra.Codigo > 0) _servicoDeAdministracaoAprovacaoCobranca.RemoverAdmAprovacaoPor(regra.Codigo);
            PreencherGrid();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
