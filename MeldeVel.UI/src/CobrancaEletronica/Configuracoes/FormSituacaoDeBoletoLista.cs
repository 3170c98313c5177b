using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.Configuracoes;

/// <summary>
/// The situations the company gives slips (menu TortaRia > Cobrança > Configurações > Situações do
/// Boleto Bancário), edited in the grid: Novo adds a line, Salvar includes the new ones and updates
/// the others, Remover deletes the selected one (as TortaRia.Web.API's SituacoesBoletosBancarios).
/// </summary>
public partial class FormSituacaoDeBoletoLista : Nampula.UI.Form
{
    private readonly ITodasAsBoletoDeCobrancaSituacao _todasAsBoletoDeCobrancaSituacao;

    public FormSituacaoDeBoletoLista(ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao)
    {
        InitializeComponent();
        _todasAsBoletoDeCobrancaSituacao = todasAsBoletoDeCobrancaSituacao;
        viewSituacoes
            .DefinirColunasCom<BoletoDeCobrancaSituacao>()
            .IncluirCampo(c => c.Id, "Código")
            .IncluirCampo(c => c.Descricao, "Descrição").PermitirEdicao();
        PreencherGrid();
    }

    private List<BoletoDeCobrancaSituacao> Situacoes => (List<BoletoDeCobrancaSituacao>)grdSituacoes.DataSource;

    /// <summary>
    /// The stored situations; the special ones (keep, none) that the list starts with are not the company's.
    /// </summary>
    private void PreencherGrid()
    {
        grdSituacoes.DataSource = _todasAsBoletoDeCobrancaSituacao.ObterTodos().Where(s => s.Id > 0).ToList();
        viewSituacoes.BestFitColumns();
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        Situacoes.Add(new BoletoDeCobrancaSituacao());
        grdSituacoes.RefreshDataSource();
        viewSituacoes.FocusedRowHandle = Situacoes.Count - 1;
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            viewSituacoes.CloseEditor();
            var novas = Situacoes.Where(s => s.Id == 0).ToList();
            var existentes = Situacoes.Where(s => s.Id > 0).ToList();
            if (novas.Any()) _todasAsBoletoDeCobrancaSituacao.Incluir(novas);
            if (existentes.Any()) _todasAsBoletoDeCobrancaSituacao.Atualizar(existentes);
            PreencherGrid();
            ShowSucessfullMessage("Situação de boleto salva com sucesso");
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            var situacao = viewSituacoes.GetFocusedRow() as BoletoDeCobrancaSituacao
                           ?? throw new Exception("Nenhuma situação de boleto selecionada para excluir");
            if (!ConfirmQuertion("Deseja remover a situação selecionada?")) return;
            if (situacao.Id > 0) _todasAsBoletoDeCobrancaSituacao.Remover(new List<BoletoDeCobrancaSituacao> { situacao });
            PreencherGrid();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
