/*
 * Dialog that asks the user whether to run the pending database migrations. The execute button
 * runs the main and then the cobrança migration runner up through IMigrationProgress and closes
 * with DialogResult.OK on success; the cancel button closes with DialogResult.Cancel. The form has
 * no control box, so those two buttons are the normal way to close it. The progress memo, bar and
 * counter start hidden, and only RunnProgresss shows them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco;
using Nampula.Framework;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using Nampula.UI;
using DevExpress.XtraEditors;
using FluentMigrator.Runner.Announcers;
using Form = Nampula.UI.Form;
using Button = Nampula.UI.Button;
using ProgressBar = Nampula.UI.ProgressBar;

namespace MeldeVel.UI.Inicializacao.Migracoes;

public class WizardMigrationForm : Form
{
    /// <summary>
    /// Supplied by the constructor and used by both click handlers that run migrations.
    /// </summary>
    private readonly IMeldeVelMigrationRunner _ecfMigrationRunner;
    private readonly IMeldeVelCobrancaMigrationRunner _meldeVelCobrancaMigrationRunner;
    private readonly IMigrationProgress _migrationProgress;
    private Button executeButton;
    private Button cancelButton;
    private EditMemo progressMemo;
    private StaticText executionInfo;
    private StaticText questionMark;
    private ProgressBar migrationProgressBar;
    private StaticText quantityInfoStatic;
    private Button migrateAllDownButton;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Construtor.
    /// </summary>
    public WizardMigrationForm(IMeldeVelMigrationRunner ecfMigrationRunner, 
        IMeldeVelCobrancaMigrationRunner meldeVelCobrancaMigrationRunner,
        IMigrationProgress migrationProgress)
    {
        _ecfMigrationRunner = ecfMigrationRunner;
        _meldeVelCobrancaMigrationRunner = meldeVelCobrancaMigrationRunner;
        _migrationProgress = migrationProgress;
        // InitializeComponent must run first, because it creates the controls that
        // SetVisibledProcgress touches.
        InitializeComponent();
        SetVisibledProcgress(false);
    }

    private void SetVisibledProcgress(bool visibled)
    {
        progressMemo.Visible = visibled;
        migrationProgressBar.Visible = visibled;
        quantityInfoStatic.Visible = visibled;
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Setting DialogResult before Close lets whoever showed the form tell a declined
            // migration from a successful one.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void executeButton_Click(object sender, EventArgs e)
    {
        try
        {
            var textWriter = new TextWriterAnnouncer(ex => progressMemo.Text += ex);
            {
                // Same order as SapMigration.RunMigrationUp: main runner first, then cobrança. If
                // either throws, the error is shown and the form stays open with its DialogResult
                // unchanged.
                var ecfMigrationRunner = _ecfMigrationRunner.GetMigrationRunner();
                _migrationProgress.MigrateUpAll(ecfMigrationRunner);
                var cobrancaMigrationRunner = _meldeVelCobrancaMigrationRunner.GetMigrationRunner();
                _migrationProgress.MigrateUpAll(cobrancaMigrationRunner);
            }
            ShowSucessfullMessage("Banco de Dados Atualizado");
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void RunnProgresss(RunnerProgress info)
    {
        // Shows Current / Total as text, e.g. "3 / 12", and sets the bar to the percentage: 3 *
        // 100 / 12 = 25.
        quantityInfoStatic.Text = "{0} / {1}".Fmt(info.Current, info.Total);
        // A zero total skips the percentage, so there is no division by zero; the counter text is
        // still updated.
        if (info.Total != 0)
        {
            var porcent = (info.Current * 100) / info.Total;
            migrationProgressBar.Position = porcent.To<int>();
        }

        SetVisibledProcgress(true);
    }

    /// <summary>
    /// Handler of migrateAllDownButton, which InitializeComponent creates hidden. It runs the same
    /// MigrateUpAll sequence as executeButton_Click, but leaves DialogResult unset and the form
    /// open.
    /// </summary>
    private void button1_Click(object sender, EventArgs e)
    {
        try
        {
            var ecfMigrationRunner = _ecfMigrationRunner.GetMigrationRunner();
            _migrationProgress.MigrateUpAll(ecfMigrationRunner);
            var cobrancaMigrationRunner = _meldeVelCobrancaMigrationRunner.GetMigrationRunner();
            _migrationProgress.MigrateUpAll(cobrancaMigrationRunner);
            ShowSucessfullMessage("Todas as migrações foram executadas para baixo");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.executeButton = new Button();
            this.cancelButton = new Button();
            this.progressMemo = new EditMemo();
            this.executionInfo = new StaticText();
            this.questionMark = new StaticText();
            this.migrationProgressBar = new ProgressBar();
            this.quantityInfoStatic = new StaticText();
            this.migrateAllDownButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.progressMemo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.migrationProgressBar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // executeButton
            // 
            this.executeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.executeButton.Location = new System.Drawing.Point(12, 271);
            this.executeButton.Name = "executeButton";
            this.executeButton.Size = new System.Drawing.Size(105, 23);
            this.executeButton.TabIndex = 0;
            this.executeButton.Text = "Executar";
            this.executeButton.Click += new System.EventHandler(this.executeButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cancelButton.Location = new System.Drawing.Point(123, 271);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(119, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Não Executar";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // progressMemo
            // 
            this.progressMemo.DataSourceInformation = null;
            this.progressMemo.Location = new System.Drawing.Point(17, 110);
            this.progressMemo.Name = "progressMemo";
            this.progressMemo.Size = new System.Drawing.Size(533, 83);
            this.progressMemo.TabIndex = 2;
            this.progressMemo.UseOptimizedRendering = true;
            // 
            // executionInfo
            // 
            this.executionInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.executionInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.executionInfo.LinkedTo = null;
            this.executionInfo.Location = new System.Drawing.Point(15, 62);
            this.executionInfo.Name = "executionInfo";
            this.executionInfo.Size = new System.Drawing.Size(395, 28);
            this.executionInfo.TabIndex = 3;
            this.executionInfo.Text = "Clique em EXECUTAR abaixo para poder executar a migração ou\r\nClicque em NÃO EXECU" +
    "TAR abaixo para fechar o addon.\r\n";
            // 
            // questionMark
            // 
            this.questionMark.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.questionMark.ForeColor = System.Drawing.Color.Black;
            this.questionMark.LinkedTo = null;
            this.questionMark.Location = new System.Drawing.Point(14, 9);
            this.questionMark.Name = "questionMark";
            this.questionMark.Size = new System.Drawing.Size(594, 38);
            this.questionMark.TabIndex = 4;
            this.questionMark.Text = "O banco de dados da empresa atual está desatualizado e \r\nprecisamos executar algun" +
    "s passos para o mesmo está seja atualizado. \r\n";
            // 
            // migrationProgressBar
            // 
            this.migrationProgressBar.Location = new System.Drawing.Point(17, 224);
            this.migrationProgressBar.Name = "migrationProgressBar";
            this.migrationProgressBar.ShowProgressInTaskBar = true;
            this.migrationProgressBar.Size = new System.Drawing.Size(533, 29);
            this.migrationProgressBar.TabIndex = 5;
            // 
            // quantityInfoStatic
            // 
            this.quantityInfoStatic.LinkedTo = null;
            this.quantityInfoStatic.Location = new System.Drawing.Point(15, 208);
            this.quantityInfoStatic.Name = "quantityInfoStatic";
            this.quantityInfoStatic.Size = new System.Drawing.Size(55, 13);
            this.quantityInfoStatic.TabIndex = 6;
            this.quantityInfoStatic.Text = "######";
            this.quantityInfoStatic.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // migrateAllDownButton
            // 
            this.migrateAllDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.migrateAllDownButton.Location = new System.Drawing.Point(427, 271);
            this.migrateAllDownButton.Name = "migrateAllDownButton";
            this.migrateAllDownButton.Size = new System.Drawing.Size(121, 23);
            this.migrateAllDownButton.TabIndex = 7;
            this.migrateAllDownButton.Text = "Migrate All Down";
            this.migrateAllDownButton.Visible = false;
            this.migrateAllDownButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // WizardMigrationForm
            // 
            this.Appearance.Font = new System.Drawing.Font("Tahoma", 7.85F);
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 306);
            this.ControlBox = false;
            this.Controls.Add(this.migrateAllDownButton);
            this.Controls.Add(this.quantityInfoStatic);
            this.Controls.Add(this.migrationProgressBar);
            this.Controls.Add(this.questionMark);
            this.Controls.Add(this.executionInfo);
            this.Controls.Add(this.progressMemo);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.executeButton);
            this.Name = "WizardMigrationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Asssitente de Criação e Atualização de Banco de Dados";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.progressMemo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.migrationProgressBar.Properties)).EndInit();
            this.ResumeLayout(false);
        }

    #endregion
}
