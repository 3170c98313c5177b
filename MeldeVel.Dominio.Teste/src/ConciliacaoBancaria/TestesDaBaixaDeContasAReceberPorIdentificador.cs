/*
 * Runs the private identifier-based settlement step of ServicoDeProcessamentoDeExtrato against two
 * statement lines that share an identifier and a value. It then checks that the one open
 * instalment is settled only once. Criar injects the given mocks by type and fills every other
 * constructor parameter with a new loose mock. Executar sets a private field and invokes the
 * private step by name through reflection, so renaming either member breaks the test only at run
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoBancaria;

/// <summary>
/// The reconciliation step that settles open instalments for credit lines matched to a partner by
/// the statement identifier (criterion "value and identifier").
/// </summary>
public class TestesDaBaixaDeContasAReceberPorIdentificador
{
    [Fact]
    public void ParcelaLiquidadaPorUmaLinhaNaoEPagaDeNovoPelaSeguinteDeMesmoValor()
    {
        // Two credit lines of 100 with identifier 123 compete for one instalment whose balance is
        // also 100.
        var linhas = new List<ExtratoProcessamentoLinha> { Linha(1), Linha(2) };
        var processamentoLinhas = new Mock<ITodosOsExtratoProcessamentoLinha>();
        // Lines are returned only for processing id 3, the Id of the ExtratoProcessamento passed
        // to Executar.
        processamentoLinhas.Setup(x => x.ObterTodosPor(3)).Returns(linhas);
        var parceiros = new Mock<IServicoDeParceiro>();
        // Partner C1's statement identifier is 123, the same as both lines, so each line can be
        // matched to it.
        parceiros.Setup(x => x.ObterPor(It.IsAny<FiltroParceiro>()))
            .Returns(new List<Parceiro> { new() { Codigo = "C1", IdentifiacdorExtrato = "123" } });
        var documentos = new Mock<IServicoDeDocumentoImpressao>();
        // A single open instalment, id 9, for partner C1 with a balance of 100, equal to either
        // line's amount.
        documentos.Setup(x => x.ObterPor(It.IsAny<IEmpresaLocal>(), It.IsAny<FiltroDocumentoImpressao>()))
            .Returns(new List<DocumentoImpressao> { new() { ParceiroCodigo = "C1", ParcelaId = 9, SaldoDaParcela = 100m } });
        // The search by ObterPorLcmEmAberto returns an empty list rather than the loose default.
        documentos.Setup(x => x.ObterPorLcmEmAberto(It.IsAny<IEmpresaLocal>(), It.IsAny<FiltroDocumentoImpressao>()))
            .Returns(new List<DocumentoImpressao>());
        var detalhes = new Mock<IDetalhesDaEmpresa>();
        detalhes.Setup(x => x.Obter(It.IsAny<string>())).Returns(new DetalheDaEmpresa());
        var extratosDoSap = new Mock<ITodosOsSboExtratoBancario>();
        // Sequences 1 and 2 on account 1.01 correspond to the lines' CodigoDoExtratoNoSap and
        // ContaContabil.
        extratosDoSap.Setup(x => x.ObterPor(It.IsAny<List<int>>(), It.IsAny<List<string>>())).Returns(new List<ExtratoBancario>
        {
            new() { Sequencia = 1, ContaCodigo = "1.01" }, new() { Sequencia = 2, ContaCodigo = "1.01" }
        });
        var contasAReceber = new Mock<ITodosOsContasAReceberDoSap>();
        // Any lookup by number returns the same receipt record, with NumeroInterno 10 and
        // TransacaoId 20.
        contasAReceber.Setup(x => x.ObterPor(It.IsAny<int>(), null)).Returns(new ContaReceber { NumeroInterno = 10, TransacaoId = 20 });
        var reconciliacoes = new Mock<ITodasAsReconciliacaoExternaSap>();
        // Incluir returns 5 instead of the loose default of 0.
        reconciliacoes.Setup(x => x.Incluir(It.IsAny<ReconciliacaoExternaSap>())).Returns(5);
        // DefaultValue.Mock makes the transaction control return mocks instead of null from its
        // members, so chained calls on them do not throw.
        var servico = Criar(processamentoLinhas.Object, parceiros.Object, documentos.Object, detalhes.Object, extratosDoSap.Object,
            contasAReceber.Object, reconciliacoes.Object, new Mock<IControleDeTransacao> { DefaultValue = DefaultValue.Mock }.Object);

        Executar(servico, new ExtratoProcessamento { Id = 3 });

        // Exactly one receipt may carry instalment 9. A second Incluir would mean the second line
        // of the same value paid the instalment again.
        contasAReceber.Verify(x => x.Incluir(It.Is<ContaReceber>(c => c.Notas.Any(n => n.ParcelaId == 9)), null), Times.Once());
    }

    /// <summary>
    /// Builds a credit line that is identical to the others in date, account, identifier and value,
    /// and differs only in its statement sequence.
    /// </summary>
    private static ExtratoProcessamentoLinha Linha(int sequencia) => new()
    {
        CodigoDoExtratoNoSap = sequencia,
        ContaContabil = "1.01",
        CodigoIdentificadorExtrato = "123",
        ValorLancamento = 100m,
        DataLancamento = new DateTime(2026, 3, 2),
        TipoDeLancamentoEnum = ExtratoTipoLancamentoEnum.LiquidarContasAReceber,
        TipoDeOperacaoEnum = ExtratoTipoOperacaoEnum.Credito,
        CriterioDaConciliacaoEnum = ExtratoCriterioConciliacaoEnum.ValorEIdentificador
    };

    private static void Executar(ServicoDeProcessamentoDeExtrato servico, ExtratoProcessamento processamento)
    {
        // The step runs inside the reconciliation, which first loads the statement's configuration.
        const BindingFlags privado = BindingFlags.Instance | BindingFlags.NonPublic;
        // Puts an empty ExtratoConfiguracao into the private field. If the field is renamed,
        // GetField returns null and the SetValue call throws.
        typeof(ServicoDeProcessamentoDeExtrato).GetField("_extratoConfiguracao", privado).SetValue(servico, new ExtratoConfiguracao());
        // Invokes the private step with the processing and null as arguments. An exception inside
        // the step surfaces wrapped in a TargetInvocationException.
        typeof(ServicoDeProcessamentoDeExtrato)
            .GetMethod("ProcessarBaixaDeContasAReceberEGerarCreditoMovimentoNaoIdentificadoPorIdentificador", privado)
            .Invoke(servico, new object[] { processamento, null });
    }

    /// <summary>
    /// Builds the service through its single public constructor from the dependencies given, in any
    /// order.
    /// </summary>
    private static ServicoDeProcessamentoDeExtrato Criar(params object[] dependencias)
    {
        var construtor = typeof(ServicoDeProcessamentoDeExtrato).GetConstructors().Single();
        // For each parameter, the first supplied dependency assignable to its type is used; an
        // unmatched parameter gets a new loose mock.
        return (ServicoDeProcessamentoDeExtrato)construtor.Invoke(construtor.GetParameters()
            .Select(p => dependencias.FirstOrDefault(p.ParameterType.IsInstanceOfType)
                ?? ((Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))).Object).ToArray());
    }
}
