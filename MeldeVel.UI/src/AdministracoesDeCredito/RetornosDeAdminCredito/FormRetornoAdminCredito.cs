/*
 * Lists the credit-administration returns of the agreement chosen in the combo and, below them,
 * the occurrences of the focused return. Choosing an agreement refills the layout combo with that
 * agreement's active layouts, and moving the focus in the upper grid reloads the lower one. Every
 * action button goes through Executar, which calls the service, then reloads both grids and
 * reports success, or shows the error and leaves the grids as they were. The agreement and the
 * return are read from the combo and the grid at the moment of each click, never kept in fields.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.AdministracoesDeCredito.RetornosDeAdminCredito;

/// <summary>
/// The credit-administration return files of an agreement (menu TortaRia > Cobrança > Administração
/// de Crédito > Retorno Administração de Crédito), with the occurrences of the selected one below:
/// Importar reads the file given under a layout of the agreement, Validar and Cancelar Validação
/// check it, Processar applies it and Remover drops it, all through IServicoAdminCreditoRetorno.
/// </summary>
public partial class FormRetornoAdminCredito : Nampula.UI.Form
{
    private readonly IServicoAdminCreditoRetorno _servicoAdminCreditoRetorno;
    private readonly IServicoDeConvenioAdminCredito _servicoDeConvenioAdminCredito;

    public FormRetornoAdminCredito(IServicoAdminCreditoRetorno servicoAdminCreditoRetorno, IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito)
    {
        InitializeComponent();
        _servicoAdminCreditoRetorno = servicoAdminCreditoRetorno;
        _servicoDeConvenioAdminCredito = servicoDeConvenioAdminCredito;
        // Only active agreements are offered, each keyed by its Codigo, which ConvenioId reads
        // back as a number.
        _servicoDeConvenioAdminCredito.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboConvenio.ValidValues.Add(c.Codigo, c.Descricao));
        viewRetornos
            .DefinirColunasCom<AdminCreditoRetorno>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Descricao, "Arquivo")
            .IncluirCampo(c => c.DataArquivo, "Data do Arquivo").ComoData()
            .IncluirCampo(c => c.StatusEnum, "Status")
            .IncluirCampo(c => c.UsuarioProcesso, "Usuário")
            .IncluirCampo(c => c.LogDoProcessamento, "Log");
        viewOcorrencias
            .DefinirColunasCom<AdminCreditoRetornoOcorrencia>()
            .IncluirCampo(c => c.OcorrenciaCodigo, "Ocorrência")
            .IncluirCampo(c => c.OcorrenciaNome, "Descrição")
            .IncluirCampo(c => c.ParceiroCodigo, "Cliente")
            .IncluirCampo(c => c.ParceiroNome, "Nome")
            .IncluirCampo(c => c.ValorCompromisso, "Valor").ComoDecimal()
            .IncluirCampo(c => c.Identificado, "Identificado").ComoBooleano()
            .IncluirCampo(c => c.Processado, "Processado").ComoBooleano()
            .IncluirCampo(c => c.LogDoProcessamento, "Log");
        // These handlers are attached before the constructor selects the first agreement and fills
        // the grid.
        cboConvenio.SelectedValueChanged += (sender, e) => MostrarLayouts();
        viewRetornos.FocusedRowChanged += (sender, e) => MostrarOcorrencias();
        txtArquivo.ButtonClick += (sender, e) =>
        {
            using var arquivo = new OpenFileDialog();
            if (arquivo.ShowDialog(this) == DialogResult.OK) txtArquivo.Text = arquivo.FileName;
        };
        // With no active agreement nothing is selected, so ConvenioId stays 0 and the first
        // PreencherGrid filters by agreement 0.
        if (cboConvenio.ValidValues.Count > 0) cboConvenio.Select(0, BoSearchKey.psk_Index);
        PreencherGrid();
    }

    /// <summary>
    /// An empty selection falls back to 0, the "no agreement" value that MostrarLayouts tests for.
    /// </summary>
    private int ConvenioId => Convert.ToInt32(cboConvenio.Selected?.Value ?? 0);

    /// <summary>
    /// Fetches the agreement again from the service on every call, so its layouts are current; when
    /// nothing is found, the message reaches the user through Executar.
    /// </summary>
    private ConvenioAdminCredito ObterConvenio() =>
        _servicoDeConvenioAdminCredito.ObterPor(ConvenioId) ?? throw new Exception("Nenhum convênio selecionado!");

    /// <summary>
    /// Null when the grid is empty or no row has the focus; MostrarOcorrencias turns that into an
    /// empty grid.
    /// </summary>
    private AdminCreditoRetorno RetornoSelecionado => viewRetornos.GetFocusedRow() as AdminCreditoRetorno;

    private AdminCreditoRetorno ObterSelecionado() => RetornoSelecionado ?? throw new Exception("Nenhum retorno selecionado!");

    private void MostrarLayouts()
    {
        // Cleared first, so that a change of agreement never leaves the previous agreement's
        // layouts in the combo.
        cboLayout.ValidValues.Clear();
        if (ConvenioId == 0) return;
        // Only active layouts are listed, keyed by the layout Codigo that btImportar looks up; a
        // layout "A" described as "B" shows as "A - B".
        ObterConvenio().LayoutsDoConvenio.Where(l => l.Ativo).ToList().ForEach(l => cboLayout.ValidValues.Add(l.Codigo, $"{l.Layout} - {l.Descricao}"));
        if (cboLayout.ValidValues.Count > 0) cboLayout.Select(0, BoSearchKey.psk_Index);
    }

    private void PreencherGrid()
    {
        // All statuses and all remittance links are requested, so the agreement is the only
        // narrowing; the highest Codigo comes first.
        grdRetornos.DataSource = _servicoAdminCreditoRetorno.ObterPor(new FiltroAdminCreditoRetorno
        {
            ConvenioId = ConvenioId,
            StatusEnum = AdminCreditoRetornoStatusEnum.Todos,
            VinculadoRemessa = VinculoRemessa.Todos
        }).OrderByDescending(x => x.Codigo).ToList();
        viewRetornos.BestFitColumns();
        // Called explicitly so that the occurrence grid matches whichever return has the focus
        // after the rebind.
        MostrarOcorrencias();
    }

    private void MostrarOcorrencias()
    {
        grdOcorrencias.DataSource = RetornoSelecionado == null ? new List<AdminCreditoRetornoOcorrencia>()
            : _servicoAdminCreditoRetorno.ObterOcorrencias(RetornoSelecionado.Codigo);
        viewOcorrencias.BestFitColumns();
    }

    private void Executar(Action acao)
    {
        try
        {
            // PreencherGrid and the success message run only when the action returns without
            // throwing.
            acao();
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        // A plain reload, kept out of Executar so that it shows no success message.
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btImportar_Click(object sender, EventArgs e) => Executar(() =>
    {
        var convenio = ObterConvenio();
        // The layout combo's code is matched against the agreement just fetched; an empty combo
        // gives 0, and a code that matches no layout raises the message below.
        var layout = convenio.LayoutsDoConvenio.FirstOrDefault(l => l.Codigo == Convert.ToInt32(cboLayout.Selected?.Value ?? 0))
                     ?? throw new Exception("Nenhum layout selecionado!");
        _servicoAdminCreditoRetorno.AdicionarRetorno(convenio, txtArquivo.Text, layout.Layout, layout.TipoMovimento);
    });

    /// <summary>
    /// The arguments are evaluated left to right, so a missing agreement is reported before a
    /// missing return.
    /// </summary>
    private void btValidar_Click(object sender, EventArgs e) => Executar(() => _servicoAdminCreditoRetorno.ValidarRetorno(ObterConvenio(), ObterSelecionado()));

    private void btCancelarValidacao_Click(object sender, EventArgs e) => Executar(() => _servicoAdminCreditoRetorno.CancelarValidacao(ObterSelecionado()));

    private void btProcessar_Click(object sender, EventArgs e) => Executar(() => _servicoAdminCreditoRetorno.ProcessarRetorno(ObterSelecionado()));

    private void btRemover_Click(object sender, EventArgs e) => Executar(() =>
    {
        // Read before the question is asked, so with no return focused the error appears and no
        // confirmation is requested.
        var retorno = ObterSelecionado();
        if (ConfirmQuertion("Deseja remover o retorno selecionado?")) _servicoAdminCreditoRetorno.Remover(retorno);
    });

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
