/*
 * Movement instruction codes; the literal 00 is just 0, so a two-digit field takes explicit zero
 * padding.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc.CNAB240.Enumeradores
{
    public enum HsbcEnumCodigoInstrucaoMovimento
    {
        Inclusao = 00,
        InclusaoComBloqueio = 55,
        Exclusao = 99
    }
}
