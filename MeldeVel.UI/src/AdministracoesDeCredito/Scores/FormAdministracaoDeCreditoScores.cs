/*
 * A WinForms screen for credit-score lookups. It lists score records in one grid and shows their
 * details in tabbed grids. It also offers a partner lookup menu and filters for risk, entity and
 * agreement. The constructor runs a fixed sequence: a permission check, then loading the lookup
 * lists, then building the controls and grids from those lists, then choosing the local company.
 * Any exception that escapes those steps is reported on the status bar and rethrown. The per-grid
 * and combo setup methods catch their own errors and only report them, so construction carries on
 * after such a failure.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FastReport;
using Nampula.DI;
using Nampula.Framework;
using Nampula.UI;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Enums;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.RelatoriosScore;
using MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Linq;

namespace MeldeVel.UI.AdministracoesDeCredito.Scores;

public partial class FormAdministracaoDeCreditoScores : Nampula.UI.Form
{
    private readonly IServicoAdministracaoCreditoScore _servicoAdministracaoCreditoScore;
    private readonly ITodasAsSerieDoParceiroDeNegocio _todasAsSerieDoParceiroDeNegocio;
    private readonly IEmpresaLocalLogada _empresaLocalLogada;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly IServicoDeConvenioAdminCredito _servicoDeConvenioAdminCredito;
    private readonly IServicoDeContaCorrenteAdminCredito _servicoDeContaCorrenteAdminCredito;
    private readonly IServicoAdminCreditoRemessa _servicoAdminCreditoRemessa;
    private readonly IServicoRelatorioScore _servicoRelatorioScore;
    private readonly ITodasListaDeSelecao<Parceiro> _todasListaDeSelecaoParceiro;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly IServicoCertificado _servicoCertificado;
    private readonly IServicoAdminCreditoLayout _servicoAdminCreditoLayout;
    /// <summary>
    /// Lookup lists filled once by CarregarDadosAuxiliares. The combo setup methods read them, so
    /// they must be loaded before PrepararTela runs.
    /// </summary>
    private List<BaseParaEnumerador<TipoRiscoCreditoEnum>> _tipoRiscoCredito;
    private List<BaseParaEnumerador<EntidadeAdminEnum>> _entidadeAdmin;
    private List<ConvenioAdminCredito> _convenioAdminCredito;
    /// <summary>
    /// Set by PreencherEmpresaLocalLogada to the company with the lowest Codigo among those whose
    /// BancoDeDados matches the logged-in database.
    /// </summary>
    private EmpresaLocal _empresaLocalSelecionada;
    private ConvenioAdminCredito _convenioSelecionado;
    private readonly ITodosOsContratoBancario _todosOsContratoBancario;
    private readonly ITodasAsFormasDePagamento _todasAsFormasDepagamento;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private List<Filial> _listaDeFiliais;
    private List<FormaDePagamento> _formasDePagamento;
    private List<ContratoBancario> _todosOsContratos;
    private List<BaseParaEnumerador<TipoDeDocumentoDeBoletoEnum>> _tiposDeDocumento;
    private readonly IPermissao _permissao;
    private IFiltroParceiroPorLimitarLinha _filtroParceiroPorLimitarLinha;
    /// <summary>
    /// Designer controls. The view fields below are the ones the Formatar methods give columns,
    /// footers and event handlers.
    /// </summary>
    private Nampula.UI.DataGrid grdParticipacoes;
    private GridView viewParticipacoes;
    private GridView gridView17;
    private DevExpress.XtraTab.XtraTabPage tbParticipacoes;
    private GridView gridView1;
    private GridView gridView2;
    private GridView gridView3;
    private GridView gridView4;
    private GridView gridView5;
    private Nampula.UI.Button cmdCadastrar;
    private Nampula.UI.EditText txtCpfCnpj;
    private Nampula.UI.StaticText staticText1;
    private Nampula.UI.Button cmdOK;
    private Nampula.UI.EditTextButton txtParceiroCodigo;
    private Nampula.UI.StaticText lbParceiro;
    private Nampula.UI.Button cmdLimpar;
    private Nampula.UI.Button cmdListar;
    private Nampula.UI.StaticText lbDataConsulta;
    private Nampula.UI.EditTextButton txtParceiroNome;
    private Nampula.UI.Button btnConsulta;
    private Nampula.UI.LinkedButton parceiroLinkeButton;
    private Nampula.UI.StaticText lblRisco;
    private Nampula.UI.SpliContainer spliContainer3;
    private Nampula.UI.DataGrid grdAdministracoesScore;
    private GridView viewAdministracoesScore;
    private Nampula.UI.StaticText lbEntidade;
    private Nampula.UI.ComboBox cboRisco;
    private Nampula.UI.ComboBox cboEntidade;
    private Nampula.UI.LinkedButton ConvenioLinkedButton;
    private Nampula.UI.ComboBox cboConvenio;
    private Nampula.UI.StaticText lblConvenio;
    private Nampula.UI.EditDateTime txtConsultaAte;
    private Nampula.UI.EditDateTime txtConsultaDe;
    private Nampula.UI.StaticText staticText7;
    private Nampula.UI.Button btnRelatorio;
    private Nampula.UI.TabControl tblScore;
    private DevExpress.XtraTab.XtraTabPage tblCadastro;
    private Nampula.UI.DataGrid grdCadastroScore;
    private GridView viewCadastroScore;
    private DevExpress.XtraTab.XtraTabPage tblCobEmAberto;
    private Nampula.UI.DataGrid grdCobEmAberto;
    private GridView viewCobEmAberto;
    private DevExpress.XtraTab.XtraTabPage tblProtesto;
    private Nampula.UI.DataGrid grdProtestosScore;
    private GridView viewProtestosScore;
    private DevExpress.XtraTab.XtraTabPage tblDebito;
    private Nampula.UI.DataGrid grdDebitoScore;
    private GridView viewDebitoScore;
    private DevExpress.XtraTab.XtraTabPage tblAtividade;
    private Nampula.UI.DataGrid grdAtividadeScore;
    private GridView viewAtividadeScore;
    private DevExpress.XtraTab.XtraTabPage tblEmpresa;
    private Nampula.UI.DataGrid grdEmpresaScore;
    private GridView viewEmpresaScore;
    private DevExpress.XtraTab.XtraTabPage tblSocio;
    private Nampula.UI.DataGrid grdSocioScore;
    private GridView viewSocioScore;
    private DevExpress.XtraTab.XtraTabPage tblEndereco;
    private Nampula.UI.DataGrid grdEnderecoScore;
    private GridView viewEnderecoScore;
    private DevExpress.XtraTab.XtraTabPage tblContato;
    private Nampula.UI.DataGrid grdContatoScore;
    private GridView viewContatoScore;
    private DevExpress.XtraTab.XtraTabPage tblUltimaConsulta;
    private Nampula.UI.DataGrid grdUltimaConsulta;
    private GridView viewUltimaConsulta;
    private DevExpress.XtraTab.XtraTabPage tbJsonDeRetorno;
    private Nampula.UI.EditMemo txtJsonDeRetorno;
    private DevExpress.XtraTab.XtraTabPage tbEmpresasAntecessoras;
    private GridView gridView6;
    private GridView gridView7;
    private GridView gridView8;
    private GridView gridView9;
    private GridView gridView10;
    private GridView gridView11;
    private GridView gridView12;
    private GridView gridView13;
    private GridView gridView14;
    private GridView gridView15;
    private Nampula.UI.DataGrid grdEmpresaAntecessora;
    private GridView viewEmpresaAntecessora;
    private DevExpress.XtraTab.XtraTabPage tbFaturamentoPositivo;
    private Nampula.UI.DataGrid grdFaturamentoPositivo;
    private GridView viewFaturamentoPositivo;
    private IContainer components = null;

    /// <summary>
    /// Receives every service through its parameters. Only the two report and selection-list
    /// services are stored before the try block; the rest are stored inside it, after
    /// InitializeComponent.
    /// </summary>
    public FormAdministracaoDeCreditoScores(IServicoAdministracaoCreditoScore servicoAdministracaoCreditoScore,
        ITodasAsSerieDoParceiroDeNegocio todasAsSerieDoParceiroDeNegocio, IPermissao permissao,
        IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito,
        IServicoDeContaCorrenteAdminCredito servicoDeContaCorrenteAdminCredito,
        IServicoAdminCreditoRemessa servicoAdminCreditoRemessa, ITodosOsEnumeradores todosOsEnumeradores, IServicoCertificado servicoCertificado, IServicoAdminCreditoLayout servicoAdminCreditoLayout,
        IEmpresaLocalLogada empresaLocalLogada, IServicoDeEmpresaLocal servicoDeEmpresaLocal, ITodosOsContratoBancario todosOsContratoBancario,
        ITodasAsFormasDePagamento todasAsFormasDepagamento, ITodasAsFiliais todasAsFiliais,IServicoRelatorioScore servicoRelatorioScore,ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro)
    {
        _servicoRelatorioScore = servicoRelatorioScore;
        _todasListaDeSelecaoParceiro = todasListaDeSelecaoParceiro;
        // Any failure while building the form, such as a missing permission, no agreement or no
        // local company, is shown on the status bar and then rethrown, so a partly initialised
        // form is never returned.
        try
        {
            // This runs first because every later step writes to controls such as cboRisco,
            // cboConvenio and the grid views.
            InitializeComponent();

            _empresaLocalLogada = empresaLocalLogada;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _todosOsContratoBancario = todosOsContratoBancario;
            _todasAsFormasDepagamento = todasAsFormasDepagamento;
            _todasAsFiliais = todasAsFiliais;

            _servicoAdministracaoCreditoScore = servicoAdministracaoCreditoScore;
            _todasAsSerieDoParceiroDeNegocio = todasAsSerieDoParceiroDeNegocio;
            _permissao = permissao;
            _servicoDeConvenioAdminCredito = servicoDeConvenioAdminCredito;
            _servicoDeContaCorrenteAdminCredito = servicoDeContaCorrenteAdminCredito;
            _servicoAdminCreditoRemessa = servicoAdminCreditoRemessa;
            _todosOsEnumeradores = todosOsEnumeradores;
            _servicoCertificado = servicoCertificado;
            _servicoAdminCreditoLayout = servicoAdminCreditoLayout;

            // The permission check comes before any data is loaded. With geraExcessao set, a
            // rejected check can end construction here without touching the services below.
            _permissao.TemPermisssao(Seguranca.AdminCredito, TipoDePermissaoEnum.Completa, geraExcessao: true);

            // This must precede PrepararTela, because FormatarComboRisco, FormatarComboEntidade
            // and FormatarComboConvenio enumerate the lists filled here. Called in the other
            // order, ForEach and Any would meet null lists.
            CarregarDadosAuxiliares();

            PrepararTela();

            // This runs last, so its "no company" exceptions surface through the catch block below
            // after the controls are already built.
            PreencherEmpresaLocalLogada();

            // The returned-JSON tab only displays text and is not meant to be edited.
            txtJsonDeRetorno.ReadOnly = true;

        }
        catch (Exception erro)
        {
            // The message goes to the status bar before the rethrow, so the user sees the reason
            // even when the caller only discards the form.
            ApplicationSAP.GetInstance().StatusBar(erro.Message);
            throw;
        }

    }
    
    /// <summary>
    /// Columns and combos are set up before the partner selection list, the lookup menu and the
    /// event subscriptions. AssinarEventos comes last, after FormatarComboConvenio has already
    /// selected the first agreement. That first selection is therefore applied through
    /// PreencherConvenioSelecionado directly, while cboConvenio_OnSelectedValueChanged only sees
    /// changes made afterwards.
    /// </summary>
    private void PrepararTela()
    {

        FormatarCampos();
        FormatarGrids();

        CriarListaDeSelecaoParaParceiroDeNegocio();
        CriarMenuParaSelecaoDeParceiro();
        AssinarEventos();
    }

    private void FormatarCampos()
    {
        FormatarComboRisco();
        FormatarComboEntidade();
        FormatarComboConvenio();
    }

    private void FormatarGrids()
    {
        FormatarGridScores();
        FormatarGridCadastro();
        FormatarGridProtesto();
        FormatarGridDebito();
        FormatarGridAtividade();
        FormatarGridEmpresa();
        FormatarGridSocio();
        FormatarGridEndereco();
        FormatarGridContato();
        FormatarGridUltimaConsulta();
        FormatarGridCobEmAberto();
        FormatarGridEmpresasAntecessoras();
        FormatarGridFaturamentoPositivo();
        FormatarGridParticipacoes();
    }

    /// <summary>
    /// Builds a two-item menu for choosing between registered and unregistered partners, and
    /// attaches it to btnConsulta.
    /// </summary>
    private void CriarMenuParaSelecaoDeParceiro()
    {

        var contextMenu = new ContextMenuStrip();
        contextMenu.Items.Add("Cadastrados", null, consultarParceiroCadastrado_Click);
        contextMenu.Items.Add("Não Cadastrados", null, consultarParceiroSemCadastro_Click);
        btnConsulta.ContextMenuStrip = contextMenu;

        // A normal click also opens the same menu at the mouse position. Both mouse buttons
        // therefore lead to the same two choices.
        btnConsulta.Click += (sender, args) =>
        {
            btnConsulta.ContextMenuStrip.Show(Cursor.Position);
        };


    }
    
    private void AssinarEventos()
    {
        cboConvenio.SelectedValueChanged += cboConvenio_OnSelectedValueChanged;
    }
    /// <summary>
    /// Loads the enum lists, bank contracts, receiving payment methods, branches and the partner
    /// line-limit filter. The filter is resolved with this form as its argument.
    /// </summary>
    private void CarregarDadosAuxiliares()
    {
        _tipoRiscoCredito = _todosOsEnumeradores.ObterTodos<TipoRiscoCreditoEnum>();
        _entidadeAdmin = _todosOsEnumeradores.ObterTodos<EntidadeAdminEnum>();
        _tiposDeDocumento = _todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>();
        _todosOsContratos = _todosOsContratoBancario.ObterTodos();
        _formasDePagamento = _todasAsFormasDepagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento);
        _listaDeFiliais = _todasAsFiliais.ObterTodas();
        _filtroParceiroPorLimitarLinha = InjecaoDependenciaInfraUi.Resolve<IFiltroParceiroPorLimitarLinha>(this);

        // Only agreements that are active and have HabilitaOnlineApi set are kept. For example, of
        // three agreements where one is inactive and one lacks the flag, a single agreement
        // reaches cboConvenio.
        _convenioAdminCredito = _servicoDeConvenioAdminCredito.ObterTodos().Where(f => !f.Inativo && f.HabilitaOnlineApi).ToList();
    }

    private void PreencherEmpresaLocalLogada()
    {
        // Companies are matched to the session by their BancoDeDados value, not by code.
        var empresaMeldevel = _servicoDeEmpresaLocal.ObterTodas().Where(c =>
            c.BancoDeDados == _empresaLocalLogada.BancoDeDados).ToList();

        // The form cannot work without a company for the current database. This exception reaches
        // the constructor's catch block, is shown on the status bar and is rethrown, so the form
        // is not created.
        if (!empresaMeldevel.Any()) throw new Exception($"Não existe empresa configurada para o banco [{_empresaLocalLogada.BancoDeDados}]");

        // When several companies share the database, the lowest code wins. For example, codes 3
        // and 1 give company 1.
        _empresaLocalSelecionada = empresaMeldevel.OrderBy(x => x.Codigo).FirstOrDefault();

        if (_empresaLocalSelecionada == null)
            throw new Exception(
                $"Nenhuma empresa local para o banco de dados [{_empresaLocalLogada.BancoDeDados}] selecionada para o usuário");
    }

    private void FormatarComboRisco()
    {
        cboRisco.ValidValues.Clear();
        _tipoRiscoCredito.ForEach(e =>
        {
            cboRisco.ValidValues.Add(e.ID.To<int>(), e.Description);
        });

        cboRisco.Select(TipoRiscoCreditoEnum.TodosOsRiscos.To<int>());
    }

    private void FormatarComboEntidade()
    {
        cboEntidade.ValidValues.Clear();
        _entidadeAdmin.ForEach(e =>
        {
            cboEntidade.ValidValues.Add(e.ID.To<int>(), e.Description);
        });

        // SPC Brasil is the entity selected by default.
        cboEntidade.Select(EntidadeAdminEnum.SpcBrasil.To<int>());
    }
    /// <summary>
    /// When the filtered list is empty, the throw happens before Clear and before
    /// PreencherConvenioSelecionado. The catch below only writes to the status bar, so construction
    /// continues and _convenioSelecionado stays unset.
    /// </summary>
    private void FormatarComboConvenio()
    {
        try
        {
            if (!_convenioAdminCredito.Any())
                throw new Exception("Não há nenhum Convênio disponível!");

            cboConvenio.ValidValues.Clear();

            _convenioAdminCredito.ForEach(c =>
            {
                cboConvenio.ValidValues.Add(c.Codigo, c.Descricao);
            });

            // The first agreement in the filtered order is preselected. The null-conditional
            // covers the empty case, although the check above already stops that case.
            cboConvenio.Select(_convenioAdminCredito.FirstOrDefault()?.Codigo);

            PreencherConvenioSelecionado();


        }
        catch (Exception erro)
        {
            ApplicationSAP.GetInstance().StatusBar(erro.Message);
        }
    }

    /// <summary>
    /// Each of the four orange-arrow handlers passes its own history identifier to
    /// ExibirHistoricoPagamentoSetaLaranja. Errors in these handlers are shown with
    /// ShowMessageError rather than on the status bar.
    /// </summary>
    private void SetaLaranjaParaCompromissosAtivos(object sender, ButtonPressedEventArgs e)
    {
        try
        {
            ExibirHistoricoPagamentoSetaLaranja(IdentificadorHistoricoPagamentoEnum.CompromissosAtivos);
        }
        catch (Exception erro)
        {

            ShowMessageError(erro);
        }
    }

    private void SetaLaranjaParaContratosAtivos(object sender, ButtonPressedEventArgs e)
    {
        try
        {
            ExibirHistoricoPagamentoSetaLaranja(IdentificadorHistoricoPagamentoEnum.ContratosAtivos);
        }
        catch (Exception erro)
        {
            ShowMessageError(erro);
        }
    }

    private void SetaLaranjaParaPontualidadeDePagamentos(object sender, ButtonPressedEventArgs e)
    {
        try
        {
            ExibirHistoricoPagamentoSetaLaranja(IdentificadorHistoricoPagamentoEnum.PontualidadeDePagamentos);
        }
        catch (Exception erro)
        {
            ShowMessageError(erro);
        }
    }
    private void SetaLaranjaParaVencimentosAbertos(object sender, ButtonPressedEventArgs e)
    {
        try
        {
            ExibirHistoricoPagamentoSetaLaranja(IdentificadorHistoricoPagamentoEnum.VencimentosAbertos);
        }
        catch (Exception erro)
        {
            ShowMessageError(erro);
        }
    }
    /// <summary>
    /// Opens a modal history window for the focused score row, titled with the identifier's
    /// description.
    /// </summary>
    private void ExibirHistoricoPagamentoSetaLaranja(IdentificadorHistoricoPagamentoEnum identificador)
    {

        // The "as" cast yields null when no row is focused or the row is of another type, and that
        // null is passed on to HistoricoPagamentoForm unchanged.
        var administracaoSelecionada = viewAdministracoesScore.GetFocusedRow() as AdministracaoCreditoScore;
        var frm = new HistoricoPagamentoForm(administracaoSelecionada, identificador, _servicoAdministracaoCreditoScore)
        {
            Text = $"Detalhes {identificador.GetDescription()}"
        };
        frm.ShowDialog(this);
    }
    /// <summary>
    /// Masks only the ParceiroDocumento column and leaves rows whose ListSourceRowIndex is
    /// int.MinValue untouched. After RemovaSimbolos, an 11-digit value gets the CPF mask:
    /// 12345678901 becomes 123.456.789-01. Any other length gets the CNPJ mask: 12345678000195
    /// becomes 12.345.678/0001-95.
    /// </summary>
    private static void viewAdministracoesScore_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName != "ParceiroDocumento" || e.ListSourceRowIndex == int.MinValue) return;

        var valorDocumento = e.Value?.ToString().RemovaSimbolos();

        if (string.IsNullOrEmpty(valorDocumento)) return;

        // A value that does not parse leaves valor at 0, so the raw text is shown as is. An
        // all-zero document such as 00000000000 also keeps its raw text.
        long.TryParse(valorDocumento, out var valor);

        if ((decimal)valor == 0)
        {
            return;
        }

        if (valorDocumento.Length == 11)
        {
            string cpfFormatado = $@"{Convert.ToUInt64(valorDocumento):000\.000\.000-00}";
            e.DisplayText = cpfFormatado;
        }
        else
            e.DisplayText = $@"{Convert.ToUInt64(valorDocumento):00\.000\.000/0000-00}";
    }
    
    /// <summary>
    /// Sets up the protests grid with a summed Valor column in the footer. A failure here is only
    /// reported on the status bar and does not stop the constructor.
    /// </summary>
    private void FormatarGridProtesto()
    {
        try
        {
            // In the DefinirColunasCom chain, ComoDecimal, ExibirRodape and SomarNoRodape follow
            // IncluirCampo for Valor. Each IncluirCampo call adds one column with the given
            // caption.
            viewProtestosScore
                .DefinirColunasCom<AdministracaoCreditoScoreProtesto>()
                .IncluirCampo(p => p.Data, "Data do Protesto")
                .IncluirCampo(p => p.Valor, "Valor")
                .ComoDecimal(2)
                .ExibirRodape()
                .SomarNoRodape()
                .IncluirCampo(p => p.Cidade, "Cidade")
                .IncluirCampo(p => p.Uf, "UF")
                .IncluirCampo(p => p.Cartorio, "Cartório");

            // The footer is also switched on directly on the view, so the Valor sum and the count
            // below have a row to show in.
            viewProtestosScore.OptionsView.ShowFooter = true;
            // The field name is passed as text and must match the property name Data. Renaming the
            // property without updating this string would detach the count from its column.
            AddCountSummary(viewProtestosScore, "Data");


            // Each grid formatted in this code gets the same PreencherMenuDeImportacao call after
            // its columns exist.
            PreencherMenuDeImportacao(viewProtestosScore);

        }
        catch (Exception e)
        {
            ApplicationSAP.GetInstance().StatusBar(e.Message);
        }
    }

    /// <summary>
    /// The scores grid: one row per lookup; the focused row fills the detail grids and the
    /// partner's document shows with its CPF/CNPJ mask.
    /// </summary>
    private void FormatarGridScores()
    {
        try
        {
            // Codigo and DataConsulta come first, with the consultation shown as date and time.
            // Limite de Crédito is shown with two decimals.
            viewAdministracoesScore.DefinirColunasCom<AdministracaoCreditoScore>()
                .IncluirCampo(p => p.Codigo, "Código")
                .IncluirCampo(p => p.DataConsulta, "Data da Consulta")
                .ComoDataHora()
                .IncluirCampo(p => p.ParceiroCodigo, "Parceiro")
                .IncluirCampo(p => p.ParceiroNome, "Nome")
                .IncluirCampo(p => p.ParceiroDocumento, "CPF / CNPJ")
                .IncluirCampo(p => p.ScorePontos, "Score")
                .IncluirCampo(p => p.Classe, "Classe")
                .IncluirCampo(p => p.RiscoCreditoDescricao, "Risco")
                .IncluirCampo(p => p.ScoreLimiteDeCredito, "Limite de Crédito")
                .ComoDecimal(2)
                .IncluirCampo(p => p.MensagemLimiteDeCredito, "Mensagem do Limite")
                .IncluirCampo(p => p.Protocolo, "Protocolo")
                .IncluirCampo(p => p.Usuario, "Usuário");

            // Both handlers are attached only after the columns exist. The display-text handler
            // matches on the field name ParceiroDocumento, which is the property included above.
            viewAdministracoesScore.CustomColumnDisplayText += viewAdministracoesScore_CustomColumnDisplayText;
            viewAdministracoesScore.FocusedRowChanged += ViewAdministracoesScoreOnFocusedRowChanged;

            PreencherMenuDeImportacao(viewAdministracoesScore);
        }
        catch (Exception e)
        {
            ApplicationSAP.GetInstance().StatusBar(e.Message);
        }
    }

    /// <summary>
    /// The open charges of the partner; the arrow on the document opens it in SAP.
    /// </summary>
    private void FormatarGridCobEmAberto()
    {
        try
        {
            // Only the DocumentoId column gets an orange-arrow button, wired to
            // CriarSetaLaranjaParaDocumento. The two date columns show dates without time.
            viewCobEmAberto.DefinirColunasCom<AdministracaoCreditoScoreCobrancaEmAberto>()
                .IncluirCampo(p => p.FilialDescricao, "Filial")
                .IncluirCampo(p => p.TipoDocumentoDescricao, "Tipo do Documento")
                .IncluirCampo(p => p.DocumentoId, "Documento")
                .ComSetaLaranja(new ButtonPressedEventHandler(CriarSetaLaranjaParaDocumento))
                .IncluirCampo(p => p.ParcelaId, "Parcela")
                .IncluirCampo(p => p.DataDocumento, "Data do Documento")
                .ComoData()
                .IncluirCampo(p => p.DataVencimento, "Data do Vencimento")
                .ComoData()
                .IncluirCampo(p => p.DiasAtraso, "Dias em Atraso")
                .IncluirCampo(p => p.FormaPagamentoDescricao, "Forma de Pagamento")
                .IncluirCampo(p => p.ContratoDescricao, "Contrato")
                .IncluirCampo(p => p.NossoNumero, "Nosso Número")
                .IncluirCampo(p => p.SaldoParcela, "Saldo")
                .ComoDecimal(2)
                .ExibirRodape()
                .SomarNoRodape();

            viewCobEmAberto.OptionsView.ShowFooter = true;
            // The footer count is tied to FilialDescricao by name, the first column of this grid,
            // while the Saldo column carries the sum.
            AddCountSummary(viewCobEmAberto, "FilialDescricao");

            PreencherMenuDeImportacao(viewCobEmAberto);
        }
        catch (Exception e)
        {
            // As with the other grids, an error here leaves this grid partly configured and only
            // reports it on the status bar.
            ApplicationSAP.GetInstance().StatusBar(e.Message);
        }
    }
}
