/*
 * Checks the wallet repository against the "@DRARORIO_IB_CARTEIRA" table through two read paths.
 * ObterTodos returns every row. The ObterPor search comes from the list-selection interface and is
 * reached by casting the repository. Most tests call Preparar to wipe the table and insert the two
 * seeded wallets, then compare the results with the DadosPrimeiraCarteira and DadosSegundaCarteira
 * builders. The empty-table test skips seeding. It relies on each test clearing the table itself,
 * since a new instance is built per test and the collection keeps other classes sharing the tables
 * from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao.B1Bank;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsCarteiraB1Bank
{
    private const string Tabela = "@DRARORIO_IB_CARTEIRA";
    private const string CodigoDaPrimeiraCarteira = "CARTEIRA-1";
    private const string CodigoDaSegundaCarteira = "CARTEIRA-2";
    /// <summary>
    /// "Banco Dois" is only part of the second seed's description "Carteira Banco Dois". The search
    /// test passes only if the repository matches on part of the text, not on the whole value.
    /// </summary>
    private const string DescricaoDaSegundaCarteira = "Banco Dois";
    /// <summary>
    /// "Carteira Banco" appears in both seeded descriptions, so on its own it matches two wallets.
    /// The condition test needs this to show that the filter narrows the result.
    /// </summary>
    private const string DescricaoParcialCarteiraBanco = "Carteira Banco";
    private const string DescricaoInexistente = "Carteira inexistente";
    private readonly ITodosOsCarteiraB1Bank _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDeTodosOsCarteiraB1Bank(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsCarteiraB1Bank>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_todas_as_carteiras()
    {
        Preparar();

        var carteiras = _repositorio.ObterTodos();

        // The seed must contain exactly two wallets. Single then throws if a code is missing or
        // appears twice.
        Assert.Equal(2, carteiras.Count);
        ValidarCarteiraB1Bank(CodigoDaPrimeiraCarteira, carteiras.Single(x => x.Codigo == CodigoDaPrimeiraCarteira));
        ValidarCarteiraB1Bank(CodigoDaSegundaCarteira, carteiras.Single(x => x.Codigo == CodigoDaSegundaCarteira));
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_nao_houver_carteiras()
    {
        // The table is cleared but nothing is inserted. The repository must then return an empty
        // collection rather than null or an error.
        _banco.LimparTabela(Tabela);

        var carteiras = _repositorio.ObterTodos();

        Assert.Empty(carteiras);
    }

    [Fact]
    public void Deve_obter_carteira_pelo_campo_de_pesquisa()
    {
        Preparar();
        // The cast only works if the resolved repository also implements
        // ITodasListaDeSelecao<CarteiraB1Bank>. Otherwise an InvalidCastException fails the test
        // before any query runs.
        var repositorio = (ITodasListaDeSelecao<CarteiraB1Bank>)_repositorio;

        // The first argument names the property to search, and the second is the text to look for
        // in it.
        var carteiras = repositorio.ObterPor("Descricao", DescricaoDaSegundaCarteira);

        Assert.Single(carteiras);
        Assert.Equal(CodigoDaSegundaCarteira, carteiras.First().Codigo);
    }

    [Fact]
    public void Deve_combinar_campo_de_pesquisa_com_condicao()
    {
        Preparar();
        var repositorio = (ITodasListaDeSelecao<CarteiraB1Bank>)_repositorio;
        // Worked case: "Carteira Banco" matches both seeded wallets, and FilialId Igual 1 keeps
        // only CARTEIRA-1 (FilialId 1) and drops CARTEIRA-2 (FilialId 2). The result is one
        // wallet.
        var condicoes = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                // nameof keeps the property name in step with CarteiraB1Bank if the property is
                // renamed.
                Propriedade = nameof(CarteiraB1Bank.FilialId),
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = 1
            }
        };

        var carteiras = repositorio.ObterPor("Descricao", DescricaoParcialCarteiraBanco, condicoes);

        Assert.Single(carteiras);
        Assert.Equal(CodigoDaPrimeiraCarteira, carteiras.First().Codigo);
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_pesquisa_nao_encontrar_carteira()
    {
        Preparar();
        var repositorio = (ITodasListaDeSelecao<CarteiraB1Bank>)_repositorio;

        // A search with no match must give an empty collection, not an exception.
        var carteiras = repositorio.ObterPor("Descricao", DescricaoInexistente);

        Assert.Empty(carteiras);
    }

    /// <summary>
    /// Any code other than CodigoDaPrimeiraCarteira is checked against the second wallet's data.
    /// Callers must pass only the two seeded codes. Each property is compared on its own, so a
    /// mismatch fails on the first property that differs.
    /// </summary>
    private void ValidarCarteiraB1Bank(string codigo, CarteiraB1Bank carteira)
    {
        var esperada = codigo == CodigoDaPrimeiraCarteira ? DadosPrimeiraCarteira() : DadosSegundaCarteira();

        Assert.Equal(esperada.Codigo, carteira.Codigo);
        Assert.Equal(esperada.DataCriacao, carteira.DataCriacao);
        Assert.Equal(esperada.Descricao, carteira.Descricao);
        Assert.Equal(esperada.Tipo, carteira.Tipo);
        Assert.Equal(esperada.Convenio, carteira.Convenio);
        Assert.Equal(esperada.DiretorioRemessa, carteira.DiretorioRemessa);
        Assert.Equal(esperada.DiretorioRetorno, carteira.DiretorioRetorno);
        Assert.Equal(esperada.LayoutRemessa, carteira.LayoutRemessa);
        Assert.Equal(esperada.LayoutRetorno, carteira.LayoutRetorno);
        Assert.Equal(esperada.InstrucaoCaixa, carteira.InstrucaoCaixa);
        Assert.Equal(esperada.SeqRemessa, carteira.SeqRemessa);
        Assert.Equal(esperada.NomeArquivo, carteira.NomeArquivo);
        Assert.Equal(esperada.ComplArquivo, carteira.ComplArquivo);
        Assert.Equal(esperada.FilialId, carteira.FilialId);
        Assert.Equal(esperada.CodigoBanco, carteira.CodigoBanco);
        Assert.Equal(esperada.Agencia, carteira.Agencia);
        Assert.Equal(esperada.Conta, carteira.Conta);
        Assert.Equal(esperada.NumeroCarteira, carteira.NumeroCarteira);
        Assert.Equal(esperada.BancoGeraNossoNumero, carteira.BancoGeraNossoNumero);
        Assert.Equal(esperada.NossoNumeroIni, carteira.NossoNumeroIni);
        Assert.Equal(esperada.NossoNumeroFim, carteira.NossoNumeroFim);
        Assert.Equal(esperada.UltimoNossoNumero, carteira.UltimoNossoNumero);
        Assert.Equal(esperada.ContaContabilBanco, carteira.ContaContabilBanco);
        Assert.Equal(esperada.ContaContabilDespesas, carteira.ContaContabilDespesas);
        Assert.Equal(esperada.BaixaNaContaBanco, carteira.BaixaNaContaBanco);
        Assert.Equal(esperada.ContaContabilBaixa, carteira.ContaContabilBaixa);
        Assert.Equal(esperada.ContaContabilDesconto, carteira.ContaContabilDesconto);
        Assert.Equal(esperada.ContaContabilTaxas, carteira.ContaContabilTaxas);
        Assert.Equal(esperada.TipoDataBaixa, carteira.TipoDataBaixa);
        Assert.Equal(esperada.BancoEmiteBoleto, carteira.BancoEmiteBoleto);
        Assert.Equal(esperada.Layout, carteira.Layout);
        Assert.Equal(esperada.SomaTaxa, carteira.SomaTaxa);
        Assert.Equal(esperada.TipoEndereco, carteira.TipoEndereco);
        Assert.Equal(esperada.PercDesc, carteira.PercDesc);
        Assert.Equal(esperada.PercJuros, carteira.PercJuros);
        Assert.Equal(esperada.PercMulta, carteira.PercMulta);
        Assert.Equal(esperada.ValorDesconto, carteira.ValorDesconto);
        Assert.Equal(esperada.ValorJuros, carteira.ValorJuros);
        Assert.Equal(esperada.ValorMulta, carteira.ValorMulta);
        Assert.Equal(esperada.DiasParaJuros, carteira.DiasParaJuros);
        Assert.Equal(esperada.DiasParaMulta, carteira.DiasParaMulta);
    }

    /// <summary>
    /// These values must equal the first row that
    /// DadosDeCarteiraB1BankParaTeste.ObterCarteirasParaTeste inserts. Many fields are shared by
    /// both wallets. Code, description, Tipo, Convenio, SeqRemessa, FilialId, bank, agency,
    /// account, wallet number and the day counts differ, so a swapped row is caught.
    /// </summary>
    private static CarteiraB1Bank DadosPrimeiraCarteira() =>
        new()
        {
            Codigo = CodigoDaPrimeiraCarteira,
            DataCriacao = new DateTime(2026, 1, 10),
            Descricao = "Carteira Banco Um",
            Tipo = 1,
            Convenio = "CONV-1",
            DiretorioRemessa = "C:\\Remessa",
            DiretorioRetorno = "C:\\Retorno",
            LayoutRemessa = "400",
            LayoutRetorno = "400",
            InstrucaoCaixa = "01",
            SeqRemessa = 10,
            NomeArquivo = "REM",
            ComplArquivo = "TXT",
            FilialId = 1,
            CodigoBanco = "001",
            Agencia = "1234",
            Conta = "12345-6",
            NumeroCarteira = "17",
            BancoGeraNossoNumero = "N",
            NossoNumeroIni = "1",
            NossoNumeroFim = "999999",
            UltimoNossoNumero = "1",
            ContaContabilBanco = "1.01.01.01",
            ContaContabilDespesas = "4.01.01.01",
            BaixaNaContaBanco = "N",
            ContaContabilBaixa = "1.01.02.01",
            ContaContabilDesconto = "4.01.02.01",
            ContaContabilTaxas = "4.01.01.01",
            TipoDataBaixa = 1,
            BancoEmiteBoleto = "N",
            Layout = "400",
            SomaTaxa = "N",
            TipoEndereco = "1",
            PercDesc = 0.00m,
            PercJuros = 0.00m,
            PercMulta = 0.00m,
            ValorDesconto = 0.00m,
            ValorJuros = 0.00m,
            ValorMulta = 0.00m,
            DiasParaJuros = 2,
            DiasParaMulta = 3
        };

    /// <summary>
    /// The second wallet's bank "341" and wallet number "109" match what the layout test expects
    /// for CARTEIRA-2. Changing one seed means checking the other.
    /// </summary>
    private static CarteiraB1Bank DadosSegundaCarteira() =>
        new()
        {
            Codigo = CodigoDaSegundaCarteira,
            DataCriacao = new DateTime(2026, 2, 10),
            Descricao = "Carteira Banco Dois",
            Tipo = 2,
            Convenio = "CONV-2",
            DiretorioRemessa = "C:\\Remessa",
            DiretorioRetorno = "C:\\Retorno",
            LayoutRemessa = "400",
            LayoutRetorno = "400",
            InstrucaoCaixa = "01",
            SeqRemessa = 20,
            NomeArquivo = "REM",
            ComplArquivo = "TXT",
            FilialId = 2,
            CodigoBanco = "341",
            Agencia = "5678",
            Conta = "98765-4",
            NumeroCarteira = "109",
            BancoGeraNossoNumero = "N",
            NossoNumeroIni = "1",
            NossoNumeroFim = "999999",
            UltimoNossoNumero = "1",
            ContaContabilBanco = "1.01.01.01",
            ContaContabilDespesas = "4.01.01.01",
            BaixaNaContaBanco = "N",
            ContaContabilBaixa = "1.01.02.01",
            ContaContabilDesconto = "4.01.02.01",
            ContaContabilTaxas = "4.01.01.01",
            TipoDataBaixa = 1,
            BancoEmiteBoleto = "N",
            Layout = "400",
            SomaTaxa = "N",
            TipoEndereco = "1",
            PercDesc = 0.00m,
            PercJuros = 0.00m,
            PercMulta = 0.00m,
            ValorDesconto = 0.00m,
            ValorJuros = 0.00m,
            ValorMulta = 0.00m,
            DiasParaJuros = 4,
            DiasParaMulta = 5
        };

    /// <summary>
    /// The table is cleared before inserting, so repeated runs never add duplicate rows. Duplicates
    /// would break the count of two and the Single lookups.
    /// </summary>
    private void Preparar()
    {
        _banco.LimparTabela(Tabela);
        _banco.Inserir(Tabela, DadosDeCarteiraB1BankParaTeste.ObterCarteirasParaTeste());
    }
}
