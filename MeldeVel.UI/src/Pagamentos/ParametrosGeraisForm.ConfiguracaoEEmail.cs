/*
 * Lets the user edit the general payment parameters, mainly the e-mail settings used to send
 * payment receipts. FormatarParametro binds each Parametro property to its editor once. That
 * binding then works both ways: PreencherTela copies _parametro into the controls, and
 * PreencherPropriedades copies the controls back into _parametro before a save or a test e-mail.
 * Editing a bound control calls a change callback that moves FormMode from OK to update mode, so
 * cmdOk saves instead of just closing. The stored e-mail send type decides which SMTP or OAuth2
 * groups and credential fields are visible.
 */
using DevExpress.XtraEditors;
using FluentMigrator.Runner.Processors;
using FluentValidation;
using MeldeVel.Dominio;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.UI.LogsCadastro;
using MeldeVel.UI.Pagamentos.Extensoes;
using log4net;
using Nampula.DI.B1;
using Nampula.Framework;
using Nampula.UI;
using SAPbobsCOM;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos
{
    public partial class ParametrosGeraisForm : Nampula.UI.Form
    {
        /// <summary>
        /// Builds the property-to-control mapping held in _formularioParametrosGerais. FillControls
        /// and both save paths dereference that field, so this method must run before any of them.
        /// </summary>
        private void FormatarParametro()
        {
            // Each Para pairs one Parametro property with one editor, and the same pairs are used
            // in both directions. The three Comunicacao editors and the JSON memo hold the OAuth2
            // credentials, whose meaning depends on the send type shown by
            // MostrarEnconderControlesEnvioEmail.
            _formularioParametrosGerais = this
                .DefinirControlesPara<Parametro>()
                .Para(p => p.PermitirAlterarDiretorioRemessa, chkPermitirAlterarDiretorioRemessa)
                .Para(p => p.FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento, chkFiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento)
                .Para(p => p.DefinirItemDeFormulario, chkDefinirItemDeFormulario)
                .Para(p => p.PermitirCnpjCpfTerceiro, chkPermitirCnpjCpfTerceiro)
                .Para(p => p.LancamentoPrevisaoDataPagamento, chkLancamentoPrevisaoDataPagamento)
                .Para(p => p.PagamentoParcialDescontoPorInstrucao, chkPagamentoParcialDescontoPorInstrucao)
                .Para(p => p.EnderecoEmail, txtEnderecoEmail)
                .Para(p => p.EnviarComprovanteContatosFornecedor, chkEnviarComprovanteContatosFornecedor)
                .Para(p => p.EnviarConprovanteFornecedor, chkEnviarConprovanteFornecedor)
                .Para(p => p.HabilitarTls, chkHabilitarTLS)
                .Para(p => p.PortaSmtp, txtSMTPPorta)
                .Para(p => p.ServidorSmtp, txtSMTPServidor)
                .Para(p => p.EmailCco, txtCco)
                .Para(p => p.EmailSenha, txtEmailSenha)
                .Para(p => p.EmailTeste, txtEmailTeste)
                .Para(p => p.EmailUsuario, txtEmailUsuario)
                .Para(p => p.NaoSugerirComoPadraoAgruparParcelas, chkNaoSugerirComoPadraoAgruparParcelas)
                .Para(p => p.FiltrarContratosPorProjetoProvisaoPagamento, chkFiltrarContratosPorProjetoProvisaoPagamento)
                .Para(p => p.SugerirDescontoPorInstrucao, chkSugerirDescontoPorInstrucao)
                .Para(p => p.UtilizarNomeDaFilial, chkUtilizarNomeDaFilial)
                .Para(p => p.NaoSugerirPeriodoPagamentoImpostosSemCodDeBarras, chkNaoSugerirPeriodoPagamentoImpostosSemCodDeBarras)
                .Para(p => p.ConsiderarDescontoCondicaoPagamento, chkConsiderarDescontoCondicaoPagamento)
                .Para(p => p.NaoListaDocumentoComBloqueioPagmento, chkNaoListaDocumentoComBloqueioDePagamento)
                .Para(p => p.SugerirObservacaoDoumentoNaPrevisao, chkSugerirObservacaoDoumentoNaPrevisao)
                .Para(p => p.SugerirHistoricoBaixaManual, chkHistoricoBaixaManual)
                .Para(p => p.EmailAssuntoCustomizadoTemplate, txtEmailAssuntoCustomizadoTemplate)
                .Para(p => p.EmailMensagemCustomizadaTemplate, txtEmailMensagemCustomizadaTemplate)
                .Para(p => p.NaoGerarPagamentoParaFornecedorComCredito, chkNaoGerarPagamentoParaFornecedorComCredito)
                .Para(p => p.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto, chkConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto)
                .Para(p => p.NaoPermitirAlterarMultasJuros, chkNaoPermitirAlterarMultasJuros)
                .Para(p => p.TipoDeJurosPadrao, cboTipoDeJurosPadrao)
                .Para(p => p.UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao, chkUsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao)
                .Para(p => p.PermitirInformarContaPagamentoDocumento, chkPermitirInformarContaPagamentoDocumento)
                .Para(p => p.PermitirInformarPagamentoTerceiroDocumento, chkPermitirInformarPagamentoTerceiroDocumento)
                .Para(p => p.PagarContratoPadraoFilial, chkPagarContratoPadraoFilial)
                .Para(p => p.PagarDataVencimentoParcela, chkPagarDataVencimentoParcela)
                .Para(p => p.DefinirContaProvisorioTransferenciaEntreConta, chkDefinirContaProvisorioTransferenciaEntreConta)
                .Para(p => p.ExecutarValidacaoGeracaoPrevisaoPagamento, chkExecutarValidacaoGeracaoPrevisaoPagamento)
                .Para(p => p.NaoUtilizarFuncionalidadeBoletosSap, chkNaoUtilizarFuncionalidadeBoletosSap)
                .Para(p => p.ConsiderarValorMoedaDocumento, cbConsiderarValorMoedaDocumento)
                .Para(p => p.MeioPagamentoPadraoTransferenciaEmLote, comboMeioPagamentoPadraoTransferenciaLote)
                .Para(p => p.InstrucaoJurosEMultaPadrao, chkIntrucaoJurosEMultaPadrao)
                .Para(p => p.EmailTipoEnvio, cboTipoEnvioEmail)
                .Para(p => p.EmailAuth2Comunicacao1, this.Comunicacao1Ed)
                .Para(p => p.EmailAuth2Comunicacao2, this.Comunicacao2Ed)
                .Para(p => p.EmailAuth2Comunicacao3, this.Comunicacao3Ed)
                .Para(p => p.EmailAuth2JsonTxt, this.comunicacaoJsonMm)
                .Para(p => p.GerarPagamentoAutomatico, chkGerarPagamento)
                .Para(p => p.DiasAntecedenciaGerarPagamento, DiasAntecedenciaEd)
                .Para(p => p.NumeroMaximoTentativasGerarPagamento, QntMaximaGeracaoPagEd);

            // Registers AlterarFormularioParaAtualizacao as the change callback. This is what
            // switches the Ok button from closing the form to saving it.
            _formularioParametrosGerais.AdicionarControleDeAlteracao(AlterarFormularioParaAtualizacao);

            PreencherCombos();
            AssinarEventos();
            // Sets the initial layout from the stored send type, so _parametro must already be
            // loaded here because it is dereferenced.
            MostrarEnconderControlesEnvioEmail(_parametro.EmailTipoEnvioEnum);
        }

        /// <summary>
        /// Shows or hides the e-mail controls from the flags that ServicoPropriedadeEmail returns
        /// for the given send type. It moves the visible groups to the top slot and changes labels,
        /// the password masking and the Microsoft button to match.
        /// </summary>
        private void MostrarEnconderControlesEnvioEmail(TipoEnvioEmailEnum tipoEnvioEmailEnum)
        {
            var propriedadeMicrosoft = new ServicoPropriedadeEmail().Obter(tipoEnvioEmailEnum);

            gbSmtpNativo.Visible = propriedadeMicrosoft.HabilitaSmtpNativo;
            // An enabled group sits at Top 85 and a disabled one is parked at 336. For example, if
            // HabilitaSmtpNativo is false and HabilitaOAuth2 is true, gbSmtpNativo is hidden at
            // 336 and gbEmailAuth2 takes the 85 position.
            gbSmtpNativo.Top = propriedadeMicrosoft.HabilitaSmtpNativo ? 85 : 336;

            gbEmailAuth2.Visible = propriedadeMicrosoft.HabilitaOAuth2;
            gbEmailAuth2.Top = propriedadeMicrosoft.HabilitaOAuth2 ? 85 : 336;

            lblComunicacao1.Visible = propriedadeMicrosoft.HabilidadeComunicacao1;
            lblComunicacao1.Text = propriedadeMicrosoft.LabelComunicacao1;
            Comunicacao1Ed.Visible = propriedadeMicrosoft.HabilidadeComunicacao1;
            // Masks the field as a password only when the send type marks that credential as
            // secret.
            Comunicacao1Ed.Properties.UseSystemPasswordChar = propriedadeMicrosoft.Comunicacao1EhSenha;

            lblComunicacao2.Visible = propriedadeMicrosoft.HabilidadeComunicacao2;
            lblComunicacao2.Text = propriedadeMicrosoft.LabelComunicacao2;
            Comunicacao2Ed.Visible = propriedadeMicrosoft.HabilidadeComunicacao2;
            Comunicacao2Ed.Properties.UseSystemPasswordChar = propriedadeMicrosoft.Comunicacao2EhSenha;

            lblComunicacao3.Visible = propriedadeMicrosoft.HabilidadeComunicacao3;
            lblComunicacao3.Text = propriedadeMicrosoft.LabelComunicacao3;
            Comunicacao3Ed.Visible = propriedadeMicrosoft.HabilidadeComunicacao3;
            Comunicacao3Ed.Properties.UseSystemPasswordChar = propriedadeMicrosoft.Comunicacao3EhSenha;

            lblComunicacaoJson.Visible = propriedadeMicrosoft.HabilitaJsonCredencial;
            lblComunicacaoJson.Text = propriedadeMicrosoft.LabelJsonCredencial;
            // One memo holds either the JSON credential or the refresh token, so it stays visible
            // if either flag is on. The JSON button appears only for the JSON credential.
            this.comunicacaoJsonMm.Visible = propriedadeMicrosoft.HabilitaJsonCredencial || propriedadeMicrosoft.HabilitaRefreshToken;
            this.cmdJson.Visible = propriedadeMicrosoft.HabilitaJsonCredencial;

            // Overrides the label set above, so when only the refresh token is enabled the memo is
            // labelled as the refresh token.
            lblComunicacaoJson.Text = propriedadeMicrosoft.HabilitaJsonCredencial
                ? propriedadeMicrosoft.LabelJsonCredencial
                : propriedadeMicrosoft.LabelRefreshToken;

            // The Microsoft sign-in button is tied to the MicrosoftOAuth2 type itself, not to a
            // flag from the property service.
            cmdAutenticarMicrosoft.Visible = tipoEnvioEmailEnum == TipoEnvioEmailEnum.MicrosoftOAuth2;
        }

        /// <summary>
        /// Makes the dependent option follow this checkbox in both visibility and value. Unchecking
        /// the parent also unchecks the hidden child, so the child cannot be saved as true while it
        /// is out of view.
        /// </summary>
        private void chkDefinirItemDeFormulario_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Nampula.UI.CheckBox chk = sender as Nampula.UI.CheckBox;
                // Events whose sender is not a Nampula CheckBox are ignored.
                if (chk == null) return;

                chkUsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao.Visible = chk.Checked;
                chkUsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao.Checked = chk.Checked;

            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        private void chkHistoricoBaixaManual_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Nampula.UI.CheckBox chk = sender as Nampula.UI.CheckBox;
                if (chk == null) return;

                // The history button is offered only while the manual-settlement history option is
                // checked.
                btnHistoricoBaixaManual.Visible = chk.Checked;

            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Change callback for every bound control. Errors are shown to the user instead of
        /// propagating out of the event.
        /// </summary>
        private void AlterarFormularioParaAtualizacao(object sender, EventArgs e)
        {
            try
            {
                AtualizaFormParaUpdate();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// With no loaded _parametro the controls keep whatever they already hold.
        /// </summary>
        private void FillControls()
        {
            if (_parametro != null)
                _formularioParametrosGerais.PreencherTela(_parametro);
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // OK mode means there are no pending edits, so Ok simply closes without saving.
                if(FormMode == BoFormMode.fm_OK_MODE)
                {
                    this.Close();
                    return;
                }

                SalvarConfiguracao();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks the update permission first, before any control values are copied into
        /// _parametro.
        /// </summary>
        private void SalvarConfiguracao()
        {
            _permissao.TemPermisssao(Seguranca.PagamentoParametrosAtualizar, TipoDePermissaoEnum.Completa, true);

            switch (FormMode)
            {
                case BoFormMode.fm_ADD_MODE:
                case BoFormMode.fm_UPDATE_MODE:
                case BoFormMode.fm_EDIT_MODE:
                    // Copies the controls into _parametro, persists it, then returns to OK mode so
                    // the next Ok click closes the form.
                    _formularioParametrosGerais.PreencherPropriedades(_parametro);
                    _servicoDeParametro.Salvar(_parametro);
                    UpdateFormMode(cmdOk, BoFormMode.fm_OK_MODE);

                    ShowSucessfullMessage("Operação realizada com sucesso.");
                    break;

                // Any other mode, including OK mode, only resets to OK mode and persists nothing.
                default:
                    UpdateFormMode(cmdOk, BoFormMode.fm_OK_MODE);
                    break;
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Marks the dialog as cancelled. Unsaved edits stay only in the controls and are not
            // copied into _parametro.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void AtualizaFormParaUpdate()
        {
            // Add mode is kept as it is so the pending save is still an add. Any other mode
            // becomes update mode.
            if (FormMode != BoFormMode.fm_ADD_MODE)
                UpdateFormMode(cmdOk, BoFormMode.fm_UPDATE_MODE);
        }

        private void cmdEnviarEmailTeste_Click(object sender, EventArgs e)
        {
            try
            {
                this._permissao.TemPermisssao(Seguranca.PagamentoParametrosAtualizar, TipoDePermissaoEnum.Completa, true);
                Cursor.Current = Cursors.WaitCursor;

                // Uses the values currently on screen, not the last saved ones, for validation and
                // for the send.
                this._formularioParametrosGerais.PreencherPropriedades(_parametro);
                // Validates against the named rule set and throws on failure. Nothing is then
                // saved or sent, and the catch below reports the error.
                _validadorDeParametro.ValidateAndThrow(_parametro, "Validar envio de Email");
                // Saves only when the form is in add, update or edit mode. In OK mode the switch
                // in SalvarConfiguracao persists nothing before the test is sent.
                SalvarConfiguracao();
                _servicoComprovanteDePagamento.EnviarEmailComprovanteTeste();

                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs the interactive Microsoft OAuth2 flow. It builds an authorization URL from the
        /// current OAuth2 parameters, opens it in the browser, asks the user to paste back the
        /// redirected URL, and exchanges that URL for a token.
        /// </summary>
        private void PreencherRefreshTokenMicrosoft()
        {
            var parametro = ObterParametroAuth2();
            var url = _microsoftOAuth2Servico.GerarUrlAutorizacao(parametro);
            AbrirBrowser(url); 

            var textoDigitado = Microsoft.VisualBasic.Interaction
                .InputBox("Após fazer login na Microsoft, copie a url e cole aqui:", "Autenticação Microsoft", "");

            // A blank or cancelled input box ends the flow and leaves the memo unchanged.
            if (string.IsNullOrWhiteSpace(textoDigitado)) return;

            var tokenResponse = _microsoftOAuth2Servico.ObterToken(parametro, textoDigitado);
            // Writes the refresh token into the memo bound to EmailAuth2JsonTxt, so it is stored
            // on the next save. A null response or token clears the memo to an empty string.
            this.comunicacaoJsonMm.Text = tokenResponse?.refresh_token ?? String.Empty;
        }

        private void cmdLog_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is loaded yet, so there is no record whose log could be shown.
                if (_parametro == null) return;

                VisualizarLog(_parametro);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        private void VisualizarLog(Parametro parametros)
        {
            // Filters the change log to this company database, the Parametro class and this
            // record's Id, under the Parâmetros Gerais origin.
            var filtro = new FiltroLogCadastro
            {
                Ambiente = _empresaLogada.CompanyDb,
                Classe = nameof(Parametro),
                Objeto = parametros.Id.ToString(),
                Origem = "Parâmetros Gerais"
            };

            var formLog = new FormLogCadastroList(_servicoLogCadastro, filtro);
            formLog.ShowDialog(this);
        }

        private void cmdsubjectEmailTest_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var comprovante = _servicoComprovanteDePagamento.ObterComprovanteParaTeste();
                // Previews the subject from the template text as currently typed, even if unsaved,
                // applied to a sample receipt. The true argument is passed the same way as in
                // btListaCampos_Click.
                string assunto = _servicoComprovanteDePagamento.ObterAssunto(comprovante.ComprovantePagamento, txtEmailAssuntoCustomizadoTemplate.Text, true);
                MessageBox(assunto, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        private void btListaCampos_Click(object sender, EventArgs e)
        {
            try
            {
                var comprovante = _servicoComprovanteDePagamento.ObterComprovanteParaTeste();
                // Takes the field-value pairs from a sample receipt and turns them into the
                // template placeholders shown to the user, so the list matches what the subject
                // and message templates can use.
                var campos = _servicoComprovanteDePagamento.ObterCamposEValoresParaComprovante(comprovante.ComprovantePagamento, true);
                List<string> lista = _todasAsTemplateDeString.ObterTemplateDoCampos(campos);

                new ListaCamposDisponivelEmailCustomizadoForm(lista, "Lista de campos disponíveis para envio de Comprovante por E-mail").ShowDialog(this);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }
    }
}
