/*
 * Edits approval models as a three-level master-detail: the models grid, the approvers of the
 * focused model and the branches of the focused approver. The grids are bound straight to the
 * objects' own lists. The New buttons therefore add to those lists and refresh the grid, and focus
 * changes rebind the lower grids through MostrarLinhas and MostrarFiliais. Only the model in focus
 * is saved or removed. Afterwards Listar reloads every model from the service, which drops any
 * unsaved edits on the other models.
 */
using System.Windows.Forms;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.AdministracoesAprovacao;

/// <summary>
/// The screen of TortaRia > Pagamento > Configurações > Administração de Aprovação: the payment approval
/// models (from which date they are in force and how many signatures forecasts and orders take), the
/// approvers of the model in focus with their kinds and value limits, and the branches of the approver in
/// focus; the model in focus is validated and saved, or removed.
/// </summary>
public partial class AdministracaoDeAprovacaoListaForm : Nampula.UI.Form
{
    private readonly IServicoAdministracaoAprovacao _servicoAdministracaoAprovacao;
    private readonly IValidator<AdministracaoAprovacao> _validador;
    private readonly IPermissao _permissao;
    /// <summary>
    /// Active branches only. They feed the branch combo and the name lookup done on save, so a
    /// branch code not in this list ends up with no name.
    /// </summary>
    private readonly List<Filial> _filiais;
    /// <summary>
    /// The list bound to the models grid; btNovo appends to it and Listar replaces it.
    /// </summary>
    private List<AdministracaoAprovacao> _administracoes;

    public AdministracaoDeAprovacaoListaForm(IServicoAdministracaoAprovacao servicoAdministracaoAprovacao, ITodasAsFiliais todasAsFiliais,
        ITodosOsEnumeradores todosOsEnumeradores, IValidator<AdministracaoAprovacao> validador, IPermissao permissao)
    {
        // Must come first, because the grids and views used below are created there.
        InitializeComponent();
        _servicoAdministracaoAprovacao = servicoAdministracaoAprovacao;
        _validador = validador;
        _permissao = permissao;
        _permissao.TemPermisssao(Seguranca.AdmAprovacao, TipoDePermissaoEnum.SomenteLeitura, true);
        _filiais = todasAsFiliais.ObterTodas().Where(f => f.Ativa).ToList();

        viewAdministracoes.DefinirColunasCom<AdministracaoAprovacao>()
            .IncluirCampo(a => a.Codigo, "Código")
            .IncluirCampo(a => a.Descricao, "Descrição", false)
            .IncluirCampo(a => a.DataVigencia, "Data de Vigência", false).ComoData()
            .IncluirCampo(a => a.QuantidadeAssinaturaPrevisao, "Assinaturas da Previsão", false)
            .IncluirCampo(a => a.QuantidadeAssinaturaOrdem, "Assinaturas da Ordem", false);
        viewLinhas.DefinirColunasCom<AdministracaoAprovacaoLinha>()
            .IncluirCampo(l => l.Usuario, "Usuário", false)
            .IncluirCampo(l => l.TiposDeAprovacoesEnum, "Tipo de Aprovação", false)
            .ComoCombo(todosOsEnumeradores.ObterTodos<TiposDeAprovacoesEnum>(), t => t.ID, t => t.Description)
            .IncluirCampo(l => l.ValorMinimoPrevisao, "Mínimo da Previsão", false).ComoDecimal()
            .IncluirCampo(l => l.ValorLimitePrevisao, "Limite da Previsão", false).ComoDecimal()
            .IncluirCampo(l => l.ValorMinimoOrdem, "Mínimo da Ordem", false).ComoDecimal()
            .IncluirCampo(l => l.ValorLimiteOrdem, "Limite da Ordem", false).ComoDecimal();
        viewFiliais.DefinirColunasCom<AdministracaoAprovacaoLinhaFilial>()
            .IncluirCampo(f => f.FilialCodigo, "Filial", false).ComoCombo(_filiais, f => f.Codigo, f => f.NomeDaFilial);
        // Chained rebinding: a new model in focus rebinds its approvers, and that in turn rebinds
        // the branches of whichever approver is now in focus, so the lower grids never show
        // another model's rows.
        viewAdministracoes.FocusedRowChanged += (s, e) => MostrarLinhas();
        viewLinhas.FocusedRowChanged += (s, e) => MostrarFiliais();
        Listar();
    }

    private AdministracaoAprovacao AdministracaoEmFoco => viewAdministracoes.GetFocusedRow() as AdministracaoAprovacao;

    private AdministracaoAprovacaoLinha LinhaEmFoco => viewLinhas.GetFocusedRow() as AdministracaoAprovacaoLinha;

    private void Listar()
    {
        _administracoes = _servicoAdministracaoAprovacao.ObterTodos(true);
        grdAdministracoes.DataSource = _administracoes;
        viewAdministracoes.BestFitColumns();
        MostrarLinhas();
    }

    private void MostrarLinhas()
    {
        grdLinhas.DataSource = AdministracaoEmFoco?.Linhas;
        MostrarFiliais();
    }

    private void MostrarFiliais() => grdFiliais.DataSource = LinhaEmFoco?.Filiais;

    private void btNovo_Click(object sender, EventArgs e)
    {
        // A new model keeps Codigo at its default and gets today as its in-force date; it exists
        // only in this list until saved.
        _administracoes.Add(new AdministracaoAprovacao { DataVigencia = DateTime.Today });
        grdAdministracoes.RefreshDataSource();
        viewAdministracoes.FocusedRowHandle = _administracoes.Count - 1;
        MostrarLinhas();
    }

    private void btNovaLinha_Click(object sender, EventArgs e)
    {
        if (AdministracaoEmFoco == null) return;
        // Each new approver gets an empty branch list, so the branch button can add to it and the
        // save step can read it.
        AdministracaoEmFoco.Linhas.Add(new AdministracaoAprovacaoLinha { Filiais = new List<AdministracaoAprovacaoLinhaFilial>() });
        grdLinhas.RefreshDataSource();
        viewLinhas.FocusedRowHandle = AdministracaoEmFoco.Linhas.Count - 1;
        MostrarFiliais();
    }

    private void btNovaFilial_Click(object sender, EventArgs e)
    {
        // With no approver in focus nothing is added; the grid is refreshed either way.
        LinhaEmFoco?.Filiais.Add(new AdministracaoAprovacaoLinhaFilial());
        grdFiliais.RefreshDataSource();
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.AdmAprovacaoAdd, TipoDePermissaoEnum.SomenteLeitura, true);
            // Commits any cell still being edited in the three grids into the bound objects, so
            // validation and saving see the typed values.
            viewAdministracoes.PostEditor();
            viewLinhas.PostEditor();
            viewFiliais.PostEditor();
            var administracao = AdministracaoEmFoco ?? throw new Exception("Nenhuma Administracao de Aprovação encontrada para salvar");
            // Branch names are filled from the codes picked in the combo before validating, e.g.
            // code 3 takes the name of active branch 3.
            administracao.Linhas.SelectMany(l => l.Filiais).ToList()
                .ForEach(f => f.FilialNome = _filiais.FirstOrDefault(x => x.Codigo == f.FilialCodigo)?.NomeDaFilial);
            _validador.ValidateAndThrow(administracao);
            _servicoAdministracaoAprovacao.Salvar(administracao);
            Listar();
            ShowSucessfullMessage("Administração de aprovação salva com sucesso!");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.AdmAprovacaoRemove, TipoDePermissaoEnum.SomenteLeitura, true);
            var administracao = AdministracaoEmFoco ?? throw new Exception("Nenhuma Administracao de Aprovação foi selecionada para remover");
            if (MessageBox("Deseja remover a administração de aprovação selecionada?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // A model with Codigo 0 was never saved, so there is nothing to delete; the reload
            // below drops it from the list.
            if (administracao.Codigo != 0)
                _servicoAdministracaoAprovacao.RemoverPor(administracao.Codigo);
            Listar();
            ShowSucessfullMessage("Administração de aprovação removida com sucesso!");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
