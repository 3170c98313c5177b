/*
 * Manages cheque-custody remittances one contract at a time. The upper grid lists the remittances
 * of the chosen contract and status, highest Codigo first. The lower grid lists the cheques of the
 * remittance that has focus. Every button runs through Executar, which performs the action,
 * reloads both grids and shows a success text only if nothing threw. Any exception becomes an
 * error message instead. Most actions need a focused remittance and get it from ObterSelecionada.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Remessas;

/// <summary>
/// The cheque-custody remittances of a contract (menu TortaRia > Cobrança > Custódia de Cheques >
/// Remessa de Custódia de Cheques), with the cheques of the selected one below: Nova adds one,
/// Cheques adds the cheques available to it, Retirar takes the selected cheque out, Processar
/// generates its file, Arquivo saves it to a folder, Cancelar and Remover act on it; all through
/// IServicoCustodiaDeChequeRemessa.
/// </summary>
public partial class FormRemessaCustodiaCheque : Nampula.UI.Form
{
    private readonly IServicoCustodiaDeChequeRemessa _servicoCustodiaDeChequeRemessa;
    /// <summary>
    /// This is kept as a field because btNova loads the contract again by ContratoId when it is
    /// clicked.
    /// </summary>
    private readonly IServicoDeContratoBancario _servicoDeContratoBancario;

    public FormRemessaCustodiaCheque(IServicoCustodiaDeChequeRemessa servicoCustodiaDeChequeRemessa,
        IServicoDeContratoBancario servicoDeContratoBancario, ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _servicoCustodiaDeChequeRemessa = servicoCustodiaDeChequeRemessa;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        _servicoDeContratoBancario.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboContrato.ValidValues.Add(c.Codigo, c.Descricao));
        // With no active contracts nothing is selected, so ContratoId stays 0 and PreencherGrid
        // shows an empty list without calling the service.
        if (cboContrato.ValidValues.Count > 0) cboContrato.Select(0, BoSearchKey.psk_Index);
        todosOsEnumeradores.ObterTodos<CustodiaDeChequeRemessaStatusEnum>().Where(s => s.ID != CustodiaDeChequeRemessaStatusEnum.NaoInformado).ToList()
            .ForEach(s => cboStatus.ValidValues.Add((int)s.ID, s.Description));
        // The enum value cast to int is the same key used for that entry above.
        cboStatus.Select((int)CustodiaDeChequeRemessaStatusEnum.EmAberto);
        viewRemessas
            .DefinirColunasCom<CustodiaDeChequeRemessa>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Descricao, "Arquivo")
            .IncluirCampo(c => c.Data, "Data").ComoDataHora()
            .IncluirCampo(c => c.StatusEnum, "Status")
            .IncluirCampo(c => c.Usuario, "Usuário");
        viewCheques
            .DefinirColunasCom<CustodiaDeChequeRemessaCheque>()
            .IncluirCampo(c => c.NumeroCheque, "Cheque")
            .IncluirCampo(c => c.NumeroBanco, "Banco")
            .IncluirCampo(c => c.Agencia, "Agência")
            .IncluirCampo(c => c.Conta, "Conta")
            .IncluirCampo(c => c.CodigoParceiro, "Cliente")
            .IncluirCampo(c => c.NomeParceiro, "Nome")
            .IncluirCampo(c => c.DataCheque, "Data do Cheque").ComoData()
            .IncluirCampo(c => c.ValorCheque, "Valor").ComoDecimal()
            .IncluirCampo(c => c.LogCheque, "Log");
        // Moving focus in the upper grid reloads the cheques of the newly focused remittance.
        viewRemessas.FocusedRowChanged += (sender, e) => MostrarCheques();
        PreencherGrid();
    }

    /// <summary>
    /// This is 0 when no contract is selected.
    /// </summary>
    private int ContratoId => Convert.ToInt32(cboContrato.Selected?.Value ?? 0);

    private CustodiaDeChequeRemessa RemessaSelecionada => viewRemessas.GetFocusedRow() as CustodiaDeChequeRemessa;

    /// <summary>
    /// Actions call this to stop with a readable error when no remittance has focus.
    /// </summary>
    private CustodiaDeChequeRemessa ObterSelecionada() => RemessaSelecionada ?? throw new Exception("Nenhuma remessa selecionada!");

    private void PreencherGrid()
    {
        // When ContratoId is 0 the service is not called. A missing status casts 0 to the enum.
        // Sorting by Codigo descending shows codes 5, 9 and 7 as 9, 7, 5.
        grdRemessas.DataSource = ContratoId == 0 ? new List<CustodiaDeChequeRemessa>()
            : _servicoCustodiaDeChequeRemessa.ObterPor(ContratoId, (CustodiaDeChequeRemessaStatusEnum)Convert.ToInt32(cboStatus.Selected?.Value ?? 0))
                .OrderByDescending(x => x.Codigo).ToList();
        viewRemessas.BestFitColumns();
        MostrarCheques();
    }

    private void MostrarCheques()
    {
        // An empty list clears the cheque grid when no remittance has focus.
        grdCheques.DataSource = RemessaSelecionada == null ? new List<CustodiaDeChequeRemessaCheque>()
            : _servicoCustodiaDeChequeRemessa.ObterRemessaChequesPor(RemessaSelecionada.Codigo);
        viewCheques.BestFitColumns();
    }

    /// <summary>
    /// The message appears only after both the action and the reload succeed. If the reload throws,
    /// the error is shown even though the action has already run.
    /// </summary>
    private void Executar(Action acao, string mensagem = null)
    {
        try
        {
            acao();
            PreencherGrid();
            if (mensagem != null) ShowSucessfullMessage(mensagem);
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btListar_Click(object sender, EventArgs e) => Executar(() => { });

    /// <summary>
    /// The contract comes from the service, not from the combo, and a null result stops the action
    /// with an error. The second argument is passed as given.
    /// </summary>
    private void btNova_Click(object sender, EventArgs e) => Executar(() =>
        _servicoCustodiaDeChequeRemessa.AdicionarRemessa(_servicoDeContratoBancario.ObterPor(ContratoId, true)
                                                         ?? throw new Exception("Nenhum contrato selecionado!")), "Remessa adicionada com sucesso");

    private void btCheques_Click(object sender, EventArgs e) => Executar(() =>
    {
        var remessa = ObterSelecionada();
        // The call takes no argument, so the list is not narrowed by the remittance or contract
        // here, and every cheque it returns is added.
        var cheques = _servicoCustodiaDeChequeRemessa.ObterChequesDisponivelParaRemessa();
        // With no cheques the service is not called and the success message is skipped.
        if (!cheques.Any()) throw new Exception("Nenhum cheque disponível para a remessa");
        _servicoCustodiaDeChequeRemessa.AdicionarChequesRemessa(remessa, cheques);
    }, "Cheque(s) adicionado(s) com sucesso");

    private void btRetirar_Click(object sender, EventArgs e) => Executar(() =>
    {
        // This acts on the focus in the cheque grid, not the remittance grid. No success message
        // is passed for this action.
        var cheque = viewCheques.GetFocusedRow() as CustodiaDeChequeRemessaCheque ?? throw new Exception("Nenhum cheque selecionado para remover");
        _servicoCustodiaDeChequeRemessa.RemoverRemessaCheques(new List<CustodiaDeChequeRemessaCheque> { cheque });
    });

    private void btProcessar_Click(object sender, EventArgs e) =>
        Executar(() => _servicoCustodiaDeChequeRemessa.Processar(ObterSelecionada()), "Remessa processada com sucesso");

    private void btArquivo_Click(object sender, EventArgs e) => Executar(() =>
    {
        var remessa = ObterSelecionada();
        // The remittance is fetched first, so the folder dialog never opens without one. `using`
        // disposes the dialog when the action ends.
        using var pasta = new FolderBrowserDialog();
        if (pasta.ShowDialog(this) == DialogResult.OK) _servicoCustodiaDeChequeRemessa.SalvarArquivo(remessa, pasta.SelectedPath);
    });

    /// <summary>
    /// Unlike Remover, this action asks for no confirmation.
    /// </summary>
    private void btCancelar_Click(object sender, EventArgs e) =>
        Executar(() => _servicoCustodiaDeChequeRemessa.Cancelar(ObterSelecionada()), "Remessa cancelada com sucesso");

    private void btRemover_Click(object sender, EventArgs e) => Executar(() =>
    {
        var remessa = ObterSelecionada();
        // Declining the question removes nothing, but the grids still reload.
        if (ConfirmQuertion("Deseja remover a remessa selecionada?")) _servicoCustodiaDeChequeRemessa.Remover(remessa);
    });

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
