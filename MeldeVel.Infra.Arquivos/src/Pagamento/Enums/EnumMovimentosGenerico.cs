/*
 * Bank-neutral movement kinds; values 1 to 3 name CPF and CNPJ document types rather than actions.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumMovimentosGenerico
    {
        InclusaoDePagamento = 0,
        Cpf = 1,
        CnpjCompleto = 2,
        CnpjRaiz = 3,
        InclusaoDeHolerite = 4,
        AlteracaoDeHolerite = 5,
        AlteracaoDoValor = 6,
        AlteracaoDaData = 7,
        ExclusaoDeHolerite = 8,
        ExclusaoDoPagamento = 9
    }
}
