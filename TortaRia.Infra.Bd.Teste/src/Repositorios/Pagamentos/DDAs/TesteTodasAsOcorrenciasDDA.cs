/*
 * Integration tests for the DDA occurrence repository. Each test empties the occurrence table
 * through the test database helper and writes through the repository. It then checks the result
 * either by reading the table directly or through the repository's lookup by DDA code.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.DDAs;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.DDAs;

/// <summary>
/// Tests in this xUnit collection share the fixture and do not run in parallel with each other,
/// which the table wipes at the start of each test depend on.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsOcorrenciasDDA
{
    private readonly ITodasAsOcorrenciasDDA _todasAsOcorrenciasDDA;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// This table is emptied before every test, so counts and lookups see only that test's rows.
    /// </summary>
    private const string TabelaOcorrenciasDDA = "IV_IB_OcorrenciasArquivoDDA";


    public TesteTodasAsOcorrenciasDDA(TesteFixture fixture)
    {
        _todasAsOcorrenciasDDA = fixture.Provider.GetRequiredService<ITodasAsOcorrenciasDDA>() ??
                                 throw new Exception("Serviço ITodasAsOcorrenciasDDA não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_ocorrencia_de_dda()
    {
        // Limpar tabela antes do teste
        _banco.LimparTabela(TabelaOcorrenciasDDA);

        // Arrange
        var ocorrenciaDDA = DadosDeOcorrenciasDDAParaTeste.ObterOcorrenciaDDA(1, 1);

        // Act
        _todasAsOcorrenciasDDA.Incluir(ocorrenciaDDA);

        // Assert
        var ocorrenciasInseridas = _banco.ObterTodos<OcorrenciasDDA>()
            .Where(x => x.CodigoDda == 1)
            .ToList();

        Assert.NotEmpty(ocorrenciasInseridas);
    }

    /// <summary>
    /// The count of exactly 2 holds only because the table was cleared first. The two occurrences
    /// are identical, so the repository must store duplicates as separate rows.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_incluir_uma_lista_de_ocorrencias_de_dda()
    {
        // Limpar tabela antes do teste
        _banco.LimparTabela(TabelaOcorrenciasDDA);

        // Arrange
        var ocorrencias = new List<OcorrenciasDDA>
        {
            DadosDeOcorrenciasDDAParaTeste.ObterOcorrenciaDDA(2, 1),
            DadosDeOcorrenciasDDAParaTeste.ObterOcorrenciaDDA(2, 1)
        };

        // Act
        _todasAsOcorrenciasDDA.Incluir(ocorrencias.ToArray());

        // Assert
        var ocorrenciasInseridas = _banco.ObterTodos<OcorrenciasDDA>()
            .Where(x => x.CodigoDda == 2)
            .ToList();

        Assert.Equal(2, ocorrenciasInseridas.Count);
    }

    /// <summary>
    /// This test reads back through the repository itself rather than the helper, and Assert.All
    /// confirms that ObterPor(3) returns no occurrence of another DDA.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_ocorrencias_pelo_codigo_do_dda()
    {
        // Limpar tabela antes do teste
        _banco.LimparTabela(TabelaOcorrenciasDDA);

        // Arrange
        var ocorrencia = DadosDeOcorrenciasDDAParaTeste.ObterOcorrenciaDDA(3, 1);

        // Act
        _todasAsOcorrenciasDDA.Incluir(ocorrencia);

        // Obter as ocorrências pelo código da DDA
        var ocorrenciasDoNaArea = _todasAsOcorrenciasDDA.ObterPor(3);

        // Assert
        Assert.NotEmpty(ocorrenciasDoNaArea);
        Assert.All(ocorrenciasDoNaArea, o => Assert.Equal(3, o.CodigoDda));
    }
}
