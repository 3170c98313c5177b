/*
 * Movement kinds 0, 5 and 9, the last digits of the instruction codes.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc.CNAB240.Enumeradores
{
    public enum HsbcEnumTipoMovimento
    {
        Inclusao = 0,
        InclusaoComBloqueio = 5,
        ExclusaoAgendamento = 9
    }
}
