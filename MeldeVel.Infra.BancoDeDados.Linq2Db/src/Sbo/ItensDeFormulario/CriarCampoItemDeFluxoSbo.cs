using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ItensDeFormulario;

/// <summary>
/// Takes the SAP user-field and formatted-search repositories it would create the cash-flow item
/// with; nothing calls a member of its interface yet.
/// </summary>
public class CriarCampoItemDeFluxoSbo : ICriarCampoItemDeFluxoSbo
{
    private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;
    private readonly ITodasAsConsultaFormatadaDoSap _todasAsConsultaFormatadaDoSap;

    public CriarCampoItemDeFluxoSbo(ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap,
        ITodasAsConsultaFormatadaDoSap todasAsConsultaFormatadaDoSap)
    {
        _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
        _todasAsConsultaFormatadaDoSap = todasAsConsultaFormatadaDoSap;
    }
}
