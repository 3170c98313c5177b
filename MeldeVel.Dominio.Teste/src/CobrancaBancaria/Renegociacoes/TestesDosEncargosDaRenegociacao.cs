using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.Renegociacoes;

/// <summary>
/// Charges of an overdue instalment in a renegotiation: an interest amount typed by the user gives
/// the monthly rate, and the rate gives the amount back.
/// </summary>
public class TestesDosEncargosDaRenegociacao
{
    [Fact]
    public void Juros_digitados_de_um_e_meio_por_cento_ao_mes_voltam_ao_mesmo_valor()
    {
        var mocks = new Dictionary<Type, Mock>();
        var construtor = typeof(ServicoRenegociacao).GetConstructors().Single();
        var servico = (ServicoRenegociacao)construtor.Invoke(construtor.GetParameters().Select(p =>
        {
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray());
        ((Mock<ITodasConfiguracoesGerais>)mocks[typeof(ITodasConfiguracoesGerais)]).Setup(x => x.Obter()).Returns(new ConfiguracaoGeral());
        var parcela = new RenegociacaoParcela { ValorParcela = 1000m, ValorJuros = 15m, QuantidadeDiasAtraso = 30 };

        servico.CalcularPercentuaisEncargosParcela(parcela);
        servico.CalcularValoresEncargosParcela(parcela);

        Assert.Equal(1.5m, parcela.PercentualJuros);
        Assert.Equal(15m, parcela.ValorJuros);
        Assert.Equal(1015m, parcela.ValorTotal);
    }
}
