/*
 * Checks AprovarDocumentos on payment forecasts, using a ServicoAprovacaoPagamento that
 * CriarServico builds from mocks. The approver has a forecast limit of 1000 on branch 1, contract
 * 5 belongs to branch 1, and forecast 10 already holds one signature; each test varies either how
 * many signatures the model asks for or the forecast's total. The service has to read the forecast
 * back, add a signature row and pass the new count and status to AtualizarSituacaoEAssinaturas,
 * and the tests check both through the two shared mocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.AprovacoesPagamento;

/// <summary>
/// Approval of payment forecasts: an approver of the model in force signs the forecasts of his
/// branches' contracts within his limits, and the last signature the model asks for lets the
/// forecast through as generated.
/// </summary>
public class TestesDoServicoAprovacaoPagamento
{
    private const string Aprovador = "ana";
    /// <summary>
    /// These two mocks are fields because the tests verify calls on them after the service has run.
    /// </summary>
    private readonly Mock<ITodosOsPagamento> _todosOsPagamento = new();
    private readonly Mock<ITodasAsAssinaturasAprovacao> _todasAsAssinaturas = new();
    /// <summary>
    /// The service changes this instance in place and the tests inspect it afterwards; xUnit
    /// creates a new class instance for each test, so a change such as the 1500 total never reaches
    /// another test.
    /// </summary>
    private readonly Pagamento _previsao = new()
    {
        BoletoId = 10, CodigoDoContrato = 5, TotalPagamento = 500m,
        BoletoSituacao = BoletoSituacao.AguardandoAprovacao, QuantidadeAssinaturas = 1
    };

    /// <summary>
    /// assinaturasDoModelo becomes QuantidadeAssinaturaPrevisao; because the forecast already holds
    /// one signature, 2 makes this approval the last one and 3 does not.
    /// </summary>
    private ServicoAprovacaoPagamento CriarServico(int assinaturasDoModelo)
    {
        var administracao = new Mock<IServicoAdministracaoAprovacao>();
        administracao.Setup(x => x.ObterAdmAprovacaoDataAtual()).Returns(new AdministracaoAprovacao
        {
            QuantidadeAssinaturaPrevisao = assinaturasDoModelo,
            Linhas = new List<AdministracaoAprovacaoLinha>
            {
                new()
                {
                    Usuario = Aprovador, TiposDeAprovacoesEnum = TiposDeAprovacoesEnum.Previsao, ValorLimitePrevisao = 1000m,
                    Filiais = new List<AdministracaoAprovacaoLinhaFilial> { new() { FilialCodigo = 1 } }
                }
            }
        });
        // Every contract query returns contract 5 of branch 1, which ties the forecast to the
        // approver's branch.
        var contratos = new Mock<IServicoDoContrato>();
        contratos.Setup(x => x.ObterPor(It.IsAny<IFiltraContratoBancarioDePagamento[]>(), false))
            .Returns(new List<ContratoBancarioDePagamento> { new() { Codigo = 5, CodigoDaFilial = 1 } });
        // Both lookups, by filters and by ids, return the same _previsao object, so a change made
        // after one read shows up in the other.
        _todosOsPagamento.Setup(x => x.ObterPor(It.IsAny<IFiltroPagamento[]>())).Returns(new List<Pagamento> { _previsao });
        _todosOsPagamento.Setup(x => x.ObterPor(It.IsAny<List<long>>())).Returns(new List<Pagamento> { _previsao });
        // The transfer repositories return empty lists, so the forecast is the only candidate
        // document.
        var entreContas = new Mock<ITodasTransferenciaEntreConta>();
        entreContas.Setup(x => x.ObterPor(It.IsAny<IFiltraTransferenciaEntreConta[]>())).Returns(new List<TransferenciaEntreConta>());
        var paraCliente = new Mock<ITodasAsTransferenciaParaCliente>();
        paraCliente.Setup(x => x.ObterPor(It.IsAny<IFiltraTransferenciaParaCliente[]>())).Returns(new List<TransferenciaParaCliente>());
        _todasAsAssinaturas.Setup(x => x.ObterPor(It.IsAny<List<string>>(), Aprovador)).Returns(new List<AssinaturasAprovacao>());
        // Crie returns the mock itself, so the transaction the service opens is the same object
        // and its calls do nothing.
        var transacao = new Mock<IControleDeTransacao>();
        transacao.Setup(x => x.Crie()).Returns(transacao.Object);

        // The arguments follow the order of the service's constructor; the filters the service
        // writes to get SetupAllProperties so that their properties keep the values set.
        return new ServicoAprovacaoPagamento(administracao.Object, new Mock<IServicoDeOrdemDePagamento>().Object, contratos.Object,
            new Mock<IServicoDeParametrosGerais>().Object, new Mock<ITodasFilialUsuario>().Object,
            new Mock<ITodasAsOrdensDePagamento>().Object, _todasAsAssinaturas.Object, new Mock<ITodasOcorrenciasDoPagamento>().Object,
            transacao.Object, new Mock<IFiltraContratoBancarioDePagamentoPorFilial>().SetupAllProperties().Object,
            new Mock<IFiltraOrdemDePagamentoPorStatus>().Object, new Mock<IFiltraOrdemDePagamentosPorCodigos>().Object,
            _todosOsPagamento.Object, entreContas.Object, paraCliente.Object,
            new Mock<IFiltroPagamentoPorSituacao>().SetupAllProperties().Object,
            new Mock<IFiltraTransferenciaEntreContaPorSituacao>().SetupAllProperties().Object,
            new Mock<IFiltraTransferenciaParaClientePorSituacao>().SetupAllProperties().Object);
    }

    /// <summary>
    /// The document is origin PRE with code 10, matching BoletoId 10; the signature row is expected
    /// to carry the origin followed by the number, PRE10.
    /// </summary>
    private static List<DocumentoAprovacaoPagamento> Previsao10() => new() { new() { OrigemPag = "PRE", CodigoChave = 10 } };

    [Fact]
    public void Ultima_assinatura_do_modelo_libera_a_previsao_como_gerada()
    {
        // A model of 2 with one signature already present: this approval brings the count to 2,
        // which equals the model, so the status must become Gerado.
        CriarServico(assinaturasDoModelo: 2).AprovarDocumentos(Previsao10(), Aprovador);

        _todosOsPagamento.Verify(x => x.AtualizarSituacaoEAssinaturas(It.Is<List<Pagamento>>(l =>
            l.Single().BoletoSituacao == BoletoSituacao.Gerado && l.Single().QuantidadeAssinaturas == 2)));
        _todasAsAssinaturas.Verify(x => x.Incluir(It.Is<List<AssinaturasAprovacao>>(l =>
            l.Single().CodigoDocumento == "PRE10" && l.Single().NomeUsuario == Aprovador)));
    }

    [Fact]
    public void Assinatura_antes_da_ultima_mantem_a_previsao_aguardando_aprovacao()
    {
        // With a model of 3 the count rises from 1 to 2, still short of 3, so the forecast stays
        // awaiting approval.
        CriarServico(assinaturasDoModelo: 3).AprovarDocumentos(Previsao10(), Aprovador);

        _todosOsPagamento.Verify(x => x.AtualizarSituacaoEAssinaturas(It.Is<List<Pagamento>>(l =>
            l.Single().BoletoSituacao == BoletoSituacao.AguardandoAprovacao && l.Single().QuantidadeAssinaturas == 2)));
    }

    [Fact]
    public void Previsao_acima_do_limite_do_aprovador_nao_e_aprovada()
    {
        // A total of 1500 exceeds the approver's 1000 limit, so no document qualifies.
        _previsao.TotalPagamento = 1500m;

        var erro = Assert.Throws<Exception>(() => CriarServico(assinaturasDoModelo: 1).AprovarDocumentos(Previsao10(), Aprovador));

        // The service throws rather than returning quietly, and its message must contain Nenhum
        // documento.
        Assert.Contains("Nenhum documento", erro.Message);
        _todosOsPagamento.Verify(x => x.AtualizarSituacaoEAssinaturas(It.IsAny<List<Pagamento>>()), Times.Never);
    }
}
