/*
 * Writes a small OFX statement to a temporary file and reads it with ExtratoArquivo under the
 * pt-BR culture. It checks that the amounts come out as written. The previous culture is restored
 * and the file deleted in finally, even when reading throws.
 */
using System.Globalization;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoBancaria;

/// <summary>
/// The OFX statement as the import reads it (ExtratoArquivo.LeiaArquivoDeExtrato with the OFX
/// layout), under the service's pt-BR culture.
/// </summary>
public class TestesDaLeituraDoExtratoOfx
{
    [Fact]
    public void Valores_do_ofx_sao_lidos_como_vem_no_arquivo()
    {
        // The unique name keeps parallel runs from reading or deleting each other's file.
        var arquivo = Path.Combine(Path.GetTempPath(), $"extrato-{Guid.NewGuid():N}.ofx");
        File.WriteAllText(arquivo, string.Join("\n",
            "<OFX>", "<BANKMSGSRSV1>", "<STMTTRNRS>", "<STMTRS>",
            "<BANKACCTFROM><BANKID>237</BANKID><BRANCHID>1234</BRANCHID><ACCTID>56789</ACCTID></BANKACCTFROM>",
            "<BANKTRANLIST>",
            "<STMTTRN><TRNTYPE>DEBIT</TRNTYPE><DTPOSTED>20240305</DTPOSTED><TRNAMT>-150</TRNAMT><FITID>1</FITID></STMTTRN>",
            "<STMTTRN><TRNTYPE>CREDIT</TRNTYPE><DTPOSTED>20240305</DTPOSTED><TRNAMT>12.34</TRNAMT><FITID>2</FITID></STMTTRN>",
            "<STMTTRN><TRNTYPE>CREDIT</TRNTYPE><DTPOSTED>20240305</DTPOSTED><TRNAMT>50.5</TRNAMT><FITID>3</FITID></STMTTRN>",
            "</BANKTRANLIST>", "</STMTRS>", "</STMTTRNRS>", "</BANKMSGSRSV1>", "</OFX>"));
        // Saved so that finally can put the thread's culture back for the tests that follow.
        var cultura = CultureInfo.CurrentCulture;
        // In pt-BR the dot is the group separator, so a culture-dependent parse would turn 12.34
        // into 1234.
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        try
        {
            var extrato = new ExtratoArquivo { LayoutDeExtrato = "9999_OFX" };

            extrato.LeiaArquivoDeExtrato(arquivo);

            // The debit of -150 is expected as 150, and 12.34 and 50.5 keep their dot decimals
            // although pt-BR writes decimals with a comma.
            Assert.Equal(new[] { 150m, 12.34m, 50.5m }, extrato.ListaExtratoTransacao.Select(t => t.ValorLancamento));
        }
        finally
        {
            CultureInfo.CurrentCulture = cultura;
            File.Delete(arquivo);
        }
    }
}
