using MeldeVel.Dominio.Comum.TiposDeComunicacao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposComunicacao;

/// <summary>
/// The communication kinds of the card consolidators: no table holds them, so they are the values
/// of TipoDeComunicacaoGenerico, the codes the consolidators store.
/// </summary>
public class TodosTipoDeComunicacao : ITodosTipoDeComunicacao
{
    public List<TipoDeComunicacao> ObterTodos()
    {
        return Enum.GetValues(typeof(TipoDeComunicacaoGenerico))
            .Cast<TipoDeComunicacaoGenerico>()
            .Select(tipo => new TipoDeComunicacao { Codigo = (int)tipo, Descricao = tipo.ToString() })
            .ToList();
    }
}
