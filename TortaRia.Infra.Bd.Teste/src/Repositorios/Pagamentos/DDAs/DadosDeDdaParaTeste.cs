/*
 * Builds one fully filled Dda for repository tests. Every field gets a fixed literal value except
 * status, contract code, bank code, partner code, company, due date and branch, which callers can
 * override through the optional parameters.
 */
using MeldeVel.Dominio.Pagamentos.DDAs;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.DDAs;

public static class DadosDeDdaParaTeste
{
    /// <summary>
    /// The single codigoDoBanco argument feeds both EmpresaCodigoBanco and CobrancaBancoCodigo, so
    /// the two bank fields always match in the returned object.
    /// </summary>
    public static Dda ObterDda(
        int statusId = 0,
        int codigoDoContrato = 1,
        string codigoDoBanco = "001",
        string codigoParceiro = "F0001",
        int companyId = 1,
        DateTime? vencimentoTitulo = null,
        int codFilial = 0)
    {
        // Date fields read DateTime.Today at call time, so objects built on different days differ.
        // When vencimentoTitulo is null, the due date is 30 days after EmissaoTitulo.
        return new Dda
        {
            StatusId = statusId,
            CodigoDoContrato = codigoDoContrato,
            EmpresaInscricao = "12345678000100",
            EmpresaCodigoBanco = codigoDoBanco,
            EmpresaCodigoConvenio = "12345",
            EmpresaAgencia = "6789",
            EmpresaAgenciaDigito = "0",
            EmpresaContaNumero = "12345",
            EmpresaContaDigito = "0",
            CodigoDeBarras = "00190000090000000000000000000000000000000000",
            LinhaDigitavel = "00190000090000000000000000000000000000000000",
            NumeroTituloCobranca = "123456",
            EmissaoTitulo = DateTime.Today,
            VencimentoTitulo = vencimentoTitulo ?? DateTime.Today.AddDays(30),
            ValorNominalTitulo = 100.00,
            CedenteTipoInscricao = 2,
            CedenteNumeroInscricao = "12345678000100",
            CedenteNome = "Cedente Teste",
            CobrancaCodigoMoeda = 9,
            CobrancaBancoCodigo = codigoDoBanco,
            CobrancaAgencia = "6789",
            CobrancaAgenciaDigito = "0",
            CobrancaConta = "12345",
            CobrancaContaDigito = "0",
            CobrancaPraca = "SAO PAULO",
            CobrancaCodigoCarteira = "1",
            EspecieTitulo = "DM",
            CodigoParceiro = codigoParceiro,
            NomeDoArquivo = "arquivo.txt",
            DataDoArquivo = DateTime.Today,
            UsuarioDoProcesso = "manager",
            DataDoProcesso = DateTime.Today,
            CompanyId = companyId,
            CodFilial = codFilial,
            VinculoAutomaticoServico = false,
            ErroVinculoAutomatico = false,
            LogVinculo = null
        };
    }
}
