/*
 * Collects a date range in a small dialog and, on OK, writes the same start and end dates into
 * every API import origin in the list given to the constructor. The caller reads the dates back
 * from those same objects once DialogResult is OK. Labels, editors and buttons are placed in code
 * by Campo and Botao. Cancel closes without touching any origin.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos
{
    /// <summary>
    /// Asks the period of the statements to fetch from the bank APIs; OK writes it into every
    /// origin handed in, which the import then reads.
    /// </summary>
    public class ParamImportacaoExtratoWebServiceForm : Nampula.UI.Form
    {
        /// <summary>
        /// Only the reference is stored, so OK changes the caller's own items in place.
        /// </summary>
        private readonly List<OrigemDeImportacaoDeExtratoApi> _origensDaImportacao;
        private readonly Nampula.UI.EditDateTime _dataInicial = new Nampula.UI.EditDateTime();
        private readonly Nampula.UI.EditDateTime _dataFinal = new Nampula.UI.EditDateTime();

        public ParamImportacaoExtratoWebServiceForm(List<OrigemDeImportacaoDeExtratoApi> origensDaImportacao)
        {
            _origensDaImportacao = origensDaImportacao;
            Text = "Importação de Extrato por API";
            ClientSize = new System.Drawing.Size(330, 110);

            Campo("Data Inicial", _dataInicial, 12);
            Campo("Data Final", _dataFinal, 40);
            // Defaults to yesterday through today; opened on the 10th, the range is the 9th to the
            // 10th.
            _dataInicial.DateTime = DateTime.Today.AddDays(-1);
            _dataFinal.DateTime = DateTime.Today;

            Botao("OK", 8, cmdOk_Click);
            Botao("Cancelar", 100, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the date parts are compared, so a single-day range passes. An inverted
                // range throws, the catch shows it, the dialog stays open and no origin is
                // changed.
                if (_dataFinal.DateTime.Date < _dataInicial.DateTime.Date)
                    throw new Exception("A data final deve ser maior ou igual à data inicial!");

                _origensDaImportacao.ForEach(o =>
                {
                    // .Date drops any time part the editor carries, so each origin receives
                    // midnight values.
                    o.DataDeOperacaoInicial = _dataInicial.DateTime.Date;
                    o.DataDeOperacaoFinal = _dataFinal.DateTime.Date;
                });
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The label sits 3 pixels below the field's top at x 8, and the field at x 110; a row at
        /// topo 12 puts the label at y 15.
        /// </summary>
        private void Campo(string titulo, Control campo, int topo)
        {
            var rotulo = new Nampula.UI.StaticText { Text = titulo };
            rotulo.SetBounds(8, topo + 3, 100, 18);
            campo.SetBounds(110, topo, 200, 20);
            Controls.Add(rotulo);
            Controls.Add(campo);
        }

        private void Botao(string titulo, int esquerda, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            // Every button goes on the same row at y 76; only the left edge varies.
            botao.SetBounds(esquerda, 76, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
