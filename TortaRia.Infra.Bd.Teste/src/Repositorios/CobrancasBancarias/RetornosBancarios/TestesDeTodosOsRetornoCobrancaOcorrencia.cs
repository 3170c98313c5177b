/*
 * Integration tests for the repository that reads, inserts, updates and deletes bank-return
 * occurrence rows in the add-on database. Every test first resets the table. The insert test only
 * clears it, while the others clear it and load a fixed seed set from
 * DadosDeRetornoCobrancaOcorrenciaParaTeste. The repository resolved from the fixture's service
 * provider performs the action under test. The test-database helper _banco then reads rows back on
 * its own, so a result never relies on the repository's own read path.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

/// <summary>
/// xUnit does not run test classes in the same collection in parallel with each other, which
/// matters here because every test wipes and refills one shared table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsRetornoCobrancaOcorrencia
{
    /// <summary>
    /// Preparar and Limpar address the table by this name, while reads go through the entity type,
    /// so both must point at the same table for the assertions to hold.
    /// </summary>
    private const string Tabela = "IV_IB_ReturnBankOcurrence";
    /// <summary>
    /// The tests expect return 1 to hold two seeded occurrences, "10001" and "10002".
    /// </summary>
    private const int RetornoComDuasOcorrencias = 1;
    /// <summary>
    /// The tests expect return 2 to hold exactly one seeded occurrence, "10003", which lets the
    /// removal-by-return test show that other returns are left alone.
    /// </summary>
    private const int RetornoComUmaOcorrencia = 2;
    /// <summary>
    /// Return 9 is never used by the seed data, so after Deve_incluir_ocorrencias the lookup by
    /// RetornoId finds only the newly inserted row.
    /// </summary>
    private const int RetornoParaNovaOcorrencia = 9;
    /// <summary>
    /// This seeded occurrence is the one used for the update round trip, because a row with every
    /// column filled exposes any column the update fails to write.
    /// </summary>
    private const string NossoNumeroComTodosOsCampos = "10002";
    private const string NossoNumeroDaOcorrenciaDoRetornoComUmaOcorrencia = "10003";
    
    private readonly ITodosOsRetornoCobrancaOcorrencia _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Passed to every _banco call so that seeding, cleanup and read-back all target the add-on
    /// database.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsRetornoCobrancaOcorrencia(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsRetornoCobrancaOcorrencia>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_ocorrencias_pelo_retorno()
    {
        Preparar();
        // The repository's return order is not relied on. Projecting to NossoNumero and sorting
        // ordinally gives "10001" before "10002", so the comparison only checks which rows came
        // back.
        var objetoRetornaDoRepositorio = _repositorio.ObterPor(RetornoComDuasOcorrencias).Select(x => x.NossoNumero).OrderBy(x => x);
        Assert.Equal(["10001", NossoNumeroComTodosOsCampos], objetoRetornaDoRepositorio);
    }

    [Fact]
    public void Deve_incluir_ocorrencias()
    {
        // Only Limpar is called, because the seed is not needed and an empty table guarantees the
        // read-back below can find nothing but the inserted row.
        Limpar();
        // The arguments are positional and map onto the entity fields that ValidarOcorrencia later
        // compares. The null arguments show that unset nullable values survive the round trip.
        var objetoEsperado = DadosDeRetornoCobrancaOcorrenciaParaTeste.ObterRetornoCobrancaOcorrencia(
            RetornoParaNovaOcorrencia, 1, 1, "09",
            null, null, "237", "1234", 901,
            true, "CONV-9", "CART-9", "CTA-9", "20001",
            "CTRL-9", "DOC-9", 50, 50,
            0, 0, 0, 0, 50, 0,
            0, 50, 0, 0,
            true, false, 1, 0, "N", "",
            true, false, false,
            false, false,
            false, 9001, false,
            "", 18, 9001, "", 1,
            1, "C0009", "Cliente Nove",
            false, "Baixado", null, null,
            0, "SP", "", "",
            "", "", 0, null,
            0, "",
            false, false, false);

        // Incluir takes a collection; a single-element array is enough to exercise the insert
        // mapping.
        _repositorio.Incluir([objetoEsperado]);
        // The row is read back through the helper rather than the repository, so a fault in the
        // repository's read mapping cannot hide one in its write mapping.
        var objetoRetornaDoRepositorio = _banco.ObterPor<RetornoCobrancaOcorrencia>(x=> x.RetornoId == RetornoParaNovaOcorrencia, _bancoDoAddon);
                
        ValidarOcorrencia(objetoEsperado, objetoRetornaDoRepositorio);
    }
    
    [Fact]
    public void Deve_atualizar_ocorrencias()
    {
        Preparar();
        // The row is loaded from the database, so it carries the key values that Atualizar needs
        // to find the row to change.
        var objetoAlterado = _banco.ObterPor<RetornoCobrancaOcorrencia>(x=> x.NossoNumero == NossoNumeroComTodosOsCampos, _bancoDoAddon);
        // Only the description changes. ValidarOcorrencia still compares every field, so an update
        // that reset an untouched column would also fail the test.
        objetoAlterado.OcorrenciaDescricao = "Rejeição atualizada";
        
        _repositorio.Atualizar([objetoAlterado]);
        var objetoRetornaDoRepositorio = _banco.ObterPor<RetornoCobrancaOcorrencia>(x=> x.NossoNumero == NossoNumeroComTodosOsCampos, _bancoDoAddon);
                
        ValidarOcorrencia(objetoAlterado, objetoRetornaDoRepositorio);
    }
    
    [Fact]
    public void Deve_remover_ocorrencias()
    {
        Preparar();
        var objetoRemover = _banco.ObterPor<RetornoCobrancaOcorrencia>(x=> x.NossoNumero == NossoNumeroDaOcorrenciaDoRetornoComUmaOcorrencia, _bancoDoAddon);
        
        // This overload removes by entity; the overload used in the next test removes by return
        // id.
        _repositorio.Remover([objetoRemover]);
        var ocorrenciaRemovida = _banco.ObterPor<RetornoCobrancaOcorrencia>(x=> x.NossoNumero == NossoNumeroDaOcorrenciaDoRetornoComUmaOcorrencia, _bancoDoAddon);
                
        // The helper's lookup is expected to yield null once no row matches the NossoNumero.
        Assert.Null(ocorrenciaRemovida);
    }
    
    [Fact]
    public void Deve_remover_ocorrencias_pelos_retornos()
    {
        Preparar();
        // All occurrences of return 1 are deleted in one call by passing its id.
        _repositorio.Remover([RetornoComDuasOcorrencias]);
        
        var ocorrenciasDoRetorno1 = _banco.ObterTodos<RetornoCobrancaOcorrencia>(_bancoDoAddon).Where(x => x.RetornoId == RetornoComDuasOcorrencias);
        Assert.Empty(ocorrenciasDoRetorno1);
        
        var ocorrenciasDoRetorno2  = _banco.ObterTodos<RetornoCobrancaOcorrencia>(_bancoDoAddon).Where(x => x.RetornoId == RetornoComUmaOcorrencia);
        // The single occurrence of return 2 must survive, which shows the deletion is limited to
        // the given RetornoId and does not clear the whole table.
        Assert.Single(ocorrenciasDoRetorno2);
    }

    /// <summary>
    /// Compares the properties one by one, so a column newly added to the entity and its mapping
    /// must be added here as well, or its round trip goes unchecked.
    /// </summary>
    private void ValidarOcorrencia(RetornoCobrancaOcorrencia objetoEsperado, RetornoCobrancaOcorrencia objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.RetornoId, objetoDoBanco.RetornoId);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.StatusEnum, objetoDoBanco.StatusEnum);
        Assert.Equal(objetoEsperado.Situacao, objetoDoBanco.Situacao);
        Assert.Equal(objetoEsperado.OcorrenciaCodigo, objetoDoBanco.OcorrenciaCodigo);
        Assert.Equal(objetoEsperado.DataOcorrencia, objetoDoBanco.DataOcorrencia);
        Assert.Equal(objetoEsperado.DataCredito, objetoDoBanco.DataCredito);
        Assert.Equal(objetoEsperado.Banco, objetoDoBanco.Banco);
        Assert.Equal(objetoEsperado.Agencia, objetoDoBanco.Agencia);
        Assert.Equal(objetoEsperado.BoletoId, objetoDoBanco.BoletoId);
        Assert.Equal(objetoEsperado.Pago, objetoDoBanco.Pago);
        Assert.Equal(objetoEsperado.Convenio, objetoDoBanco.Convenio);
        Assert.Equal(objetoEsperado.Carteira, objetoDoBanco.Carteira);
        Assert.Equal(objetoEsperado.ContaBancaria, objetoDoBanco.ContaBancaria);
        Assert.Equal(objetoEsperado.NossoNumero, objetoDoBanco.NossoNumero);
        Assert.Equal(objetoEsperado.NumeroControle, objetoDoBanco.NumeroControle);
        Assert.Equal(objetoEsperado.Documento, objetoDoBanco.Documento);
        Assert.Equal(objetoEsperado.ValorDaParcela, objetoDoBanco.ValorDaParcela);
        Assert.Equal(objetoEsperado.ValorCredito, objetoDoBanco.ValorCredito);
        Assert.Equal(objetoEsperado.Desconto, objetoDoBanco.Desconto);
        Assert.Equal(objetoEsperado.Juros, objetoDoBanco.Juros);
        Assert.Equal(objetoEsperado.Multa, objetoDoBanco.Multa);
        Assert.Equal(objetoEsperado.OutrasTaxas, objetoDoBanco.OutrasTaxas);
        Assert.Equal(objetoEsperado.ValorPago, objetoDoBanco.ValorPago);
        Assert.Equal(objetoEsperado.BaixaEmCartorio, objetoDoBanco.BaixaEmCartorio);
        Assert.Equal(objetoEsperado.TaxaBancaria, objetoDoBanco.TaxaBancaria);
        Assert.Equal(objetoEsperado.ValorDeLancamento, objetoDoBanco.ValorDeLancamento);
        Assert.Equal(objetoEsperado.JurosDoDesconto, objetoDoBanco.JurosDoDesconto);
        Assert.Equal(objetoEsperado.IofDoDesconto, objetoDoBanco.IofDoDesconto);
        Assert.Equal(objetoEsperado.Identificado, objetoDoBanco.Identificado);
        Assert.Equal(objetoEsperado.Manual, objetoDoBanco.Manual);
        Assert.Equal(objetoEsperado.ModalidadeId, objetoDoBanco.ModalidadeId);
        Assert.Equal(objetoEsperado.ModalidadeEnum, objetoDoBanco.ModalidadeEnum);
        Assert.Equal(objetoEsperado.ModalidadeAnterior, objetoDoBanco.ModalidadeAnterior);
        Assert.Equal(objetoEsperado.TipoDeCobranca, objetoDoBanco.TipoDeCobranca);
        Assert.Equal(objetoEsperado.TipoDeCobrancaAnterior, objetoDoBanco.TipoDeCobrancaAnterior);
        Assert.Equal(objetoEsperado.ParcelaFechada, objetoDoBanco.ParcelaFechada);
        Assert.Equal(objetoEsperado.GeraCreditoParaCliente, objetoDoBanco.GeraCreditoParaCliente);
        Assert.Equal(objetoEsperado.GeraAdiantamentoParaCliente, objetoDoBanco.GeraAdiantamentoParaCliente);
        Assert.Equal(objetoEsperado.UsarDataCreditoParaBaixa, objetoDoBanco.UsarDataCreditoParaBaixa);
        Assert.Equal(objetoEsperado.NaoProcessarOcorrenciaSemPagamento, objetoDoBanco.NaoProcessarOcorrenciaSemPagamento);
        Assert.Equal(objetoEsperado.ValorBoletoDivergenteRetorno, objetoDoBanco.ValorBoletoDivergenteRetorno);
        Assert.Equal(objetoEsperado.CodigoContaReceber, objetoDoBanco.CodigoContaReceber);
        Assert.Equal(objetoEsperado.ParcelasAgrupadas, objetoDoBanco.ParcelasAgrupadas);
        Assert.Equal(objetoEsperado.Divergencia, objetoDoBanco.Divergencia);
        Assert.Equal(objetoEsperado.TipoDeDocumento, objetoDoBanco.TipoDeDocumento);
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.SerialNf, objetoDoBanco.SerialNf);
        Assert.Equal(objetoEsperado.ParcelaId, objetoDoBanco.ParcelaId);
        Assert.Equal(objetoEsperado.EmpresaId, objetoDoBanco.EmpresaId);
        Assert.Equal(objetoEsperado.ParceiroCodigo, objetoDoBanco.ParceiroCodigo);
        Assert.Equal(objetoEsperado.ParceiroNome, objetoDoBanco.ParceiroNome);
        Assert.Equal(objetoEsperado.Processado, objetoDoBanco.Processado);
        Assert.Equal(objetoEsperado.OcorrenciaDescricao, objetoDoBanco.OcorrenciaDescricao);
        Assert.Equal(objetoEsperado.DataDoDocumento, objetoDoBanco.DataDoDocumento);
        Assert.Equal(objetoEsperado.VencimentoBoleto, objetoDoBanco.VencimentoBoleto);
        Assert.Equal(objetoEsperado.CodigoAdiantamento, objetoDoBanco.CodigoAdiantamento);
        Assert.Equal(objetoEsperado.Uf, objetoDoBanco.Uf);
        Assert.Equal(objetoEsperado.LogDoProcessamento, objetoDoBanco.LogDoProcessamento);
        Assert.Equal(objetoEsperado.QrCodePix, objetoDoBanco.QrCodePix);
        Assert.Equal(objetoEsperado.LinkUrlPix, objetoDoBanco.LinkUrlPix);
        Assert.Equal(objetoEsperado.TxIdPix, objetoDoBanco.TxIdPix);
        Assert.Equal(objetoEsperado.ValorAbatimento, objetoDoBanco.ValorAbatimento);
        Assert.Equal(objetoEsperado.DataVencimentoTitulo, objetoDoBanco.DataVencimentoTitulo);
        Assert.Equal(objetoEsperado.CodigoLcmDespesasCartorio, objetoDoBanco.CodigoLcmDespesasCartorio);
        Assert.Equal(objetoEsperado.NossoNumeroCorrespondente, objetoDoBanco.NossoNumeroCorrespondente);
        Assert.Equal(objetoEsperado.CancelarAbatimento, objetoDoBanco.CancelarAbatimento);
        Assert.Equal(objetoEsperado.NaoAtualizarDadosCobranca, objetoDoBanco.NaoAtualizarDadosCobranca);
        Assert.Equal(objetoEsperado.AtualizaDataDeVencimento, objetoDoBanco.AtualizaDataDeVencimento);
    }
    
    private void Preparar()
    {
        // Clearing first removes rows left by earlier tests, such as the inserted return 9 or an
        // updated description, so the seeded counts and values stay fixed.
        Limpar();
        _banco.Inserir(Tabela, DadosDeRetornoCobrancaOcorrenciaParaTeste.ObterOcorrenciasParaTeste(), _bancoDoAddon);
    }
    
    /// <summary>
    /// Used alone by the insert test and as the first step of Preparar.
    /// </summary>
    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
