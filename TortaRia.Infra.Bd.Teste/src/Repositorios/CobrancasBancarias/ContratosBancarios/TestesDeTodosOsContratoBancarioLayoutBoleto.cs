/*
 * Integration tests for the boleto layout repository, which is resolved from the fixture's
 * container rather than built by hand. Every direct read, insert and clear through the test helper
 * passes the addon database name, so the helper's work targets that database. Tests reset the
 * table with Preparar or Limpar, act through the repository, then verify by reading rows back. The
 * batch methods Incluir, Atualizar and Remover each take a list.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsContratoBancarioLayoutBoleto
{
    private const string Tabela = "IV_IB_ContratoBancarioLayoutBoleto";
    private readonly ITodosOsContratoBancarioLayoutBoleto _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Name of the addon database, read once from the container and passed to each helper call.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsContratoBancarioLayoutBoleto(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancarioLayoutBoleto>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_layout_de_boleto_pelo_codigo()
    {
        Preparar();
        // The test takes Codigo from the stored row found by its format name instead of
        // hard-coding it, then looks that code up through the repository.
        var esperado = _banco.ObterPor<ContratoBancarioLayoutBoleto>(x => x.NomeFormato == "PadraoA4", _bancoDoAddon)!;

        var layout = _repositorio.ObterPor(esperado.Codigo);

        Assert.Equal(esperado.Codigo, layout.Codigo);
        // 10 and the other expected values are those of the seed row named PadraoA4.
        Assert.Equal(10, layout.ContratoCodigo);
        Assert.Equal("PadraoA4", layout.NomeFormato);
        Assert.Equal("Boleto A4", layout.Descricao);
        Assert.Equal([1, 2, 3], layout.Formato);
    }

    [Fact]
    public void Deve_obter_layout_de_boleto_pelo_nome()
    {
        Preparar();

        // Relies on a seed row named Carne whose description is Carnê.
        var layout = _repositorio.ObterPor("Carne");

        Assert.Equal("Carnê", layout.Descricao);
    }

    [Fact]
    public void Deve_obter_layouts_de_boleto_pelo_contrato()
    {
        Preparar();

        var layouts = _repositorio.ObterPorContrato(10);

        // Two seed rows belong to contract 10, so adding another seed row for that contract
        // changes this count.
        Assert.Equal(2, layouts.Count);
    }

    [Fact]
    public void Deve_incluir_layouts_de_boleto()
    {
        Limpar();

        _repositorio.Incluir([
            new ContratoBancarioLayoutBoleto
            {
                // No Codigo is set, so the row is found again by its contract code 30, which the
                // emptied table leaves unique.
                ContratoCodigo = 30,
                NomeFormato = "Novo",
                Descricao = "Novo layout",
                Formato = [1, 2]
            }
        ]);

        var layout = _banco.ObterPor<ContratoBancarioLayoutBoleto>(x => x.ContratoCodigo == 30, _bancoDoAddon)!;
        Assert.Equal("Novo layout", layout.Descricao);
    }

    [Fact]
    public void Deve_atualizar_layouts_de_boleto()
    {
        Preparar();

        var layout = _banco.ObterPor<ContratoBancarioLayoutBoleto>(x => x.NomeFormato == "PadraoCarta", _bancoDoAddon)!;
        layout.Descricao = "Carta atualizada";

        // The row is passed as a one-item list because the update takes a batch.
        _repositorio.Atualizar([layout]);

        var atualizado = _banco.ObterPor<ContratoBancarioLayoutBoleto>(x => x.Codigo == layout.Codigo, _bancoDoAddon)!;
        Assert.Equal("Carta atualizada", atualizado.Descricao);
    }

    [Fact]
    public void Deve_remover_layouts_de_boleto()
    {
        Preparar();

        var layout = _banco.ObterPor<ContratoBancarioLayoutBoleto>(x => x.NomeFormato == "PadraoCarta", _bancoDoAddon)!;

        _repositorio.Remover([layout]);

        // The lookup uses the code read before removal, so a null result means that row is gone.
        Assert.Null(_banco.ObterPor<ContratoBancarioLayoutBoleto>(x => x.Codigo == layout.Codigo, _bancoDoAddon));
    }

    private void Preparar()
    {
        Limpar();
        foreach (var linha in DadosDeContratoBancarioParaTeste.ObterLayoutsDeBoleto())
            _banco.Inserir(Tabela, linha, _bancoDoAddon);
    }

    /// <summary>
    /// Every clear goes to the addon database, matching where Preparar inserts.
    /// </summary>
    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
