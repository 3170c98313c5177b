namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca;

public partial class FormRetornoDeCobranca : Nampula.UI.Form
{
    private void InitializeComponent()
    {
        ViewOccrReason = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdOccValidated = new Nampula.UI.DataGrid();
        ViewOccValidated = new DevExpress.XtraGrid.Views.Grid.GridView();
        tabControl1 = new Nampula.UI.TabControl();
        tblOpened = new DevExpress.XtraTab.XtraTabPage();
        spliContainer2 = new Nampula.UI.SpliContainer();
        grdOpen = new Nampula.UI.DataGrid();
        ViewOpen = new DevExpress.XtraGrid.Views.Grid.GridView();
        panel1 = new System.Windows.Forms.Panel();
        cmdRemove = new Nampula.UI.Button();
        cmdValidade = new Nampula.UI.Button();
        cmdAdd = new Nampula.UI.Button();
        grdOccOpen2 = new Nampula.UI.DataGrid();
        ViewOccOpen2 = new DevExpress.XtraGrid.Views.Grid.GridView();
        gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
        tblValidated = new DevExpress.XtraTab.XtraTabPage();
        spliContainer1 = new Nampula.UI.SpliContainer();
        grdValidated = new Nampula.UI.DataGrid();
        ViewValidated = new DevExpress.XtraGrid.Views.Grid.GridView();
        panel2 = new System.Windows.Forms.Panel();
        cmdCancelValidate = new Nampula.UI.Button();
        cmdProcess = new Nampula.UI.Button();
        pnUpdate = new System.Windows.Forms.Panel();
        tblProcessed = new DevExpress.XtraTab.XtraTabPage();
        spliContainer3 = new Nampula.UI.SpliContainer();
        grdProcessed = new Nampula.UI.DataGrid();
        ViewProcessed = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdLanctos = new Nampula.UI.DataGrid();
        ViewAccounting = new DevExpress.XtraGrid.Views.Grid.GridView();
        grdOccProcessed = new Nampula.UI.DataGrid();
        ViewOccProcessed = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOK = new Nampula.UI.Button();
        tabPage3 = new System.Windows.Forms.TabPage();
        cboContrato = new Nampula.UI.ComboBox();
        lblContract = new Nampula.UI.StaticText();
        contractLinkedButton = new Nampula.UI.LinkedButton();
        cboModePortfolio = new Nampula.UI.ComboBox();
        staticModePortfolio = new Nampula.UI.StaticText();
        cmdClear = new Nampula.UI.Button();
        cmdFilter = new Nampula.UI.Button();
        txtReturnDateEnd = new Nampula.UI.EditDateTime();
        txtReturnDateStart = new Nampula.UI.EditDateTime();
        staticText7 = new Nampula.UI.StaticText();
        staticText8 = new Nampula.UI.StaticText();
        staticText1 = new Nampula.UI.StaticText();
        cboStatusRetorno = new Nampula.UI.ComboBox();
        ((System.ComponentModel.ISupportInitialize)ViewOccrReason).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdOccValidated).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ViewOccValidated).BeginInit();
        ((System.ComponentModel.ISupportInitialize)tabControl1).BeginInit();
        tabControl1.SuspendLayout();
        tblOpened.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)spliContainer2).BeginInit();
        spliContainer2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)grdOpen).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ViewOpen).BeginInit();
        panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)grdOccOpen2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ViewOccOpen2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)gridView2).BeginInit();
        tblValidated.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)spliContainer1).BeginInit();
        spliContainer1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)grdValidated).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ViewValidated).BeginInit();
        panel2.SuspendLayout();
        tblProcessed.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)spliContainer3).BeginInit();
        spliContainer3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)grdProcessed).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ViewProcessed).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdLanctos).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ViewAccounting).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdOccProcessed).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ViewOccProcessed).BeginInit();
        ((System.ComponentModel.ISupportInitialize)cboContrato.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)cboModePortfolio.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)txtReturnDateEnd.Properties.CalendarTimeProperties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)txtReturnDateEnd.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)txtReturnDateStart.Properties.CalendarTimeProperties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)txtReturnDateStart.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)cboStatusRetorno.Properties).BeginInit();
        SuspendLayout();
        // 
        // ViewOccrReason
        // 
        ViewOccrReason.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccrReason.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        ViewOccrReason.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccrReason.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
        ViewOccrReason.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccrReason.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
        ViewOccrReason.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccrReason.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
        ViewOccrReason.GridControl = grdOccValidated;
        ViewOccrReason.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
        ViewOccrReason.Name = "ViewOccrReason";
        // 
        // grdOccValidated
        // 
        grdOccValidated.Dock = System.Windows.Forms.DockStyle.Fill;
        grdOccValidated.DontSavePosition = false;
        grdOccValidated.Font = new System.Drawing.Font("Tahoma", 7.25F);
        grdOccValidated.Location = new System.Drawing.Point(0, 0);
        grdOccValidated.MainView = ViewOccValidated;
        grdOccValidated.Name = "grdOccValidated";
        grdOccValidated.Size = new System.Drawing.Size(1033, 234);
        grdOccValidated.TabIndex = 13;
        grdOccValidated.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewOccValidated, ViewOccrReason });
        // 
        // ViewOccValidated
        // 
        ViewOccValidated.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccValidated.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        ViewOccValidated.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccValidated.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
        ViewOccValidated.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccValidated.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
        ViewOccValidated.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccValidated.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
        ViewOccValidated.GridControl = grdOccValidated;
        ViewOccValidated.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
        ViewOccValidated.GroupSummary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] { new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.None, "", null, "") });
        ViewOccValidated.Name = "ViewOccValidated";
        ViewOccValidated.OptionsDetail.EnableMasterViewMode = false;
        ViewOccValidated.OptionsView.ColumnAutoWidth = false;
        ViewOccValidated.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
        ViewOccValidated.OptionsView.ShowGroupPanel = false;
        // 
        // tabControl1
        // 
        tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        tabControl1.AppearancePage.Header.Options.UseTextOptions = true;
        tabControl1.AppearancePage.Header.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        tabControl1.Location = new System.Drawing.Point(10, 80);
        tabControl1.Name = "tabControl1";
        tabControl1.SelectedTabPage = tblOpened;
        tabControl1.Size = new System.Drawing.Size(1046, 456);
        tabControl1.TabIndex = 1;
        tabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { tblOpened, tblValidated, tblProcessed });
        tabControl1.TabPageWidth = 100;
        // 
        // tblOpened
        // 
        tblOpened.Controls.Add(spliContainer2);
        tblOpened.Name = "tblOpened";
        tblOpened.Padding = new System.Windows.Forms.Padding(3);
        tblOpened.Size = new System.Drawing.Size(1039, 429);
        tblOpened.Text = "Em Aberto";
        // 
        // spliContainer2
        // 
        spliContainer2.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
        spliContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
        spliContainer2.Horizontal = false;
        spliContainer2.Location = new System.Drawing.Point(3, 3);
        spliContainer2.Name = "spliContainer2";
        // 
        // spliContainer2.Panel1
        // 
        spliContainer2.Panel1.Controls.Add(grdOpen);
        spliContainer2.Panel1.Controls.Add(panel1);
        spliContainer2.Panel1.Text = "Panel1";
        // 
        // spliContainer2.Panel2
        // 
        spliContainer2.Panel2.Controls.Add(grdOccOpen2);
        spliContainer2.Panel2.Text = "Panel2";
        spliContainer2.Size = new System.Drawing.Size(1033, 423);
        spliContainer2.SplitterPosition = 161;
        spliContainer2.TabIndex = 13;
        spliContainer2.Text = "spliContainer2";
        // 
        // grdOpen
        // 
        grdOpen.Dock = System.Windows.Forms.DockStyle.Fill;
        grdOpen.DontSavePosition = false;
        grdOpen.Font = new System.Drawing.Font("Tahoma", 7.25F);
        grdOpen.Location = new System.Drawing.Point(0, 0);
        grdOpen.MainView = ViewOpen;
        grdOpen.Name = "grdOpen";
        grdOpen.Size = new System.Drawing.Size(1033, 130);
        grdOpen.TabIndex = 1;
        grdOpen.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewOpen });
        // 
        // ViewOpen
        // 
        ViewOpen.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOpen.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        ViewOpen.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOpen.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
        ViewOpen.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOpen.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
        ViewOpen.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOpen.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
        ViewOpen.GridControl = grdOpen;
        ViewOpen.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
        ViewOpen.Name = "ViewOpen";
        ViewOpen.OptionsDetail.EnableMasterViewMode = false;
        ViewOpen.OptionsDetail.SmartDetailExpand = false;
        ViewOpen.OptionsView.ColumnAutoWidth = false;
        ViewOpen.OptionsView.ShowGroupPanel = false;
        ViewOpen.FocusedRowChanged += ViewOpen_FocusedRowChanged;
        // 
        // panel1
        // 
        panel1.Controls.Add(cmdRemove);
        panel1.Controls.Add(cmdValidade);
        panel1.Controls.Add(cmdAdd);
        panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        panel1.Location = new System.Drawing.Point(0, 130);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(1033, 31);
        panel1.TabIndex = 0;
        // 
        // cmdRemove
        // 
        cmdRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        cmdRemove.Location = new System.Drawing.Point(873, 4);
        cmdRemove.Name = "cmdRemove";
        cmdRemove.Size = new System.Drawing.Size(75, 23);
        cmdRemove.TabIndex = 5;
        cmdRemove.Text = "Remover";
        cmdRemove.Click += cmdRemove_Click;
        // 
        // cmdValidade
        // 
        cmdValidade.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        cmdValidade.Location = new System.Drawing.Point(954, 4);
        cmdValidade.Name = "cmdValidade";
        cmdValidade.Size = new System.Drawing.Size(75, 23);
        cmdValidade.TabIndex = 4;
        cmdValidade.Text = "Validar";
        cmdValidade.Click += cmdValidade_Click;
        // 
        // cmdAdd
        // 
        cmdAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        cmdAdd.Location = new System.Drawing.Point(792, 4);
        cmdAdd.Name = "cmdAdd";
        cmdAdd.Size = new System.Drawing.Size(75, 23);
        cmdAdd.TabIndex = 3;
        cmdAdd.Text = "Novo";
        // 
        // grdOccOpen2
        // 
        grdOccOpen2.Dock = System.Windows.Forms.DockStyle.Fill;
        grdOccOpen2.DontSavePosition = false;
        grdOccOpen2.Font = new System.Drawing.Font("Tahoma", 7.25F);
        grdOccOpen2.Location = new System.Drawing.Point(0, 0);
        grdOccOpen2.MainView = ViewOccOpen2;
        grdOccOpen2.Name = "grdOccOpen2";
        grdOccOpen2.Size = new System.Drawing.Size(1033, 256);
        grdOccOpen2.TabIndex = 1;
        grdOccOpen2.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewOccOpen2, gridView2 });
        // 
        // ViewOccOpen2
        // 
        ViewOccOpen2.GridControl = grdOccOpen2;
        ViewOccOpen2.Name = "ViewOccOpen2";
        ViewOccOpen2.OptionsDetail.AllowZoomDetail = false;
        ViewOccOpen2.OptionsDetail.EnableMasterViewMode = false;
        ViewOccOpen2.OptionsDetail.ShowDetailTabs = false;
        ViewOccOpen2.OptionsDetail.SmartDetailExpand = false;
        ViewOccOpen2.OptionsSelection.MultiSelect = true;
        ViewOccOpen2.OptionsView.ColumnAutoWidth = false;
        ViewOccOpen2.OptionsView.ShowGroupPanel = false;
        ViewOccOpen2.OptionsView.ShowIndicator = false;
        // 
        // gridView2
        // 
        gridView2.GridControl = grdOccOpen2;
        gridView2.Name = "gridView2";
        // 
        // tblValidated
        // 
        tblValidated.Controls.Add(spliContainer1);
        tblValidated.Name = "tblValidated";
        tblValidated.Padding = new System.Windows.Forms.Padding(3);
        tblValidated.Size = new System.Drawing.Size(1039, 429);
        tblValidated.Text = "Validados";
        // 
        // spliContainer1
        // 
        spliContainer1.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
        spliContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        spliContainer1.Horizontal = false;
        spliContainer1.Location = new System.Drawing.Point(3, 3);
        spliContainer1.Name = "spliContainer1";
        // 
        // spliContainer1.Panel1
        // 
        spliContainer1.Panel1.Controls.Add(grdValidated);
        spliContainer1.Panel1.Controls.Add(panel2);
        spliContainer1.Panel1.Text = "Panel1";
        // 
        // spliContainer1.Panel2
        // 
        spliContainer1.Panel2.Controls.Add(grdOccValidated);
        spliContainer1.Panel2.Controls.Add(pnUpdate);
        spliContainer1.Panel2.Text = "Panel2";
        spliContainer1.Size = new System.Drawing.Size(1033, 423);
        spliContainer1.SplitterPosition = 156;
        spliContainer1.TabIndex = 5;
        spliContainer1.Text = "spliContainer1";
        // 
        // grdValidated
        // 
        grdValidated.Dock = System.Windows.Forms.DockStyle.Fill;
        grdValidated.DontSavePosition = false;
        grdValidated.Font = new System.Drawing.Font("Tahoma", 7.25F);
        grdValidated.Location = new System.Drawing.Point(0, 0);
        grdValidated.MainView = ViewValidated;
        grdValidated.Name = "grdValidated";
        grdValidated.Size = new System.Drawing.Size(1033, 129);
        grdValidated.TabIndex = 4;
        grdValidated.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewValidated });
        // 
        // ViewValidated
        // 
        ViewValidated.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewValidated.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        ViewValidated.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewValidated.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
        ViewValidated.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewValidated.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
        ViewValidated.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewValidated.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
        ViewValidated.GridControl = grdValidated;
        ViewValidated.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
        ViewValidated.Name = "ViewValidated";
        ViewValidated.OptionsDetail.EnableMasterViewMode = false;
        ViewValidated.OptionsView.ColumnAutoWidth = false;
        ViewValidated.OptionsView.ShowGroupPanel = false;
        ViewValidated.ShowingEditor += ViewValidated_ShowingEditor;
        ViewValidated.FocusedRowChanged += ViewValidated_FocusedRowChanged;
        // 
        // panel2
        // 
        panel2.Controls.Add(cmdCancelValidate);
        panel2.Controls.Add(cmdProcess);
        panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
        panel2.Location = new System.Drawing.Point(0, 129);
        panel2.Name = "panel2";
        panel2.Size = new System.Drawing.Size(1033, 27);
        panel2.TabIndex = 0;
        // 
        // cmdCancelValidate
        // 
        cmdCancelValidate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        cmdCancelValidate.Location = new System.Drawing.Point(954, 2);
        cmdCancelValidate.Name = "cmdCancelValidate";
        cmdCancelValidate.Size = new System.Drawing.Size(75, 23);
        cmdCancelValidate.TabIndex = 7;
        cmdCancelValidate.Text = "Cancelar";
        cmdCancelValidate.Click += cmdCancelValidate_Click;
        // 
        // cmdProcess
        // 
        cmdProcess.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        cmdProcess.Location = new System.Drawing.Point(873, 2);
        cmdProcess.Name = "cmdProcess";
        cmdProcess.Size = new System.Drawing.Size(75, 23);
        cmdProcess.TabIndex = 6;
        cmdProcess.Text = "Processar";
        cmdProcess.Click += cmdProcess_Click;
        // 
        // pnUpdate
        // 
        pnUpdate.Dock = System.Windows.Forms.DockStyle.Bottom;
        pnUpdate.Location = new System.Drawing.Point(0, 234);
        pnUpdate.Name = "pnUpdate";
        pnUpdate.Size = new System.Drawing.Size(1033, 27);
        pnUpdate.TabIndex = 14;
        // 
        // tblProcessed
        // 
        tblProcessed.Controls.Add(spliContainer3);
        tblProcessed.Name = "tblProcessed";
        tblProcessed.Size = new System.Drawing.Size(1039, 429);
        tblProcessed.Text = "Processados";
        // 
        // spliContainer3
        // 
        spliContainer3.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
        spliContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
        spliContainer3.Horizontal = false;
        spliContainer3.Location = new System.Drawing.Point(0, 0);
        spliContainer3.Name = "spliContainer3";
        // 
        // spliContainer3.Panel1
        // 
        spliContainer3.Panel1.Controls.Add(grdProcessed);
        spliContainer3.Panel1.Controls.Add(grdLanctos);
        spliContainer3.Panel1.Text = "Panel1";
        // 
        // spliContainer3.Panel2
        // 
        spliContainer3.Panel2.Controls.Add(grdOccProcessed);
        spliContainer3.Panel2.Text = "Panel2";
        spliContainer3.Size = new System.Drawing.Size(1039, 429);
        spliContainer3.SplitterPosition = 147;
        spliContainer3.TabIndex = 17;
        spliContainer3.Text = "spliContainer3";
        // 
        // grdProcessed
        // 
        grdProcessed.Dock = System.Windows.Forms.DockStyle.Fill;
        grdProcessed.DontSavePosition = false;
        grdProcessed.Font = new System.Drawing.Font("Tahoma", 7.25F);
        grdProcessed.Location = new System.Drawing.Point(0, 0);
        grdProcessed.MainView = ViewProcessed;
        grdProcessed.Name = "grdProcessed";
        grdProcessed.Size = new System.Drawing.Size(639, 147);
        grdProcessed.TabIndex = 16;
        grdProcessed.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewProcessed });
        // 
        // ViewProcessed
        // 
        ViewProcessed.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewProcessed.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        ViewProcessed.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewProcessed.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
        ViewProcessed.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewProcessed.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
        ViewProcessed.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewProcessed.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
        ViewProcessed.GridControl = grdProcessed;
        ViewProcessed.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
        ViewProcessed.Name = "ViewProcessed";
        ViewProcessed.OptionsDetail.EnableMasterViewMode = false;
        ViewProcessed.OptionsView.ColumnAutoWidth = false;
        ViewProcessed.OptionsView.ShowGroupPanel = false;
        // 
        // grdLanctos
        // 
        grdLanctos.Dock = System.Windows.Forms.DockStyle.Right;
        grdLanctos.DontSavePosition = false;
        grdLanctos.Font = new System.Drawing.Font("Tahoma", 7.25F);
        grdLanctos.Location = new System.Drawing.Point(639, 0);
        grdLanctos.MainView = ViewAccounting;
        grdLanctos.Name = "grdLanctos";
        grdLanctos.Size = new System.Drawing.Size(400, 147);
        grdLanctos.TabIndex = 0;
        grdLanctos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewAccounting });
        // 
        // ViewAccounting
        // 
        ViewAccounting.GridControl = grdLanctos;
        ViewAccounting.Name = "ViewAccounting";
        ViewAccounting.OptionsDetail.EnableMasterViewMode = false;
        ViewAccounting.OptionsView.ShowGroupPanel = false;
        // 
        // grdOccProcessed
        // 
        grdOccProcessed.Dock = System.Windows.Forms.DockStyle.Fill;
        grdOccProcessed.DontSavePosition = false;
        grdOccProcessed.Font = new System.Drawing.Font("Tahoma", 7.25F);
        grdOccProcessed.Location = new System.Drawing.Point(0, 0);
        grdOccProcessed.MainView = ViewOccProcessed;
        grdOccProcessed.Name = "grdOccProcessed";
        grdOccProcessed.Size = new System.Drawing.Size(1039, 276);
        grdOccProcessed.TabIndex = 13;
        grdOccProcessed.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ViewOccProcessed });
        // 
        // ViewOccProcessed
        // 
        ViewOccProcessed.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccProcessed.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        ViewOccProcessed.Appearance.FocusedCell.Options.UseBackColor = true;
        ViewOccProcessed.Appearance.FocusedCell.Options.UseForeColor = true;
        ViewOccProcessed.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccProcessed.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
        ViewOccProcessed.Appearance.FocusedRow.Options.UseBackColor = true;
        ViewOccProcessed.Appearance.FocusedRow.Options.UseForeColor = true;
        ViewOccProcessed.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccProcessed.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
        ViewOccProcessed.Appearance.HideSelectionRow.Options.UseBackColor = true;
        ViewOccProcessed.Appearance.HideSelectionRow.Options.UseForeColor = true;
        ViewOccProcessed.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(244, 231, 156);
        ViewOccProcessed.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
        ViewOccProcessed.Appearance.SelectedRow.Options.UseBackColor = true;
        ViewOccProcessed.Appearance.SelectedRow.Options.UseForeColor = true;
        ViewOccProcessed.GridControl = grdOccProcessed;
        ViewOccProcessed.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
        ViewOccProcessed.Name = "ViewOccProcessed";
        ViewOccProcessed.OptionsDetail.EnableMasterViewMode = false;
        ViewOccProcessed.OptionsView.ColumnAutoWidth = false;
        ViewOccProcessed.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOK
        // 
        cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        cmdOK.Location = new System.Drawing.Point(10, 542);
        cmdOK.Name = "cmdOK";
        cmdOK.Size = new System.Drawing.Size(75, 23);
        cmdOK.TabIndex = 2;
        cmdOK.Text = "OK";
        cmdOK.Click += cmdOK_Click;
        // 
        // tabPage3
        // 
        tabPage3.Location = new System.Drawing.Point(4, 21);
        tabPage3.Name = "tabPage3";
        tabPage3.Padding = new System.Windows.Forms.Padding(3);
        tabPage3.Size = new System.Drawing.Size(762, 175);
        tabPage3.TabIndex = 2;
        tabPage3.Text = "Processados";
        tabPage3.UseVisualStyleBackColor = true;
        // 
        // cboContrato
        // 
        cboContrato.DataSourceInformation = null;
        cboContrato.Location = new System.Drawing.Point(133, 6);
        cboContrato.Name = "cboContrato";
        cboContrato.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
        cboContrato.Properties.Appearance.Options.UseFont = true;
        cboContrato.Properties.AutoHeight = false;
        cboContrato.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        cboContrato.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        cboContrato.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
        cboContrato.Size = new System.Drawing.Size(362, 17);
        cboContrato.TabIndex = 9;
        cboContrato.ValueAlign = Nampula.UI.eValueAlign.Left;
        // 
        // lblContract
        // 
        lblContract.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
        lblContract.LinkedTo = cboContrato;
        lblContract.Location = new System.Drawing.Point(13, 6);
        lblContract.Name = "lblContract";
        lblContract.Size = new System.Drawing.Size(120, 17);
        lblContract.TabIndex = 8;
        lblContract.Text = "Contrato Bancário";
        // 
        // contractLinkedButton
        // 
        contractLinkedButton.LinkedTo = null;
        contractLinkedButton.Location = new System.Drawing.Point(113, 7);
        contractLinkedButton.Name = "contractLinkedButton";
        contractLinkedButton.Size = new System.Drawing.Size(16, 12);
        contractLinkedButton.TabIndex = 10;
        contractLinkedButton.Text = "linkedButton1";
        contractLinkedButton.Click += contractLinkedButton_Click;
        // 
        // cboModePortfolio
        // 
        cboModePortfolio.DataSourceInformation = null;
        cboModePortfolio.Location = new System.Drawing.Point(627, 6);
        cboModePortfolio.Name = "cboModePortfolio";
        cboModePortfolio.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
        cboModePortfolio.Properties.Appearance.Options.UseFont = true;
        cboModePortfolio.Properties.AutoHeight = false;
        cboModePortfolio.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        cboModePortfolio.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        cboModePortfolio.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
        cboModePortfolio.Size = new System.Drawing.Size(223, 17);
        cboModePortfolio.TabIndex = 9;
        cboModePortfolio.ValueAlign = Nampula.UI.eValueAlign.Left;
        // 
        // staticModePortfolio
        // 
        staticModePortfolio.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
        staticModePortfolio.LinkedTo = null;
        staticModePortfolio.Location = new System.Drawing.Point(501, 6);
        staticModePortfolio.Name = "staticModePortfolio";
        staticModePortfolio.Size = new System.Drawing.Size(120, 17);
        staticModePortfolio.TabIndex = 8;
        staticModePortfolio.Text = "Modalidade da Carteira";
        // 
        // cmdClear
        // 
        cmdClear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        cmdClear.Location = new System.Drawing.Point(969, 39);
        cmdClear.Name = "cmdClear";
        cmdClear.Size = new System.Drawing.Size(75, 23);
        cmdClear.TabIndex = 22;
        cmdClear.Text = "Limpar";
        cmdClear.Click += cmdClear_Click;
        // 
        // cmdFilter
        // 
        cmdFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        cmdFilter.Location = new System.Drawing.Point(969, 12);
        cmdFilter.Name = "cmdFilter";
        cmdFilter.Size = new System.Drawing.Size(75, 23);
        cmdFilter.TabIndex = 21;
        cmdFilter.Text = "Listar";
        cmdFilter.Click += cmdFilter_Click;
        // 
        // txtReturnDateEnd
        // 
        txtReturnDateEnd.DataSourceInformation = null;
        txtReturnDateEnd.EditValue = null;
        txtReturnDateEnd.Location = new System.Drawing.Point(300, 25);
        txtReturnDateEnd.Name = "txtReturnDateEnd";
        txtReturnDateEnd.Properties.Appearance.Options.UseTextOptions = true;
        txtReturnDateEnd.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtReturnDateEnd.Properties.AppearanceDisabled.Options.UseTextOptions = true;
        txtReturnDateEnd.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtReturnDateEnd.Properties.AppearanceFocused.Options.UseTextOptions = true;
        txtReturnDateEnd.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtReturnDateEnd.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
        txtReturnDateEnd.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtReturnDateEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        txtReturnDateEnd.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        txtReturnDateEnd.Properties.Mask.EditMask = @"([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
        txtReturnDateEnd.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
        txtReturnDateEnd.Properties.Mask.ShowPlaceHolders = false;
        txtReturnDateEnd.Properties.Mask.UseMaskAsDisplayFormat = true;
        txtReturnDateEnd.Size = new System.Drawing.Size(131, 20);
        txtReturnDateEnd.TabIndex = 33;
        // 
        // txtReturnDateStart
        // 
        txtReturnDateStart.DataSourceInformation = null;
        txtReturnDateStart.EditValue = null;
        txtReturnDateStart.Location = new System.Drawing.Point(133, 25);
        txtReturnDateStart.Name = "txtReturnDateStart";
        txtReturnDateStart.Properties.Appearance.Options.UseTextOptions = true;
        txtReturnDateStart.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtReturnDateStart.Properties.AppearanceDisabled.Options.UseTextOptions = true;
        txtReturnDateStart.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtReturnDateStart.Properties.AppearanceFocused.Options.UseTextOptions = true;
        txtReturnDateStart.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtReturnDateStart.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
        txtReturnDateStart.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        txtReturnDateStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        txtReturnDateStart.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        txtReturnDateStart.Properties.Mask.EditMask = @"([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
        txtReturnDateStart.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
        txtReturnDateStart.Properties.Mask.ShowPlaceHolders = false;
        txtReturnDateStart.Properties.Mask.UseMaskAsDisplayFormat = true;
        txtReturnDateStart.Size = new System.Drawing.Size(131, 20);
        txtReturnDateStart.TabIndex = 32;
        // 
        // staticText7
        // 
        staticText7.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
        staticText7.LinkedTo = txtReturnDateEnd;
        staticText7.Location = new System.Drawing.Point(270, 25);
        staticText7.Name = "staticText7";
        staticText7.Size = new System.Drawing.Size(30, 20);
        staticText7.TabIndex = 31;
        staticText7.Text = "Até";
        // 
        // staticText8
        // 
        staticText8.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
        staticText8.LinkedTo = txtReturnDateStart;
        staticText8.Location = new System.Drawing.Point(13, 25);
        staticText8.Name = "staticText8";
        staticText8.Size = new System.Drawing.Size(120, 20);
        staticText8.TabIndex = 30;
        staticText8.Text = "Data do Arquivo";
        // 
        // staticText1
        // 
        staticText1.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
        staticText1.LinkedTo = cboStatusRetorno;
        staticText1.Location = new System.Drawing.Point(13, 48);
        staticText1.Name = "staticText1";
        staticText1.Size = new System.Drawing.Size(120, 17);
        staticText1.TabIndex = 8;
        staticText1.Text = "Status do Retorno";
        // 
        // cboStatusRetorno
        // 
        cboStatusRetorno.DataSourceInformation = null;
        cboStatusRetorno.Location = new System.Drawing.Point(133, 48);
        cboStatusRetorno.Name = "cboStatusRetorno";
        cboStatusRetorno.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F);
        cboStatusRetorno.Properties.Appearance.Options.UseFont = true;
        cboStatusRetorno.Properties.AutoHeight = false;
        cboStatusRetorno.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        cboStatusRetorno.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        cboStatusRetorno.ShowTextCombo = Nampula.UI.eShowTextCombo.Todos;
        cboStatusRetorno.Size = new System.Drawing.Size(298, 17);
        cboStatusRetorno.TabIndex = 9;
        cboStatusRetorno.ValueAlign = Nampula.UI.eValueAlign.Left;
        // 
        // FormRetornoDeCobranca
        // 
        Appearance.Options.UseFont = true;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(1068, 577);
        Controls.Add(txtReturnDateEnd);
        Controls.Add(txtReturnDateStart);
        Controls.Add(staticText7);
        Controls.Add(staticText8);
        Controls.Add(cmdClear);
        Controls.Add(cmdFilter);
        Controls.Add(contractLinkedButton);
        Controls.Add(cboModePortfolio);
        Controls.Add(cboStatusRetorno);
        Controls.Add(cboContrato);
        Controls.Add(staticText1);
        Controls.Add(staticModePortfolio);
        Controls.Add(lblContract);
        Controls.Add(cmdOK);
        Controls.Add(tabControl1);
        Name = "FormRetornoDeCobranca";
        Text = "Gerenciador de Retorno Bancário";
        ((System.ComponentModel.ISupportInitialize)ViewOccrReason).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdOccValidated).EndInit();
        ((System.ComponentModel.ISupportInitialize)ViewOccValidated).EndInit();
        ((System.ComponentModel.ISupportInitialize)tabControl1).EndInit();
        tabControl1.ResumeLayout(false);
        tblOpened.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)spliContainer2).EndInit();
        spliContainer2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)grdOpen).EndInit();
        ((System.ComponentModel.ISupportInitialize)ViewOpen).EndInit();
        panel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)grdOccOpen2).EndInit();
        ((System.ComponentModel.ISupportInitialize)ViewOccOpen2).EndInit();
        ((System.ComponentModel.ISupportInitialize)gridView2).EndInit();
        tblValidated.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)spliContainer1).EndInit();
        spliContainer1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)grdValidated).EndInit();
        ((System.ComponentModel.ISupportInitialize)ViewValidated).EndInit();
        panel2.ResumeLayout(false);
        tblProcessed.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)spliContainer3).EndInit();
        spliContainer3.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)grdProcessed).EndInit();
        ((System.ComponentModel.ISupportInitialize)ViewProcessed).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdLanctos).EndInit();
        ((System.ComponentModel.ISupportInitialize)ViewAccounting).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdOccProcessed).EndInit();
        ((System.ComponentModel.ISupportInitialize)ViewOccProcessed).EndInit();
        ((System.ComponentModel.ISupportInitialize)cboContrato.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)cboModePortfolio.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)txtReturnDateEnd.Properties.CalendarTimeProperties).EndInit();
        ((System.ComponentModel.ISupportInitialize)txtReturnDateEnd.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)txtReturnDateStart.Properties.CalendarTimeProperties).EndInit();
        ((System.ComponentModel.ISupportInitialize)txtReturnDateStart.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)cboStatusRetorno.Properties).EndInit();
        ResumeLayout(false);
    }
}
