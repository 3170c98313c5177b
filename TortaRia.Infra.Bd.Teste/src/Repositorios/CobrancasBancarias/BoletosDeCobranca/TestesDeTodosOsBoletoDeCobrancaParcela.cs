/*
 * Integration tests for the boleto installment repository. They seed the boleto and installment
 * tables through the shared test database helper, then query or insert through the repository and
 * check the rows. Installments refer to a boleto by its Codigo. So each test first stores a boleto
 * and reads it back by NossoNumero to learn that Codigo, and only then writes installments for it.
 * Both tables are wiped at the start of every test because the collection shares one database.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsBoletoDeCobrancaParcela
{
    /// <summary>
    /// Lookup key for the first fixture boleto; the tests find the stored row by it instead of
    /// assuming its Codigo.
    /// </summary>
    private const string NossoNumeroDoBoleto = "1000019";
    /// <summary>
    /// Document id for the row created in Deve_incluir_parcela, used afterwards to pick that row
    /// out among the fixture installments.
    /// </summary>
    private const int DocumentoIdNovaParcela = 21;
    private const int TipoDocumentoPadrao = 13;

    private readonly ITodosOsBoletoDeCobrancaParcela _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoAddon;

    public TestesDeTodosOsBoletoDeCobrancaParcela(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsBoletoDeCobrancaParcela>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_parcelas_por_boleto()
    {
        Limpar();
        // Only the first fixture boleto and one installment are stored, so exactly one installment
        // exists for the Single check below.
        _banco.Inserir("IV_IB_BillOfExchange", DadosDeBoletosDeCobrancaParaTeste.ObterBoletos().First(), _bancoAddon);
        var boleto = _banco.ObterPor<BoletoDeCobranca>(x => x.NossoNumero == NossoNumeroDoBoleto, _bancoAddon);
        _banco.Inserir("IV_IB_BillOfExchangeInstallment", DadosDeBoletosDeCobrancaParaTeste.ObterParcelaParaInsercao(boleto.Codigo, 10, TipoDocumentoPadrao, null, 1, 100M), _bancoAddon);

        var parcelas = _repositorio.ObterPor(boleto.Codigo);

        Assert.Single(parcelas);
        var parcela = parcelas.First();
        Assert.Equal(boleto.Codigo, parcela.BoletoId);
        Assert.Equal(10, parcela.DocumentoId);
        Assert.Equal(TipoDocumentoPadrao, parcela.TipoDocumento);
        Assert.Equal(1, parcela.Parcela);
        Assert.Equal(1, parcela.EmpresaId);
        Assert.Equal(100M, parcela.ValorDaParcela);
    }

    [Fact]
    public void Deve_obter_parcelas_por_lista_de_boletos()
    {
        Limpar();
        _banco.Inserir("IV_IB_BillOfExchange", DadosDeBoletosDeCobrancaParaTeste.ObterBoletos().First(), _bancoAddon);
        var boleto = _banco.ObterPor<BoletoDeCobranca>(x => x.NossoNumero == NossoNumeroDoBoleto, _bancoAddon);
        _banco.Inserir("IV_IB_BillOfExchangeInstallment", DadosDeBoletosDeCobrancaParaTeste.ObterParcelaParaInsercao(boleto.Codigo, 10, TipoDocumentoPadrao, null, 1, 100M), _bancoAddon);

        // The collection overload is called with one id; with a single stored installment it
        // should return that same one row.
        var parcelas = _repositorio.ObterPor([boleto.Codigo]);

        Assert.Single(parcelas);
    }

    [Fact]
    public void Deve_obter_parcelas_por_documento_empresa_status_e_parcela()
    {
        Preparar();
        var boleto = _banco.ObterPor<BoletoDeCobranca>(x => x.NossoNumero == NossoNumeroDoBoleto, _bancoAddon);
        // Document 999 is used so that, for Single to pass, only the installment inserted here may
        // match, and the fixture installments must not use it.
        var documento = DadosDeBoletosDeCobrancaParaTeste.ObterIdDoDocumento(999, TipoDocumentoPadrao);
        _banco.Inserir("IV_IB_BillOfExchangeInstallment", DadosDeBoletosDeCobrancaParaTeste.ObterParcelaParaInsercao(
            boleto.Codigo,
            documento.DocumentoId,
            documento.TipoDoDocumento,
            null,
            1,
            25M), _bancoAddon);

        // Every filter gets a one-element collection, so the test covers the narrowest match
        // rather than a list of several values.
        var parcelas = _repositorio.ObterTodosPor([1], [documento], [1], [1]);

        Assert.Single(parcelas);
        var parcela = parcelas.First();
        Assert.Equal(boleto.Codigo, parcela.BoletoId);
        Assert.Equal(documento.DocumentoId, parcela.DocumentoId);
    }

    [Fact]
    public void Deve_verificar_existencia_de_boleto_para_documento_e_empresa()
    {
        Preparar();
        var boleto = _banco.ObterPor<BoletoDeCobranca>(x => x.NossoNumero == NossoNumeroDoBoleto, _bancoAddon);
        var documento = DadosDeBoletosDeCobrancaParaTeste.ObterIdDoDocumento(999, TipoDocumentoPadrao);
        _banco.Inserir("IV_IB_BillOfExchangeInstallment", DadosDeBoletosDeCobrancaParaTeste.ObterParcelaParaInsercao(
            boleto.Codigo,
            documento.DocumentoId,
            documento.TipoDoDocumento,
            null,
            1,
            25M), _bancoAddon);

        var existe = _repositorio.ExiesteBoletoParaDocumentoEEmpresa(1, documento, 1);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_incluir_parcela()
    {
        Preparar();
        var boleto = _banco.ObterPor<BoletoDeCobranca>(x => x.NossoNumero == NossoNumeroDoBoleto, _bancoAddon);
        // The count is taken before inserting, so the check holds whatever number of fixture
        // installments this boleto has; with two already stored, three are expected after.
        var quantidadeAntes = _banco.ObterTodos<BoletoDeCobrancaParcela>(_bancoAddon).Count(x => x.BoletoId == boleto.Codigo);
        var parcela = DadosDeBoletosDeCobrancaParaTeste.ObterParcela(
            boletoId: boleto.Codigo,
            documentoId: DocumentoIdNovaParcela,
            tipoDocumento: TipoDocumentoPadrao,
            parcela: 2,
            valorDaParcela: 25M);

        _repositorio.Incluir([parcela]);

        var parcelas = _banco.ObterTodos<BoletoDeCobrancaParcela>(_bancoAddon)
            .Where(x => x.BoletoId == boleto.Codigo)
            .ToList();
        Assert.Equal(quantidadeAntes + 1, parcelas.Count);
        // Matches on document, type and installment number together, so a fixture row that shares
        // only the document id cannot satisfy it.
        Assert.Contains(parcelas, x => x.DocumentoId == DocumentoIdNovaParcela
                                       && x.TipoDocumento == TipoDocumentoPadrao
                                       && x.Parcela == 2);
    }

    private void Preparar()
    {
        Limpar();
        // Boletos go in before installments for the same reason Limpar clears them in the opposite
        // order.
        _banco.Inserir("IV_IB_BillOfExchange", DadosDeBoletosDeCobrancaParaTeste.ObterBoletos(), _bancoAddon);
        _banco.Inserir("IV_IB_BillOfExchangeInstallment", DadosDeBoletosDeCobrancaParaTeste.ObterParcelas(), _bancoAddon);
    }

    /// <summary>
    /// Installments are cleared before boletos so no installment is left referring to a deleted
    /// boleto, which a foreign key between the tables would reject.
    /// </summary>
    private void Limpar()
    {
        _banco.LimparTabela("IV_IB_BillOfExchangeInstallment", _bancoAddon);
        _banco.LimparTabela("IV_IB_BillOfExchange", _bancoAddon);
    }
}
