/*
 * Supplies an ExtratoConfiguracaoParametroApi for repository tests, both as a domain object and as
 * a dictionary keyed by property name. Both forms come from the same three optional arguments and
 * public defaults.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

public static class DadosDeExtratoConfiguracaoParametroApiParaTeste
{
    public const int IdDaCategoriaPadrao = 1;
    public const string NomePadrao = "client_id";
    /// <summary>
    /// Fixed text default; nothing in these methods parses or checks its format.
    /// </summary>
    public const string ValorPadrao = "3f2a9c1e-7b4d-4e8a-9f10-c2d5b6a7e801";

    public static ExtratoConfiguracaoParametroApi ObterExtratoConfiguracaoParametroApi(
        int idDaCategoria = IdDaCategoriaPadrao,
        string nome = NomePadrao,
        string valor = ValorPadrao)
    {
        return new ExtratoConfiguracaoParametroApi
        {
            IdDaCategoria = idDaCategoria,
            Nome = nome,
            Valor = valor
        };
    }

    /// <summary>
    /// Returns the same three values as the object builder. For example, nome "scope" gives Nome
    /// "scope", with IdDaCategoria 1 and the default Valor.
    /// </summary>
    public static Dictionary<string, object> ObterExtratoConfiguracaoParametroApiParaTeste(
        int idDaCategoria = IdDaCategoriaPadrao,
        string nome = NomePadrao,
        string valor = ValorPadrao)
    {
        return new Dictionary<string, object>
        {
            [nameof(ExtratoConfiguracaoParametroApi.IdDaCategoria)] = idDaCategoria,
            [nameof(ExtratoConfiguracaoParametroApi.Nome)] = nome,
            [nameof(ExtratoConfiguracaoParametroApi.Valor)] = valor
        };
    }
}
