/*
 * Statement file layouts; NaoDefinido is 0 and so the default, and Description text differs from
 * member names, as with BbCsv.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum LayoutDeExtratoCnabEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,
        [Description("Cnab240")]
        Cnab240 = 1,
        [Description("DEB668 e DEB558")]
        Deb668 = 2,
        [Description("BeldeLor - Extrato Simplificado")]
        BbCsv = 3,
    }
}
