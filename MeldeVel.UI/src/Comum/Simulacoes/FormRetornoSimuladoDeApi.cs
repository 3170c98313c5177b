/*
 * Modal dialog that collects one or more simulated API responses, pasted or loaded from files, and
 * returns them in the order they were added. Each entry is trimmed and syntax-checked before it
 * joins _retornos. The list box is rebuilt from _retornos after every add or removal.
 * SolicitarRetornos is the entry point: it shows the dialog and returns a copy of the list on OK,
 * or null for any other result. Confirmar also takes any text still in the box, so pressing
 * Processar without first adding that text is enough.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Newtonsoft.Json.Linq;

namespace MeldeVel.UI.Comum.Simulacoes
{
    public class FormRetornoSimuladoDeApi : Nampula.UI.Form
    {
        /// <summary>
        /// A 200-character entry is shown as its first 150 characters followed by "...".
        /// </summary>
        private const int TamanhoDoResumo = 150;
        private const string FiltroDeArquivos = "Retornos (*.json;*.xml;*.txt)|*.json;*.xml;*.txt|Todos os arquivos (*.*)|*.*";

        private readonly TextBox _textoDoRetorno = new TextBox();
        private readonly ListBox _listaDeRetornos = new ListBox();
        /// <summary>
        /// Accepted responses in call order. List box index i always matches _retornos[i] because
        /// AtualizarLista rebuilds the box from this list.
        /// </summary>
        private readonly List<string> _retornos = new List<string>();

        private FormRetornoSimuladoDeApi(string titulo)
        {
            MontarTela(titulo);
        }

        public static List<string> SolicitarRetornos(IWin32Window dono, string titulo)
        {
            // The copy is taken before the using block disposes the form, so the caller keeps the
            // data.
            using var formulario = new FormRetornoSimuladoDeApi(titulo);
            return formulario.ShowDialog(dono) == DialogResult.OK
                ? formulario._retornos.ToList()
                : null;
        }

        private void MontarTela(string titulo)
        {
            Text = titulo;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            ClientSize = new Size(860, 600);

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 5, Padding = new Padding(8) };
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // The two percentage rows split the height left after the auto-sized rows: 45% goes to
            // the text box and 55% to the list.
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 45));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 55));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            layout.Controls.Add(CriarInstrucao(), 0, 0);
            layout.Controls.Add(ConfigurarTextoDoRetorno(), 0, 1);
            layout.Controls.Add(CriarBotoesDeRetorno(), 0, 2);
            layout.Controls.Add(ConfigurarListaDeRetornos(), 0, 3);
            layout.Controls.Add(CriarBotoesDeConfirmacao(), 0, 4);

            Controls.Add(layout);
        }

        private static Label CriarInstrucao()
        {
            return new Label
            {
                AutoSize = true,
                Text = "Ambiente de API [Simulação]: nenhuma chamada é feita ao banco.\r\n" +
                       "Informe o(s) retorno(s) que o banco devolveria, na ordem das chamadas (ex.: um retorno por documento ou por página do extrato)."
            };
        }

        private TextBox ConfigurarTextoDoRetorno()
        {
            _textoDoRetorno.Dock = DockStyle.Fill;
            _textoDoRetorno.Multiline = true;
            _textoDoRetorno.ScrollBars = ScrollBars.Both;
            _textoDoRetorno.WordWrap = false;
            _textoDoRetorno.Font = new Font(FontFamily.GenericMonospace, 9);
            return _textoDoRetorno;
        }

        private ListBox ConfigurarListaDeRetornos()
        {
            _listaDeRetornos.Dock = DockStyle.Fill;
            _listaDeRetornos.HorizontalScrollbar = true;
            return _listaDeRetornos;
        }

        private FlowLayoutPanel CriarBotoesDeRetorno()
        {
            var painel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            painel.Controls.Add(CriarBotao("Adicionar retorno colado", AdicionarRetornoColado));
            painel.Controls.Add(CriarBotao("Carregar arquivo(s)...", CarregarArquivos));
            painel.Controls.Add(CriarBotao("Remover selecionado", RemoverSelecionado));
            return painel;
        }

        private FlowLayoutPanel CriarBotoesDeConfirmacao()
        {
            var painel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            // Setting DialogResult on a dialog shown with ShowDialog closes it. RightToLeft flow
            // places this first-added button at the far right.
            painel.Controls.Add(CriarBotao("Cancelar", (sender, args) => DialogResult = DialogResult.Cancel));
            painel.Controls.Add(CriarBotao("Processar", Confirmar));
            return painel;
        }

        private static Nampula.UI.Button CriarBotao(string texto, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = texto, AutoSize = true };
            botao.Click += aoClicar;
            return botao;
        }

        private void AdicionarRetornoColado(object sender, EventArgs e)
        {
            // The text is cleared only when it was accepted, so invalid input stays in the box to
            // be corrected.
            if (!AdicionarRetorno(_textoDoRetorno.Text, "texto colado"))
                return;

            _textoDoRetorno.Clear();
        }

        private void CarregarArquivos(object sender, EventArgs e)
        {
            using var dialogo = new OpenFileDialog { Multiselect = true, Filter = FiltroDeArquivos };

            if (dialogo.ShowDialog(this) != DialogResult.OK)
                return;

            // Files are added in case-insensitive name order, so "b.json" and "A.json" load as
            // A.json, then b.json. Each file is validated on its own: an invalid one shows an
            // error and is skipped, and the rest still load.
            dialogo.FileNames
                .OrderBy(arquivo => arquivo, StringComparer.OrdinalIgnoreCase)
                .ToList()
                .ForEach(arquivo => AdicionarRetorno(File.ReadAllText(arquivo), Path.GetFileName(arquivo)));
        }

        private void RemoverSelecionado(object sender, EventArgs e)
        {
            var indice = _listaDeRetornos.SelectedIndex;
            if (indice < 0)
                return;

            // The selected index can be used directly because the list box and _retornos are kept
            // in the same order.
            _retornos.RemoveAt(indice);
            AtualizarLista();
        }

        private void Confirmar(object sender, EventArgs e)
        {
            // Text that is blank or only whitespace is ignored here rather than reported as empty.
            // Non-blank text that fails validation keeps the dialog open.
            if (!string.IsNullOrWhiteSpace(_textoDoRetorno.Text) && !AdicionarRetorno(_textoDoRetorno.Text, "texto colado"))
                return;

            if (!_retornos.Any())
            {
                MessageBox("Informe ao menos um retorno para a simulação.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult = DialogResult.OK;
        }

        private bool AdicionarRetorno(string retorno, string origem)
        {
            // Null is treated as empty. Trimming lets a leading '<' be detected and stores each
            // entry without surrounding whitespace.
            var conteudo = (retorno ?? string.Empty).Trim();
            var erro = ObterErroDeSintaxe(conteudo);

            if (!string.IsNullOrEmpty(erro))
            {
                MessageBox($"Retorno inválido [{origem}]: {erro}", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            _retornos.Add(conteudo);
            AtualizarLista();
            return true;
        }

        /// <summary>
        /// Returns an empty string when the content is valid. Otherwise it returns the parser's
        /// exception message, which is shown to the user.
        /// </summary>
        private static string ObterErroDeSintaxe(string conteudo)
        {
            if (string.IsNullOrEmpty(conteudo))
                return "o retorno está vazio.";

            try
            {
                ValidarSintaxe(conteudo);
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        private static void ValidarSintaxe(string conteudo)
        {
            // Content that starts with '<' is parsed as XML. Anything else must be JSON, and
            // JToken.Parse also accepts a bare value such as 42.
            if (conteudo.StartsWith("<"))
            {
                System.Xml.Linq.XDocument.Parse(conteudo);
                return;
            }

            JToken.Parse(conteudo);
        }

        private void AtualizarLista()
        {
            _listaDeRetornos.Items.Clear();
            // Entries are numbered from 1, so the first shows as "1 - " followed by its summary.
            _retornos
                .Select((retorno, indice) => $"{indice + 1} - {Resumir(retorno)}")
                .ToList()
                .ForEach(item => _listaDeRetornos.Items.Add(item));
        }

        private static string Resumir(string retorno)
        {
            // Line breaks become spaces so each entry fits on one list line. A "\r\n" pair becomes
            // two spaces.
            var resumo = retorno.Replace("\r", " ").Replace("\n", " ");
            return resumo.Length <= TamanhoDoResumo ? resumo : resumo.Substring(0, TamanhoDoResumo) + "...";
        }
    }
}
