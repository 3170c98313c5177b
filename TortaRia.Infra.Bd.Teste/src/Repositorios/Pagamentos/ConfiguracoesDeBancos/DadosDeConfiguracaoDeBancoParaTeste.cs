/*
 * Builds the same default bank-configuration test data in two shapes: a ConfiguracaoDeBanco entity
 * and a dictionary of names to values. Both take only the bank code, defaulting to "001", and
 * share the same fixed amounts and purpose code, so either one can stand for the other in a
 * comparison.
 */
using MeldeVel.Dominio.Pagamentos.Bancos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ConfiguracoesDeBancos;

public static class DadosDeConfiguracaoDeBancoParaTeste
{
    /// <summary>
    /// Cria uma instância de entidade ConfiguracaoDeBanco para testes
    /// </summary>
    public static ConfiguracaoDeBanco ObterConfiguracaoDeBanco(string codigoDoBanco = "001")
    {
        return new ConfiguracaoDeBanco
        {
            CodigoDoBanco = codigoDoBanco,
            ValorMinimoDoTed = 100m,
            ValorMaximoDoDoc = 5000m,
            FinalidadeDocOuTed = "01",
            MultiplasOcorrencias = TiposDeMultiplasOcorrencias.UsarAPrimeiraOcorrencia
        };
    }

    /// <summary>
    /// Cria uma instância de dicionário com os dados de ConfiguracaoDeBanco para testes
    /// </summary>
    public static Dictionary<string, object> ObterConfiguracaoDeBancoParaTeste(string codigoDoBanco = "001")
    {
        // Keys come from the entity's property names except the last one, which is a literal key
        // holding the integer 1 where the entity sets an enum value.
        return new Dictionary<string, object>
            {
                { nameof(ConfiguracaoDeBanco.CodigoDoBanco), codigoDoBanco },
                { nameof(ConfiguracaoDeBanco.ValorMinimoDoTed), 100m },
                { nameof(ConfiguracaoDeBanco.ValorMaximoDoDoc), 5000m },
                { nameof(ConfiguracaoDeBanco.FinalidadeDocOuTed), "01" },
                { "CodigoDeMultiplasOcorrencias", 1 }
            };
    }
}
