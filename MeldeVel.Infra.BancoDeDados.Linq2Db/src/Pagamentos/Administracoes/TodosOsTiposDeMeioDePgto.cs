using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;

/// <summary>
/// The payment means: no table holds them, so they are the values of TiposDeMeioPagamento, the
/// codes stored in the payment's TipoMeioPagamento and in the SAP field U_IV_MeioPagto.
/// </summary>
public class TodosOsTiposDeMeioDePgto : ITodosOsTiposDeMeioDePgto
{
    public List<KeyValuePair<int, string>> ObterTodos() =>
        Todos().Select(t => new KeyValuePair<int, string>(t.Codigo, t.Descricao)).ToList();

    public List<TipoDeMeioDePagamento> Todos() =>
        Enum.GetValues(typeof(TiposDeMeioPagamento))
            .Cast<TiposDeMeioPagamento>()
            .Where(t => t != TiposDeMeioPagamento.Todos)
            .Select(t => new TipoDeMeioDePagamento { Codigo = (int)t, Descricao = t.GetDescription() })
            .ToList();

    public TipoDeMeioDePagamento ObterPeloCodigo(int codigo) => Todos().FirstOrDefault(t => t.Codigo == codigo);
}
