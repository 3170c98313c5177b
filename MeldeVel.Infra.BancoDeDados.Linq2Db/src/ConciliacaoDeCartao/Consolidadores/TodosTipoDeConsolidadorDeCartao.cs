using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Consolidadores;

/// <summary>
/// The kinds of card consolidator: no table holds them, so they are the values of TipoDeConsolidadorEnum with their descriptions.
/// </summary>
public class TodosTipoDeConsolidadorDeCartao : ITodosTipoDeConsolidadorDeCartao
{
    public List<KeyValuePair<int, string>> ObterTodos()
    {
        return Enum.GetValues(typeof(TipoDeConsolidadorEnum))
            .Cast<TipoDeConsolidadorEnum>()
            .Select(valor => new KeyValuePair<int, string>((int)valor, valor.GetDescription()))
            .ToList();
    }
}
