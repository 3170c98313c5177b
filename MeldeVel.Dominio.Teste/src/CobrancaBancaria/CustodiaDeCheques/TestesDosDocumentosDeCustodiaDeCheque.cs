using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cheque;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.CustodiaDeCheques;

/// <summary>
/// The custody remittance is written from one document a cheque; BeldeLor's cheque processor
/// computes the first line's digits from the cheque's own bank, agency and account.
/// </summary>
public class TestesDosDocumentosDeCustodiaDeCheque
{
    [Fact]
    public void O_documento_do_cheque_leva_o_banco_a_agencia_e_a_conta_do_cheque()
    {
        var parceiros = new Mock<IServicoDeParceiro>();
        parceiros.Setup(p => p.ObterPorCodigos(It.IsAny<List<string>>())).Returns(new List<Parceiro>());
        var servico = new ServicoCustodiaCheque(null, null, null, null, null, null, null, null, parceiros.Object, null, null, null, null, null);
        var cheque = new CustodiaDeCheque { NumeroCheque = 100201, NumeroBanco = "237", Agencia = "1234", Conta = "56789-0", CodigoParceiro = "C0001" };

        var documentos = servico.ObterDocumentosDeCobranca(null, Mock.Of<IContaCorrenteCobranca>(c => c.BancoNumero == "001"), new List<CustodiaDeCheque> { cheque });
        new BeldeLorProcessarCheque().CalcularBoleto(documentos);

        Assert.Equal(3, documentos[0].ChequeC1);
        Assert.Equal(2, documentos[0].ChequeC2);
    }
}
