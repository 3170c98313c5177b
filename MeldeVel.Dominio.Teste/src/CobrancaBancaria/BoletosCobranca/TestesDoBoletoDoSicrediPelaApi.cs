using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;

/// <summary>
/// A slip registered through Sicredi's API comes back with its typed line, which the calculation
/// formats; the account calculates it again when it prints, as the print job does after the
/// generation.
/// </summary>
public class TestesDoBoletoDoSicrediPelaApi
{
    [Fact]
    public void Boleto_calculado_de_novo_mantem_o_codigo_de_barras()
    {
        var conta = TestesDosDigitosDoBoleto.Conta("748", "748_BOLETO_API", "1");
        var documento = new DocumentoCobranca { NumeroBanco = "748", NossoNumero = "262000011", LinhaDigitavel = "74891121140000101234556789012345678901234567890" };
        var documentos = new List<DocumentoCobranca> { documento };

        conta.CalcularBoleto(documentos);
        var codigoDeBarras = documento.CodigoDeBarras;
        conta.CalcularBoleto(documentos);

        Assert.Equal(codigoDeBarras, documento.CodigoDeBarras);
    }
}
