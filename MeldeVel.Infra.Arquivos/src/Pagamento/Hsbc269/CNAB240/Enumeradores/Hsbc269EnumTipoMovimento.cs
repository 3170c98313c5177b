/*
 * Movement kinds 0, 3 and 9, the last digits of the instruction codes 00, 33 and 99.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Enumeradores
{
    public enum Hsbc269EnumTipoMovimento
    {
        Inclusao = 0,
        Extorno = 3,
        ExclusaoAgendamento = 9
    }
}
