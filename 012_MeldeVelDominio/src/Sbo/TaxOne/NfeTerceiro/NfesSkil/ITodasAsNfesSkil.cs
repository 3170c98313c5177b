namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil
{
    public interface ITodasAsNfesSkil
    {
    }
}
