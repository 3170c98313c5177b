/*
 * Keeps one FluentMappingBuilder per database name, made by the caller's factory on first request;
 * null and empty names share the key semBanco. Under contention GetOrAdd may run the factory more
 * than once, but it stores only one result.
 */
using LinqToDB.Mapping;
using System.Collections.Concurrent;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class MapeamentoCache
{
    private readonly ConcurrentDictionary<string, FluentMappingBuilder> _cache = new();
    private const string ChaveDicionarioSemBanco = "semBanco";

    public FluentMappingBuilder ObterOuCriar(string bancoDeDados, Func<string, FluentMappingBuilder> factory)
    {
        return _cache.GetOrAdd(ObterChaveDicionario(bancoDeDados), factory);
    }

    private static string ObterChaveDicionario(string bancoDeDados)
    {
        return string.IsNullOrEmpty(bancoDeDados) ? ChaveDicionarioSemBanco : bancoDeDados;
    }
}
