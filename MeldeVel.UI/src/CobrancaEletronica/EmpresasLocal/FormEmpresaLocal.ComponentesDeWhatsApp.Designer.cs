namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraTab;
    using Nampula.Framework;
    using Nampula.UI;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class FormEmpresaLocal : Nampula.UI.Form
    {
        private void InitializeComponentPart5()
        {
            txtTelefoneTesteWhatsApp.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            txtTelefoneTesteWhatsApp.Properties.EditFormat.FormatString = "f0";
            txtTelefoneTesteWhatsApp.Properties.EditFormat.FormatType = FormatType.Numeric;
            txtTelefoneTesteWhatsApp.Size = new System.Drawing.Size(286, 17);
            txtTelefoneTesteWhatsApp.TabIndex = 57;
            txtTelefoneTesteWhatsApp.Visible = false;
            // txtTelefoneApiWhatsApp
            this.txtTelefoneApiWhatsApp.DataSourceInformation = null;
            this.txtTelefoneApiWhatsApp.Location = new System.Drawing.Point(126, 136);
            this.txtTelefoneApiWhatsApp.Name = "txtTelefoneApiWhatsApp";
            this.txtTelefoneApiWhatsApp.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtTelefoneApiWhatsApp.Properties.Appearance.Options.UseFont = true;
            this.txtTelefoneApiWhatsApp.Properties.Appearance.Options.UseTextOptions = true;
            this.txtTelefoneApiWhatsApp.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtTelefoneApiWhatsApp.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(217)))),
            ((int)(((byte)(229)))),
            ((int)(((byte)(242)))));
            this.txtTelefoneApiWhatsApp.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtTelefoneApiWhatsApp.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtTelefoneApiWhatsApp.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(255)))),
            ((int)(((byte)(243)))),
            ((int)(((byte)(156)))));
            this.txtTelefoneApiWhatsApp.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtTelefoneApiWhatsApp.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtTelefoneApiWhatsApp.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(217)))),
            ((int)(((byte)(229)))),
            ((int)(((byte)(242)))));
            this.txtTelefoneApiWhatsApp.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtTelefoneApiWhatsApp.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtTelefoneApiWhatsApp.Properties.AutoHeight = false;
            this.txtTelefoneApiWhatsApp.Properties.DisplayFormat.FormatString = "f0";
            this.txtTelefoneApiWhatsApp.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTelefoneApiWhatsApp.Properties.EditFormat.FormatString = "f0";
            this.txtTelefoneApiWhatsApp.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTelefoneApiWhatsApp.Size = new System.Drawing.Size(286, 17);
            this.txtTelefoneApiWhatsApp.TabIndex = 56;
            this.txtTelefoneApiWhatsApp.Visible = false;
            // chkEnviarMensagemWhatsApp
            this.chkEnviarMensagemWhatsApp.AutoSize = true;
            this.chkEnviarMensagemWhatsApp.DataSourceInformation = null;
            this.chkEnviarMensagemWhatsApp.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.chkEnviarMensagemWhatsApp.Location = new System.Drawing.Point(4, 3);
            this.chkEnviarMensagemWhatsApp.Name = "chkEnviarMensagemWhatsApp";
            this.chkEnviarMensagemWhatsApp.Size = new System.Drawing.Size(169, 17);
            this.chkEnviarMensagemWhatsApp.TabIndex = 55;
            this.chkEnviarMensagemWhatsApp.Text = "Habilitar envio por  WhatsApp";
            this.chkEnviarMensagemWhatsApp.UseVisualStyleBackColor = true;
            this.chkEnviarMensagemWhatsApp.CheckedChanged += new System.EventHandler(this.chkEnviarMensagemWhatsApp_CheckedChanged);
            // cmdMensagemTeste
            this.cmdMensagemTeste.Location = new System.Drawing.Point(4, 200);
            this.cmdMensagemTeste.Name = "cmdMensagemTeste";
            this.cmdMensagemTeste.Size = new System.Drawing.Size(137, 23);
            this.cmdMensagemTeste.TabIndex = 52;
            this.cmdMensagemTeste.Text = "Enviar mensagem de teste";
            this.cmdMensagemTeste.Visible = false;
            this.cmdMensagemTeste.Click += new System.EventHandler(this.cmdMensagemTeste_Click);
            // chkEnviarMensagemCelularPrincipal
            this.chkEnviarMensagemCelularPrincipal.AutoSize = true;
            this.chkEnviarMensagemCelularPrincipal.DataSourceInformation = null;
            this.chkEnviarMensagemCelularPrincipal.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.chkEnviarMensagemCelularPrincipal.ForeColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))));
            this.chkEnviarMensagemCelularPrincipal.Location = new System.Drawing.Point(3, 22);
            this.chkEnviarMensagemCelularPrincipal.Name = "chkEnviarMensagemCelularPrincipal";
            this.chkEnviarMensagemCelularPrincipal.Size = new System.Drawing.Size(220, 17);
            this.chkEnviarMensagemCelularPrincipal.TabIndex = 51;
            this.chkEnviarMensagemCelularPrincipal.Text = "Enviar mensagem para o celular principal";
            this.chkEnviarMensagemCelularPrincipal.UseVisualStyleBackColor = true;
            this.chkEnviarMensagemCelularPrincipal.Visible = false;
            // lbTipoAmbiente
            this.lbTipoAmbiente.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lbTipoAmbiente.LinkedTo = this.cboTipoAmbineteApiWhatsApp;
            this.lbTipoAmbiente.Location = new System.Drawing.Point(4, 156);
            this.lbTipoAmbiente.Name = "lbTipoAmbiente";
            this.lbTipoAmbiente.Size = new System.Drawing.Size(122, 17);
            this.lbTipoAmbiente.TabIndex = 49;
            this.lbTipoAmbiente.Text = "Tipo de Ambiente";
            this.lbTipoAmbiente.Visible = false;
            // cboTipoAmbineteApiWhatsApp
            this.cboTipoAmbineteApiWhatsApp.DataSourceInformation = null;
            this.cboTipoAmbineteApiWhatsApp.Location = new System.Drawing.Point(126, 156);
            this.cboTipoAmbineteApiWhatsApp.Name = "cboTipoAmbineteApiWhatsApp";
            this.cboTipoAmbineteApiWhatsApp.Properties.Appearance.Options.UseFont = true;
            this.cboTipoAmbineteApiWhatsApp.Properties.AutoHeight = false;
            this.cboTipoAmbineteApiWhatsApp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboTipoAmbineteApiWhatsApp.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cboTipoAmbineteApiWhatsApp.ShowTextCombo = global::Nampula.UI.eShowTextCombo.ShowDescription;
            this.cboTipoAmbineteApiWhatsApp.Size = new System.Drawing.Size(286, 17);
            this.cboTipoAmbineteApiWhatsApp.TabIndex = 50;
            this.cboTipoAmbineteApiWhatsApp.ValueAlign = global::Nampula.UI.eValueAlign.Left;
            this.cboTipoAmbineteApiWhatsApp.Visible = false;
            // cmdListaCustomizadaTelefone
            this.cmdListaCustomizadaTelefone.Location = new System.Drawing.Point(237, 65);
            this.cmdListaCustomizadaTelefone.Name = "cmdListaCustomizadaTelefone";
            this.cmdListaCustomizadaTelefone.Size = new System.Drawing.Size(109, 23);
            this.cmdListaCustomizadaTelefone.TabIndex = 48;
            this.cmdListaCustomizadaTelefone.Text = "Lista Customizada";
            this.cmdListaCustomizadaTelefone.Visible = false;
            this.cmdListaCustomizadaTelefone.Click += new System.EventHandler(this.cmdListaCustomizadaTelefone_Click);
            // chkEnviarListaCustomisadaTelefone
            this.chkEnviarListaCustomisadaTelefone.AutoSize = true;
            this.chkEnviarListaCustomisadaTelefone.DataSourceInformation = null;
            this.chkEnviarListaCustomisadaTelefone.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.chkEnviarListaCustomisadaTelefone.ForeColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))));
            this.chkEnviarListaCustomisadaTelefone.Location = new System.Drawing.Point(3, 69);
            this.chkEnviarListaCustomisadaTelefone.Name = "chkEnviarListaCustomisadaTelefone";
            this.chkEnviarListaCustomisadaTelefone.Size = new System.Drawing.Size(219, 17);
            this.chkEnviarListaCustomisadaTelefone.TabIndex = 47;
            this.chkEnviarListaCustomisadaTelefone.Text = "Enviar mensagem para lista customizada";
            this.chkEnviarListaCustomisadaTelefone.UseVisualStyleBackColor = true;
            this.chkEnviarListaCustomisadaTelefone.Visible = false;
            this.chkEnviarListaCustomisadaTelefone.CheckedChanged += new System.EventHandler(this.chkEnviarListaCustomisadaTelefone_CheckedChanged);
            // chkEnviarMensagemContatosCliente
            this.chkEnviarMensagemContatosCliente.AutoSize = true;
            this.chkEnviarMensagemContatosCliente.DataSourceInformation = null;
            this.chkEnviarMensagemContatosCliente.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.chkEnviarMensagemContatosCliente.ForeColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))));
            this.chkEnviarMensagemContatosCliente.Location = new System.Drawing.Point(3, 45);
            this.chkEnviarMensagemContatosCliente.Name = "chkEnviarMensagemContatosCliente";
            this.chkEnviarMensagemContatosCliente.Size = new System.Drawing.Size(368, 17);
            this.chkEnviarMensagemContatosCliente.TabIndex = 46;
            this.chkEnviarMensagemContatosCliente.Text = "Enviar mensagem para o celular dos contatos do cliente quando houver";
            this.chkEnviarMensagemContatosCliente.UseVisualStyleBackColor = true;
            this.chkEnviarMensagemContatosCliente.Visible = false;
            // lbTelefoneTeste
            this.lbTelefoneTeste.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lbTelefoneTeste.ForeColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))));
            this.lbTelefoneTeste.LinkedTo = null;
            this.lbTelefoneTeste.Location = new System.Drawing.Point(4, 177);
            this.lbTelefoneTeste.Name = "lbTelefoneTeste";
            this.lbTelefoneTeste.Size = new System.Drawing.Size(122, 17);
            this.lbTelefoneTeste.TabIndex = 43;
            this.lbTelefoneTeste.Text = "Telefone Teste";
            this.lbTelefoneTeste.Visible = false;
            // lbTelefoneHost
            this.lbTelefoneHost.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lbTelefoneHost.ForeColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))));
            this.lbTelefoneHost.LinkedTo = this.txtTelefoneApiWhatsApp;
            this.lbTelefoneHost.Location = new System.Drawing.Point(4, 136);
            this.lbTelefoneHost.Name = "lbTelefoneHost";
            this.lbTelefoneHost.Size = new System.Drawing.Size(122, 17);
            this.lbTelefoneHost.TabIndex = 43;
            this.lbTelefoneHost.Text = "Telefone Host";
            this.lbTelefoneHost.Visible = false;
            // lbChaveSecreta
            this.lbChaveSecreta.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lbChaveSecreta.ForeColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))));
            this.lbChaveSecreta.LinkedTo = this.txtChaveSecretaApiWhatsApp;
            this.lbChaveSecreta.Location = new System.Drawing.Point(4, 117);
            this.lbChaveSecreta.Name = "lbChaveSecreta";
            this.lbChaveSecreta.Size = new System.Drawing.Size(122, 17);
            this.lbChaveSecreta.TabIndex = 43;
            this.lbChaveSecreta.Text = "Chave Secreta";
            this.lbChaveSecreta.Visible = false;
            // txtChaveSecretaApiWhatsApp
            this.txtChaveSecretaApiWhatsApp.DataSourceInformation = null;
            this.txtChaveSecretaApiWhatsApp.Location = new System.Drawing.Point(126, 117);
            this.txtChaveSecretaApiWhatsApp.Name = "txtChaveSecretaApiWhatsApp";
            this.txtChaveSecretaApiWhatsApp.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtChaveSecretaApiWhatsApp.Properties.Appearance.Options.UseFont = true;
            this.txtChaveSecretaApiWhatsApp.Properties.Appearance.Options.UseTextOptions = true;
            this.txtChaveSecretaApiWhatsApp.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtChaveSecretaApiWhatsApp.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(217)))),
            ((int)(((byte)(229)))),
            ((int)(((byte)(242)))));
            this.txtChaveSecretaApiWhatsApp.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtChaveSecretaApiWhatsApp.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtChaveSecretaApiWhatsApp.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(255)))),
            ((int)(((byte)(243)))),
            ((int)(((byte)(156)))));
            this.txtChaveSecretaApiWhatsApp.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtChaveSecretaApiWhatsApp.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtChaveSecretaApiWhatsApp.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(217)))),
            ((int)(((byte)(229)))),
            ((int)(((byte)(242)))));
            this.txtChaveSecretaApiWhatsApp.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtChaveSecretaApiWhatsApp.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtChaveSecretaApiWhatsApp.Properties.AutoHeight = false;
            this.txtChaveSecretaApiWhatsApp.Properties.DisplayFormat.FormatString = "f0";
            this.txtChaveSecretaApiWhatsApp.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtChaveSecretaApiWhatsApp.Properties.EditFormat.FormatString = "f0";
            this.txtChaveSecretaApiWhatsApp.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtChaveSecretaApiWhatsApp.Properties.PasswordChar = '*';
            this.txtChaveSecretaApiWhatsApp.Size = new System.Drawing.Size(286, 17);
            this.txtChaveSecretaApiWhatsApp.TabIndex = 41;
            this.txtChaveSecretaApiWhatsApp.Visible = false;
            // lbToken
            this.lbToken.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lbToken.ForeColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))),
            ((int)(((byte)(40)))));
            this.lbToken.LinkedTo = this.txtTokenApiWhatsApp;
            this.lbToken.Location = new System.Drawing.Point(4, 98);
            this.lbToken.Name = "lbToken";
            this.lbToken.Size = new System.Drawing.Size(122, 17);
            this.lbToken.TabIndex = 42;
            this.lbToken.Text = "Token";
            this.lbToken.Visible = false;
            // txtTokenApiWhatsApp
            this.txtTokenApiWhatsApp.DataSourceInformation = null;
            this.txtTokenApiWhatsApp.Location = new System.Drawing.Point(126, 98);
            this.txtTokenApiWhatsApp.Name = "txtTokenApiWhatsApp";
            this.txtTokenApiWhatsApp.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            this.txtTokenApiWhatsApp.Properties.Appearance.Options.UseFont = true;
            this.txtTokenApiWhatsApp.Properties.Appearance.Options.UseTextOptions = true;
            this.txtTokenApiWhatsApp.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.txtTokenApiWhatsApp.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(217)))),
            ((int)(((byte)(229)))),
            ((int)(((byte)(242)))));
            this.txtTokenApiWhatsApp.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.txtTokenApiWhatsApp.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.txtTokenApiWhatsApp.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(255)))),
            ((int)(((byte)(243)))),
            ((int)(((byte)(156)))));
            this.txtTokenApiWhatsApp.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.txtTokenApiWhatsApp.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.txtTokenApiWhatsApp.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(
            ((int)(((byte)(217)))),
            ((int)(((byte)(229)))),
            ((int)(((byte)(242)))));
            this.txtTokenApiWhatsApp.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.txtTokenApiWhatsApp.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.txtTokenApiWhatsApp.Properties.AutoHeight = false;
            this.txtTokenApiWhatsApp.Properties.DisplayFormat.FormatString = "f0";
            this.txtTokenApiWhatsApp.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTokenApiWhatsApp.Properties.EditFormat.FormatString = "f0";
            this.txtTokenApiWhatsApp.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTokenApiWhatsApp.Size = new System.Drawing.Size(286, 17);
            this.txtTokenApiWhatsApp.TabIndex = 40;
            this.txtTokenApiWhatsApp.Visible = false;
            // xtraPageWhatsAppMensagemCustomizada
            this.xtraPageWhatsAppMensagemCustomizada.Controls.Add(this.tabControl4);
            this.xtraPageWhatsAppMensagemCustomizada.Name = "xtraPageWhatsAppMensagemCustomizada";
            this.xtraPageWhatsAppMensagemCustomizada.PageVisible = false;
            this.xtraPageWhatsAppMensagemCustomizada.Size = new System.Drawing.Size(889, 412);
            this.xtraPageWhatsAppMensagemCustomizada.Text = "Mensagem Customizada";
            // tabControl4
            this.tabControl4.Location = new System.Drawing.Point(6, 3);
            this.tabControl4.Name = "tabControl4";
            this.tabControl4.SelectedTabPage = this.xtraPageWhatsAppBoleto;
            this.tabControl4.Size = new System.Drawing.Size(874, 375);
            this.tabControl4.TabIndex = 0;
            this.tabControl4.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraPageWhatsAppBoleto});
            // xtraPageWhatsAppBoleto
            this.xtraPageWhatsAppBoleto.Controls.Add(this.cmdListaCamposBoletoWhatsApp);
            this.xtraPageWhatsAppBoleto.Controls.Add(this.staticText13);
            this.xtraPageWhatsAppBoleto.Controls.Add(this.cmdPreviaMensagemWhatsApp);
            this.xtraPageWhatsAppBoleto.Controls.Add(this.txtMensagemWhatsAppBoleto);
            this.xtraPageWhatsAppBoleto.Name = "xtraPageWhatsAppBoleto";
            this.xtraPageWhatsAppBoleto.Size = new System.Drawing.Size(872, 350);
            this.xtraPageWhatsAppBoleto.Text = "Boleto";
            // cmdListaCamposBoletoWhatsApp
            this.cmdListaCamposBoletoWhatsApp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdListaCamposBoletoWhatsApp.Location = new System.Drawing.Point(653, 93);
            this.cmdListaCamposBoletoWhatsApp.Name = "cmdListaCamposBoletoWhatsApp";
            this.cmdListaCamposBoletoWhatsApp.Size = new System.Drawing.Size(101, 23);
            this.cmdListaCamposBoletoWhatsApp.TabIndex = 15;
            this.cmdListaCamposBoletoWhatsApp.Text = "Lista de Campos";
            this.cmdListaCamposBoletoWhatsApp.Click += new System.EventHandler(this.cmdListaCamposBoletoWhatsApp_Click);
            // staticText13
            this.staticText13.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.staticText13.LinkedTo = null;
            this.staticText13.Location = new System.Drawing.Point(3, 16);
            this.staticText13.Name = "staticText13";
            this.staticText13.Size = new System.Drawing.Size(131, 13);
            this.staticText13.TabIndex = 11;
            this.staticText13.Text = "Mensagem personalizada";
            // cmdPreviaMensagemWhatsApp
            this.cmdPreviaMensagemWhatsApp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPreviaMensagemWhatsApp.Location = new System.Drawing.Point(760, 93);
            this.cmdPreviaMensagemWhatsApp.Name = "cmdPreviaMensagemWhatsApp";
            this.cmdPreviaMensagemWhatsApp.Size = new System.Drawing.Size(101, 23);
            this.cmdPreviaMensagemWhatsApp.TabIndex = 10;
            this.cmdPreviaMensagemWhatsApp.Text = "Prévia Mensagem";
            this.cmdPreviaMensagemWhatsApp.Click += new System.EventHandler(this.cmdPreviaMensagemWhatsApp_Click);
            // txtMensagemWhatsAppBoleto
            this.txtMensagemWhatsAppBoleto.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMensagemWhatsAppBoleto.DataSourceInformation = null;
            this.txtMensagemWhatsAppBoleto.Location = new System.Drawing.Point(3, 32);
            this.txtMensagemWhatsAppBoleto.Name = "txtMensagemWhatsAppBoleto";
            this.txtMensagemWhatsAppBoleto.Size = new System.Drawing.Size(858, 55);
            this.txtMensagemWhatsAppBoleto.TabIndex = 9;
            // dlgFileJson
            this.dlgFileJson.DefaultExt = "*.json";
            this.dlgFileJson.Filter = "Arquivos Json | *.json";
            // cmdAutenticarMicrosoft
            this.cmdAutenticarMicrosoft.Location = new System.Drawing.Point(277, 354);
            this.cmdAutenticarMicrosoft.Name = "cmdAutenticarMicrosoft";
            this.cmdAutenticarMicrosoft.Size = new System.Drawing.Size(137, 23);
            this.cmdAutenticarMicrosoft.TabIndex = 47;
            this.cmdAutenticarMicrosoft.Text = "Autenticar";
            this.cmdAutenticarMicrosoft.Visible = false;
            this.cmdAutenticarMicrosoft.Click += new System.EventHandler(this.cmdAutenticarMicrosoft_Click);
            // FormEmpresaLocal
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(899, 531);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.txtCompany);
            this.Controls.Add(this.staticText1);
            this.IconOptions.ShowIcon = false;
            this.Name = "FormEmpresaLocal";
            this.Text = "Configurações de E-mail e Serviço";
            ((System.ComponentModel.ISupportInitialize)(this.txtCompany.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.xtraPageEmail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControEmail)).EndInit();
            this.tabControEmail.ResumeLayout(false);
            this.xtraPageCredential.ResumeLayout(false);
            this.xtraPageCredential.PerformLayout();
            this.gbEmailAuth2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comunicacaoJsonMm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comunicacao3Ed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comunicacao1Ed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comunicacao2Ed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTipoEnvioEmail.Properties)).EndInit();
            this.gbSmtpNativo.ResumeLayout(false);
            this.gbSmtpNativo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserPass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmailAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCco.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmailTest.Properties)).EndInit();
            this.xtraPageCustomMessage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabMensagem)).EndInit();
            this.tabMensagem.ResumeLayout(false);
            this.pgBoletos.ResumeLayout(false);
            this.pgBoletos.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMassageCustom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtsubjectCustom.Properties)).EndInit();
            this.pgNotas.ResumeLayout(false);
            this.pgNotas.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMensagemNotaCustom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAssuntoNotaCustom.Properties)).EndInit();
            this.pgPix.ResumeLayout(false);
            this.pgPix.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMensagemPixCustom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAssuntoPixCustom.Properties)).EndInit();
            this.pgLink.ResumeLayout(false);
            this.pgLink.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMensagemLinkCustom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAssuntoLinkCustom.Properties)).EndInit();
            this.pgOutrosRecebiveis.ResumeLayout(false);
            this.pgOutrosRecebiveis.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMensagemOutrosRecebiveisCustom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAssuntoOutrosRecebiveisCustom.Properties)).EndInit();
            this.pgTemplateEmail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdtemplateEmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewtemplateEmail)).EndInit();
            this.xtraPageService.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl2)).EndInit();
            this.tabControl2.ResumeLayout(false);
            this.xtraGeneral.ResumeLayout(false);
            this.xtraGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.diaBuscaDocumentoText.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AttemptToGenerateBoeText.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboPaymentMean.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSoftwareTerceiroNfe.Properties)).EndInit();
            this.xtraTabDirectories.ResumeLayout(false);
            this.xtraTabPadraoDeNome.ResumeLayout(false);
            this.xtraTabPadraoDeNome.PerformLayout();
            this.xtraTabDirectories.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPathToSaveBoe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.boeFileNameEd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboPrinter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPathXmlNfSe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPathNfModel22.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPathNfModel21.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPathNfSe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPathXm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPadraoDeNomeXmlNfe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPadraoDeNomeDanfeNfe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPadraoDeNomeXmlNfse.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPadraoDeNomeDanfeNfse.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPathDanfe.Properties)).EndInit();
            this.xtraPageWhatsApp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl3)).EndInit();
            this.tabControl3.ResumeLayout(false);
            this.xtrPageaWhatsAppCredenciais.ResumeLayout(false);
            this.xtrPageaWhatsAppCredenciais.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTelefoneTesteWhatsApp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTelefoneApiWhatsApp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTipoAmbineteApiWhatsApp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtChaveSecretaApiWhatsApp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTokenApiWhatsApp.Properties)).EndInit();
            this.xtraPageWhatsAppMensagemCustomizada.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl4)).EndInit();
            this.tabControl4.ResumeLayout(false);
            this.xtraPageWhatsAppBoleto.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtMensagemWhatsAppBoleto.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }

}
