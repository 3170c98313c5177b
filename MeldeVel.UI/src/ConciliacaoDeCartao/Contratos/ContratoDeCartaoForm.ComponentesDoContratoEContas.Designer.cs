using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Nampula.UI;
using System.Drawing;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    public partial class ContratoDeCartaoForm : Nampula.UI.Form
    {        
        private void InitializeComponentPart2()
        {
            ((RepositoryItem)(codigoLojaEdit.Properties)).AppearanceFocused.Options.UseForeColor = true;
            ((RepositoryItem)(codigoLojaEdit.Properties)).AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(codigoLojaEdit.Properties)).AppearanceReadOnly.Options.UseBackColor = true;
            ((RepositoryItem)(codigoLojaEdit.Properties)).AppearanceReadOnly.Options.UseForeColor = true;
            ((RepositoryItem)(codigoLojaEdit.Properties)).AutoHeight = false;
            ((RepositoryItem)(codigoLojaEdit.Properties)).DisplayFormat.FormatString = "n0";
            ((RepositoryItem)(codigoLojaEdit.Properties)).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ((RepositoryItem)(codigoLojaEdit.Properties)).EditFormat.FormatString = "n0";
            ((RepositoryItem)(codigoLojaEdit.Properties)).EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            codigoLojaEdit.Size = new System.Drawing.Size(124, 17);
            codigoLojaEdit.TabIndex = 5;
            variacaoParaConciliacaoManualEdit.DataSourceInformation = null;
            variacaoParaConciliacaoManualEdit.DataType = Nampula.UI.BoDataType.Valor;

            variacaoParaConciliacaoManualEdit.Location = new System.Drawing.Point(646, 195);
            variacaoParaConciliacaoManualEdit.Name = "variacaoParaConciliacaoManualEdit";
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AllowMouseWheel = false;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).Appearance.Font = new Font("Tahoma", 7.25F);
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).Appearance.Options.UseFont = true;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).Appearance.Options.UseTextOptions = true;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AppearanceDisabled.Options.UseBackColor = true;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AppearanceDisabled.Options.UseForeColor = true;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AppearanceFocused.Options.UseBackColor = true;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AppearanceFocused.Options.UseForeColor = true;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AppearanceReadOnly.Options.UseBackColor = true;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AppearanceReadOnly.Options.UseForeColor = true;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).AutoHeight = false;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).DisplayFormat.FormatString = "n2";
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).EditFormat.FormatString = "n2";
            ((RepositoryItem)(variacaoParaConciliacaoManualEdit.Properties)).EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            variacaoParaConciliacaoManualEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            variacaoParaConciliacaoManualEdit.Properties.MaskSettings.Set("mask", "n2");
            variacaoParaConciliacaoManualEdit.Size = new System.Drawing.Size(80, 17);
            variacaoParaConciliacaoManualEdit.TabIndex = 17;

            numeroDoContratoEdit.DataSourceInformation = null;
            numeroDoContratoEdit.Location = new System.Drawing.Point(180, 25);
            numeroDoContratoEdit.Name = "numeroDoContratoEdit";
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).Appearance.Font = new Font("Tahoma", 7.25F);
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).Appearance.Options.UseFont = true;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).Appearance.Options.UseTextOptions = true;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AppearanceDisabled.Options.UseBackColor = true;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AppearanceDisabled.Options.UseForeColor = true;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AppearanceFocused.Options.UseBackColor = true;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AppearanceFocused.Options.UseForeColor = true;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AppearanceReadOnly.Options.UseBackColor = true;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AppearanceReadOnly.Options.UseForeColor = true;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).AutoHeight = false;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).DisplayFormat.FormatString = "n0";
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).EditFormat.FormatString = "n0";
            ((RepositoryItem)(numeroDoContratoEdit.Properties)).EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            numeroDoContratoEdit.Size = new System.Drawing.Size(124, 17);
            numeroDoContratoEdit.TabIndex = 3;


            lblLoja.Font = new Font("Tahoma", 8.25F);
            lblLoja.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            lblLoja.LinkedTo = codigoLojaEdit;
            lblLoja.Location = new System.Drawing.Point(310, 25);
            lblLoja.Name = "lblLoja";
            lblLoja.Size = new System.Drawing.Size(106, 17);
            lblLoja.TabIndex = 4;
            lblLoja.Text = "Nº da Loja";

            staticText9.Font = new Font("Tahoma", 8.25F);
            staticText9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            staticText9.LinkedTo = variacaoParaConciliacaoManualEdit;
            staticText9.Location = new System.Drawing.Point(327, 195);
            staticText9.Name = "staticText9";
            staticText9.Size = new System.Drawing.Size(319, 17);
            staticText9.TabIndex = 16;
            staticText9.Text = "Permitir conciliar manualmente quando há variação de até R$";

            lblAccount.Font = new Font("Tahoma", 8.25F);
            lblAccount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            lblAccount.LinkedTo = numeroDoContratoEdit;
            lblAccount.Location = new System.Drawing.Point(11, 25);
            lblAccount.Name = "lblAccount";
            lblAccount.Size = new System.Drawing.Size(169, 17);
            lblAccount.TabIndex = 2;
            lblAccount.Text = "Nº do Contrato";


            gbContabilizacao.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right));
            gbContabilizacao.Controls.Add(linkedButton9);
            gbContabilizacao.Controls.Add(linkedButton8);
            gbContabilizacao.Controls.Add(linkedButton7);
            gbContabilizacao.Controls.Add(linkedButton6);
            gbContabilizacao.Controls.Add(linkedButton5);
            gbContabilizacao.Controls.Add(linkedButton4);
            gbContabilizacao.Controls.Add(linkedButton3);
            gbContabilizacao.Controls.Add(linkedButton2);
            gbContabilizacao.Controls.Add(linkedButton1);
            gbContabilizacao.Controls.Add(staticText6);
            gbContabilizacao.Controls.Add(contaComissaoNomeEdit);
            gbContabilizacao.Controls.Add(lblAcctCodeBank);
            gbContabilizacao.Controls.Add(staticText28);
            gbContabilizacao.Controls.Add(contaCompensacaoNomeEdit);
            gbContabilizacao.Controls.Add(contaAluguelNomeEdit);
            gbContabilizacao.Controls.Add(contaAjusteCreditoNomeEdit);
            gbContabilizacao.Controls.Add(staticText8);
            gbContabilizacao.Controls.Add(staticText5);
            gbContabilizacao.Controls.Add(staticText29);
            gbContabilizacao.Controls.Add(lblAccountIOF);
            gbContabilizacao.Controls.Add(contaAjusteDebitoNomeEdit);
            gbContabilizacao.Controls.Add(contaCompensacaoEdit);
            gbContabilizacao.Controls.Add(contaAluguelEdit);
            gbContabilizacao.Controls.Add(contaAjusteCreditoEdit);
            gbContabilizacao.Controls.Add(contaAjusteDebitoEdit);
            gbContabilizacao.Controls.Add(contaAntecipacaoEdit);
            gbContabilizacao.Controls.Add(contaCancelamentoEdit);
            gbContabilizacao.Controls.Add(contaComissaoEdit);
            gbContabilizacao.Controls.Add(contaBancoEdit);
            gbContabilizacao.Controls.Add(contaProvisaoEdit);
            gbContabilizacao.Controls.Add(contaProvisaoNomeEdit);
            gbContabilizacao.Controls.Add(contaBancoNomeEdit);
            gbContabilizacao.Controls.Add(lblAccountTax);
            gbContabilizacao.Controls.Add(contaCancelamentoNomeEdit);
            gbContabilizacao.Controls.Add(contaAntecipacaoNomeEdit);
            gbContabilizacao.Controls.Add(lblAccountDiscount);
            gbContabilizacao.Controls.Add(chkHabilitarCentrosDeCustos);
            gbContabilizacao.Controls.Add(chk_HabilitaCentroDeCustoAjuste);
            gbContabilizacao.Controls.Add(lblCentroDeCustoAjuste5);
            gbContabilizacao.Controls.Add(lblCentroDeCustoAjuste4);
            gbContabilizacao.Controls.Add(lblCentroDeCustoAjuste3);
            gbContabilizacao.Controls.Add(lblCentroDeCustoAjuste2);
            gbContabilizacao.Controls.Add(cbCentroDeCustosAjuste5);
            gbContabilizacao.Controls.Add(cbCentroDeCustosAjuste4);
            gbContabilizacao.Controls.Add(cbCentroDeCustosAjuste3);
            gbContabilizacao.Controls.Add(cbCentroDeCustosAjuste2);
            gbContabilizacao.Controls.Add(lblCentroDeCustoAjuste1);
            gbContabilizacao.Controls.Add(cbCentroDeCustosAjuste);
            gbContabilizacao.Controls.Add(cbCentroDeCustos5);
            gbContabilizacao.Controls.Add(lblCentroCustos5);
            gbContabilizacao.Controls.Add(cbCentroDeCustos4);
            gbContabilizacao.Controls.Add(lblCentroCustos4);
            gbContabilizacao.Controls.Add(cbCentroDeCustos3);
            gbContabilizacao.Controls.Add(lblCentroCustos3);
            gbContabilizacao.Controls.Add(cbCentroDeCustos2);
            gbContabilizacao.Controls.Add(lblCentroCustos2);
            gbContabilizacao.Controls.Add(cbCentroDeCustos1);
            gbContabilizacao.Controls.Add(lblCentroCustos1);
            gbContabilizacao.Font = new Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            gbContabilizacao.Location = new System.Drawing.Point(11, 241);
            gbContabilizacao.Name = "gbContabilizacao";
            gbContabilizacao.Size = new System.Drawing.Size(967, 319);
            gbContabilizacao.TabIndex = 32;
            gbContabilizacao.TabStop = false;
            gbContabilizacao.Text = "          ";

            linkedButton9.Location = new System.Drawing.Point(169, 278);
            linkedButton9.Name = "linkedButton9";
            linkedButton9.Size = new System.Drawing.Size(20, 14);
            linkedButton9.TabIndex = 33;
            linkedButton9.Text = "linkedButton9";

            linkedButton8.Location = new System.Drawing.Point(169, 251);
            linkedButton8.Name = "linkedButton8";
            linkedButton8.Size = new System.Drawing.Size(20, 14);
            linkedButton8.TabIndex = 29;
            linkedButton8.Text = "linkedButton8";

            linkedButton7.Location = new System.Drawing.Point(170, 218);
            linkedButton7.Name = "linkedButton7";
            linkedButton7.Size = new System.Drawing.Size(20, 14);
            linkedButton7.TabIndex = 25;
            linkedButton7.Text = "linkedButton7";

            linkedButton6.Location = new System.Drawing.Point(169, 187);
            linkedButton6.Name = "linkedButton6";
            linkedButton6.Size = new System.Drawing.Size(20, 14);
            linkedButton6.TabIndex = 21;
            linkedButton6.Text = "linkedButton6";

            linkedButton5.Location = new System.Drawing.Point(169, 158);
            linkedButton5.Name = "linkedButton5";
            linkedButton5.Size = new System.Drawing.Size(20, 14);
            linkedButton5.TabIndex = 17;
            linkedButton5.Text = "linkedButton5";

            linkedButton4.Location = new System.Drawing.Point(169, 126);
            linkedButton4.Name = "linkedButton4";
            linkedButton4.Size = new System.Drawing.Size(20, 14);
            linkedButton4.TabIndex = 13;
            linkedButton4.Text = "linkedButton4";

            linkedButton3.Location = new System.Drawing.Point(170, 94);
            linkedButton3.Name = "linkedButton3";
            linkedButton3.Size = new System.Drawing.Size(20, 14);
            linkedButton3.TabIndex = 9;
            linkedButton3.Text = "linkedButton3";

            linkedButton2.Location = new System.Drawing.Point(169, 59);
            linkedButton2.Name = "linkedButton2";
            linkedButton2.Size = new System.Drawing.Size(20, 14);
            linkedButton2.TabIndex = 5;
            linkedButton2.Text = "linkedButton2";

            linkedButton1.Location = new System.Drawing.Point(169, 28);
            linkedButton1.Name = "linkedButton1";
            linkedButton1.Size = new System.Drawing.Size(20, 14);
            linkedButton1.TabIndex = 1;
            linkedButton1.Text = "linkedButton1";

            staticText6.Font = new Font("Tahoma", 8.25F);
            staticText6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            staticText6.Location = new System.Drawing.Point(5, 94);
            staticText6.Name = "staticText6";
            staticText6.Size = new System.Drawing.Size(186, 17);
            staticText6.TabIndex = 8;
            staticText6.Text = "Conta para Comissão";

            contaComissaoNomeEdit.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right));
            contaComissaoNomeEdit.DataSourceInformation = null;
            contaComissaoNomeEdit.Location = new System.Drawing.Point(292, 94);
            contaComissaoNomeEdit.Name = "contaComissaoNomeEdit";
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).Appearance.Font = new Font("Tahoma", 7.25F);
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).Appearance.Options.UseFont = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).Appearance.Options.UseTextOptions = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceDisabled.Options.UseBackColor = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceDisabled.Options.UseForeColor = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceDisabled.Options.UseTextOptions = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceFocused.Options.UseBackColor = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceFocused.Options.UseForeColor = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceFocused.Options.UseTextOptions = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceReadOnly.Options.UseBackColor = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceReadOnly.Options.UseForeColor = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceReadOnly.Options.UseTextOptions = true;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).AutoHeight = false;
            contaComissaoNomeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).DisplayFormat.FormatString = "f0";
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).EditFormat.FormatString = "f0";
            ((RepositoryItem)(contaComissaoNomeEdit.Properties)).EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            contaComissaoNomeEdit.Size = new System.Drawing.Size(365, 17);
            contaComissaoNomeEdit.TabIndex = 11;

            lblAcctCodeBank.Font = new Font("Tahoma", 8.25F);
            lblAcctCodeBank.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            lblAcctCodeBank.Location = new System.Drawing.Point(5, 28);
            lblAcctCodeBank.Name = "lblAcctCodeBank";
            lblAcctCodeBank.Size = new System.Drawing.Size(186, 17);
            lblAcctCodeBank.TabIndex = 0;
            lblAcctCodeBank.Text = "Conta de Provisão";

            staticText28.Font = new Font("Tahoma", 8.25F);
            staticText28.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            staticText28.Location = new System.Drawing.Point(6, 60);
            staticText28.Name = "staticText28";
            staticText28.Size = new System.Drawing.Size(185, 17);
            staticText28.TabIndex = 4;
            staticText28.Text = "Conta do Banco";

            contaCompensacaoNomeEdit.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right));
            contaCompensacaoNomeEdit.DataSourceInformation = null;
            contaCompensacaoNomeEdit.Location = new System.Drawing.Point(292, 279);
            contaCompensacaoNomeEdit.Name = "contaCompensacaoNomeEdit";
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).Appearance.Font = new Font("Tahoma", 7.25F);
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).Appearance.Options.UseFont = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).Appearance.Options.UseTextOptions = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceDisabled.Options.UseBackColor = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceDisabled.Options.UseForeColor = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceDisabled.Options.UseTextOptions = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceFocused.Options.UseBackColor = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceFocused.Options.UseForeColor = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceFocused.Options.UseTextOptions = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceReadOnly.Options.UseBackColor = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceReadOnly.Options.UseForeColor = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceReadOnly.Options.UseTextOptions = true;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).AutoHeight = false;
            contaCompensacaoNomeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).DisplayFormat.FormatString = "f0";
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).EditFormat.FormatString = "f0";
            ((RepositoryItem)(contaCompensacaoNomeEdit.Properties)).EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            contaCompensacaoNomeEdit.Size = new System.Drawing.Size(365, 17);
            contaCompensacaoNomeEdit.TabIndex = 35;

            contaAluguelNomeEdit.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right));
            contaAluguelNomeEdit.DataSourceInformation = null;
            contaAluguelNomeEdit.Location = new System.Drawing.Point(292, 251);
            contaAluguelNomeEdit.Name = "contaAluguelNomeEdit";
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).Appearance.Font = new Font("Tahoma", 7.25F);
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).Appearance.Options.UseFont = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).Appearance.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceDisabled.Options.UseBackColor = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceDisabled.Options.UseForeColor = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceDisabled.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceFocused.Options.UseBackColor = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceFocused.Options.UseForeColor = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceFocused.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceReadOnly.Options.UseBackColor = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceReadOnly.Options.UseForeColor = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceReadOnly.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).AutoHeight = false;
            contaAluguelNomeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).DisplayFormat.FormatString = "f0";
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).EditFormat.FormatString = "f0";
            ((RepositoryItem)(contaAluguelNomeEdit.Properties)).EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            contaAluguelNomeEdit.Size = new System.Drawing.Size(365, 17);
            contaAluguelNomeEdit.TabIndex = 31;

            contaAjusteCreditoNomeEdit.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right));
            contaAjusteCreditoNomeEdit.DataSourceInformation = null;
            contaAjusteCreditoNomeEdit.Location = new System.Drawing.Point(292, 218);
            contaAjusteCreditoNomeEdit.Name = "contaAjusteCreditoNomeEdit";
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).Appearance.Font = new Font("Tahoma", 7.25F);
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).Appearance.Options.UseFont = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).Appearance.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceDisabled.Options.UseBackColor = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceDisabled.Options.UseForeColor = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceDisabled.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceFocused.Options.UseBackColor = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceFocused.Options.UseForeColor = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceFocused.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceReadOnly.Options.UseBackColor = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceReadOnly.Options.UseForeColor = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceReadOnly.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).AutoHeight = false;
            contaAjusteCreditoNomeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).DisplayFormat.FormatString = "f0";
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).EditFormat.FormatString = "f0";
            ((RepositoryItem)(contaAjusteCreditoNomeEdit.Properties)).EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            contaAjusteCreditoNomeEdit.Size = new System.Drawing.Size(365, 17);
            contaAjusteCreditoNomeEdit.TabIndex = 27;

            staticText8.Font = new Font("Tahoma", 8.25F);
            staticText8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            staticText8.Location = new System.Drawing.Point(7, 278);
            staticText8.Name = "staticText8";
            staticText8.Size = new System.Drawing.Size(183, 17);
            staticText8.TabIndex = 32;
            staticText8.Text = "Conta de Compensação";

            staticText5.Font = new Font("Tahoma", 8.25F);
            staticText5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            staticText5.Location = new System.Drawing.Point(7, 251);
            staticText5.Name = "staticText5";
            staticText5.Size = new System.Drawing.Size(183, 17);
            staticText5.TabIndex = 28;
            staticText5.Text = "Conta de Despesas de Aluguel";

            staticText29.Font = new Font("Tahoma", 8.25F);
            staticText29.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            staticText29.Location = new System.Drawing.Point(6, 126);
            staticText29.Name = "staticText29";
            staticText29.Size = new System.Drawing.Size(184, 17);
            staticText29.TabIndex = 12;
            staticText29.Text = "Conta para Cancelamento";

            lblAccountIOF.Font = new Font("Tahoma", 8.25F);
            lblAccountIOF.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            lblAccountIOF.Location = new System.Drawing.Point(6, 218);
            lblAccountIOF.Name = "lblAccountIOF";
            lblAccountIOF.Size = new System.Drawing.Size(186, 17);
            lblAccountIOF.TabIndex = 24;
            lblAccountIOF.Text = "Conta de Ajuste a Crédito";

            contaAjusteDebitoNomeEdit.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right));
            contaAjusteDebitoNomeEdit.DataSourceInformation = null;
            contaAjusteDebitoNomeEdit.Location = new System.Drawing.Point(292, 187);
            contaAjusteDebitoNomeEdit.Name = "contaAjusteDebitoNomeEdit";
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).Appearance.Font = new Font("Tahoma", 7.25F);
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).Appearance.Options.UseFont = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).Appearance.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceDisabled.Options.UseBackColor = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceDisabled.Options.UseForeColor = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceDisabled.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(243)))), ((int)(((byte)(156)))));
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceFocused.Options.UseBackColor = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceFocused.Options.UseForeColor = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceFocused.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceReadOnly.Options.UseBackColor = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceReadOnly.Options.UseForeColor = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceReadOnly.Options.UseTextOptions = true;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).AutoHeight = false;
            contaAjusteDebitoNomeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).DisplayFormat.FormatString = "f0";
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).EditFormat.FormatString = "f0";
            ((RepositoryItem)(contaAjusteDebitoNomeEdit.Properties)).EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            contaAjusteDebitoNomeEdit.Size = new System.Drawing.Size(365, 17);
            contaAjusteDebitoNomeEdit.TabIndex = 23;

            contaProvisaoNomeEdit.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right));
            contaProvisaoNomeEdit.DataSourceInformation = null;
            contaProvisaoNomeEdit.Location = new System.Drawing.Point(292, 28);
            contaProvisaoNomeEdit.Name = "contaProvisaoNomeEdit";
            ((RepositoryItem)(contaProvisaoNomeEdit.Properties)).Appearance.Font = new Font("Tahoma", 7.25F);
            ((RepositoryItem)(contaProvisaoNomeEdit.Properties)).Appearance.Options.UseFont = true;
            ((RepositoryItem)(contaProvisaoNomeEdit.Properties)).Appearance.Options.UseTextOptions = true;
            ((RepositoryItem)(contaProvisaoNomeEdit.Properties)).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ((RepositoryItem)(contaProvisaoNomeEdit.Properties)).AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(229)))), ((int)(((byte)(242)))));
            ((RepositoryItem)(contaProvisaoNomeEdit.Properties)).AppearanceDisabled.Options.UseBackColor = true;
        }
    }
}
