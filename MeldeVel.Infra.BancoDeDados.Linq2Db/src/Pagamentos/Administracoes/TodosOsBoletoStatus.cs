using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;

/// <summary>
/// The slip statuses that OBOE stores (those Boleto.BoeStatusEnum maps), keyed by their code or by
/// the letter stored in OBOE.BoeStatus.
/// </summary>
public class TodosOsBoletoStatus : ITodosOsBoletoStatus
{
    private static IEnumerable<BoletoStatus> Todos() => new[] { BoletoStatus.Gerado, BoletoStatus.Pago, BoletoStatus.Cancelado };

    public List<KeyValuePair<int, string>> ObterTodos() =>
        Todos().Select(s => new KeyValuePair<int, string>((int)s, s.GetDescription())).ToList();

    public List<KeyValuePair<string, string>> ObterTodosString() =>
        Todos().Select(s => new KeyValuePair<string, string>(new Boleto { BoeStatusEnum = s }.BoeStatus, s.GetDescription())).ToList();
}
