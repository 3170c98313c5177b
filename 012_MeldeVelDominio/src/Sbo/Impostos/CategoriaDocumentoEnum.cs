namespace MeldeVel.Dominio.Sbo.Impostos
{
    public enum CategoriaDocumentoEnum
    {
    }
}
