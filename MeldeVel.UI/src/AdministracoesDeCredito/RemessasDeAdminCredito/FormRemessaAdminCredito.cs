/*
 * Lists the credit-administration remittances of the chosen agreement and status, highest code
 * first, and shows the lines of whichever remittance row has focus. The constructor fills the
 * agreement and status combos and the grid columns, hooks agreement changes to reload the layouts
 * and focus changes to reload the lines, then selects the first agreement and loads the grid.
 * Every button runs its work through Executar, which turns any exception into an error message and
 * otherwise reloads both grids. Agreement, layout and remittance are read from the controls on
 * every call, and only the two services are kept in fields.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.AdministracoesDeCredito.RemessasDeAdminCredito;

/// <summary>
/// The credit-administration remittances of an agreement (menu TortaRia > Cobrança > Administração
/// de Crédito > Remessa Administração de Crédito), with the slips of the selected one below: Nova
/// adds one for a layout of the agreement, Boletos adds the slips due in the period that are
/// available to it, Retirar takes one out, Processar generates its file, Arquivo saves it, Cancelar
/// and Remover act on it, all through IServicoAdminCreditoRemessa.
/// </summary>
public partial class FormRemessaAdminCredito : Nampula.UI.Form
{
    private readonly IServicoAdminCreditoRemessa _servicoAdminCreditoRemessa;
    private readonly IServicoDeConvenioAdminCredito _servicoDeConvenioAdminCredito;

    public FormRemessaAdminCredito(IServicoAdminCreditoRemessa servicoAdminCreditoRemessa, IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito)
    {
        InitializeComponent();
        _servicoAdminCreditoRemessa = servicoAdminCreditoRemessa;
        _servicoDeConvenioAdminCredito = servicoDeConvenioAdminCredito;
        // Only active agreements are offered, and each agreement's Codigo becomes the combo value
        // that ConvenioId reads later.
        _servicoDeConvenioAdminCredito.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboConvenio.ValidValues.Add(c.Codigo, c.Descricao));
        cboStatus.ValidValues.Add((int)RemessaCobrancaStatusEnum.Todos, "Todos");
        cboStatus.ValidValues.Add((int)RemessaCobrancaStatusEnum.EmAberto, "Em Aberto");
        cboStatus.ValidValues.Add((int)RemessaCobrancaStatusEnum.Processada, "Processada");
        cboStatus.Select((int)RemessaCobrancaStatusEnum.EmAberto);
        viewRemessas
            .DefinirColunasCom<AdminCreditoRemessa>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Descricao, "Arquivo")
            .IncluirCampo(c => c.DataRemessa, "Data").ComoDataHora()
            .IncluirCampo(c => c.LayoutRemessa, "Layout")
            .IncluirCampo(c => c.StatusEnum, "Status")
            .IncluirCampo(c => c.Usuario, "Usuário");
        viewLinhas
            .DefinirColunasCom<AdminCreditoRemessaLinha>()
            .IncluirCampo(c => c.NossoNumero, "Nosso Número")
            .IncluirCampo(c => c.ParceiroCodigo, "Cliente")
            .IncluirCampo(c => c.ParceiroNome, "Nome")
            .IncluirCampo(c => c.DocumentoId, "Documento")
            .IncluirCampo(c => c.ParcelaId, "Parcela")
            .IncluirCampo(c => c.BoletoVencimento, "Vencimento").ComoData()
            .IncluirCampo(c => c.ValorParcela, "Valor").ComoDecimal();
        // Hooked before the first agreement is selected below, so that selection also fills the
        // layout combo.
        cboConvenio.SelectedValueChanged += (sender, e) => MostrarLayouts();
        viewRemessas.FocusedRowChanged += (sender, e) => MostrarLinhas();
        // With no active agreement nothing is selected, ConvenioId stays 0, and PreencherGrid
        // binds an empty list.
        if (cboConvenio.ValidValues.Count > 0) cboConvenio.Select(0, BoSearchKey.psk_Index);
        PreencherGrid();
    }

    /// <summary>
    /// Yields 0 when nothing is selected, and MostrarLayouts and PreencherGrid treat that value as
    /// no agreement.
    /// </summary>
    private int ConvenioId => Convert.ToInt32(cboConvenio.Selected?.Value ?? 0);

    /// <summary>
    /// Fetches the agreement from the service on every call, and throws when nothing matches;
    /// Executar shows that exception as a message.
    /// </summary>
    private ConvenioAdminCredito ObterConvenio() =>
        _servicoDeConvenioAdminCredito.ObterPor(ConvenioId) ?? throw new Exception("Nenhum convênio selecionado!");

    /// <summary>
    /// Searches all of the agreement's layouts by Codigo, not only the active ones the combo lists;
    /// with no selection it looks for code 0.
    /// </summary>
    private ConvenioAdminCreditoLayout ObterLayout(ConvenioAdminCredito convenio) =>
        convenio.LayoutsDoConvenio.FirstOrDefault(l => l.Codigo == Convert.ToInt32(cboLayout.Selected?.Value ?? 0))
        ?? throw new Exception("Nenhum layout selecionado!");

    /// <summary>
    /// The as cast gives null instead of throwing when the grid is empty or the focused row is not
    /// a remittance.
    /// </summary>
    private AdminCreditoRemessa RemessaSelecionada => viewRemessas.GetFocusedRow() as AdminCreditoRemessa;

    private AdminCreditoRemessa ObterSelecionada() => RemessaSelecionada ?? throw new Exception("Nenhuma remessa selecionada!");

    private void MostrarLayouts()
    {
        // Clearing first keeps the previous agreement's layouts from staying listed, including
        // when no agreement is selected.
        cboLayout.ValidValues.Clear();
        if (ConvenioId == 0) return;
        // Only active layouts are listed, labelled "Layout - Descricao", so layout 240 with
        // description Padrão shows as "240 - Padrão".
        ObterConvenio().LayoutsDoConvenio.Where(l => l.Ativo).ToList().ForEach(l => cboLayout.ValidValues.Add(l.Codigo, $"{l.Layout} - {l.Descricao}"));
        if (cboLayout.ValidValues.Count > 0) cboLayout.Select(0, BoSearchKey.psk_Index);
    }

    private void PreencherGrid()
    {
        // The status value is cast straight to the enum, and with no status selected the service
        // receives -1; codes 3, 7, 5 are shown in the order 7, 5, 3.
        grdRemessas.DataSource = ConvenioId == 0 ? new List<AdminCreditoRemessa>()
            : _servicoAdminCreditoRemessa.ObterPor(ConvenioId, (RemessaCobrancaStatusEnum)Convert.ToInt32(cboStatus.Selected?.Value ?? -1))
                .OrderByDescending(x => x.Codigo).ToList();
        viewRemessas.BestFitColumns();
        // Reloads the lower grid for whichever row has focus in the new list.
        MostrarLinhas();
    }

    private void MostrarLinhas()
    {
        // The remittance's TipoMovimentoId is passed along with its code to pick its lines.
        grdLinhas.DataSource = RemessaSelecionada == null ? new List<AdminCreditoRemessaLinha>()
            : _servicoAdminCreditoRemessa.ObterRemessaLinhasPor(RemessaSelecionada.Codigo, RemessaSelecionada.TipoMovimentoId);
        viewLinhas.BestFitColumns();
    }

    /// <summary>
    /// The grids reload only when the action completes, and a success message appears only when one
    /// is given, so Retirar and Arquivo reload silently. Remover does the same.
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

    /// <summary>
    /// An empty action makes Listar a plain reload using the current agreement and status.
    /// </summary>
    private void btListar_Click(object sender, EventArgs e) => Executar(() => { });

    /// <summary>
    /// The agreement and layout are resolved before the service call, so a missing one stops the
    /// action before anything is added.
    /// </summary>
    private void btNova_Click(object sender, EventArgs e) => Executar(() =>
    {
        var convenio = ObterConvenio();
        var layout = ObterLayout(convenio);
        _servicoAdminCreditoRemessa.AdicionarRemessa(convenio, layout.Layout, layout.TipoMovimento);
    }, "Remessa adicionada com sucesso");

    private void btBoletos_Click(object sender, EventArgs e) => Executar(() =>
    {
        var remessa = ObterSelecionada();
        // An empty date box leaves its bound null, and the movement type always comes from the
        // selected remittance.
        var filtro = new FiltroAdminCreditoRemessaLinha
        {
            VencimentoInicio = txtDataDe.EditValue == null ? null : txtDataDe.DateTime,
            VencimentoFinal = txtDataAte.EditValue == null ? null : txtDataAte.DateTime,
            TipoMovimento = remessa.TipoMovimentoId
        };
        var boletos = _servicoAdminCreditoRemessa.ObterBoletosDisponiveisParaRemessa(filtro, remessa.TipoMovimentoId);
        // An empty result throws, so nothing is added and the error replaces the success message.
        if (!boletos.Any()) throw new Exception("Nenhum título disponível para a remessa");
        _servicoAdminCreditoRemessa.AdicionarBoletosNaRemessa(remessa, boletos);
    }, "Título(s) adicionado(s) com sucesso");

    private void btRetirar_Click(object sender, EventArgs e) => Executar(() =>
    {
        // Only the single focused line is removed, wrapped in a list for the service.
        var linha = viewLinhas.GetFocusedRow() as AdminCreditoRemessaLinha ?? throw new Exception("Nenhum título selecionado para remover");
        _servicoAdminCreditoRemessa.RemoverRemessaLinhas(new List<AdminCreditoRemessaLinha> { linha });
    });

    private void btProcessar_Click(object sender, EventArgs e) =>
        Executar(() => _servicoAdminCreditoRemessa.Processar(ObterSelecionada()), "Remessa processada com sucesso");

    private void btArquivo_Click(object sender, EventArgs e) => Executar(() =>
    {
        var remessa = ObterSelecionada();
        // The dialog is disposed when the action ends; if it is cancelled nothing is saved, but
        // the grids still reload.
        using var pasta = new FolderBrowserDialog();
        if (pasta.ShowDialog(this) == DialogResult.OK) _servicoAdminCreditoRemessa.SalvarArquivo(remessa, pasta.SelectedPath);
    });

    /// <summary>
    /// Both a selected agreement and a selected remittance are needed, and whichever is missing
    /// throws before Cancelar runs.
    /// </summary>
    private void btCancelar_Click(object sender, EventArgs e) =>
        Executar(() => _servicoAdminCreditoRemessa.Cancelar(ObterConvenio(), ObterSelecionada()), "Remessa cancelada com sucesso");

    private void btRemover_Click(object sender, EventArgs e) => Executar(() =>
    {
        var remessa = ObterSelecionada();
        // If the question is declined nothing is removed, but Executar still reloads the grids.
        if (ConfirmQuertion("Deseja remover a remessa selecionada?")) _servicoAdminCreditoRemessa.Remover(remessa);
    });

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
