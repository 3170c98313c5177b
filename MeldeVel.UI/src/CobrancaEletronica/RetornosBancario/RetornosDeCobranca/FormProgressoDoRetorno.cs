/*
 * Shows a progress dialog driven by a BackgroundWorker. The constructor subscribes to the worker's
 * progress and completion events. Each progress report updates the bar, the message label and a
 * "current/maximum" counter. The form closes itself when the worker completes. The Cancel button
 * asks for confirmation, requests cancellation on the worker and re-reports the current position
 * through the shared progress extension.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using ExtensoesDaBarraDeProgresso = MeldeVel.UI.Comum.BarrasDeProgesso.ExtensoesDaBarraDeProgresso;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
  public class FormProgressoDoRetorno : Nampula.UI.Form
  {
    private readonly BackgroundWorker _worker;
    private Nampula.UI.Button cancelarButton;
    private Nampula.UI.ProgressBar progressBar1;
    private Nampula.UI.StaticText progressStaticText;
    private Nampula.UI.StaticText totalStatic;

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// quanityOfSteps is only the starting maximum; later reports can replace it. Reports raised
    /// before this constructor subscribes are not seen by the form.
    /// </summary>
    public FormProgressoDoRetorno(BackgroundWorker worker, int quanityOfSteps)
    {
      InitializeComponent();
      this.progressBar1.Properties.Maximum = quanityOfSteps;
      this._worker = worker;
      this._worker.ProgressChanged += this.ProgressChanged;
      this._worker.RunWorkerCompleted += this.WorkerCompleted;
    }

    public void SetCancelVisible(bool visible)
    {
      cancelarButton.Visible = visible;
    }

    /// <summary>
    /// Closing is the only reaction to completion. Any failure is shown through ShowMessageError
    /// instead of escaping the event handler.
    /// </summary>
    private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        this.Close();
      }
      catch (Exception ex)
      {
        this.ShowMessageError(ex, false);
      }
    }
    private void ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      try
      {
        var worker = sender as BackgroundWorker;
        // Once cancellation is pending, the message sent with the report is ignored and the fixed
        // cancelling text is shown instead.
        var cancelPending = worker != null && worker.CancellationPending;

        // Item1 of the returned pair becomes the new bar maximum and Item2 the message text.
        var uiStats = ExtensoesDaBarraDeProgresso.GetUserStatOrDefault(e.UserState, this.progressBar1.Properties.Maximum);
        
        this.progressStaticText.Text = cancelPending ? "Aguarde... cancelando..." : uiStats.Item2;
        // The counter uses the maximum from before this report, since the new one is applied on
        // the next line.
        this.totalStatic.Text = $"{e.ProgressPercentage}/{this.progressBar1.Properties.Maximum}";
        this.progressBar1.Properties.Maximum = uiStats.Item1;
        this.progressBar1.Position = e.ProgressPercentage;
        // Pumps pending window messages so the labels and bar repaint right away.
        Application.DoEvents();
      }
      catch (Exception ex)
      {
        this.ShowMessageError(ex, false);
      }
    }
    private void CancelarButtonClick(object sender, EventArgs e)
    {
      try
      {
        if (this.MessageBox("Deseja cancelar o progresso ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
          return;
        this._worker.CancelAsync();
        // Passes the current position, maximum and an empty message, so the bar stays where it is.
        ExtensoesDaBarraDeProgresso.StepProgress(this._worker, this.progressBar1.Position, this.progressBar1.Properties.Maximum, string.Empty);
      }
      catch (Exception ex)
      {
        this.ShowMessageError(ex, false);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.cancelarButton = new Nampula.UI.Button();
      this.progressBar1 = new Nampula.UI.ProgressBar();
      this.progressStaticText = new Nampula.UI.StaticText();
      this.totalStatic = new Nampula.UI.StaticText();
      ((System.ComponentModel.ISupportInitialize)(this.progressBar1.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // cancelarButton
      // 
      this.cancelarButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelarButton.Location = new System.Drawing.Point(391, 130);
      this.cancelarButton.Name = "cancelarButton";
      this.cancelarButton.Size = new System.Drawing.Size(141, 25);
      this.cancelarButton.TabIndex = 3;
      this.cancelarButton.Text = "Cancelar";
      this.cancelarButton.Click += new System.EventHandler(this.CancelarButtonClick);
      // 
      // progressBar1
      // 
      this.progressBar1.Location = new System.Drawing.Point(15, 78);
      this.progressBar1.Name = "progressBar1";
      this.progressBar1.Properties.ShowTitle = true;
      this.progressBar1.Properties.Step = 1;
      this.progressBar1.Size = new System.Drawing.Size(520, 32);
      this.progressBar1.TabIndex = 4;
      // 
      // progressStaticText
      // 
      this.progressStaticText.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.progressStaticText.LinkedTo = null;
      this.progressStaticText.Location = new System.Drawing.Point(12, 20);
      this.progressStaticText.Name = "progressStaticText";
      this.progressStaticText.Size = new System.Drawing.Size(520, 53);
      this.progressStaticText.TabIndex = 5;
      this.progressStaticText.Text = "Iniciando procedimento... aguarde....";
      // 
      // totalStatic
      // 
      this.totalStatic.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.totalStatic.LinkedTo = null;
      this.totalStatic.Location = new System.Drawing.Point(12, 128);
      this.totalStatic.Name = "totalStatic";
      this.totalStatic.Size = new System.Drawing.Size(188, 27);
      this.totalStatic.TabIndex = 6;
      // 
      // ReturnProgressForm
      // 
      this.Appearance.Font = new System.Drawing.Font("Tahoma", 7.85F);
      this.Appearance.Options.UseFont = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.ClientSize = new System.Drawing.Size(544, 167);
      this.Controls.Add(this.totalStatic);
      this.Controls.Add(this.progressStaticText);
      this.Controls.Add(this.progressBar1);
      this.Controls.Add(this.cancelarButton);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ReturnProgressForm";
      this.Text = "Progresso ....";
      ((System.ComponentModel.ISupportInitialize)(this.progressBar1.Properties)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
