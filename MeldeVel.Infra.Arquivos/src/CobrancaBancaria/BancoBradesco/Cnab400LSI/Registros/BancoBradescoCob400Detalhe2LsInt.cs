using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400LSI.Registros
{
    /// <summary>
    /// Detalhe2 of the bank's 400-column layout for this fund; the columns are those of
    /// BancoBradescoCob400Detalhe2Fdic.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Detalhe2LsInt : BancoBradescoCob400Detalhe2Fdic
    {
    }
}
