namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// A slip collected by direct debit in the payer's current account.
    /// </summary>
    public class DocumentoDebitoCc : DocumentoCobranca
    {
    }
}
