/*
 * Shows a progress dialog whose caller pushes updates by calling StepProgress directly.
 * Cancellation goes through a CancellationTokenSource, whose token the caller reads from
 * CancellationToken. The Cancel button asks for confirmation, cancels the token, then refreshes
 * the display so the cancelling text appears. The form does not close itself when the work ends.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
  public class FormProgressoDoRetornoAsyncTask : Nampula.UI.Form
  {
    private readonly CancellationTokenSource _cancellationTokenSource;
    
    public CancellationToken CancellationToken => this._cancellationTokenSource.Token;

    private Nampula.UI.Button cancelarButton;
    private Nampula.UI.ProgressBar progressBar1;
    private Nampula.UI.StaticText progressStaticText;
    private Nampula.UI.StaticText totalStatic;

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Holds the last total passed in, so a cancel refresh can reuse it.
    /// </summary>
    private int _maxSteps;
    public FormProgressoDoRetornoAsyncTask(int quantityOfSteps)
    {
      this.InitializeComponent();

      this._maxSteps = quantityOfSteps;
      this.progressBar1.Properties.Maximum = this._maxSteps;
      this._cancellationTokenSource = new CancellationTokenSource();
    }

    /// <summary>
    /// Replaces the maximum on every call. For example, StepProgress(3, 10, "x") sets maximum 10,
    /// position 3 and counter "3/10". It touches controls directly and pumps messages, so it must
    /// run on the form's UI thread.
    /// </summary>
    public void StepProgress(int current, int total, string mensagem)
    {
      try
      {
        this._maxSteps = total;
        this.progressBar1.Properties.Maximum = this._maxSteps;
        this.progressBar1.Position = current;
        this.progressStaticText.Text = this._cancellationTokenSource.IsCancellationRequested
          ? "Aguarde... cancelando..."
          : mensagem;
        this.totalStatic.Text = $"{current}/{this._maxSteps}";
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
        if (this.MessageBox("Deseja cancelar o progresso?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
          return;
        // Cancel runs before the refresh, so IsCancellationRequested is already true and the empty
        // message is replaced by the cancelling text.
        this._cancellationTokenSource.Cancel();
        this.StepProgress(this.progressBar1.Position, this._maxSteps, string.Empty);
      }
      catch (Exception ex)
      {
        this.ShowMessageError(ex, false);
      }
    }

    public void SetCancelVisible(bool visible)
    {
      cancelarButton.Visible = visible;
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
