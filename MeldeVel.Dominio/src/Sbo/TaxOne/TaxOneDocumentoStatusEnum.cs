/*
 * Declares TaxOneDocumentoStatusEnum as an enum with int as its underlying type.
 */
namespace MeldeVel.Dominio.Sbo.TaxOne
{
    public enum TaxOneDocumentoStatusEnum
    {
    }
}
