namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta
{
    /// <summary>
    /// One of the origin accounts of a transfer between accounts made from several accounts
    /// (TransferenciaEntreConta.MultiplasContasOrigem): the origin contract.
    /// </summary>
    public class TransferenciaEntreContaMultiplasContas
    {
        public int ContratoOrigemMultiplas { get; set; }
    }
}
