/*
 * Builds its grid and OK button in code, finds the logged company's local company and fills the
 * grid with the installments the renegotiation service returns for the filter. Rows are ticked
 * with checkboxes, and OK copies the ticked ones into RenegociacaoParcelas and closes with
 * DialogResult.OK. If the form is closed any other way, the list stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes
{
    /// <summary>
    /// The partner's open installments that the filter finds in the logged company; the ones
    /// ticked when OK is pressed are handed back in RenegociacaoParcelas.
    /// </summary>
    public class FormRenegociacaoParcelasLista : Nampula.UI.Form
    {
        private readonly GridView _view = new GridView();

        /// <summary>
        /// Starts empty, so a caller whose dialog was closed without OK gets an empty list, not
        /// null.
        /// </summary>
        public List<RenegociacaoParcela> RenegociacaoParcelas { get; private set; } = new List<RenegociacaoParcela>();

        public FormRenegociacaoParcelasLista(FiltroRenegociacaoParcela filtro)
        {
            Text = "Parcelas em Aberto";
            Size = new System.Drawing.Size(900, 450);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            grid.MainView = _view;
            var cmdOk = new Nampula.UI.Button { Text = "OK", Dock = DockStyle.Bottom };
            cmdOk.Click += CmdOk_Click;
            Controls.Add(grid);
            // The Bottom button is added after the Fill grid, so it is docked first and the grid
            // fills the space left over.
            Controls.Add(cmdOk);

            _view.DefinirColunasCom<RenegociacaoParcela>()
                .IncluirCampo(c => c.DocumentoId, "Documento")
                .IncluirCampo(c => c.SerialDaNf, "Serial Documento")
                .IncluirCampo(c => c.ParcelaId, "Nº parcela")
                .IncluirCampo(c => c.CodigoParceiro, "Parceiro")
                .IncluirCampo(c => c.NomeParceiro, "Nome")
                .IncluirCampo(c => c.DataVencimento, "Data Vencimento").ComoData()
                .IncluirCampo(c => c.QuantidadeDiasAtraso, "Dias Atraso")
                .IncluirCampo(c => c.ValorParcela, "Valor Parcela").ComoDecimal(2);
            _view.MultiSelecaoComCheckoBox();

            var empresaLocalLogada = InjecaoDependenciaInfraUi.Resolve<IEmpresaLocalLogada>(this);
            // With FilialId 0 or less, the first company for the logged database is taken.
            // Otherwise only the one whose CodigoDaFilial matches is used, so FilialId 2 picks
            // branch 2. If nothing matches, the constructor throws.
            var empresaLocal = InjecaoDependenciaInfraUi.Resolve<IServicoDeEmpresaLocal>(this)
                .ObterPor(empresaLocalLogada.BancoDeDados)
                .FirstOrDefault(e => filtro.FilialId <= 0 || e.CodigoDaFilial == filtro.FilialId)
                ?? throw new Exception($"Não existe empresa configurada para o banco [{empresaLocalLogada.BancoDeDados}]");

            grid.DataSource = InjecaoDependenciaInfraUi.Resolve<IServicoRenegociacao>(this).ObterParcelaParaRenegociarPor(empresaLocal, filtro);
            _view.BestFitColumns();
        }

        private void CmdOk_Click(object sender, EventArgs e)
        {
            // Each selected row handle becomes its row object, and OfType drops any null or other
            // entries.
            RenegociacaoParcelas = _view.GetSelectedRows().Select(linha => _view.GetRow(linha)).OfType<RenegociacaoParcela>().ToList();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
