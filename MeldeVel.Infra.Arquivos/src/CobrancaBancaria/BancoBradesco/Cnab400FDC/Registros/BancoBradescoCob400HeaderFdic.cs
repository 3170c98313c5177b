using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros
{
    /// <summary>
    /// Header of the bank's 400-column layout as the credit funds (FIDC) use it; the columns are the
    /// bank's.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderFdic : BancoBradescoCob400Header
    {
    }
}
