using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400TKM.Registros
{
    /// <summary>
    /// Detalhe2 of the bank's 400-column layout for this fund; the columns are those of
    /// BancoBradescoCob400Detalhe2Fdic.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Detalhe2Tkm : BancoBradescoCob400Detalhe2Fdic
    {
    }
}
