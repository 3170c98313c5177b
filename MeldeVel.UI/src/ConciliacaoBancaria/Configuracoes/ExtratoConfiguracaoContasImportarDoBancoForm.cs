/*
 * Shows a dialog that lists the company bank accounts registered under one bank code, lets the
 * user tick any number of them, and passes copies of the ticked accounts back through a public
 * list. The constructor builds the controls, sets up the grid, loads the accounts through the
 * injected repository and sets the form mode on the Ok button, in that order. A selection handler
 * keeps the button caption in step with the ticks. The Ok click fills ContasBancariasDaEmpresa and
 * closes with DialogResult.OK, after which the caller reads that list.
 */
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes;

public class ExtratoConfiguracaoContasImportarDoBancoForm : Nampula.UI.Form
{
    public ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;

    /// <summary>
    /// The caller reads this list after the dialog closes with OK; it is filled only by the Ok
    /// click.
    /// </summary>
    public List<ContaBancariaDaEmpresa> ContasBancariasDaEmpresa;

    private Nampula.UI.DataGrid gridDeContasDoBanco;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewDeContasDoBanco;
    private Nampula.UI.Button cmdOk;
    private System.ComponentModel.IContainer components = null;

    public ExtratoConfiguracaoContasImportarDoBancoForm(ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa, string codigoDoBanco)
    {
        InitializeComponent();

        _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
        // Starts empty so the caller can read it even when nothing was chosen.
        ContasBancariasDaEmpresa = new List<ContaBancariaDaEmpresa>();

        // The columns must be defined before the data source is bound, because column
        // auto-population is turned off in InitializeComponent.
        FormatarGrid();
        PreencherControles(codigoDoBanco);
        UpdateFormMode(cmdOk, BoFormMode.fm_ADD_MODE);
    }

    private void PreencherControles(string codigoDoBanco)
    {
        // Only accounts of the single bank code passed to the constructor are loaded.
        var contasDoBanco = _todasAsContasBancariasDaEmpresa.ObterTodasPor(new List<string> { codigoDoBanco });
        gridDeContasDoBanco.DataSource = contasDoBanco;
        // Runs after binding so the widths fit the loaded rows; ColumnAutoWidth is off, so columns
        // keep these widths rather than stretching to the grid.
        gridViewDeContasDoBanco.BestFitColumns();
    }

    private void FormatarGrid()
    {
        // Only these seven fields appear, in this order, with these captions, because column
        // auto-population is off.
        gridViewDeContasDoBanco
            .DefinirColunasCom<ContaBancariaDaEmpresa>()
            .IncluirCampo(c => c.CodigoDoBanco, "Banco")
            .IncluirCampo(c => c.NumeroDaConta, "N° da Conta")
            .IncluirCampo(c => c.NomeDaConta, "Nome da Conta")
            .IncluirCampo(c => c.NumeroDaAgencia, "Nº da Agência")
            .IncluirCampo(c => c.ContaContabil, "Conta contábil")
            .IncluirCampo(c => c.ContaContabilNome, "Conta contábil")
            .IncluirCampo(c => c.CodigoDoPais, "País");

        // Uses the project's grid extension to tick rows with check boxes; multi-select is also
        // switched on in InitializeComponent.
        gridViewDeContasDoBanco.MultiSelecaoComCheckoBox();

        // The button reads "Importar" while at least one row is ticked and falls back to "Ok" when
        // none are.
        gridViewDeContasDoBanco.SelectionChanged += (s, e) =>
        {
            var posicao = gridViewDeContasDoBanco.GetSelectedRows();
            cmdOk.Text = posicao.Any() ? "Importar" : "Ok";
        };
    }

    private void cmdOk_Click(object sender, EventArgs e)
    {
        try
        {
            // DialogResult is set only after the copies are built; if copying throws, the form
            // stays open and shows the error.
            PreencherContasBancariasDaEmpresa();
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void PreencherContasBancariasDaEmpresa()
    {
        // Turns the ticked grid rows into the bound account objects.
        var contasBancarias = gridViewDeContasDoBanco.GetRowsSelected<ContaBancariaDaEmpresa>();

        // With no ticked rows nothing is added, and confirming still closes with OK and an empty
        // list.
        if (contasBancarias.Any())
        {
            contasBancarias.ForEach(f =>
            {
                // Each selected row is copied into a new object, so the caller never holds the
                // instances bound to the grid; only the listed fields are carried over.
                var conta = new ContaBancariaDaEmpresa
                {
                    NomeDaConta = f.NomeDaConta,
                    NumeroDaAgencia = f.NumeroDaAgencia,
                    NumeroDaConta = f.NumeroDaConta,
                    ContaContabil = f.ContaContabil,
                    ContaContabilNome = f.ContaContabilNome,
                    CodigoDoBanco = f.CodigoDoBanco,
                    CodigoDoPais = f.CodigoDoPais,
                };

                ContasBancariasDaEmpresa.Add(conta);
            });
        }
    }

    /// <summary>
    /// Disposes the designer-created components before the base form disposes.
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
    /// Designer layout: the grid is anchored on all four sides so it grows with the form, and the
    /// Ok button stays at the bottom left.
    /// </summary>
    private void InitializeComponent()
    {
        gridDeContasDoBanco = new Nampula.UI.DataGrid();
        gridViewDeContasDoBanco = new DevExpress.XtraGrid.Views.Grid.GridView();
        cmdOk = new Nampula.UI.Button();
        ((System.ComponentModel.ISupportInitialize)gridDeContasDoBanco).BeginInit();
        ((System.ComponentModel.ISupportInitialize)gridViewDeContasDoBanco).BeginInit();
        SuspendLayout();
        // 
        // gridDeContasDoBanco
        // 
        gridDeContasDoBanco.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        gridDeContasDoBanco.DontSavePosition = false;
        gridDeContasDoBanco.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        gridDeContasDoBanco.Location = new System.Drawing.Point(25, 12);
        gridDeContasDoBanco.MainView = gridViewDeContasDoBanco;
        gridDeContasDoBanco.Name = "gridDeContasDoBanco";
        gridDeContasDoBanco.Size = new System.Drawing.Size(689, 272);
        gridDeContasDoBanco.TabIndex = 63;
        gridDeContasDoBanco.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewDeContasDoBanco });
        // 
        // gridViewDeContasDoBanco
        // 
        gridViewDeContasDoBanco.GridControl = gridDeContasDoBanco;
        gridViewDeContasDoBanco.Name = "gridViewDeContasDoBanco";
        gridViewDeContasDoBanco.OptionsBehavior.AutoPopulateColumns = false;
        gridViewDeContasDoBanco.OptionsDetail.EnableMasterViewMode = false;
        gridViewDeContasDoBanco.OptionsSelection.MultiSelect = true;
        gridViewDeContasDoBanco.OptionsView.ColumnAutoWidth = false;
        gridViewDeContasDoBanco.OptionsView.ShowGroupPanel = false;
        // 
        // cmdOk
        // 
        cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdOk.Location = new System.Drawing.Point(25, 301);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(94, 24);
        cmdOk.TabIndex = 64;
        cmdOk.Text = "Ok";
        cmdOk.Click += cmdOk_Click;
        // 
        // ExtratoConfiguracaoContasImportarDoBancoForm
        // 
        Appearance.Options.UseFont = true;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(737, 346);
        Controls.Add(cmdOk);
        Controls.Add(gridDeContasDoBanco);
        IconOptions.ShowIcon = false;
        Name = "ExtratoConfiguracaoContasImportarDoBancoForm";
        Text = "Importar contas do Banco de Dados";
        ((System.ComponentModel.ISupportInitialize)gridDeContasDoBanco).EndInit();
        ((System.ComponentModel.ISupportInitialize)gridViewDeContasDoBanco).EndInit();
        ResumeLayout(false);
    }
}
