using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;

/// <summary>
/// The slip statuses: the values of BoletoStatus, keyed by their code or by the code as text.
/// </summary>
public class TodosOsBoletoStatus : ITodosOsBoletoStatus
{
    private static IEnumerable<BoletoStatus> Todos() => Enum.GetValues(typeof(BoletoStatus)).Cast<BoletoStatus>();

    public List<KeyValuePair<int, string>> ObterTodos() =>
        Todos().Select(s => new KeyValuePair<int, string>((int)s, s.GetDescription())).ToList();

    public List<KeyValuePair<string, string>> ObterTodosString() =>
        Todos().Select(s => new KeyValuePair<string, string>(((int)s).ToString(), s.GetDescription())).ToList();
}
