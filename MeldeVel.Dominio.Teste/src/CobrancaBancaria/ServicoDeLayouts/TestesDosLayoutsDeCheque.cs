using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240;
using MeldeVel.Infra.Arquivos.Layouts;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// The cheque-custody remittance and return take the layout of the contract's bank among the cheque
/// layouts (remittance 12, return 13, both 14), as the custody tab lists the banks that have one.
/// </summary>
public class TestesDosLayoutsDeCheque
{
    [Fact]
    public void O_layout_de_cheque_do_banco_e_achado_pelos_tipos_de_cheque()
    {
        var layouts = new ServicoCobrancaLayout().ObterPor(new List<int> { 14, 12, 13 }, "001");

        Assert.Contains("001_CHEQUE_CNAB240", layouts.Select(l => l.CodigoDoLayout));
    }

    [Fact]
    public void O_layout_de_cheque_do_itau_tem_processador_para_a_remessa()
    {
        var processador = ProcessadorDeBoleto.ObtenhaInstancia(null).CrieManipuladorDeProcessador(new List<ILayoutBancario> { new BancoItauCobCheque240Layout() });

        Assert.Equal("341_CHEQUE_CNAB240", processador.LayoutBancario.CodigoDoLayout);
    }
}
