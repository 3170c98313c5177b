/*
 * Builds a company bank account object for tests, filling each property from an optional parameter
 * so a test overrides only the fields it checks.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar;

public static class DadosDeContaBancariaDaEmpresaParaTeste
{
    /// <summary>
    /// contaBancariaId defaults to null, so the account has no id unless one is passed; the other
    /// four fields default to fixed strings.
    /// </summary>
    public static MeldeVel.Dominio.DetalhesDaEmpresas.ContaBancariaDaEmpresa ObterContaBancariaDaEmpresa(
        string? contaBancariaId = null,
        string numeroDaContaSap = "12345-6",
        string numeroDaAgencia = "0001-0",
        string codigoDoBanco = "001",
        string codigoDoPais = "BR")
    {
        return new MeldeVel.Dominio.DetalhesDaEmpresas.ContaBancariaDaEmpresa
        {
            ContaBancariaId = contaBancariaId,
            NumeroDaContaSap = numeroDaContaSap,
            NumeroDaAgencia = numeroDaAgencia,
            CodigoDoBanco = codigoDoBanco,
            CodigoDoPais = codigoDoPais
        };
    }
}
