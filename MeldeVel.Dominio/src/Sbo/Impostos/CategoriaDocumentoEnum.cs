namespace MeldeVel.Dominio.Sbo.Impostos
{
    /// <summary>
    /// Category of a withholding tax line in SAP: "I" for the invoice, "P" for the payment
    /// (CategoriaDeDocumento converts between the letter and this enum).
    /// </summary>
    public enum CategoriaDocumentoEnum
    {
        NotaFiscal,
        Pagamento
    }
}
