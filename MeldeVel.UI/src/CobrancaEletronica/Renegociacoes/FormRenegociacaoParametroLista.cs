/*
 * Loads every renegotiation parameter into an editable grid when built, and loads the list again
 * after each save or removal. Because each load replaces the grid's list, rows added with Novo but
 * not yet saved are lost on the next load. Novo appends to that same list, while Salvar and
 * Remover act on the focused row. Errors from listing, saving and removing are shown through
 * ShowMessageError and do not leave the handler.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes;

/// <summary>
/// The renegotiation settings of each local company (menu TortaRia > Cobrança > Configurações >
/// Parâmetros Renegociação), edited in the grid: Novo adds a line, Salvar saves the selected one and
/// Remover deletes it through IServicoDeRenegociacaoParametro, as TortaRia.Web.API's RenegociacaoParametro.
/// </summary>
public partial class FormRenegociacaoParametroLista : Nampula.UI.Form
{
    private readonly IServicoDeRenegociacaoParametro _servicoDeRenegociacaoParametro;

    public FormRenegociacaoParametroLista(IPermissao permissao, IServicoDeRenegociacaoParametro servicoDeRenegociacaoParametro,
        IServicoDeEmpresaLocal servicoDeEmpresaLocal)
    {
        InitializeComponent();
        // Runs after InitializeComponent and before the grid is first filled.
        permissao.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, true);
        _servicoDeRenegociacaoParametro = servicoDeRenegociacaoParametro;
        viewParametros
            .DefinirColunasCom<RenegociacaoParametro>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.EmpresaId, "Empresa", false)
            .ComoCombo(servicoDeEmpresaLocal.ObterTodas(), x => x.Codigo, x => $"{x.Codigo} - {x.NomeDaEmpresa}")
            .IncluirCampo(c => c.ContaRenegociacao, "Conta Renegociação", false)
            .IncluirCampo(c => c.ContaTaxaRenegociacao, "Conta Taxa", false)
            .IncluirCampo(c => c.ContaJurosRenegociacao, "Conta Juros", false)
            .IncluirCampo(c => c.ContaMultaRenegociacao, "Conta Multa", false)
            .IncluirCampo(c => c.SequenciaGerencial, "Sequência Gerencial", false)
            .IncluirCampo(c => c.CodigoImposto, "Imposto", false)
            .IncluirCampo(c => c.UtilizacaoCodigo, "Utilização", false)
            .IncluirCampo(c => c.PercentualJuros, "% Juros", false).ComoDecimal()
            .IncluirCampo(c => c.PercentualMulta, "% Multa", false).ComoDecimal()
            .IncluirCampo(c => c.PercentualTaxa, "% Taxa", false).ComoDecimal()
            .IncluirCampo(c => c.PercentualDesconto, "% Desconto", false).ComoDecimal();
        PreencherGrid();
    }

    /// <summary>
    /// A hard cast of whatever PreencherGrid put in DataSource, so it works only while ObterTodos
    /// returns a List&lt;RenegociacaoParametro&gt;; anything else throws InvalidCastException.
    /// </summary>
    private List<RenegociacaoParametro> Parametros => (List<RenegociacaoParametro>)grdParametros.DataSource;

    private void PreencherGrid()
    {
        grdParametros.DataSource = _servicoDeRenegociacaoParametro.ObterTodos(true);
        // Sizes the columns again on every load, since the contents change each time.
        viewParametros.BestFitColumns();
    }

    /// <summary>
    /// GetFocusedRow gives null when no row is focused, which becomes this exception; the callers'
    /// catch blocks show its message.
    /// </summary>
    private RenegociacaoParametro ObterSelecionado() =>
        viewParametros.GetFocusedRow() as RenegociacaoParametro ?? throw new Exception("Nenhum parametro de renegociação selecionado");

    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        Parametros.Add(new RenegociacaoParametro());
        // A plain List raises no change events, so the grid is told to reread it.
        grdParametros.RefreshDataSource();
        // Count - 1 is the new item's index; with 3 rows loaded, the list grows to 4 and row
        // handle 3 is focused.
        viewParametros.FocusedRowHandle = Parametros.Count - 1;
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            // Commits the cell still being edited into the object, or the last typed value would
            // not be saved.
            viewParametros.CloseEditor();
            _servicoDeRenegociacaoParametro.Salvar(ObterSelecionado());
            PreencherGrid();
            ShowSucessfullMessage("Parametro de renegociação salvo com sucesso!");
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            var parametro = ObterSelecionado();
            // The row is read before asking, so with no row focused the error appears and no
            // question is asked.
            if (!ConfirmQuertion("Deseja remover o parâmetro selecionado?")) return;
            // A row whose Codigo is 0 or less is not sent to the service; the load below still
            // drops it from the grid.
            if (parametro.Codigo > 0) _servicoDeRenegociacaoParametro.RemoverPor(parametro.Codigo);
            PreencherGrid();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
