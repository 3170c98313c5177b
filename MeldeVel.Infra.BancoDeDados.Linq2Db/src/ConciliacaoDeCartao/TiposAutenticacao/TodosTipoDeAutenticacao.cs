using MeldeVel.Dominio.ConciliacaoDeCartao.TiposDeAutenticacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposAutenticacao;

/// <summary>
/// The authentication kinds of the card consolidators: no table holds them, so they are the values
/// of TipoDeAutenticacaoEnum, the codes the consolidators store.
/// </summary>
public class TodosTipoDeAutenticacao : ITodosTipoDeAutenticacao
{
    public List<TipoDeAutenticacao> ObterTodos()
    {
        return Enum.GetValues(typeof(TipoDeAutenticacaoEnum))
            .Cast<TipoDeAutenticacaoEnum>()
            .Select(tipo => new TipoDeAutenticacao { Codigo = (int)tipo, Descricao = tipo.ToString() })
            .ToList();
    }
}
