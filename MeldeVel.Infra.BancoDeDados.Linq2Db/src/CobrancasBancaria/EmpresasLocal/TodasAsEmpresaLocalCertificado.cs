using System.Security.Cryptography.X509Certificates;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal;

/// <summary>
/// The digital certificates of each local company (IV_IB_EmpresaLocalCertificado), whose files are
/// kept in the billing archive; the stored password may be encrypted.
/// </summary>
public class TodasAsEmpresaLocalCertificado : Repositorio<EmpresaLocalCertificado>, ITodasAsEmpresaLocalCertificado
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    private readonly ITodosOsDeArquivosCobranca _todosOsDeArquivosCobranca;

    public TodasAsEmpresaLocalCertificado(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        ITodosOsDeArquivosCobranca todosOsDeArquivosCobranca, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
        _todosOsDeArquivosCobranca = todosOsDeArquivosCobranca;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public EmpresaLocalCertificado ObterPor(int codigo) => ObterSimplesPor(Banco, c => c.Codigo == codigo);

    public List<EmpresaLocalCertificado> ObterTodosPor(int empresaCodigo) => ObterPor(Banco, c => c.EmpresaCodigo == empresaCodigo);

    public void Incluir(EmpresaLocalCertificado empresaCertificado) =>
        empresaCertificado.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, empresaCertificado));

    public void Atualizar(EmpresaLocalCertificado empresaCertificado) => Atualizar(Banco, empresaCertificado);

    public void Remover(List<EmpresaLocalCertificado> empresaCertificados)
    {
        var codigos = empresaCertificados.Select(c => c.Codigo).ToList();
        Remover(Banco, c => codigos.Contains(c.Codigo));
    }

    /// <summary>
    /// Loads the certificate from its stored file (the one in memory when the entity carries it),
    /// written to the temporary folder under its name, and fills the entity's serial number,
    /// subject and, when it has none, expiry from it; none without a stored file.
    /// </summary>
    public object CarregarX509Certificado(EmpresaLocalCertificado empresaCertificado)
    {
        var arquivo = empresaCertificado.ArquivoCobranca
                      ?? (empresaCertificado.ArquivoId > 0 ? _todosOsDeArquivosCobranca.ObterPor(empresaCertificado.ArquivoId) : null);
        if (arquivo is null)
            return null;

        var caminho = _todosOsDeArquivosCobranca.Exportar(arquivo, Path.GetTempPath(), true, false);
        var certificado = new X509Certificate2(caminho, CryptoHelper.DecryptStringAndNotError(empresaCertificado.SenhaCertificado),
            X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
        empresaCertificado.SerieCertificado = certificado.SerialNumber;
        empresaCertificado.Certificado = certificado.Subject;
        if (empresaCertificado.DataDeExpiracao == DateTime.MinValue)
            empresaCertificado.DataDeExpiracao = certificado.NotAfter;
        return certificado;
    }
}
