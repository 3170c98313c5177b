namespace MeldeVel.Dominio.Sbo.TaxOne
{
    public interface ITodasAsTaxOneEntidade
    {
    }
}
