using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos;

/// <summary>
/// The reconciliation kinds of a contract's statement types: no table holds them, so they are the values of TipoDeConciliacao with their descriptions.
/// </summary>
public class TodoTipoDeConciliacaoDeCartao : ITodoTipoDeConciliacaoDeCartao
{
    public List<KeyValuePair<int, string>> ObterTodos()
    {
        return Enum.GetValues(typeof(TipoDeConciliacao))
            .Cast<TipoDeConciliacao>()
            .Select(valor => new KeyValuePair<int, string>((int)valor, valor.GetDescription()))
            .ToList();
    }
}
