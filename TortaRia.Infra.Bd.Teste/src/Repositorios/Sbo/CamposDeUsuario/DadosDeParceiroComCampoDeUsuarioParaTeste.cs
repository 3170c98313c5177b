/*
 * Builds a Parceiro that carries only a code, and an OCRD row dictionary holding CardCode plus one
 * user-field column whose name and value the caller chooses.
 */
using MeldeVel.Dominio.Parceiros;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CamposDeUsuario;

public static class DadosDeParceiroComCampoDeUsuarioParaTeste
{
    public static Parceiro ObterParceiro(string codigo)
    {
        return new Parceiro
        {
            Codigo = codigo
        };
    }

    public static Dictionary<string, object> ObterLinhaOcrd(
        string cardCode,
        string nomeDoCampoDeUsuario,
        object valorDoCampoDeUsuario)
    {
        return new Dictionary<string, object>
        {
            ["CardCode"] = cardCode,
            [nomeDoCampoDeUsuario] = valorDoCampoDeUsuario
        };
    }
}
