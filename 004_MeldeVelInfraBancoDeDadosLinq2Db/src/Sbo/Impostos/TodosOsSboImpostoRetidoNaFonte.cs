using MeldeVel.Dominio.Sbo.Impostos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;

/// <summary>
/// Registered for the withholding taxes of SAP; nothing calls a member of its interface yet.
/// </summary>
public class TodosOsSboImpostoRetidoNaFonte : ITodosOsSboImpostoRetidoNaFonte
{
}
