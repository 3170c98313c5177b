namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores
{
    /// <summary>
    /// Zero is the default, so an unset status reads as not linked.
    /// </summary>
    public enum EnumDdaTipoStatus
    {
        NaoVinculado = 0,
        Vinculado = 1,
        Cancelado = 2,
        PAGO = 3,
        Baixado = 4
    }
}
