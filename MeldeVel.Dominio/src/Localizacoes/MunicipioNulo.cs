/*
 * Subclass of Municipio that adds nothing; its properties start null.
 */
namespace MeldeVel.Dominio.Localizacoes
{
    public class MunicipioNulo : Municipio
    {
    }
}
