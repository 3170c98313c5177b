/*
 * Builds two sample certificates, one for branch 1 and one for branch 2, through a shared helper
 * so their related fields are derived from the code.
 */
using MeldeVel.Dominio.ParametroGerais.Certificados;

namespace MeldeVel.Dominio.Teste.ParametroGerais.Certificados;

public static class DadosDeCertificadoParaTeste
{
    /// <summary>
    /// Creates new objects on every call.
    /// </summary>
    public static List<Certificado> ObterCertificadosParaTeste()
    {
        var certificadoMatriz = CriarCertificado(10, 1, "Certificado Matriz");
        var certificadoFilial = CriarCertificado(20, 2, "Certificado Filial");

        return
        [
            certificadoMatriz,
            certificadoFilial
        ];
    }

    /// <summary>
    /// Derives related values from codigo. For codigo 10 it sets SerieCertificado "SERIE-10" and
    /// ArquivoId 110, which matches the attached file's Codigo, and names the file
    /// "certificado10.pfx". The password and its confirmation are equal, and filialCodigo 1 gives
    /// the Filial label "1 - Filial".
    /// </summary>
    private static Certificado CriarCertificado(int codigo, int filialCodigo, string descricao)
        => new()
        {
            Codigo = codigo,
            Descricao = descricao,
            SerieCertificado = $"SERIE-{codigo}",
            DataDeExpiracao = new DateTime(2027, 6, 30),
            SenhaCertificado = "certificado@123",
            ConfirmacaoSenhaCertificado = "certificado@123",
            FilialCodigo = filialCodigo,
            ArquivoId = 100 + codigo,
            NomeDoArquivo = $"certificado{codigo}.pfx",
            Arquivo = new Dominio.CobrancaBancaria.Arquivos.ArquivoCobranca
            {
                Codigo = 100 + codigo,
                Nome = $"certificado{codigo}.pfx",
                Data = new DateTime(2026, 1, 10),
                Tipo = "pfx",
                Conteudo = [1, 2, 3]
            },
            DataCriacao = new DateTime(2026, 1, 10),
            UsuarioCriacao = "criador",
            DataAlteracao = new DateTime(2026, 1, 11),
            UsuarioAlteracao = "alterador",
            Filial = $"{filialCodigo} - Filial"
        };
}
