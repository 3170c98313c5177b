/*
 * DDA service processes with Description text; NaoInformado is value 0, the enum's default.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public enum ProcessoDdaServicoEnum: int
    {
        [Description("Não informado")]
        NaoInformado,
        [Description("Serviço Vínculo")]
        ServicoVinculo,
    }
}
