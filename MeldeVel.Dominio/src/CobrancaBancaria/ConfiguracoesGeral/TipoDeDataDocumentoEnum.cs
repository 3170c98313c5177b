/*
 * Picks which date of a document counts; ConsiderarDataDocumento is 0, so it is the default when
 * nothing is set.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    public enum TipoDeDataDocumentoEnum
    {
        [Description("Considerar data do Documento")]
        ConsiderarDataDocumento = 0,
        [Description("Considerar data do Lançamento")]
        ConsiderarDataLancamento = 1
    }
}
