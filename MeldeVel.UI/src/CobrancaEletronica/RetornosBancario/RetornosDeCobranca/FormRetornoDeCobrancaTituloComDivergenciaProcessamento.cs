/*
 * Builds a read-only grid of return occurrences above a row of buttons, where OK and Cancel close
 * the dialog with the matching DialogResult. The public constructor uses the default title and OK
 * text. Derived dialogs call the protected constructor with their own text and then adjust
 * ViewOcorrencias and BotaoOk, which are exposed for that.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// Lists the occurrences of a return whose titles diverge from the bank's data; OK goes on with
    /// the processing, Cancel stops it. The closed-installment dialogs build on it.
    /// </summary>
    public class FormRetornoDeCobrancaTituloComDivergenciaProcessamento : Nampula.UI.Form
    {
        /// <summary>
        /// Protected so derived dialogs can change the selection mode and read the ticked rows.
        /// </summary>
        protected readonly GridView ViewOcorrencias;
        /// <summary>
        /// Derived dialogs hook its Click and reach the button panel through its Parent.
        /// </summary>
        protected readonly Nampula.UI.Button BotaoOk;

        public FormRetornoDeCobrancaTituloComDivergenciaProcessamento(List<RetornoCobrancaOcorrencia> ocorrencias)
            : this(ocorrencias, "Títulos com Divergência no Processamento", "Prosseguir")
        {
        }

        protected FormRetornoDeCobrancaTituloComDivergenciaProcessamento(List<RetornoCobrancaOcorrencia> ocorrencias, string titulo, string textoDoOk)
        {
            Text = titulo;
            Size = new Size(900, 450);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            ViewOcorrencias = new GridView();
            grid.MainView = ViewOcorrencias;
            // Turns off cell editing, so the values shown can't be changed here.
            ViewOcorrencias.OptionsBehavior.Editable = false;
            ViewOcorrencias.DefinirColunasCom<RetornoCobrancaOcorrencia>()
                .IncluirCampo(o => o.NossoNumero, "Nosso Número")
                .IncluirCampo(o => o.Documento, "Documento")
                .IncluirCampo(o => o.ParceiroCodigo, "Parceiro")
                .IncluirCampo(o => o.ParceiroNome, "Nome do Parceiro")
                .IncluirCampo(o => o.VencimentoBoleto, "Vencimento").ComoData()
                .IncluirCampo(o => o.ValorDaParcela, "Valor da Parcela").ComoDecimal()
                .IncluirCampo(o => o.ValorPago, "Valor Pago").ComoDecimal()
                .IncluirCampo(o => o.Divergencia, "Divergência");

            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            BotaoOk = new Nampula.UI.Button { Text = textoDoOk, DialogResult = DialogResult.OK, Width = 130 };
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            botoes.Controls.Add(BotaoOk);
            botoes.Controls.Add(cancelar);
            // The panel is added last so it docks first at the bottom, and the Fill grid takes
            // only the space left above it.
            Controls.Add(grid);
            Controls.Add(botoes);
            // Esc closes the dialog with Cancel as well.
            CancelButton = cancelar;
            // Binds the caller's list after the columns are set up.
            grid.DataSource = ocorrencias;
        }
    }
}
