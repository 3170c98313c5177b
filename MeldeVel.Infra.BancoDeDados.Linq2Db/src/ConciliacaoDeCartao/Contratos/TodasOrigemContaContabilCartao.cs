using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos;

/// <summary>
/// Where a card contract takes its ledger accounts from: no table holds them, so they are the values of OrigemContaContabilCartaoEnum with their descriptions.
/// </summary>
public class TodasOrigemContaContabilCartao : ITodasOrigemContaContabilCartao
{
    public List<KeyValuePair<int, string>> ObterTodas()
    {
        return Enum.GetValues(typeof(OrigemContaContabilCartaoEnum))
            .Cast<OrigemContaContabilCartaoEnum>()
            .Select(valor => new KeyValuePair<int, string>((int)valor, valor.GetDescription()))
            .ToList();
    }
}
