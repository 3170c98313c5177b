/*
 * Declares one keyless read that returns a DiretorioAnexo.
 */
namespace MeldeVel.Dominio.Sbo.AnexosDocumentos
{
    public interface ITodosOsDiretorioAnexo
    {
        DiretorioAnexo Obter();
    }
}
