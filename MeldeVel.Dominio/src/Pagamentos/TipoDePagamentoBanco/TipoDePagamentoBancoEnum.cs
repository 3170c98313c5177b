/*
 * Numbers the bank payment types from 1 to 8, with no member for 0.
 */
namespace MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco
{
    public enum TipoDePagamentoBancoEnum
    {
        Fornecedor = 1,
        /// <summary>
        /// Description attributes supply display text (Salário, Benefício) for these two members;
        /// the other members carry none.
        /// </summary>
        [System.ComponentModel.Description("Salário")]
        Salarios = 2,
        [System.ComponentModel.Description("Benefício")]
        Beneficio = 3,
        Tributo = 4,
        Cliente = 5,
        Boleto = 6,
        Convenio = 7,
        TributoSemCodigoDeBarra = 8
    }
}
