/*
 * Writes a header and a trailer as fixed 240-column lines to a temp file, then has DdaArquivo read
 * it by the layout it declares, and checks the file date taken from the header.
 */
using MeldeVel.Infra.Arquivos.Pagamento.DDAs;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.DDAs;

/// <summary>
/// A DDA file is read by the reader of its declared layout, as the DDA file import reads it.
/// </summary>
public class TestesDaLeituraDoArquivoDeDda
{
    private static string Linha(params (int Coluna, string Texto)[] campos)
    {
        // Blank-filled, so every field not given is spaces.
        var linha = new string(' ', 240).ToCharArray();
        foreach (var (coluna, texto) in campos)
            texto.CopyTo(0, linha, coluna - 1, texto.Length);
        return new string(linha);
    }

    [Fact]
    public void Arquivo_de_dda_do_bradesco_da_a_data_e_a_hora_das_colunas_144_a_157_do_header()
    {
        var arquivo = Path.GetTempFileName();
        try
        {
            // From column 144, the header carries 14122026093000, which is day, month, year, hour,
            // minute and second, giving 14/12/2026 09:30:00.
            File.WriteAllLines(arquivo, new[]
            {
                Linha((1, "23700000"), (18, "212345678000195"), (143, "214122026093000000001089")),
                Linha((1, "23799999"), (18, "000000000002"))
            });
            var dda = new DdaArquivo { LayoutDePagamento = "DDA_BRADESCO240" };

            dda.LeiaArquivoDeDda(arquivo);

            Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 0), dda.DataDoArquivo);
        }
        finally
        {
            File.Delete(arquivo);
        }
    }
}
