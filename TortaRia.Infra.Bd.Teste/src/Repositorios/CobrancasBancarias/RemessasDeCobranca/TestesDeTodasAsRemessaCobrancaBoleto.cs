/*
 * Integration tests for the repository that links collection remittances to bank slips, run
 * against a test database. Each test first calls Preparar, which empties the link, slip and
 * remittance tables, seeds two remittances and the slips, reads them back by description or
 * our-number, and by default inserts link rows. The test then calls one repository method and
 * checks the outcome by querying the tables through the test database helper. The xUnit collection
 * attribute keeps these tests from running in parallel with the other tests in that collection.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RemessasDeCobranca;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsRemessaCobrancaBoleto
{
    /// <summary>
    /// The link table between remittances and slips; Preparar clears it first and Incluir,
    /// Atualizar and Remover are checked against it.
    /// </summary>
    private const string Tabela = "IV_IB_RemittanceBillOfExchange";
    private const string TabelaRemessa = "IV_IB_Remittance";
    private const string TabelaBoleto = "IV_IB_BillOfExchange";
    /// <summary>
    /// These descriptions and our-numbers are the lookup keys Preparar uses to find the seeded
    /// rows, so they must match values present in the seed data.
    /// </summary>
    private const string DescricaoDaRemessaAberta = "remessa-001.txt";
    private const string DescricaoDaRemessaProcessada = "remessa-002.txt";
    private const string NossoNumeroDoBoletoAberto = "10001";
    private const string NossoNumeroDoBoletoProcessado = "10002";
    private readonly ITodasAsRemessaCobrancaBoleto _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Every helper call gets this database name, so seeding and verification hit the same database
    /// the tests expect the repository to use.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsRemessaCobrancaBoleto(TesteFixture fixture)
    {
        // GetRequiredService throws if a service is not registered in the fixture's provider, so a
        // missing registration fails the constructor, not a later assertion.
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsRemessaCobrancaBoleto>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_boletos_da_remessa_com_dados_completos()
    {
        // Only the open remittance, its slip and its seeded link are needed; the processed ones
        // are discarded.
        var (remessaAberta, _, boletoAberto, _, vinculoAberto) = Preparar();
        var itens = _repositorio.ObterPor(remessaAberta.Codigo);

        var itemObtido = Assert.Single(itens);

        ValidarRemessaCobrancaBoleto(remessaAberta, boletoAberto, vinculoAberto, itemObtido);
    }

    [Fact]
    public void Deve_obter_boleto_vinculado_a_remessa_aberta()
    {
        var (_, _, boletoAberto, boletoProcessado, _) = Preparar();

        // Both slips are passed, but only the one linked to the open remittance is expected back;
        // the second argument is passed unchanged.
        var itens = _repositorio.ObterPorRemessaAberta([boletoAberto.Codigo, boletoProcessado.Codigo], 1);

        var itemObtido = Assert.Single(itens);

        Assert.Equal(boletoAberto.Codigo, itemObtido.BoletoId);
    }

    [Fact]
    public void Deve_incluir_boletos_da_remessa()
    {
        // Links are not seeded here, so the only link row for the open remittance is the one
        // Incluir writes, and ObterPor finds exactly that row.
        var dados = Preparar(false);
        var itens = new List<RemessaCobrancaBoleto>
        {
            new()
            {
                RemessaId = dados.RemessaAberta.Codigo,
                BoletoId = dados.BoletoAberto.Codigo,
                BoletoVencimento = new DateTime(2026, 9, 10),
                BoletoParcelaValor = 100M
            }
        };

        _repositorio.Incluir(itens);

        var itemInserido = _banco.ObterPor<RemessaCobrancaBoleto>(x =>
            x.RemessaId == dados.RemessaAberta.Codigo, _bancoDoAddon);

        Assert.NotNull(itemInserido);
        Assert.Equal(dados.BoletoAberto.Codigo, itemInserido.BoletoId);
    }

    [Fact]
    public void Deve_atualizar_boletos_da_remessa()
    {
        var dados = Preparar();
        var itemAtual = _banco.ObterPor<RemessaCobrancaBoleto>(x =>
            x.RemessaId == dados.RemessaAberta.Codigo, _bancoDoAddon);
        // The status is changed on the row read from the database and saved; reading again proves
        // the change was persisted, not just held in memory.
        itemAtual.CancelarBoletoStatus = 2;

        _repositorio.Atualizar([itemAtual]);

        var itemAtualizado = _banco.ObterPor<RemessaCobrancaBoleto>(x =>
            x.RemessaId == dados.RemessaAberta.Codigo, _bancoDoAddon);

        Assert.Equal(2, itemAtualizado.CancelarBoletoStatus);
    }

    [Fact]
    public void Deve_remover_boletos_informados()
    {
        var dados = Preparar();
        // All link rows are loaded and filtered in memory to the open remittance's, then passed as
        // entities to the entity-list overload of Remover.
        var itensParaRemover = _banco.ObterTodos<RemessaCobrancaBoleto>(_bancoDoAddon)
            .Where(x => x.RemessaId == dados.RemessaAberta.Codigo)
            .ToList();

        _repositorio.Remover(itensParaRemover);

        Assert.Empty(_banco.ObterTodos<RemessaCobrancaBoleto>(_bancoDoAddon)
            .Where(x => x.RemessaId == dados.RemessaAberta.Codigo));
    }

    [Fact]
    public void Deve_remover_boletos_pela_remessa()
    {
        var dados = Preparar();

        // This overload deletes by remittance code; the assertion only checks that the open
        // remittance has no links left.
        _repositorio.Remover(dados.RemessaAberta.Codigo);

        Assert.Empty(_banco.ObterTodos<RemessaCobrancaBoleto>(_bancoDoAddon)
            .Where(x => x.RemessaId == dados.RemessaAberta.Codigo));
    }

    [Fact]
    public void Deve_remover_boletos_pelos_ids()
    {
        var dados = Preparar();
        // Ids from both remittances are gathered so the id-list overload of Remover must delete
        // links across more than one remittance.
        var ids = _banco.ObterTodos<RemessaCobrancaBoleto>(_bancoDoAddon)
            .Where(x => x.RemessaId == dados.RemessaAberta.Codigo ||
                        x.RemessaId == dados.RemessaProcessada.Codigo)
            .Select(x => x.Id)
            .ToList();

        _repositorio.Remover(ids);

        Assert.Empty(_banco.ObterTodos<RemessaCobrancaBoleto>(_bancoDoAddon)
            .Where(x => ids.Contains(x.Id)));
    }

    /// <summary>
    /// Fields from the link table are checked against the seeded dictionary, while slip and
    /// remittance fields are checked against the seeded entities. The dictionary holds boxed
    /// values, so each cast must match the stored type exactly or unboxing throws.
    /// </summary>
    private void ValidarRemessaCobrancaBoleto(RemessaCobranca remessaEsperada,
        BoletoDeCobranca boletoEsperado, Dictionary<string, object> vinculoEsperado,
        RemessaCobrancaBoleto boletoDoBanco)
    {
        Assert.True(boletoDoBanco.Id > 0);
        Assert.Equal(remessaEsperada.Codigo, boletoDoBanco.RemessaId);
        Assert.Equal(boletoEsperado.Codigo, boletoDoBanco.BoletoId);
        Assert.Equal((int)vinculoEsperado["CancelBoeStatus"], boletoDoBanco.CancelarBoletoStatus);
        // The raw status integer is also compared through its enum form, checking that both
        // properties reflect the same stored value.
        Assert.Equal((StatusDeBoletoEnum)(int)vinculoEsperado["CancelBoeStatus"], boletoDoBanco.CancelarBoletoStatusEnum);
        Assert.Equal((DateTime)vinculoEsperado["BoeDueDate"], boletoDoBanco.BoletoVencimento);
        Assert.Equal((decimal)vinculoEsperado["BoeInstallmentValue"], boletoDoBanco.BoletoParcelaValor);
        Assert.Equal((decimal)vinculoEsperado["DescontoComissionadoValor"],
            boletoDoBanco.DescontoComissionadoValor);
        Assert.Equal((decimal)vinculoEsperado["DescontoComissionadoPercentual"],
            boletoDoBanco.DescontoComissionadoPercentual);
        // DataVencimento is expected to equal the link's due date, the same value checked for
        // BoletoVencimento above.
        Assert.Equal((DateTime)vinculoEsperado["BoeDueDate"], boletoDoBanco.DataVencimento);
        Assert.Equal(boletoEsperado.Status, boletoDoBanco.BoletoStatus);
        Assert.Equal(boletoEsperado.Situacao, boletoDoBanco.Situacao);
        Assert.Equal(boletoEsperado.DataGeracaoBoleto, boletoDoBanco.DataCriacao);
        Assert.Equal(boletoEsperado.ValorDaParcela, boletoDoBanco.ValorParcela);
        Assert.Equal(boletoEsperado.NossoNumero, boletoDoBanco.NossoNumero);
        Assert.Equal(boletoEsperado.DataDocumento, boletoDoBanco.DataDocumento);
        Assert.Equal(boletoEsperado.EmpresaId, boletoDoBanco.EmpresaId);
        Assert.Equal(boletoEsperado.TipoDeDocumento, boletoDoBanco.TipoDeDocumento);
        Assert.Equal(boletoEsperado.DocumentoId, boletoDoBanco.DocumentoId);
        Assert.Equal(boletoEsperado.SerialDaNf, boletoDoBanco.SerialNota);
        Assert.Equal(boletoEsperado.ParcelaId, boletoDoBanco.ParcelaId);
        Assert.Equal(boletoEsperado.ParceiroCodigo, boletoDoBanco.ParceiroCodigo);
        Assert.Equal(boletoEsperado.ParceiroNome, boletoDoBanco.ParceiroNome);
        Assert.Equal(boletoEsperado.LinhaDigitavel, boletoDoBanco.LinhaDigitavel);
        Assert.Equal(boletoEsperado.DataDeEnvio, boletoDoBanco.DataEnvio);
        Assert.Equal(boletoEsperado.ModalidadeId, boletoDoBanco.ModalidadeId);
        Assert.Equal(boletoEsperado.Uf, boletoDoBanco.Uf);
        Assert.Equal(boletoEsperado.ParcelasAgrupadas, boletoDoBanco.ParcelasAgrupadas);
        Assert.Equal(remessaEsperada.Status, boletoDoBanco.RemessaStatus);
    }

    private DadosPreparados Preparar(bool incluirVinculos = true)
    {
        // Link rows refer to remittance and slip codes, so they are cleared before those tables.
        _banco.LimparTabela(Tabela, _bancoDoAddon);
        _banco.LimparTabela(TabelaBoleto, _bancoDoAddon);
        _banco.LimparTabela(TabelaRemessa, _bancoDoAddon);

        // Only the first two seed remittances are inserted; they must include both descriptions
        // looked up below.
        var remessas = DadosDeRemessaCobrancaParaTeste.ObterRemessasParaTeste()
            .Take(2)
            .ToList();

        _banco.Inserir(TabelaRemessa, remessas, _bancoDoAddon);
        _banco.Inserir(TabelaBoleto, DadosDeRemessaCobrancaBoletoParaTeste.ObterBoletosParaTeste(), _bancoDoAddon);

        // Reading the rows back yields the Codigo values stored in the database, which the link
        // rows below are built with.
        var remessaAberta = _banco.ObterPor<RemessaCobranca>(x =>
            x.Descricao == DescricaoDaRemessaAberta, _bancoDoAddon);
        var remessaProcessada = _banco.ObterPor<RemessaCobranca>(x =>
            x.Descricao == DescricaoDaRemessaProcessada, _bancoDoAddon);
        var boletoAberto = _banco.ObterPor<BoletoDeCobranca>(x =>
            x.NossoNumero == NossoNumeroDoBoletoAberto, _bancoDoAddon);
        var boletoProcessado = _banco.ObterPor<BoletoDeCobranca>(x =>
            x.NossoNumero == NossoNumeroDoBoletoProcessado, _bancoDoAddon);

        // Stays null when links are not seeded; the only caller that skips them never reads this
        // value.
        Dictionary<string, object>? vinculoAberto = null;

        if (incluirVinculos)
        {
            var vinculos = DadosDeRemessaCobrancaBoletoParaTeste.ObterVinculosDeBoletosParaTeste(
                remessaAberta.Codigo,
                boletoAberto.Codigo,
                remessaProcessada.Codigo,
                boletoProcessado.Codigo);

            // The first link is taken as the open remittance's link, relying on the seed data
            // listing it first.
            vinculoAberto = vinculos[0];

            _banco.Inserir(Tabela, vinculos, _bancoDoAddon);
        }

        return new DadosPreparados(
            remessaAberta,
            remessaProcessada,
            boletoAberto,
            boletoProcessado,
            vinculoAberto);
    }

    /// <summary>
    /// Bundles the seeded rows so tests can take them by name or by positional deconstruction.
    /// </summary>
    private sealed record DadosPreparados(
        RemessaCobranca RemessaAberta,
        RemessaCobranca RemessaProcessada,
        BoletoDeCobranca BoletoAberto,
        BoletoDeCobranca BoletoProcessado,
        Dictionary<string, object> VinculoAberto);
}
