/*
 * A small dialog built entirely in code, with two date editors and OK and Cancelar buttons. The
 * caller passes the list of import origins. On OK the range is checked, its dates are written into
 * each origin with the time dropped, and DialogResult.OK tells the caller to proceed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;

namespace MeldeVel.UI.Pagamentos.DDAs
{
    /// <summary>
    /// Asks the due-date range of the DDAs to fetch from the bank APIs; OK writes it into every
    /// origin handed in, which the import then reads.
    /// </summary>
    public class ParamImportacaoDdaWebServiceForm : Nampula.UI.Form
    {
        private readonly List<OrigemDeImportacaoDeDdaApi> _origensDaImportacao;
        private readonly Nampula.UI.EditDateTime _vencimentoInicial = new Nampula.UI.EditDateTime();
        private readonly Nampula.UI.EditDateTime _vencimentoFinal = new Nampula.UI.EditDateTime();

        /// <summary>
        /// The list is kept by reference, so the caller reads the chosen dates from the same origin
        /// objects after ShowDialog returns.
        /// </summary>
        public ParamImportacaoDdaWebServiceForm(List<OrigemDeImportacaoDeDdaApi> origensDaImportacao)
        {
            _origensDaImportacao = origensDaImportacao;
            Text = "Importação de DDA por API";
            ClientSize = new System.Drawing.Size(330, 110);

            Campo("Vencimento Inicial", _vencimentoInicial, 12);
            Campo("Vencimento Final", _vencimentoFinal, 40);
            _vencimentoInicial.DateTime = DateTime.Today;
            // Defaults to a 30-day window starting today; opened on day D, it offers D through
            // D+30.
            _vencimentoFinal.DateTime = DateTime.Today.AddDays(30);

            Botao("OK", 8, cmdOk_Click);
            Botao("Cancelar", 100, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the dates are compared, so two values on the same day pass whatever their
                // times. A later start throws, and the catch keeps the dialog open.
                if (_vencimentoFinal.DateTime.Date < _vencimentoInicial.DateTime.Date)
                    throw new Exception("O vencimento final deve ser maior ou igual ao vencimento inicial!");

                _origensDaImportacao.ForEach(o =>
                {
                    o.DataVencimentoInicial = _vencimentoInicial.DateTime.Date;
                    o.DataVencimentoFinal = _vencimentoFinal.DateTime.Date;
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
        /// The label sits at x 8 and the editor at x 110 on the same topo; the label is moved 3
        /// pixels down to line up with the editor's text.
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
            // Both buttons share the row at y 76, below the fields placed at 12 and 40.
            botao.SetBounds(esquerda, 76, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
