/*
 * Tests the payment-return occurrence repository against a real test database by checking each
 * repository call through a second path, the test database helper, which reads and writes the same
 * table directly. Each test clears the occurrence table, seeds one row (through the repository or
 * through the helper), runs one operation, and reads the result back through the other side.
 * Expected values come from one builder and seeded rows from a companion builder called with the
 * same arguments. ValidarOcorrencia then compares the two field by field. The assertions rely on
 * the table holding exactly the seeded rows, so the clearing step must come first in every test.
 */
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.RetornoDePagamento;

/// <summary>
/// xUnit does not run test classes in the same collection in parallel, which keeps these tests from
/// clearing or filling the shared table while another class in this collection is using it.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsOcorrenciasDeRetornoDePagamento
{
    /// <summary>
    /// Repository under test, resolved from the fixture's service provider.
    /// </summary>
    private readonly ITodasAsOcorrenciasDeRetornoDePagamento _todasAsOcorrenciasDeRetornoDePagamento;
    /// <summary>
    /// Helper that reads and writes rows directly, bypassing the repository, so each repository
    /// result is checked against an independent path.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Table name handed to LimparTabela and Inserir; it must be the table the repository reads and
    /// writes, or seeded rows would never be seen and cleared rows would linger.
    /// </summary>
    private const string TabelaOcorrencia = "IV_IB_OcorrenciaDoRetornoDeOrdemDePagamento";

    public TesteTodasAsOcorrenciasDeRetornoDePagamento(TesteFixture fixture)
    {
        // Both dependencies come from the same fixture provider, so they work against whatever
        // database that provider is configured with.
        _todasAsOcorrenciasDeRetornoDePagamento = fixture.Provider.GetRequiredService<ITodasAsOcorrenciasDeRetornoDePagamento>() ?? throw new System.Exception("Serviço ITodasAsOcorrenciasDeRetornoDePagamento não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_lista_de_ocorrencias()
    {
        // Clearing first makes Assert.Single exact: a row left by any earlier test would raise the
        // count to two and fail the test.
        _banco.LimparTabela(TabelaOcorrencia);
        var ocorrencia = DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrencia(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado);

        // The collection expression builds a one-element list for the bulk insert.
        _todasAsOcorrenciasDeRetornoDePagamento.IncluirListaDeOcorrencia([ocorrencia]);
        // Read back through the helper rather than the repository, so a fault in the repository's
        // reads cannot hide a fault in its insert.
        var ocorrenciaInserida = _banco.ObterTodos<OcorrenciaDoRetornoDeOrdemDePagamento>();

        Assert.Single(ocorrenciaInserida);
        // ValidarOcorrencia does not compare Codigo, so the key the database assigns does not need
        // to match anything on the built object.
        ValidarOcorrencia(ocorrencia, ocorrenciaInserida.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_todas_as_ocorrencias()
    {
        _banco.LimparTabela(TabelaOcorrencia);
        var ocorrencia = DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrencia(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado);
        // The expected object and the seeded row come from two builders given the same code and
        // status, so the comparison below holds only while those builders describe the same data.
        _banco.Inserir(TabelaOcorrencia, DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrenciaParaTeste(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado));

        var todasAsOcorrencias = _todasAsOcorrenciasDeRetornoDePagamento.ObterTodas();

        Assert.Single(todasAsOcorrencias);
        ValidarOcorrencia(ocorrencia, todasAsOcorrencias.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencias_por_status()
    {
        _banco.LimparTabela(TabelaOcorrencia);
        var ocorrencia = DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrencia(1, StatusDoRetornoDeOrdemDePagamento.NaoIdentificado);
        _banco.Inserir(TabelaOcorrencia, DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrenciaParaTeste(1, StatusDoRetornoDeOrdemDePagamento.NaoIdentificado));

        // Status NaoIdentificado is used in both builder calls and in the query, so the single
        // seeded row is the one expected back.
        var todasAsOcorrencias = _todasAsOcorrenciasDeRetornoDePagamento.ObterTodasPorStatus(StatusDoRetornoDeOrdemDePagamento.NaoIdentificado);

        Assert.Single(todasAsOcorrencias);
        ValidarOcorrencia(ocorrencia, todasAsOcorrencias.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencia_pelo_codigo()
    {
        _banco.LimparTabela(TabelaOcorrencia);
        var ocorrencia = DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrencia(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado);
        _banco.Inserir(TabelaOcorrencia, DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrenciaParaTeste(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado));
        // The key is assigned on insert, so it is read back from the table instead of being taken
        // from the builder.
        var codigo = _banco.ObterTodos<OcorrenciaDoRetornoDeOrdemDePagamento>().Single().Codigo;

        var ocorrenciaDoBanco = _todasAsOcorrenciasDeRetornoDePagamento.ObterPeloCodigo(codigo);

        Assert.NotNull(ocorrenciaDoBanco);
        // Codigo is asserted separately because ValidarOcorrencia leaves it out.
        Assert.Equal(codigo, ocorrenciaDoBanco.Codigo);
        ValidarOcorrencia(ocorrencia, ocorrenciaDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_ocorrencia()
    {
        _banco.LimparTabela(TabelaOcorrencia);
        var ocorrencia = DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrencia(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado);
        _banco.Inserir(TabelaOcorrencia, DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrenciaParaTeste(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado));

        var ocorrenciaDoBanco = _banco.ObterTodos<OcorrenciaDoRetornoDeOrdemDePagamento>().Single();
        ocorrenciaDoBanco.Ocorrencia = "Ocorrência atualizada";

        _todasAsOcorrenciasDeRetornoDePagamento.Atualizar(ocorrenciaDoBanco);
        var ocorrenciaAtualizada = _banco.ObterPor<OcorrenciaDoRetornoDeOrdemDePagamento>(o => o.Codigo == ocorrenciaDoBanco.Codigo);

        // The expected object gets the same edit, so every other field must come through the
        // update unchanged for the comparison to pass.
        ocorrencia.Ocorrencia = "Ocorrência atualizada";
        ValidarOcorrencia(ocorrencia, ocorrenciaAtualizada);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_lista_de_ocorrencias()
    {
        _banco.LimparTabela(TabelaOcorrencia);
        var ocorrencia = DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrencia(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado);
        _banco.Inserir(TabelaOcorrencia, DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrenciaParaTeste(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado));

        var ocorrenciaDoBanco = _banco.ObterTodos<OcorrenciaDoRetornoDeOrdemDePagamento>().Single();
        ocorrenciaDoBanco.Ocorrencia = "Ocorrência em lote";

        // Same check as the single update, but through the list overload with a one-element list.
        _todasAsOcorrenciasDeRetornoDePagamento.AtualizarLista([ocorrenciaDoBanco]);
        var ocorrenciaAtualizada = _banco.ObterPor<OcorrenciaDoRetornoDeOrdemDePagamento>(o => o.Codigo == ocorrenciaDoBanco.Codigo);

        ocorrencia.Ocorrencia = "Ocorrência em lote";
        ValidarOcorrencia(ocorrencia, ocorrenciaAtualizada);
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_ocorrencia()
    {
        _banco.LimparTabela(TabelaOcorrencia);
        _banco.Inserir(TabelaOcorrencia, DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrenciaParaTeste(1, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado));
        // Only the key is needed here; Single also confirms the seeding produced exactly one row.
        var codigo = _banco.ObterTodos<OcorrenciaDoRetornoDeOrdemDePagamento>().Single().Codigo;

        _todasAsOcorrenciasDeRetornoDePagamento.Remover(codigo);
        var ocorrenciaRemovida = _banco.ObterPor<OcorrenciaDoRetornoDeOrdemDePagamento>(o => o.Codigo == codigo);

        // ObterPor yields null when no row matches the key, which is how removal is shown.
        Assert.Null(ocorrenciaRemovida);
    }

    [Fact]
    public void Deve_ser_possivel_remover_todas_por_codigo_de_retorno_de_pagamento()
    {
        _banco.LimparTabela(TabelaOcorrencia);
        // The number 20 is both the first builder argument and the code given to RemoverTodos, so
        // the test relies on the builder storing that argument as the return code RemoverTodos
        // matches on.
        _banco.Inserir(TabelaOcorrencia, DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrenciaParaTeste(20, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado));

        _todasAsOcorrenciasDeRetornoDePagamento.RemoverTodos([20]);

        var ocorrenciasAposRemocao = _banco.ObterTodos<OcorrenciaDoRetornoDeOrdemDePagamento>();
        // Empty, not a count check, because the table was cleared and held only this one row.
        Assert.Empty(ocorrenciasAposRemocao);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencias_pelo_codigo_de_retorno()
    {
        _banco.LimparTabela(TabelaOcorrencia);
        var ocorrencia = DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrencia(21, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado);
        _banco.Inserir(TabelaOcorrencia, DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrenciaParaTeste(21, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado));

        // 21 goes to both builders and to the query, the same pairing the removal test uses with
        // 20.
        var todasAsOcorrencias = _todasAsOcorrenciasDeRetornoDePagamento.ObterTodasCodigoRetorno(21);

        Assert.Single(todasAsOcorrencias);
        ValidarOcorrencia(ocorrencia, todasAsOcorrencias.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ocorrencias_por_uma_lista_de_codigos_de_retorno()
    {
        _banco.LimparTabela(TabelaOcorrencia);
        var ocorrencia = DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrencia(22, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado);
        _banco.Inserir(TabelaOcorrencia, DadosDeOcorrenciaDoRetornoDeOrdemDePagamentoParaTeste.ObterOcorrenciaParaTeste(22, StatusDoRetornoDeOrdemDePagamento.PagoEConciliado));

        // List overload queried with a single code, 22, which matches the seeded row.
        var todasAsOcorrencias = _todasAsOcorrenciasDeRetornoDePagamento.ObterTodasCodigosRetornos([22]);

        Assert.Single(todasAsOcorrencias);
        ValidarOcorrencia(ocorrencia, todasAsOcorrencias.First());
    }

    /// <summary>
    /// Compares every field of the two occurrences except Codigo; Assert.Equal throws on the first
    /// mismatch, so a failure names only the earliest differing field in this order.
    /// </summary>
    private static void ValidarOcorrencia(OcorrenciaDoRetornoDeOrdemDePagamento objetoEsperado, OcorrenciaDoRetornoDeOrdemDePagamento objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Ocorrencia, objetoDoBanco.Ocorrencia);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.Situacao, objetoDoBanco.Situacao);
        // DateTime equality is exact to the tick, so any precision the stored column drops would
        // fail this comparison.
        Assert.Equal(objetoEsperado.Data, objetoDoBanco.Data);
        Assert.Equal(objetoEsperado.Pago, objetoDoBanco.Pago);
        Assert.Equal(objetoEsperado.Documento, objetoDoBanco.Documento);
        Assert.Equal(objetoEsperado.Desconto, objetoDoBanco.Desconto);
        Assert.Equal(objetoEsperado.Juros, objetoDoBanco.Juros);
        Assert.Equal(objetoEsperado.Multa, objetoDoBanco.Multa);
        Assert.Equal(objetoEsperado.OutrasTaxas, objetoDoBanco.OutrasTaxas);
        Assert.Equal(objetoEsperado.ValorPago, objetoDoBanco.ValorPago);
        Assert.Equal(objetoEsperado.TaxaBancaria, objetoDoBanco.TaxaBancaria);
        Assert.Equal(objetoEsperado.ValorLancamento, objetoDoBanco.ValorLancamento);
        Assert.Equal(objetoEsperado.JurosDeDesconto, objetoDoBanco.JurosDeDesconto);
        Assert.Equal(objetoEsperado.IofDeDesconto, objetoDoBanco.IofDeDesconto);
        Assert.Equal(objetoEsperado.TipoDePagamento, objetoDoBanco.TipoDePagamento);
        Assert.Equal(objetoEsperado.TipoDePagamentoAnterior, objetoDoBanco.TipoDePagamentoAnterior);
        Assert.Equal(objetoEsperado.DescricaoDaOcorrencia, objetoDoBanco.DescricaoDaOcorrencia);
        // Foreign key to the payment return, the value the code-of-return queries and RemoverTodos
        // in the tests above are paired with.
        Assert.Equal(objetoEsperado.RetornoPagamento_Id, objetoDoBanco.RetornoPagamento_Id);
        Assert.Equal(objetoEsperado.Boleto, objetoDoBanco.Boleto);
        Assert.Equal(objetoEsperado.Manual, objetoDoBanco.Manual);
        Assert.Equal(objetoEsperado.ParcelaFechada, objetoDoBanco.ParcelaFechada);
        Assert.Equal(objetoEsperado.Nome, objetoDoBanco.Nome);
        Assert.Equal(objetoEsperado.SerialDaNf, objetoDoBanco.SerialDaNf);
        Assert.Equal(objetoEsperado.TipoDoDocumento, objetoDoBanco.TipoDoDocumento);
        Assert.Equal(objetoEsperado.ParcelasAgrupadas, objetoDoBanco.ParcelasAgrupadas);
        Assert.Equal(objetoEsperado.Agencia, objetoDoBanco.Agencia);
        Assert.Equal(objetoEsperado.CodigoCedente, objetoDoBanco.CodigoCedente);
        Assert.Equal(objetoEsperado.Carteira, objetoDoBanco.Carteira);
        Assert.Equal(objetoEsperado.ContaBancaria, objetoDoBanco.ContaBancaria);
        Assert.Equal(objetoEsperado.Identificado, objetoDoBanco.Identificado);
        Assert.Equal(objetoEsperado.AutenticacaoDoPagamento, objetoDoBanco.AutenticacaoDoPagamento);
        Assert.Equal(objetoEsperado.ParceiroCodigo, objetoDoBanco.ParceiroCodigo);
        Assert.Equal(objetoEsperado.ParceiroNome, objetoDoBanco.ParceiroNome);
        Assert.Equal(objetoEsperado.NossoNumero, objetoDoBanco.NossoNumero);
        Assert.Equal(objetoEsperado.FormaDePagamento, objetoDoBanco.FormaDePagamento);
        Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
        Assert.Equal(objetoEsperado.NumeroDoBoleto, objetoDoBanco.NumeroDoBoleto);
        Assert.Equal(objetoEsperado.TecId, objetoDoBanco.TecId);
        Assert.Equal(objetoEsperado.ContratoOrigem, objetoDoBanco.ContratoOrigem);
        Assert.Equal(objetoEsperado.ContratoDestino, objetoDoBanco.ContratoDestino);
        Assert.Equal(objetoEsperado.NrTransferencia, objetoDoBanco.NrTransferencia);
        Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
        Assert.Equal(objetoEsperado.CodigoContasAPagar, objetoDoBanco.CodigoContasAPagar);
        Assert.Equal(objetoEsperado.LogDoProcessamento, objetoDoBanco.LogDoProcessamento);
        Assert.Equal(objetoEsperado.Validado, objetoDoBanco.Validado);
        // Last field compared; a field added to the entity is not checked anywhere in these tests
        // unless a line is added here.
        Assert.Equal(objetoEsperado.LancamentoAgrupadoId, objetoDoBanco.LancamentoAgrupadoId);
    }
}
