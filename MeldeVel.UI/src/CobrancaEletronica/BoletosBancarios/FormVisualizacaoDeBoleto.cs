/*
 * Keeps a list box and the _pdfs list aligned by index, so the selected row's index picks its
 * label and its stream. Abrir writes the chosen stream to a new temp file and opens it with the
 * PDF program the system associates with that file type. Salvar writes the same bytes to the file
 * chosen in a save dialog. Both show any error in a message box instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios
{
    /// <summary>
    /// Lists the slips' PDFs, then the invoice models' PDFs; the chosen one opens in the system's
    /// PDF reader from the temp folder, or is saved where the user picks.
    /// </summary>
    public class FormVisualizacaoDeBoleto : Nampula.UI.Form
    {
        private readonly ListBox _documentos = new ListBox();
        /// <summary>
        /// The label and stream pairs are built once and never change, so their positions always
        /// match the list box rows.
        /// </summary>
        private readonly List<KeyValuePair<string, MemoryStream>> _pdfs;

        public FormVisualizacaoDeBoleto(Dictionary<BoletoDeCobranca, MemoryStream> boletos, List<RelatorioModeloFatura> faturas)
        {
            Text = "Visualização de Boletos";
            ClientSize = new System.Drawing.Size(520, 360);

            // Trim drops the trailing space when ParceiroNome is null or empty; for example,
            // "Boleto 000123 " becomes "Boleto 000123". Slips come first, then invoices, in the
            // order of their collections.
            _pdfs = boletos.Select(b => new KeyValuePair<string, MemoryStream>(
                        $"Boleto {b.Key.NossoNumero} {b.Key.ParceiroNome}".Trim(), b.Value))
                .Concat(faturas.Select(f => new KeyValuePair<string, MemoryStream>($"Fatura {f.Nome}", f.RelatorioImagem)))
                .ToList();
            _documentos.Items.AddRange(_pdfs.Select(p => (object)p.Key).ToArray());
            // The first document is preselected so Abrir works without a click; an empty list
            // leaves the index at -1.
            if (_pdfs.Any()) _documentos.SelectedIndex = 0;
            _documentos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _documentos.SetBounds(8, 8, 504, 312);
            _documentos.DoubleClick += (s, e) => Abrir();
            Controls.Add(_documentos);

            Botao("Abrir", 8, (s, e) => Abrir());
            Botao("Salvar", 100, (s, e) => Salvar());
            Botao("Fechar", 426, (s, e) => Close());
        }

        /// <summary>
        /// Index -1 yields null, and both Abrir and Salvar then return without doing anything.
        /// </summary>
        private KeyValuePair<string, MemoryStream>? Selecionado() =>
            _documentos.SelectedIndex >= 0 ? _pdfs[_documentos.SelectedIndex] : (KeyValuePair<string, MemoryStream>?)null;

        private void Abrir()
        {
            try
            {
                var pdf = Selecionado();
                if (pdf == null) return;
                // A fresh Guid name gives every open its own file, so opening a document twice
                // never overwrites a file the reader may still hold.
                var arquivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
                // MemoryStream.ToArray copies the whole buffer whatever the stream's position, so
                // earlier reads do not shorten the file.
                File.WriteAllBytes(arquivo, pdf.Value.Value.ToArray());
                Process.Start(arquivo);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void Salvar()
        {
            try
            {
                var pdf = Selecionado();
                if (pdf == null) return;
                // The document's label, plus .pdf, is offered as the default file name.
                using (var destino = new SaveFileDialog { Filter = "PDF (*.pdf)|*.pdf", FileName = pdf.Value.Key + ".pdf" })
                {
                    if (destino.ShowDialog(this) == DialogResult.OK)
                        File.WriteAllBytes(destino.FileName, pdf.Value.Value.ToArray());
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void Botao(string titulo, int esquerda, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            // The fixed top of 328 places each button under the list, and the bottom anchor keeps
            // it there when the window is resized.
            botao.SetBounds(esquerda, 328, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
