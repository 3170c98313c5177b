/*
 * Lists stored certificates, either all of them or those of the chosen branch, and adds or removes
 * them. All handlers run through Executar, which turns any exception into an error message. Adding
 * reads the chosen file and validates the password fields. It then loads the certificate through
 * the service, copies its subject, serial number and expiry into the record, saves it and relists.
 * Removing acts on the checked rows.
 */
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.Comum.Validacoes;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.ParametrosGerais.Certificados;

/// <summary>
/// The screen of TortaRia > Configurações > Cadastro de Certificados: the digital certificates of the
/// branches (subject, serial number, expiry); a certificate file chosen with its password is read,
/// checked and added for the branch chosen, and the ones checked are removed, through ServicoCertificado.
/// </summary>
public partial class ListaCertificadosForm : Nampula.UI.Form
{
    private readonly IServicoCertificado _servicoCertificado;
    private readonly IServicoDeArquivoCobranca _servicoDeArquivoCobranca;
    private readonly IValidator<Certificado> _validador;

    public ListaCertificadosForm(IServicoCertificado servicoCertificado, IServicoDeArquivoCobranca servicoDeArquivoCobranca,
        IValidator<Certificado> validador, ITodasAsFiliais todasAsFiliais)
    {
        InitializeComponent();
        _servicoCertificado = servicoCertificado;
        _servicoDeArquivoCobranca = servicoDeArquivoCobranca;
        _validador = validador;
        var filiais = todasAsFiliais.ObterTodas();
        // Code 0 is a placeholder entry put ahead of the real branches; Listar reads it as no
        // branch filter.
        cbFilial.PreencherComboCom(new[] { new Filial { Codigo = 0, NomeDaFilial = "Todas as Filiais" } }.Concat(filiais), f => f.Codigo, f => f.NomeDaFilial);
        cbFilial.AtribuirElementoPorCodigo(0);
        viewCertificados.DefinirColunasCom<Certificado>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Descricao, "Descrição")
            .IncluirCampo(c => c.SerieCertificado, "Série")
            .IncluirCampo(c => c.DataDeExpiracao, "Expiração").ComoData()
            .IncluirCampo(c => c.Filial, "Filial")
            .IncluirCampo(c => c.NomeDoArquivo, "Arquivo")
            .MultiSelecaoComCheckBox();
        // The first listing waits for the form to be shown and runs through Executar, so a failure
        // becomes a message.
        Shown += (s, e) => Executar(Listar);
    }

    private void Listar()
    {
        var filial = cbFilial.ObterCodigo<int>();
        grdCertificados.DataSource = filial == 0 ? _servicoCertificado.ObterTodos(true) : _servicoCertificado.ObterTodosPor(filial, true);
        viewCertificados.BestFitColumns();
    }

    private void Executar(Action acao)
    {
        try
        {
            acao();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btListar_Click(object sender, EventArgs e) => Executar(Listar);

    private void btAdicionar_Click(object sender, EventArgs e) => Executar(() =>
    {
        using var dialogo = new OpenFileDialog { Filter = "Certificados (*.pfx;*.p12)|*.pfx;*.p12|Todos os arquivos|*.*" };
        if (dialogo.ShowDialog(this) != DialogResult.OK)
            return;
        // Only the file name is kept as text; the content comes from LerArquivo, and the branch
        // code is whatever the combo holds, 0 included.
        var certificado = new Certificado
        {
            NomeDoArquivo = Path.GetFileName(dialogo.FileName),
            SenhaCertificado = Convert.ToString(txtSenha.EditValue),
            ConfirmacaoSenhaCertificado = Convert.ToString(txtConfirmacaoSenha.EditValue),
            FilialCodigo = cbFilial.ObterCodigo<int>(),
            Arquivo = _servicoDeArquivoCobranca.LerArquivo(dialogo.FileName)
        };
        // Runs only the rules in the VALIDARSENHA set, before the certificate is loaded; a failure
        // throws and stops the add before anything is saved.
        _validador.ValidateAndThrow(certificado, RulesSetNames.VALIDARSENHA);
        // The object the service returns is cast to X509Certificate2 so its subject, serial number
        // and expiry can fill the record.
        var x509 = (X509Certificate2)_servicoCertificado.CarregarX509Certificado(certificado);
        certificado.Descricao = x509.Subject;
        certificado.SerieCertificado = x509.SerialNumber;
        certificado.DataDeExpiracao = x509.NotAfter;
        _servicoCertificado.Salvar(certificado);
        // Relists before the success message, so the new row is already visible when the message
        // appears.
        Listar();
        ShowSucessfullMessage("Certificado adicionado com sucesso!");
    });

    private void btRemover_Click(object sender, EventArgs e) => Executar(() =>
    {
        var certificados = viewCertificados.GetRowsSelected<Certificado>();
        // When nothing is checked this throws, and Executar shows the message without the service
        // being called.
        if (!certificados.Any())
            throw new Exception("Nenhum certificado selecionado!");
        _servicoCertificado.RemoverPor(certificados);
        Listar();
        ShowSucessfullMessage("Certificado excluído com sucesso!");
    });
}
