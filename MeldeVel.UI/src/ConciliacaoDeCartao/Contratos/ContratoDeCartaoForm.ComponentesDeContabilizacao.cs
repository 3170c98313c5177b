using DevExpress.XtraEditors;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using Nampula.Framework;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using SAPbobsCOM;
using Microsoft.VisualBasic;
using System.Reflection.Emit;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    public partial class ContratoDeCartaoForm : Nampula.UI.Form
    {
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.

        private void InitializeComponentPart5()
        {
           
            this.chkUsarProjetoDoEquipamento.Location = new System.Drawing.Point(7, 26);
            this.chkUsarProjetoDoEquipamento.Name = "chkUsarProjetoDoEquipamento";
            this.chkUsarProjetoDoEquipamento.Size = new System.Drawing.Size(228, 17);
            this.chkUsarProjetoDoEquipamento.TabIndex = 27;
            this.chkUsarProjetoDoEquipamento.Text = "Usar Projeto do Cadastro de Equipamento";
            this.chkUsarProjetoDoEquipamento.UseVisualStyleBackColor = true;
            //
            // chkGerarLcmAgrupadoComprovanteCartao
            //
            this.chkGerarLcmAgrupadoComprovanteCartao.AutoSize = true;
            this.chkGerarLcmAgrupadoComprovanteCartao.DataSourceInformation = null;
            this.chkGerarLcmAgrupadoComprovanteCartao.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.chkGerarLcmAgrupadoComprovanteCartao.Location = new System.Drawing.Point(442, 26);
            this.chkGerarLcmAgrupadoComprovanteCartao.Name = "chkGerarLcmAgrupadoComprovanteCartao";
            this.chkGerarLcmAgrupadoComprovanteCartao.Size = new System.Drawing.Size(230, 17);
            this.chkGerarLcmAgrupadoComprovanteCartao.TabIndex = 26;
            this.chkGerarLcmAgrupadoComprovanteCartao.Text = "LCM Agrupado de Comprovante de Cartão";
            this.chkGerarLcmAgrupadoComprovanteCartao.UseVisualStyleBackColor = true;
            //
            // chkContasReceberAgrupado
            //
            this.chkContasReceberAgrupado.AutoSize = true;
            this.chkContasReceberAgrupado.DataSourceInformation = null;
            this.chkContasReceberAgrupado.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.chkContasReceberAgrupado.Location = new System.Drawing.Point(442, 6);
            this.chkContasReceberAgrupado.Name = "chkContasReceberAgrupado";
            this.chkContasReceberAgrupado.Size = new System.Drawing.Size(162, 17);
            this.chkContasReceberAgrupado.TabIndex = 26;
            this.chkContasReceberAgrupado.Text = "Contas a Receber Agrupado";
            this.chkContasReceberAgrupado.UseVisualStyleBackColor = true;
            //
            // cmdCriarTabMovVenda
            //

            this.cmdCriarTabMovVenda.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCriarTabMovVenda.Location = new System.Drawing.Point(9, 95);
            this.cmdCriarTabMovVenda.Name = "cmdCriarTabMovVenda";
            this.cmdCriarTabMovVenda.Size = new System.Drawing.Size(200, 23);
            this.cmdCriarTabMovVenda.TabIndex = 21;
            this.cmdCriarTabMovVenda.Text = "Criar Tabelas Integração de Vendas";
            this.cmdCriarTabMovVenda.ToolTip = "Criar Tabelas para Integração de Movimentos de Vendas";
            this.cmdCriarTabMovVenda.Click += new System.EventHandler(this.cmdCriarTabMovVenda_Click);
            //
            // chkGerarComprovanteCartao
            //
            this.chkGerarComprovanteCartao.AutoSize = true;
            this.chkGerarComprovanteCartao.DataSourceInformation = null;
            this.chkGerarComprovanteCartao.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.chkGerarComprovanteCartao.Location = new System.Drawing.Point(7, 6);
            this.chkGerarComprovanteCartao.Name = "chkGerarComprovanteCartao";
            this.chkGerarComprovanteCartao.Size = new System.Drawing.Size(373, 17);
            this.chkGerarComprovanteCartao.TabIndex = 26;
            this.chkGerarComprovanteCartao.Text = "Gerar Contas a Receber por Conta para comprovantes não identificados";
            this.chkGerarComprovanteCartao.UseVisualStyleBackColor = true;
            //
            // gbContabilizacaoAlternativa
            //
            this.gbContabilizacaoAlternativa.Location = new System.Drawing.Point(0, 0);
            this.gbContabilizacaoAlternativa.Name = "gbContabilizacaoAlternativa";
            this.gbContabilizacaoAlternativa.Size = new System.Drawing.Size(200, 100);
            this.gbContabilizacaoAlternativa.TabIndex = 0;
            this.gbContabilizacaoAlternativa.TabStop = false;


            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOK.Location = new System.Drawing.Point(10, 601);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 0;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);

            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCancel.Location = new System.Drawing.Point(90, 601);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "Cancelar";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);


            // gridView1
            // 
            this.gridView1.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.gridView1.Name = "gridView1";
            // 
            // cmdReplicar
            // 
            this.cmdReplicar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.cmdReplicar.Location = new System.Drawing.Point(851, 601);
            this.cmdReplicar.Name = "cmdReplicar";
            this.cmdReplicar.Size = new System.Drawing.Size(123, 23);
            this.cmdReplicar.TabIndex = 1;
            this.cmdReplicar.Text = "Replicar Configurações";
            this.cmdReplicar.ToolTip = "Replicar as configurações do contrato para outros contatos";
            this.cmdReplicar.Click += new System.EventHandler(this.cmdReplicar_Click_1);

            //
            // cmdLog
            //
            this.cmdLog.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.cmdLog.Location = new System.Drawing.Point(168, 601);
            this.cmdLog.Name = "cmdLog";
            this.cmdLog.Size = new System.Drawing.Size(75, 23);
            this.cmdLog.TabIndex = 117;
            this.cmdLog.Text = "Log";
            //
            // contaProvisaoEdit
            //
            this.contaProvisaoEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.contaProvisaoEdit.DataSourceInformation = null;
            this.contaProvisaoEdit.Location = new System.Drawing.Point(192, 28);
            this.contaProvisaoEdit.Name = "contaProvisaoEdit";
            this.contaProvisaoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25f);
            this.contaProvisaoEdit.Properties.Appearance.Options.UseFont = true;
            this.contaProvisaoEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contaProvisaoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaProvisaoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaProvisaoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.contaProvisaoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.contaProvisaoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.contaProvisaoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaProvisaoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.contaProvisaoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.contaProvisaoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.contaProvisaoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.contaProvisaoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaProvisaoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaProvisaoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.contaProvisaoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.contaProvisaoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.contaProvisaoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaProvisaoEdit.Properties.AutoHeight = false;
            this.contaProvisaoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.contaProvisaoEdit.Properties.DisplayFormat.FormatString = "f0";
            this.contaProvisaoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaProvisaoEdit.Properties.EditFormat.FormatString = "f0";
            this.contaProvisaoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaProvisaoEdit.Size = new System.Drawing.Size(93, 17);
            this.contaProvisaoEdit.TabIndex = 3;
            //
            // contaBancoEdit
            //
            this.contaBancoEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.contaBancoEdit.DataSourceInformation = null;
            this.contaBancoEdit.Location = new System.Drawing.Point(192, 60);
            this.contaBancoEdit.Name = "contaBancoEdit";
            this.contaBancoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25f);
            this.contaBancoEdit.Properties.Appearance.Options.UseFont = true;
            this.contaBancoEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contaBancoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaBancoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaBancoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.contaBancoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.contaBancoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.contaBancoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaBancoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.contaBancoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.contaBancoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.contaBancoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.contaBancoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaBancoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaBancoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.contaBancoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.contaBancoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.contaBancoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaBancoEdit.Properties.AutoHeight = false;
            this.contaBancoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.contaBancoEdit.Properties.DisplayFormat.FormatString = "f0";
            this.contaBancoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaBancoEdit.Properties.EditFormat.FormatString = "f0";
            this.contaBancoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaBancoEdit.Size = new System.Drawing.Size(93, 17);
            this.contaBancoEdit.TabIndex = 3;
            //
            // contaComissaoEdit
            //
            this.contaComissaoEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.contaComissaoEdit.DataSourceInformation = null;
            this.contaComissaoEdit.Location = new System.Drawing.Point(192, 94);
            this.contaComissaoEdit.Name = "contaComissaoEdit";
            this.contaComissaoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25f);
            this.contaComissaoEdit.Properties.Appearance.Options.UseFont = true;
            this.contaComissaoEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contaComissaoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaComissaoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaComissaoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.contaComissaoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.contaComissaoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.contaComissaoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaComissaoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.contaComissaoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.contaComissaoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.contaComissaoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.contaComissaoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaComissaoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaComissaoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.contaComissaoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.contaComissaoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.contaComissaoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaComissaoEdit.Properties.AutoHeight = false;
            this.contaComissaoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.contaComissaoEdit.Properties.DisplayFormat.FormatString = "f0";
            this.contaComissaoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaComissaoEdit.Properties.EditFormat.FormatString = "f0";
            this.contaComissaoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaComissaoEdit.Size = new System.Drawing.Size(93, 17);
            this.contaComissaoEdit.TabIndex = 3;
            //
            // contaCancelamentoEdit
            //
            this.contaCancelamentoEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.contaCancelamentoEdit.DataSourceInformation = null;
            this.contaCancelamentoEdit.Location = new System.Drawing.Point(192, 126);
            this.contaCancelamentoEdit.Name = "contaCancelamentoEdit";
            this.contaCancelamentoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25f);
            this.contaCancelamentoEdit.Properties.Appearance.Options.UseFont = true;
            this.contaCancelamentoEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contaCancelamentoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaCancelamentoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaCancelamentoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.contaCancelamentoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.contaCancelamentoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.contaCancelamentoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaCancelamentoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.contaCancelamentoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.contaCancelamentoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.contaCancelamentoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.contaCancelamentoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaCancelamentoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaCancelamentoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.contaCancelamentoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.contaCancelamentoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.contaCancelamentoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaCancelamentoEdit.Properties.AutoHeight = false;
            this.contaCancelamentoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.contaCancelamentoEdit.Properties.DisplayFormat.FormatString = "f0";
            this.contaCancelamentoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaCancelamentoEdit.Properties.EditFormat.FormatString = "f0";
            this.contaCancelamentoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaCancelamentoEdit.Size = new System.Drawing.Size(93, 17);
            this.contaCancelamentoEdit.TabIndex = 3;
            //
            // contaAntecipacaoEdit
            //
            this.contaAntecipacaoEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.contaAntecipacaoEdit.DataSourceInformation = null;
            this.contaAntecipacaoEdit.Location = new System.Drawing.Point(192, 158);
            this.contaAntecipacaoEdit.Name = "contaAntecipacaoEdit";
            this.contaAntecipacaoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25f);
            this.contaAntecipacaoEdit.Properties.Appearance.Options.UseFont = true;
            this.contaAntecipacaoEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contaAntecipacaoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAntecipacaoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaAntecipacaoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.contaAntecipacaoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.contaAntecipacaoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.contaAntecipacaoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAntecipacaoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.contaAntecipacaoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.contaAntecipacaoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.contaAntecipacaoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.contaAntecipacaoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAntecipacaoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaAntecipacaoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.contaAntecipacaoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.contaAntecipacaoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.contaAntecipacaoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAntecipacaoEdit.Properties.AutoHeight = false;
            this.contaAntecipacaoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.contaAntecipacaoEdit.Properties.DisplayFormat.FormatString = "f0";
            this.contaAntecipacaoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaAntecipacaoEdit.Properties.EditFormat.FormatString = "f0";
            this.contaAntecipacaoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaAntecipacaoEdit.Size = new System.Drawing.Size(93, 17);
            this.contaAntecipacaoEdit.TabIndex = 3;
            //
            // contaAjusteDebitoEdit
            //
            this.contaAjusteDebitoEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.contaAjusteDebitoEdit.DataSourceInformation = null;
            this.contaAjusteDebitoEdit.Location = new System.Drawing.Point(192, 187);
            this.contaAjusteDebitoEdit.Name = "contaAjusteDebitoEdit";
            this.contaAjusteDebitoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25f);
            this.contaAjusteDebitoEdit.Properties.Appearance.Options.UseFont = true;
            this.contaAjusteDebitoEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contaAjusteDebitoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAjusteDebitoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaAjusteDebitoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.contaAjusteDebitoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.contaAjusteDebitoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.contaAjusteDebitoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAjusteDebitoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.contaAjusteDebitoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.contaAjusteDebitoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.contaAjusteDebitoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.contaAjusteDebitoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAjusteDebitoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaAjusteDebitoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.contaAjusteDebitoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.contaAjusteDebitoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.contaAjusteDebitoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAjusteDebitoEdit.Properties.AutoHeight = false;
            this.contaAjusteDebitoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.contaAjusteDebitoEdit.Properties.DisplayFormat.FormatString = "f0";
            this.contaAjusteDebitoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaAjusteDebitoEdit.Properties.EditFormat.FormatString = "f0";
            this.contaAjusteDebitoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaAjusteDebitoEdit.Size = new System.Drawing.Size(93, 17);
            this.contaAjusteDebitoEdit.TabIndex = 3;
            //
            // contaAjusteCreditoEdit
            //
            this.contaAjusteCreditoEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.contaAjusteCreditoEdit.DataSourceInformation = null;
            this.contaAjusteCreditoEdit.Location = new System.Drawing.Point(193, 218);
            this.contaAjusteCreditoEdit.Name = "contaAjusteCreditoEdit";
            this.contaAjusteCreditoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25f);
            this.contaAjusteCreditoEdit.Properties.Appearance.Options.UseFont = true;
            this.contaAjusteCreditoEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contaAjusteCreditoEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAjusteCreditoEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaAjusteCreditoEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.contaAjusteCreditoEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.contaAjusteCreditoEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.contaAjusteCreditoEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAjusteCreditoEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.contaAjusteCreditoEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.contaAjusteCreditoEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.contaAjusteCreditoEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.contaAjusteCreditoEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAjusteCreditoEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaAjusteCreditoEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.contaAjusteCreditoEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.contaAjusteCreditoEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.contaAjusteCreditoEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAjusteCreditoEdit.Properties.AutoHeight = false;
            this.contaAjusteCreditoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.contaAjusteCreditoEdit.Properties.DisplayFormat.FormatString = "f0";
            this.contaAjusteCreditoEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaAjusteCreditoEdit.Properties.EditFormat.FormatString = "f0";
            this.contaAjusteCreditoEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaAjusteCreditoEdit.Size = new System.Drawing.Size(93, 17);
            this.contaAjusteCreditoEdit.TabIndex = 3;
            //
            // contaAluguelEdit
            //
            this.contaAluguelEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.contaAluguelEdit.DataSourceInformation = null;
            this.contaAluguelEdit.Location = new System.Drawing.Point(192, 251);
            this.contaAluguelEdit.Name = "contaAluguelEdit";
            this.contaAluguelEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25f);
            this.contaAluguelEdit.Properties.Appearance.Options.UseFont = true;
            this.contaAluguelEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contaAluguelEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAluguelEdit.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaAluguelEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
            this.contaAluguelEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.contaAluguelEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.contaAluguelEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAluguelEdit.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            this.contaAluguelEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
            this.contaAluguelEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
            this.contaAluguelEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.contaAluguelEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAluguelEdit.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            this.contaAluguelEdit.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.contaAluguelEdit.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.contaAluguelEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.contaAluguelEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.contaAluguelEdit.Properties.AutoHeight = false;
            this.contaAluguelEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.contaAluguelEdit.Properties.DisplayFormat.FormatString = "f0";
            this.contaAluguelEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaAluguelEdit.Properties.EditFormat.FormatString = "f0";
            this.contaAluguelEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contaAluguelEdit.Size = new System.Drawing.Size(93, 17);
            this.contaAluguelEdit.TabIndex = 3;
            //
            // contaCompensacaoEdit
            //
            this.contaCompensacaoEdit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.contaCompensacaoEdit.DataSourceInformation = null;
            this.contaCompensacaoEdit.Location = new System.Drawing.Point(192, 279);
            this.contaCompensacaoEdit.Name = "contaCompensacaoEdit";
            this.contaCompensacaoEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25f);
          
        }
    }
}
