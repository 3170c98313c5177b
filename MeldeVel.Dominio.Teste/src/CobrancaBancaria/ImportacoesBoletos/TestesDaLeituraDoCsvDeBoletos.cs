using System.Text;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ImportacoesBoletos;

/// <summary>
/// The CSV of slips from other software is read by the import layout, as the import service reads
/// it, in the encoding the file was saved in.
/// </summary>
public class TestesDaLeituraDoCsvDeBoletos
{
    [Fact]
    public void Csv_sem_marca_salvo_em_latin1_mantem_os_acentos_do_nome()
    {
        var campos = typeof(RegistroBoletoImportacaoCsv).GetFields()
            .Select(c => c.Name == nameof(RegistroBoletoImportacaoCsv.NossoNumero) ? "1001" : c.Name == nameof(RegistroBoletoImportacaoCsv.NomeParceiro) ? "Padaria São João" : "");
        var arquivo = Path.GetTempFileName();
        var leiaute = new LayoutLeitorBoletoImportacao();
        try
        {
            File.WriteAllText(arquivo, string.Join(";", campos) + "\r\n", Encoding.Latin1);
            leiaute.LeiaArquivoCsv(arquivo);
        }
        finally
        {
            File.Delete(arquivo);
        }

        Assert.Equal("Padaria São João", Assert.Single(leiaute.BoletosImportacao).NomeParceiro);
    }
}
