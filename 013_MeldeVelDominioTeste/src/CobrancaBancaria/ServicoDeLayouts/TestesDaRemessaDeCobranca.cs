using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// The remittance of a billing contract is written by the generator of its layout, which the
/// remittance factory finds among the generators of every layout.
/// </summary>
public class TestesDaRemessaDeCobranca
{
    [Fact]
    public void O_gerador_da_remessa_e_o_do_layout_do_contrato()
    {
        var gerador = RemessaDeCobranca.ObtenhaInstancia().CrieManipuladorDeArquivo(new BancoBradescoCob400Layout());

        Assert.IsType<RemessaBancoBradescoCob400>(gerador);
    }
}
