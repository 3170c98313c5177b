/*
 * Integration tests for ITodaValidacaoGeracaoPrevisaoPagamento run against the database configured
 * in the shared TesteFixture. Most tests resolve the service from the fixture's container and
 * expect an empty validation message for one document, for several documents and for none. One
 * test builds the service by hand with a mocked connection-type setting that reports the opposite
 * of the real database. On SQL Server that call must throw, but on Hana it must succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

/// <summary>
/// Tests in one xUnit collection share the fixture instance and do not run in parallel with each
/// other, so they can use the same database.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodaValidacaoGeracaoPrevisaoPagamento
{
    private readonly TesteFixture _fixture;
    private readonly ITodaValidacaoGeracaoPrevisaoPagamento _todaValidacaoGeracaoPrevisaoPagamento;

    public TesteTodaValidacaoGeracaoPrevisaoPagamento(TesteFixture fixture)
    {
        _fixture = fixture;
        _todaValidacaoGeracaoPrevisaoPagamento = fixture.Provider.GetRequiredService<ITodaValidacaoGeracaoPrevisaoPagamento>()
                                                 ?? throw new Exception("Serviço ITodaValidacaoGeracaoPrevisaoPagamento não encontrados");
    }

    [Fact]
    public void ObterValidacaoPrevisaopagamento_deve_lancar_excecao_apenas_no_sql_server_quando_prefixo_do_parametro_nao_corresponde_ao_tipo_real_de_conexao()
    {
        var dbConnectionString = _fixture.Provider.GetRequiredService<IDbConnectionString>();
        var mockConfiguracoes = new Mock<ITiposDeConexaoComBancoDeDados>();
        // The mock inverts the real connection type: against SQL Server the service is told it is
        // on Hana, and against Hana it is told it is not.
        mockConfiguracoes.Setup(x => x.IsHana()).Returns(dbConnectionString.IsHana == false);

        var servico = new TodaValidacaoGeracaoPrevisaoPagamento(
            _fixture.Provider.GetRequiredService<IControleDeTransacao>(),
            _fixture.Provider.GetRequiredService<IEmpresaLogada>(),
            mockConfiguracoes.Object,
            _fixture.Provider.GetRequiredService<MapeamentoCache>());

        // One id is enough to make the service run its query with a parameter.
        var idsDeDocumento = DadosDeValidacaoGeracaoPrevisaoPagamentoParaTeste.ObterIdsDeDocumentoParaTeste().Take(1).ToList();
        
        // Record.Exception catches whatever the call throws and returns null if nothing is thrown,
        // so both outcomes can be asserted below.
        var exception = Record.Exception(() => servico.ObterValidacaoPrevisaopagamento(idsDeDocumento));
        if (dbConnectionString.IsHana)
        {
            // Nessa situação o parâmetro tem prefixo @ mas o SAP está usando Hana, assim dá certo
            Assert.Null(exception);
        }
        else
        {
            // On SQL Server, a parameter built for the wrong connection type must make the query
            // fail.
            Assert.NotNull(exception);
        }
    }
    
    [Fact]
    public void Deve_obter_mensagem_vazia_ao_validar_geracao_de_previsao_de_um_documento()
    {
        var idsDeDocumento = DadosDeValidacaoGeracaoPrevisaoPagamentoParaTeste.ObterIdsDeDocumentoParaTeste().Take(1).ToList();
        var mensagem = _todaValidacaoGeracaoPrevisaoPagamento.ObterValidacaoPrevisaopagamento(idsDeDocumento);
        // An empty string means the document passed validation and produced no message.
        Assert.Equal(string.Empty, mensagem);
    }
    
    [Fact]
    public void Deve_obter_mensagem_vazia_ao_validar_geracao_de_previsao_de_varios_documentos()
    {
        var idsDeDocumento = DadosDeValidacaoGeracaoPrevisaoPagamentoParaTeste.ObterIdsDeDocumentoParaTeste();
        var mensagem = _todaValidacaoGeracaoPrevisaoPagamento.ObterValidacaoPrevisaopagamento(idsDeDocumento);
        Assert.Equal(string.Empty, mensagem);
    }
    
    [Fact]
    public void Deve_obter_mensagem_vazia_ao_validar_geracao_de_previsao_sem_documentos()
    {
        // An empty id list must still produce an empty message rather than an error.
        var idsDeDocumento = new List<IdDoDocumento>();
        var mensagem = _todaValidacaoGeracaoPrevisaoPagamento.ObterValidacaoPrevisaopagamento(idsDeDocumento);
        Assert.Equal(string.Empty, mensagem);
    }
}
