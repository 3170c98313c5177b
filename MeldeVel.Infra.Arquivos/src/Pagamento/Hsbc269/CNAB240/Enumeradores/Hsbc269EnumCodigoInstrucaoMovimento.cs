/*
 * Movement instruction codes 0, 33 and 99 for the 269 variant.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Enumeradores
{
    public enum Hsbc269EnumCodigoInstrucaoMovimento
    {
        Inclusao = 00,
        EstornoDevolucaoCamaraCentralizada = 33,
        Exclusao = 99
    }
}
