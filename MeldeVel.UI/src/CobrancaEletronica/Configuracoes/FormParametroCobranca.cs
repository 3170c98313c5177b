/*
 * Builds in code a small dialog for one billing parameter record: three fields and six check
 * boxes, placed by Campo and Marca, bound to the record's properties and filled from it. The
 * caller chooses the starting mode and whether a save also closes the dialog, and any edit moves
 * OK mode to update mode. OK saves through the service resolved at the click, and answers
 * DialogResult.OK when it closes.
 */
using System;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.Configuracoes
{
    /// <summary>
    /// The print centre's billing parameters of the user and computer: the filters it starts with
    /// and how it prints. OK saves them through the parameters' service.
    /// </summary>
    public class FormParametroCobranca : Nampula.UI.Form
    {
        private readonly ParametroCobranca _parametro;
        private readonly bool _fecharAoSalvar;
        private readonly IFormulario<ParametroCobranca> _formulario;
        private readonly Nampula.UI.Button cmdOk = new Nampula.UI.Button();

        public FormParametroCobranca(ParametroCobranca parametro, BoFormMode formMode, bool fecharAoSalvar)
        {
            // With no record given, a new one is edited, so the save still has an instance to
            // fill.
            _parametro = parametro ?? new ParametroCobranca();
            _fecharAoSalvar = fecharAoSalvar;
            Text = "Parâmetros do Centro de Impressão";
            ClientSize = new System.Drawing.Size(480, 330);

            var projeto = new EditText();
            var serie = new EditText();
            var impressora = new Nampula.UI.ComboBox();
            // The printer names are loaded before the binding fills the screen, so a stored
            // printer can be selected.
            impressora.SetPrinterNames();
            // Fields sit 26 pixels apart from 12. The check boxes follow 24 apart from 96 up to
            // 216, which keeps the buttons at 292 clear.
            Campo("Projeto", projeto, 12);
            Campo("Série", serie, 38);
            Campo("Impressora de Boleto", impressora, 64);
            var exibirParcelas = Marca("Exibir parcelas", 96);
            var naoExibirNaoGeradas = Marca("Não exibir parcela sem boleto gerado", 120);
            var somenteBoleto = Marca("Listar somente notas com forma de pagamento boleto", 144);
            var visualizar = Marca("Visualizar os boletos após gerados", 168);
            var semJanela = Marca("Não exibir a janela de impressão", 192);
            var danfe = Marca("Imprimir a DANFE junto com o boleto", 216);

            _formulario = this.DefinirControlesPara<ParametroCobranca>()
                .Para(p => p.Projeto, projeto)
                .Para(p => p.Serie, serie)
                .Para(p => p.ImpressoraDeBoleto, impressora)
                .Para(p => p.ExibirParcelas, exibirParcelas)
                .Para(p => p.NaoExibirParcelaNaoGeradaBoleto, naoExibirNaoGeradas)
                .Para(p => p.ListarSomenteNotasFormaDePagamentoBoleto, somenteBoleto)
                .Para(p => p.VisualizarBoletosNoCentroDeImpressaoAposGerados, visualizar)
                .Para(p => p.NaoExibirJanelaDeImpressao, semJanela)
                .Para(p => p.ImprimirDanfeJuntoComBoleto, danfe);
            _formulario.PreencherTela(_parametro);

            cmdOk.SetBounds(12, 292, 80, 24);
            cmdOk.Click += CmdOk_Click;
            var cmdCancelar = new Nampula.UI.Button { Text = "Cancelar" };
            cmdCancelar.SetBounds(98, 292, 80, 24);
            cmdCancelar.Click += (sender, e) => Close();
            Controls.Add(cmdOk);
            Controls.Add(cmdCancelar);

            // The caller's mode decides what OK does first. Opened in OK mode, a click closes at
            // once with DialogResult.OK and saves nothing.
            UpdateFormMode(cmdOk, formMode);
            _formulario.AdicionarControleDeAlteracao((sender, e) =>
            {
                if (FormMode == BoFormMode.fm_OK_MODE) UpdateFormMode(cmdOk, BoFormMode.fm_UPDATE_MODE);
            });
        }

        /// <summary>
        /// The label sits 3 pixels lower than its field, at x 12 and 150 wide, to line up with the
        /// field's text; the field is at x 167 and 300 wide.
        /// </summary>
        private void Campo(string titulo, Control campo, int topo)
        {
            var rotulo = new StaticText { Text = titulo, LinkedTo = campo };
            rotulo.SetBounds(12, topo + 3, 150, 18);
            campo.SetBounds(167, topo, 300, 20);
            Controls.Add(rotulo);
            Controls.Add(campo);
        }

        private Nampula.UI.CheckBox Marca(string titulo, int topo)
        {
            var marca = new Nampula.UI.CheckBox { Text = titulo };
            marca.SetBounds(12, topo, 455, 20);
            Controls.Add(marca);
            return marca;
        }

        /// <summary>
        /// Saves and answers OK; opened to be saved and closed, it closes at once.
        /// </summary>
        private void CmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The controls are copied into the record and saved only when the mode is not OK.
                // If the dialog was opened with fecharAoSalvar false, it then stays open in OK
                // mode and the next click closes it.
                if (FormMode != BoFormMode.fm_OK_MODE)
                {
                    _formulario.PreencherPropriedades(_parametro);
                    InjecaoDependenciaInfraUi.Resolve<IServicoDeParametroDeCobranca>(this).Salvar(_parametro);
                    UpdateFormMode(cmdOk, BoFormMode.fm_OK_MODE);
                    if (!_fecharAoSalvar) return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // A failed save leaves the mode unchanged and the dialog open, with no
                // DialogResult set.
                ShowMessageError(ex);
            }
        }
    }
}
