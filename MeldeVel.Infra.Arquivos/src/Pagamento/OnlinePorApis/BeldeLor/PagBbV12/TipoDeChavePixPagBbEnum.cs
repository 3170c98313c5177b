/*
 * Pix key kinds for this API version: only zero, unset, and 7, copy-and-paste code.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.PagBbV12
{
    public enum TipoDeChavePixPagBbEnum
    {
        [Description("Não Informado")]
        NaoDefinido = 0,
        [Description("Copia e Cola")]
        CopiaECola = 7
    }
}
