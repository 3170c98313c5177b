namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Municipios;

// Dados de seed da OCNT (tabela de municípios do SBO).
//
// Foram cadastrados 3 municípios em duas UFs para poder testar:
//   - filtro por UF          (2 de SP, 1 do RJ)
//   - filtro por nome parcial (busca "Camp", que casa "Campinas")
//   - filtro por UF E nome    (UF de SP com nome "Rio" -> 0 resultados)

public static class DadosDeSboMunicipioParaTeste
{
    public const string CodigoUfSp    = "SP";
    public const string CodigoUfRj    = "RJ";
    public const string CodigoPaisBrasil = "BR";

    /// <summary>
    /// The AbsId values must be distinct, because the tests look up each expected row with Single
    /// and fail on a duplicate.
    /// </summary>
    public const int CodigoDeSaoPaulo   = 1001;
    public const int CodigoDeCampinas   = 1002;
    public const int CodigoDoRioDeJaneiro = 1003;

    public const string NomeDeSaoPaulo    = "Sao Paulo";
    public const string NomeDeCampinas    = "Campinas";
    public const string NomeDoRioDeJaneiro = "Rio de Janeiro";

    /// <summary>
    /// IBGE codes are stored as strings, and ObterMunicipioEsperado compares them through ToString.
    /// </summary>
    public const string IbgeDeSaoPaulo    = "3550308";
    public const string IbgeDeCampinas    = "3509502";
    public const string IbgeDoRioDeJaneiro = "3304557";

    // Filtro parcial por nome usado nos testes (casa "Campinas").
    public const string TrechoDoNomeParaFiltro = "Camp";

    // Usado para comprovar que o filtro de nome fica restrito à UF:
    // "Rio" casa apenas "Rio de Janeiro", que é do RJ.
    public const string TrechoDoNomeSemCorrespondenciaNaUf = "Rio";

    // Quantidade de municípios cadastrados na UF SP.
    public const int QuantidadeDeMunicipiosDeSp = 2;

    public static List<Dictionary<string, object>> ObterMunicipiosParaTeste()
    {
        return
        [
            ObterMunicipio(CodigoDeSaoPaulo,     CodigoUfSp, NomeDeSaoPaulo,    IbgeDeSaoPaulo),
            ObterMunicipio(CodigoDeCampinas,     CodigoUfSp, NomeDeCampinas,    IbgeDeCampinas),
            ObterMunicipio(CodigoDoRioDeJaneiro, CodigoUfRj, NomeDoRioDeJaneiro, IbgeDoRioDeJaneiro),
        ];
    }

    private static Dictionary<string, object> ObterMunicipio(int codigo, string codigoUf, string nome, string ibge)
    {
        // AbsId is stored boxed as int, and the tests unbox it with (int), so changing its type
        // breaks those casts.
        return new()
        {
            ["AbsId"]    = codigo,
            ["Country"]  = CodigoPaisBrasil,
            ["State"]    = codigoUf,
            ["Name"]     = nome,
            ["IbgeCode"] = ibge,
        };
    }
}
