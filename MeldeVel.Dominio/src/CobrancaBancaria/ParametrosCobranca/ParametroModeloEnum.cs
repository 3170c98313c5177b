/*
 * Parameter model choices whose display texts come from Description attributes; zero is Vazio.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca
{
    public enum ParametroModeloEnum
    {
        [Description("")]
        Vazio = 0,
        [Description("Documento")]
        Documento = 1
    }
}
