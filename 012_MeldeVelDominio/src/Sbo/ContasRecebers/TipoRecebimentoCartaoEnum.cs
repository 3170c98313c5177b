namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public enum TipoRecebimentoCartaoEnum
    {
    }
}
