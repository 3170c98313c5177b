// ReSharper disable InconsistentNaming

namespace TortaRia.Infra.Cobranca.Antigo.Parameters
{
    /// <summary>
    /// Members are declared in the text order of their values (1, 10, 11 … 19, 2, 20 …) rather than
    /// in numeric order. The values cover 0 through 53 with no gaps, so a new member needs 54 or
    /// higher. Each name maps to a fixed number, so moving a member in the list changes nothing,
    /// while changing a value does.
    /// </summary>
    public enum ParameterModelEnum
    {
        None = 0,
        Modelo1 = 1,

        Modelo11 = 10,

        Modelo13 = 11,

        Modelo14 = 12,

        Modelo15 = 13,

        Modelo16 = 14,

        Modelo17 = 15,

        Modelo18 = 16,

        Modelo20 = 17,

        Modelo21 = 18,

        Modelo22 = 19,

        Modelo1A = 2,

        Modelo25 = 20,

        NotaFiscaldeServicos = 21,

        Nffs = 22,

        Rpa = 23,

        Cf = 24,

        Nfss = 25,

        R = 26,

        Extr = 27,

        Fat = 28,

        Modelo1F = 29,

        Modelo2 = 3,

        Modelo1AF = 30,

        Modelo4F = 31,

        Modelo7F = 32,

        Modelo9 = 33,

        Modelo21F = 34,

        Modelo22F = 35,

        Modelo24 = 36,

        Outra = 37,

        Nada = 38,

        NFe = 39,

        Modelo2A = 4,

        Mista = 40,

        Fora = 41,

        Modelo26 = 42,

        Modelo27 = 43,

        ModeloCte = 44,

        Modelo57 = 45,

        NFSe = 46,

        Modelo1B = 47,

        Modelo2E = 48,

        Modelo8B = 49,

        Modelo4 = 5,

        Modelo23 = 50,

        Modelo28 = 51,

        Modelo29 = 52,

        ModeloD1 = 53,

        Modelo6 = 6,

        Modelo7 = 7,

        Modelo8 = 8,

        Modelo10 = 9,
    }
}
