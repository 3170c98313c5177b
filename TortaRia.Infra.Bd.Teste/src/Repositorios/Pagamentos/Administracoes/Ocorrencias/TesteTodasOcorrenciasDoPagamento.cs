/*
 * Integration tests for the ITodasOcorrenciasDoPagamento repository against its database table.
 * Each test clears the table and seeds rows through the IBancoDeDadosParaTeste helper. It then
 * reads those rows back through the same helper to get the expected values, including the
 * database-assigned Codigo. Finally it calls the repository method under test, or the helper in
 * the last two tests, and compares the results field by field in ValidarOcorrenciaDoPagamento.
 * Because every test wipes and refills the same table, tests must not run at the same time as
 * other tests that touch it.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.Ocorrencias;

/// <summary>
/// xUnit runs tests in the same collection one at a time, which matters because every test here
/// starts by clearing the shared table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasOcorrenciasDoPagamento
{
    /// <summary>
    /// Both dependencies come from the fixture's service provider, so they use whatever database
    /// the fixture configured.
    /// </summary>
    private readonly ITodasOcorrenciasDoPagamento _todasOcorrenciasDoPagamento;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Physical table name passed to the helper's raw LimparTabela and Inserir calls.
    /// </summary>
    private const string TabelaOcorrenciasDoPagamento = "IV_IB_OcorrenciasDoPagamento";

    public TesteTodasOcorrenciasDoPagamento(TesteFixture fixture)
    {
        _todasOcorrenciasDoPagamento = fixture.Provider.GetRequiredService<ITodasOcorrenciasDoPagamento>() ?? throw
            new Exception("Serviço ITodasOcorrenciasDoPagamento não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_todas_as_ocorrencias()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        // The dictionary carries no Codigo, so the expected object is read back after the insert
        // to learn the value the database assigned.
        var dados = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 1);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados);
        var objetoEsperado = _banco.ObterTodos<OcorrenciasDoPagamento>().Single();

        // Act
        var objetos = _todasOcorrenciasDoPagamento.ObterTodas();
        
        // Assert
        Assert.Single(objetos);
        ValidarOcorrenciaDoPagamento(objetoEsperado, objetos.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencias_por_pagamento()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        // The seed and the query use the same key, 100, while the two transfer keys stay at 0, so
        // exactly one row should match.
        var dados = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 100);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados);
        var objetoEsperado = _banco.ObterTodos<OcorrenciasDoPagamento>().Single();

        // Act
        var objetos = _todasOcorrenciasDoPagamento.ObterPorPagamento(100);
        
        // Assert
        Assert.Single(objetos);
        ValidarOcorrenciaDoPagamento(objetoEsperado, objetos.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencias_por_transferencia()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        // Only the transfer key is set (200), so a match must come from that column and not from
        // ChaveBoleto, which is 0.
        var dados = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveTransferencia: 200);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados);
        var objetoEsperado = _banco.ObterTodos<OcorrenciasDoPagamento>().Single();

        // Act
        var objetos = _todasOcorrenciasDoPagamento.ObterPorTransferencia(200);
        
        // Assert
        Assert.Single(objetos);
        ValidarOcorrenciaDoPagamento(objetoEsperado, objetos.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencias_por_transferencia_cliente()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        // Only the client-transfer key is set (300), isolating that lookup column.
        var dados = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveTransferenciaCliente: 300);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados);
        var objetoEsperado = _banco.ObterTodos<OcorrenciasDoPagamento>().Single();

        // Act
        var objetos = _todasOcorrenciasDoPagamento.ObterPorTransferenciaCliente(300);
        
        // Assert
        Assert.Single(objetos);
        ValidarOcorrenciaDoPagamento(objetoEsperado, objetos.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_a_ultima_ocorrencia_por_uma_lista_de_boletosIds()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        // Two rows with identical data for boleto 400 differ only in Codigo. The expected row is
        // the one with the highest Codigo, for example 8 when the inserts receive 7 and 8. Only
        // that row should come back, not both.
        var dados1 = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 400);
        var dados2 = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 400);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados1);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados2);
        var objetosEsperados = _banco.ObterTodos<OcorrenciasDoPagamento>().OrderByDescending(o => o.Codigo)
            .First();

        // Act
        var objetos = _todasOcorrenciasDoPagamento.ObterUltimasOcorrenciaPor([400]);
        
        // Assert
        Assert.Single(objetos);
        ValidarOcorrenciaDoPagamento(objetosEsperados, objetos.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencia_pelo_codigo()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        var dados = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 1);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados);
        var ocorrencia = _banco.ObterTodos<OcorrenciasDoPagamento>().Single();
        
        // Act
        var objeto = _todasOcorrenciasDoPagamento.ObterPor(ocorrencia.Codigo);
        
        // Assert
        Assert.NotNull(objeto);
        ValidarOcorrenciaDoPagamento(ocorrencia, objeto);
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_lista_de_ocorrencias()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        // Built as domain objects because Incluir takes them. Their Codigo is unset until the
        // database assigns it.
        var ocorrencias = new List<OcorrenciasDoPagamento>()
        {
            DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamento(chaveBoleto: 1),
            DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamento(chaveBoleto: 2)
        };

        // Act
        _todasOcorrenciasDoPagamento.Incluir(ocorrencias);
         var ocorrenciasNoBanco = _banco.ObterTodos<OcorrenciasDoPagamento>();
        
        // Assert
        Assert.Equal(2, ocorrenciasNoBanco.Count());
        // Rows are matched by ChaveBoleto rather than by position, so the test does not depend on
        // the order ObterTodos returns them in.
        var primeiraOcorrenciaNoBanco = ocorrenciasNoBanco.Single(o => o.ChaveBoleto == 1);
        var segundaOcorrenciaNoBanco = ocorrenciasNoBanco.Single(o => o.ChaveBoleto == 2);
        
        //Necessário fazer essa atribuição pois o código é autoincremento
        ocorrencias[0].Codigo = primeiraOcorrenciaNoBanco.Codigo;
        ocorrencias[1].Codigo = segundaOcorrenciaNoBanco.Codigo;

        // Codigo was copied above first, because the validator compares Codigo and would otherwise
        // fail on the unset value.
        ValidarOcorrenciaDoPagamento(ocorrencias[0], primeiraOcorrenciaNoBanco);
        ValidarOcorrenciaDoPagamento(ocorrencias[1], segundaOcorrenciaNoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_ocorrencia()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        var dados = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 1);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados);
        var ocorrenciaIncluida = _banco.ObterTodos<OcorrenciasDoPagamento>().Single();
        // Only Ocorrencia changes in memory. Re-reading the row then shows both that Atualizar
        // saved the new text and that it left every other compared field as it was.
        ocorrenciaIncluida.Ocorrencia = "Ocorrência atualizada";

        // Act
        _todasOcorrenciasDoPagamento.Atualizar(ocorrenciaIncluida);
        var ocorrenciaAtualizadaNoBanco =
            _banco.ObterPor<OcorrenciasDoPagamento>(x => x.Codigo == ocorrenciaIncluida.Codigo);

        // Assert
        ValidarOcorrenciaDoPagamento(ocorrenciaIncluida, ocorrenciaAtualizadaNoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_ocorrencia()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        var dados = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 1);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados);
        var ocorrenciaIncluida = _banco.ObterTodos<OcorrenciasDoPagamento>().Single();

        // Act
        _todasOcorrenciasDoPagamento.Remover(ocorrenciaIncluida);
        // The helper's ObterPor returns null when no row matches the predicate, so the assertion
        // below checks that the row was deleted.
        var ocorrenciaNoBanco =
            _banco.ObterPor<OcorrenciasDoPagamento>(x => x.Codigo == ocorrenciaIncluida.Codigo);

        // Assert
        Assert.Null(ocorrenciaNoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_lista_de_ocorrencias_por_codigo()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        var dados1 = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 1);
        var dados2 = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 2);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados1);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados2);
        // All generated codes are collected so Remover receives both rows, and an empty table
        // afterwards shows that every listed code was deleted.
        var codigos = _banco.ObterTodos<OcorrenciasDoPagamento>().Select(o => o.Codigo).ToList();

        // Act
        _todasOcorrenciasDoPagamento.Remover(codigos);
        var ocorrenciasDoBanco =
            _banco.ObterTodos<OcorrenciasDoPagamento>();

        // Assert
        Assert.Empty(ocorrenciasDoBanco);
    }

    /// <summary>
    /// Checks the helper itself rather than the repository: the expected value and the result both
    /// come from ObterTodos on a one-row table.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_ocorrencia_do_banco()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        var dados = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 1);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados);
        var objetoEsperado = _banco.ObterTodos<OcorrenciasDoPagamento>().Single();
        
        // Act
        var objetos = _banco.ObterTodos<OcorrenciasDoPagamento>();
        
        // Assert
        Assert.Single(objetos);
        ValidarOcorrenciaDoPagamento(objetoEsperado, objetos.First());
    }

    /// <summary>
    /// Checks the helper's predicate-based ObterPor against the row that ObterTodos returned.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_ocorrencia_do_banco_por_id()
    {
        // Arrange
        _banco.LimparTabela(TabelaOcorrenciasDoPagamento);
        var dados = DadosDeOcorrenciaDoPagamentoParaTeste.ObterOcorrenciaDoPagamentoParaTeste(chaveBoleto: 1);
        _banco.Inserir(TabelaOcorrenciasDoPagamento, dados);
        var ocorrencia = _banco.ObterTodos<OcorrenciasDoPagamento>().Single();
        
        // Act
        var objeto = _banco.ObterPor<OcorrenciasDoPagamento>(x => x.Codigo == ocorrencia.Codigo);
        
        // Assert
        Assert.NotNull(objeto);
        ValidarOcorrenciaDoPagamento(ocorrencia, objeto);
    }

    /// <summary>
    /// Asserts equality on Codigo, the three keys, Origem, Ocorrencia, UsuarioProcesso,
    /// DataProcesso and both JSON fields. OrigemCombo is not compared. DataProcesso must match
    /// exactly after the value has been stored and read back.
    /// </summary>
    private static void ValidarOcorrenciaDoPagamento(
        OcorrenciasDoPagamento objetoEsperado,
        OcorrenciasDoPagamento objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.ChaveBoleto, objetoDoBanco.ChaveBoleto);
        Assert.Equal(objetoEsperado.Origem, objetoDoBanco.Origem);
        Assert.Equal(objetoEsperado.Ocorrencia, objetoDoBanco.Ocorrencia);
        Assert.Equal(objetoEsperado.UsuarioProcesso, objetoDoBanco.UsuarioProcesso);
        Assert.Equal(objetoEsperado.DataProcesso, objetoDoBanco.DataProcesso);
        Assert.Equal(objetoEsperado.ChaveTransferencia, objetoDoBanco.ChaveTransferencia);
        Assert.Equal(objetoEsperado.ChaveTransferenciaCliente, objetoDoBanco.ChaveTransferenciaCliente);
        Assert.Equal(objetoEsperado.JsonEnviadoNaApi, objetoDoBanco.JsonEnviadoNaApi);
        Assert.Equal(objetoEsperado.JsonRetornoApi, objetoDoBanco.JsonRetornoApi);
    }
}
