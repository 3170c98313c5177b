/*
 * A Windows Forms screen that lists e-mail templates and opens the editor, log and removal actions
 * for the focused row. Construction checks read permission, loads the enum lists, declares the
 * grid columns and fills the grid through the template service, filtered by the two
 * registration-date editors. Novo, Editar, Duplicar and Remover first run their own permission
 * check. They then build a FormTemplateEmailEditar from the injected services, or call Remover,
 * and reload the grid afterwards. Errors thrown inside any handler stay in its catch, which shows
 * them through ShowMessageError.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Templates;
using MeldeVel.UI.LogsCadastro;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.Emails;

/// <summary>
/// Inherits from Nampula.UI.Form, which provides the ShowMessageError, MessageBox and
/// ShowSucessfullMessage helpers the handlers call.
/// </summary>
public class FormTemplateEmailLista : Nampula.UI.Form
{
    #region Variáveis

    /// <summary>
    /// Of the services from here to _servicoDeBaixarContaAReceber, this form calls only
    /// _servicoDeTemplateEmail and _todosOsEnumeradores itself. The rest are only handed on to each
    /// FormTemplateEmailEditar it opens.
    /// </summary>
    private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
    private readonly ITodasListaDeSelecao<EmpresaLocal> _listaDeEmpresaLocal;
    private readonly MeldeVel.Dominio.CobrancaBancaria.Emails.IServicoDeEnvioDeEmail _servicoDeEnvioDeEmail;
    private readonly IServicoDeTemplateEmail _servicoDeTemplateEmail;
    private readonly IEmpresaLocalLogada _empresaLocalLogada;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly IServicoDeBaixarContaAReceber _servicoDeBaixarContaAReceber;
    /// <summary>
    /// Assigned once by CarregarDadosAuxiliares while the constructor runs.
    /// </summary>
    private List<BaseParaEnumerador<TemplateEmailTipoEnum>> _tiposDeTemplate;
    /// <summary>
    /// Passed as the code in btNovo_Click; btDuplicar_Click_1 writes a literal 0 to Codigo instead.
    /// </summary>
    private const Int32 ValorZero = 0;
    private readonly IPermissao _permissao;
    private List<BaseParaEnumerador<TemplateTipoEnvioEnum>> _tiposDeEnvio;
    /// <summary>
    /// Read only by VisualizarLog, which supplies it as the Ambiente of the log filter.
    /// </summary>
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    private readonly IServicoLogCadastro _servicoLogCadastro;

    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button btRemover;
    private Nampula.UI.Button btEditar;
    private Nampula.UI.Button btNovo;
    private Nampula.UI.Button btLimpar;
    private Nampula.UI.Button btListar;
    private Nampula.UI.EditDateTime txtCadastroDe;
    private Nampula.UI.EditDateTime txtCadastroAte;
    private Nampula.UI.StaticText staticText1;
    private Nampula.UI.StaticText lblDocDate;
    /// <summary>
    /// The grid's MainView. Rows are bound through grdtemplateEmail.DataSource, but the focused row
    /// and column fitting are read from this view.
    /// </summary>
    private DevExpress.XtraGrid.Views.Grid.GridView viewTemplateEmail;
    private Nampula.UI.DataGrid grdtemplateEmail;
    private Nampula.UI.Button btDuplicar;
    private Nampula.UI.Button buttonLog;
    private System.ComponentModel.IContainer components = null;
    #endregion

    #region Contrutores
    /// <summary>
    /// Every parameter is stored in a readonly field. The order of the assignments matters: see the
    /// constructor body.
    /// </summary>
    public FormTemplateEmailLista(
        IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
        ITodasAsTemplateDeString todasAsTemplateDeString,
        ITodasListaDeSelecao<EmpresaLocal> listaDeEmpresaLocal,
        MeldeVel.Dominio.CobrancaBancaria.Emails.IServicoDeEnvioDeEmail servicoDeEnvioDeEmail,
        IServicoDeTemplateEmail servicoDeTemplateEmail,
        IEmpresaLocalLogada empresaLocalLogada,
		IServicoDeEmpresaLocal servicoDeEmpresaLocal, ITodosOsEnumeradores todosOsEnumeradores,
        IServicoDeBaixarContaAReceber servicoDeBaixarContaAReceber,
        IPermissao permissao,
        IBancoDeDadosAddon bancoDeDadosAddon,
        IServicoLogCadastro servicoLogCadastro)
    {
        _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
        _todasAsTemplateDeString = todasAsTemplateDeString;
        _listaDeEmpresaLocal = listaDeEmpresaLocal;
        _servicoDeEnvioDeEmail = servicoDeEnvioDeEmail;
        _servicoDeTemplateEmail = servicoDeTemplateEmail;
        _empresaLocalLogada = empresaLocalLogada;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _todosOsEnumeradores = todosOsEnumeradores;
        _servicoDeBaixarContaAReceber = servicoDeBaixarContaAReceber;
		// Controls are created here, so this must come before PreparaFormulario, which formats
		// viewTemplateEmail and binds grdtemplateEmail. Calling it later would leave those fields
		// null.
		InitializeComponent();
        // _permissao is assigned just before it is first used. Moving the check above this line
        // would call through a null field.
        _permissao = permissao;
        // This check runs before PreparaFormulario, so an exception it raises stops construction
        // before any template is queried or shown.
        _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmail, TipoDePermissaoEnum.SomenteLeitura, true);
        PreparaFormulario();
        // These two fields are set after the grid is filled. Nothing in PreparaFormulario reads
        // them; only the Log button does, and it can only fire after the constructor returns.
        _bancoDeDadosAddon = bancoDeDadosAddon;
        _servicoLogCadastro = servicoLogCadastro;
    }

    #endregion

    #region Métodos de Inicialização

    /// <summary>
    /// Lookup lists are loaded first, then the grid is formatted, then it is filled with the
    /// current date filter.
    /// </summary>
    private void PreparaFormulario()
    {
        CarregarDadosAuxiliares();
        FormatarControles();
        PreencherGridTemplate();
    }

    private void FormatarControles()
    {
        FormataGridView();
    }

    private void FormataGridView()
    {
        // Columns are named by property selectors, so renaming a TemplateEmail property breaks the
        // build rather than leaving a blank column.
        viewTemplateEmail
            .DefinirColunasCom<TemplateEmail>()
            .IncluirCampo(t => t.Codigo, "Código")
            .IncluirCampo(t => t.Descricao, "Descrição")
            .IncluirCampo(t => t.TipoEnum, "Tipo")
            .IncluirCampo(t => t.TipoDeEnvioEnum, "Tipo de Envio")
            .IncluirCampo(t => t.DataCadastro, "Data de Cadastro").ComoData()
            .IncluirCampo(t => t.Inativo, "Inativo").ComoBooleano();
    }

    private void PreencherGridTemplate()
    {
        // Clearing DataSource first makes the grid drop its old rows, so the new list is bound
        // fresh even when ObterPor returns the same collection object.
        grdtemplateEmail.DataSource = null;
        FiltroTemplateEmail filtro = ObterFiltroTemplete();
        // ObterPor is overloaded. With a FiltroTemplateEmail it returns the rows bound here; with
        // an Int32 code the handlers use it to get a single TemplateEmail.
        grdtemplateEmail.DataSource = _servicoDeTemplateEmail.ObterPor(filtro);
        // ColumnAutoWidth is off in the designer, so columns are resized to their content after
        // every load.
        viewTemplateEmail.BestFitColumns();
    }

    private FiltroTemplateEmail ObterFiltroTemplete()
    {
        // Empty date editors are still read through DateTime, so a cleared filter passes the
        // editor's value for an empty date rather than null.
        return new FiltroTemplateEmail
        {
            DataCadastroDe = txtCadastroDe.DateTime,
            DataCadastroAte = txtCadastroAte.DateTime
        };
    }
    #endregion

    #region Métodos de Carregamento Dos Combos

    /// <summary>
    /// Runs before the grid is filled, so the enum lists are in place before any rows appear.
    /// </summary>
    private void CarregarDadosAuxiliares()
    {
        var todosOsEnumeradores = _todosOsEnumeradores.ObterTodos<TemplateEmailTipoEnum>();
        _tiposDeTemplate = todosOsEnumeradores;

        // A repeated call replaces both lists rather than appending to them.
        var tipoEnvio = _todosOsEnumeradores.ObterTodos<TemplateTipoEnvioEnum>();
        _tiposDeEnvio = tipoEnvio;
    }

    #endregion

    #region Eventos do Controle

    private void btNovo_Click(object sender, EventArgs e)
    {
        try
        {
            // Duplicar runs the same Novo permission check. If the check throws, the catch below
            // shows the error and no template is loaded.
            _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmailNovo, TipoDePermissaoEnum.SomenteLeitura, true);
            // Code 0 is the "new template" value: the service is asked for the template with code
            // ValorZero, and the editor gets that object rather than one built here.
            var templateEmail = _servicoDeTemplateEmail.ObterPor(ValorZero);
            // The type starts as Nenhum so the user has to pick the template type in the editor.
            templateEmail.TipoEnum = TemplateEmailTipoEnum.Nenhum;
            // All three editor-opening handlers pass the same nine services in the same order,
            // followed by the template to edit. A change to the editor's constructor has to be
            // made in all three places.
            FormTemplateEmailEditar frm = new FormTemplateEmailEditar(_servicoDeBoletoDeCobranca,
                _todasAsTemplateDeString, _listaDeEmpresaLocal, _servicoDeEnvioDeEmail, _servicoDeTemplateEmail,
                _empresaLocalLogada, _servicoDeEmpresaLocal, _todosOsEnumeradores, _servicoDeBaixarContaAReceber,
                templateEmail);
            // The list is reloaded only when the editor closes with OK; on cancel the grid keeps
            // its current rows.
            if (frm.ShowDialog(this) == DialogResult.OK)
                PreencherGridTemplate();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
    /// <summary>
    /// Re-runs the query with whatever the date editors hold now, including after Limpar has
    /// cleared them.
    /// </summary>
    private void btListar_Click(object sender, EventArgs e)
    {
        try
        {
            PreencherGridTemplate();
        }

        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
    private void btLimpar_Click(object sender, EventArgs e)
    {
        // Clearing leaves the grid empty until Listar is pressed again; the filter is not re-run
        // here.
        grdtemplateEmail.DataSource = null;
        // Setting EditValue to null empties the editors. ObterFiltroTemplete then reads them
        // through DateTime on the next listing.
        txtCadastroAte.EditValue = null;
        txtCadastroDe.EditValue = null;
    }

    /// <summary>
    /// Requires the Atualizar permission. The editor gets the template as re-read by its code, not
    /// the grid row object.
    /// </summary>
    private void btEditar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmailAtualizar, TipoDePermissaoEnum.SomenteLeitura, true);
            // If nothing is focused, the result is null. The throw below then lands in this
            // handler's catch and is shown as an error message.
            var templateEmailSelecionado = ObterTemplateEmailSelecionado();
            if (templateEmailSelecionado is null)
                throw new Exception("Nenhum Template Selecionado!");

            // The focused grid row is only what the last listing returned, so the template is read
            // again by code before editing, giving the editor current data.
            templateEmailSelecionado = _servicoDeTemplateEmail.ObterPor(templateEmailSelecionado.Codigo);
            FormTemplateEmailEditar frm = new FormTemplateEmailEditar(_servicoDeBoletoDeCobranca, 
                _todasAsTemplateDeString, _listaDeEmpresaLocal,
                _servicoDeEnvioDeEmail, _servicoDeTemplateEmail, _empresaLocalLogada, _servicoDeEmpresaLocal, _todosOsEnumeradores, _servicoDeBaixarContaAReceber, templateEmailSelecionado);
            if (frm.ShowDialog(this) == DialogResult.OK)
                PreencherGridTemplate();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    /// <summary>
    /// Returns null when no row is focused, such as on an empty or cleared grid; every caller turns
    /// that null into the "Nenhum Template Selecionado!" error.
    /// </summary>
    private TemplateEmail ObterTemplateEmailSelecionado()
        => viewTemplateEmail.GetFocusedRow() as TemplateEmail;

    /// <summary>
    /// Flow: permission check, then confirmation, then the selection check, then removal, reload
    /// and the success message. Answering No returns without touching the grid.
    /// </summary>
    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            // Remover has its own permission, separate from those for Novo and Atualizar.
            _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmailRemover, TipoDePermissaoEnum.SomenteLeitura, true);
            string mensagem = "Deseja Remover o Template Selecionado?";
            // The confirmation comes before the selection check, so a user who answers Yes with no
            // focused row still gets the "Nenhum Template Selecionado!" error.
            if (MessageBox(mensagem, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            var templateEmailSelecionado = ObterTemplateEmailSelecionado();
            if (templateEmailSelecionado is null)
                throw new Exception("Nenhum Template Selecionado!");
            // The grid is reloaded after removal so the removed row disappears; the success
            // message only shows if Remover did not throw.
            _servicoDeTemplateEmail.Remover(templateEmailSelecionado);
            // A failure while reloading, after a successful removal, still lands in the catch, and
            // in that case the success message is skipped.
            PreencherGridTemplate();
            ShowSucessfullMessage("Operação realizada com sucesso.");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    #endregion

    #region OK

    /// <summary>
    /// No confirmation and no save happen here. Every change was already handled by the editor or
    /// by Remover.
    /// </summary>
    private void cmdOk_Click(object sender, EventArgs e)
    {
        // Returning OK lets whoever opened this list tell that it was closed with the Ok button.
        DialogResult = DialogResult.OK;
        Close();
    }

    #endregion

    /// <summary>
    /// Checks the Novo permission rather than Atualizar, because the editor is given a template
    /// with code 0, like a new one.
    /// </summary>
    private void btDuplicar_Click_1(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmailNovo, TipoDePermissaoEnum.SomenteLeitura, true);
            var templateEmailSelecionado = ObterTemplateEmailSelecionado();
            if (templateEmailSelecionado is null)
                throw new Exception("Nenhum Template Selecionado!");

            // The focused row is re-read by code before Codigo and Descricao are changed below.
            // The editor therefore starts from the stored fields of the source template.
            templateEmailSelecionado = _servicoDeTemplateEmail.ObterPor(templateEmailSelecionado.Codigo);
            // Setting Codigo to 0 makes the editor receive the copy as a template with no code,
            // the same state btNovo starts from, so saving it does not touch the source record.
            templateEmailSelecionado.Codigo = 0;
            // The description is blanked so the copy has to be given its own name before it is
            // saved.
            templateEmailSelecionado.Descricao = string.Empty;
            FormTemplateEmailEditar frm = new FormTemplateEmailEditar(_servicoDeBoletoDeCobranca, 
                _todasAsTemplateDeString, _listaDeEmpresaLocal,
                _servicoDeEnvioDeEmail, _servicoDeTemplateEmail, _empresaLocalLogada, _servicoDeEmpresaLocal,
                _todosOsEnumeradores, _servicoDeBaixarContaAReceber, templateEmailSelecionado);
            // As with Novo and Editar, the grid reloads only when the editor returns OK, so a
            // cancelled duplicate leaves the list unchanged.
            if (frm.ShowDialog(this) == DialogResult.OK)
                PreencherGridTemplate();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    /// <summary>
    /// Unlike the other row actions, no permission check runs here before the log is opened.
    /// </summary>
    private void AoClicarBotaoLog(object sender, EventArgs e)
    {
        try
        {
            // Uses the same null check and message as Editar, Duplicar and Remover when no row is
            // focused.
            var templateEmailSelecionado = ObterTemplateEmailSelecionado();
            if (templateEmailSelecionado is null)
                throw new Exception("Nenhum Template Selecionado!");
            // The template is read again by code so the log title uses the stored description, not
            // the one in the grid row.
            templateEmailSelecionado = _servicoDeTemplateEmail.ObterPor(templateEmailSelecionado.Codigo);
            VisualizarLog(templateEmailSelecionado);
            // The grid is reloaded after the log window closes, so the row focus can change.
            PreencherGridTemplate();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    /// <summary>
    /// Builds a log filter for a single template and opens the log list modally over this form.
    /// </summary>
    private void VisualizarLog(TemplateEmail templateEmail)
    {
        // Classe, Objeto and Ambiente select the log entries for this template, so they have to
        // match the values used when the entries were recorded; Origem is the text shown in the
        // log screen.
        FiltroLogCadastro filtro = new()
        {
            Ambiente = _bancoDeDadosAddon.BancoDeDados,
            Classe = nameof(TemplateEmail),
            Objeto = templateEmail.Codigo.ToString(),
            Origem = $"Template Email: {templateEmail.Codigo} - {templateEmail.Descricao}"
        };

        // The filter is passed in when the log list is built, so that window opens already limited
        // to this template.
        FormLogCadastroList formLogCadastroList = new(_servicoLogCadastro, filtro);
        // ShowDialog blocks until the log window closes, which is why the caller's reload runs
        // only afterwards.
        formLogCadastroList.ShowDialog(this);
    }

    protected override void Dispose(bool disposing)
    {
        // Only the designer container is disposed here; the injected services belong to whoever
        // created this form.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        // The base class is disposed on every call, whether or not disposing is true.
        base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is designer-generated. The BeginInit and SuspendLayout calls at the top pair with the
    /// EndInit and ResumeLayout calls at the bottom, so the settings in between are applied
    /// together. Each button's Click is also wired to its handler here.
    /// </summary>
    private void InitializeComponent()
    {
        cmdOk = new Nampula.UI.Button();
        btRemover = new Nampula.UI.Button();
        btEditar = new Nampula.UI.Button();
        btNovo = new Nampula.UI.Button();
        btLimpar = new Nampula.UI.Button();
        btListar = new Nampula.UI.Button();
        txtCadastroDe = new Nampula.UI.EditDateTime();
        txtCadastroAte = new Nampula.UI.EditDateTime();
        staticText1 = new Nampula.UI.StaticText();
        lblDocDate = new Nampula.UI.StaticText();
        viewTemplateEmail = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdtemplateEmail = new Nampula.UI.DataGrid();
        btDuplicar = new Nampula.UI.Button();
        buttonLog = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)txtCadastroDe.Properties.CalendarTimeProperties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)txtCadastroDe.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)txtCadastroAte.Properties.CalendarTimeProperties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)txtCadastroAte.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viewTemplateEmail).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdtemplateEmail).BeginInit();
        SuspendLayout();
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(12, 390);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 93;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // btRemover
        // 
        btRemover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btRemover.Location = new System.Drawing.Point(556, 390);
        btRemover.Name = "btRemover";
        btRemover.Size = new System.Drawing.Size(80, 23);
        btRemover.TabIndex = 92;
        btRemover.Text = "Remover";
        btRemover.Click += btRemover_Click;
        // 
        // btEditar
        // 
        btEditar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btEditar.Location = new System.Drawing.Point(384, 390);
        btEditar.Name = "btEditar";
        btEditar.Size = new System.Drawing.Size(80, 23);
        btEditar.TabIndex = 92;
        btEditar.Text = "Editar";
        btEditar.Click += btEditar_Click;
        // 
        // btNovo
        // 
        btNovo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btNovo.Location = new System.Drawing.Point(298, 390);
        btNovo.Name = "btNovo";
        btNovo.Size = new System.Drawing.Size(80, 23);
        btNovo.TabIndex = 92;
        btNovo.Text = "Novo";
        btNovo.Click += btNovo_Click;
        // 
        // btLimpar
        // 
        btLimpar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btLimpar.Location = new System.Drawing.Point(559, 33);
        btLimpar.Name = "btLimpar";
        btLimpar.Size = new System.Drawing.Size(80, 23);
        btLimpar.TabIndex = 92;
        btLimpar.Text = "Limpar";
        btLimpar.Click += btLimpar_Click;
        // 
        // btListar
        // 
        btListar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btListar.Location = new System.Drawing.Point(559, 4);
        btListar.Name = "btListar";
        btListar.Size = new System.Drawing.Size(80, 23);
        btListar.TabIndex = 92;
        btListar.Text = "Listar";
        btListar.Click += btListar_Click;
        // 
        // txtCadastroDe
        // 
        txtCadastroDe.DataSourceInformation = null;
        txtCadastroDe.EditValue = null;
        txtCadastroDe.Location = new System.Drawing.Point(121, 7);
        txtCadastroDe.Name = "txtCadastroDe";
        txtCadastroDe.Properties.Appearance.Options.UseTextOptions = true;
        txtCadastroDe.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtCadastroDe.Properties.AppearanceDisabled.Options.UseTextOptions = true;
        txtCadastroDe.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtCadastroDe.Properties.AppearanceFocused.Options.UseTextOptions = true;
        txtCadastroDe.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtCadastroDe.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
        txtCadastroDe.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtCadastroDe.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        txtCadastroDe.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        txtCadastroDe.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
        txtCadastroDe.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
        txtCadastroDe.Properties.Mask.ShowPlaceHolders = false;
        txtCadastroDe.Properties.Mask.UseMaskAsDisplayFormat = true;
        txtCadastroDe.Size = new System.Drawing.Size(141, 20);
        txtCadastroDe.TabIndex = 97;
        // 
        // txtCadastroAte
        // 
        txtCadastroAte.DataSourceInformation = null;
        txtCadastroAte.EditValue = null;
        txtCadastroAte.Location = new System.Drawing.Point(337, 7);
        txtCadastroAte.Name = "txtCadastroAte";
        txtCadastroAte.Properties.Appearance.Options.UseTextOptions = true;
        txtCadastroAte.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtCadastroAte.Properties.AppearanceDisabled.Options.UseTextOptions = true;
        txtCadastroAte.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtCadastroAte.Properties.AppearanceFocused.Options.UseTextOptions = true;
        txtCadastroAte.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtCadastroAte.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
        txtCadastroAte.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtCadastroAte.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        txtCadastroAte.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        txtCadastroAte.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
        txtCadastroAte.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
        txtCadastroAte.Properties.Mask.ShowPlaceHolders = false;
        txtCadastroAte.Properties.Mask.UseMaskAsDisplayFormat = true;
        txtCadastroAte.Size = new System.Drawing.Size(158, 20);
        txtCadastroAte.TabIndex = 99;
        // 
        // staticText1
        // 
        staticText1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        staticText1.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
        staticText1.LinkedTo = txtCadastroAte;
        staticText1.Location = new System.Drawing.Point(268, 7);
        staticText1.Name = "staticText1";
        staticText1.Size = new System.Drawing.Size(69, 20);
        staticText1.TabIndex = 98;
        staticText1.Text = "Até";
        // 
        // lblDocDate
        // 
        lblDocDate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        lblDocDate.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
        lblDocDate.LinkedTo = txtCadastroDe;
        lblDocDate.Location = new System.Drawing.Point(5, 7);
        lblDocDate.Name = "lblDocDate";
        lblDocDate.Size = new System.Drawing.Size(116, 20);
        lblDocDate.TabIndex = 100;
        lblDocDate.Text = "Data de Cadastro";
        // 
        // viewTemplateEmail
        // 
        viewTemplateEmail.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        viewTemplateEmail.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        viewTemplateEmail.Appearance.FocusedCell.Options.UseBackColor = true;
        viewTemplateEmail.Appearance.FocusedCell.Options.UseForeColor = true;
        viewTemplateEmail.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        viewTemplateEmail.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
        viewTemplateEmail.Appearance.FocusedRow.Options.UseBackColor = true;
        viewTemplateEmail.Appearance.FocusedRow.Options.UseForeColor = true;
        viewTemplateEmail.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        viewTemplateEmail.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
        viewTemplateEmail.Appearance.HideSelectionRow.Options.UseBackColor = true;
        viewTemplateEmail.Appearance.HideSelectionRow.Options.UseForeColor = true;
        viewTemplateEmail.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        viewTemplateEmail.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
        viewTemplateEmail.Appearance.SelectedRow.Options.UseBackColor = true;
        viewTemplateEmail.Appearance.SelectedRow.Options.UseForeColor = true;
        viewTemplateEmail.GridControl = grdtemplateEmail;
        viewTemplateEmail.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
        viewTemplateEmail.Name = "viewTemplateEmail";
        viewTemplateEmail.OptionsView.ColumnAutoWidth = false;
        viewTemplateEmail.OptionsView.ShowDetailButtons = false;
        viewTemplateEmail.OptionsView.ShowGroupPanel = false;
        // 
        // grdtemplateEmail
        // 
        grdtemplateEmail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grdtemplateEmail.DontSavePosition = false;
        grdtemplateEmail.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        grdtemplateEmail.Location = new System.Drawing.Point(5, 62);
        grdtemplateEmail.MainView = viewTemplateEmail;
        grdtemplateEmail.Name = "grdtemplateEmail";
        grdtemplateEmail.Size = new System.Drawing.Size(634, 322);
        grdtemplateEmail.TabIndex = 94;
        grdtemplateEmail.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewTemplateEmail });
        // 
        // btDuplicar
        // 
        btDuplicar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btDuplicar.Location = new System.Drawing.Point(470, 390);
        btDuplicar.Name = "btDuplicar";
        btDuplicar.Size = new System.Drawing.Size(80, 23);
        btDuplicar.TabIndex = 92;
        btDuplicar.Text = "Duplicar";
        btDuplicar.Click += btDuplicar_Click_1;
        // 
        // buttonLog
        // 
        buttonLog.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        buttonLog.Location = new System.Drawing.Point(212, 390);
        buttonLog.Name = "buttonLog";
        buttonLog.Size = new System.Drawing.Size(80, 23);
        buttonLog.TabIndex = 101;
        buttonLog.Text = "Log";
        buttonLog.Click += AoClicarBotaoLog;
        // 
        // FormTemplateEmailLista
        // 
        Appearance.Options.UseFont = true;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(645, 425);
        Controls.Add(buttonLog);
        Controls.Add(txtCadastroDe);
        Controls.Add(txtCadastroAte);
        Controls.Add(staticText1);
        Controls.Add(lblDocDate);
        Controls.Add(grdtemplateEmail);
        Controls.Add(cmdOk);
        Controls.Add(btNovo);
        Controls.Add(btListar);
        Controls.Add(btDuplicar);
        Controls.Add(btEditar);
        Controls.Add(btLimpar);
        Controls.Add(btRemover);
        IconOptions.ShowIcon = false;
        Name = "FormTemplateEmailLista";
        Text = "Lista de Templates";
        ((System.ComponentModel.ISupportInitialize)txtCadastroDe.Properties.CalendarTimeProperties).EndInit();
        ((System.ComponentModel.ISupportInitialize)txtCadastroDe.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)txtCadastroAte.Properties.CalendarTimeProperties).EndInit();
        ((System.ComponentModel.ISupportInitialize)txtCadastroAte.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)viewTemplateEmail).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdtemplateEmail).EndInit();
        ResumeLayout(false);
    }
}
