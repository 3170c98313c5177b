/*
 * Adds engine flags to the logged-in company: IsHana and AmbienteCloud are settable, while
 * IsSqlServer is read-only.
 */
namespace MeldeVel.Dominio.ContextoDaAplicacao
{
    public interface IEmpresaDoSapConectada : IEmpresaLogada
    {
        bool IsHana { get; set; }

        bool IsSqlServer { get; }
        bool AmbienteCloud { get; set; }
    }
}
