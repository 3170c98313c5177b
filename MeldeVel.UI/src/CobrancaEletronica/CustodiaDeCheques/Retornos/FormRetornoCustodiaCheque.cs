/*
 * Lists the return files of the contract chosen in the combo in the upper grid, highest code
 * first, and the occurrences of the focused return in the lower grid. The constructor fills the
 * combo with active contracts, selects the first, defines both grids' columns and loads the list.
 * Focusing another return reloads its occurrences. Each action button goes through Executar: it
 * calls the service, then reloads both grids and reports success, or shows the error instead.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Retornos;

/// <summary>
/// The cheque-custody return files of a contract (menu TortaRia > Cobrança > Custódia de Cheques >
/// Retorno de Custódia de Cheques), with the occurrences of the selected one below: Importar reads
/// the file given, Validar and Cancelar Validação check it, Processar applies it and Remover drops
/// it, all through IServicoCustodiaDeChequeRetorno.
/// </summary>
public partial class FormRetornoCustodiaCheque : Nampula.UI.Form
{
    private readonly IServicoCustodiaDeChequeRetorno _servicoCustodiaDeChequeRetorno;
    private readonly IServicoDeContratoBancario _servicoDeContratoBancario;

    public FormRetornoCustodiaCheque(IServicoCustodiaDeChequeRetorno servicoCustodiaDeChequeRetorno, IServicoDeContratoBancario servicoDeContratoBancario)
    {
        InitializeComponent();
        _servicoCustodiaDeChequeRetorno = servicoCustodiaDeChequeRetorno;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        // Only contracts not marked Inativo become choices, keyed by Codigo, which ContratoId
        // later reads back.
        _servicoDeContratoBancario.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboContrato.ValidValues.Add(c.Codigo, c.Descricao));
        // With no active contract nothing is selected, so ContratoId is 0 and the first load
        // filters by contract 0.
        if (cboContrato.ValidValues.Count > 0) cboContrato.Select(0, BoSearchKey.psk_Index);
        viewRetornos
            .DefinirColunasCom<CustodiaDeChequeRetorno>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Descricao, "Arquivo")
            .IncluirCampo(c => c.DataArquivo, "Data do Arquivo").ComoData()
            .IncluirCampo(c => c.StatusEnum, "Status")
            .IncluirCampo(c => c.UsuarioProcesso, "Usuário");
        viewOcorrencias
            .DefinirColunasCom<CustodiaDeChequeRetornoOcorrencia>()
            .IncluirCampo(c => c.OcorrenciaCodigo, "Ocorrência")
            .IncluirCampo(c => c.OcorrenciaNome, "Descrição")
            .IncluirCampo(c => c.NumeroDoCheque, "Cheque")
            .IncluirCampo(c => c.ParceiroCodigo, "Cliente")
            .IncluirCampo(c => c.ValorCheque, "Valor").ComoDecimal()
            .IncluirCampo(c => c.Identificado, "Identificado").ComoBooleano()
            .IncluirCampo(c => c.Processado, "Processado").ComoBooleano()
            .IncluirCampo(c => c.LogDoProcessamento, "Log");
        // PreencherGrid also calls MostrarOcorrencias directly after binding, so the lower grid
        // follows each reload too.
        viewRetornos.FocusedRowChanged += (sender, e) => MostrarOcorrencias();
        txtArquivo.ButtonClick += (sender, e) =>
        {
            // The dialog is disposed when the handler ends; cancelling it leaves the current path
            // untouched.
            using var arquivo = new OpenFileDialog();
            if (arquivo.ShowDialog(this) == DialogResult.OK) txtArquivo.Text = arquivo.FileName;
        };
        // The first load runs outside Executar, so no success message appears when the form opens.
        PreencherGrid();
    }

    /// <summary>
    /// Reads the combo's value as an int; with nothing selected it is 0.
    /// </summary>
    private int ContratoId => Convert.ToInt32(cboContrato.Selected?.Value ?? 0);

    /// <summary>
    /// Null when no row is focused, for example when the contract has no returns.
    /// </summary>
    private CustodiaDeChequeRetorno RetornoSelecionado => viewRetornos.GetFocusedRow() as CustodiaDeChequeRetorno;

    /// <summary>
    /// Turns an empty selection into an error that Executar shows, rather than passing null to the
    /// service.
    /// </summary>
    private CustodiaDeChequeRetorno ObterSelecionado() => RetornoSelecionado ?? throw new Exception("Nenhum retorno selecionado!");

    private void PreencherGrid()
    {
        grdRetornos.DataSource = _servicoCustodiaDeChequeRetorno.ObterPor(new FiltroCustodiaDeChequeRetorno { ContratoId = ContratoId })
            .OrderByDescending(x => x.Codigo).ToList();
        viewRetornos.BestFitColumns();
        MostrarOcorrencias();
    }

    private void MostrarOcorrencias()
    {
        // With no focused return, an empty list is bound so the lower grid clears.
        grdOcorrencias.DataSource = RetornoSelecionado == null ? new List<CustodiaDeChequeRetornoOcorrencia>()
            : _servicoCustodiaDeChequeRetorno.ObterOcorrencias(RetornoSelecionado.Codigo);
        viewOcorrencias.BestFitColumns();
    }

    /// <summary>
    /// On success the grids are reloaded so changed statuses show. Any exception from the action or
    /// the reload skips the success message and is shown instead.
    /// </summary>
    private void Executar(Action acao)
    {
        try
        {
            acao();
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// The contract is read again with ObterPor(ContratoId, true); a null result stops the import
    /// with an error. The path is whatever txtArquivo holds, typed or picked.
    /// </summary>
    private void btImportar_Click(object sender, EventArgs e) => Executar(() =>
        _servicoCustodiaDeChequeRetorno.AdicionarRetorno(_servicoDeContratoBancario.ObterPor(ContratoId, true)
                                                         ?? throw new Exception("Nenhum contrato selecionado!"), txtArquivo.Text));

    private void btValidar_Click(object sender, EventArgs e) => Executar(() => _servicoCustodiaDeChequeRetorno.ValidarRetorno(ObterSelecionado()));

    private void btCancelarValidacao_Click(object sender, EventArgs e) => Executar(() => _servicoCustodiaDeChequeRetorno.CancelarValidacao(ObterSelecionado()));

    private void btProcessar_Click(object sender, EventArgs e) => Executar(() => _servicoCustodiaDeChequeRetorno.ProcessarRetorno(ObterSelecionado()));

    private void btRemover_Click(object sender, EventArgs e) => Executar(() =>
    {
        // The selection is taken before the question, so with none the error appears without
        // asking. Answering no still reloads and shows success through Executar.
        var retorno = ObterSelecionado();
        if (ConfirmQuertion("Deseja remover o retorno selecionado?")) _servicoCustodiaDeChequeRetorno.Remover(retorno);
    });

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
