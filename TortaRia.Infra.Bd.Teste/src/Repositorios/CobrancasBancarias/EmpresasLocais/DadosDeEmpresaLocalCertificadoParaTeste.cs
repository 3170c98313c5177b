/*
 * Builds test rows for a company's certificate record as dictionaries keyed by column name.
 * ObterCertificado takes every column as an optional argument, and ObterCertificadosParaTeste
 * returns a one-row list built entirely from those defaults.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.EmpresasLocais;

public static class DadosDeEmpresaLocalCertificadoParaTeste
{
    public static Dictionary<string, object> ObterCertificado(
        int empresaCodigo = 1,
        string certificado = "CN=Teste",
        string serieCertificado = "123",
        DateTime? dataDeExpiracao = null,
        string senhaCertificado = "senha",
        int arquivoId = 0,
        string nomeDoArquivo = "teste.pfx",
        DateTime? dataCriacao = null,
        string usuarioCriacao = "teste",
        DateTime? dataAlteracao = null,
        string usuarioAlteracao = "teste")
    {
        // The date parameters are nullable and resolved here because a DateTime can't be a
        // compile-time default. The expiry falls back to a fixed date, while the creation and
        // change dates fall back to DateTime.Today, so those two change from one day to the next.
        return new Dictionary<string, object>
        {
            ["EmpresaCodigo"] = empresaCodigo,
            ["Certificado"] = certificado,
            ["SerieCertificado"] = serieCertificado,
            ["DataDeExpiracao"] = dataDeExpiracao ?? new DateTime(2027, 1, 1),
            ["SenhaCertificado"] = senhaCertificado,
            ["ArquivoId"] = arquivoId,
            ["NomeDoArquivo"] = nomeDoArquivo,
            ["DataCriacao"] = dataCriacao ?? DateTime.Today,
            ["UsuarioCriacao"] = usuarioCriacao,
            ["DataAlteracao"] = dataAlteracao ?? DateTime.Today,
            ["UsuarioAlteracao"] = usuarioAlteracao
        };
    }

    public static List<Dictionary<string, object>> ObterCertificadosParaTeste() =>
    [
        ObterCertificado()
    ];
}
