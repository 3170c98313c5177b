/*
 * Builds its controls in code, fills the type and send-type combos from the enumeration service,
 * then copies the handed-in template into the fields. OK writes every field back onto that same
 * template object and saves it. Cancel only closes with a Cancel result and leaves the template
 * untouched.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.Emails;

/// <summary>
/// Edits one e-mail template that the list hands in (a new one with code 0, a copy, or a stored
/// one) and saves it through the template service; the list reloads when this closes with OK.
/// </summary>
public class FormTemplateEmailEditar : Nampula.UI.Form
{
    private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
    private readonly ITodasListaDeSelecao<EmpresaLocal> _listaDeEmpresaLocal;
    private readonly MeldeVel.Dominio.CobrancaBancaria.Emails.IServicoDeEnvioDeEmail _servicoDeEnvioDeEmail;
    private readonly IServicoDeTemplateEmail _servicoDeTemplateEmail;
    private readonly IEmpresaLocalLogada _empresaLocalLogada;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly IServicoDeBaixarContaAReceber _servicoDeBaixarContaAReceber;
    private readonly TemplateEmail _templateEmail;

    private readonly Nampula.UI.EditText txtDescricao = new Nampula.UI.EditText();
    private readonly Nampula.UI.ComboBox cboTipo = new Nampula.UI.ComboBox();
    private readonly Nampula.UI.ComboBox cboTipoDeEnvio = new Nampula.UI.ComboBox();
    private readonly Nampula.UI.EditText txtAssunto = new Nampula.UI.EditText();
    private readonly Nampula.UI.EditMemo txtMensagem = new Nampula.UI.EditMemo();
    private readonly Nampula.UI.CheckBox chkInativo = new Nampula.UI.CheckBox();
    private readonly Nampula.UI.CheckBox chkNaoEnviarAnexo = new Nampula.UI.CheckBox();
    private readonly Nampula.UI.Button cmdOk = new Nampula.UI.Button();
    private readonly Nampula.UI.Button cmdCancelar = new Nampula.UI.Button();

    /// <summary>
    /// The order matters: controls are created first, then the combos get their valid values, and
    /// only then does PreencherCampos select the template's stored codes, so those codes have
    /// entries to match.
    /// </summary>
    public FormTemplateEmailEditar(IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
        ITodasAsTemplateDeString todasAsTemplateDeString, ITodasListaDeSelecao<EmpresaLocal> listaDeEmpresaLocal,
        MeldeVel.Dominio.CobrancaBancaria.Emails.IServicoDeEnvioDeEmail servicoDeEnvioDeEmail,
        IServicoDeTemplateEmail servicoDeTemplateEmail, IEmpresaLocalLogada empresaLocalLogada,
        IServicoDeEmpresaLocal servicoDeEmpresaLocal, ITodosOsEnumeradores todosOsEnumeradores,
        IServicoDeBaixarContaAReceber servicoDeBaixarContaAReceber, TemplateEmail templateEmail)
    {
        _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
        _todasAsTemplateDeString = todasAsTemplateDeString;
        _listaDeEmpresaLocal = listaDeEmpresaLocal;
        _servicoDeEnvioDeEmail = servicoDeEnvioDeEmail;
        _servicoDeTemplateEmail = servicoDeTemplateEmail;
        _empresaLocalLogada = empresaLocalLogada;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _servicoDeBaixarContaAReceber = servicoDeBaixarContaAReceber;
        _templateEmail = templateEmail;

        InitializeComponent();
        // Enumeration IDs become int keys so they line up with the int TipoId and TipoDeEnvio
        // stored on the template.
        todosOsEnumeradores.ObterTodos<TemplateEmailTipoEnum>()
            .ForEach(tipo => cboTipo.ValidValues.Add(tipo.ID.To<int>(), tipo.Description));
        todosOsEnumeradores.ObterTodos<TemplateTipoEnvioEnum>()
            .ForEach(tipo => cboTipoDeEnvio.ValidValues.Add(tipo.ID.To<int>(), tipo.Description));
        PreencherCampos();
    }

    /// <summary>
    /// Rows are 28 pixels apart from top 12. The memo starts at 124 and is stretched to height 180,
    /// ending at 304, so the checkboxes go just below it at 310 and the buttons at 360.
    /// </summary>
    private void InitializeComponent()
    {
        Text = "Template de E-mail";
        ClientSize = new System.Drawing.Size(520, 400);
        AdicionarCampo("Descrição", txtDescricao, 12);
        AdicionarCampo("Tipo", cboTipo, 40);
        AdicionarCampo("Tipo de Envio", cboTipoDeEnvio, 68);
        AdicionarCampo("Assunto", txtAssunto, 96);
        AdicionarCampo("Mensagem", txtMensagem, 124);
        txtMensagem.Height = 180;
        chkInativo.Text = "Inativo";
        chkInativo.SetBounds(120, 310, 150, 20);
        chkNaoEnviarAnexo.Text = "Não enviar o documento em anexo";
        chkNaoEnviarAnexo.SetBounds(280, 310, 230, 20);
        cmdOk.Text = "OK";
        cmdOk.SetBounds(12, 360, 80, 24);
        cmdCancelar.Text = "Cancelar";
        cmdCancelar.SetBounds(98, 360, 80, 24);
        Controls.AddRange(new Control[] { chkInativo, chkNaoEnviarAnexo, cmdOk, cmdCancelar });
        cmdOk.Click += cmdOk_Click;
        cmdCancelar.Click += (sender, e) => { DialogResult = DialogResult.Cancel; Close(); };
    }

    /// <summary>
    /// The label sits at x 12, dropped 3 pixels to line up with the 20-pixel field. The field
    /// starts at x 120 and is 388 wide, ending at 508 inside the 520-wide client area.
    /// </summary>
    private void AdicionarCampo(string titulo, Control campo, int topo)
    {
        var rotulo = new Nampula.UI.StaticText { Text = titulo, Location = new System.Drawing.Point(12, topo + 3) };
        campo.SetBounds(120, topo, 388, 20);
        Controls.Add(rotulo);
        Controls.Add(campo);
    }

    /// <summary>
    /// Runs once, from the constructor, after the combos have their values.
    /// </summary>
    private void PreencherCampos()
    {
        txtDescricao.Text = _templateEmail.Descricao;
        cboTipo.Select(_templateEmail.TipoId);
        cboTipoDeEnvio.Select(_templateEmail.TipoDeEnvio);
        txtAssunto.Text = _templateEmail.EmailAssuntoCustomizado;
        txtMensagem.Text = _templateEmail.EmailMensagemCustomizada;
        chkInativo.Checked = _templateEmail.Inativo;
        chkNaoEnviarAnexo.Checked = _templateEmail.EmailNaoEnviarDocumentoEmAnexo;
    }

    /// <summary>
    /// Fields are written straight onto the template before saving. A combo with nothing selected
    /// keeps the template's previous code instead of overwriting it.
    /// </summary>
    private void cmdOk_Click(object sender, EventArgs e)
    {
        try
        {
            _templateEmail.Descricao = txtDescricao.Text;
            if (cboTipo.Selected != null) _templateEmail.TipoId = cboTipo.Selected.Value.To<int>();
            if (cboTipoDeEnvio.Selected != null) _templateEmail.TipoDeEnvio = cboTipoDeEnvio.Selected.Value.To<int>();
            _templateEmail.EmailAssuntoCustomizado = txtAssunto.Text;
            _templateEmail.EmailMensagemCustomizada = txtMensagem.Text;
            _templateEmail.Inativo = chkInativo.Checked;
            _templateEmail.EmailNaoEnviarDocumentoEmAnexo = chkNaoEnviarAnexo.Checked;

            // The result is set to OK only after Salvar returns. If it throws, the form stays open
            // with the edits already applied to the in-memory template.
            _servicoDeTemplateEmail.Salvar(_templateEmail);
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
