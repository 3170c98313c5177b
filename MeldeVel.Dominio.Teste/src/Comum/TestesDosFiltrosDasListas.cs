/*
 * Builds each list service with every constructor dependency replaced by a loose Moq mock, then
 * calls its search the way its caller does. Each test verifies that the repository receives the
 * filter objects the service took from its own dependencies. Criar records every mock by parameter
 * type in _mocks and Mock<T> reads them back, so Criar must run before any Mock<T> call in a test.
 * Filters are compared by reference: a filter mock's Object must be an element of the array passed
 * to the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Comum;

/// <summary>
/// The searches that the jobs and lists ask with filters whose lists they leave alone: TortaRia.Servico.API's
/// partner invoices, the automatic payment's open instalments, the webhook's payment contracts and
/// the receivables' invoices.
/// Each is asked as its caller asks it and reaches its repository with the filters it set.
/// </summary>
public class TestesDosFiltrosDasListas
{
    /// <summary>
    /// Holds one mock per constructor parameter type. A service with two parameters of the same
    /// type would keep only the last mock under that key.
    /// </summary>
    private readonly Dictionary<Type, Mock> _mocks = new();

    /// <summary>
    /// Creates T through its single public constructor, giving every parameter a fresh loose mock.
    /// </summary>
    private T Criar<T>()
    {
        // Single throws if T has no public constructor or has more than one.
        var construtor = typeof(T).GetConstructors().Single();
        return (T)construtor.Invoke(construtor.GetParameters().Select(p =>
        {
            // The mock type is built by reflection because the parameter types are known only at
            // run time. Loose mocks return defaults for any member that is not set up.
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            _mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray());
    }

    /// <summary>
    /// Looks up the mock Criar made for T. Asking for a type that was not a constructor parameter
    /// throws KeyNotFoundException.
    /// </summary>
    private Mock<T> Mock<T>() where T : class => (Mock<T>)_mocks[typeof(T)];

    [Fact]
    public void Notas_do_parceiro_sao_buscadas_pelo_parceiro_e_pelo_tipo()
    {
        var servico = Criar<ServicoDocumentoSap>();
        // A null first argument in the setup matches only calls that pass null there. Any other
        // call gets the loose default instead of the empty list.
        Mock<ITodosOsDocumentosDoSap>().Setup(x => x.ObterPor(null, It.IsAny<IFiltroDocumentoSap[]>())).Returns(new List<DocumentoDoSap>());

        servico.ObterPor(new FiltroDocumentoSap { ParceiroCodigo = "C0001", Tipos = new List<int> { 13 } });

        // Both the partner-code filter and the type filter, which are the very mocks injected into
        // the service, must appear in the array.
        Mock<ITodosOsDocumentosDoSap>().Verify(x => x.ObterPor(null, It.Is<IFiltroDocumentoSap[]>(f =>
            f.Contains(Mock<IFiltroDocumentoSapPorParceiroCodigo>().Object) && f.Contains(Mock<IFiltroDocumentoSapPorTipo>().Object))));
    }

    [Fact]
    public void Parcelas_do_pagamento_automatico_sao_buscadas_pelo_status_de_processamento()
    {
        var servico = Criar<ServicoDeParcela>();
        Mock<ITodasAsParcelas>().Setup(x => x.ObtemAbertaPor(It.IsAny<IFiltroDaParcela[]>())).Returns(new List<Parcela>());

        // Sets both a payment block and a processing status, but only the status filter is
        // verified below.
        servico.ObterPor(new FiltroDaParcela { BloqueioDePagamento = true, StatusProcessamento = new List<StatusProcessamentoEnum> { StatusProcessamentoEnum.NaoProcessado } });

        // Passes when the status filter mock's Object is among the filters handed to
        // ObtemAbertaPor. Other filters in the array do not affect the result.
        Mock<ITodasAsParcelas>().Verify(x => x.ObtemAbertaPor(It.Is<IFiltroDaParcela[]>(f => f.Contains(Mock<IFiltroStatusProcessamento>().Object))));
    }

    [Fact]
    public void Contratos_do_webhook_sao_buscados_pelo_webhook_e_pelo_pagamento_online()
    {
        var servico = Criar<ServicoDoContrato>();
        Mock<ITodosOsContratos>().Setup(x => x.ObterPor(It.IsAny<IFiltraContratoBancarioDePagamento[]>())).Returns(new List<ContratoBancarioDePagamento>());

        servico.ObterPor(new FiltroContratoDePagamento { HabilitarWebHook = true, PagamentoOnlineApi = true });

        // Only the count is checked: two filters, one for each of the two flags set to true.
        Mock<ITodosOsContratos>().Verify(x => x.ObterPor(It.Is<IFiltraContratoBancarioDePagamento[]>(f => f.Length == 2)));
    }

    [Fact]
    public void Contas_a_receber_busca_as_notas_de_saida_uma_vez_com_as_de_entrega_futura()
    {
        var servico = Criar<ServicoDeBaixarContaAReceber>();
        var tiposPedidos = new List<List<int>>();
        // Records the Tipos of each FiltroDocumentoImpressao the service passes, in call order,
        // and answers every query with an empty list.
        Mock<IServicoDeDocumentoImpressao>().Setup(x => x.ObterPor(It.IsAny<IEmpresaLocal>(), It.IsAny<FiltroDocumentoImpressao>()))
            .Callback<IEmpresaLocal, FiltroDocumentoImpressao>((_, f) => tiposPedidos.Add(f.Tipos.ToList())).Returns(new List<DocumentoImpressao>());

        // The types that TortaRia.Web.API's ContasAReceber list asks when none is chosen.
        servico.ObterParcelasParaBaixar(new FiltroParcelaParaBaixa
        {
            EmpresaLocal = new EmpresaLocal { BancoDeDados = "SBO_TESTE" },
            Tipos = new List<int> { (int)ObjetoDeDocumentoEnum.NotaFiscalDeSaida, (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntregaFutura }
        });

        // Only the first recorded query is compared. It must carry the single type 13, not both of
        // the requested types.
        Assert.Equal(new List<int> { 13 }, tiposPedidos.First());
    }
}
