using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400IDV.Registros
{
    /// <summary>
    /// Record of the bank's 400-column layout as this fund uses it; the columns are those of
    /// BancoBradescoCob400HeaderFdic.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderIndusval : BancoBradescoCob400HeaderFdic
    {
    }
}
