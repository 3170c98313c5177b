/*
 * Immutable record of one migration version whose description in a database's version table
 * differs from the description the code expects. ToString puts the database, table, version and
 * both descriptions on one line, for example "Versao 7 em [Db].[Versoes]: gravada como "A", mas
 * nesta branch corresponde a "B"."
 */
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public sealed class DivergenciaDeMigracao
{
    public string BancoDeDados { get; }
    public string TabelaDeVersao { get; }
    public long Versao { get; }
    public string DescricaoGravadaNoBanco { get; }
    public string DescricaoEsperadaPeloCodigo { get; }

    public DivergenciaDeMigracao(string bancoDeDados,
        string tabelaDeVersao,
        long versao,
        string descricaoGravadaNoBanco,
        string descricaoEsperadaPeloCodigo)
    {
        BancoDeDados = bancoDeDados;
        TabelaDeVersao = tabelaDeVersao;
        Versao = versao;
        DescricaoGravadaNoBanco = descricaoGravadaNoBanco;
        DescricaoEsperadaPeloCodigo = descricaoEsperadaPeloCodigo;
    }

    public override string ToString()
        => $"Versao {Versao} em [{BancoDeDados}].[{TabelaDeVersao}]: " +
            $"gravada como \"{DescricaoGravadaNoBanco}\", " +
            $"mas nesta branch corresponde a \"{DescricaoEsperadaPeloCodigo}\".";
}
