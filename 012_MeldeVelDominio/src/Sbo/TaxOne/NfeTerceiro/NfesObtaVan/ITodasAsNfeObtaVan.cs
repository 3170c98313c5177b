namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan
{
    public interface ITodasAsNfeObtaVan
    {
    }
}
