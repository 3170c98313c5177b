namespace MeldeVel.Dominio.Sbo.Documentos
{
    public enum TipoDeItemServicoEnum
    {
    }
}
