/*
 * Bank-neutral kinds of payroll-style entries, contiguous 0 to 13; PagtoSalario is zero, so an
 * unset field reads as a salary payment.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumIdentificacaoDoLancamentoGenerico
    {
        PagtoSalario = 0,
        PagtoFerias = 1,
        Pagto13Salario = 2,
        PagtoBonus = 3,
        PagtoComissoes = 4,
        PagtoAdiantSalarial = 5,
        PagtoRescisContratual = 6,
        PagtoValeTransporte = 7,
        PagtoAuxilioAliment = 8,
        PagtoPensaoAlimenticia = 9,
        PagtoBolsaEstagio = 10,
        PagtoBolsaAuxilio = 11,
        PagtoEmContaCorrente = 12,
        PagtoRemuneracao = 13
    }
}
