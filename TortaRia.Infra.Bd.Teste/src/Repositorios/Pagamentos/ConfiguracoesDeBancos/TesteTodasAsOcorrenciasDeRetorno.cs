/*
 * Integration tests for the return-occurrence repository, which is resolved from the shared
 * fixture's service provider. Each test empties the table through the test database helper and
 * seeds or builds occurrences for bank "001", code "00" (plus "01" in one case). It then calls one
 * repository read, write or delete method. Results are checked through the repository's return
 * value or by reading the table back through the helper, and ValidarOcorrenciaDeRetorno does the
 * field-by-field comparison.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Bancos;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ConfiguracoesDeBancos;

/// <summary>
/// Being in this collection makes xUnit run these tests one after another with the other migration
/// and repository tests. That matters because every test here wipes and refills the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsOcorrenciasDeRetorno
{
    private readonly ITodasAsOcorrenciasDeRetorno _todasAsOcorrenciasDeRetorno;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// This table name goes only to the helper, for clearing and for raw inserts; the repository
    /// never receives it.
    /// </summary>
    private const string TabelaOcorrenciasDeRetorno = "IV_IB_OcorrenciasDeRetorno";

    /// <summary>
    /// Both the repository under test and the test database helper come from the fixture's
    /// provider, and GetRequiredService throws if either is not registered.
    /// </summary>
    public TesteTodasAsOcorrenciasDeRetorno(TesteFixture fixture)
    {
        _todasAsOcorrenciasDeRetorno = fixture.Provider.GetRequiredService<ITodasAsOcorrenciasDeRetorno>()
            ?? throw new Exception("Serviço ITodasAsOcorrenciasDeRetorno não encontrados");
        
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();    
    }

    [Fact]
    public void Deve_ser_possivel_obter_todas_as_ocorrencias_de_retorno()
    {
        // Clearing first keeps each test independent of rows left by earlier tests in the shared
        // database.
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        // The row is seeded directly, not through the repository, so ObterTodos is checked against
        // data it did not write itself.
        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));
        var ocorrencias = _todasAsOcorrenciasDeRetorno.ObterTodos();
        
        Assert.NotEmpty(ocorrencias);
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ocorrencias_pelo_codigo_do_banco()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        // The expected object comes from a different builder than the inserted row. The comparison
        // passes only if both builders agree on bank code, code, description, status, situation
        // and layout.
        var ocorrenciaEsperada = DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "00");
        
        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));
        var ocorrenciasDoBanco = _todasAsOcorrenciasDeRetorno.ObterPor("001");
        // Assert.Single checks there is exactly one match and returns it for the field comparison.
        var ocorrenciaDoBanco = Assert.Single(ocorrenciasDoBanco);

        ValidarOcorrenciaDeRetorno(ocorrenciaEsperada, ocorrenciaDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencia_pelo_codigo_do_banco_e_codigo()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        var ocorrenciaEsperada = DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "00");
        
        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));
        // This overload takes bank code and code and returns a single item rather than a list, so
        // it is checked for null before the fields are compared.
        var ocorrenciaDoBanco = _todasAsOcorrenciasDeRetorno.ObterPor("001", "00");
        
        Assert.NotNull(ocorrenciaDoBanco);
        ValidarOcorrenciaDeRetorno(ocorrenciaEsperada, ocorrenciaDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencias_por_uma_lista_de_codigos_de_banco()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        var ocorrenciaEsperada = DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "00");

        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));
        // A one-element collection expression goes to the overload that takes several bank codes.
        // With only bank "001" seeded, exactly one row must come back.
        var ocorrenciasDoBanco = _todasAsOcorrenciasDeRetorno.ObterPor(["001"]);
        var ocorrenciaDoBanco = Assert.Single(ocorrenciasDoBanco);
        
        ValidarOcorrenciaDeRetorno(ocorrenciaEsperada, ocorrenciaDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_ocorrencia_de_retorno()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        var ocorrencia = DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "00");

        // The occurrence is written through the repository and read back through the helper by
        // bank code and code, so the test sees what actually reached the table.
        _todasAsOcorrenciasDeRetorno.Incluir(ocorrencia);
        var ocorrenciaDoBanco = _banco.ObterPor<OcorrenciaDeRetorno>(x =>
            x.CodigoDoBanco == ocorrencia.CodigoDoBanco && x.Codigo == ocorrencia.Codigo);

        Assert.NotNull(ocorrenciaDoBanco);
        ValidarOcorrenciaDeRetorno(ocorrencia, ocorrenciaDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_lista_de_ocorrencias_de_retorno()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        // These two occurrences share a bank and differ only in code. After the bulk insert they
        // are matched by code rather than by position, so the check does not depend on the order
        // ObterTodos returns them in.
        List<OcorrenciaDeRetorno> ocorrencias =
        [
            DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "00"),
            DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "01")
        ];

        _todasAsOcorrenciasDeRetorno.Incluir(ocorrencias);
        var ocorrenciasDoBanco = _banco.ObterTodos<OcorrenciaDeRetorno>();
        
        Assert.Equal(2, ocorrenciasDoBanco.Count);
        ValidarOcorrenciaDeRetorno(ocorrencias[0], ocorrenciasDoBanco.Single(o => o.Codigo == "00"));
        ValidarOcorrenciaDeRetorno(ocorrencias[1], ocorrenciasDoBanco.Single(o => o.Codigo == "01"));
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_ocorrencia_de_retorno()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        var ocorrencia = DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "00");
        
        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));
        // Only the in-memory copy changes here, and the table still holds the seeded value. A
        // matching read-back after Atualizar therefore shows the update reached the table.
        ocorrencia.Descricao = "Descrição atualizada";
        
        _todasAsOcorrenciasDeRetorno.Atualizar(ocorrencia);
        var ocorrenciaDoBanco = _banco.ObterPor<OcorrenciaDeRetorno>(x => 
            x.CodigoDoBanco == ocorrencia.CodigoDoBanco && x.Codigo == ocorrencia.Codigo);
        
        ValidarOcorrenciaDeRetorno(ocorrencia, ocorrenciaDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_ocorrencia_de_retorno()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        var ocorrencia = DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "00");
        
        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));        
        // Removal receives the separately built object, not one read from the table, so the row
        // must be found from the values that object carries.
        _todasAsOcorrenciasDeRetorno.Remover(ocorrencia);
        
        Assert.Empty(_banco.ObterTodos<OcorrenciaDeRetorno>());
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_lista_de_ocorrencias_de_retorno()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        var ocorrencia = DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "00");
        
        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));
        // This is the same removal through the overload that takes a collection, here with one
        // element.
        _todasAsOcorrenciasDeRetorno.Remover([ocorrencia]);
        
        Assert.Empty(_banco.ObterTodos<OcorrenciaDeRetorno>());
    }

    [Fact]
    public void Deve_ser_possivel_remover_ocorrencias_por_codigo_do_banco()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        
        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));
        // Only the bank code is given. With a single "001" row seeded, the table must be empty
        // afterwards.
        _todasAsOcorrenciasDeRetorno.RemoverPor("001");
        
        Assert.Empty(_banco.ObterTodos<OcorrenciaDeRetorno>());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ocorrencia_de_retorno_do_banco()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));
        // This reads through the helper alone, confirming it can see a seeded row, which the other
        // tests rely on for their read-backs.
        var ocorrencia = _banco.ObterTodos<OcorrenciaDeRetorno>();
        
        Assert.NotNull(ocorrencia);
        Assert.NotEmpty(ocorrencia);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencia_de_retorno_do_banco_por_id()
    {
        _banco.LimparTabela(TabelaOcorrenciasDeRetorno);
        var ocorrenciaEsperada = DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetorno("001", "00");
        
        _banco.Inserir(TabelaOcorrenciasDeRetorno, DadosDeOcorrenciaDeRetornoParaTeste.ObterOcorrenciaDeRetornoParaTeste("001", "00"));
        var ocorrenciaDoBanco = _banco.ObterPor<OcorrenciaDeRetorno>(x => x.CodigoDoBanco == "001" && x.Codigo == "00");
        
        Assert.NotNull(ocorrenciaDoBanco);
        ValidarOcorrenciaDeRetorno(ocorrenciaEsperada, ocorrenciaDoBanco);
    }

    /// <summary>
    /// Compares the six fields that identify and describe an occurrence. The explicit type
    /// arguments select the generic Assert.Equal for the two enum types.
    /// </summary>
    private static void ValidarOcorrenciaDeRetorno(OcorrenciaDeRetorno objetoEsperado, OcorrenciaDeRetorno objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.CodigoDoBanco, objetoDoBanco.CodigoDoBanco);
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        Assert.Equal<StatusDoPagamentoEnum>(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal<BoletoSituacao>(objetoEsperado.Situacao, objetoDoBanco.Situacao);
        Assert.Equal(objetoEsperado.Layout, objetoDoBanco.Layout);
    }
}
