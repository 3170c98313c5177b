using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SOF.Registros
{
    /// <summary>
    /// Trailer of the bank's 400-column layout for this fund; the columns are those of
    /// BancoBradescoCob400TrailerFdic.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400TrailerSofisa : BancoBradescoCob400TrailerFdic
    {
    }
}
