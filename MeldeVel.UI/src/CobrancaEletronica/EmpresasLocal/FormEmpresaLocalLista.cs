/*
 * Lists the local companies in a grid and lets the user add, edit or remove them, each button
 * reloading the grid from IServicoDeEmpresaLocal once its change succeeds. Novo offers the active
 * branches in a selection list and imports the chosen one as a new company. Editar reloads the
 * focused company by its Codigo and opens FormEmpresaLocal with the services this form was built
 * with. Remover sends back the list last loaded into the grid, minus the focused company, so it
 * depends on the grid having been filled by PreencherGrid. Every handler catches its own exception
 * and shows it as an error message.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Templates;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal;

/// <summary>
/// The local companies of the connected SAP company (menu TortaRia > Cobrança > Configurações >
/// Empresas): Novo imports a branch of SAP as a company, as TortaRia.Web.API's importarFiliais; Editar opens
/// FormEmpresaLocal; Remover saves the list without the selected company.
/// </summary>
public partial class FormEmpresaLocalLista : Nampula.UI.Form
{
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
    private readonly IServicoDeEnvioDeEmail _servicoDeEnvioDeEmail;
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
    private readonly IServicoDeTemplateEmail _servicoDeTemplateEmail;
    private readonly IServicoWhatsAppMensagem _servicoWhatsAppMensagem;
    private readonly ITodosOsEnumeradores _todosOsEnumeradores;
    private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
    private readonly IServicoEmpresaEmailPorProjeto _servicoEmpresaEmailPorProjeto;
    private readonly ITodosOsSboProjeto _todosOsSboProjeto;
    private readonly IMicrosoftOAuth2Servico _microsoftOAuth2Servico;
    private readonly IServicoDeLocalizacaoDeArquivoFiscal _servicoDeLocalizacaoDeArquivoFiscal;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly IEmpresaLocalLogada _empresaLocalLogada;

    public FormEmpresaLocalLista(
        IPermissao permissao,
        IServicoDeEmpresaLocal servicoDeEmpresaLocal,
        IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
        IServicoDeEnvioDeEmail servicoDeEnvioDeEmail,
        ITodasAsTemplateDeString todasAsTemplateDeString,
        IServicoDeTemplateEmail servicoDeTemplateEmail,
        IServicoWhatsAppMensagem servicoWhatsAppMensagem,
        ITodosOsEnumeradores todosOsEnumeradores,
        ITodasAsFormasDePagamento todasAsFormasDePagamento,
        IServicoEmpresaEmailPorProjeto servicoEmpresaEmailPorProjeto,
        ITodosOsSboProjeto todosOsSboProjeto,
        IMicrosoftOAuth2Servico microsoftOAuth2Servico,
        IServicoDeLocalizacaoDeArquivoFiscal servicoDeLocalizacaoDeArquivoFiscal,
        ITodasAsFiliais todasAsFiliais,
        IEmpresaLocalLogada empresaLocalLogada)
    {
        InitializeComponent();
        // The permission check runs after InitializeComponent and before any field is set or data
        // is loaded; its return value is not used here, so any effect comes from the call itself.
        permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
        _servicoDeEnvioDeEmail = servicoDeEnvioDeEmail;
        _todasAsTemplateDeString = todasAsTemplateDeString;
        _servicoDeTemplateEmail = servicoDeTemplateEmail;
        _servicoWhatsAppMensagem = servicoWhatsAppMensagem;
        _todosOsEnumeradores = todosOsEnumeradores;
        _todasAsFormasDePagamento = todasAsFormasDePagamento;
        _servicoEmpresaEmailPorProjeto = servicoEmpresaEmailPorProjeto;
        _todosOsSboProjeto = todosOsSboProjeto;
        _microsoftOAuth2Servico = microsoftOAuth2Servico;
        _servicoDeLocalizacaoDeArquivoFiscal = servicoDeLocalizacaoDeArquivoFiscal;
        _todasAsFiliais = todasAsFiliais;
        _empresaLocalLogada = empresaLocalLogada;
        // The grid columns are bound to EmpresaLocal properties, and the two flags are shown as
        // booleans.
        viewEmpresas
            .DefinirColunasCom<EmpresaLocal>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.NomeDaEmpresa, "Empresa")
            .IncluirCampo(c => c.CodigoDaFilial, "Filial")
            .IncluirCampo(c => c.BancoDeDados, "Banco de Dados")
            .IncluirCampo(c => c.ServicoHabilitado, "Serviço Habilitado").ComoBooleano()
            .IncluirCampo(c => c.EnviarEmail, "Enviar E-mail").ComoBooleano();
        // The grid is filled in the constructor, so a failure of ObterTodas here is not caught by
        // any handler of this form.
        PreencherGrid();
    }

    /// <summary>
    /// Casts the grid's DataSource back to a list, so it holds only when ObterTodas returned a
    /// List&lt;EmpresaLocal&gt;; it is the list as last loaded, not a fresh read.
    /// </summary>
    private List<EmpresaLocal> Empresas => (List<EmpresaLocal>)grdEmpresas.DataSource;

    private void PreencherGrid()
    {
        grdEmpresas.DataSource = _servicoDeEmpresaLocal.ObterTodas();
        viewEmpresas.BestFitColumns();
    }

    /// <summary>
    /// Throws when no row is focused or the row is not an EmpresaLocal; each caller's catch turns
    /// that into the error message.
    /// </summary>
    private EmpresaLocal ObterSelecionada() =>
        viewEmpresas.GetFocusedRow() as EmpresaLocal ?? throw new Exception("Nenhuma empresa selecionada!");

    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        try
        {
            // Only active branches are offered.
            var filiais = _todasAsFiliais.ObterTodas().Where(f => f.Ativa).ToList();
            // The search callback ignores its argument and always returns the same list, so
            // searching never fetches anything new.
            var selecao = new FormListaDeSelecao<Filial>(new ListaDeSelecaoParametroFilial(), filiais, _ => filiais);
            // Cancelling, or confirming with nothing selected, leaves the companies untouched.
            if (selecao.ShowDialog(this) != DialogResult.OK || selecao.Selecionado == null) return;
            _servicoDeEmpresaLocal.Importar(new List<EmpresaLocal>
            {
                new EmpresaLocal
                {
                    // The company code and the branch code both take the branch's Codigo, so
                    // branch 3 becomes company 3 with CodigoDaFilial 3, on the logged company's
                    // database.
                    Codigo = selecao.Selecionado.Codigo,
                    NomeDaEmpresa = selecao.Selecionado.NomeDaEmpresa,
                    CodigoDaFilial = selecao.Selecionado.Codigo,
                    BancoDeDados = _empresaLocalLogada.BancoDeDados
                }
            });
            PreencherGrid();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btEditar_Click(object sender, EventArgs e)
    {
        try
        {
            // Fetches the company again by its code instead of passing the grid row, so the editor
            // works on a copy loaded separately from the grid.
            var empresa = _servicoDeEmpresaLocal.ObterPor(ObterSelecionada().Codigo);
            var form = new FormEmpresaLocal(_servicoDeEmpresaLocal, _servicoDeBoletoDeCobranca, _servicoDeEnvioDeEmail,
                _todasAsTemplateDeString, _servicoDeTemplateEmail, _servicoWhatsAppMensagem, _todosOsEnumeradores,
                _todasAsFormasDePagamento, _servicoEmpresaEmailPorProjeto, _todosOsSboProjeto, empresa,
                _microsoftOAuth2Servico, _servicoDeLocalizacaoDeArquivoFiscal);
            // The grid is reloaded only when the editor closes with OK.
            if (form.ShowDialog(this) == DialogResult.OK)
                PreencherGrid();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        try
        {
            var empresa = ObterSelecionada();
            // The focused row is checked before the question, so with nothing focused the error
            // appears without asking.
            if (!ConfirmQuertion("Deseja remover a empresa selecionada?")) return;
            // Removal compares by Codigo, so every entry sharing the selected code is dropped;
            // with codes 1, 2, 3 and 2 focused, the list 1, 3 is saved.
            _servicoDeEmpresaLocal.Salvar(Empresas.Where(x => x.Codigo != empresa.Codigo).ToList());
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// Ok only closes the form; it saves nothing.
    /// </summary>
    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
