/*
 * Supplies one test occurrence of a DDA in two forms, an OcorrenciasDDA entity and a name-to-value
 * dictionary. Both use the same fixed message, user and file name, and the DDA and contract codes
 * are the only inputs.
 */
using MeldeVel.Dominio.Pagamentos.DDAs;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.DDAs;

public static class DadosDeOcorrenciasDDAParaTeste
{
    public static OcorrenciasDDA ObterOcorrenciaDDA(int codigoDda = 1, int codigoDoContrato = 1)
    {
        return new OcorrenciasDDA
        {
            Mensagem = "Ocorrência de teste",
            CodigoDoContrato = codigoDoContrato,
            UsuarioDoProcesso = "manager",
            DataDeAlteracao = DateTime.Today,
            NomeDoArquivo = "arquivo.txt",
            CodigoDda = codigoDda
        };
    }

    /// <summary>
    /// For the same arguments, the keys repeat the property names set by ObterOcorrenciaDDA and the
    /// values repeat its values.
    /// </summary>
    public static Dictionary<string, object> ObterOcorrenciaDDAParaTeste(int codigoDda = 1, int codigoDoContrato = 1)
    {
        return new Dictionary<string, object>
        {
            { "Mensagem", "Ocorrência de teste" },
            { "CodigoDoContrato", codigoDoContrato },
            { "UsuarioDoProcesso", "manager" },
            { "DataDeAlteracao", DateTime.Today },
            { "NomeDoArquivo", "arquivo.txt" },
            { "CodigoDda", codigoDda }
        };
    }
}
