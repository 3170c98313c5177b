using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RNX.Registros
{
    /// <summary>
    /// Header of the bank's 400-column layout for this fund; the columns are those of
    /// BancoBradescoCob400HeaderFdic.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderRnx : BancoBradescoCob400HeaderFdic
    {
    }
}
