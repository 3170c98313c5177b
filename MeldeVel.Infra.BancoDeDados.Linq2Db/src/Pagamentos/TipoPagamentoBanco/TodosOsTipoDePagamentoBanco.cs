using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.TipoPagamentoBanco;

/// <summary>
/// The bank payment kinds: the values of TipoDePagamentoBancoEnum, the codes stored in the
/// payment's TipoDePagamento and in the TED/DOC purposes.
/// </summary>
public class TodosOsTipoDePagamentoBanco : ITodosOsTipoDePagamentoBanco
{
    public List<KeyValuePair<int, string>> ObterTodosChavesDeValores() =>
        ObterTodos().Select(t => new KeyValuePair<int, string>(t.Codigo, t.Descricao)).ToList();

    public List<TipoDePagamentoBanco> ObterTodos() =>
        Enum.GetValues(typeof(TipoDePagamentoBancoEnum))
            .Cast<TipoDePagamentoBancoEnum>()
            .Select(t => new TipoDePagamentoBanco { Codigo = (int)t, Descricao = t.GetDescription() })
            .ToList();
}
