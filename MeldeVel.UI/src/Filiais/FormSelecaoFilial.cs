/*
 * Shows every branch from the branch service in a grid with check-box multi-selection and, on OK,
 * publishes the ticked ones in Filiais. The constructor builds and places the grid, its view and
 * both buttons and also loads the data, so the list is fixed when the form opens.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.UI.Pagamentos.Extensoes;
using DialogResult = System.Windows.Forms.DialogResult;

namespace MeldeVel.UI.Filiais
{
    /// <summary>
    /// Lists the company's branches with a tick each; OK hands the ticked ones back in Filiais.
    /// </summary>
    public class FormSelecaoFilial : Nampula.UI.Form
    {
        private readonly Nampula.UI.DataGrid grdFiliais = new Nampula.UI.DataGrid();
        private readonly DevExpress.XtraGrid.Views.Grid.GridView viewFiliais = new DevExpress.XtraGrid.Views.Grid.GridView();
        private readonly Nampula.UI.Button cmdOk = new Nampula.UI.Button();
        private readonly Nampula.UI.Button cmdCancelar = new Nampula.UI.Button();

        public FormSelecaoFilial()
        {
            Text = "Seleção de Filiais";
            ClientSize = new System.Drawing.Size(600, 400);
            viewFiliais.GridControl = grdFiliais;
            grdFiliais.MainView = viewFiliais;
            grdFiliais.SetBounds(12, 12, 576, 340);
            cmdOk.Text = "OK";
            cmdOk.SetBounds(12, 364, 80, 24);
            cmdCancelar.Text = "Cancelar";
            cmdCancelar.SetBounds(98, 364, 80, 24);
            Controls.AddRange(new System.Windows.Forms.Control[] { grdFiliais, cmdOk, cmdCancelar });

            viewFiliais.DefinirColunasCom<Filial>()
                .IncluirCampo(f => f.Codigo, "Código")
                .IncluirCampo(f => f.NomeDaFilial, "Filial")
                .IncluirCampo(f => f.NomeDaEmpresa, "Empresa")
                .IncluirCampo(f => f.Cnpj, "CNPJ")
                .MultiSelecaoComCheckBox();
            grdFiliais.DataSource = this.ResolveParaDb<IServicoDeFilial>().ObterTodas();
            viewFiliais.BestFitColumns();

            cmdOk.Click += (sender, e) =>
            {
                // GetSelectedRows yields row handles. GetRow turns each handle into its object,
                // and OfType<Filial> keeps only Filial objects, dropping nulls.
                Filiais = viewFiliais.GetSelectedRows().Select(linha => viewFiliais.GetRow(linha)).OfType<Filial>().ToList();
                DialogResult = DialogResult.OK;
                Close();
            };
            cmdCancelar.Click += (sender, e) => { DialogResult = DialogResult.Cancel; Close(); };
        }

        /// <summary>
        /// Filiais starts as an empty list, so after Cancel or closing the window it is empty,
        /// never null.
        /// </summary>
        public List<Filial> Filiais { get; private set; } = new List<Filial>();
    }
}
