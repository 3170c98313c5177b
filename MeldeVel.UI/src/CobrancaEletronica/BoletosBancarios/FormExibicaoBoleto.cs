/*
 * Shows a caller-supplied list of bank collection slips in a grid and lets the user confirm with
 * Ok or back out with Cancel. From the focused row it can also open the slip's history dialog or
 * jump to the linked business partner, receivable or source document. The constructor stores every
 * dependency, builds the controls, then runs PreparaTela: title, lookup lists, grid formatting,
 * grid binding. Most injected services are never used here directly; they are held only to be
 * passed on to FormBoletoCobrancaHistorico. Every navigation handler except the history one first
 * checks that the slip's company uses the same database as the logged-in company.
 */
#region

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Button = Nampula.UI.Button;
using DataGrid = Nampula.UI.DataGrid;
using Form = Nampula.UI.Form;
using GroupBox = Nampula.UI.GroupBox;

#endregion

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios;

public partial class FormExibicaoBoleto : Form
{
    /// <summary>
    /// The caller's list, bound to the grid as its DataSource without being copied, so the grid and
    /// the caller work on the same instance.
    /// </summary>
    private readonly List<BoletoDeCobranca>                                                              _boletosBancarios;
    private readonly IPermissao                                                                          _permissao;
    private readonly string                                                                              _titulo;
    private readonly string                                                                              _descricao;
    private readonly ITodasAsBoletoDeCobrancaSituacao                                                    _todasAsBoletoDeCobrancaSituacao;
    private readonly ITodosOsBoletoDeCobrancaHistorico                                                   _todosOsBoletoDeCobrancaHistorico;
    /// <summary>
    /// This and the next three lookup lists stay null until CarregarDadosAuxiliares runs, which
    /// PreparaTela does before formatting and binding the grid.
    /// </summary>
    private          List<BaseParaEnumerador<ModalidadeDeBoletoEnum>>                                    _modalidades;
    private          List<BoletoDeCobrancaSituacao>                                                      _situacoesBoleto;
    private          List<BaseParaEnumerador<StatusDeBoletoEnum>>                                        _statusDeBoleto;
    private          List<BaseParaEnumerador<TipoDeDocumentoDeBoletoEnum>>                               _tipoDeDocumentoDeBoleto;
    private          IServicoDeEmpresaLocal                                                              _servicoDeEmpresaLocal;
    private readonly ITodosOsEnumeradores                                                                _todosOsEnumeradores;
    private readonly IServicoDeArquivoCobranca                                                           _servicoDeArquivoCobranca;
    private readonly IServicoDeSboCentroDeCusto                                                          _servicoDeSboCentroDeCusto;
    private readonly ITodosOsContratoBancarioLayoutCustomizado                                           _todosOsContratoBancarioLayoutCustomizado;
    private readonly IServicoDeContaCorrente                                                             _servicoDeContaCorrente;
    private readonly ITodosOsCorrespondenteBancario                                                      _todosOsCorrespondenteBancario;
    private readonly IServicoCustodiaCheque                                                              _servicoCustodiaCheque;
    private readonly IServicoApiDeRegistroDeBoletoOnline                                                 _servicoApiDeRegistroDeBoletoOnline;
    private readonly ITodasListaDeSelecao<SboProjeto>                                                    _todasListaDeSelecaoSboProjeto;
    private readonly ITodasListaDeSelecao<FormaDePagamento>                                              _todasListaDeSelecaoFormaDePagamento;
    private readonly ITodasListaDeSelecao<EmpresaLocal>                                                  _todasListaDeSelecaoEmpresaLocal;
    private readonly ITodosOsSboItensDeFormulario                                                        _todosOsSboItensDeFormulario;
    private readonly IServicoVanOnlineApi                                                                _servicoVanOnlineApi;
    private readonly ITodasListaDeSelecao<SboItem>                                                       _todasListaDeSelecaoSboItem;
    private readonly IServicoDeBoletoDeCobranca                                                          _servicoDeBoletoDeCobranca;
    private readonly IServicoDeRemessaDeCobranca                                                         _servicoDeRemessaDeCobranca;
    private readonly IServicoDeRetornoDeCobranca                                                         _servicoDeRetornoDeCobranca;
    private readonly IServicoWebHook                                                                     _servicoWebHook;
    /// <summary>
    /// Not readonly, but assigned only in the constructor and afterwards just forwarded to the
    /// history dialog.
    /// </summary>
    private          IServicoDeContratoBancario                                                          _servicoDeContratoBancario;
    private          IEmpresaLocalLogada                                                                 _empresaLocalLogada;
    private          Button          btCancelar;
    private          Button          cmdOk;
    private          IContainer      components              = null;
    private          DataGrid        grdBoletos;
    private          GroupBox        gbMensagens;
    private          DevExpress.XtraGrid.Views.Grid.GridView ViewBoletos;
    private readonly ITodasListaDeSelecao<ContaContabilDoSap>                                            _todasListaDeSelecaoSboContaContabil;

    /// <summary>
    /// All dependencies are stored before InitializeComponent and PreparaTela, because PreparaTela
    /// reads the title, description, enumerator and situation sources. If the caller omits the last
    /// two arguments, the form gets the default window title and group box caption.
    /// </summary>
    public FormExibicaoBoleto(ITodasListaDeSelecao<ContaContabilDoSap> todasListaDeSelecaoSboContaContabil,
                              IPermissao                               permissao,
                              IServicoDeContratoBancario               servicoDeContratoBancario,
                              IServicoDeEmpresaLocal                   servicoDeEmpresaLocal,
                              ITodosOsEnumeradores                     todosOsEnumeradores,
                              IServicoDeArquivoCobranca                servicoDeArquivoCobranca,
                              IServicoDeSboCentroDeCusto               servicoDeSboCentroDeCusto,
                              ITodosOsContratoBancarioLayoutCustomizado todosOsContratoBancarioLayoutCustomizado,
                              IServicoDeContaCorrente                  servicoDeContaCorrente,
                              ITodosOsCorrespondenteBancario           todosOsCorrespondenteBancario,
                              IServicoCustodiaCheque                   servicoCustodiaCheque,
                              IServicoApiDeRegistroDeBoletoOnline      servicoApiDeRegistroDeBoletoOnline,
                              ITodasListaDeSelecao<SboProjeto>         todasListaDeSelecaoSboProjeto,
                              ITodasListaDeSelecao<FormaDePagamento>   todasListaDeSelecaoFormaDePagamento,
                              ITodasListaDeSelecao<EmpresaLocal>       todasListaDeSelecaoEmpresaLocal,
                              ITodosOsSboItensDeFormulario             todosOsSboItensDeFormulario,
                              IServicoVanOnlineApi                     servicoVanOnlineApi,
                              ITodasListaDeSelecao<SboItem>            todasListaDeSelecaoSboItem,
                              IServicoDeBoletoDeCobranca               servicoDeBoletoDeCobranca,
                              IServicoDeRemessaDeCobranca              servicoDeRemessaDeCobranca,
                              IServicoDeRetornoDeCobranca              servicoDeRetornoDeCobranca,
                              IServicoWebHook                          servicoWebHook,
                              IEmpresaLocalLogada                      empresaLocalLogada,
                              ITodasAsBoletoDeCobrancaSituacao         todasAsBoletoDeCobrancaSituacao,
                              ITodosOsBoletoDeCobrancaHistorico        todosOsBoletoDeCobrancaHistorico,
                              List<BoletoDeCobranca>                   boletosBancarios,
                              string                                   tituloTela = "Exibição Boletos",
                              string                                   descricao  = "Boletos para Envio de Email")
    {
        _todasListaDeSelecaoSboContaContabil = todasListaDeSelecaoSboContaContabil;
        _permissao                           = permissao;
        _servicoDeContratoBancario           = servicoDeContratoBancario;
        _servicoDeEmpresaLocal               = servicoDeEmpresaLocal;
        _todosOsEnumeradores                 = todosOsEnumeradores;
        _servicoDeArquivoCobranca            = servicoDeArquivoCobranca;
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
        _servicoDeRetornoDeCobranca = servicoDeRetornoDeCobranca;
        _servicoWebHook = servicoWebHook;
        _empresaLocalLogada = empresaLocalLogada;
        _todasAsBoletoDeCobrancaSituacao = todasAsBoletoDeCobrancaSituacao;
        _todosOsBoletoDeCobrancaHistorico = todosOsBoletoDeCobrancaHistorico;
        _boletosBancarios                    = boletosBancarios;
        _titulo                              = tituloTela;
        _descricao                           = descricao;


        // Must run before PreparaTela: PreencherTitulo writes gbMensagens.Text and
        // PreencherControles binds grdBoletos, and both controls are null until
        // InitializeComponent creates them.
        InitializeComponent();
        PreparaTela();
    }

    /// <summary>
    /// The order matters. The title needs the controls to exist, lookup lists load before grid
    /// formatting, and binding runs last so the formatted columns receive the data.
    /// </summary>
    private void PreparaTela()
    {
        PreencherTitulo();
        CarregarDadosAuxiliares();
        FormatarControles();
        PreencherControles();
    }

    /// <summary>
    /// Replaces the designer's window title and group box caption with the values passed to the
    /// constructor. The designer caption has a trailing space; the default description does not.
    /// </summary>
    private void PreencherTitulo()
    {
        Text           = _titulo;
        gbMensagens.Text = _descricao;
    }

    private void CarregarDadosAuxiliares()
    {
        // Reads each enumeration through the shared enumerator repository as a list of
        // BaseParaEnumerador items, while slip situations come from their own repository.
        _modalidades             = _todosOsEnumeradores.ObterTodos<ModalidadeDeBoletoEnum>();
        _situacoesBoleto         = _todasAsBoletoDeCobrancaSituacao.ObterTodos();
        _statusDeBoleto          = _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>();
        _tipoDeDocumentoDeBoleto = _todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>();
    }

    private void PreencherControles()
    {
        // Clearing the data source first makes the grid rebind even when the same list instance is
        // assigned again.
        grdBoletos.DataSource = null;
        grdBoletos.DataSource = _boletosBancarios;
        grdBoletos.RefreshDataSource();
        // ColumnAutoWidth is off in the designer, so these content-based widths are kept and the
        // grid scrolls horizontally instead of squeezing the columns.
        ViewBoletos.BestFitColumns();
    }

    private void FormatarControles()
    {
        FormatarGridBoletos();
    }

    /// <summary>
    /// Opens the history dialog for the focused slip. It uses the focused row, not the sender, so
    /// with MultiSelect on, any other selected rows are ignored.
    /// </summary>
    private void SetaLaranjaParaBoleto(object                                      sender,
                                                 DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        try
        {
            // When the grid is empty or nothing is focused, the handle is invalid and the press
            // does nothing.
            if (!ViewBoletos.IsValidRowHandle(ViewBoletos.FocusedRowHandle)) return;

            // The 'as' cast yields null for rows that are not a BoletoDeCobranca, such as group
            // rows, and the handler then quietly returns.
            var linhaGrid = ViewBoletos.GetRow(ViewBoletos.FocusedRowHandle) as BoletoDeCobranca;
            if (linhaGrid is null) return;

            // Passes every stored dependency in the same order this form received them, plus the
            // focused slip as the last argument.
            FormBoletoCobrancaHistorico f = new FormBoletoCobrancaHistorico(_todasListaDeSelecaoSboContaContabil,
                                                                            _permissao,
                                                                            _servicoDeContratoBancario,
                                                                            _servicoDeEmpresaLocal,
                                                                            _todosOsEnumeradores,
                                                                            _servicoDeArquivoCobranca,
                                                                            _servicoDeSboCentroDeCusto,
                                                                            _todosOsContratoBancarioLayoutCustomizado,
                                                                            _servicoDeContaCorrente,
                                                                            _todosOsCorrespondenteBancario,
                                                                            _servicoCustodiaCheque,
                                                                            _servicoApiDeRegistroDeBoletoOnline,
                                                                            _todasListaDeSelecaoSboProjeto,
                                                                            _todasListaDeSelecaoFormaDePagamento,
                                                                            _todasListaDeSelecaoEmpresaLocal,
                                                                            _todosOsSboItensDeFormulario,
                                                                            _servicoVanOnlineApi,
                                                                            _todasListaDeSelecaoSboItem,
                                                                            _servicoDeBoletoDeCobranca,
                                                                            _servicoDeRemessaDeCobranca,
                                                                            _servicoDeRetornoDeCobranca,
                                                                            _servicoWebHook,
                                                                            _empresaLocalLogada,
                                                                            _todasAsBoletoDeCobrancaSituacao,
                                                                            _todosOsBoletoDeCobrancaHistorico,
                                                                            linhaGrid);


            // Modal with this form as owner, so the grid stays blocked until the history dialog
            // closes.
            f.ShowDialog(this);
        }
        catch (Exception ex)
        {
            // Errors are shown in a message instead of escaping the event handler, so a failed
            // lookup or dialog does not end the form.
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Navigates to the business partner of the focused slip through the host application's
    /// linked-object mechanism.
    /// </summary>
    private void SetaLaranjaParaParceiro(object                                      sender,
                                                   DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        try
        {
            if (!ViewBoletos.IsValidRowHandle(ViewBoletos.FocusedRowHandle)) return;

            var linhaGrid = ViewBoletos.GetRow(ViewBoletos.FocusedRowHandle) as BoletoDeCobranca;
            if (linhaGrid is null) return;


            // The company is looked up by the slip's EmpresaId so its database can be compared
            // with the logged-in company's database.
            var empresa = _servicoDeEmpresaLocal.ObterPor(linhaGrid.EmpresaId);

            // If the company is unknown or sits in another database, navigation would open a
            // record in the wrong company. The thrown exception is caught below and shown to the
            // user.
            if (empresa is null || empresa.BancoDeDados != _empresaLocalLogada.BancoDeDados)
                throw new Exception("A empresa do documento não é a empresa corrente.");



            // The partner code is passed as the single value identifying the business partner to
            // open.
            var eventArgs = new LinkedButtonEventArgs { LinkedObjectType = BoLinkedObject.lf_BusinessPartner,
                                                        Values = new List<object> { linhaGrid.ParceiroCodigo } };



            // Hands the link request to the shared application instance, which performs the
            // navigation with this form as the source.
            Nampula.UI.Application.GetInstance().PeformLinkedButton(this, eventArgs);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Same flow as the partner handler, but opens the receivable using CodigoDoContasReceber.
    /// </summary>
    private void SetaLaranjaParaContasReceber(object                                      sender,
                                                 DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        try
        {
            if (!ViewBoletos.IsValidRowHandle(ViewBoletos.FocusedRowHandle)) return;

            var linhaGrid = ViewBoletos.GetRow(ViewBoletos.FocusedRowHandle) as BoletoDeCobranca;
            if (linhaGrid is null) return;


            var empresa = _servicoDeEmpresaLocal.ObterPor(linhaGrid.EmpresaId);

            if (empresa is null || empresa.BancoDeDados != _empresaLocalLogada.BancoDeDados)
                throw new Exception("A empresa do documento não é a empresa corrente.");



            // The receivable is identified by CodigoDoContasReceber, not by DocumentoId.
            var eventArgs = new LinkedButtonEventArgs { LinkedObjectType = BoLinkedObject.lf_Receipt,
                                                                            Values = new List<object> { linhaGrid.CodigoDoContasReceber } };



            Nampula.UI.Application.GetInstance().PeformLinkedButton(this, eventArgs);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Opens the source document of the focused slip. For slips built from grouped installments, it
    /// shows their installments instead.
    /// </summary>
    private void SetaLaranjaParaDocumento(object                                      sender,
                                                   DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        try
        {
            if (!ViewBoletos.IsValidRowHandle(ViewBoletos.FocusedRowHandle)) return;

            var linhaGrid = ViewBoletos.GetRow(ViewBoletos.FocusedRowHandle) as BoletoDeCobranca;
            if (linhaGrid is null) return;


            var empresa = _servicoDeEmpresaLocal.ObterPor(linhaGrid.EmpresaId);

            // The company check runs before the grouped-installment branch, so grouped slips from
            // another database are rejected too.
            if (empresa is null || empresa.BancoDeDados != _empresaLocalLogada.BancoDeDados)
                throw new Exception("A empresa do documento não é a empresa corrente.");

            // A grouped slip has no single document to link to. It opens a non-modal installment
            // window with no owner and skips the linked-object navigation.
            if (linhaGrid.ParcelasAgrupadas)
            {
                var fomr = new FormBeletoAgrupadoParcela(linhaGrid);
                fomr.Show();
                return;
            }
                
            // The slip's stored object type is cast straight to BoLinkedObject, so its numeric
            // value has to match the enum member for the wanted document kind. DocumentoId is the
            // key of that document.
            var eventArgs = new LinkedButtonEventArgs { LinkedObjectType = (BoLinkedObject) linhaGrid.TipoDoObjetoDoSap,
                                                                                Values = new List<object> { linhaGrid.DocumentoId } };



            Nampula.UI.Application.GetInstance().PeformLinkedButton(this, eventArgs);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// A caller that shows this form modally reads OK here as the signal to continue the e-mail
    /// sending process.
    /// </summary>
    private void cmdOk_Click(object sender, EventArgs e)
    {
        try
        {
            // DialogResult is set before Close so the caller sees OK once the form closes.
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Returns Cancel so a modal caller can stop the process. Closing with the window's own close
    /// button also results in Cancel.
    /// </summary>
    private void btCancelar_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// The container is disposed only when one exists. The child controls are released by
    /// base.Dispose through the Controls collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a group box holding the grid docked to fill it, plus two buttons anchored bottom-left
    /// and wired to their click handlers. SuspendLayout and BeginInit are paired with ResumeLayout
    /// and EndInit at the end, so layout and grid setup run once after all properties are set. The
    /// view allows multi-selection, hides the group panel and detail buttons, and turns off
    /// automatic column widths. Focused and selected rows share one highlight colour with black
    /// text.
    /// </summary>
    private void InitializeComponent()
    {
        gbMensagens = new GroupBox();
        grdBoletos  = new DataGrid();
        ViewBoletos = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk       = new Button();
        btCancelar  = new Button();
        gbMensagens.SuspendLayout();
        ((ISupportInitialize) grdBoletos).BeginInit();
        ((ISupportInitialize) ViewBoletos).BeginInit();
        SuspendLayout();
    
        gbMensagens.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        gbMensagens.Controls.Add(grdBoletos);
        gbMensagens.Font     = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
        gbMensagens.Location = new Point(12, 12);
        gbMensagens.Name     = "gbMensagens";
        gbMensagens.Size     = new Size(704, 317);
        gbMensagens.TabIndex = 4;
        gbMensagens.TabStop  = false;
        gbMensagens.Text     = "Boletos para Envio de Email ";
        grdBoletos.Dock                               = DockStyle.Fill;
        grdBoletos.DontSavePosition                   = false;
        
        grdBoletos.Font     = new Font("Tahoma", 7.25F);
        grdBoletos.Location = new Point(3, 18);
        grdBoletos.MainView = ViewBoletos;
        grdBoletos.Name     = "grdBoletos";
        grdBoletos.Size = new Size(698, 296);
        grdBoletos.TabIndex = 2;
        grdBoletos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        ViewBoletos});
    
        ViewBoletos.Appearance.FocusedCell.BackColor      = Color.FromArgb(244, 231, 156);
        ViewBoletos.Appearance.FocusedCell.ForeColor      = Color.Black;
        ViewBoletos.Appearance.FocusedRow.BackColor       =  Color.FromArgb(244, 231, 156);
        ViewBoletos.Appearance.FocusedRow.ForeColor       = Color.Black;
        ViewBoletos.Appearance.HideSelectionRow.BackColor = Color.FromArgb(244, 231, 156);
        ViewBoletos.Appearance.HideSelectionRow.ForeColor = Color.Black;
        ViewBoletos.Appearance.SelectedRow.BackColor      =  Color.FromArgb(244, 231, 156);
        ViewBoletos.Appearance.SelectedRow.ForeColor      = Color.Black;
        ViewBoletos.GridControl                           = grdBoletos;
        ViewBoletos.GroupPanelText                        = "Arraste as colunas aqui para poder agrupa-las";
        ViewBoletos.Name                                  = "ViewBoletos";
        ViewBoletos.OptionsSelection.EnableAppearanceFocusedCell = false;
        ViewBoletos.OptionsSelection.EnableAppearanceFocusedRow  = false;
        ViewBoletos.OptionsSelection.MultiSelect                 = true;
        ViewBoletos.OptionsView.ColumnAutoWidth                  = false;
        ViewBoletos.OptionsView.ShowDetailButtons                = false;
        ViewBoletos.OptionsView.ShowGroupPanel                   = false;
        cmdOk.Anchor     = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location   = new Point(12, 335);
        cmdOk.Name       = "cmdOk";
        cmdOk.Size       = new Size(75, 23);
        cmdOk.TabIndex   = 3;
        cmdOk.Text       = "Ok";
        cmdOk.ToolTip    = "Clique aqui para continuar o processo de envio de e-mails!";
        cmdOk.Click      += cmdOk_Click;
        
        btCancelar.Anchor     = AnchorStyles.Bottom | AnchorStyles.Left;
        btCancelar.Location   = new Point(93, 335);
        btCancelar.Name       = "btCancelar";
        btCancelar.Size       = new Size(75, 23);
        btCancelar.TabIndex   = 3;
        btCancelar.Text       = "Cancelar";
        btCancelar.ToolTip    = "Clique aqui para continuar o processo de envio de e-mails!";
        btCancelar.Click      += btCancelar_Click;

        Appearance.Options.UseFont = true;
        AutoScaleDimensions        = new SizeF(6F, 12F);
        AutoScaleMode              = AutoScaleMode.Font;
        ClientSize                 = new Size(719, 370);
        Controls.Add(gbMensagens);
        Controls.Add(btCancelar);
        Controls.Add(cmdOk);
        Name                       = "FormExibicaoBoleto";
        Text                       = "Exibição Boletos";
        gbMensagens.ResumeLayout(false);
        ((ISupportInitialize) grdBoletos).EndInit();
        ((ISupportInitialize) ViewBoletos).EndInit();
        ResumeLayout(false);
    }
}
