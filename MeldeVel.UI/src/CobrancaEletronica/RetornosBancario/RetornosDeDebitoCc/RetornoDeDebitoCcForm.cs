/*
 * Lists the direct-debit return files of the chosen contract, filtered by file date, process date
 * and status, and shows the lines of the focused return in the lower grid. The constructor fills
 * both combos, defines the columns of both grids, wires the focus change and the file picker, and
 * then loads the list once. PreencherGrid always ends in MostrarLinhas, so the lower grid follows
 * the upper one after every reload. Importing adds the return through the service and then reloads
 * the list, which brings the new return into view.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeDebitoCc;

/// <summary>
/// The direct-debit returns of a contract (menu TortaRia > Cobrança > Retorno de Cadastramento de
/// Débito Automático) by file date, process date and status, with the lines of the selected one
/// below: Importar reads the file given with the contract's return layout, through
/// IServicoDeRetornoDeDebitoCc.
/// </summary>
public partial class RetornoDeDebitoCcForm : Nampula.UI.Form
{
    private readonly IServicoDeRetornoDeDebitoCc _servicoDeRetornoDeDebitoCc;
    private readonly IServicoDeContratoBancario _servicoDeContratoBancario;

    public RetornoDeDebitoCcForm(IServicoDeRetornoDeDebitoCc servicoDeRetornoDeDebitoCc, IServicoDeContratoBancario servicoDeContratoBancario)
    {
        InitializeComponent();
        _servicoDeRetornoDeDebitoCc = servicoDeRetornoDeDebitoCc;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        // Only contracts that are not inactive are offered, with the code as the value and the
        // description as the text.
        _servicoDeContratoBancario.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboContrato.ValidValues.Add(c.Codigo, c.Descricao));
        // The first contract is preselected when there is one; with an empty combo ContratoId
        // reads 0.
        if (cboContrato.ValidValues.Count > 0) cboContrato.Select(0, BoSearchKey.psk_Index);
        new[] { RetornoCobrancaStatusEnum.Todos, RetornoCobrancaStatusEnum.EmAberto, RetornoCobrancaStatusEnum.Validado, RetornoCobrancaStatusEnum.Processado }
            .ToList().ForEach(s => cboStatus.ValidValues.Add((int)s, s == RetornoCobrancaStatusEnum.Todos ? "Todos" : s.GetDescription()));
        cboStatus.Select(0, BoSearchKey.psk_Index);
        viewRetornos
            .DefinirColunasCom<RetornoDeDebitoCc>()
            .IncluirCampo(c => c.Id, "Código")
            .IncluirCampo(c => c.Descricao, "Arquivo")
            .IncluirCampo(c => c.DataDoArquivo, "Data do Arquivo").ComoData()
            .IncluirCampo(c => c.DataDoProcesso, "Data do Processo")
            .IncluirCampo(c => c.StatusEnum, "Status")
            .IncluirCampo(c => c.UsuarioProcesso, "Usuário");
        viewLinhas
            .DefinirColunasCom<RetornoDeDebitoCcLinha>()
            .IncluirCampo(c => c.CodigoDeRetorno, "Retorno")
            .IncluirCampo(c => c.Ocorrencia, "Ocorrência")
            .IncluirCampo(c => c.NumeroDeControle, "Controle")
            .IncluirCampo(c => c.AgenciaDebito, "Agência")
            .IncluirCampo(c => c.DataVencimento, "Vencimento").ComoData()
            .IncluirCampo(c => c.ValorDebito, "Valor").ComoDecimal();
        // Each change of focused return reloads its lines, so the two grids stay in step without a
        // button.
        viewRetornos.FocusedRowChanged += (sender, e) => MostrarLinhas();
        txtArquivo.ButtonClick += (sender, e) =>
        {
            // The dialog is disposed when the handler ends; cancelling leaves the typed path as it
            // was.
            using var arquivo = new OpenFileDialog();
            if (arquivo.ShowDialog(this) == DialogResult.OK) txtArquivo.Text = arquivo.FileName;
        };
        PreencherGrid();
    }

    /// <summary>
    /// With no selection the value falls back to 0.
    /// </summary>
    private int ContratoId => Convert.ToInt32(cboContrato.Selected?.Value ?? 0);

    /// <summary>
    /// The as-cast yields null when no row is focused, for example when the list came back empty.
    /// </summary>
    private RetornoDeDebitoCc RetornoSelecionado => viewRetornos.GetFocusedRow() as RetornoDeDebitoCc;

    private void PreencherGrid()
    {
        // A status of 0 sends an empty status list instead of a one-item list.
        var status = Convert.ToInt32(cboStatus.Selected?.Value ?? 0);
        // Each upper date bound goes through ?. so that a null bound stays null and LastHour runs
        // only on a real date; the result is sorted by Id descending, highest first.
        grdRetornos.DataSource = _servicoDeRetornoDeDebitoCc.ObterPor(ContratoId, txtArquivoDe.DateTime.ObterNullIfDateMin(), txtArquivoAte.DateTime.ObterNullIfDateMin()?.LastHour(),
                txtProcessoDe.DateTime.ObterNullIfDateMin(), txtProcessoAte.DateTime.ObterNullIfDateMin()?.LastHour(), status == 0 ? new List<int>() : new List<int> { status })
            .OrderByDescending(x => x.Id).ToList();
        viewRetornos.BestFitColumns();
        // The focused row may have changed with the new data source, so the lines are read again.
        MostrarLinhas();
    }

    private void MostrarLinhas()
    {
        // With no return focused the service is not called and the lines grid gets an empty list.
        grdLinhas.DataSource = RetornoSelecionado == null ? new List<RetornoDeDebitoCcLinha>()
            : _servicoDeRetornoDeDebitoCc.ObterLinhas(RetornoSelecionado.Id);
        viewLinhas.BestFitColumns();
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btImportar_Click(object sender, EventArgs e)
    {
        try
        {
            // A null contract raises the message that the catch shows; the path in txtArquivo goes
            // to the service as typed.
            _servicoDeRetornoDeDebitoCc.AdicionarRetorno(_servicoDeContratoBancario.ObterPor(ContratoId, true)
                                                         ?? throw new Exception("Nenhum contrato selecionado!"), txtArquivo.Text);
            // The list is reloaded before the success message, so the message only appears once
            // the reload has also worked.
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
