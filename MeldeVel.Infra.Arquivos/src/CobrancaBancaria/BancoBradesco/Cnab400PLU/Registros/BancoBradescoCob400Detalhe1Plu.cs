using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PLU.Registros
{
    /// <summary>
    /// Detalhe1 of the bank's 400-column layout for this fund; the columns are those of
    /// BancoBradescoCob400Detalhe1Fdic.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Detalhe1Plu : BancoBradescoCob400Detalhe1Fdic
    {
    }
}
