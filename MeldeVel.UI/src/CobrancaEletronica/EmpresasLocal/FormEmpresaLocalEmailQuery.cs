/*
 * Edits a single query text of an EmpresaLocal in a multiline box and, on OK, writes it back into
 * that object without saving anything itself. The public constructor binds the box to
 * EmailQueryCustomizada. The protected one takes a title plus a getter and a setter, so a derived
 * form can reuse the screen for another query of the company. The Campos button builds a test slip
 * for the company, turns its fields and values into templates and lists them, showing which names
 * the query may use.
 */
using System;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Templates;
using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    /// <summary>
    /// Edits the company's custom query that gives a slip's e-mail addresses; the fields it may name
    /// are those of a test slip of the company. OK writes the query into the company, which the
    /// company's screen saves.
    /// </summary>
    public class FormEmpresaLocalEmailQuery : Nampula.UI.Form
    {
        private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly EmpresaLocal _empresaLocal;
        /// <summary>
        /// AcceptsReturn makes Enter insert a line break in the query instead of going to the form.
        /// </summary>
        private readonly TextBox _txtQuery = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, AcceptsReturn = true };

        public FormEmpresaLocalEmailQuery(IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca, IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            ITodasAsTemplateDeString todasAsTemplateDeString, EmpresaLocal empresaLocal, BoFormMode formMode)
            : this(servicoDeBoletoDeCobranca, todasAsTemplateDeString, empresaLocal, formMode, "Query Customizada de E-mail",
                e => e.EmailQueryCustomizada, (e, query) => e.EmailQueryCustomizada = query)
        {
        }

        /// <summary>
        /// The getter fills the box once at construction, and the setter runs only on OK, so Cancel
        /// leaves the company unchanged.
        /// </summary>
        protected FormEmpresaLocalEmailQuery(IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca, ITodasAsTemplateDeString todasAsTemplateDeString,
            EmpresaLocal empresaLocal, BoFormMode formMode, string titulo, Func<EmpresaLocal, string> obterQuery, Action<EmpresaLocal, string> atribuirQuery)
        {
            _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _empresaLocal = empresaLocal;
            FormMode = formMode;
            Text = titulo;
            Width = 640;
            Height = 420;
            _txtQuery.Text = obterQuery(empresaLocal);

            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cmdCancelar = new System.Windows.Forms.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            // The button's DialogResult closes the form after its Click handler has already copied
            // the text into the company.
            var cmdOk = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK };
            var cmdCampos = new System.Windows.Forms.Button { Text = "Campos", AutoSize = true };
            cmdOk.Click += (sender, e) => atribuirQuery(_empresaLocal, _txtQuery.Text);
            cmdCampos.Click += (sender, e) => ExibirCampos();
            botoes.Controls.Add(cmdCancelar);
            botoes.Controls.Add(cmdOk);
            botoes.Controls.Add(cmdCampos);
            CancelButton = cmdCancelar;
            Controls.Add(_txtQuery);
            Controls.Add(botoes);
        }

        private void ExibirCampos()
        {
            try
            {
                // Any failure while building the test slip or its field list becomes an error
                // message, and the editor stays open.
                var boleto = _servicoDeBoletoDeCobranca.ObterBoletoParaTeste(_empresaLocal);
                var campos = _todasAsTemplateDeString.ObterTemplateDoCampos(_servicoDeBoletoDeCobranca.ObterCamposDoBoletoEValor(boleto));
                // Shown modally and owned by this form, so the query text stays in place while the
                // list is open.
                new FormListaCamposDisponivelEmailNota(campos, "Lista de campos disponíveis").ShowDialog(this);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
    }
}
