using System;
using System.Collections.Generic;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.DDAs;

/// <summary>
/// The automatic link of DDA slips to open installments by tax id (MeldeVel.UI's Vínculo automático, the
/// service's DDA link pass).
/// </summary>
public class TestesDoVinculoAutomaticoDeDda
{
    /// <summary>
    /// On a contract that links slips billed to third parties, a slip whose assignor and guarantor
    /// are both the supplier is linked once, to one installment, even when a second installment of
    /// the same due date and amount is open.
    /// </summary>
    [Fact]
    public void BoletoDoFornecedorComoCedenteESacadorAvalistaEVinculadoUmaVez()
    {
        var vencimento = new DateTime(2026, 12, 20);
        var contratos = new Mock<IServicoDoContrato>();
        contratos.Setup(x => x.ObterPor(It.IsAny<int[]>(), false))
            .Returns(new List<ContratoBancarioDePagamento> { new() { Codigo = 1, VinculoAutomaticoParaTerceiro = true } });
        var detalhes = new Mock<IDetalhesDaEmpresa>();
        detalhes.Setup(x => x.Obter(null)).Returns(new DetalheDaEmpresa());
        var parceiros = new Mock<ITodosOsParceiros>();
        parceiros.Setup(x => x.ObterSimplesPorCnpj(It.IsAny<List<string>>(), null, false, TipoDeParceiro.Fornecedor))
            .Returns(new List<Parceiro> { new() { Codigo = "F1", CpfCnpj = "45.678.901/0001-75" } });
        var parcelas = new Mock<ITodasAsParcelas>();
        parcelas.Setup(x => x.ObtemAbertaPor(It.IsAny<IFiltroDaParcela[]>())).Returns(() => new List<Parcela>
        {
            new() { NumeroInterno = 10, NumeroDaParcela = 1, CodigoFornecedor = "F1", DataVencimento = vencimento, TotalDoPagamento = 100m },
            new() { NumeroInterno = 11, NumeroDaParcela = 1, CodigoFornecedor = "F1", DataVencimento = vencimento, TotalDoPagamento = 100m }
        });
        var servico = ServicoComMocks.Criar<ServicoDeDda>(contratos.Object, detalhes.Object, parceiros.Object, parcelas.Object);

        var vinculados = servico.MontarListaDeDdaEmAberto(new List<Dda>
        {
            new() { CodigoDoContrato = 1, CedenteNumeroInscricao = "45.678.901/0001-75", SacadorAvalistaNumeroInscricao = "45.678.901/0001-75", VencimentoTitulo = vencimento, ValorNominalTitulo = 100 }
        }, TipoVinculoDdaEnum.VinculoAutomaticoPorIdentificacaoFiscal);

        Assert.Equal(10, Assert.Single(vinculados).DocumentoId);
    }
}
