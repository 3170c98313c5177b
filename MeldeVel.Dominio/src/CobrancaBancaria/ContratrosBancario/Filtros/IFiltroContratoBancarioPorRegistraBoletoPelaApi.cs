/*
 * A ContratoBancario filter driven by the single RegistraBoletoPelaApi flag.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancarioPorRegistraBoletoPelaApi : IFiltroContratoBancario
    {
        bool RegistraBoletoPelaApi { get; set; }
    }
}
