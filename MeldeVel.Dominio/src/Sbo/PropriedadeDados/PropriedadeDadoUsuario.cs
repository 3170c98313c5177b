/*
 * Plain holder pairing an object type with an integer owner value.
 */
namespace MeldeVel.Dominio.Sbo.PropriedadeDados
{
    public class PropriedadeDadoUsuario
    {
        public int TipoObjeto { get; set; }
        public int DonoTitular { get; set; }
    }
}
