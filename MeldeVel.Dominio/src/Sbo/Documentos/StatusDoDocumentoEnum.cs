namespace MeldeVel.Dominio.Sbo.Documentos
{
    /// <summary>
    /// Status of a SAP document or installment, stored as one letter: "O", "C" or "D".
    /// </summary>
    public enum StatusDoDocumentoEnum
    {
        Aberto = 1,
        Fechado = 2,
        Delegada = 3
    }
}
