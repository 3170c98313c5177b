/*
 * Bank-neutral payment type codes, contiguous 0 to 11; Dividendos is zero, and the identifier
 * Debêntures contains an accented letter.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTipoDePagamentoGenerico
    {
        Dividendos = 0,
        Debêntures = 1,
        Fornecedores = 2,
        Tributos = 3,
        Salarios = 4,
        FundosDeInvestimento = 5,
        SinistrosDeSeguros = 6,
        DespesasViajanteEmTransito = 7,
        RepresentesAutorizados = 8,
        Beneficios = 9,
        Diversos = 10,
        Clientes = 11
    }
}
