/*
 * Lists the cheques in custody, filtered by contract, customer code, cheque date range and status,
 * and shows the occurrences of whichever cheque row has focus. The constructor fills the combos
 * and grid columns, hooks focus changes to MostrarOcorrencias and then loads the grid once. Every
 * button runs through Executar, which performs the action, reloads the grid and with it the
 * occurrences, and shows any exception as an error message. When an action throws, the grid is not
 * reloaded. Each action works on the single focused cheque, which is wrapped in a list for the
 * service.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Ocorrencias;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.UI.CobrancaEletronica.Renegociacoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques;

/// <summary>
/// The cheques in custody (menu TortaRia > Cobrança > Custódia de Cheques > Administração da
/// Custódia de Cheques), by contract, customer, date and status, with the occurrences of the
/// selected one below: Status sets the status chosen, Cancelar asks the reason and cancels,
/// Estornar reverses a custodied cheque, all through IServicoCustodiaCheque.
/// </summary>
public partial class FormAdministracaoCustodiaDeCheque : Nampula.UI.Form
{
    private readonly IServicoCustodiaCheque _servicoCustodiaCheque;

    public FormAdministracaoCustodiaDeCheque(IServicoCustodiaCheque servicoCustodiaCheque, IServicoDeContratoBancario servicoDeContratoBancario,
        ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _servicoCustodiaCheque = servicoCustodiaCheque;
        cboContrato.ValidValues.Add(0, "Todos");
        // Only active contracts are offered, keyed by their Codigo.
        servicoDeContratoBancario.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboContrato.ValidValues.Add(c.Codigo, c.Descricao));
        cboContrato.Select(0);
        cboStatus.ValidValues.Add(0, "Todos");
        var status = todosOsEnumeradores.ObterTodos<CustodiaDeChequeStatusEnum>().Where(s => s.ID != CustodiaDeChequeStatusEnum.NaoInformado).ToList();
        status.ForEach(s => cboStatus.ValidValues.Add((int)s.ID, s.Description));
        status.ForEach(s => cboNovoStatus.ValidValues.Add((int)s.ID, s.Description));
        cboStatus.Select(0);
        viewCheques
            .DefinirColunasCom<CustodiaDeCheque>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.NumeroCheque, "Cheque")
            .IncluirCampo(c => c.NumeroBanco, "Banco")
            .IncluirCampo(c => c.Agencia, "Agência")
            .IncluirCampo(c => c.Conta, "Conta")
            .IncluirCampo(c => c.CodigoParceiro, "Cliente")
            .IncluirCampo(c => c.NomeParceiro, "Nome")
            .IncluirCampo(c => c.DataCheque, "Data do Cheque").ComoData()
            .IncluirCampo(c => c.ValorCheque, "Valor").ComoDecimal()
            .IncluirCampo(c => c.Status, "Status")
            .IncluirCampo(c => c.LogErro, "Erro");
        viewOcorrencias
            .DefinirColunasCom<CustodiaDeChequeOcorrencia>()
            .IncluirCampo(c => c.DataProcesso, "Data").ComoDataHora()
            .IncluirCampo(c => c.Ocorrencia, "Ocorrência")
            .IncluirCampo(c => c.UsuarioProcesso, "Usuário");
        // PreencherGrid also calls MostrarOcorrencias itself, so the lower grid is refreshed after
        // every reload even when focus does not change.
        viewCheques.FocusedRowChanged += (sender, e) => MostrarOcorrencias();
        PreencherGrid();
    }

    /// <summary>
    /// This is null when no row has focus, for example when the filter returns nothing.
    /// </summary>
    private CustodiaDeCheque ChequeSelecionado => viewCheques.GetFocusedRow() as CustodiaDeCheque;

    private void PreencherGrid()
    {
        // No selection counts as 0. Status 0 becomes an empty StatusIds list, and any other status
        // becomes a one-item list, so status 3 gives [3]. A date box with a null EditValue sends
        // no bound for that side. The customer text is sent as typed, even when it is empty.
        var status = Convert.ToInt32(cboStatus.Selected?.Value ?? 0);
        grdCheques.DataSource = _servicoCustodiaCheque.ObterPor(new FiltroCustodiaDeCheque
        {
            ContratoId = Convert.ToInt32(cboContrato.Selected?.Value ?? 0),
            CodigoParceiro = txtCliente.Text,
            DataChequeDe = txtDataDe.EditValue == null ? null : txtDataDe.DateTime,
            DataChequeAte = txtDataAte.EditValue == null ? null : txtDataAte.DateTime,
            StatusIds = status == 0 ? new List<int>() : new List<int> { status }
        });
        viewCheques.BestFitColumns();
        MostrarOcorrencias();
    }

    private void MostrarOcorrencias()
    {
        // An empty list rather than null clears the lower grid when no cheque has focus.
        grdOcorrencias.DataSource = ChequeSelecionado == null ? new List<CustodiaDeChequeOcorrencia>()
            : _servicoCustodiaCheque.ObterOcorrenciaPor(ChequeSelecionado.Codigo);
        viewOcorrencias.BestFitColumns();
    }

    /// <summary>
    /// This always yields exactly one cheque or throws, and Executar shows the throw as an error.
    /// </summary>
    private List<CustodiaDeCheque> Selecionado() =>
        new List<CustodiaDeCheque> { ChequeSelecionado ?? throw new Exception("Nenhum cheque selecionado!") };

    /// <summary>
    /// On success the grid reloads with the current filters, so a changed status shows at once. On
    /// an exception the reload is skipped.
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
    /// The empty action makes Listar a plain reload that still gets Executar's error handling.
    /// </summary>
    private void btListar_Click(object sender, EventArgs e) => Executar(() => { });

    private void btStatus_Click(object sender, EventArgs e) => Executar(() =>
    {
        // This is checked before Selecionado, so a missing status is reported ahead of a missing
        // cheque.
        if (cboNovoStatus.Selected == null) throw new Exception("Nenhum status selecionado!");
        _servicoCustodiaCheque.AtualizarStatusCheques(Selecionado(), (CustodiaDeChequeStatusEnum)Convert.ToInt32(cboNovoStatus.Selected.Value));
    });

    private void btCancelar_Click(object sender, EventArgs e) => Executar(() =>
    {
        // The cheque is taken before the dialog opens, so no dialog appears when nothing has
        // focus. If the dialog is not confirmed, nothing is cancelled but the grid still reloads.
        var cheques = Selecionado();
        var motivo = new FormMotivoCancelamento();
        if (motivo.ShowDialog(this) == DialogResult.OK) _servicoCustodiaCheque.CancelarCheque(cheques, motivo.Motivo);
    });

    private void btEstornar_Click(object sender, EventArgs e) => Executar(() =>
    {
        var cheques = Selecionado();
        // Declining the question changes nothing, but Executar still reloads the grid.
        if (ConfirmQuertion("Deseja estornar o cheque selecionado?")) _servicoCustodiaCheque.EstornarChequeCustodiado(cheques);
    });

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
