/*
 * Handles the bank-integration part of the contract screen: credential and connectivity buttons
 * for the online payment and DDA APIs, the VAN file-name fields, and show/hide rules for dependent
 * controls. Each button handler first calls PreencherClasse to move screen values into
 * _contratoBancarioDePagamento, then passes that field to a service. A returned string containing
 * "Erro:" is treated as a failure. VAN file names come from
 * preencherNomeDosArquivosVanSeNecessario, which loads the templates for the selected VAN code and
 * picks them by the substrings PAG, RPG and DDA. FormatarTemplateNomeArquivoVan then fills each
 * template with bank, branch and account. AssinarEventosControles attaches only the handlers it
 * lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.Framework;
using Nampula.UI;
using CheckBox = Nampula.UI.CheckBox;

namespace MeldeVel.UI.Pagamentos
{
  public partial class ContratosBancariosForm : Nampula.UI.Form
  {
    /// <summary>
    /// Asks the payment service to credential the contract. It then saves the contract whatever the
    /// result text was: it inserts in add mode, updates in update or edit mode, and finally reloads
    /// the list and reopens the contract in edit mode.
    /// </summary>
    private void CmdCredenciamentoApi_Click(object sender, EventArgs e)
    {
      try
      {
        PreencherClasse();
        var credenciamentoPagamentoOnlineApi = _servicoPagamentoOnline.CredenciamentoPagamentoOnlineApi(_contratoBancarioDePagamento);

        // The service reports failure as text rather than by throwing. A result such as "Erro:
        // ..." is wrapped in an Exception only so that it goes through the usual error dialog.
        if (credenciamentoPagamentoOnlineApi.Contains("Erro:"))
          ShowMessageError(new Exception(credenciamentoPagamentoOnlineApi), false);
        else
          ShowSucessfullMessage(credenciamentoPagamentoOnlineApi);


        // The same result string may be an authorization URL. It is opened only when
        // ehUmaUrlValida accepts it, so plain success or error text is never sent to the shell.
        AbrirUrlNoNavagadorCasoNecessario(credenciamentoPagamentoOnlineApi);

        if (FormMode == BoFormMode.fm_ADD_MODE)
        {
          _servicoDoContrato.Incluir(_contratoBancarioDePagamento);
        }

        var boFormModeEhDeAtualizacao = (FormMode == BoFormMode.fm_UPDATE_MODE) || (FormMode == BoFormMode.fm_EDIT_MODE);

        if (boFormModeEhDeAtualizacao)
          _servicoDoContrato.Atualizar(_contratoBancarioDePagamento);

        // The value from Copy2 is taken before PreencheContratoBancario reloads the form's data.
        // That value, not the field, is what gets focused and shown, which moves the form out of
        // add mode after the insert.
        var contratoAuxiliar = _contratoBancarioDePagamento.Copy2();
        PreencheContratoBancario();
        FocarNoContrato(contratoAuxiliar);
        ExibirContrato(contratoAuxiliar, BoFormMode.fm_EDIT_MODE);
      }
      catch (Exception ex)
      {
        ShowMessageError(ex, false);
      }
    }

    /// <summary>
    /// The success message is modal-style feedback shown before the browser starts. UseShellExecute
    /// = true makes Process.Start hand the URL to the system's default handler instead of trying to
    /// run it as a program.
    /// </summary>
    private void AbrirUrlNoNavagadorCasoNecessario(string urlCredenciamento)
    {
      if (!ehUmaUrlValida(urlCredenciamento))
        return;

      ShowSucessfullMessage("Você será redirecionado para da permissão ao Banplus no seu Banco!");

      Process.Start(new ProcessStartInfo(urlCredenciamento)
      {
        UseShellExecute = true
      });
    }

    private bool ehUmaUrlValida(string url)
    {
      if (!url.StartsWith("http"))
        return false;

      return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

    }



    /// <summary>
    /// Same error-text convention as the payment credential. Unlike the payment button, this one
    /// neither saves nor reloads the contract.
    /// </summary>
    private void CmdCredenciamentoDdaAPI_Click(object sender, EventArgs e)
    {
      try
      {
        PreencherClasse();
        var credenciamentoDdaOnlineApi = _servicoDeDda.CredenciamentoDdaOnlineApi(_contratoBancarioDePagamento);

        if (credenciamentoDdaOnlineApi.Contains("Erro:"))
          ShowMessageError(new Exception(credenciamentoDdaOnlineApi), false);
        else
          ShowSucessfullMessage(credenciamentoDdaOnlineApi);

        AbrirUrlNoNavagadorCasoNecessario(credenciamentoDdaOnlineApi);

      }
      catch (Exception ex)
      {
        ShowMessageError(ex, false);
      }
    }

    /// <summary>
    /// Without a bank code the combo is left as it was. Both ValidValues and Properties.Items are
    /// cleared before refilling so repeated calls do not stack entries.
    /// </summary>
    private void PreencherComboVersaoWebHookSeNecessario()
    {
      if (String.IsNullOrEmpty(_contratoBancarioDePagamento?.CodigoDoBanco))
        return;

      cbVersaoWebHook.ValidValues.Clear();
      cbVersaoWebHook.Properties.Items.Clear();

      // The "0" entry is always added first, so a contract with no webhook version, or a bank with
      // no webhooks, still has an item to select.
      cbVersaoWebHook.ValidValues.Add("0", "Nao informado");

      var webHooks = _servicoWebHook.ObterTodosPor(_contratoBancarioDePagamento?.CodigoDoBanco, TipoWebHookEnum.Pagamento);

      if (webHooks.Any())
      {
        foreach (var webHook in webHooks)
        {
          cbVersaoWebHook.ValidValues.Add(webHook.CodigoApi, webHook.DescricaoApi);
        }
      }


      // A null ApiWebHookVersao falls back to "0", the placeholder added above.
      cbVersaoWebHook.Select(_contratoBancarioDePagamento?.ApiWebHookVersao ?? "0");
    }

    /// <summary>
    /// Fills the combo with every value of the enum, using the ID converted to int as key and
    /// Description as text. It also enables itemDeFormularioCombo only when a parameter is selected
    /// and its DefinirItemDeFormulario flag is set.
    /// </summary>
    private void PreencherTipoValidacaoInscricaoTitularNoBanco()
    {
      var itemEnumeradores = _todosOsEnumeradores
        .ObterTodos<EnumTipoValidacaoInscricsoTitularNoBanco>()
        .ToList();

      cbTipoValidacaoInscricaoTitularNoBanco.Properties.Items.Clear();
      cbTipoValidacaoInscricaoTitularNoBanco.PreencherComboCom(itemEnumeradores, c => c.ID.To<int>(),
        c => c.Description);

      itemDeFormularioCombo.Enabled = (_parametroSelecionado != null && _parametroSelecionado.DefinirItemDeFormulario);
    }

    private void ChkRestringirfilial_CheckedChanged(object sender, EventArgs e)
    {
      if (!(sender is CheckBox self)) return;

      cmdDefinirFiliais.Visible = self.Checked;
    }


    private void ChkIntegracaoVanApi_CheckStateChanged(object sender, EventArgs e)
    {
      try
      {
        if (!(sender is CheckBox self)) return;

        MostrarEsconderIntegracaoVanApi(self.Checked);

      }
      catch (Exception ex)
      {
        ShowMessageError(ex, false);
      }
    }

    /// <summary>
    /// All VAN controls share one visibility flag. The three computed name fields are always
    /// read-only. The two template fields are editable only when VAN is shown and their own "por
    /// nome configurado" checkbox is checked.
    /// </summary>
    private void MostrarEsconderIntegracaoVanApi(bool exibir)
    {
      cbVanApiCodigo.Visible = vanApiCodigoLb.Visible
                                           = chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.Visible
                                           = txtNomeArquivoRemessaVan.Visible
                                           = txtSugestaoNomeRemessa.Visible
                                           = lblSugestaoNomeRemessa.Visible
                                           = txtNomeArquivoRemessaVan.Visible
                                           = lblNomeArquivoRemessaVan.Visible
                                           = txtNomeArquivoRetornoVan.Visible
                                           = lblNomeArquivoRetornoVan.Visible
                                           = txtNomeArquivosVanDda.Visible
                                           = lblNomeArquivosVanDda.Visible
                                           = chkBuscarArquivoRetornoDdaPorNomeConfigurado.Visible
                                           = txtTemplateNomeArquivoRetornoDdaVan.Visible
                                           = lblTemplateNomeArquivoRetornoDdaVan.Visible
                                           = chkVanApiNaoSalvarArquivoRemessaDiretorio.Visible = exibir;



      lblNomeArquivoRemessaVan.ReadOnly = lblNomeArquivoRetornoVan.ReadOnly = lblNomeArquivosVanDda.ReadOnly = true;

      lblSugestaoNomeRemessa.ReadOnly = !exibir || !chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.Checked;
      lblTemplateNomeArquivoRetornoDdaVan.ReadOnly = !exibir || !chkBuscarArquivoRetornoDdaPorNomeConfigurado.Checked;

      preencherNomeDosArquivosVanSeNecessario(exibir);
    }

    /// <summary>
    /// Does nothing when VAN is disabled, leaving the current texts. A missing selection or code 0
    /// clears all five name fields and stops before any service call.
    /// </summary>
    public void preencherNomeDosArquivosVanSeNecessario(bool habilitaIntegracaoVan)
    {
      if (!habilitaIntegracaoVan)
        return;

      var codigoVanApi = cbVanApiCodigo.Selected?.Value?.To<int>() ?? 0;

      if (codigoVanApi == 0)
      {
        lblSugestaoNomeRemessa.Text
                                     = lblNomeArquivoRemessaVan.Text
                                     = lblNomeArquivoRetornoVan.Text
                                     = lblTemplateNomeArquivoRetornoDdaVan.Text
                                     = lblNomeArquivosVanDda.Text
                                       = string.Empty;

        return;
      }


      // Screen text wins over stored contract values, so unsaved edits show up immediately. For
      // example, agenciaEdit "1234" and agenciaDigitoEdit "5" give "12345". An empty agenciaEdit
      // falls back to the contract's Agencia and AgenciaDigito.
      var agencia = !String.IsNullOrEmpty(agenciaEdit.Text) ? $"{agenciaEdit.Text}{agenciaDigitoEdit.Text}" : $"{_contratoBancarioDePagamento?.Agencia}{_contratoBancarioDePagamento?.AgenciaDigito}";
      var conta = !String.IsNullOrEmpty(contaCorrenteEdit.Text) ? $"{contaCorrenteEdit.Text}{contaDigitoEdit.Text}" : $"{_contratoBancarioDePagamento?.ContaCorrente}{_contratoBancarioDePagamento?.ContaDigito}";

      var templatesDoNomeDoArquivoVan = _servicoVanOnlineApi.ObterTemplatesDoNomeDoArquivoVan(codigoVanApi);
      // The remittance name uses the first template containing "PAG". The return name uses the
      // first containing "RPG", or the PAG list when no RPG template exists, so both names can
      // come from the same template.
      var templatesPagamento = templatesDoNomeDoArquivoVan.Where(x => x.Contains("PAG")).ToList();
      var templatesRetorno = templatesDoNomeDoArquivoVan.Any(x => x.Contains("RPG")) ? templatesDoNomeDoArquivoVan.Where(x => x.Contains("RPG")).ToList() : templatesPagamento;

      var sugestao = _servicoVanOnlineApi.ObterSugestaoDeNomeParaRemessaVan(templatesPagamento.FirstOrDefault());
      var sugestaoRetorno = _servicoVanOnlineApi.ObterSugestaoDeNomeParaRemessaVan(templatesRetorno.FirstOrDefault());


      var nomeDigitado = lblSugestaoNomeRemessa.Text;
      var nomeSugerido = sugestao;

      // When the user chose to search returns by a configured name and typed one, that text
      // replaces both the shown suggestion and the return template. The remittance name on the
      // next lines still comes from the service's suggestion.
      if (chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.Checked && !String.IsNullOrWhiteSpace(nomeDigitado))
      {
        nomeSugerido = nomeDigitado;
        sugestaoRetorno = nomeDigitado;
      }

      lblSugestaoNomeRemessa.Text = nomeSugerido;
      lblNomeArquivoRemessaVan.Text = FormatarTemplateNomeArquivoVan(sugestao, agencia, conta);
      lblNomeArquivoRetornoVan.Text = FormatarTemplateNomeArquivoVan(sugestaoRetorno, agencia, conta);


      // DDA uses the first template containing "DDA". It is overridden by the typed DDA template
      // under the same checkbox rule as payments.
      var templateRetornoDda = templatesDoNomeDoArquivoVan.FirstOrDefault(x => x.Contains("DDA"));
      var sugestaoRetornoDda = _servicoVanOnlineApi.ObterSugestaoDeNomeParaRemessaVan(templateRetornoDda);

      var nomeDdaDigitado = lblTemplateNomeArquivoRetornoDdaVan.Text;

      if (chkBuscarArquivoRetornoDdaPorNomeConfigurado.Checked && !String.IsNullOrWhiteSpace(nomeDdaDigitado))
        sugestaoRetornoDda = nomeDdaDigitado;

      lblTemplateNomeArquivoRetornoDdaVan.Text = sugestaoRetornoDda;
      lblNomeArquivosVanDda.Text = FormatarTemplateNomeArquivoVan(sugestaoRetornoDda, agencia, conta);
    }

    /// <summary>
    /// Validates the template through the service only when it is non-blank. Then it fills the
    /// placeholders Banco, Agencia and Conta. For example, bank code "341-7" gives Banco "341", and
    /// agencia "1234-5" keeps only "1234" before RemovaSimbolos runs.
    /// </summary>
    private string FormatarTemplateNomeArquivoVan(string template, string agencia, string conta)
    {
      if (!String.IsNullOrWhiteSpace(template))
        _servicoVanOnlineApi.ValidarTemplateDoNomeDoArquivoVan(template);

      var argsMap = new Dictionary<string, object>()
      {
        { "Banco", _contratoBancarioDePagamento?.CodigoDoBanco?.Split('-')[0] ?? string.Empty },
        {"Agencia", agencia?.Split('-')[0].RemovaSimbolos() ?? string.Empty},
        {"Conta", conta?.RemovaSimbolos() ?? string.Empty},
      };

      var templateFormatado = _todasAsTemplateDeString.ObterTemplateDaString(argsMap, template);
      // The filled template is wrapped in a NomeDeArquivoDeRemessa, and ObternhaUmNomeValido
      // produces the final text shown in the read-only fields.
      return ConverterSugestaoVanEmNomeArquivoRemessa(templateFormatado).ObternhaUmNomeValido();
    }

    /// <summary>
    /// Sets up a payment-inclusion remittance with file sequence 1. The remittance sequence is read
    /// from sequencialDaRemessaEdit and defaults to 1 when its value is null.
    /// </summary>
    private NomeDeArquivoDeRemessa ConverterSugestaoVanEmNomeArquivoRemessa(string sugestaoNomeArquivo)
    {
      var nomeDeArquivoDeRemessa = new NomeDeArquivoDeRemessa()
      {
        SequenciaDaRemessa = Convert.ToInt32(sequencialDaRemessaEdit.EditValue ?? 1),
        SequenciaDoArquivo = 1,
        TeamplateDoArquivo = sugestaoNomeArquivo,
        TipoDaRemessa = TipoDaOrdemDePagamentoEnum.InclusaoDePagamento
      };

      return nomeDeArquivoDeRemessa;
    }

    /// <summary>
    /// Tests connectivity with the contract's current screen values. It reloads and refocuses the
    /// contract before showing the result, but does not save it or change the form mode.
    /// </summary>
    private void CmdTesteComunicacaoApiOnClick(object sender, EventArgs e)
    {
      try
      {
        PreencherClasse();

        var comunicacaoComApi = _servicoPagamentoOnline.TestarComunicacaoPagamentoOnlineApi(_contratoBancarioDePagamento);

        var contratoAuxiliar = _contratoBancarioDePagamento.Copy2();
        PreencheContratoBancario();
        FocarNoContrato(contratoAuxiliar);

        if (comunicacaoComApi.Contains("Erro:"))
          ShowMessageError(new Exception(comunicacaoComApi), false);
        else
          ShowSucessfullMessage(comunicacaoComApi);
      }
      catch (Exception ex)
      {
        ShowMessageError(ex, false);
      }
    }

    /// <summary>
    /// DDA counterpart of the payment connectivity test, with the same reload, focus and error-text
    /// handling.
    /// </summary>
    private void CmdTesteComunicacaoDdaApiOnClick(object sender, EventArgs e)
    {
      try
      {
        PreencherClasse();
        var comunicacaoComApi = _servicoDeDda.TestarComunicacaoDdaOnlineApi(_contratoBancarioDePagamento);
        var contratoAuxiliar = _contratoBancarioDePagamento.Copy2();

        PreencheContratoBancario();
        FocarNoContrato(contratoAuxiliar);

        if (comunicacaoComApi.Contains("Erro:"))
          ShowMessageError(new Exception(comunicacaoComApi), false);
        else
          ShowSucessfullMessage(comunicacaoComApi);
      }
      catch (Exception ex)
      {
        ShowMessageError(ex, false);
      }
    }

    /// <summary>
    /// Each call adds another subscription to every listed event, so the handlers would run once
    /// per call.
    /// </summary>
    private void AssinarEventosControles()
    {
      chkUtilizarServicoAutomatizacaoDda.CheckedChanged += ChkUtilizarServicoAutomatizacaoDda_CheckedChanged;
      chkVinculoAutomaticoServicoDda.CheckedChanged += ChkVinculoAutomaticoServicoDda_CheckedChanged;
      this.selecionarDiretorioDeDdaButton.Click += SelecionarDiretorioDeDdaButton_Click;
      this.chkInativa.CheckedChanged += ChkInativa_CheckedChanged;
      this.cbVersaoApi.SelectedValueChanged += CbVersaoApi_EditValueChanged;
      this.cbTipoAmbienteApi.SelectedValueChanged += CbTipoAmbienteApi_EditValueChanged;
      this.chkProcessarBaixaIndividualRetorno.CheckedChanged += ChkProcessarBaixaIndividualRetorno_CheckedChanged;
      this.cbDdaVersaoApi.SelectedValueChanged += CbDdaVersaoApi_EditValueChanged;
      this.cbDdaTipoAmbienteApi.SelectedValueChanged += CbDdaTipoAmbienteApi_EditValueChanged;
      this.chkDdaOnlineApi.CheckStateChanged += chkDdaOnlineApi_CheckStateChanged;
      this.chkProcessamentoRemessaAutomatico.CheckedChanged += ChkEnvioApiGercaoRemessaServico_CheckedChanged;
      this.chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.CheckStateChanged += ChkBuscarArquivoRetornoPagamentoPorNomeConfiguradoOnCheckStateChanged;
      this.chkBuscarArquivoRetornoDdaPorNomeConfigurado.CheckStateChanged += ChkBuscarArquivoRetornoDdaPorNomeConfiguradoOnCheckStateChanged;
      this.lblSugestaoNomeRemessa.Leave += LblSugestaoNomeRemessaOnLeave;
      this.lblTemplateNomeArquivoRetornoDdaVan.Leave += LblTemplateNomeArquivoRetornoDdaVanOnLeave;
    }

    /// <summary>
    /// Unchecking makes the remittance template read-only again and recomputes the names. Because
    /// the checkbox is now off, the typed name is replaced by the service suggestion.
    /// </summary>
    private void ChkBuscarArquivoRetornoPagamentoPorNomeConfiguradoOnCheckStateChanged(object sender, EventArgs e)
    {
      if (!(sender is CheckBox check)) return;

      lblSugestaoNomeRemessa.ReadOnly = !check.Checked;

      if (!check.Checked)
        preencherNomeDosArquivosVanSeNecessario(chkIntegracaoVanApi.Checked);
    }

    /// <summary>
    /// DDA counterpart: unchecking locks the DDA template field and restores the suggested DDA
    /// name.
    /// </summary>
    private void ChkBuscarArquivoRetornoDdaPorNomeConfiguradoOnCheckStateChanged(object sender, EventArgs e)
    {
      if (!(sender is CheckBox check)) return;

      lblTemplateNomeArquivoRetornoDdaVan.ReadOnly = !check.Checked;

      if (!check.Checked)
        preencherNomeDosArquivosVanSeNecessario(chkIntegracaoVanApi.Checked);
    }

    /// <summary>
    /// On leaving the typed template, only the return file name is re-rendered; the remittance name
    /// stays as it was. Branch and account here come from the screen alone, with no fallback to the
    /// stored contract.
    /// </summary>
    private void LblSugestaoNomeRemessaOnLeave(object sender, EventArgs e)
    {
      try
      {
        if (!chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.Checked || !(sender is EditText check))
          return;

        var agencia = agenciaEdit.Text + agenciaDigitoEdit.Text;
        var conta = contaCorrenteEdit.Text + contaDigitoEdit.Text;

        lblNomeArquivoRetornoVan.Text = FormatarTemplateNomeArquivoVan(check.Text, agencia, conta);
      }
      catch (Exception ex)
      {
        ShowMessageError(ex, false);
      }
    }

    /// <summary>
    /// Re-renders the DDA file name from the typed DDA template under the same checkbox and
    /// screen-only branch and account rules.
    /// </summary>
    private void LblTemplateNomeArquivoRetornoDdaVanOnLeave(object sender, EventArgs e)
    {
      try
      {
        if (!chkBuscarArquivoRetornoDdaPorNomeConfigurado.Checked || !(sender is EditText check))
          return;

        var agencia = agenciaEdit.Text + agenciaDigitoEdit.Text;
        var conta = contaCorrenteEdit.Text + contaDigitoEdit.Text;

        lblNomeArquivosVanDda.Text = FormatarTemplateNomeArquivoVan(check.Text, agencia, conta);
      }
      catch (Exception ex)
      {
        ShowMessageError(ex, false);
      }
    }

    /// <summary>
    /// The forecast-days label and field are shown only while automatic remittance processing is
    /// checked.
    /// </summary>
    private void ChkEnvioApiGercaoRemessaServico_CheckedChanged(object sender, EventArgs e)
    {
      if (!(sender is CheckBox self)) return;

      txtDiasParaVencimentoPrevisao.Visible = diasVencimentoPrevisoesPagamentoEdit.Visible = self.Checked;
    }

    /// <summary>
    /// Hiding the receipt options also unchecks them, so they do not stay active while invisible.
    /// </summary>
    private void ChkProcessarBaixaIndividualRetorno_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        if (!(sender is CheckBox self)) return;

        this.journalEntryHistButton.Visible = self.Checked;
        this.chkEnviarComprovanteProcessamentoRetorno.Visible = self.Checked;
        this.chkAnexarComprovanteDocumentos.Visible = self.Checked;

        if (!self.Checked)
        {
          this.chkEnviarComprovanteProcessamentoRetorno.Checked = self.Checked;
          this.chkAnexarComprovanteDocumentos.Checked = self.Checked;
        }
      }
      catch (Exception ex)
      {
        ShowMessageError(ex, false);
      }
    }

    /// <summary>
    /// Stamps DataInativacao with the current time only when checked in add or edit mode.
    /// Unchecking leaves the stored date as it is.
    /// </summary>
    private void ChkInativa_CheckedChanged(object sender, EventArgs e)
    {
      if (!(sender is CheckBox check)) return;
      if (check.Checked && (FormMode == BoFormMode.fm_ADD_MODE || FormMode == BoFormMode.fm_EDIT_MODE))
        _contratoBancarioDePagamento.DataInativacao = DateTime.Now;
    }

    /// <summary>
    /// The dialog opens at the directory already typed. Cancelling leaves diretorioDdaEdit
    /// unchanged.
    /// </summary>
    private void SelecionarDiretorioDeDdaButton_Click(object sender, EventArgs e)
    {
      try
      {
        var folderBrowserDialog = new FolderBrowserDialog
        {
          SelectedPath = diretorioDdaEdit.Text
        };

        if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK) return;
        diretorioDdaEdit.Text = folderBrowserDialog.SelectedPath;
      }
      catch (Exception ex)
      {
        ShowMessageError(ex, false);
      }
    }

    private void ChkVinculoAutomaticoServicoDda_CheckedChanged(object sender, EventArgs e)
    {
      if (!(sender is CheckBox self)) return;
      staticoNumeroDiasParaVinculo.Visible
                                          = numeroDiasParaVinculoEdit.Visible
                                            = self.Checked;
      staticoDiasParaBuscaDDAViaApi.Visible
                                          = numeroDiasParaBuscaAutomaticaViaApiEdit.Visible
                                            = self.Checked;
    }

    /// <summary>
    /// chkVinculoAutomaticoServicoDda.Visible has just been set to self.Checked. So the day fields
    /// appear only when the DDA service is on and automatic linking is checked, matching what
    /// ChkVinculoAutomaticoServicoDda_CheckedChanged shows.
    /// </summary>
    private void ChkUtilizarServicoAutomatizacaoDda_CheckedChanged(object sender, EventArgs e)
    {
      if (!(sender is CheckBox self)) return;
      chkVinculoAutomaticoServicoDda.Visible
                     = staticDiretorioDda.Visible
                       = diretorioDdaEdit.Visible
                         = selecionarDiretorioDeDdaButton.Visible
                           = staticFiltroArquivoDda.Visible
                             = filtroParaArquivoDeDdaEdit.Visible
                               = self.Checked;
      staticoNumeroDiasParaVinculo.Visible
                                          = numeroDiasParaVinculoEdit.Visible
                                            = self.Checked && chkVinculoAutomaticoServicoDda.Visible &&
                                              chkVinculoAutomaticoServicoDda.Checked;
      staticoDiasParaBuscaDDAViaApi.Visible
                                          = numeroDiasParaBuscaAutomaticaViaApiEdit.Visible
                                            = self.Checked && chkVinculoAutomaticoServicoDda.Visible &&
                                              chkVinculoAutomaticoServicoDda.Checked;
    }
  }
}
