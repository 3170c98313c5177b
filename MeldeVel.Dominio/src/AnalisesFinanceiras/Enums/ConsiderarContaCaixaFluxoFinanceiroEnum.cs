using System.ComponentModel;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Enums
{
    /// <summary>
    /// How a flow view takes the cash accounts' opening balance: from the ledger, typed in by
    /// hand, or not at all.
    /// </summary>
    public enum ConsiderarContaCaixaFluxoFinanceiroEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Sim")]
        Sim = 1,

        [Description("Não")]
        Não = 2,

        [Description("Saldo Inicial Manual")]
        SaldoInicialManual = 3
    }
}
