using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Transferencias;

/// <summary>
/// The transfer types: the values of TiposDeTransferenciaEnum, the codes stored in the payment's
/// TipoTransf.
/// </summary>
public class TodosOsTipoDeTransferencia : ITodosTipoDeTransferencia
{
    public List<TipoDeTransferencia> ObterTodos() =>
        Enum.GetValues(typeof(TiposDeTransferenciaEnum))
            .Cast<TiposDeTransferenciaEnum>()
            .Select(t => new TipoDeTransferencia { Codigo = (short)t, Descricao = t.GetDescription() })
            .ToList();
}
