/*
 * Lists the four TiposDeMultiplasOcorrencias values, each cast to short and paired with its
 * display text, as the expected result for a test.
 */
using MeldeVel.Dominio.Pagamentos.Bancos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ConfiguracoesDeBancos;

public static class DadosDeMultiplaOcorrenciaParaTeste
{
    /// <summary>
    /// Cria a lista de múltiplas ocorrências esperada para o teste
    /// </summary>
    public static List<KeyValuePair<short, string>> ObterMultiplasOcorrenciasEsperadas()
    {
        // Entries are in a fixed order, so comparing against this list by position also checks the
        // ordering.
        return new List<KeyValuePair<short, string>>
        {
            new((short)TiposDeMultiplasOcorrencias.NaoSelecionado, "Não Selecionado"),
            new((short)TiposDeMultiplasOcorrencias.UsarAPrimeiraOcorrencia, "Usar primeira ocorrência"),
            new((short)TiposDeMultiplasOcorrencias.UsarUltimaOcorrencia, "Usar última ocorrência"),
            new((short)TiposDeMultiplasOcorrencias.EscolherNoRetorno, "Escolher no retorno")
        };
    }
}
