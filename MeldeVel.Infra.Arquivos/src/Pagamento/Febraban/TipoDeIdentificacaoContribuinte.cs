/*
 * Taxpayer identification kinds with Description labels for display; values run 1 to 9 but skip 5.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban
{
    public enum TipoDeIdentificacaoContribuinte
    {
        [Description("CNPJ")]
        Cnpj = 1,
        [Description("CPF")]
        Cpf = 2,
        [Description("Pis / Pasep")]
        PisPasep = 3,
        [Description("CEI")]
        Cei = 4,
        /// <summary>
        /// Nb is 6, one above its value in TiposDeContribuintePagamentoOnlineBbEnum.
        /// </summary>
        [Description("Número do Benefício")]
        Nb = 6,
        [Description("Número do Título")]
        NTitulo = 7,
        [Description("DEB CAD")]
        Debcad = 8,
        [Description("Referência")]
        Referencia = 9
    }
}
