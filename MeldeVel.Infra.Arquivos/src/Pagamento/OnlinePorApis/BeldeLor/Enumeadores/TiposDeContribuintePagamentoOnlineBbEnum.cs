/*
 * Taxpayer kinds 1 to 8; CNPJ is 1 here but 2 in the payer registration enum.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.Enumeadores
{
    public enum TiposDeContribuintePagamentoOnlineBbEnum
    {
        CNPJ = 1,
        CPF = 2,
        NITPISPASEP = 3,
        CEI = 4,
        NB = 5,
        NT = 6,
        DEBCAD = 7,
        REFERENCIA = 8
    }
}
