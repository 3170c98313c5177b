using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RUBI
{
    /// <summary>
    /// The layout uses the bank's own 400-column codes.
    /// </summary>
    public class TabelasDoBancoBradescoCob400Rubi : TabelasDoBancoBradescoCob400
    {
    }
}
