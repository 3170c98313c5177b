/*
 * Two named integer constants, TipoValor and TipoPercentual, for Bradesco value types.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco;

public class TipoDeValorBradescoV10
{
    public const int TipoValor = 2;
    public const int TipoPercentual = 5;
}
