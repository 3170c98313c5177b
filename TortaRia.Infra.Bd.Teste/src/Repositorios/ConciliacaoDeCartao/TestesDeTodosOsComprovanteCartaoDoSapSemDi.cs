/*
 * Checks that a card receipt whose add-on row was blanked is still found by the voucher number and
 * installment searched for. The three company-database tables are emptied and written in order:
 * the ORCT document, its OCRH line pointing to it through RctAbs, and the add-on receipt row keyed
 * by the same id as OCRH's AbsId. The repository is then searched with the voucher and installment
 * filters together.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoDeCartao;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsComprovanteCartaoDoSapSemDi
{
    private readonly TodosOsComprovanteCartaoDoSapSemDi _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDaEmpresa;

    public TestesDeTodosOsComprovanteCartaoDoSapSemDi(TesteFixture fixture)
    {
        _repositorio = ActivatorUtilities.CreateInstance<TodosOsComprovanteCartaoDoSapSemDi>(fixture.Provider);
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDaEmpresa = fixture.Provider.GetRequiredService<IEmpresaLogada>().CompanyDb;
    }

    [Fact]
    public void O_comprovante_de_uma_venda_desconciliada_volta_a_ser_achado_pelo_numero_e_parcela_do_sap()
    {
        // Undoing the sale's reconciliation leaves the add-on's receipt row with Comprovante '', Parcela '0'.
        foreach (var tabela in new[] { "ORCT", "OCRH", "IV_IB_ComprovanteDeCartao" })
            _banco.LimparTabelaComDelete(tabela, _bancoDaEmpresa);
        // DocEntry 706 is the value OCRH's RctAbs points to, and Canceled "N" keeps the document
        // uncanceled.
        _banco.Inserir("ORCT", new Dictionary<string, object?> { ["DocEntry"] = 706, ["DocNum"] = 706, ["Canceled"] = "N" }, _bancoDaEmpresa);
        _banco.Inserir("OCRH", new Dictionary<string, object?> { ["AbsId"] = 24, ["RctAbs"] = 706, ["RcptLineId"] = 0, ["VoucherNum"] = "731503", ["PayDate"] = new DateTime(2026, 12, 14) }, _bancoDaEmpresa);
        // ComprovanteId 24 equals OCRH's AbsId; Comprovante empty and Parcela "0" are the blanked
        // state described above.
        _banco.Inserir("IV_IB_ComprovanteDeCartao", new Dictionary<string, object?> { ["ComprovanteId"] = 24, ["Comprovante"] = "", ["Parcela"] = "0", ["NumeroDoDocNsu"] = "", ["Reconhecido"] = 0 }, _bancoDaEmpresa);

        // The voucher "731503" exists only on the OCRH line, and installment "1" differs from the
        // add-on row's "0", so the match cannot come from the add-on row's own values.
        var comprovantes = _repositorio.ObterPor(new FiltroComprovanteDeCartaoPorComprovante { Comprovante = "731503" }, new FiltroComprovanteDeCartaoPorParcela { Parcela = "1" });

        // Only receipt 24 must come back.
        Assert.Equal([24], comprovantes.Select(x => x.Id));
    }
}
