/*
 * Lists the credit-administration slips that match the filters, and below them the history of the
 * focused slip. The constructor fills the filter combos and uses one status list, without
 * NaoInformado, for three things: the status filter, the new-status combo and the grid's status
 * column. It then hooks focus changes to reload the history and runs the first listing. Every
 * button runs through Executar, which performs the action and then lists again. The focused row,
 * read through Selecionado, is the only selection that any action uses.
 */
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.AdministracoesDeCredito.HistoricosDeAdminCredito;

/// <summary>
/// The slips sent to credit administration (menu TortaRia > Cobrança > Administração de Crédito >
/// Arquivos de Administração de Crédito), by agreement, customer, due date and status, with the
/// history of the selected one below: Status sets the status chosen and Remover drops it from
/// credit administration, through IServicoDeAdminCredito.
/// </summary>
public partial class FormArquivosAdministracaoDeCredito : Nampula.UI.Form
{
    private readonly IServicoDeAdminCredito _servicoDeAdminCredito;

    public FormArquivosAdministracaoDeCredito(IServicoDeAdminCredito servicoDeAdminCredito, IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito,
        ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _servicoDeAdminCredito = servicoDeAdminCredito;
        cboConvenio.ValidValues.Add(0, "Todos");
        servicoDeConvenioAdminCredito.ObterTodos().ForEach(c => cboConvenio.ValidValues.Add(c.Codigo, c.Descricao));
        cboConvenio.Select(0);
        cboStatus.ValidValues.Add(0, "Todos");
        // NaoInformado is left out of this list. A slip whose status is NaoInformado therefore has
        // no matching entry in the status column's list.
        var status = todosOsEnumeradores.ObterTodos<AdminCreditoStatusEnum>().Where(s => s.ID != AdminCreditoStatusEnum.NaoInformado).ToList();
        status.ForEach(s => cboStatus.ValidValues.Add((int)s.ID, s.Description));
        status.ForEach(s => cboNovoStatus.ValidValues.Add((int)s.ID, s.Description));
        cboStatus.Select(0);
        viewArquivos
            .DefinirColunasCom<ArquivosAdministracaoDeCredito>()
            .IncluirCampo(c => c.NossoNumero, "Nosso Número")
            .IncluirCampo(c => c.ParceiroCodigo, "Cliente")
            .IncluirCampo(c => c.ParceiroNome, "Nome")
            .IncluirCampo(c => c.DocumentoId, "Documento")
            .IncluirCampo(c => c.ParcelaId, "Parcela")
            .IncluirCampo(c => c.BoletoVencimento, "Vencimento").ComoData()
            .IncluirCampo(c => c.ValorDaParcela, "Valor").ComoDecimal()
            .IncluirCampo(c => c.AdminCreditoStatus, "Status")
            .ComoCombo(status, s => (int?)(int)s.ID, s => s.Description)
            .IncluirCampo(c => c.RemessaId, "Remessa")
            .IncluirCampo(c => c.RetornoId, "Retorno");
        viewHistoricos
            .DefinirColunasCom<ArquivosAdministracaoDeCreditoHistorico>()
            .IncluirCampo(c => c.DataHistorico, "Data").ComoDataHora()
            .IncluirCampo(c => c.Mensagem, "Ocorrência")
            .IncluirCampo(c => c.Usuario, "Usuário");
        // Moving to another slip reloads its history. PreencherGrid also calls MostrarHistorico
        // directly, so the history is refreshed even when no focus change is raised.
        viewArquivos.FocusedRowChanged += (sender, e) => MostrarHistorico();
        PreencherGrid();
    }

    /// <summary>
    /// This is null when no row is focused, for example when the grid is empty.
    /// </summary>
    private ArquivosAdministracaoDeCredito Selecionado => viewArquivos.GetFocusedRow() as ArquivosAdministracaoDeCredito;

    private void PreencherGrid()
    {
        var status = Convert.ToInt32(cboStatus.Selected?.Value ?? 0);
        // The customer text is passed as typed, and an empty date field becomes a null bound.
        grdArquivos.DataSource = _servicoDeAdminCredito.ObterPor(new FiltroAdministracaoDeCredito
        {
            ConvenioId = Convert.ToInt32(cboConvenio.Selected?.Value ?? 0),
            ParceiroCodigo = txtCliente.Text,
            VencimentoInicio = txtDataDe.EditValue == null ? null : txtDataDe.DateTime,
            VencimentoFinal = txtDataAte.EditValue == null ? null : txtDataAte.DateTime,
            StatusIds = status == 0 ? new List<int>() : new List<int> { status }
        });
        viewArquivos.BestFitColumns();
        MostrarHistorico();
    }

    private void MostrarHistorico()
    {
        // With nothing selected, the history grid gets an empty list instead of null. Otherwise it
        // shows the history for the focused slip's BoletoId only.
        grdHistoricos.DataSource = Selecionado == null ? new List<ArquivosAdministracaoDeCreditoHistorico>()
            : _servicoDeAdminCredito.ObterHistoricosPor(new List<int> { Selecionado.BoletoId });
        viewHistoricos.BestFitColumns();
    }

    /// <summary>
    /// Wraps the focused slip in a one-item list for the service calls. If nothing is focused it
    /// throws, and Executar then shows that message.
    /// </summary>
    private List<ArquivosAdministracaoDeCredito> ObterSelecionado() =>
        new List<ArquivosAdministracaoDeCredito> { Selecionado ?? throw new Exception("Nenhum título selecionado!") };

    /// <summary>
    /// Runs the action and then lists again. If anything throws, only an error message appears and
    /// the grid is not refreshed.
    /// </summary>
    private void Executar(Action acao)
    {
        try
        {
            acao();
            PreencherGrid();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// An empty action makes Listar a plain refresh that still has the error handling.
    /// </summary>
    private void btListar_Click(object sender, EventArgs e) => Executar(() => { });

    private void btStatus_Click(object sender, EventArgs e) => Executar(() =>
    {
        // This check comes before reading Selected.Value, so a missing choice gives a clear
        // message instead of a null dereference.
        if (cboNovoStatus.Selected == null) throw new Exception("Nenhum status selecionado!");
        var status = (AdminCreditoStatusEnum)Convert.ToInt32(cboNovoStatus.Selected.Value);
        _servicoDeAdminCredito.AtualizarStatusAdminCredito(ObterSelecionado(), status, true, $"Status alterado manualmente para [{cboNovoStatus.Selected.Description}]");
    });

    private void btRemover_Click(object sender, EventArgs e) => Executar(() =>
    {
        // The selection is checked before the confirmation, so "Nenhum título selecionado!"
        // appears without asking anything. If the user declines, the grid is still listed again.
        var arquivos = ObterSelecionado();
        if (ConfirmQuertion("Deseja remover o título selecionado da administração de crédito?")) _servicoDeAdminCredito.RemoverAdminCredito(arquivos);
    });

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
