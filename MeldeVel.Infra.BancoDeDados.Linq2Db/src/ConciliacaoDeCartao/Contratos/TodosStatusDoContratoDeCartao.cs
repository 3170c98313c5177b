using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos;

/// <summary>
/// The statuses of a card contract: no table holds them, so they are the values of StatusDoContratoEnum with their descriptions.
/// </summary>
public class TodosStatusDoContratoDeCartao : ITodosStatusDoContratoDeCartao
{
    public List<KeyValuePair<int, string>> ObterTodos()
    {
        return Enum.GetValues(typeof(StatusDoContratoEnum))
            .Cast<StatusDoContratoEnum>()
            .Select(valor => new KeyValuePair<int, string>((int)valor, valor.GetDescription()))
            .ToList();
    }
}
