using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// The status a bank's occurrence table gives a slip (<c>OcorrenciaBancaria.StatusTitulo</c>);
    /// the values are those of <see cref="StatusDeBoletoEnum"/>, so a table status and a slip
    /// status compare as numbers.
    /// </summary>
    public enum EnumStatusTituloBancario
    {
        [Description("Não Informado")]
        NaoInformado = StatusDeBoletoEnum.NaoInformado,

        /// <summary>
        /// Written off because it was paid (the status <see cref="StatusDeBoletoEnum.Baixado"/>,
        /// shown as "Liquidado").
        /// </summary>
        [Description("Baixado por pagamento")]
        BaixadoPagamento = StatusDeBoletoEnum.Baixado
    }
}
