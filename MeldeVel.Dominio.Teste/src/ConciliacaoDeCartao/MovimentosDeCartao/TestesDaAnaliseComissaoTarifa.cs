/*
 * Builds ServicoDeMovimentoDeCartao with a loose mock for every constructor parameter and feeds it
 * one card movement and its contract's product. It then checks the single commission-analysis row,
 * including the contracted fee and the difference from the acquirer's fee. The movement and the
 * product match on contract 1 and product code VIS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoDeCartao.MovimentosDeCartao;

/// <summary>
/// The commission and fee analysis (Análise de Comissões): each card movement found is one row, with
/// the fee its contract's product sets beside the one the acquirer charged.
/// </summary>
public class TestesDaAnaliseComissaoTarifa
{
    [Fact]
    public void Cada_movimento_e_uma_linha_com_a_taxa_contratada_do_produto()
    {
        // Every collaborator of the service is a loose mock; the ones the analysis reads are set up below.
        var mocks = new Dictionary<Type, Mock>();
        // Single throws if the service has no public constructor or has more than one.
        var construtor = typeof(ServicoDeMovimentoDeCartao).GetConstructors().Single();
        var argumentos = construtor.GetParameters().Select(p =>
        {
            // Each mock is kept by parameter type so the setups below can cast it back and
            // configure it before the service is constructed.
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray();
        ((Mock<ITodosMovimentoDeCartao>)mocks[typeof(ITodosMovimentoDeCartao)]).Setup(x => x.ObterPor(It.IsAny<IFiltraMovimentoDeCartao[]>()))
            .Returns(new List<MovimentoDeCartao>
            {
                new() { Id = 7, ContratoCodigo = 1, Produto = "VIS", FilialId = 2, NumeroDeParcelas = 1, ValorDaVenda = 250m, TaxaDeAdministracao = 7.25m }
            });
        ((Mock<ITodosOsProdutosDoContrato>)mocks[typeof(ITodosOsProdutosDoContrato)]).Setup(x => x.ObterTodosPorContrato(It.IsAny<List<int>>()))
            .Returns(new List<ProdutoDoContrato> { new() { Id = 3, CodigoDoContrato = 1, Codigo = "VIS", TaxaDeAdministracao = 2.5m } });
        ((Mock<ITodasAsTaxaParcelamento>)mocks[typeof(ITodasAsTaxaParcelamento)]).Setup(x => x.ObterTodosPorContratos(It.IsAny<List<int>>()))
            .Returns(new List<TaxaParcelamento>());
        // The service is built only after the setups, from the same mock objects that were
        // configured.
        var servico = (ServicoDeMovimentoDeCartao)construtor.Invoke(argumentos);

        // The filter sets only consolidator 008. The mocked repository ignores it and returns the
        // one movement.
        var linha = Assert.Single(servico.ObterAnaliseComissaoTarifa(new FiltroMovimentoDeCartao { ConsolidadorCodigo = "008" }));

        Assert.Equal(7, linha.CodigoMovimento);
        Assert.Equal(2, linha.FilialCodigo);
        // The acquirer's fee is the movement's own TaxaDeAdministracao, 7.25.
        Assert.Equal(7.25m, linha.TaxaAdquirente);
        // The contracted percentage comes from product VIS of contract 1, which is 2.5.
        Assert.Equal(2.5m, linha.PercentualTaxaContratada);
        // Sale of 250 times 2.5 percent gives a contracted value of 6.25.
        Assert.Equal(6.25m, linha.ValorTaxaContratada);
        // Acquirer fee 7.25 minus contracted value 6.25 gives a difference of 1.
        Assert.Equal(1m, linha.DiferencaTaxaContratada);
    }
}
