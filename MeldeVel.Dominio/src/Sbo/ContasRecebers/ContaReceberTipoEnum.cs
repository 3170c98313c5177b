namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    /// <summary>
    /// Kind of an incoming payment in SAP, in the order of its document types (customer, account,
    /// supplier), as ContaPagarTipoEnum orders the outgoing ones.
    /// </summary>
    public enum ContaReceberTipoEnum
    {
        Cliente = 0,
        Conta = 1,
        Fornecedor = 2
    }
}
