using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros
{
    /// <summary>
    /// Trailer of the bank's 400-column layout as the credit funds (FIDC) use it.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400TrailerFdic : BancoBradescoCob400Trailer
    {
    }
}
