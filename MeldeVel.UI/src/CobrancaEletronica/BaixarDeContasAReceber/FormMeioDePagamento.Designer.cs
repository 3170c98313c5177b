using System.Windows.Forms;
using Nampula.UI;
using Button = Nampula.UI.Button;
using CheckBox = Nampula.UI.CheckBox;
using DataGrid = Nampula.UI.DataGrid;
using ComboBox = Nampula.UI.ComboBox;
using Form = Nampula.UI.Form;
using TabControl = Nampula.UI.TabControl;

namespace MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber;

public partial class FormMeioDePagamento : Form
{
    private void InitializeComponent()
        {
            tabMeiodePagamento = new TabControl();
            pagCheque = new DevExpress.XtraTab.XtraTabPage();
            txtContaContabilCheque = new EditTextButton();
            staticText6 = new StaticText();
            txtContaContabilChequeNome = new EditTextButton();
            gridCheque = new DataGrid();
            viewCheque = new DevExpress.XtraGrid.Views.Grid.GridView();
            pagTransferencia = new DevExpress.XtraTab.XtraTabPage();
            txtNumReferenciaTransf = new EditText();
            staticText26 = new StaticText();
            staticText4 = new StaticText();
            txtDataTransferencia = new EditDateTime();
            txtContaContabilTransf = new EditTextButton();
            fornecedorStatic = new StaticText();
            txtContaContabilTransfNome = new EditTextButton();
            pagDinheiro = new DevExpress.XtraTab.XtraTabPage();
            txtContaContabilDinheiro = new EditTextButton();
            staticText1 = new StaticText();
            txtContaContabilDinheiroNome = new EditTextButton();
            txtValorDinheiro = new EditTextButton();
            lbValorDinheiro = new StaticText();
            cmdOk = new Button();
            cmdCancelar = new Button();
            staticText2 = new StaticText();
            txtDataLancamento = new EditDateTime();
            staticText3 = new StaticText();
            txtDataVencimento = new EditDateTime();
            staticText5 = new StaticText();
            txtDataDocumento = new EditDateTime();
            staticText9 = new StaticText();
            txtValorTotalPagamento = new EditTextButton();
            txtValorTotalDesconto = new EditTextButton();
            staticText15 = new StaticText();
            txtValorTotalMulta = new EditTextButton();
            staticText11 = new StaticText();
            txtValorTotalJuros = new EditTextButton();
            staticText12 = new StaticText();
            chkAlterarStatusBoletosParaLiquidado = new CheckBox();
            lblSaldo = new StaticText();
            chkAgruparPorFilialEPn = new CheckBox();
            LbObservacoes = new StaticText();
            observacoesEdit = new EditMemo();
            lblMoeda = new StaticText();
            cboMoeda = new ComboBox();
            txtTaxa = new EditTextButton();
            lblTaxa = new StaticText();
            txtValorTotalDescontoFc = new EditTextButton();
            txtTotaPagamentoFc = new EditTextButton();
            txtValorTotalMultaFc = new EditTextButton();
            txtValorTotalJurosFc = new EditTextButton();
            itemDeFormularioCombo = new ComboBoxSimple();
            staticText7 = new StaticText();
            ((System.ComponentModel.ISupportInitialize)tabMeiodePagamento).BeginInit();
            tabMeiodePagamento.SuspendLayout();
            pagCheque.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilCheque.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilChequeNome.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridCheque).BeginInit();
            ((System.ComponentModel.ISupportInitialize)viewCheque).BeginInit();
            pagTransferencia.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtNumReferenciaTransf.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDataTransferencia.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDataTransferencia.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilTransf.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilTransfNome.Properties).BeginInit();
            pagDinheiro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilDinheiro.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilDinheiroNome.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtValorDinheiro.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDataLancamento.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDataLancamento.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDataVencimento.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDataVencimento.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDataDocumento.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtDataDocumento.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalPagamento.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalDesconto.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalMulta.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalJuros.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)observacoesEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cboMoeda.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtTaxa.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalDescontoFc.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtTotaPagamentoFc.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalMultaFc.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalJurosFc.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)itemDeFormularioCombo.Properties).BeginInit();
            SuspendLayout();
            // 
            // tabMeiodePagamento
            // 
            tabMeiodePagamento.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabMeiodePagamento.Location = new System.Drawing.Point(12, 75);
            tabMeiodePagamento.Name = "tabMeiodePagamento";
            tabMeiodePagamento.SelectedTabPage = pagCheque;
            tabMeiodePagamento.Size = new System.Drawing.Size(776, 290);
            tabMeiodePagamento.TabIndex = 0;
            tabMeiodePagamento.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { pagCheque, pagTransferencia, pagDinheiro });
            // 
            // pagCheque
            // 
            pagCheque.Controls.Add(txtContaContabilCheque);
            pagCheque.Controls.Add(staticText6);
            pagCheque.Controls.Add(txtContaContabilChequeNome);
            pagCheque.Controls.Add(gridCheque);
            pagCheque.Name = "pagCheque";
            pagCheque.Size = new System.Drawing.Size(774, 265);
            pagCheque.Text = "Cheque";
            // 
            // txtContaContabilCheque
            // 
            txtContaContabilCheque.DataSourceInformation = null;
            txtContaContabilCheque.EditValue = "";
            txtContaContabilCheque.Location = new System.Drawing.Point(127, 10);
            txtContaContabilCheque.Name = "txtContaContabilCheque";
            txtContaContabilCheque.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtContaContabilCheque.Properties.Appearance.Options.UseFont = true;
            txtContaContabilCheque.Properties.Appearance.Options.UseTextOptions = true;
            txtContaContabilCheque.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilCheque.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilCheque.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtContaContabilCheque.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtContaContabilCheque.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtContaContabilCheque.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilCheque.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtContaContabilCheque.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtContaContabilCheque.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtContaContabilCheque.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtContaContabilCheque.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilCheque.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilCheque.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtContaContabilCheque.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtContaContabilCheque.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtContaContabilCheque.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilCheque.Properties.AutoHeight = false;
            txtContaContabilCheque.Properties.DisplayFormat.FormatString = "f0";
            txtContaContabilCheque.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilCheque.Properties.EditFormat.FormatString = "f0";
            txtContaContabilCheque.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilCheque.Properties.ValidateOnEnterKey = true;
            txtContaContabilCheque.Size = new System.Drawing.Size(124, 17);
            txtContaContabilCheque.TabIndex = 100;
            // 
            // staticText6
            // 
            staticText6.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText6.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText6.LinkedTo = txtContaContabilCheque;
            staticText6.Location = new System.Drawing.Point(4, 10);
            staticText6.Name = "staticText6";
            staticText6.Size = new System.Drawing.Size(123, 17);
            staticText6.TabIndex = 99;
            staticText6.Text = "Conta Contábil";
            // 
            // txtContaContabilChequeNome
            // 
            txtContaContabilChequeNome.DataSourceInformation = null;
            txtContaContabilChequeNome.EditValue = "";
            txtContaContabilChequeNome.Location = new System.Drawing.Point(257, 10);
            txtContaContabilChequeNome.Name = "txtContaContabilChequeNome";
            txtContaContabilChequeNome.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtContaContabilChequeNome.Properties.Appearance.Options.UseFont = true;
            txtContaContabilChequeNome.Properties.Appearance.Options.UseTextOptions = true;
            txtContaContabilChequeNome.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilChequeNome.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilChequeNome.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtContaContabilChequeNome.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtContaContabilChequeNome.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtContaContabilChequeNome.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilChequeNome.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtContaContabilChequeNome.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtContaContabilChequeNome.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtContaContabilChequeNome.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtContaContabilChequeNome.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilChequeNome.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilChequeNome.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtContaContabilChequeNome.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtContaContabilChequeNome.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtContaContabilChequeNome.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilChequeNome.Properties.AutoHeight = false;
            txtContaContabilChequeNome.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            txtContaContabilChequeNome.Properties.DisplayFormat.FormatString = "f0";
            txtContaContabilChequeNome.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilChequeNome.Properties.EditFormat.FormatString = "f0";
            txtContaContabilChequeNome.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilChequeNome.Size = new System.Drawing.Size(295, 17);
            txtContaContabilChequeNome.TabIndex = 98;
            // 
            // gridCheque
            // 
            gridCheque.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridCheque.DontSavePosition = false;
            gridCheque.Font = new System.Drawing.Font("Tahoma", 7.25F);
            gridCheque.Location = new System.Drawing.Point(0, 44);
            gridCheque.MainView = viewCheque;
            gridCheque.Name = "gridCheque";
            gridCheque.Size = new System.Drawing.Size(764, 218);
            gridCheque.TabIndex = 97;
            gridCheque.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewCheque });
            // 
            // viewCheque
            // 
            viewCheque.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            viewCheque.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            viewCheque.Appearance.FocusedCell.Options.UseBackColor = true;
            viewCheque.Appearance.FocusedCell.Options.UseForeColor = true;
            viewCheque.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            viewCheque.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            viewCheque.Appearance.FocusedRow.Options.UseBackColor = true;
            viewCheque.Appearance.FocusedRow.Options.UseForeColor = true;
            viewCheque.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            viewCheque.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            viewCheque.Appearance.HideSelectionRow.Options.UseBackColor = true;
            viewCheque.Appearance.HideSelectionRow.Options.UseForeColor = true;
            viewCheque.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
            viewCheque.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            viewCheque.Appearance.SelectedRow.Options.UseBackColor = true;
            viewCheque.Appearance.SelectedRow.Options.UseForeColor = true;
            viewCheque.GridControl = gridCheque;
            viewCheque.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            viewCheque.Name = "viewCheque";
            viewCheque.OptionsView.ColumnAutoWidth = false;
            viewCheque.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            viewCheque.OptionsView.ShowDetailButtons = false;
            viewCheque.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            viewCheque.OptionsView.ShowGroupPanel = false;
            // 
            // pagTransferencia
            // 
            pagTransferencia.Controls.Add(txtNumReferenciaTransf);
            pagTransferencia.Controls.Add(staticText26);
            pagTransferencia.Controls.Add(staticText4);
            pagTransferencia.Controls.Add(txtDataTransferencia);
            pagTransferencia.Controls.Add(txtContaContabilTransf);
            pagTransferencia.Controls.Add(fornecedorStatic);
            pagTransferencia.Controls.Add(txtContaContabilTransfNome);
            pagTransferencia.Name = "pagTransferencia";
            pagTransferencia.Size = new System.Drawing.Size(774, 265);
            pagTransferencia.Text = "Transferência";
            // 
            // txtNumReferenciaTransf
            // 
            txtNumReferenciaTransf.DataSourceInformation = null;
            txtNumReferenciaTransf.Location = new System.Drawing.Point(126, 54);
            txtNumReferenciaTransf.Name = "txtNumReferenciaTransf";
            txtNumReferenciaTransf.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtNumReferenciaTransf.Properties.Appearance.Options.UseFont = true;
            txtNumReferenciaTransf.Properties.Appearance.Options.UseTextOptions = true;
            txtNumReferenciaTransf.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtNumReferenciaTransf.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtNumReferenciaTransf.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtNumReferenciaTransf.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtNumReferenciaTransf.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtNumReferenciaTransf.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtNumReferenciaTransf.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtNumReferenciaTransf.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtNumReferenciaTransf.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtNumReferenciaTransf.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtNumReferenciaTransf.Properties.AutoHeight = false;
            txtNumReferenciaTransf.Properties.DisplayFormat.FormatString = "n0";
            txtNumReferenciaTransf.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtNumReferenciaTransf.Properties.EditFormat.FormatString = "n0";
            txtNumReferenciaTransf.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtNumReferenciaTransf.Size = new System.Drawing.Size(124, 17);
            txtNumReferenciaTransf.TabIndex = 82;
            // 
            // staticText26
            // 
            staticText26.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText26.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText26.LinkedTo = txtNumReferenciaTransf;
            staticText26.Location = new System.Drawing.Point(3, 54);
            staticText26.Name = "staticText26";
            staticText26.Size = new System.Drawing.Size(123, 17);
            staticText26.TabIndex = 83;
            staticText26.Text = "Referência";
            // 
            // staticText4
            // 
            staticText4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText4.LinkedTo = txtDataTransferencia;
            staticText4.Location = new System.Drawing.Point(3, 31);
            staticText4.Name = "staticText4";
            staticText4.Size = new System.Drawing.Size(123, 20);
            staticText4.TabIndex = 81;
            staticText4.Text = "Data Transferência";
            // 
            // txtDataTransferencia
            // 
            txtDataTransferencia.DataSourceInformation = null;
            txtDataTransferencia.EditValue = null;
            txtDataTransferencia.Location = new System.Drawing.Point(126, 31);
            txtDataTransferencia.Name = "txtDataTransferencia";
            txtDataTransferencia.Properties.Appearance.Options.UseTextOptions = true;
            txtDataTransferencia.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataTransferencia.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtDataTransferencia.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataTransferencia.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtDataTransferencia.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataTransferencia.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtDataTransferencia.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataTransferencia.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            txtDataTransferencia.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            txtDataTransferencia.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            txtDataTransferencia.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txtDataTransferencia.Properties.Mask.ShowPlaceHolders = false;
            txtDataTransferencia.Properties.Mask.UseMaskAsDisplayFormat = true;
            txtDataTransferencia.Size = new System.Drawing.Size(124, 20);
            txtDataTransferencia.TabIndex = 80;
            // 
            // txtContaContabilTransf
            // 
            txtContaContabilTransf.DataSourceInformation = null;
            txtContaContabilTransf.EditValue = "";
            txtContaContabilTransf.Location = new System.Drawing.Point(126, 11);
            txtContaContabilTransf.Name = "txtContaContabilTransf";
            txtContaContabilTransf.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtContaContabilTransf.Properties.Appearance.Options.UseFont = true;
            txtContaContabilTransf.Properties.Appearance.Options.UseTextOptions = true;
            txtContaContabilTransf.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilTransf.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilTransf.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtContaContabilTransf.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtContaContabilTransf.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtContaContabilTransf.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilTransf.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtContaContabilTransf.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtContaContabilTransf.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtContaContabilTransf.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtContaContabilTransf.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilTransf.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilTransf.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtContaContabilTransf.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtContaContabilTransf.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtContaContabilTransf.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilTransf.Properties.AutoHeight = false;
            txtContaContabilTransf.Properties.DisplayFormat.FormatString = "f0";
            txtContaContabilTransf.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilTransf.Properties.EditFormat.FormatString = "f0";
            txtContaContabilTransf.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilTransf.Properties.ValidateOnEnterKey = true;
            txtContaContabilTransf.Size = new System.Drawing.Size(124, 17);
            txtContaContabilTransf.TabIndex = 79;
            // 
            // fornecedorStatic
            // 
            fornecedorStatic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            fornecedorStatic.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            fornecedorStatic.LinkedTo = txtContaContabilTransf;
            fornecedorStatic.Location = new System.Drawing.Point(3, 11);
            fornecedorStatic.Name = "fornecedorStatic";
            fornecedorStatic.Size = new System.Drawing.Size(123, 17);
            fornecedorStatic.TabIndex = 78;
            fornecedorStatic.Text = "Conta Contábil";
            // 
            // txtContaContabilTransfNome
            // 
            txtContaContabilTransfNome.DataSourceInformation = null;
            txtContaContabilTransfNome.EditValue = "";
            txtContaContabilTransfNome.Location = new System.Drawing.Point(256, 11);
            txtContaContabilTransfNome.Name = "txtContaContabilTransfNome";
            txtContaContabilTransfNome.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtContaContabilTransfNome.Properties.Appearance.Options.UseFont = true;
            txtContaContabilTransfNome.Properties.Appearance.Options.UseTextOptions = true;
            txtContaContabilTransfNome.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilTransfNome.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilTransfNome.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtContaContabilTransfNome.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtContaContabilTransfNome.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtContaContabilTransfNome.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilTransfNome.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtContaContabilTransfNome.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtContaContabilTransfNome.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtContaContabilTransfNome.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtContaContabilTransfNome.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilTransfNome.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilTransfNome.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtContaContabilTransfNome.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtContaContabilTransfNome.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtContaContabilTransfNome.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilTransfNome.Properties.AutoHeight = false;
            txtContaContabilTransfNome.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            txtContaContabilTransfNome.Properties.DisplayFormat.FormatString = "f0";
            txtContaContabilTransfNome.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilTransfNome.Properties.EditFormat.FormatString = "f0";
            txtContaContabilTransfNome.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilTransfNome.Size = new System.Drawing.Size(295, 17);
            txtContaContabilTransfNome.TabIndex = 77;
            // 
            // pagDinheiro
            // 
            pagDinheiro.Controls.Add(txtContaContabilDinheiro);
            pagDinheiro.Controls.Add(staticText1);
            pagDinheiro.Controls.Add(txtContaContabilDinheiroNome);
            pagDinheiro.Controls.Add(txtValorDinheiro);
            pagDinheiro.Controls.Add(lbValorDinheiro);
            pagDinheiro.Name = "pagDinheiro";
            pagDinheiro.Size = new System.Drawing.Size(774, 265);
            pagDinheiro.Text = "Dinheiro";
            // 
            // txtContaContabilDinheiro
            // 
            txtContaContabilDinheiro.DataSourceInformation = null;
            txtContaContabilDinheiro.EditValue = "";
            txtContaContabilDinheiro.Location = new System.Drawing.Point(127, 13);
            txtContaContabilDinheiro.Name = "txtContaContabilDinheiro";
            txtContaContabilDinheiro.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtContaContabilDinheiro.Properties.Appearance.Options.UseFont = true;
            txtContaContabilDinheiro.Properties.Appearance.Options.UseTextOptions = true;
            txtContaContabilDinheiro.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilDinheiro.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilDinheiro.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtContaContabilDinheiro.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtContaContabilDinheiro.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtContaContabilDinheiro.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilDinheiro.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtContaContabilDinheiro.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtContaContabilDinheiro.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtContaContabilDinheiro.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtContaContabilDinheiro.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilDinheiro.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilDinheiro.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtContaContabilDinheiro.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtContaContabilDinheiro.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtContaContabilDinheiro.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilDinheiro.Properties.AutoHeight = false;
            txtContaContabilDinheiro.Properties.DisplayFormat.FormatString = "f0";
            txtContaContabilDinheiro.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilDinheiro.Properties.EditFormat.FormatString = "f0";
            txtContaContabilDinheiro.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilDinheiro.Properties.ValidateOnEnterKey = true;
            txtContaContabilDinheiro.Size = new System.Drawing.Size(124, 17);
            txtContaContabilDinheiro.TabIndex = 82;
            // 
            // staticText1
            // 
            staticText1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            staticText1.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText1.LinkedTo = txtContaContabilDinheiro;
            staticText1.Location = new System.Drawing.Point(4, 13);
            staticText1.Name = "staticText1";
            staticText1.Size = new System.Drawing.Size(123, 17);
            staticText1.TabIndex = 81;
            staticText1.Text = "Conta Contábil";
            // 
            // txtContaContabilDinheiroNome
            // 
            txtContaContabilDinheiroNome.DataSourceInformation = null;
            txtContaContabilDinheiroNome.EditValue = "";
            txtContaContabilDinheiroNome.Location = new System.Drawing.Point(257, 13);
            txtContaContabilDinheiroNome.Name = "txtContaContabilDinheiroNome";
            txtContaContabilDinheiroNome.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtContaContabilDinheiroNome.Properties.Appearance.Options.UseFont = true;
            txtContaContabilDinheiroNome.Properties.Appearance.Options.UseTextOptions = true;
            txtContaContabilDinheiroNome.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilDinheiroNome.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilDinheiroNome.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtContaContabilDinheiroNome.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtContaContabilDinheiroNome.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtContaContabilDinheiroNome.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilDinheiroNome.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtContaContabilDinheiroNome.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtContaContabilDinheiroNome.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtContaContabilDinheiroNome.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtContaContabilDinheiroNome.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilDinheiroNome.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtContaContabilDinheiroNome.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtContaContabilDinheiroNome.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtContaContabilDinheiroNome.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtContaContabilDinheiroNome.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtContaContabilDinheiroNome.Properties.AutoHeight = false;
            txtContaContabilDinheiroNome.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            txtContaContabilDinheiroNome.Properties.DisplayFormat.FormatString = "f0";
            txtContaContabilDinheiroNome.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilDinheiroNome.Properties.EditFormat.FormatString = "f0";
            txtContaContabilDinheiroNome.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtContaContabilDinheiroNome.Size = new System.Drawing.Size(295, 17);
            txtContaContabilDinheiroNome.TabIndex = 80;
            // 
            // txtValorDinheiro
            // 
            txtValorDinheiro.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtValorDinheiro.DataSourceInformation = null;
            txtValorDinheiro.DataType = BoDataType.Valor;
            txtValorDinheiro.EditValue = "";
            txtValorDinheiro.Location = new System.Drawing.Point(127, 41);
            txtValorDinheiro.Name = "txtValorDinheiro";
            txtValorDinheiro.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtValorDinheiro.Properties.Appearance.Options.UseFont = true;
            txtValorDinheiro.Properties.Appearance.Options.UseTextOptions = true;
            txtValorDinheiro.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorDinheiro.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorDinheiro.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtValorDinheiro.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtValorDinheiro.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtValorDinheiro.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorDinheiro.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtValorDinheiro.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtValorDinheiro.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtValorDinheiro.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtValorDinheiro.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorDinheiro.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorDinheiro.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtValorDinheiro.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtValorDinheiro.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtValorDinheiro.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorDinheiro.Properties.AutoHeight = false;
            txtValorDinheiro.Properties.DisplayFormat.FormatString = "n2";
            txtValorDinheiro.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorDinheiro.Properties.EditFormat.FormatString = "n2";
            txtValorDinheiro.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorDinheiro.Properties.Mask.EditMask = "n2";
            txtValorDinheiro.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtValorDinheiro.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            txtValorDinheiro.Properties.MaskSettings.Set("mask", "n2");
            txtValorDinheiro.Properties.ValidateOnEnterKey = true;
            txtValorDinheiro.Size = new System.Drawing.Size(124, 17);
            txtValorDinheiro.TabIndex = 113;
            // 
            // lbValorDinheiro
            // 
            lbValorDinheiro.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lbValorDinheiro.Font = new System.Drawing.Font("Tahoma", 7.85F);
            lbValorDinheiro.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lbValorDinheiro.LinkedTo = txtValorDinheiro;
            lbValorDinheiro.Location = new System.Drawing.Point(8, 41);
            lbValorDinheiro.Name = "lbValorDinheiro";
            lbValorDinheiro.Size = new System.Drawing.Size(119, 17);
            lbValorDinheiro.TabIndex = 119;
            lbValorDinheiro.Text = "Valor";
            // 
            // cmdOk
            // 
            cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdOk.Location = new System.Drawing.Point(14, 545);
            cmdOk.Name = "cmdOk";
            cmdOk.Size = new System.Drawing.Size(75, 23);
            cmdOk.TabIndex = 1;
            cmdOk.Text = "Ok";
            cmdOk.Click += cmdOk_Click;
            // 
            // cmdCancelar
            // 
            cmdCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdCancelar.Location = new System.Drawing.Point(95, 545);
            cmdCancelar.Name = "cmdCancelar";
            cmdCancelar.Size = new System.Drawing.Size(75, 23);
            cmdCancelar.TabIndex = 1;
            cmdCancelar.Text = "Cancelar";
            cmdCancelar.Click += cmdCancelar_Click;
            // 
            // staticText2
            // 
            staticText2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            staticText2.Font = new System.Drawing.Font("Tahoma", 7.85F);
            staticText2.LinkedTo = txtDataLancamento;
            staticText2.Location = new System.Drawing.Point(579, 12);
            staticText2.Name = "staticText2";
            staticText2.Size = new System.Drawing.Size(109, 20);
            staticText2.TabIndex = 2;
            staticText2.Text = "Data de Lançamento";
            // 
            // txtDataLancamento
            // 
            txtDataLancamento.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDataLancamento.DataSourceInformation = null;
            txtDataLancamento.EditValue = null;
            txtDataLancamento.Location = new System.Drawing.Point(688, 12);
            txtDataLancamento.Name = "txtDataLancamento";
            txtDataLancamento.Properties.Appearance.Options.UseTextOptions = true;
            txtDataLancamento.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataLancamento.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtDataLancamento.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataLancamento.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtDataLancamento.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataLancamento.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtDataLancamento.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataLancamento.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            txtDataLancamento.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            txtDataLancamento.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            txtDataLancamento.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txtDataLancamento.Properties.Mask.ShowPlaceHolders = false;
            txtDataLancamento.Properties.Mask.UseMaskAsDisplayFormat = true;
            txtDataLancamento.Size = new System.Drawing.Size(100, 20);
            txtDataLancamento.TabIndex = 3;
            // 
            // staticText3
            // 
            staticText3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            staticText3.Font = new System.Drawing.Font("Tahoma", 7.85F);
            staticText3.LinkedTo = txtDataVencimento;
            staticText3.Location = new System.Drawing.Point(579, 32);
            staticText3.Name = "staticText3";
            staticText3.Size = new System.Drawing.Size(109, 20);
            staticText3.TabIndex = 2;
            staticText3.Text = "Data de Vencimento";
            // 
            // txtDataVencimento
            // 
            txtDataVencimento.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDataVencimento.DataSourceInformation = null;
            txtDataVencimento.EditValue = null;
            txtDataVencimento.Location = new System.Drawing.Point(688, 32);
            txtDataVencimento.Name = "txtDataVencimento";
            txtDataVencimento.Properties.Appearance.Options.UseTextOptions = true;
            txtDataVencimento.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataVencimento.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtDataVencimento.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataVencimento.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtDataVencimento.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataVencimento.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtDataVencimento.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataVencimento.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            txtDataVencimento.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            txtDataVencimento.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            txtDataVencimento.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txtDataVencimento.Properties.Mask.ShowPlaceHolders = false;
            txtDataVencimento.Properties.Mask.UseMaskAsDisplayFormat = true;
            txtDataVencimento.Size = new System.Drawing.Size(100, 20);
            txtDataVencimento.TabIndex = 3;
            // 
            // staticText5
            // 
            staticText5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            staticText5.Font = new System.Drawing.Font("Tahoma", 7.85F);
            staticText5.LinkedTo = txtDataDocumento;
            staticText5.Location = new System.Drawing.Point(579, 52);
            staticText5.Name = "staticText5";
            staticText5.Size = new System.Drawing.Size(109, 20);
            staticText5.TabIndex = 2;
            staticText5.Text = "Data do Documento";
            // 
            // txtDataDocumento
            // 
            txtDataDocumento.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDataDocumento.DataSourceInformation = null;
            txtDataDocumento.EditValue = null;
            txtDataDocumento.Location = new System.Drawing.Point(688, 52);
            txtDataDocumento.Name = "txtDataDocumento";
            txtDataDocumento.Properties.Appearance.Options.UseTextOptions = true;
            txtDataDocumento.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataDocumento.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtDataDocumento.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataDocumento.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtDataDocumento.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataDocumento.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtDataDocumento.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            txtDataDocumento.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            txtDataDocumento.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            txtDataDocumento.Properties.Mask.EditMask = "([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            txtDataDocumento.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txtDataDocumento.Properties.Mask.ShowPlaceHolders = false;
            txtDataDocumento.Properties.Mask.UseMaskAsDisplayFormat = true;
            txtDataDocumento.Size = new System.Drawing.Size(100, 20);
            txtDataDocumento.TabIndex = 3;
            // 
            // staticText9
            // 
            staticText9.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            staticText9.Font = new System.Drawing.Font("Tahoma", 7.85F);
            staticText9.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText9.LinkedTo = txtValorTotalPagamento;
            staticText9.Location = new System.Drawing.Point(466, 419);
            staticText9.Name = "staticText9";
            staticText9.Size = new System.Drawing.Size(113, 17);
            staticText9.TabIndex = 114;
            staticText9.Text = "Total do Pagamento";
            // 
            // txtValorTotalPagamento
            // 
            txtValorTotalPagamento.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtValorTotalPagamento.DataSourceInformation = null;
            txtValorTotalPagamento.DataType = BoDataType.Valor;
            txtValorTotalPagamento.EditValue = "";
            txtValorTotalPagamento.Enabled = false;
            txtValorTotalPagamento.Location = new System.Drawing.Point(579, 419);
            txtValorTotalPagamento.Name = "txtValorTotalPagamento";
            txtValorTotalPagamento.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtValorTotalPagamento.Properties.Appearance.Options.UseFont = true;
            txtValorTotalPagamento.Properties.Appearance.Options.UseTextOptions = true;
            txtValorTotalPagamento.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalPagamento.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalPagamento.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtValorTotalPagamento.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtValorTotalPagamento.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtValorTotalPagamento.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalPagamento.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtValorTotalPagamento.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtValorTotalPagamento.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtValorTotalPagamento.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtValorTotalPagamento.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalPagamento.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalPagamento.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtValorTotalPagamento.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtValorTotalPagamento.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtValorTotalPagamento.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalPagamento.Properties.AutoHeight = false;
            txtValorTotalPagamento.Properties.DisplayFormat.FormatString = "n2";
            txtValorTotalPagamento.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalPagamento.Properties.EditFormat.FormatString = "n2";
            txtValorTotalPagamento.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalPagamento.Properties.Mask.EditMask = "n2";
            txtValorTotalPagamento.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtValorTotalPagamento.Properties.ValidateOnEnterKey = true;
            txtValorTotalPagamento.Size = new System.Drawing.Size(100, 17);
            txtValorTotalPagamento.TabIndex = 112;
            // 
            // txtValorTotalDesconto
            // 
            txtValorTotalDesconto.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtValorTotalDesconto.DataSourceInformation = null;
            txtValorTotalDesconto.DataType = BoDataType.Valor;
            txtValorTotalDesconto.EditValue = "";
            txtValorTotalDesconto.Enabled = false;
            txtValorTotalDesconto.Location = new System.Drawing.Point(579, 402);
            txtValorTotalDesconto.Name = "txtValorTotalDesconto";
            txtValorTotalDesconto.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtValorTotalDesconto.Properties.Appearance.Options.UseFont = true;
            txtValorTotalDesconto.Properties.Appearance.Options.UseTextOptions = true;
            txtValorTotalDesconto.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalDesconto.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalDesconto.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtValorTotalDesconto.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtValorTotalDesconto.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtValorTotalDesconto.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalDesconto.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtValorTotalDesconto.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtValorTotalDesconto.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtValorTotalDesconto.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtValorTotalDesconto.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalDesconto.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalDesconto.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtValorTotalDesconto.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtValorTotalDesconto.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtValorTotalDesconto.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalDesconto.Properties.AutoHeight = false;
            txtValorTotalDesconto.Properties.DisplayFormat.FormatString = "n2";
            txtValorTotalDesconto.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalDesconto.Properties.EditFormat.FormatString = "n2";
            txtValorTotalDesconto.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalDesconto.Properties.Mask.EditMask = "n2";
            txtValorTotalDesconto.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtValorTotalDesconto.Properties.ValidateOnEnterKey = true;
            txtValorTotalDesconto.Size = new System.Drawing.Size(100, 17);
            txtValorTotalDesconto.TabIndex = 116;
            // 
            // staticText15
            // 
            staticText15.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            staticText15.Font = new System.Drawing.Font("Tahoma", 7.85F);
            staticText15.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText15.LinkedTo = txtValorTotalDesconto;
            staticText15.Location = new System.Drawing.Point(466, 402);
            staticText15.Name = "staticText15";
            staticText15.Size = new System.Drawing.Size(113, 17);
            staticText15.TabIndex = 117;
            staticText15.Text = "Total Desconto";
            // 
            // txtValorTotalMulta
            // 
            txtValorTotalMulta.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtValorTotalMulta.DataSourceInformation = null;
            txtValorTotalMulta.DataType = BoDataType.Valor;
            txtValorTotalMulta.EditValue = "";
            txtValorTotalMulta.Enabled = false;
            txtValorTotalMulta.Location = new System.Drawing.Point(579, 384);
            txtValorTotalMulta.Name = "txtValorTotalMulta";
            txtValorTotalMulta.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtValorTotalMulta.Properties.Appearance.Options.UseFont = true;
            txtValorTotalMulta.Properties.Appearance.Options.UseTextOptions = true;
            txtValorTotalMulta.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalMulta.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalMulta.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtValorTotalMulta.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtValorTotalMulta.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtValorTotalMulta.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalMulta.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtValorTotalMulta.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtValorTotalMulta.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtValorTotalMulta.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtValorTotalMulta.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalMulta.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalMulta.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtValorTotalMulta.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtValorTotalMulta.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtValorTotalMulta.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalMulta.Properties.AutoHeight = false;
            txtValorTotalMulta.Properties.DisplayFormat.FormatString = "n2";
            txtValorTotalMulta.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalMulta.Properties.EditFormat.FormatString = "n2";
            txtValorTotalMulta.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalMulta.Properties.Mask.EditMask = "n2";
            txtValorTotalMulta.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtValorTotalMulta.Properties.ValidateOnEnterKey = true;
            txtValorTotalMulta.Size = new System.Drawing.Size(100, 17);
            txtValorTotalMulta.TabIndex = 115;
            // 
            // staticText11
            // 
            staticText11.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            staticText11.Font = new System.Drawing.Font("Tahoma", 7.85F);
            staticText11.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText11.LinkedTo = txtValorTotalMulta;
            staticText11.Location = new System.Drawing.Point(466, 384);
            staticText11.Name = "staticText11";
            staticText11.Size = new System.Drawing.Size(113, 17);
            staticText11.TabIndex = 118;
            staticText11.Text = "Total Multa";
            // 
            // txtValorTotalJuros
            // 
            txtValorTotalJuros.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtValorTotalJuros.DataSourceInformation = null;
            txtValorTotalJuros.DataType = BoDataType.Valor;
            txtValorTotalJuros.EditValue = "";
            txtValorTotalJuros.Enabled = false;
            txtValorTotalJuros.Location = new System.Drawing.Point(579, 367);
            txtValorTotalJuros.Name = "txtValorTotalJuros";
            txtValorTotalJuros.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtValorTotalJuros.Properties.Appearance.Options.UseFont = true;
            txtValorTotalJuros.Properties.Appearance.Options.UseTextOptions = true;
            txtValorTotalJuros.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalJuros.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalJuros.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtValorTotalJuros.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtValorTotalJuros.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtValorTotalJuros.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalJuros.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtValorTotalJuros.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtValorTotalJuros.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtValorTotalJuros.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtValorTotalJuros.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalJuros.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalJuros.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtValorTotalJuros.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtValorTotalJuros.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtValorTotalJuros.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalJuros.Properties.AutoHeight = false;
            txtValorTotalJuros.Properties.DisplayFormat.FormatString = "n2";
            txtValorTotalJuros.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalJuros.Properties.EditFormat.FormatString = "n2";
            txtValorTotalJuros.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalJuros.Properties.Mask.EditMask = "n2";
            txtValorTotalJuros.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtValorTotalJuros.Properties.ValidateOnEnterKey = true;
            txtValorTotalJuros.Size = new System.Drawing.Size(100, 17);
            txtValorTotalJuros.TabIndex = 113;
            // 
            // staticText12
            // 
            staticText12.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            staticText12.Font = new System.Drawing.Font("Tahoma", 7.85F);
            staticText12.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            staticText12.LinkedTo = txtValorTotalJuros;
            staticText12.Location = new System.Drawing.Point(466, 367);
            staticText12.Name = "staticText12";
            staticText12.Size = new System.Drawing.Size(113, 17);
            staticText12.TabIndex = 119;
            staticText12.Text = "Total  Juros ";
            // 
            // chkAlterarStatusBoletosParaLiquidado
            // 
            chkAlterarStatusBoletosParaLiquidado.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkAlterarStatusBoletosParaLiquidado.AutoSize = true;
            chkAlterarStatusBoletosParaLiquidado.DataSourceInformation = null;
            chkAlterarStatusBoletosParaLiquidado.Font = new System.Drawing.Font("Tahoma", 7.85F);
            chkAlterarStatusBoletosParaLiquidado.Location = new System.Drawing.Point(12, 463);
            chkAlterarStatusBoletosParaLiquidado.Name = "chkAlterarStatusBoletosParaLiquidado";
            chkAlterarStatusBoletosParaLiquidado.Size = new System.Drawing.Size(214, 17);
            chkAlterarStatusBoletosParaLiquidado.TabIndex = 120;
            chkAlterarStatusBoletosParaLiquidado.Text = "Alterar Status do boleto para Liquidado";
            chkAlterarStatusBoletosParaLiquidado.UseVisualStyleBackColor = true;
            // 
            // lblSaldo
            // 
            lblSaldo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblSaldo.Font = new System.Drawing.Font("Tahoma", 7.85F);
            lblSaldo.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lblSaldo.LinkedTo = null;
            lblSaldo.Location = new System.Drawing.Point(306, 466);
            lblSaldo.Name = "lblSaldo";
            lblSaldo.Size = new System.Drawing.Size(143, 17);
            lblSaldo.TabIndex = 119;
            lblSaldo.Text = "Saldo:";
            // 
            // chkAgruparPorFilialEPn
            // 
            chkAgruparPorFilialEPn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkAgruparPorFilialEPn.AutoSize = true;
            chkAgruparPorFilialEPn.DataSourceInformation = null;
            chkAgruparPorFilialEPn.Font = new System.Drawing.Font("Tahoma", 7.85F);
            chkAgruparPorFilialEPn.Location = new System.Drawing.Point(12, 486);
            chkAgruparPorFilialEPn.Name = "chkAgruparPorFilialEPn";
            chkAgruparPorFilialEPn.Size = new System.Drawing.Size(262, 17);
            chkAgruparPorFilialEPn.TabIndex = 121;
            chkAgruparPorFilialEPn.Text = "Agrupar parcelas do mesmo Parceiro de Negócio?";
            chkAgruparPorFilialEPn.UseVisualStyleBackColor = true;
            // 
            // LbObservacoes
            // 
            LbObservacoes.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            LbObservacoes.Font = new System.Drawing.Font("Tahoma", 7.85F);
            LbObservacoes.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            LbObservacoes.LinkedTo = observacoesEdit;
            LbObservacoes.Location = new System.Drawing.Point(12, 368);
            LbObservacoes.Name = "LbObservacoes";
            LbObservacoes.Size = new System.Drawing.Size(78, 66);
            LbObservacoes.TabIndex = 123;
            LbObservacoes.Text = "Comentário:";
            // 
            // observacoesEdit
            // 
            observacoesEdit.DataSourceInformation = null;
            observacoesEdit.Location = new System.Drawing.Point(90, 368);
            observacoesEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            observacoesEdit.Name = "observacoesEdit";
            observacoesEdit.Size = new System.Drawing.Size(359, 66);
            observacoesEdit.TabIndex = 242;
            // 
            // lblMoeda
            // 
            lblMoeda.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lblMoeda.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lblMoeda.LinkedTo = cboMoeda;
            lblMoeda.Location = new System.Drawing.Point(14, 11);
            lblMoeda.Name = "lblMoeda";
            lblMoeda.Size = new System.Drawing.Size(51, 17);
            lblMoeda.TabIndex = 244;
            lblMoeda.Text = "Moeda";
            // 
            // cboMoeda
            // 
            cboMoeda.DataSourceInformation = null;
            cboMoeda.Location = new System.Drawing.Point(65, 11);
            cboMoeda.Name = "cboMoeda";
            cboMoeda.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            cboMoeda.Properties.Appearance.Options.UseFont = true;
            cboMoeda.Properties.AutoHeight = false;
            cboMoeda.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cboMoeda.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cboMoeda.ShowTextCombo = eShowTextCombo.Todos;
            cboMoeda.Size = new System.Drawing.Size(199, 17);
            cboMoeda.TabIndex = 243;
            cboMoeda.ValueAlign = eValueAlign.Left;
            // 
            // txtTaxa
            // 
            txtTaxa.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtTaxa.DataSourceInformation = null;
            txtTaxa.DataType = BoDataType.Valor;
            txtTaxa.EditValue = "";
            txtTaxa.Location = new System.Drawing.Point(376, 11);
            txtTaxa.Name = "txtTaxa";
            txtTaxa.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtTaxa.Properties.Appearance.Options.UseFont = true;
            txtTaxa.Properties.Appearance.Options.UseTextOptions = true;
            txtTaxa.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtTaxa.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtTaxa.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtTaxa.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtTaxa.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtTaxa.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtTaxa.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtTaxa.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtTaxa.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtTaxa.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtTaxa.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtTaxa.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtTaxa.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtTaxa.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtTaxa.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtTaxa.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtTaxa.Properties.AutoHeight = false;
            txtTaxa.Properties.DisplayFormat.FormatString = "n2";
            txtTaxa.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtTaxa.Properties.EditFormat.FormatString = "n2";
            txtTaxa.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtTaxa.Properties.Mask.EditMask = "n2";
            txtTaxa.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtTaxa.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            txtTaxa.Properties.MaskSettings.Set("mask", "n2");
            txtTaxa.Properties.ValidateOnEnterKey = true;
            txtTaxa.Size = new System.Drawing.Size(123, 17);
            txtTaxa.TabIndex = 246;
            txtTaxa.Visible = false;
            // 
            // lblTaxa
            // 
            lblTaxa.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblTaxa.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lblTaxa.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            lblTaxa.LinkedTo = txtTaxa;
            lblTaxa.Location = new System.Drawing.Point(318, 11);
            lblTaxa.Name = "lblTaxa";
            lblTaxa.Size = new System.Drawing.Size(58, 17);
            lblTaxa.TabIndex = 245;
            lblTaxa.Text = "Taxa";
            lblTaxa.Visible = false;
            // 
            // txtValorTotalDescontoFc
            // 
            txtValorTotalDescontoFc.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtValorTotalDescontoFc.DataSourceInformation = null;
            txtValorTotalDescontoFc.DataType = BoDataType.Valor;
            txtValorTotalDescontoFc.EditValue = "";
            txtValorTotalDescontoFc.Enabled = false;
            txtValorTotalDescontoFc.Location = new System.Drawing.Point(684, 402);
            txtValorTotalDescontoFc.Name = "txtValorTotalDescontoFc";
            txtValorTotalDescontoFc.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtValorTotalDescontoFc.Properties.Appearance.Options.UseFont = true;
            txtValorTotalDescontoFc.Properties.Appearance.Options.UseTextOptions = true;
            txtValorTotalDescontoFc.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalDescontoFc.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalDescontoFc.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtValorTotalDescontoFc.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtValorTotalDescontoFc.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtValorTotalDescontoFc.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalDescontoFc.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtValorTotalDescontoFc.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtValorTotalDescontoFc.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtValorTotalDescontoFc.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtValorTotalDescontoFc.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalDescontoFc.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalDescontoFc.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtValorTotalDescontoFc.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtValorTotalDescontoFc.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtValorTotalDescontoFc.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalDescontoFc.Properties.AutoHeight = false;
            txtValorTotalDescontoFc.Properties.DisplayFormat.FormatString = "n2";
            txtValorTotalDescontoFc.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalDescontoFc.Properties.EditFormat.FormatString = "n2";
            txtValorTotalDescontoFc.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalDescontoFc.Properties.Mask.EditMask = "n2";
            txtValorTotalDescontoFc.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtValorTotalDescontoFc.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            txtValorTotalDescontoFc.Properties.MaskSettings.Set("mask", "n2");
            txtValorTotalDescontoFc.Properties.ValidateOnEnterKey = true;
            txtValorTotalDescontoFc.Size = new System.Drawing.Size(100, 17);
            txtValorTotalDescontoFc.TabIndex = 250;
            // 
            // txtTotaPagamentoFc
            // 
            txtTotaPagamentoFc.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtTotaPagamentoFc.DataSourceInformation = null;
            txtTotaPagamentoFc.DataType = BoDataType.Valor;
            txtTotaPagamentoFc.EditValue = "";
            txtTotaPagamentoFc.Enabled = false;
            txtTotaPagamentoFc.Location = new System.Drawing.Point(684, 419);
            txtTotaPagamentoFc.Name = "txtTotaPagamentoFc";
            txtTotaPagamentoFc.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtTotaPagamentoFc.Properties.Appearance.Options.UseFont = true;
            txtTotaPagamentoFc.Properties.Appearance.Options.UseTextOptions = true;
            txtTotaPagamentoFc.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtTotaPagamentoFc.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtTotaPagamentoFc.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtTotaPagamentoFc.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtTotaPagamentoFc.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtTotaPagamentoFc.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtTotaPagamentoFc.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtTotaPagamentoFc.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtTotaPagamentoFc.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtTotaPagamentoFc.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtTotaPagamentoFc.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtTotaPagamentoFc.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtTotaPagamentoFc.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtTotaPagamentoFc.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtTotaPagamentoFc.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtTotaPagamentoFc.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtTotaPagamentoFc.Properties.AutoHeight = false;
            txtTotaPagamentoFc.Properties.DisplayFormat.FormatString = "n2";
            txtTotaPagamentoFc.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtTotaPagamentoFc.Properties.EditFormat.FormatString = "n2";
            txtTotaPagamentoFc.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtTotaPagamentoFc.Properties.Mask.EditMask = "n2";
            txtTotaPagamentoFc.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtTotaPagamentoFc.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            txtTotaPagamentoFc.Properties.MaskSettings.Set("mask", "n2");
            txtTotaPagamentoFc.Properties.ValidateOnEnterKey = true;
            txtTotaPagamentoFc.Size = new System.Drawing.Size(100, 17);
            txtTotaPagamentoFc.TabIndex = 247;
            // 
            // txtValorTotalMultaFc
            // 
            txtValorTotalMultaFc.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtValorTotalMultaFc.DataSourceInformation = null;
            txtValorTotalMultaFc.DataType = BoDataType.Valor;
            txtValorTotalMultaFc.EditValue = "";
            txtValorTotalMultaFc.Enabled = false;
            txtValorTotalMultaFc.Location = new System.Drawing.Point(684, 384);
            txtValorTotalMultaFc.Name = "txtValorTotalMultaFc";
            txtValorTotalMultaFc.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtValorTotalMultaFc.Properties.Appearance.Options.UseFont = true;
            txtValorTotalMultaFc.Properties.Appearance.Options.UseTextOptions = true;
            txtValorTotalMultaFc.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalMultaFc.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalMultaFc.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtValorTotalMultaFc.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtValorTotalMultaFc.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtValorTotalMultaFc.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalMultaFc.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtValorTotalMultaFc.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtValorTotalMultaFc.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtValorTotalMultaFc.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtValorTotalMultaFc.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalMultaFc.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalMultaFc.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtValorTotalMultaFc.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtValorTotalMultaFc.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtValorTotalMultaFc.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalMultaFc.Properties.AutoHeight = false;
            txtValorTotalMultaFc.Properties.DisplayFormat.FormatString = "n2";
            txtValorTotalMultaFc.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalMultaFc.Properties.EditFormat.FormatString = "n2";
            txtValorTotalMultaFc.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalMultaFc.Properties.Mask.EditMask = "n2";
            txtValorTotalMultaFc.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtValorTotalMultaFc.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            txtValorTotalMultaFc.Properties.MaskSettings.Set("mask", "n2");
            txtValorTotalMultaFc.Properties.ValidateOnEnterKey = true;
            txtValorTotalMultaFc.Size = new System.Drawing.Size(100, 17);
            txtValorTotalMultaFc.TabIndex = 249;
            // 
            // txtValorTotalJurosFc
            // 
            txtValorTotalJurosFc.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtValorTotalJurosFc.DataSourceInformation = null;
            txtValorTotalJurosFc.DataType = BoDataType.Valor;
            txtValorTotalJurosFc.EditValue = "";
            txtValorTotalJurosFc.Enabled = false;
            txtValorTotalJurosFc.Location = new System.Drawing.Point(684, 367);
            txtValorTotalJurosFc.Name = "txtValorTotalJurosFc";
            txtValorTotalJurosFc.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            txtValorTotalJurosFc.Properties.Appearance.Options.UseFont = true;
            txtValorTotalJurosFc.Properties.Appearance.Options.UseTextOptions = true;
            txtValorTotalJurosFc.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalJurosFc.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalJurosFc.Properties.AppearanceDisabled.Options.UseBackColor = true;
            txtValorTotalJurosFc.Properties.AppearanceDisabled.Options.UseForeColor = true;
            txtValorTotalJurosFc.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            txtValorTotalJurosFc.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalJurosFc.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            txtValorTotalJurosFc.Properties.AppearanceFocused.Options.UseBackColor = true;
            txtValorTotalJurosFc.Properties.AppearanceFocused.Options.UseForeColor = true;
            txtValorTotalJurosFc.Properties.AppearanceFocused.Options.UseTextOptions = true;
            txtValorTotalJurosFc.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalJurosFc.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            txtValorTotalJurosFc.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            txtValorTotalJurosFc.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            txtValorTotalJurosFc.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            txtValorTotalJurosFc.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txtValorTotalJurosFc.Properties.AutoHeight = false;
            txtValorTotalJurosFc.Properties.DisplayFormat.FormatString = "n2";
            txtValorTotalJurosFc.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalJurosFc.Properties.EditFormat.FormatString = "n2";
            txtValorTotalJurosFc.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtValorTotalJurosFc.Properties.Mask.EditMask = "n2";
            txtValorTotalJurosFc.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtValorTotalJurosFc.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            txtValorTotalJurosFc.Properties.MaskSettings.Set("mask", "n2");
            txtValorTotalJurosFc.Properties.ValidateOnEnterKey = true;
            txtValorTotalJurosFc.Size = new System.Drawing.Size(100, 17);
            txtValorTotalJurosFc.TabIndex = 248;
            // 
            // itemDeFormularioCombo
            // 
            itemDeFormularioCombo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            itemDeFormularioCombo.DataSourceInformation = null;
            itemDeFormularioCombo.Location = new System.Drawing.Point(163, 508);
            itemDeFormularioCombo.Name = "itemDeFormularioCombo";
            itemDeFormularioCombo.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
            itemDeFormularioCombo.Properties.Appearance.Options.UseFont = true;
            itemDeFormularioCombo.Properties.AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            itemDeFormularioCombo.Properties.AppearanceDisabled.Options.UseBackColor = true;
            itemDeFormularioCombo.Properties.AppearanceDisabled.Options.UseForeColor = true;
            itemDeFormularioCombo.Properties.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
            itemDeFormularioCombo.Properties.AppearanceFocused.Options.UseBackColor = true;
            itemDeFormularioCombo.Properties.AppearanceFocused.Options.UseForeColor = true;
            itemDeFormularioCombo.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
            itemDeFormularioCombo.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            itemDeFormularioCombo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            itemDeFormularioCombo.Properties.AutoHeight = false;
            itemDeFormularioCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            itemDeFormularioCombo.Size = new System.Drawing.Size(173, 19);
            itemDeFormularioCombo.TabIndex = 244;
            // 
            // staticText7
            // 
            staticText7.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            staticText7.Font = new System.Drawing.Font("Tahoma", 7.85F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            staticText7.LinkedTo = itemDeFormularioCombo;
            staticText7.Location = new System.Drawing.Point(12, 508);
            staticText7.Name = "staticText7";
            staticText7.Size = new System.Drawing.Size(151, 19);
            staticText7.TabIndex = 243;
            staticText7.Text = "Item de formulário padrão";
            // 
            // FormMeioDePagamento
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 574);
            Controls.Add(txtValorTotalDescontoFc);
            Controls.Add(txtTotaPagamentoFc);
            Controls.Add(txtValorTotalMultaFc);
            Controls.Add(txtValorTotalJurosFc);
            Controls.Add(txtTaxa);
            Controls.Add(lblTaxa);
            Controls.Add(lblMoeda);
            Controls.Add(cboMoeda);
            Controls.Add(itemDeFormularioCombo);
            Controls.Add(staticText7);
            Controls.Add(LbObservacoes);
            Controls.Add(observacoesEdit);
            Controls.Add(chkAgruparPorFilialEPn);
            Controls.Add(chkAlterarStatusBoletosParaLiquidado);
            Controls.Add(staticText9);
            Controls.Add(txtValorTotalDesconto);
            Controls.Add(txtValorTotalPagamento);
            Controls.Add(staticText15);
            Controls.Add(txtValorTotalMulta);
            Controls.Add(staticText11);
            Controls.Add(lblSaldo);
            Controls.Add(txtValorTotalJuros);
            Controls.Add(staticText12);
            Controls.Add(txtDataDocumento);
            Controls.Add(staticText5);
            Controls.Add(txtDataVencimento);
            Controls.Add(staticText3);
            Controls.Add(txtDataLancamento);
            Controls.Add(staticText2);
            Controls.Add(cmdCancelar);
            Controls.Add(cmdOk);
            Controls.Add(tabMeiodePagamento);
            IconOptions.ShowIcon = false;
            Name = "FormMeioDePagamento";
            Text = "Meio de Pagamento";
            ((System.ComponentModel.ISupportInitialize)tabMeiodePagamento).EndInit();
            tabMeiodePagamento.ResumeLayout(false);
            pagCheque.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)txtContaContabilCheque.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilChequeNome.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridCheque).EndInit();
            ((System.ComponentModel.ISupportInitialize)viewCheque).EndInit();
            pagTransferencia.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)txtNumReferenciaTransf.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDataTransferencia.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDataTransferencia.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilTransf.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilTransfNome.Properties).EndInit();
            pagDinheiro.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)txtContaContabilDinheiro.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtContaContabilDinheiroNome.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtValorDinheiro.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDataLancamento.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDataLancamento.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDataVencimento.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDataVencimento.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDataDocumento.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtDataDocumento.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalPagamento.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalDesconto.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalMulta.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalJuros.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)observacoesEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cboMoeda.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtTaxa.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalDescontoFc.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtTotaPagamentoFc.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalMultaFc.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtValorTotalJurosFc.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)itemDeFormularioCombo.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
}
