/*
 * Manages imports of slips from a file: the upper grid lists every import, the lower grid shows
 * the lines of the focused one. Importar, Validar, Processar and Remover each run through
 * Executar, which calls the service, reloads both grids and shows a success message, or shows the
 * error and reloads nothing. The file button fills the path box that Importar reads. Each reload
 * of the upper grid also refreshes the lower one, so the lines always belong to the import in
 * focus.
 */
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.UI.Pagamentos.Extensoes;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.ImportacoesBoletosOutrosSoftware;

/// <summary>
/// Slips issued by another software, brought in from its CSV file (menu TortaRia > Cobrança >
/// Integração > Assistente para Importação de Boletos de Outros Softwares): Importar reads the file
/// given, the imports are listed with the lines of the selected one below, Validar checks its
/// lines, Processar turns the valid ones into billing slips and Remover drops it, all through
/// IServicoImportacaoBoletos.
/// </summary>
public partial class FormImportacaoBoletosOutroSoftware : Nampula.UI.Form
{
    private readonly IServicoImportacaoBoletos _servicoImportacaoBoletos;

    public FormImportacaoBoletosOutroSoftware(IServicoImportacaoBoletos servicoImportacaoBoletos)
    {
        InitializeComponent();
        _servicoImportacaoBoletos = servicoImportacaoBoletos;
        viewImportacoes
            .DefinirColunasCom<BoletosImportacao>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.NomeArquivo, "Arquivo")
            .IncluirCampo(c => c.DataImportacao, "Data").ComoDataHora()
            .IncluirCampo(c => c.NomeUsuario, "Usuário")
            .IncluirCampo(c => c.StatusEnum, "Status");
        viewLinhas
            .DefinirColunasCom<BoletosImportacaoLinha>()
            .IncluirCampo(c => c.NossoNumero, "Nosso Número")
            .IncluirCampo(c => c.CodigoParceiro, "Cliente")
            .IncluirCampo(c => c.NomeParceiro, "Nome")
            .IncluirCampo(c => c.ContratoBancario, "Contrato")
            .IncluirCampo(c => c.DocOrigem, "Documento")
            .IncluirCampo(c => c.CodigoParcela, "Parcela")
            .IncluirCampo(c => c.VencimentoBoleto, "Vencimento").ComoData()
            .IncluirCampo(c => c.ValorParcela, "Valor").ComoDecimal()
            .IncluirCampo(c => c.SituacaoImportacaoEnum, "Situação")
            .IncluirCampo(c => c.LogValidacao, "Validação");
        // Each change of the focused import reloads the lower grid.
        viewImportacoes.FocusedRowChanged += (sender, e) => MostrarLinhas();
        txtArquivo.ButtonClick += (sender, e) =>
        {
            // CSV is the first filter, so it is selected when the dialog opens.
            using var arquivo = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv|Todos (*.*)|*.*" };
            // Cancelling the dialog keeps the path already typed.
            if (arquivo.ShowDialog(this) == DialogResult.OK) txtArquivo.Text = arquivo.FileName;
        };
        PreencherGrid();
    }

    /// <summary>
    /// Null when no import is focused.
    /// </summary>
    private BoletosImportacao ImportacaoSelecionada => viewImportacoes.GetFocusedRow() as BoletosImportacao;

    private void PreencherGrid()
    {
        grdImportacoes.DataSource = _servicoImportacaoBoletos.ObterTodosBoletosImportados(true);
        viewImportacoes.BestFitColumns();
        // Called after the reload so the lower grid matches whatever row is focused after the new
        // data is bound.
        MostrarLinhas();
    }

    private void MostrarLinhas()
    {
        // With nothing focused, an empty list clears the lower grid instead of keeping the old
        // lines.
        grdLinhas.DataSource = ImportacaoSelecionada?.Linhas ?? new List<BoletosImportacaoLinha>();
        viewLinhas.BestFitColumns();
    }

    private BoletosImportacao ObterSelecionada() => ImportacaoSelecionada ?? throw new Exception("Nenhuma importação selecionada!");

    /// <summary>
    /// The grids are reloaded and success is shown only when the action does not throw; on failure
    /// the grids keep their previous state.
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
    /// The path goes to the service as typed, even when empty.
    /// </summary>
    private void btImportar_Click(object sender, EventArgs e) =>
        Executar(() => _servicoImportacaoBoletos.ImportaBoletosApartirDoArquivo(txtArquivo.Text));

    /// <summary>
    /// Validates the lines held by the focused import object, the same ones shown in the lower
    /// grid.
    /// </summary>
    private void btValidar_Click(object sender, EventArgs e) =>
        Executar(() => _servicoImportacaoBoletos.ValidarBoletosImportados(ObterSelecionada().Linhas));

    /// <summary>
    /// The service takes a list, so the single focused import is wrapped in one.
    /// </summary>
    private void btProcessar_Click(object sender, EventArgs e) =>
        Executar(() => _servicoImportacaoBoletos.ProcessarBoletosImportados(new List<BoletosImportacao> { ObterSelecionada() }));

    private void btRemover_Click(object sender, EventArgs e) => Executar(() =>
    {
        // The selection is read before the question, so with nothing focused the error appears
        // without asking.
        var importacao = ObterSelecionada();
        if (ConfirmQuertion("Deseja remover a importação selecionada?"))
            _servicoImportacaoBoletos.RemoverBoletosImportacaoPor(new List<BoletosImportacao> { importacao });
    });

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
