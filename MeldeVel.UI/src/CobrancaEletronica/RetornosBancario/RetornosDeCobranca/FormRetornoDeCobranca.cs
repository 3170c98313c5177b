/*
 * A Windows form for bank collection return files. The constructor stores the injected services
 * and loads the enumerator lists, local companies and bank contracts. It then checks the user's
 * permission, formats the grids, wires the combo and grid events and builds the Add button menu.
 * That menu has two import paths: one reads a chosen file for the selected contract and portfolio
 * modality, the other imports everything for the selected contract. Both read
 * `_contratoSelecionado` and call the return service inside `Task.Run`. A progress form receives
 * the service's callbacks through a `Progress<T>`. Both paths end in
 * `FinalizarProcessamentosDeRetorno` with the open status.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND;
using MeldeVel.UI.Properties;
using Nampula.Framework;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Button = Nampula.UI.Button;
using CheckBox = Nampula.UI.CheckBox;
using ComboBox = Nampula.UI.ComboBox;
using DataGrid = Nampula.UI.DataGrid;
using Form = Nampula.UI.Form;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca;

public partial class FormRetornoDeCobranca : Form
{
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _todasListaDeSelecaoSboContaContabil;
    private readonly IServicoDeRetornoDeCobranca _servicoDeRetornoDeCobranca;
    private readonly IServicoWebHook _servicoWebHook;
    private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly IServicoDeArquivoCobranca _servicoDeArquivoCobranca;
    private readonly IEmpresaLocalLogada _empresaLocalLogada;
    private readonly ITodasFilialUsuario _todasFilialUsuario;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;
    private readonly ITodosOsContratoBancarioLayoutCustomizado _todosOsContratoBancarioLayoutCustomizado;
    private readonly IServicoDeContaCorrente _servicoDeContaCorrente;
    private readonly ITodosOsCorrespondenteBancario _todosOsCorrespondenteBancario;
    private readonly IServicoCustodiaCheque _servicoCustodiaCheque;
    private readonly IServicoApiDeRegistroDeBoletoOnline _servicoApiDeRegistroDeBoletoOnline;
    private readonly ITodasListaDeSelecao<SboProjeto> _todasListaDeSelecaoSboProjeto;
    private readonly ITodasListaDeSelecao<FormaDePagamento> _todasListaDeSelecaoFormaDePagamento;
    private readonly ITodasListaDeSelecao<EmpresaLocal> _todasListaDeSelecaoEmpresaLocal;
    private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
    private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
    private readonly ITodasListaDeSelecao<SboItem> _todasListaDeSelecaoSboItem;
    private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
    private readonly IServicoDeRemessaDeCobranca _servicoDeRemessaDeCobranca;
    private readonly IUsuarioConectado _usuarioConectado;
    /// <summary>
    /// Bank contracts loaded once in the constructor. Depending on
    /// `ListarTituloEContratosSomenteDaBaseLogada`, it holds either only the logged database's
    /// contracts or all of them.
    /// </summary>
    private readonly List<ContratoBancario> _contatosBancarios;
    private readonly List<BaseParaEnumerador<RetornoCobrancaStatusEnum>> _statusRetornoCobranca;
    private readonly ConfiguracaoGeral _configuracaoGeral;
    /// <summary>
    /// The only contract field that changes after construction. Both import handlers read it on the
    /// background task, so it must hold the intended contract before either runs.
    /// </summary>
    private ContratoBancario _contratoSelecionado;

    private readonly List<BaseParaEnumerador<ModalidadeDeBoletoEnum>> _modalidadeDeBoleto;
    private readonly List<EmpresaLocal> _empresasLocals;

    private readonly List<BoletoDeCobrancaSituacao> _situacaoBoleto;

    private readonly List<BaseParaEnumerador<StatusDeBoletoEnum>> _statusDeBoleto;

    private readonly List<BaseParaEnumerador<TipoDeDocumentoDeBoletoEnum>> _tipoDeDocumentoDeBoleto;
    /// <summary>
    /// True only when the general parameter asks for it and the company details have multiple
    /// branches enabled. It decides whether `PreencherFilialUsuario` loads anything.
    /// </summary>
    private readonly bool _exibirSomenteTituloFilialUsuario;
    /// <summary>
    /// These two lists are never null once the constructor has run, because
    /// `PreencherFilialUsuario` recreates them first. They stay empty when the branch flag is
    /// false.
    /// </summary>
    private List<FilialUsuario> _filiaisUsuario;
    private List<EmpresaLocal> _empresasLocalUsuario;

    private readonly IPermissao _permissao;

    private Button cmdOK;
    private Nampula.UI.TabControl tabControl1;
    private DevExpress.XtraTab.XtraTabPage tblOpened;
    private DevExpress.XtraTab.XtraTabPage tblValidated;
    private System.Windows.Forms.TabPage tabPage3;
    private DevExpress.XtraTab.XtraTabPage tblProcessed;
    private System.Windows.Forms.Panel panel1;
    private DataGrid grdOpen;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewOpen;
    private Button cmdValidade;
    private Button cmdAdd;
    private System.Windows.Forms.Panel panel2;
    private Button cmdProcess;
    private DataGrid grdValidated;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewValidated;
    private DataGrid grdOccValidated;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewOccValidated;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewOccrReason;
    private Button cmdRemove;
    private Button cmdCancelValidate;
    private ComboBox cboContrato;
    private StaticText lblContract;
    private System.Windows.Forms.Panel pnUpdate;
    private SpliContainer spliContainer1;
    private SpliContainer spliContainer2;
    private SpliContainer spliContainer3;
    private LinkedButton contractLinkedButton;
    private ComboBox cboModePortfolio;
    private StaticText staticModePortfolio;
    private DataGrid grdProcessed;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewProcessed;
    private DataGrid grdLanctos;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewAccounting;
    private DataGrid grdOccProcessed;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewOccProcessed;
    private Button cmdClear;
    private Button cmdFilter;
    private EditDateTime txtReturnDateEnd;
    private EditDateTime txtReturnDateStart;
    private StaticText staticText7;
    private StaticText staticText8;
    private System.ComponentModel.IContainer components = null;
    private StaticText staticText1;
    private ComboBox cboStatusRetorno;
    private DataGrid grdOccOpen2;
    private DevExpress.XtraGrid.Views.Grid.GridView ViewOccOpen2;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView2;

    public FormRetornoDeCobranca(
        ITodasListaDeSelecao<ContaContabilDoSap> todasListaDeSelecaoSboContaContabil,
        IPermissao permissao,
        IServicoDeContratoBancario servicoDeContratoBancario,
        IServicoDeEmpresaLocal servicoDeEmpresaLocal,
        ITodosOsEnumeradores todosOsEnumeradores,
        IServicoDeArquivoCobranca servicoDeArquivoCobranca,
        IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto,
        ITodosOsContratoBancarioLayoutCustomizado todosOsContratoBancarioLayoutCustomizado,
        IServicoDeContaCorrente servicoDeContaCorrente,
        ITodosOsCorrespondenteBancario todosOsCorrespondenteBancario,
        IServicoCustodiaCheque servicoCustodiaCheque,
        IServicoApiDeRegistroDeBoletoOnline servicoApiDeRegistroDeBoletoOnline,
        ITodasListaDeSelecao<SboProjeto> todasListaDeSelecaoSboProjeto,
        ITodasListaDeSelecao<FormaDePagamento> todasListaDeSelecaoFormaDePagamento,
        ITodasListaDeSelecao<EmpresaLocal> todasListaDeSelecaoEmpresaLocal,
        ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
        IServicoVanOnlineApi servicoVanOnlineApi,
        ITodasListaDeSelecao<SboItem> todasListaDeSelecaoSboItem,
        IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
        IServicoDeRemessaDeCobranca servicoDeRemessaDeCobranca,
        IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca,
        IServicoWebHook servicoWebHook,
        IUsuarioConectado usuarioConectado,
        IEmpresaLocalLogada empresaLocalLogada,
        ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao,
        IServicoDeConfiguracoesGerais servicoDeConfiguracoesGerais,
        ITodosOsParametrosGerais todosOsParametrosGerais,
        IDetalhesDaEmpresa detalhesDaEmpresa,
        ITodasFilialUsuario todasFilialUsuario
    )
    {
        _todasListaDeSelecaoSboContaContabil = todasListaDeSelecaoSboContaContabil;
        // The designer method creates the controls, so it has to run before the code below touches
        // `tabControl1`, the combos or the grid views.
        InitializeComponent();

        _permissao = permissao;
        _usuarioConectado = usuarioConectado;
        _empresaLocalLogada = empresaLocalLogada;
        _todasFilialUsuario = todasFilialUsuario;
        _situacaoBoleto = todasAsBoletoDeCobrancaSituacao.ObterTodos();
        _servicoDeRetornoDeCobranca = servicoDeRetornoDeCobranca;
        _servicoWebHook = servicoWebHook;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        _todosOsEnumeradores = todosOsEnumeradores;
        _servicoDeArquivoCobranca = servicoDeArquivoCobranca;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
        _todosOsContratoBancarioLayoutCustomizado = todosOsContratoBancarioLayoutCustomizado;
        _servicoDeContaCorrente = servicoDeContaCorrente;
        _todosOsCorrespondenteBancario = todosOsCorrespondenteBancario;
        _servicoCustodiaCheque = servicoCustodiaCheque;
        _servicoApiDeRegistroDeBoletoOnline = servicoApiDeRegistroDeBoletoOnline;
        _todasListaDeSelecaoSboProjeto = todasListaDeSelecaoSboProjeto;
        _todasListaDeSelecaoFormaDePagamento = todasListaDeSelecaoFormaDePagamento;
        _todasListaDeSelecaoEmpresaLocal = todasListaDeSelecaoEmpresaLocal;
        _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
        _servicoVanOnlineApi = servicoVanOnlineApi;
        _todasListaDeSelecaoSboItem = todasListaDeSelecaoSboItem;
        _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
        _servicoDeRemessaDeCobranca = servicoDeRemessaDeCobranca;
        // The general configuration is read once and kept. It is consulted below to choose which
        // contracts to load.
        _configuracaoGeral = servicoDeConfiguracoesGerais.Obter();

        _situacaoBoleto = todasAsBoletoDeCobrancaSituacao.ObterTodos();
        _statusRetornoCobranca = _todosOsEnumeradores.ObterTodos<RetornoCobrancaStatusEnum>();

        _modalidadeDeBoleto = _todosOsEnumeradores.ObterTodos<ModalidadeDeBoletoEnum>();
        _empresasLocals = _servicoDeEmpresaLocal.ObterTodas();

        _statusDeBoleto = _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>();
        _tipoDeDocumentoDeBoleto = _todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>();
        // Anchoring all four sides makes the tab control grow and shrink with the form.
        tabControl1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
        try
        {
            // With true as the last argument the permission check is expected to raise on denial.
            // The catch below then reports the error on the SAP status bar and rethrows it, so the
            // form is not created.
            _permissao.TemPermisssao(Seguranca.Ret, TipoDePermissaoEnum.Completa, true);
            // A null parameter object leaves the flag false.
            var parametroGeral = todosOsParametrosGerais.Obter();
            _exibirSomenteTituloFilialUsuario = parametroGeral != null && parametroGeral.ExibirSomenteTituloFilialUsuario;

            var DetalheDaEmpresa = detalhesDaEmpresa.Obter();
            // Example: the parameter is true but `detalhesDaEmpresa.Obter()` returns null, so the
            // flag becomes false. If both are present and both true, the flag stays true.
            _exibirSomenteTituloFilialUsuario = _exibirSomenteTituloFilialUsuario && DetalheDaEmpresa != null && DetalheDaEmpresa.MultiplasFiliaisAtivada;

            // `false` is passed to both service calls. The filtered call uses the logged company's
            // database name.
            _contatosBancarios = _configuracaoGeral.ListarTituloEContratosSomenteDaBaseLogada
                                     ? _servicoDeContratoBancario.ObterPor(_empresaLocalLogada.BancoDeDados, false)
                                     : _servicoDeContratoBancario.ObterTodos(false);

            // This runs after the branch flag is final, because the method returns early when the
            // flag is false.
            PreencherFilialUsuario();

            #region Criar DataTables para as grades

            FormatarGridRetornoAberto();

            FormatarGridRetornoValidado();

            FormatarGridRetornoProcessado();

            FormatarGridLancamentoContabil();

            FormatarGridOcorrenciaAberta();

            FormatarGridOcorrenciaValidada();

            FormatarGridOcorrenciaProcessada();

            #endregion

            #region Validar as Ações

            // The handler is subscribed before the combo is filled, so any selection change raised
            // while filling it already reaches the handler.
            cboContrato.SelectedValueChanged += cboContrato_SelectedValueChanged;
            #endregion

            #region Preencher Contratos

            PreencherComboContratos();

            PreencherComboStatus();
            #endregion

            #region Eventos da Grade

            // The focused-row handler is attached to the processed grid only. The three cell-draw
            // handlers are attached to the open, validated and processed grids.
            ViewProcessed.FocusedRowChanged += ViewProcessed_FocusedRowChanged;

            ViewOpen.CustomDrawCell += ViewOpen_CustomDrawCell;

            ViewValidated.CustomDrawCell += ViewValidated_CustomDrawCell;

            ViewProcessed.CustomDrawCell += ViewProcessed_CustomDrawCell;

            #endregion

            CriarMenusParaNovosRetornoBancario();

            InicializarFiltros();

        }
        catch (Exception e)
        {
            // Any failure above, the permission denial included, is written to the SAP status bar.
            // The rethrow then aborts construction.
            ApplicationSAP.GetInstance().StatusBar(e.Message);
            throw;
        }
    }

    /// <summary>
    /// Both lists are first replaced with empty ones, so a second call never keeps stale data. With
    /// the flag set, it loads the connected user's branches by user name and queries local
    /// companies whose branch code is in that set. Example: branches 1 and 3 give a filter of [1,
    /// 3] and the companies found, followed by the code 0 entry.
    /// </summary>
    private void PreencherFilialUsuario()
    {
        _filiaisUsuario = new List<FilialUsuario>();
        _empresasLocalUsuario = new List<EmpresaLocal>();
        if (!_exibirSomenteTituloFilialUsuario)
            return;

        _filiaisUsuario = _todasFilialUsuario.ObterPor(_usuarioConectado.UserName);

        var filtroEmpresaLocal = new Dominio.CobrancaBancaria.Empresa.Filtro.FiltroEmpresaLocal()
        {
            CodigosDeFilial = _filiaisUsuario.Select(x=>x.FilialCodigo).ToList()
        };

        _empresasLocalUsuario  = _servicoDeEmpresaLocal.ObterPor(filtroEmpresaLocal);
        // The code 0 placeholder is appended after the query, so it is present even when the query
        // returns no company.
        _empresasLocalUsuario.Add(new EmpresaLocal { Codigo = 0, NomeDaEmpresa = "Empresa sem cadastro para filtro de empresa do usuário" });
    }
    /// <summary>
    /// Builds a context menu with two entries on `cmdAdd`: one selects a file, the other imports
    /// everything.
    /// </summary>
    private void CriarMenusParaNovosRetornoBancario()
    {
        var contextMenu = new ContextMenuStrip();
        cmdAdd.ContextMenuStrip = contextMenu;
        var menuComand = cmdAdd.ContextMenuStrip;
        var itemSelecionarArquivo = menuComand.Items.Add("Selecionar Arquivo", Resources.Text);
        itemSelecionarArquivo.Click += menuItemSelecionarArquivo_Click;
        var itemImportarTodos = menuComand.Items.Add("Importar Todos", Resources.PrintPreviewHS);
        itemImportarTodos.Click += menuItemImportacaoAutomatica_Click;
        cmdAdd.ContextMenuStrip = menuComand;
        // A plain click on `cmdAdd` opens the same menu at the mouse position, so the user does
        // not need a right click.
        cmdAdd.Click += (object sender, System.EventArgs args) => { cmdAdd.ContextMenuStrip.Show(Cursor.Position); };
    }
    /// <summary>
    /// Imports returns for the selected contract without asking for a file. The outer `finally`
    /// always calls `FinalizarProcessamentosDeRetorno` with `true`, whether the import succeeded,
    /// failed or was cancelled.
    /// </summary>
    private async void menuItemImportacaoAutomatica_Click(object sender, EventArgs e)
    {
        try
        {
            try
            {
                // With `true` as the last argument, a denial is expected to raise. The outer catch
                // then reports it and no button is disabled.
                _permissao.TemPermisssao(Seguranca.RetAdd, TipoDePermissaoEnum.Completa, true);

                Cursor.Current = Cursors.WaitCursor;
                cmdValidade.Enabled = false;
                cmdRemove.Enabled = false;
                cmdAdd.Enabled = false;

                // Holds a general failure so that the progress form is closed in the `finally`
                // before the error is raised again toward the outer catch.
                Exception excessao = null;

                using var formProgresso = new FormProgressoDoRetornoAsyncTask(0)
                {
                    StartPosition = FormStartPosition.CenterScreen
                };
                formProgresso.SetCancelVisible(true);
                formProgresso.Show(this);

                // The `Progress` is created on the UI thread. The callbacks that the service makes
                // from the background task are therefore posted back to that thread before
                // `StepProgress` touches the form.
                var progress = new Progress<(int pos, int total, string msg)>(p =>
                {
                    formProgresso.StepProgress(p.pos, p.total, p.msg);
                });

                try
                {
                    await Task.Run(() =>
                    {
                        // The company is matched on the contract's `EmpresaId`. `FirstOrDefault`
                        // yields null when none matches, and that null is passed on unchanged.
                        var empresaLocal = _empresasLocals.FirstOrDefault(x => x.Codigo == _contratoSelecionado.EmpresaId);
                        _servicoDeRetornoDeCobranca.ImportacaoRetorno(_contratoSelecionado, empresaLocal, null,
                            (pos, total, msg) =>
                            {
                                ((IProgress<(int pos, int total, string msg)>)progress).Report((pos, total, msg));
                            });
                    });

                    // Reached only when the background task finished without an exception.
                    ShowSucessfullMessage(@"Operação realizada com sucesso.");
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is reported here and not rethrown, so the outer catch does not
                    // report it a second time.
                    ShowMensagemOuStatusBarMensagem(new Exception("Operação cancelada pelo usuário."));
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
                finally
                {
                    formProgresso.Close();
                }

                // Sends the stored failure to the outer catch, which shows only its message.
                if (excessao != null) throw excessao;
            }
            catch (Exception ex)
            {
                // The inner exception's message is preferred. Example: a wrapper around an inner
                // "file not found" error shows "file not found".
                var mensagemExecao = ex.InnerException?.Message ?? ex.Message;
                ShowMensagemOuStatusBarMensagem(new Exception(mensagemExecao));
            }
        }
        finally
        {
            FinalizarProcessamentosDeRetorno(RetornoCobrancaStatusEnum.Aberto, true);
        }
    }
    /// <summary>
    /// Imports one chosen file for the selected contract and modality. `retornoImportado` becomes
    /// true only after `AdicionarRetorno` completes, and the outer `finally` passes it to
    /// `FinalizarProcessamentosDeRetorno`.
    /// </summary>
    private async void menuItemSelecionarArquivo_Click(object sender, EventArgs e)
    {
        var retornoImportado = false;
        try
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.RetAdd, TipoDePermissaoEnum.Completa, true);
                // The contract is checked before the file dialog opens, so a missing contract is
                // reported without asking for a file.
                if (_contratoSelecionado is null)
                    throw new Exception(@"Não há nenhum contrato selecionado!");

                string fileName;

                using (var fileOpenDialog = new OpenFileDialog())
                {
                    // Cancelling the dialog returns at once. The outer `finally` still runs, with
                    // `retornoImportado` false.
                    if (fileOpenDialog.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    fileName = fileOpenDialog.FileName;
                }
                // The selected portfolio value is converted to an int and then to the enum. If
                // nothing is selected, `0m` gives 0 and the check below raises. Example: a
                // selected value of `2m` gives modality 2.
                var pModeId = (ModalidadeDeBoletoEnum)(cboModePortfolio.Selected?.Value ?? 0m).To<int>();
                if (pModeId == 0)
                    throw new Exception(@"Não há modalidade da carteira selecionada para o contrato selecionado!");

                // The wait cursor and the disabled buttons are set only after every check has
                // passed. An early failure therefore leaves the buttons as they were.
                Cursor.Current = Cursors.WaitCursor;
                cmdValidade.Enabled = false;
                cmdRemove.Enabled = false;
                cmdAdd.Enabled = false;

                // The same progress form as the import-all path, built with 100 where that path
                // passes 0.
                using var formProgresso = new FormProgressoDoRetornoAsyncTask(100)
                {
                    StartPosition = FormStartPosition.CenterScreen
                };
                formProgresso.SetCancelVisible(true);
                formProgresso.Show(this);

                var progress = new Progress<(int pos, int total, string msg)>(p =>
                {
                    formProgresso.StepProgress(p.pos, p.total, p.msg);
                });

                try
                {
                    await Task.Run(() =>
                    {
                        _servicoDeRetornoDeCobranca.AdicionarRetorno(_contratoSelecionado, fileName, pModeId, (pos, total, msg) =>
                        {
                            ((IProgress<(int pos, int total, string msg)>)progress).Report((pos, total, msg));
                        });
                    });

                    // Reached only if `AdicionarRetorno` returned normally. It decides the second
                    // argument of the final refresh.
                    retornoImportado = true;
                }
                catch (RetornoVendorComSegmentoAusenteException vendorException)
                {
                    formProgresso.Close();
                    ExibirTitulosComSegmentoAusente(fileName, vendorException);
                }
                catch (OperationCanceledException)
                {
                    ShowMensagemOuStatusBarMensagem(new Exception("Operação cancelada pelo usuário."));
                }
                catch (Exception ex)
                {
                    // Import errors are reported here and not rethrown. The outer catch therefore
                    // sees only failures raised before the import starts: the permission, the
                    // contract and the modality checks.
                    ShowMensagemOuStatusBarMensagem(ex);
                }
                finally
                {
                    formProgresso.Close();
                }
            }
            catch (Exception ex)
            {
                // As in the import-all path, the inner exception's message wins over the outer
                // one.
                var mensagemExecao = ex.InnerException?.Message ?? ex.Message;
                ShowMensagemOuStatusBarMensagem(new Exception(mensagemExecao));
            }
        }
        finally
        {
            FinalizarProcessamentosDeRetorno(RetornoCobrancaStatusEnum.Aberto, retornoImportado);
        }
    }
    /// <summary>
    /// Opens a modal list of the titles carried by the exception. Only the file's name is shown,
    /// without its folder; for example, "C:\ret\a.ret" is shown as "a.ret".
    /// </summary>
    private void ExibirTitulosComSegmentoAusente(string nomeDoArquivo, RetornoVendorComSegmentoAusenteException excecao)
    {
        using var formTitulosComSegmentoAusente = new FormRetornoDeCobrancaTitulosComSegmentoAusente(Path.GetFileName(nomeDoArquivo), excecao.Titulos);
        formTitulosComSegmentoAusente.ShowDialog(this);
    }

    /// <summary>
    /// Shows the standard success message only when the flag is true; otherwise it does nothing.
    /// </summary>
    private void ExibirMensagemDeSucessoSeNecessario(bool exibirMensagemDeSucesso)
    {
        if (!exibirMensagemDeSucesso) return;
        ShowSucessfullMessage("Operação realizada com sucesso.");
    }
}
