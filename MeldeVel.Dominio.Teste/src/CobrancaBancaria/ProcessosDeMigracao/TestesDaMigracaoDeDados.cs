/*
 * Runs a slip migration for one settled B1Bank slip against mocked repositories and a mocked
 * write-off service. It then checks the slip the contract gets, the migration row and the
 * write-off. The migration repository reports no earlier migration, and the write-off lookup
 * returns two instalments of the document, of which only the matching one may be written off.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ProcessosDeMigracao;

/// <summary>
/// The earlier add-on's slips become slips of the contract, with a migration row each; with
/// BaixarBoletoSap the settled ones are written off by a transfer to the process's account.
/// </summary>
public class TestesDaMigracaoDeDados
{
    [Fact]
    public void Boleto_liquidado_migrado_com_baixa_no_sap_vira_boleto_do_contrato_e_e_baixado_na_conta_do_processo()
    {
        // SituacaoBoleto 4 and Origem 2 reappear on the new slip's Situacao and on the migration
        // row; ContaContabil is the transfer account expected in the write-off.
        var processo = new ProcessoDeMigracao { Origem = 2, SituacaoBoleto = 4, BaixarBoletoSap = true, ContaContabil = "1.01.01.02" };
        var contrato = new ContratoBancario { Codigo = 1, EmpresaId = 1, ModalidadeId = 1, EmpresaLocal = new EmpresaLocal() };
        var boleto = new BoletoB1Bank { Codigo = 502, Gerado = "Y", Enviado = "Y", Confirmado = "Y", Liquidado = "Y", NossoNumero = "90000502", TipoDocumento = "13", DocumentoId = 101, ParcelaId = 2, ValorParcela = 750 };
        var parcela = new BaixarContaAReceberParcela { DocumentoId = 101, ParcelaId = 2 };
        var boletos = new List<BoletoDeCobranca>();
        var todosOsBoletos = new Mock<ITodosOsBoletosDeCobranca>();
        // The slips the service includes are gathered here, across every Incluir call.
        todosOsBoletos.Setup(x => x.Incluir(It.IsAny<List<BoletoDeCobranca>>())).Callback<List<BoletoDeCobranca>>(boletos.AddRange);
        var migracoes = new Mock<ITodosOsBoletoMigracao>();
        migracoes.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<BoletoMigracao>());
        var baixa = new Mock<IServicoDeBaixarContaAReceber>();
        // Answers only a filter for document 101 and type 13, matching the slip's DocumentoId and
        // its TipoDocumento "13"; any other filter has no setup.
        baixa.Setup(x => x.ObterParcelasParaBaixar(It.Is<FiltroParcelaParaBaixa>(f => f.DocumentoIds.Single() == 101 && f.Tipos.Single() == 13)))
            .Returns(new List<BaixarContaAReceberParcela> { parcela, new BaixarContaAReceberParcela { DocumentoId = 101, ParcelaId = 1 } });
        baixa.Setup(x => x.Baixar(It.IsAny<BaixarContaAReceber>(), contrato.EmpresaLocal)).Returns(new List<BaixarContaAReceberParcela>());
        var servico = ServicoComMocks.Criar<ServicoDeMigracaoDeDados>(migracoes.Object, todosOsBoletos.Object, baixa.Object,
            Mock.Of<IUsuarioConectado>(u => u.UserName == "manager"));

        servico.Migrar(processo, contrato, new List<BoletoB1Bank> { boleto });

        var migrado = Assert.Single(boletos);
        // The expected values trace back to the inputs: Situacao 4 from the process, ContratoId 1
        // from the contract's Codigo, and the slip's ValorParcela 750 as 750m.
        Assert.Equal(("90000502", StatusDeBoletoEnum.Liquidado, 4, 1, 101, 2, 750m), (migrado.NossoNumero, migrado.StatusEnum, migrado.Situacao, migrado.ContratoId, migrado.DocumentoId, migrado.ParcelaId, migrado.ValorDaParcela));
        migracoes.Verify(x => x.Incluir(It.Is<BoletoMigracao>(m => m.BoletoId == 502 && m.Origem == 2 && m.Usuario == "manager")));
        // Of the two instalments the lookup returned, only instalment 2, the slip's ParcelaId, may
        // be in the write-off. It must go by transfer to the process's account, under the
        // contract's company.
        baixa.Verify(x => x.Baixar(It.Is<BaixarContaAReceber>(b => b.TipoDeBaixaContaAReceberEnum == TipoDeBaixarContaAReceberEnum.Transferencia
            && b.ContaContabilTransf == "1.01.01.02" && b.Parcelas.Single() == parcela), contrato.EmpresaLocal));
    }
}
