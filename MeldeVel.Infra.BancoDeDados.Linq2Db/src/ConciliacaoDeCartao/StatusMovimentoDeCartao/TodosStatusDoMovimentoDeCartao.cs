using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeMovimentosDeCartao;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.StatusMovimentoDeCartao;

/// <summary>
/// The statuses of a card movement: no table holds them, so they are the values of
/// StatusDoMovimentoDeCartaoEnum with their descriptions.
/// </summary>
public class TodosStatusDoMovimentoDeCartao : ITodosStatusDoMovimentoDeCartao
{
    public List<KeyValuePair<int, string>> ObterTodosChavesEValores() =>
        ObterTodos().Select(s => new KeyValuePair<int, string>(s.Codigo, s.Descricao)).ToList();

    public List<StatusDoMovimentoDeCartao> ObterTodos()
    {
        return Enum.GetValues(typeof(StatusDoMovimentoDeCartaoEnum))
            .Cast<StatusDoMovimentoDeCartaoEnum>()
            .Select(status => new StatusDoMovimentoDeCartao { Codigo = (int)status, Descricao = status.GetDescription() })
            .ToList();
    }
}
