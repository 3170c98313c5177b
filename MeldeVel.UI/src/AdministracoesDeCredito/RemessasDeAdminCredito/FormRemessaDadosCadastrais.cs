/*
 * Lists the remittances of customer registration data for the chosen agreement and status, highest
 * code first, and shows the customers of whichever remittance has focus. The constructor fills the
 * agreement and status combos and the columns, hooks agreement changes to the layout list and
 * focus changes to the customer list, then selects the first agreement and loads the grid.
 * Clientes goes from the agreement's EmpresaId to that company's BancoDeDados and loads its
 * customer partners. Every button runs through Executar, which shows any exception as a message
 * and otherwise reloads both grids.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.AdministracoesDeCredito.RemessasDeAdminCredito;

/// <summary>
/// The remittances of customers' registration data of an agreement (menu TortaRia > Cobrança >
/// Administração de Crédito > Remessa de Dados Cadastrais), with the customers of the selected one
/// below: Nova adds one for a layout of the agreement, Clientes adds the customers of the
/// agreement's company, Retirar takes one out, Processar generates its file, Arquivo saves it,
/// Cancelar and Remover act on it, all through IServicoRemessaDadosParceiros.
/// </summary>
public partial class FormRemessaDadosCadastrais : Nampula.UI.Form
{
    private readonly IServicoRemessaDadosParceiros _servicoRemessaDadosParceiros;
    private readonly IServicoDeConvenioAdminCredito _servicoDeConvenioAdminCredito;
    /// <summary>
    /// Used only by Clientes, together with the field below, to load the customer partners of the
    /// agreement's company.
    /// </summary>
    private readonly IServicoDeParceiro _servicoDeParceiro;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;

    public FormRemessaDadosCadastrais(IServicoRemessaDadosParceiros servicoRemessaDadosParceiros, IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito,
        IServicoDeParceiro servicoDeParceiro, IServicoDeEmpresaLocal servicoDeEmpresaLocal)
    {
        InitializeComponent();
        _servicoRemessaDadosParceiros = servicoRemessaDadosParceiros;
        _servicoDeConvenioAdminCredito = servicoDeConvenioAdminCredito;
        _servicoDeParceiro = servicoDeParceiro;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        // Only active agreements are listed, with each agreement's Codigo as the value that
        // ConvenioId reads.
        _servicoDeConvenioAdminCredito.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboConvenio.ValidValues.Add(c.Codigo, c.Descricao));
        cboStatus.ValidValues.Add((int)RemessaCobrancaStatusEnum.Todos, "Todos");
        cboStatus.ValidValues.Add((int)RemessaCobrancaStatusEnum.EmAberto, "Em Aberto");
        cboStatus.ValidValues.Add((int)RemessaCobrancaStatusEnum.Processada, "Processada");
        cboStatus.Select((int)RemessaCobrancaStatusEnum.EmAberto);
        viewRemessas
            .DefinirColunasCom<AdminCreditoRemessaDadosParceiros>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Descricao, "Arquivo")
            .IncluirCampo(c => c.DataRemessa, "Data").ComoDataHora()
            .IncluirCampo(c => c.LayoutRemessa, "Layout")
            .IncluirCampo(c => c.StatusEnum, "Status")
            .IncluirCampo(c => c.Usuario, "Usuário");
        viewLinhas
            .DefinirColunasCom<RemessaDadosParceirosLinha>()
            .IncluirCampo(c => c.ParceiroCodigo, "Cliente")
            .IncluirCampo(c => c.ParceiroNome, "Nome")
            .IncluirCampo(c => c.NomeFantasia, "Nome Fantasia")
            .IncluirCampo(c => c.CpfCnpj, "CPF/CNPJ")
            .IncluirCampo(c => c.EstadoUf, "UF");
        // Hooked before the first agreement is selected below, so that selection also loads the
        // layouts.
        cboConvenio.SelectedValueChanged += (sender, e) => MostrarLayouts();
        viewRemessas.FocusedRowChanged += (sender, e) => MostrarLinhas();
        // Without active agreements, ConvenioId stays 0 and the grid binds an empty list.
        if (cboConvenio.ValidValues.Count > 0) cboConvenio.Select(0, BoSearchKey.psk_Index);
        PreencherGrid();
    }

    /// <summary>
    /// Gives 0 with no selection, and that value is the no-agreement case checked by MostrarLayouts
    /// and PreencherGrid.
    /// </summary>
    private int ConvenioId => Convert.ToInt32(cboConvenio.Selected?.Value ?? 0);

    /// <summary>
    /// Queries the service on every call and throws when no agreement matches.
    /// </summary>
    private ConvenioAdminCredito ObterConvenio() =>
        _servicoDeConvenioAdminCredito.ObterPor(ConvenioId) ?? throw new Exception("Nenhum convênio selecionado!");

    /// <summary>
    /// Looks through every layout of the agreement, active or not, and with no layout selected it
    /// searches for code 0.
    /// </summary>
    private ConvenioAdminCreditoLayout ObterLayout(ConvenioAdminCredito convenio) =>
        convenio.LayoutsDoConvenio.FirstOrDefault(l => l.Codigo == Convert.ToInt32(cboLayout.Selected?.Value ?? 0))
        ?? throw new Exception("Nenhum layout selecionado!");

    /// <summary>
    /// Gives null instead of throwing when no remittance row has focus.
    /// </summary>
    private AdminCreditoRemessaDadosParceiros RemessaSelecionada => viewRemessas.GetFocusedRow() as AdminCreditoRemessaDadosParceiros;

    private AdminCreditoRemessaDadosParceiros ObterSelecionada() => RemessaSelecionada ?? throw new Exception("Nenhuma remessa selecionada!");

    private void MostrarLayouts()
    {
        // Clearing first keeps a previous agreement's layouts from staying listed.
        cboLayout.ValidValues.Clear();
        if (ConvenioId == 0) return;
        // Only active layouts are shown, as "Layout - Descricao".
        ObterConvenio().LayoutsDoConvenio.Where(l => l.Ativo).ToList().ForEach(l => cboLayout.ValidValues.Add(l.Codigo, $"{l.Layout} - {l.Descricao}"));
        if (cboLayout.ValidValues.Count > 0) cboLayout.Select(0, BoSearchKey.psk_Index);
    }

    private void PreencherGrid()
    {
        // The status combo value is cast straight to the enum, -1 when unselected; codes 4, 9, 2
        // list as 9, 4, 2.
        grdRemessas.DataSource = ConvenioId == 0 ? new List<AdminCreditoRemessaDadosParceiros>()
            : _servicoRemessaDadosParceiros.ObterPor(ConvenioId, (RemessaCobrancaStatusEnum)Convert.ToInt32(cboStatus.Selected?.Value ?? -1))
                .OrderByDescending(x => x.Codigo).ToList();
        viewRemessas.BestFitColumns();
        // Keeps the customer grid in step with the row that has focus after the reload.
        MostrarLinhas();
    }

    private void MostrarLinhas()
    {
        // Lines are fetched by the remittance code alone.
        grdLinhas.DataSource = RemessaSelecionada == null ? new List<RemessaDadosParceirosLinha>()
            : _servicoRemessaDadosParceiros.ObterRemessaLinhasPor(RemessaSelecionada.Codigo);
        viewLinhas.BestFitColumns();
    }

    /// <summary>
    /// The grids reload only after the action succeeds, and a success message appears only when one
    /// is supplied; any exception becomes an error message instead.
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
    /// Listar runs an empty action, so it only reloads using the current agreement and status.
    /// </summary>
    private void btListar_Click(object sender, EventArgs e) => Executar(() => { });

    private void btNova_Click(object sender, EventArgs e) => Executar(() =>
    {
        var convenio = ObterConvenio();
        var layout = ObterLayout(convenio);
        // The layout's Layout and TipoMovimento values go to the service together with the
        // agreement.
        _servicoRemessaDadosParceiros.AdicionarRemessa(convenio, layout.Layout, layout.TipoMovimento);
    }, "Remessa adicionada com sucesso");

    private void btClientes_Click(object sender, EventArgs e) => Executar(() =>
    {
        var remessa = ObterSelecionada();
        // A remittance must be focused first; if the agreement's EmpresaId matches no company,
        // this throws and nothing is added.
        var empresa = _servicoDeEmpresaLocal.ObterPor(ObterConvenio().EmpresaId) ?? throw new Exception("Empresa do convênio não encontrada!");
        // Every partner of type Cliente in the company's BancoDeDados is handed to the service in
        // one call.
        _servicoRemessaDadosParceiros.AdicionarParceirosNaRemessa(remessa, _servicoDeParceiro.ObterPorTipo(TipoDeParceiro.Cliente, empresa.BancoDeDados));
    }, "Cliente(s) adicionado(s) com sucesso");

    private void btRetirar_Click(object sender, EventArgs e) => Executar(() =>
    {
        // Only the focused customer is removed, wrapped in a list for the service.
        var linha = viewLinhas.GetFocusedRow() as RemessaDadosParceirosLinha ?? throw new Exception("Nenhum cliente selecionado para remover");
        _servicoRemessaDadosParceiros.RemoverRemessaLinhas(new List<RemessaDadosParceirosLinha> { linha });
    });

    private void btProcessar_Click(object sender, EventArgs e) =>
        Executar(() => _servicoRemessaDadosParceiros.Processar(ObterSelecionada()), "Remessa processada com sucesso");

    private void btArquivo_Click(object sender, EventArgs e) => Executar(() =>
    {
        var remessa = ObterSelecionada();
        // The dialog is disposed when the action ends; if it is cancelled nothing is saved, but
        // the grids still reload.
        using var pasta = new FolderBrowserDialog();
        if (pasta.ShowDialog(this) == DialogResult.OK) _servicoRemessaDadosParceiros.SalvarArquivo(remessa, pasta.SelectedPath);
    });

    private void btCancelar_Click(object sender, EventArgs e) =>
        Executar(() => _servicoRemessaDadosParceiros.Cancelar(ObterSelecionada()), "Remessa cancelada com sucesso");

    private void btRemover_Click(object sender, EventArgs e) => Executar(() =>
    {
        var remessa = ObterSelecionada();
        // If the question is declined nothing is removed, and the grids still reload.
        if (ConfirmQuertion("Deseja remover a remessa selecionada?")) _servicoRemessaDadosParceiros.Remover(remessa);
    });

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
