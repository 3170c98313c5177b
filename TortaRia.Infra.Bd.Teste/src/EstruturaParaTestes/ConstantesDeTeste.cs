/*
 * Names one environment variable, TORTARIA_TESTE, as a shared test constant.
 */
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class ConstantesDeTeste
{
    public const string VariavelDeAmbiente = "TORTARIA_TESTE";
}
