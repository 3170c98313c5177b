using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db;

/// <summary>
/// The prefixes of ExtencoesParaObjetosDoBancoDeDados as extensions of the object's name
/// ("Tabela".PrefixoDeTabela()), for the code under this namespace.
/// </summary>
public static class ExtencoesParaNomesDeObjetosDoBancoDeDados
{
    public static string PrefixoDeTabela(this string objectName) => ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(objectName);

    public static string PrefixoDaCobranca(this string objectName) => ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca(objectName);

    public static string PrefixoDaMigrationCobranca(this string objectName) => ExtencoesParaObjetosDoBancoDeDados.PrefixoDaMigrationCobranca(objectName);
}
