/*
 * Turns each value of the slip-kind enum into a code and its description, rebuilding the list on
 * every call; the key-value list and the lookup by code both read it.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.TiposBoleto;

/// <summary>
/// The slip kinds: the values of TiposDeMeioDePagamentoBoleto, the codes stored in the payment's
/// TipoBoleto.
/// </summary>
public class TodosOsTiposDeBoletos : ITodosOsTiposDeBoleto
{
    public List<KeyValuePair<int, string>> ObterTodos() =>
        Todos().Select(t => new KeyValuePair<int, string>(t.Codigo, t.Descricao)).ToList();

    /// <summary>
    /// Each code is cast to short, so the enum's values must fit in that range.
    /// </summary>
    public List<TiposDeBoleto> Todos() =>
        Enum.GetValues(typeof(TiposDeMeioDePagamentoBoleto))
            .Cast<TiposDeMeioDePagamentoBoleto>()
            .Select(t => new TiposDeBoleto { Codigo = (short)t, Descricao = t.GetDescription() })
            .ToList();

    /// <summary>
    /// Gives null when no kind has the code.
    /// </summary>
    public TiposDeBoleto ObterPeloCodigo(int codigo) => Todos().FirstOrDefault(t => t.Codigo == codigo);
}
