namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
	partial class ContratoDeCartaoForm
	{
		private void InitializeComponentPart3()
		{
			//contaProvisaoNomeEdit
			this.contaProvisaoNomeEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
			this.contaProvisaoNomeEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
			this.contaProvisaoNomeEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaProvisaoNomeEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
			this.contaProvisaoNomeEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
			this.contaProvisaoNomeEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
			this.contaProvisaoNomeEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
			this.contaProvisaoNomeEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaProvisaoNomeEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
			this.contaProvisaoNomeEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
			this.contaProvisaoNomeEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
			this.contaProvisaoNomeEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
			this.contaProvisaoNomeEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaProvisaoNomeEdit.Properties.AutoHeight = false;
			this.contaProvisaoNomeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(),
			});
			this.contaProvisaoNomeEdit.Properties.DisplayFormat.FormatString = "f0";
			this.contaProvisaoNomeEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.contaProvisaoNomeEdit.Properties.EditFormat.FormatString = "f0";
			this.contaProvisaoNomeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.contaProvisaoNomeEdit.Size = new System.Drawing.Size(365, 17);
			this.contaProvisaoNomeEdit.TabIndex = 3;
			//contaBancoNomeEdit
			this.contaBancoNomeEdit.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.contaBancoNomeEdit.DataSourceInformation = null;
			this.contaBancoNomeEdit.EditValue = "         ";
			this.contaBancoNomeEdit.Location = new System.Drawing.Point(292, 60);
			this.contaBancoNomeEdit.Name = "contaBancoNomeEdit";
			this.contaBancoNomeEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
			this.contaBancoNomeEdit.Properties.Appearance.Options.UseFont = true;
			this.contaBancoNomeEdit.Properties.Appearance.Options.UseTextOptions = true;
			this.contaBancoNomeEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaBancoNomeEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
			this.contaBancoNomeEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
			this.contaBancoNomeEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
			this.contaBancoNomeEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
			this.contaBancoNomeEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaBancoNomeEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
			this.contaBancoNomeEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
			this.contaBancoNomeEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
			this.contaBancoNomeEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
			this.contaBancoNomeEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaBancoNomeEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
			this.contaBancoNomeEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
			this.contaBancoNomeEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
			this.contaBancoNomeEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
			this.contaBancoNomeEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaBancoNomeEdit.Properties.AutoHeight = false;
			this.contaBancoNomeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.contaBancoNomeEdit.Properties.DisplayFormat.FormatString = "f0";
			this.contaBancoNomeEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.contaBancoNomeEdit.Properties.EditFormat.FormatString = "f0";
			this.contaBancoNomeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.contaBancoNomeEdit.Size = new System.Drawing.Size(365, 17);
			this.contaBancoNomeEdit.TabIndex = 7;
			//lblAccountTax
			this.lblAccountTax.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblAccountTax.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblAccountTax.Location = new System.Drawing.Point(6, 187);
			this.lblAccountTax.Name = "lblAccountTax";
			this.lblAccountTax.Size = new System.Drawing.Size(184, 17);
			this.lblAccountTax.TabIndex = 20;
			this.lblAccountTax.Text = "Conta de Ajuste Debito";
			//contaCancelamentoNomeEdit
			this.contaCancelamentoNomeEdit.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.contaCancelamentoNomeEdit.DataSourceInformation = null;
			this.contaCancelamentoNomeEdit.Location = new System.Drawing.Point(292, 126);
			this.contaCancelamentoNomeEdit.Name = "contaCancelamentoNomeEdit";
			this.contaCancelamentoNomeEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
			this.contaCancelamentoNomeEdit.Properties.Appearance.Options.UseFont = true;
			this.contaCancelamentoNomeEdit.Properties.Appearance.Options.UseTextOptions = true;
			this.contaCancelamentoNomeEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaCancelamentoNomeEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
			this.contaCancelamentoNomeEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
			this.contaCancelamentoNomeEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
			this.contaCancelamentoNomeEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
			this.contaCancelamentoNomeEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaCancelamentoNomeEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
			this.contaCancelamentoNomeEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
			this.contaCancelamentoNomeEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
			this.contaCancelamentoNomeEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
			this.contaCancelamentoNomeEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaCancelamentoNomeEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
			this.contaCancelamentoNomeEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
			this.contaCancelamentoNomeEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
			this.contaCancelamentoNomeEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
			this.contaCancelamentoNomeEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaCancelamentoNomeEdit.Properties.AutoHeight = false;
			this.contaCancelamentoNomeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.contaCancelamentoNomeEdit.Properties.DisplayFormat.FormatString = "f0";
			this.contaCancelamentoNomeEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.contaCancelamentoNomeEdit.Properties.EditFormat.FormatString = "f0";
			this.contaCancelamentoNomeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.contaCancelamentoNomeEdit.Size = new System.Drawing.Size(365, 17);
			this.contaCancelamentoNomeEdit.TabIndex = 15;
			//contaAntecipacaoNomeEdit
			this.contaAntecipacaoNomeEdit.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.contaAntecipacaoNomeEdit.DataSourceInformation = null;
			this.contaAntecipacaoNomeEdit.Location = new System.Drawing.Point(292, 158);
			this.contaAntecipacaoNomeEdit.Name = "contaAntecipacaoNomeEdit";
			this.contaAntecipacaoNomeEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
			this.contaAntecipacaoNomeEdit.Properties.Appearance.Options.UseFont = true;
			this.contaAntecipacaoNomeEdit.Properties.Appearance.Options.UseTextOptions = true;
			this.contaAntecipacaoNomeEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
			this.contaAntecipacaoNomeEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
			this.contaAntecipacaoNomeEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
			this.contaAntecipacaoNomeEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
			this.contaAntecipacaoNomeEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.contaAntecipacaoNomeEdit.Properties.AutoHeight = false;
			this.contaAntecipacaoNomeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.contaAntecipacaoNomeEdit.Properties.DisplayFormat.FormatString = "f0";
			this.contaAntecipacaoNomeEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.contaAntecipacaoNomeEdit.Properties.EditFormat.FormatString = "f0";
			this.contaAntecipacaoNomeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.contaAntecipacaoNomeEdit.Size = new System.Drawing.Size(365, 17);
			this.contaAntecipacaoNomeEdit.TabIndex = 19;
			//lblAccountDiscount
			this.lblAccountDiscount.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblAccountDiscount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblAccountDiscount.Location = new System.Drawing.Point(6, 158);
			this.lblAccountDiscount.Name = "lblAccountDiscount";
			this.lblAccountDiscount.Size = new System.Drawing.Size(184, 17);
			this.lblAccountDiscount.TabIndex = 16;
			this.lblAccountDiscount.Text = "Conta de Antecipação";
			//chkHabilitarCentrosDeCustos
			this.chkHabilitarCentrosDeCustos.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.chkHabilitarCentrosDeCustos.AutoSize = true;
			this.chkHabilitarCentrosDeCustos.DataSourceInformation = null;
			this.chkHabilitarCentrosDeCustos.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.chkHabilitarCentrosDeCustos.Location = new System.Drawing.Point(696, 20);
			this.chkHabilitarCentrosDeCustos.Name = "chkHabilitarCentrosDeCustos";
			this.chkHabilitarCentrosDeCustos.Size = new System.Drawing.Size(189, 17);
			this.chkHabilitarCentrosDeCustos.TabIndex = 34;
			this.chkHabilitarCentrosDeCustos.Text = "Habilitar dimensões para comissão";
			this.chkHabilitarCentrosDeCustos.UseVisualStyleBackColor = true;
			this.chkHabilitarCentrosDeCustos.CheckedChanged += new System.EventHandler(this.chkHabilitarCentrosDeCustos_CheckedChanged);
			//chk_HabilitaCentroDeCustoAjuste
			this.chk_HabilitaCentroDeCustoAjuste.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.chk_HabilitaCentroDeCustoAjuste.AutoSize = true;
			this.chk_HabilitaCentroDeCustoAjuste.DataSourceInformation = null;
			this.chk_HabilitaCentroDeCustoAjuste.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.chk_HabilitaCentroDeCustoAjuste.Location = new System.Drawing.Point(696, 161);
			this.chk_HabilitaCentroDeCustoAjuste.Name = "chk_HabilitaCentroDeCustoAjuste";
			this.chk_HabilitaCentroDeCustoAjuste.Size = new System.Drawing.Size(181, 17);
			this.chk_HabilitaCentroDeCustoAjuste.TabIndex = 37;
			this.chk_HabilitaCentroDeCustoAjuste.Text = "Habilitar dimensões para ajustes";
			this.chk_HabilitaCentroDeCustoAjuste.UseVisualStyleBackColor = true;
			this.chk_HabilitaCentroDeCustoAjuste.CheckedChanged += new System.EventHandler(this.chk_HabilitaCentroDeCustoAjuste_CheckedChanged);
			//lblCentroDeCustoAjuste5
			this.lblCentroDeCustoAjuste5.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroDeCustoAjuste5.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroDeCustoAjuste5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroDeCustoAjuste5.LinkedTo = this.cbCentroDeCustosAjuste5;
			this.lblCentroDeCustoAjuste5.Location = new System.Drawing.Point(696, 277);
			this.lblCentroDeCustoAjuste5.Name = "lblCentroDeCustoAjuste5";
			this.lblCentroDeCustoAjuste5.Size = new System.Drawing.Size(105, 17);
			this.lblCentroDeCustoAjuste5.TabIndex = 141;
			this.lblCentroDeCustoAjuste5.Text = "Dimensão 5";
			//cbCentroDeCustosAjuste5
			this.cbCentroDeCustosAjuste5.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustosAjuste5.DataSourceInformation = null;
			this.cbCentroDeCustosAjuste5.Location = new System.Drawing.Point(801, 277);
			this.cbCentroDeCustosAjuste5.Name = "cbCentroDeCustosAjuste5";
			this.cbCentroDeCustosAjuste5.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustosAjuste5.Properties.AutoHeight = false;
			this.cbCentroDeCustosAjuste5.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustosAjuste5.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustosAjuste5.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustosAjuste5.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustosAjuste5.TabIndex = 137;
			this.cbCentroDeCustosAjuste5.ValueAlign = Nampula.UI.eValueAlign.Left;
			//lblCentroDeCustoAjuste4
			this.lblCentroDeCustoAjuste4.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroDeCustoAjuste4.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroDeCustoAjuste4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroDeCustoAjuste4.LinkedTo = this.cbCentroDeCustosAjuste4;
			this.lblCentroDeCustoAjuste4.Location = new System.Drawing.Point(696, 253);
			this.lblCentroDeCustoAjuste4.Name = "lblCentroDeCustoAjuste4";
			this.lblCentroDeCustoAjuste4.Size = new System.Drawing.Size(105, 17);
			this.lblCentroDeCustoAjuste4.TabIndex = 140;
			this.lblCentroDeCustoAjuste4.Text = "Dimensão 4";
			//cbCentroDeCustosAjuste4
			this.cbCentroDeCustosAjuste4.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustosAjuste4.DataSourceInformation = null;
			this.cbCentroDeCustosAjuste4.Location = new System.Drawing.Point(801, 253);
			this.cbCentroDeCustosAjuste4.Name = "cbCentroDeCustosAjuste4";
			this.cbCentroDeCustosAjuste4.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustosAjuste4.Properties.AutoHeight = false;
			this.cbCentroDeCustosAjuste4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustosAjuste4.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustosAjuste4.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustosAjuste4.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustosAjuste4.TabIndex = 136;
			this.cbCentroDeCustosAjuste4.ValueAlign = Nampula.UI.eValueAlign.Left;
			//lblCentroDeCustoAjuste3
			this.lblCentroDeCustoAjuste3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroDeCustoAjuste3.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroDeCustoAjuste3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroDeCustoAjuste3.LinkedTo = this.cbCentroDeCustosAjuste3;
			this.lblCentroDeCustoAjuste3.Location = new System.Drawing.Point(696, 230);
			this.lblCentroDeCustoAjuste3.Name = "lblCentroDeCustoAjuste3";
			this.lblCentroDeCustoAjuste3.Size = new System.Drawing.Size(105, 17);
			this.lblCentroDeCustoAjuste3.TabIndex = 139;
			this.lblCentroDeCustoAjuste3.Text = "Dimensão 3";
			//cbCentroDeCustosAjuste3
			this.cbCentroDeCustosAjuste3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustosAjuste3.DataSourceInformation = null;
			this.cbCentroDeCustosAjuste3.Location = new System.Drawing.Point(801, 230);
			this.cbCentroDeCustosAjuste3.Name = "cbCentroDeCustosAjuste3";
			this.cbCentroDeCustosAjuste3.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustosAjuste3.Properties.AutoHeight = false;
			this.cbCentroDeCustosAjuste3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustosAjuste3.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustosAjuste3.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustosAjuste3.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustosAjuste3.TabIndex = 135;
			this.cbCentroDeCustosAjuste3.ValueAlign = Nampula.UI.eValueAlign.Left;
			//lblCentroDeCustoAjuste2
			this.lblCentroDeCustoAjuste2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroDeCustoAjuste2.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroDeCustoAjuste2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroDeCustoAjuste2.LinkedTo = this.cbCentroDeCustosAjuste2;
			this.lblCentroDeCustoAjuste2.Location = new System.Drawing.Point(696, 207);
			this.lblCentroDeCustoAjuste2.Name = "lblCentroDeCustoAjuste2";
			this.lblCentroDeCustoAjuste2.Size = new System.Drawing.Size(105, 17);
			this.lblCentroDeCustoAjuste2.TabIndex = 138;
			this.lblCentroDeCustoAjuste2.Text = "Dimensão 2";
			//cbCentroDeCustosAjuste2
			this.cbCentroDeCustosAjuste2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustosAjuste2.DataSourceInformation = null;
			this.cbCentroDeCustosAjuste2.Location = new System.Drawing.Point(801, 207);
			this.cbCentroDeCustosAjuste2.Name = "cbCentroDeCustosAjuste2";
			this.cbCentroDeCustosAjuste2.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustosAjuste2.Properties.AutoHeight = false;
			this.cbCentroDeCustosAjuste2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustosAjuste2.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustosAjuste2.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustosAjuste2.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustosAjuste2.TabIndex = 134;
			this.cbCentroDeCustosAjuste2.ValueAlign = Nampula.UI.eValueAlign.Left;
			//lblCentroDeCustoAjuste1
			this.lblCentroDeCustoAjuste1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroDeCustoAjuste1.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroDeCustoAjuste1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroDeCustoAjuste1.LinkedTo = this.cbCentroDeCustosAjuste;
			this.lblCentroDeCustoAjuste1.Location = new System.Drawing.Point(696, 184);
			this.lblCentroDeCustoAjuste1.Name = "lblCentroDeCustoAjuste1";
			this.lblCentroDeCustoAjuste1.Size = new System.Drawing.Size(105, 17);
			this.lblCentroDeCustoAjuste1.TabIndex = 133;
			this.lblCentroDeCustoAjuste1.Text = "Dimensão 1";
			//cbCentroDeCustosAjuste
			this.cbCentroDeCustosAjuste.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustosAjuste.DataSourceInformation = null;
			this.cbCentroDeCustosAjuste.Location = new System.Drawing.Point(801, 184);
			this.cbCentroDeCustosAjuste.Name = "cbCentroDeCustosAjuste";
			this.cbCentroDeCustosAjuste.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustosAjuste.Properties.AutoHeight = false;
			this.cbCentroDeCustosAjuste.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustosAjuste.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustosAjuste.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustosAjuste.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustosAjuste.TabIndex = 132;
			this.cbCentroDeCustosAjuste.ValueAlign = Nampula.UI.eValueAlign.Left;
			//cbCentroDeCustos5
			this.cbCentroDeCustos5.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustos5.DataSourceInformation = null;
			this.cbCentroDeCustos5.Location = new System.Drawing.Point(801, 135);
			this.cbCentroDeCustos5.Name = "cbCentroDeCustos5";
			this.cbCentroDeCustos5.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustos5.Properties.AutoHeight = false;
			this.cbCentroDeCustos5.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustos5.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustos5.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustos5.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustos5.TabIndex = 131;
			this.cbCentroDeCustos5.ValueAlign = Nampula.UI.eValueAlign.Left;
			//lblCentroCustos5
			this.lblCentroCustos5.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroCustos5.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroCustos5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroCustos5.LinkedTo = this.cbCentroDeCustos5;
			this.lblCentroCustos5.Location = new System.Drawing.Point(696, 135);
			this.lblCentroCustos5.Name = "lblCentroCustos5";
			this.lblCentroCustos5.Size = new System.Drawing.Size(105, 17);
			this.lblCentroCustos5.TabIndex = 130;
			this.lblCentroCustos5.Text = "Dimensão 5";
			//cbCentroDeCustos4
			this.cbCentroDeCustos4.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustos4.DataSourceInformation = null;
			this.cbCentroDeCustos4.Location = new System.Drawing.Point(801, 112);
			this.cbCentroDeCustos4.Name = "cbCentroDeCustos4";
			this.cbCentroDeCustos4.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustos4.Properties.AutoHeight = false;
			this.cbCentroDeCustos4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustos4.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustos4.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustos4.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustos4.TabIndex = 129;
			this.cbCentroDeCustos4.ValueAlign = Nampula.UI.eValueAlign.Left;
			//lblCentroCustos4
			this.lblCentroCustos4.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroCustos4.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroCustos4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroCustos4.LinkedTo = this.cbCentroDeCustos4;
			this.lblCentroCustos4.Location = new System.Drawing.Point(696, 112);
			this.lblCentroCustos4.Name = "lblCentroCustos4";
			this.lblCentroCustos4.Size = new System.Drawing.Size(105, 17);
			this.lblCentroCustos4.TabIndex = 128;
			this.lblCentroCustos4.Text = "Dimensão 4";
			//cbCentroDeCustos3
			this.cbCentroDeCustos3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustos3.DataSourceInformation = null;
			this.cbCentroDeCustos3.Location = new System.Drawing.Point(801, 89);
			this.cbCentroDeCustos3.Name = "cbCentroDeCustos3";
			this.cbCentroDeCustos3.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustos3.Properties.AutoHeight = false;
			this.cbCentroDeCustos3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustos3.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustos3.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustos3.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustos3.TabIndex = 127;
			this.cbCentroDeCustos3.ValueAlign = Nampula.UI.eValueAlign.Left;
			//lblCentroCustos3
			this.lblCentroCustos3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroCustos3.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroCustos3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroCustos3.LinkedTo = this.cbCentroDeCustos3;
			this.lblCentroCustos3.Location = new System.Drawing.Point(696, 89);
			this.lblCentroCustos3.Name = "lblCentroCustos3";
			this.lblCentroCustos3.Size = new System.Drawing.Size(105, 17);
			this.lblCentroCustos3.TabIndex = 126;
			this.lblCentroCustos3.Text = "Dimensão 3";
			//cbCentroDeCustos2
			this.cbCentroDeCustos2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustos2.DataSourceInformation = null;
			this.cbCentroDeCustos2.Location = new System.Drawing.Point(801, 66);
			this.cbCentroDeCustos2.Name = "cbCentroDeCustos2";
			this.cbCentroDeCustos2.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustos2.Properties.AutoHeight = false;
			this.cbCentroDeCustos2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustos2.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustos2.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustos2.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustos2.TabIndex = 125;
			this.cbCentroDeCustos2.ValueAlign = Nampula.UI.eValueAlign.Left;
			//lblCentroCustos2
			this.lblCentroCustos2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroCustos2.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroCustos2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroCustos2.LinkedTo = this.cbCentroDeCustos2;
			this.lblCentroCustos2.Location = new System.Drawing.Point(696, 66);
			this.lblCentroCustos2.Name = "lblCentroCustos2";
			this.lblCentroCustos2.Size = new System.Drawing.Size(105, 17);
			this.lblCentroCustos2.TabIndex = 124;
			this.lblCentroCustos2.Text = "Dimensão 2";
			//cbCentroDeCustos1
			this.cbCentroDeCustos1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbCentroDeCustos1.DataSourceInformation = null;
			this.cbCentroDeCustos1.Location = new System.Drawing.Point(801, 43);
			this.cbCentroDeCustos1.Name = "cbCentroDeCustos1";
			this.cbCentroDeCustos1.Properties.Appearance.Options.UseFont = true;
			this.cbCentroDeCustos1.Properties.AutoHeight = false;
			this.cbCentroDeCustos1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCentroDeCustos1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbCentroDeCustos1.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
			this.cbCentroDeCustos1.Size = new System.Drawing.Size(160, 17);
			this.cbCentroDeCustos1.TabIndex = 123;
			this.cbCentroDeCustos1.ValueAlign = Nampula.UI.eValueAlign.Left;
			//lblCentroCustos1
			this.lblCentroCustos1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblCentroCustos1.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblCentroCustos1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCentroCustos1.LinkedTo = this.cbCentroDeCustos1;
			this.lblCentroCustos1.Location = new System.Drawing.Point(696, 43);
			this.lblCentroCustos1.Name = "lblCentroCustos1";
			this.lblCentroCustos1.Size = new System.Drawing.Size(105, 17);
			this.lblCentroCustos1.TabIndex = 35;
			this.lblCentroCustos1.Text = "Dimensão 1";
			//chkGravarNrComprovanteLcmDeposito
			this.chkGravarNrComprovanteLcmDeposito.AutoSize = true;
			this.chkGravarNrComprovanteLcmDeposito.DataSourceInformation = null;
			this.chkGravarNrComprovanteLcmDeposito.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.chkGravarNrComprovanteLcmDeposito.Location = new System.Drawing.Point(590, 158);
			this.chkGravarNrComprovanteLcmDeposito.Name = "chkGravarNrComprovanteLcmDeposito";
			this.chkGravarNrComprovanteLcmDeposito.Size = new System.Drawing.Size(240, 17);
			this.chkGravarNrComprovanteLcmDeposito.TabIndex = 27;
			this.chkGravarNrComprovanteLcmDeposito.Text = "Gravar Nr.Comprovante no LCM do Depósito";
			this.chkGravarNrComprovanteLcmDeposito.UseVisualStyleBackColor = true;
			//chkValidarValoresConciliacaoAutomatica
			this.chkValidarValoresConciliacaoAutomatica.AutoSize = true;
			this.chkValidarValoresConciliacaoAutomatica.DataSourceInformation = null;
			this.chkValidarValoresConciliacaoAutomatica.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.chkValidarValoresConciliacaoAutomatica.Location = new System.Drawing.Point(590, 138);
			this.chkValidarValoresConciliacaoAutomatica.Name = "chkValidarValoresConciliacaoAutomatica";
			this.chkValidarValoresConciliacaoAutomatica.Size = new System.Drawing.Size(221, 17);
			this.chkValidarValoresConciliacaoAutomatica.TabIndex = 33;
			this.chkValidarValoresConciliacaoAutomatica.Text = "Validar valores na conciliação automática";
			this.chkValidarValoresConciliacaoAutomatica.UseVisualStyleBackColor = true;
			//chkUsarDataTransacaoCartao
			this.chkUsarDataTransacaoCartao.AutoSize = true;
			this.chkUsarDataTransacaoCartao.DataSourceInformation = null;
			this.chkUsarDataTransacaoCartao.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.chkUsarDataTransacaoCartao.Location = new System.Drawing.Point(590, 176);
			this.chkUsarDataTransacaoCartao.Name = "chkUsarDataTransacaoCartao";
			this.chkUsarDataTransacaoCartao.Size = new System.Drawing.Size(330, 17);
			this.chkUsarDataTransacaoCartao.TabIndex = 25;
			this.chkUsarDataTransacaoCartao.Text = "Usar campo de usuário Data da Transação do CR na conciliação";
			this.chkUsarDataTransacaoCartao.UseVisualStyleBackColor = true;
			//tabWebService
			this.tabWebService.Controls.Add(this.gbWebService);
			this.tabWebService.Controls.Add(this.cmdSolicitarAutorizacao);
			this.tabWebService.Name = "tabWebService";
			this.tabWebService.Size = new System.Drawing.Size(991, 568);
			this.tabWebService.Text = "WebService";
			//gbWebService
			this.gbWebService.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.gbWebService.Controls.Add(this.cboLayoutWebService);
			this.gbWebService.Controls.Add(this.wsSenhaStatic);
			this.gbWebService.Controls.Add(this.cmdAtualizarUrl);
			this.gbWebService.Controls.Add(this.wsSenhaEdit);
			this.gbWebService.Controls.Add(this.wsUsuarioStatic);
			this.gbWebService.Controls.Add(this.wsUsuarioEdit);
			this.gbWebService.Controls.Add(this.staticText10);
			this.gbWebService.Controls.Add(this.wsUrlStatic);
			this.gbWebService.Controls.Add(this.wsUrlEdit);
			this.gbWebService.Controls.Add(this.wsChaveAutorizacaoEncryptedDataStatic);
			this.gbWebService.Controls.Add(this.wsChaveAutorizacaoRawDataStatic);
			this.gbWebService.Controls.Add(this.wsChaveAutorizacaoEncryptedDataEdit);
			this.gbWebService.Controls.Add(this.wsChaveDeAutorizacaoStatic);
			this.gbWebService.Controls.Add(this.wsChaveAutorizacaoRawDataEdit);
			this.gbWebService.Controls.Add(this.wsChaveDeAutorizacaoEdit);
			this.gbWebService.Font = new System.Drawing.Font("Tahoma", 8.25F, (System.Drawing.FontStyle.Bold));
			this.gbWebService.Location = new System.Drawing.Point(7, 13);
			this.gbWebService.Name = "gbWebService";
			this.gbWebService.Size = new System.Drawing.Size(807, 162);
			this.gbWebService.TabIndex = 25;
			this.gbWebService.TabStop = false;
			this.gbWebService.Text = "Configurações do WebService";
			//cboLayoutWebService
			this.cboLayoutWebService.DataSourceInformation = null;
			this.cboLayoutWebService.Location = new System.Drawing.Point(199, 27);
			this.cboLayoutWebService.Name = "cboLayoutWebService";
			this.cboLayoutWebService.Properties.Appearance.Options.UseFont = true;
			this.cboLayoutWebService.Properties.AutoHeight = false;
			this.cboLayoutWebService.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cboLayoutWebService.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cboLayoutWebService.Size = new System.Drawing.Size(597, 17);
			this.cboLayoutWebService.TabIndex = 16;
			//wsSenhaStatic
			this.wsSenhaStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.wsSenhaStatic.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.wsSenhaStatic.LinkedTo = this.wsSenhaEdit;
			this.wsSenhaStatic.Location = new System.Drawing.Point(404, 125);
			this.wsSenhaStatic.Name = "wsSenhaStatic";
			this.wsSenhaStatic.Size = new System.Drawing.Size(128, 17);
			this.wsSenhaStatic.TabIndex = 7;
			this.wsSenhaStatic.Text = "Senha de Autenticação";
			//wsSenhaEdit
			this.wsSenhaEdit.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.wsSenhaEdit.DataSourceInformation = null;
			this.wsSenhaEdit.Location = new System.Drawing.Point(532, 125);
			this.wsSenhaEdit.Name = "wsSenhaEdit";
		}
	}
}
