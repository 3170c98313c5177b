/*
 * Integration tests for the renegotiation-installment repository, run against the
 * IV_IB_RenegociacaoParcela table through the same fixture and database helper as the parameter
 * tests. Preparar clears the table and inserts a fixed seed. The assertions expect that seed to
 * hold three installments: two for renegotiation 1, with serials 1001 and 1002, and one for
 * renegotiation 2, with serial 2001. Query tests check what the repository returns. Write tests
 * instead read rows back through the helper, so the repository is never used to verify itself.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

/// <summary>
/// Shares the collection with the parameter tests, so the two classes never run at the same time.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsRenegociacaoParcela
{
    private const string Tabela = "IV_IB_RenegociacaoParcela";
    private readonly ITodasAsRenegociacaoParcela _repositorio;

    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsRenegociacaoParcela(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsRenegociacaoParcela>();

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<MeldeVel.Dominio.CobrancaBancaria.Empresa.IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_parcelas_pela_renegociacao()
    {
        Preparar();

        var parcelas = _repositorio
            .ObterPor(1);

        // Order matters here: serial 1001 must come before 1002.
        Assert.Equal([1001, 1002], parcelas.Select(x => x.SerialDaNf));
    }

    [Fact]
    public void Deve_obter_parcelas_por_varias_renegociacoes()
    {
        Preparar();

        var total = _repositorio
            .ObterPor([1, 2])
            .Count;

        // Two installments from renegotiation 1 plus one from renegotiation 2 give three.
        Assert.Equal(3, total);
    }

    [Fact]
    public void Deve_obter_parcela_pelo_serial_do_documento()
    {
        Preparar();

        var parcelas = _repositorio.Obter(2001);

        // Serial 2001 appears only once in the seed, so exactly one installment should come back.
        Assert.Single(parcelas);

        // The helper builds the expected row as a dictionary keyed by column name, and
        // ValidarParcela looks up each field by that key. The arguments here therefore have to
        // follow the helper's parameter order, not the entity's property order.
        var esperado = DadosDeRenegociacaoParcelaParaTeste.ObterRenegociacaoParcela(
            2,
            2001,
            300m,
            new DateTime(2026, 1, 3),
            new DateTime(2026, 2, 3),
            "C002",
            2,
            555,
            1,
            7m,
            8m,
            9m,
            10m,
            0.1m,
            0.2m,
            0.3m,
            0.4m,
            "PIX",
            4,
            44,
            "NN2001",
            7,
            "BRL",
            "Beneficiário Final",
            3,
            "Parceiro Dois",
            5,
            315m,
            320m,
            6m,
            "12345678901234567890123456789012345678901234");

        ValidarParcela(esperado, parcelas.First());
    }

    [Fact]
    public void Deve_adicionar_parcelas()
    {
        Limpar();

        var entidade = new RenegociacaoParcela
        {
            RenegociacaoId = 9,
            SerialDaNf = 9001,
            ValorParcela = 90m,
            DataDocumento = new DateTime(2026, 1, 1),
            DataVencimento = new DateTime(2026, 2, 1)
        };

        // Adicionar takes a collection, so the single entity is passed as a one-element list.
        _repositorio.Adicionar([entidade]);

        // The table was only cleared, not seeded, so filtering on RenegociacaoId 9 should leave
        // just the new row.
        var parcelas = _banco.ObterTodos<RenegociacaoParcela>(_bancoDoAddon)
            .Where(x => x.RenegociacaoId == 9);

        Assert.Single(parcelas);
        Assert.Equal(90m, parcelas.First().ValorParcela);
    }

    [Fact]
    public void Deve_atualizar_parcelas()
    {
        Preparar();

        var parcela = _banco.ObterPor<RenegociacaoParcela>(x => x.SerialDaNf == 1001, _bancoDoAddon);
        parcela.ValorParcela = 999m;

        // Atualizar also takes a collection; the entity was read from the table, so it carries its
        // stored Codigo.
        _repositorio.Atualizar([parcela]);

        var parcelaAtualizada = _banco.ObterPor<RenegociacaoParcela>(x => x.SerialDaNf == 1001, _bancoDoAddon);

        Assert.Equal(999m, parcelaAtualizada.ValorParcela);
    }

    [Fact]
    public void Deve_remover_parcelas_pela_renegociacao()
    {
        Preparar();

        // Removes by renegotiation id, not by installment; the second check confirms that
        // renegotiation 2's row is left alone.
        _repositorio.RemoverPor(1);

        var parcelasDaRenegociacao = _banco
            .ObterTodos<RenegociacaoParcela>(_bancoDoAddon)
            .Where(x => x.RenegociacaoId == 1);

        Assert.Empty(parcelasDaRenegociacao);

        var parcelasDaOutraRenegociacao = _banco
            .ObterTodos<RenegociacaoParcela>(_bancoDoAddon)
            .Where(x => x.RenegociacaoId == 2);

        Assert.Single(parcelasDaOutraRenegociacao);
    }

    [Fact]
    public void Deve_remover_as_parcelas_informadas()
    {
        Preparar();

        var paraRemover = _banco.ObterPor<RenegociacaoParcela>(x => x.SerialDaNf == 1001, _bancoDoAddon);

        // This overload receives entities instead of a renegotiation id, and only the given
        // installment should be deleted: three seeded rows minus one leaves two.
        _repositorio.RemoverPor([paraRemover]);

        var removida = _banco
            .ObterTodos<RenegociacaoParcela>(_bancoDoAddon)
            .Where(x => x.SerialDaNf == 1001);

        Assert.Empty(removida);

        var totalRestante = _banco
            .ObterTodos<RenegociacaoParcela>(_bancoDoAddon)
            .Count;

        Assert.Equal(2, totalRestante);
    }

    /// <summary>
    /// Each expected value comes out of the dictionary as object, so Assert.Equal compares boxed
    /// values with Equals, which needs matching types. A stored 300m equals a decimal 300, but an
    /// int 300 would fail.
    /// </summary>
    private void ValidarParcela(
        Dictionary<string, object> esperado
        , RenegociacaoParcela objetoDoBanco)
    {
        // Codigo is generated on insert and isn't in the expected dictionary, so only a positive
        // value is checked.
        Assert.True(objetoDoBanco.Codigo > 0);
        Assert.Equal(esperado["RenegociacaoId"], objetoDoBanco.RenegociacaoId);
        Assert.Equal(esperado["SerialDaNf"], objetoDoBanco.SerialDaNf);
        Assert.Equal(esperado["ValorParcela"], objetoDoBanco.ValorParcela);
        Assert.Equal(esperado["DataDocumento"], objetoDoBanco.DataDocumento);
        Assert.Equal(esperado["DataVencimento"], objetoDoBanco.DataVencimento);
        Assert.Equal(esperado["CodigoParceiro"], objetoDoBanco.CodigoParceiro);
        Assert.Equal(esperado["FilialId"], objetoDoBanco.FilialId);
        Assert.Equal(esperado["NomeParceiro"], objetoDoBanco.NomeParceiro);
        Assert.Equal(esperado["QuantidadeDiasAtraso"], objetoDoBanco.QuantidadeDiasAtraso);
        Assert.Equal(esperado["ValorTotal"], objetoDoBanco.ValorTotal);
        Assert.Equal(esperado["ValorTotalParcela"], objetoDoBanco.ValorTotalParcela);
        Assert.Equal(esperado["ValorImpostoRetido"], objetoDoBanco.ValorImpostoRetido);
        Assert.Equal(esperado["LinhaDigitavel"], objetoDoBanco.LinhaDigitavel);
        Assert.Equal(esperado["TipoDocumento"], objetoDoBanco.TipoDocumento);
        Assert.Equal(esperado["DocumentoId"], objetoDoBanco.DocumentoId);
        Assert.Equal(esperado["ParcelaId"], objetoDoBanco.ParcelaId);
        Assert.Equal(esperado["ValorTaxa"], objetoDoBanco.ValorTaxa);
        Assert.Equal(esperado["ValorMulta"], objetoDoBanco.ValorMulta);
        Assert.Equal(esperado["ValorJuros"], objetoDoBanco.ValorJuros);
        Assert.Equal(esperado["ValorDesconto"], objetoDoBanco.ValorDesconto);
        Assert.Equal(esperado["PercentualTaxa"], objetoDoBanco.PercentualTaxa);
        Assert.Equal(esperado["PercentualMulta"], objetoDoBanco.PercentualMulta);
        Assert.Equal(esperado["PercentualJuros"], objetoDoBanco.PercentualJuros);
        Assert.Equal(esperado["PercentualDesconto"], objetoDoBanco.PercentualDesconto);
        Assert.Equal(esperado["FormaDePagamento"], objetoDoBanco.FormaDePagamento);
        Assert.Equal(esperado["EmpresaId"], objetoDoBanco.EmpresaId);
        Assert.Equal(esperado["ContratoId"], objetoDoBanco.ContratoId);
        Assert.Equal(esperado["NossoNumero"], objetoDoBanco.NossoNumero);
        Assert.Equal(esperado["CodigoVendedor"], objetoDoBanco.CodigoVendedor);
        Assert.Equal(esperado["MoedaCodigo"], objetoDoBanco.MoedaCodigo);
        Assert.Equal(esperado["BeneficiarioFinalNome"], objetoDoBanco.BeneficiarioFinalNome);
    }

    /// <summary>
    /// Clearing first makes the seed's three rows the table's only contents, which the counts in
    /// these tests depend on.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeRenegociacaoParcelaParaTeste.ObterParcelasParaTeste(), _bancoDoAddon);
    }

    private void Limpar() =>
        _banco.LimparTabela(Tabela, _bancoDoAddon);

}
