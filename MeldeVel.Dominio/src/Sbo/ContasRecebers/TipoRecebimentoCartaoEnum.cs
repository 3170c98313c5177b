namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    /// <summary>
    /// How a card receipt was captured; the SAP receipt stores it as its card type (regular,
    /// telephone or internet transaction). Manual names the regular capture too.
    /// </summary>
    public enum TipoRecebimentoCartaoEnum
    {
        Regular = 0,
        Manual = Regular,
        ChipAndPin = 1,
        Digitado = 2
    }
}
