/*
 * Edits a bank contract in a form whose constructor stores its services, reloads the contract with
 * its lines unless it is being added, prepares and fills the controls, brings dependent controls
 * in line with the loaded values, and only then attaches its event handlers. The VAN part shows or
 * hides the integration fields and builds the remittance and return file names. It takes the
 * templates for the chosen VAN code, fills in the bank, branch and account, and wraps the result
 * in a remittance file name. Other handlers toggle the webhook version, the currency-related
 * accounting controls and the protest days. Others open template dialogs for the boleto
 * instructions and statement, or send the contract to the bank API for a test or credentialing.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using MeldeVel.Dominio;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.VisualBasic;
using Nampula.UI;
using SAPbobsCOM;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Label = Nampula.UI.Label;
using TabControl = Nampula.UI.TabControl;

#nullable disable
namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios;

public partial class FormContratoBancario : Form
{
    /// <summary>
    /// Starts empty; each string key maps to a list of remittance actions of the contract.
    /// </summary>
    private Dictionary<string, List<ContratoBancarioAcoesDaRemessa>> _acoesDaRemessa = new Dictionary<string, List<ContratoBancarioAcoesDaRemessa>>();
    /// <summary>
    /// Return-file filter given to a contract passed in while the form opens in add mode.
    /// </summary>
    private readonly string _defaultFilterByIdentifyReturnFiles = "*.RET;";
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// The contract comes either as an instance or through contratoId; when pMode is not add mode,
    /// the contract is always reloaded from the service.
    /// </summary>
    public FormContratoBancario(
        ITodasListaDeSelecao<ContaContabilDoSap> todasListaDeSelecaoSboContaContabil,
        MeldeVel.Dominio.AutorizacoesDeUsuario.IPermissao permissao,
        IServicoDeContratoBancario servicoDeContratoBancario,
        IServicoDeEmpresaLocal servicoDeEmpresaLocal,
        Dominio.Comum.Enumeradores.ITodosOsEnumeradores todosOsEnumeradores,
        MeldeVel.Dominio.CobrancaBancaria.Arquivos.IServicoDeArquivoCobranca servicoDeArquivoCobranca,
        MeldeVel.Dominio.Sbo.CentrosDeCusto.IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto,
        ITodosOsContratoBancarioLayoutCustomizado todosOsContratoBancarioLayoutCustomizado,
        IServicoDeContaCorrente servicoDeContaCorrente,
        ITodosOsCorrespondenteBancario todosOsCorrespondenteBancario,
        IServicoCustodiaCheque servicoCustodiaCheque,
        IServicoApiDeRegistroDeBoletoOnline servicoApiDeRegistroDeBoletoOnline,
        ITodasListaDeSelecao<SboProjeto> todasListaDeSelecaoSboProjeto,
        ITodasListaDeSelecao<Dominio.FormasDePagamento.FormaDePagamento> todasListaDeSelecaoFormaDePagamento,
        ITodasListaDeSelecao<EmpresaLocal> todasListaDeSelecaoEmpresaLocal,
        ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
        IServicoVanOnlineApi servicoVanOnlineApi,
        ITodasListaDeSelecao<Dominio.Sbo.Itens.SboItem> todasListaDeSelecaoSboItem,
        IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
        IServicoDeRemessaDeCobranca servicoDeRemessaDeCobranca,
        MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca,
        IServicoWebHook servicoWebHook,
        ContratoBancario contratoBancario = null,
        BoFormMode pMode = BoFormMode.fm_VIEW_MODE,
        int contratoId = 0)
    {
        // Runs first so every control exists before the steps below read or change it.
        InitializeComponent();
        // This service is taken from the container rather than from the constructor parameters.
        _todasAsTemplateDeString = Inicializacao.InjecaoDependenciaInfraUi.Resolve<ITodasAsTemplateDeString>(this);
        // Passed geraExcessao: true and run before any contract is loaded, so a denied read
        // permission can end construction before the service is queried.
        permissao.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.CobrancaContrato,
            MeldeVel.Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
        _todasListaDeSelecaoSboContaContabil = todasListaDeSelecaoSboContaContabil;
        _contratoBancario = contratoBancario;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _todosOsEnumeradores = todosOsEnumeradores;
        _todasAsModalidadeDeBoleto = _todosOsEnumeradores.ObterTodos<MeldeVel.Infra.Arquivos.CobrancaBancaria.ModalidadeDeBoletoEnum>();
        _todosOsStatusDeBoleto = _todosOsEnumeradores.ObterTodos<MeldeVel.Infra.Arquivos.CobrancaBancaria.StatusDeBoletoEnum>();
        _servicoDeArquivoCobranca = servicoDeArquivoCobranca;
        _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
        _servicoDeContaCorrente = servicoDeContaCorrente;
        _todosOsCorrespondenteBancario = todosOsCorrespondenteBancario;
        _servicoCustodiaCheque = servicoCustodiaCheque;
        // Set before the add-mode branch below, which tests FormMode rather than pMode.
        FormMode = pMode;
        _atualizandoLicenca = false;
        _excessaoLicencaDisparada = false;

        // Outside add mode, the passed instance is replaced by a fresh copy with lines; with no
        // instance the id is used, e.g. contratoBancario null and contratoId 42 gives ObterPor(42,
        // comLinhas: true).
        if (pMode != BoFormMode.fm_ADD_MODE)
            _contratoBancario = _servicoDeContratoBancario.ObterPor(
                _contratoBancario?.Codigo ?? contratoId, comLinhas: true);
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
        
        // A contract passed in add mode gets the Cedente modality and the default return filter
        // before the form switches to insert mode.
        if (FormMode == BoFormMode.fm_ADD_MODE)
        {
            if (_contratoBancario is not null)
            {
                _contratoBancario.ModalidadeEnum = MeldeVel.Infra.Arquivos.CobrancaBancaria.ModalidadeDeBoletoEnum.Cedente;
                _contratoBancario.FiltroIdentificarArquivoRetorno = _defaultFilterByIdentifyReturnFiles;
            }
            
            MudarFormularioParaInclusao();
        }

        // The order matters: controls are prepared and formatted, the licence menu is built, and
        // only then are they filled from the contract.
        PrepararFormulario();
        FormatarControles();
        CriarEAdicionarMenuLicencas();
        PreencherControlesDaTela();

        // Called directly with null arguments so that enabled and visible states match the filled
        // values; the handlers attached below are not yet subscribed while the controls are
        // filled.
        discountBoeEnableCheck_CheckedChanged(null, null);
        interestBoeEnableCheck_CheckedChanged(null, null);
        installmentClosedBeahaviorCombBox_SelectedIndexChanged(null, null);
        // With no contract loaded, the VAN fields stay hidden.
        MostrarEsconderIntegracaoVanApi(_contratoBancario != null && _contratoBancario.IntegracaoVanApi);
        // The cheque settings button appears only for a saved contract whose bank has a cheque
        // layout.
        MostrarEsconserConfiguracaoCheque(ContratoImplentadoCheque());
        HabilitaDesabilitaContaContbilMultaJurosDiscontos(_contratoBancario != null && _contratoBancario.NaoConsiderarConfiguracaoMoedas);
        DesabilitarJurosMensalSeNecessario();
        HabilitarDadosDeRecorrencia(_contratoBancario.ModalidadeEnum);

        // Subscriptions come after filling, so loading values into these controls fires none of
        // these handlers.
        cboLayoutBillOfExchange.SelectedValueChanged += CboLayoutBillOfExchange_SelectedValueChanged;
        cboInstallmentClosedBeahavior.SelectedValueChanged += installmentClosedBeahaviorCombBox_SelectedIndexChanged;
        cmdEditarLayout.Click += CmdEditarLayout_Click;
        chkReturnNotAccounting.Click += ChkReturnNotAccounting_Click;
        pathForImageLogoText.ButtonClick += PathForImageLogoText_ButtonClick;
        chkUseProcessAutomaticReturn.CheckStateChanged += ChkUseProcessAutomaticReturn_CheckStateChanged;
        cboLayoutReturn.EditValueChanged += CboLayoutReturn_EditValueChanged;
        chkValueInPercent.CheckStateChanged += ChkValueInPercent_CheckStateChanged;
        cboLayoutRemittance.EditValueChanged += CboLayoutRemittance_EditValueChanged;
        chkImprimirModeloFaturaComBoleto.CheckStateChanged += ChkImprimirModeloFaturaComBoleto_CheckStateChanged;
        cmdModeloFatura.Click += CmdModeloFatura_Click;
        chkGerarArquivoCsvEmailClienteRemessa.CheckStateChanged += ChkGerarArquivoCsvEmailClienteRemessa_CheckStateChanged;
        cbVersaoApi.SelectedValueChanged += CbVersaoApi_EditValueChanged;
        cbTipoAmbienteApi.SelectedValueChanged += CbTipoAmbienteApi_EditValueChanged;
        chbtDemon.Click += ChbtDemon_Click;
        chbtInstrucao.Click += ChbtInstrucao_Click;
        cbTipoProtestoNegativacao.SelectedValueChanged += CbTipoProtestoNegativacaoOnSelectedValueChanged;
        chkIntegracaoVanApi.CheckStateChanged += ChkIntegracaoVanApiOnCheckStateChanged;
        checkBoxBuscarPeloNomeExato.CheckStateChanged += ChkBuscarPeloNomeExatoOnCheckStateChanged;
        lblSugestaoNomeRemessa.Leave += LblSugestaoNomeRemessaOnLeave;
        chkHabilitarWebHook.CheckStateChanged += chkHabilitarWebHook_CheckStateChanged;
        chkNaoConsiderarConfiguracaoMoedas.CheckStateChanged += chkNaoConsiderarConfiguracaoMoedas_CheckStateChanged;
        journalEntryHistButton.Click += journalEntryHistButton_Click;
        chkBaixarCrNaContaDoRetorno.CheckStateChanged += chkBaixarCrNaContaDoRetorno_CheckStateChanged;
        cbVanApiCodigo.SelectedValueChanged += CbVanApiCodigo_EditValueChanged;
        cmdTesteBoletoApi.Click += CmdTesteBoletoApi_Click;
        cmdCredenciar.Click += CmdCredenciar_Click;

        // Runs last, after every handler is attached, and only for a contract that already exists.
        if (pMode != BoFormMode.fm_ADD_MODE)
            AtualizarFormModeParaOk();
    }

    /// <summary>
    /// Makes the suggested name editable only while exact-name search is on. Unchecking rebuilds
    /// the names from the VAN templates, which replaces any typed suggestion.
    /// </summary>
    private void ChkBuscarPeloNomeExatoOnCheckStateChanged(object sender, EventArgs e)
    {
        try
        {
            // A sender of another type ends the handler silently; the same guard is used by the
            // other handlers here.
            if (sender is not Nampula.UI.CheckBox checkBoxBuscarPeloNomeExato) return;
            lblSugestaoNomeRemessa.ReadOnly = !checkBoxBuscarPeloNomeExato.Checked;
            if(!checkBoxBuscarPeloNomeExato.Checked) preencherNomeDosArquivosVanSeNecessario(chkIntegracaoVanApi.Checked);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// With exact-name search on, the name typed in the suggestion field becomes the return file
    /// name once it is formatted with bank, branch and account.
    /// </summary>
    private void LblSugestaoNomeRemessaOnLeave(object sender, EventArgs e)
    {
        try
        {
            if(!checkBoxBuscarPeloNomeExato.Checked) return;
            if (sender is not Nampula.UI.EditText editText) return;
            lblNomeArquivoRetornoVan.Text = FormatarTemplateNomeArquivoVan(editText.Text);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// The names are rebuilt only when the integration checkbox is checked, because the called
    /// method returns at once otherwise.
    /// </summary>
    private void CbVanApiCodigo_EditValueChanged(object sender, EventArgs e)
    {
        try
        {
            if (sender is not Nampula.UI.ComboBox) return;
            preencherNomeDosArquivosVanSeNecessario(chkIntegracaoVanApi.Checked);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Returns false for no contract or an unsaved one (Codigo 0). Otherwise it is true only when
    /// the contract's BancoId matches a bank with a cheque layout.
    /// </summary>
    private bool ContratoImplentadoCheque()
    {
        if (_contratoBancario is null || _contratoBancario.Codigo == 0) return false;
        
        var bancosComLayoutCheque = _servicoCustodiaCheque.ObterBancosLayoutCheque();
        return bancosComLayoutCheque.Exists(b => _contratoBancario.BancoId == b.Id);
    }

    private void MostrarEsconserConfiguracaoCheque(bool visivel)
    {
        cmdConfiguracaoCheque.Visible = visivel;
    }

    /// <summary>
    /// Shows or hides the VAN fields to match the integration checkbox.
    /// </summary>
    private void ChkIntegracaoVanApiOnCheckStateChanged(object sender, EventArgs e)
    {
        try
        {
            if (sender is not Nampula.UI.CheckBox checkBox) return;
            MostrarEsconderIntegracaoVanApi(checkBox.Checked);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// All ten VAN controls share one visibility. The generated names are always read-only, and the
    /// suggestion stays editable only when the fields are shown and exact-name search is on.
    /// </summary>
    private void MostrarEsconderIntegracaoVanApi(bool exibir)
    {
        var comboBoxVanApiCodigo = cbVanApiCodigo;
        var labelVanApiCodigo = vanApiCodigoLb;
        var staticTextTxtSugestaoNomeRemessa = txtSugestaoNomeRemessa;
        var editTextLblSugestaoNomeRemessa = lblSugestaoNomeRemessa;
        var staticTextTxtNomeArquivoRemessaVan = txtNomeArquivoRemessaVan;
        var editTextLblNomeArquivoRemessaVan = lblNomeArquivoRemessaVan;
        var staticTextTxtNomeArquivoRetornoVan = txtNomeArquivoRetornoVan;
        var editTextLblNomeArquivoRetornoVan = lblNomeArquivoRetornoVan;
        
        chkVanApiNaoSalvarArquivoRemessaDiretorio.Visible = checkBoxBuscarPeloNomeExato.Visible = 
            editTextLblNomeArquivoRetornoVan.Visible =
            staticTextTxtNomeArquivoRetornoVan.Visible = 
            editTextLblNomeArquivoRemessaVan.Visible = 
            staticTextTxtNomeArquivoRemessaVan.Visible = 
            editTextLblSugestaoNomeRemessa.Visible = 
            staticTextTxtSugestaoNomeRemessa.Visible = 
            labelVanApiCodigo.Visible = 
            comboBoxVanApiCodigo.Visible = 
            exibir;
        lblNomeArquivoRetornoVan.ReadOnly = lblNomeArquivoRemessaVan.ReadOnly = true;
        lblSugestaoNomeRemessa.ReadOnly = !exibir || !checkBoxBuscarPeloNomeExato.Checked;

        // Showing the fields also fills the names; hiding them leaves their text as it was.
        preencherNomeDosArquivosVanSeNecessario(exibir);
    }

    /// <summary>
    /// Does nothing when integration is off. A missing selection or VAN code 0 clears all three
    /// name fields. Otherwise the VAN's templates are split: those containing "COB" serve the
    /// remittance and those containing "RCO" the return. When no template has "RCO", the return
    /// uses the remittance templates, e.g. ["X_COB"] gives X_COB for both. Only the first template
    /// of each group is passed to the suggestion service.
    /// </summary>
    public void preencherNomeDosArquivosVanSeNecessario(bool habilitaIntegracaoVan)
    {
        if (!habilitaIntegracaoVan) return;
        
        var versao = cbVanApiCodigo.Selected?.Value?.To<int>() ?? 0;
        if(versao == 0)
        {
            lblSugestaoNomeRemessa.Text = string.Empty;
            lblNomeArquivoRemessaVan.Text = string.Empty;
            lblNomeArquivoRetornoVan.Text = string.Empty;
            return ;
        }
        string agenciaDigitada = !string.IsNullOrEmpty(txtBranch.Text) ? txtBranch.Text : _contratoBancario?.Agencia;
        string contaDigitada = !string.IsNullOrEmpty(txtAccount.Text) ? txtAccount.Text : _contratoBancario?.Conta;
        var templatesDoNomeDoArquivoVan = _servicoVanOnlineApi.ObterTemplatesDoNomeDoArquivoVan(versao);
        var templatesRemessa = templatesDoNomeDoArquivoVan.Where(x=> x.Contains("COB")).ToList();
        var templatesRetorno =   templatesDoNomeDoArquivoVan.Any(x=> x.Contains("RCO")) ? 
                                 templatesDoNomeDoArquivoVan.Where(x=> x.Contains("RCO")).ToList() : templatesRemessa;
        var sugestaoVanRemessa = _servicoVanOnlineApi.ObterSugestaoDeNomeParaRemessaVan(templatesRemessa.FirstOrDefault());
        var sugestaoVanRetorno = _servicoVanOnlineApi.ObterSugestaoDeNomeParaRemessaVan(templatesRetorno.FirstOrDefault());
        // Read before any field is overwritten, so the user's typed name survives this call.
        var nomeDigitado = lblSugestaoNomeRemessa.Text;
        lblNomeArquivoRemessaVan.Text = FormatarTemplateNomeArquivoVan(sugestaoVanRemessa);
        // With exact-name search and a typed name, the return name comes from that text and the
        // suggestion is kept. Otherwise the return name comes from the suggested return template,
        // and the suggestion field gets the raw remittance suggestion.
        if (checkBoxBuscarPeloNomeExato.Checked && !string.IsNullOrWhiteSpace(nomeDigitado))
        {
            lblNomeArquivoRetornoVan.Text = FormatarTemplateNomeArquivoVan(nomeDigitado);
        }
        else
        {
            lblNomeArquivoRetornoVan.Text = FormatarTemplateNomeArquivoVan(sugestaoVanRetorno);
            lblSugestaoNomeRemessa.Text = sugestaoVanRemessa;
        }
    }

    /// <summary>
    /// Only a non-blank template is validated; a blank one still goes through filling and naming.
    /// Values typed on screen win over the saved contract. Banco keeps the part before the first
    /// hyphen, e.g. "341-7" gives "341". Agencia does the same and then drops symbols, e.g.
    /// "1234-5" gives "1234". Conta is used whole with symbols removed, and a missing value becomes
    /// an empty string.
    /// </summary>
    private string FormatarTemplateNomeArquivoVan(string template)
    {
        
        if(!string.IsNullOrWhiteSpace(template))
            _servicoVanOnlineApi.ValidarTemplateDoNomeDoArquivoVan(template);
        string agenciaDigitada = !string.IsNullOrEmpty(txtBranch.Text) ? txtBranch.Text : _contratoBancario?.Agencia;
        string contaDigitada = !string.IsNullOrEmpty(txtAccount.Text) ? txtAccount.Text : _contratoBancario?.Conta;
        var dicionario = new Dictionary<string, object>()
        {
            { "Banco", _contratoBancario?.BancoNumero?.Split('-')[0] ?? string.Empty },
            { "Agencia", agenciaDigitada?.Split('-')[0].RemovaSimbolos() ?? string.Empty  },
            { "Conta", contaDigitada?.RemovaSimbolos() ?? string.Empty },
        };

        var nomeFormatado = _todasAsTemplateDeString.ObterTemplateDaString(dicionario, template);
        
        var nomeParaNomearArquivoRemessa = ConverterSugestaoVanEmNomeArquivoRemessa(nomeFormatado);
        
        // The filled template is turned into a remittance file name object, and its final valid
        // name is returned.
        return nomeParaNomearArquivoRemessa.ObternhaUmNomeValido();
    }

    /// <summary>
    /// The remittance sequence comes from the sequence field, or 1 when it has no value; a
    /// non-numeric value makes Convert.ToInt32 throw. The file sequence is fixed at 1 and the type
    /// at InclusaoDePagamento.
    /// </summary>
    private Dominio.Pagamentos.OrdemDePagamento.Arquivos.NomeDeArquivoDeRemessa
        ConverterSugestaoVanEmNomeArquivoRemessa(string sugestaoNomeArquivo)
    {
        var nomeDeArquivoDeRemessa = new Dominio.Pagamentos.OrdemDePagamento.Arquivos.NomeDeArquivoDeRemessa()
        {
            SequenciaDaRemessa = Convert.ToInt32(txtSequencialRemittance.EditValue ?? 1),
            SequenciaDoArquivo = 1,
            TeamplateDoArquivo = sugestaoNomeArquivo,
            TipoDaRemessa = Dominio.Pagamentos.OrdemDePagamento.TipoDaOrdemDePagamentoEnum.InclusaoDePagamento
        };
        return nomeDeArquivoDeRemessa;
    }

    /// <summary>
    /// Shows the webhook version label and combo only while webhooks are enabled.
    /// </summary>
    private void chkHabilitarWebHook_CheckStateChanged(object sender, EventArgs e)
    {
        try
        {
            if (sender is not Nampula.UI.CheckBox checkBox) return;
            MostrarEsconderVersaoWebHook(checkBox.Checked);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void MostrarEsconderVersaoWebHook(bool exibir)
    {
        lbVersaoWebHook.Visible = cbVersaoWebHook.Visible = exibir;
    }

    /// <summary>
    /// Checking clears and locks both return-accounting checkboxes. Unchecking unlocks them but
    /// keeps their current value, since the expression then reduces to that value. The multa, juros
    /// and discount account fields follow the checkbox, and the vendor restrictions are applied
    /// after these changes.
    /// </summary>
    private void chkNaoConsiderarConfiguracaoMoedas_CheckStateChanged(object sender, EventArgs e)
    {
        try
        {
            if (sender is not Nampula.UI.CheckBox checkBox) return;
            
            chkReturnNotAccounting.Checked = !checkBox.Checked && chkReturnNotAccounting.Checked;
            chkReturnNotAccounting.Enabled = !checkBox.Checked;
            
            chkBaixarCrNaContaDoRetorno.Checked = !checkBox.Checked && chkBaixarCrNaContaDoRetorno.Checked;
            chkBaixarCrNaContaDoRetorno.Enabled = !checkBox.Checked;
            
            HabilitaDesabilitaContaContbilMultaJurosDiscontos(checkBox.Checked);
            ManterRestricoesDeContabilizacaoDoVendor();
            
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Despite the parameter name, this sets Enabled, not Visible, on the four account controls.
    /// </summary>
    private void HabilitaDesabilitaContaContbilMultaJurosDiscontos(bool exibir)
    {
        var editTextButtonTermDiscount =txtAccountFineInterest;
        var editTextButtonTermDiscountName =txtAccountFineInterestName;
        txtAccountStandardDiscount.Enabled =
        txtAccountStandardDiscountName.Enabled =
        editTextButtonTermDiscountName.Enabled =
        editTextButtonTermDiscount.Enabled = exibir;
    }

    /// <summary>
    /// Checked means the not-accounting option is forced on and locked; unchecked clears and
    /// unlocks it. That checkbox is then validated. This handler has no catch of its own.
    /// </summary>
    private void chkBaixarCrNaContaDoRetorno_CheckStateChanged(object sender, EventArgs e)
    {
        if (sender is not Nampula.UI.CheckBox checkBox) return;
        
        chkReturnNotAccounting.Checked = checkBox.Checked;
        chkReturnNotAccounting.Enabled = !checkBox.Checked;
        ValidaCheckBoxPostReturnAccount(chkReturnNotAccounting);
    }

    private void CbTipoProtestoNegativacaoOnSelectedValueChanged(object sender, EventArgs e)
    {
        try
        {
            // A sender other than a combo box ends the handler silently.
            if (sender is not Nampula.UI.ComboBox combobox) return;
            // An empty selection is treated as NaoProtestar, which hides the protest days.
            var tipoProtesto = (MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoProtestoNegativacaoEnum)(combobox.Selected?.Value ?? MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoProtestoNegativacaoEnum.NaoProtestar);
            MostrarEsconderDiasParaProtestoNegativacao(tipoProtesto);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void MostrarEsconderDiasParaProtestoNegativacao(MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoProtestoNegativacaoEnum tipoProtesto)
    {
        // Protest days apply only to types not in this list. No protest, stay
        // (CancelarProtestoNegativar) and negative listing (Negativar) hide the field.
        var masNaoExibir = new List<MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoProtestoNegativacaoEnum>
        {
            MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoProtestoNegativacaoEnum.NaoProtestar,
            MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoProtestoNegativacaoEnum.CancelarProtestoNegativar,
            MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoProtestoNegativacaoEnum.Negativar,
        };
        lblProtest.Visible = txtProtest.Visible = !masNaoExibir.Contains(tipoProtesto);
    }

    /// <summary>
    /// The screen is copied into the contract first, so the dialog sees unsaved edits. Cancelling
    /// changes nothing. OK writes the template to both the memo and the contract and marks the form
    /// as changed.
    /// </summary>
    private void ChbtInstrucao_Click(object sender, EventArgs e)
    {
        try
        {
            PreencherClasse();
            var historico =
                new FormContratoBancarioHistoricoDemonstrativo(_contratoBancario,
                    _contratoBancario.InstrucoesParaBoleto);

            if (historico.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;

            txtInstructionForBillOfExchangeMemo.Text = historico.Template;
            _contratoBancario.InstrucoesParaBoleto = historico.Template;
            AtualizaFormularioParaModoUpdate();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Same flow as the instruction button, applied to the statement text.
    /// </summary>
    private void ChbtDemon_Click(object sender, EventArgs e)
    {
        try
        {
            PreencherClasse();
            var historico = new FormContratoBancarioHistoricoDemonstrativo(_contratoBancario, _contratoBancario.Demonstrativo);

            if (historico.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;
            txtDemonstrative.Text = historico.Template;
            _contratoBancario.Demonstrativo = historico.Template;
            AtualizaFormularioParaModoUpdate();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// A change of environment reloads the API using the version currently selected, or null when
    /// none is selected.
    /// </summary>
    private void CbTipoAmbienteApi_EditValueChanged(object sender, EventArgs e)
    {
        try
        {
            if (sender is not Nampula.UI.ComboBox) return;
            string versao = cbVersaoApi.Selected?.Value?.ToString();
            CarregarApiSelecionada(versao);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Reloads the API settings for the newly selected version, or null when the selection is
    /// empty.
    /// </summary>
    private void CbVersaoApi_EditValueChanged(object sender, EventArgs e)
    {
        try
        {
            if (sender is not Nampula.UI.ComboBox comboBox) return;
            string versao = comboBox.Selected?.Value?.ToString();
            CarregarApiSelecionada(versao);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// The test and credential buttons differ only in the service call passed to the shared display
    /// method.
    /// </summary>
    private void CmdTesteBoletoApi_Click(object sender, EventArgs e) =>
        ExibirRetornoDaApi(() => _servicoDeContratoBancario.TestarComunicacaoBoletoOnlineApi(_contratoBancario));

    private void CmdCredenciar_Click(object sender, EventArgs e) =>
        ExibirRetornoDaApi(() => _servicoDeContratoBancario.CredenciarOnlineApi(_contratoBancario));

    /// <summary>
    /// The contract as the screen holds it goes to the bank's API; the service's answer is shown,
    /// as an error when it reports one in its text.
    /// </summary>
    private void ExibirRetornoDaApi(Func<string> chamadaDaApi)
    {
        try
        {
            // Copies the screen into the contract before the call, so unsaved edits are sent.
            PreencherClasse();
            var retorno = chamadaDaApi();
            // An error is detected only by the case-sensitive text "Erro:" in the reply. A null
            // reply throws here and is shown by the catch below, which, like the error branch,
            // passes false to the message method.
            if (retorno.Contains("Erro:")) ShowMessageError(new Exception(retorno), false);
            else ShowSucessfullMessage(retorno);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
