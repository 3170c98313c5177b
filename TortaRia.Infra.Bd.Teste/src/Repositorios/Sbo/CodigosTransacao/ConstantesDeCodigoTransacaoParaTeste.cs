/*
 * Raw table and column names that tests use to write transaction code rows.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CodigosTransacao;
public static class ConstantesDeCodigoTransacaoParaTeste
{
    public const string NomeDaTabela = "OTRC";
    public const string ColunaCodigo = "TrnsCode";
    public const string ColunaDescricao = "TrnsCodDsc";
}
