/*
 * Enumerates the ways a financial flow can be grouped, each member carrying a display label
 * through System.ComponentModel's DescriptionAttribute.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Enums
{
    public enum TipoAgrupamentoFluxoFinanceiroEnum
    {
        /// <summary>
        /// The three balance members take negative values, which keeps them apart from NaoInformado
        /// at zero and from the positive grouping dimensions 1 through 6.
        /// </summary>
        [Description("Saldo Inicial Caixa")]
        SaldoInicial = -3,
        [Description("Saldo Operacional")]
        SaldoOperacional = -2,
        [Description("Saldo Caixa")]
        SaldoCaixa = -1,
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Tipo Movimento (Entradas ou Saídas)")]
        TipoMovimento = 1,
        [Description("Filial")]
        Filial = 2,
        [Description("Categoria Financeira")]
        CategoriaFinanceira = 3,
        [Description("Item Fluxo de Caixa")]
        ItemFluxoDeCaixa = 4,
        [Description("Projeto")]
        Projeto = 5,
        [Description("Parceiro")]
        Parceiro = 6,
    }
}
