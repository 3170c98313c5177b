/*
 * Builds ServicoRenegociacao by reflection, with a loose Moq mock for every constructor parameter.
 * It then sets up an approval rule, one open renegotiation and an empty signature repository, so
 * that approval has something to read. Tests reach any collaborator through Mock<T>(), which looks
 * up the mock made for that parameter type. The approval tests use the shared service; the report
 * test builds a second service over the same mocks, and the instalment test checks which document
 * types are searched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RelatorioRenegociacoes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.Renegociacoes;

/// <summary>
/// Approval of renegotiations: the connected user of the company's rule in force signs the open
/// renegotiations within his limit, and the rule's last signature approves them.
/// </summary>
public class TestesDoServicoRenegociacao
{
    /// <summary>
    /// Keyed by constructor parameter type; asking Mock&lt;T&gt;() for a type the constructor does
    /// not take throws KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<Type, Mock> _mocks = new();
    private readonly Func<ServicoRenegociacao> _novoServico;
    private readonly ServicoRenegociacao _servico;
    private readonly Renegociacao _renegociacao = new() { Codigo = 3, Status = StatusRenegociacaoEnum.Aberta, ValorTotalRenegociado = 800m };

    public TestesDoServicoRenegociacao()
    {
        // Every collaborator of the service is a loose mock; the ones the approval reads are set up below.
        var construtor = typeof(ServicoRenegociacao).GetConstructors().Single();
        var argumentos = construtor.GetParameters().Select(p =>
        {
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            _mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray();
        // Invoking the constructor again reuses the same argument objects, so every service made
        // here shares the mocks and their setups.
        _novoServico = () => (ServicoRenegociacao)construtor.Invoke(argumentos);
        _servico = _novoServico();

        Mock<IUsuarioConectado>().Setup(x => x.UserName).Returns("ana");
        // One signature is needed and ana's limit is 1000, so a single signature by her approves a
        // renegotiation of up to 1000: the default 800 passes and 1200 fails.
        Mock<IServicoDeAdministracaoAprovacaoCobranca>().Setup(x => x.ObterAdmAprovacaoDataVigenciaAtual(It.IsAny<EmpresaLocal>()))
            .Returns(new AdministracaoAprovacaoCobranca
            {
                QuantidadeAssinaturas = 1,
                Linhas = new List<AdministracaoAprovacaoCobrancaLinha> { new() { Usuario = "ana", ValorLimite = 1000m } }
            });
        // The lambda builds a new list on each call, but always around the same _renegociacao, so
        // a value a test changes before acting is seen by the service.
        Mock<ITodasAsRenegociacao>().Setup(x => x.ObterPor(It.IsAny<List<int>>(), StatusRenegociacaoEnum.Aberta))
            .Returns(() => new List<Renegociacao> { _renegociacao });
        Mock<ITodasAsRenegociacao>().Setup(x => x.ObterPor(It.IsAny<List<int>>(), StatusRenegociacaoEnum.EmAndamento))
            .Returns(() => new List<Renegociacao>());
        // ana has signed nothing yet, so her signature is the first and, with one required, also
        // the last.
        Mock<ITodasAsAssinaturasAprovacaoCobranca>().Setup(x => x.ObterPor(It.IsAny<List<string>>(), "ana"))
            .Returns(new List<AssinaturasAprovacaoCobranca>());
        // Crie returns the transaction mock itself, so a transaction created from it is the same
        // loose mock.
        Mock<IControleDeTransacao>().Setup(x => x.Crie()).Returns(Mock<IControleDeTransacao>().Object);
    }

    private Mock<T> Mock<T>() where T : class => (Mock<T>)_mocks[typeof(T)];

    [Fact]
    public void Ultima_assinatura_da_regra_aprova_a_renegociacao_com_o_motivo_no_historico()
    {
        // The passed renegotiation carries only Codigo 3; its status and value come from the
        // repository's _renegociacao.
        _servico.AprovarRenegociacao(new EmpresaLocal(), new List<Renegociacao> { new() { Codigo = 3 } }, "acordo");

        Mock<ITodasAsRenegociacao>().Verify(x => x.Atualizar(It.Is<List<Renegociacao>>(l =>
            l.Single().Status == StatusRenegociacaoEnum.Aprovada && l.Single().QuantidadeAssinaturas == 1)));
        // The signature is keyed by the renegotiation code as text, so 3 becomes "3".
        Mock<ITodasAsAssinaturasAprovacaoCobranca>().Verify(x => x.Adicionar(It.Is<List<AssinaturasAprovacaoCobranca>>(l =>
            l.Single().DocumentoId == "3" && l.Single().Usuario == "ana")));
        Mock<ITodasAsRenegociacaoHistorico>().Verify(x => x.Incluir(It.Is<List<RenegociacaoHistorico>>(l =>
            l.Single().OrigemOcorrenciaEnum == RenegociacaoOrigemOcorrenciaEnum.Aprovacao && l.Single().Ocorrencia.Contains("acordo"))));
    }

    [Fact]
    public void Renegociacao_acima_do_limite_do_usuario_nao_e_aprovada()
    {
        // Raises the value above ana's limit of 1000 from the constructor's rule.
        _renegociacao.ValorTotalRenegociado = 1200m;

        var erro = Assert.Throws<Exception>(() => _servico.AprovarRenegociacao(new EmpresaLocal(), new List<Renegociacao> { new() { Codigo = 3 } }, null));

        Assert.Contains("acima do valor limite", erro.Message);
        // The failure leaves the stored renegotiations unchanged.
        Mock<ITodasAsRenegociacao>().Verify(x => x.Atualizar(It.IsAny<List<Renegociacao>>()), Times.Never);
    }

    [Fact]
    public void Relatorio_gera_um_pdf_por_parceiro_da_empresa_com_o_layout_da_empresa()
    {
        var layout = new RenegociacaoLayoutRelatorio { Relatorio = new byte[] { 7 } };
        // Renegotiations 3 and 4 belong to partner C1 and 5 to C2, all of company 1, which the
        // company service names Matriz.
        var guardadas = new[] { new Renegociacao { Codigo = 3, EmpresaId = 1, CodigoParceiro = "C1" }, new Renegociacao { Codigo = 4, EmpresaId = 1, CodigoParceiro = "C1" }, new Renegociacao { Codigo = 5, EmpresaId = 1, CodigoParceiro = "C2" } };
        Mock<IServicoDeEmpresaLocal>().Setup(x => x.ObterTodas()).Returns(new List<EmpresaLocal> { new() { Codigo = 1, NomeDaEmpresa = "Matriz" } });
        Mock<IServicoDeRenegociacaoParametro>().Setup(x => x.ObterPor(1, false)).Returns(new RenegociacaoParametro { LayoutRelatorio = layout });
        Mock<ITodasAsRenegociacao>().Setup(x => x.ObterPor(It.IsAny<int>())).Returns((int codigo) => guardadas.FirstOrDefault(r => r.Codigo == codigo));
        Mock<ITodasAsRenegociacaoProposta>().Setup(x => x.ObterPor(It.IsAny<int>())).Returns(() => new List<RenegociacaoProposta>());
        Mock<ITodasAsRenegociacaoParcelaRateio>().Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(() => new List<RenegociacaoParcelaRateio>());
        // Each renegotiation's instalment gets DocumentoId 10 plus its id, so instalments 13 and
        // 14 in the first PDF show that it holds 3 and then 4.
        Mock<ITodasAsRenegociacaoParcela>().Setup(x => x.ObterPor(It.IsAny<int>())).Returns((int id) => new List<RenegociacaoParcela> { new() { DocumentoId = 10 + id } });
        var impressos = new List<List<RelatorioRenegociacao>>();
        // Capture.In keeps every list sent to print. The stream matcher requires the company
        // layout's bytes, and the stub echoes the path back, so each report's CaminhoRelatorio is
        // the path the service chose.
        Mock<IImpressaoDeRelatorioRenegociacao>().Setup(x => x.SalvaPdfRelatorioEObterDiretorio(Capture.In(impressos), It.IsAny<string>(), It.Is<System.IO.MemoryStream>(m => m.ToArray().SequenceEqual(layout.Relatorio)), It.IsAny<string>()))
            .Returns((List<RelatorioRenegociacao> _, string caminho, System.IO.MemoryStream _, string _) => caminho);

        // Asked in the order 3, 5, 4, 9: code 9 is not stored, and the others group by partner
        // into C1 with 3 and 4 and C2 with 5.
        var relatorios = _novoServico().GerarESalvaRelatorio(new List<Renegociacao> { new() { Codigo = 3 }, new() { Codigo = 5 }, new() { Codigo = 4 }, new() { Codigo = 9 } });

        Assert.Equal(new[] { "3,4", "5" }, relatorios.Select(r => string.Join(",", r.Renegociacoes.Select(x => x.Codigo))));
        Assert.Equal(new[] { 13, 14 }, impressos[0].Select(r => r.ParcelaRenegociadas.Single().DocumentoId));
        Assert.All(impressos.SelectMany(l => l), r => Assert.Equal("Matriz", r.NomeDaEmpresa));
        // No two partners' PDFs may share a path.
        Assert.Equal(relatorios.Select(r => r.CaminhoRelatorio).Distinct().Count(), relatorios.Count);
    }

    [Fact]
    public void Parcelas_para_renegociar_sem_tipos_de_documento_buscam_todos_os_tipos_da_renegociacao()
    {
        // The ObterPor search gives a type 13 document and the ObterPorLcmEmAberto search a type
        // 30 one; the result must hold both, in that order.
        Mock<IServicoDeDocumentoImpressao>().Setup(x => x.ObterPor(It.IsAny<IEmpresaLocal>(), It.IsAny<FiltroDocumentoImpressao>()))
            .Returns(new List<DocumentoImpressao> { new() { DocumentoId = 101, DocumentoTipo = 13, ParcelaId = 1, ParceiroCodigo = "C1" } });
        Mock<IServicoDeDocumentoImpressao>().Setup(x => x.ObterPorLcmEmAberto(It.IsAny<IEmpresaLocal>(), It.IsAny<FiltroDocumentoImpressao>()))
            .Returns(new List<DocumentoImpressao> { new() { DocumentoId = 7, DocumentoTipo = 30, ParcelaId = 2, ParceiroCodigo = "C1" } });

        var parcelas = _servico.ObterParcelaParaRenegociarPor(new EmpresaLocal(), new FiltroRenegociacaoParcela { CodigoCliente = "C1", FilialId = 1 });

        // With no types in the filter, the ObterPor search is asked for types 13 and 14, for
        // client C1.
        Mock<IServicoDeDocumentoImpressao>().Verify(x => x.ObterPor(It.IsAny<IEmpresaLocal>(), It.Is<FiltroDocumentoImpressao>(f => f.Tipos.SequenceEqual(new[] { 13, 14 }) && f.ParceiroCodigo == "C1")));
        Assert.Equal(new[] { 13, 30 }, parcelas.Select(p => p.TipoDocumento));
    }
}
