using MeldeVel.Dominio.Comum;
using Xunit;

namespace MeldeVel.Dominio.Teste.Comum;

/// <summary>
/// The amount in words that transfers carry (ValorPorExtenso).
/// </summary>
public class TestesDoValorEmExtenso
{
    [Fact]
    public void EscreveReaisECentavosPorExtenso()
    {
        Assert.Equal("mil duzentos e cinquenta reais e cinquenta centavos", ValorEmExtenso.DecimalParaExtenso(1250.50m));
        Assert.Equal("dois milhões e cem reais e um centavo", ValorEmExtenso.DecimalParaExtenso(2000100.01m));
    }
}
