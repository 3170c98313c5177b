/*
 * Holds the two three-digit transaction code constants, one for transfers to another bank and one
 * for the same bank.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Colombia.PayLink1024
{
    public class CodigoTransacaoCitibankColombia
    {
        public const string TransferenciaOutroBanco = "071";
        public const string TransferenciaProprioBanco = "072";
    }
}
