using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos;

/// <summary>
/// The fields a card receipt is identified by: no table holds them, so they are the values of TipoDeIdentificadorDeComprovanteEnum with their descriptions.
/// </summary>
public class TodosTipoDeIdenticadorDeComprovante : ITodosTipoDeIdenticadorDeComprovante
{
    public List<KeyValuePair<int, string>> ObterTodos()
    {
        return Enum.GetValues(typeof(TipoDeIdentificadorDeComprovanteEnum))
            .Cast<TipoDeIdentificadorDeComprovanteEnum>()
            .Select(valor => new KeyValuePair<int, string>((int)valor, valor.GetDescription()))
            .ToList();
    }
}
