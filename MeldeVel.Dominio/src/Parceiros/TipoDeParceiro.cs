/*
 * Lists partner kinds; NaoDefinido is 0, the value of an unset field of this type.
 */
namespace MeldeVel.Dominio.Parceiros
{
    public enum TipoDeParceiro
    {
        NaoDefinido = 0,
        Cliente = 1,
        Fornecedor = 2,
        Lead = 3,
        Ambos = 4,
    }
}
