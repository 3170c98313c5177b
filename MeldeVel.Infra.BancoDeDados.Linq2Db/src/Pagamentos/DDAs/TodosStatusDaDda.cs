using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs;

/// <summary>
/// The DDA statuses: no table holds them, so they are the values of EnumDdaTipoStatus, the codes
/// stored in the DDA's StatusId.
/// </summary>
public class TodosStatusDaDda : ITodosStatusDda
{
    public List<StatusDaDda> ObterTodos()
    {
        return Enum.GetValues(typeof(EnumDdaTipoStatus))
            .Cast<EnumDdaTipoStatus>()
            .Select(status => new StatusDaDda { Codigo = (int)status, Descricao = status.GetDescription() })
            .ToList();
    }
}
