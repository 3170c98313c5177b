using System.Data.Common;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasRecebers;

/// <summary>
/// The receivable's inclusion and cancellation through the DI API of a session connected to the
/// test company, which writes the payment (ORCT) and its entry (OJDT) as SAP does.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsContasAReceberDoSapNaEmpresa
{
    private readonly TodosOsContasAReceberDoSap _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDaEmpresa;

    public TesteTodosOsContasAReceberDoSapNaEmpresa(TesteFixture fixture)
    {
        var conexao = new DbConnectionStringBuilder { ConnectionString = fixture.Provider.GetRequiredService<IDbConnectionString>().ConnectionString };
        _bancoDaEmpresa = fixture.Provider.GetRequiredService<IEmpresaLogada>().CompanyDb;
        var company = new SAPbobsCOM.Company
        {
            Server = (string)conexao["SERVERNODE"], DbUserName = (string)conexao["UID"], DbPassword = (string)conexao["PWD"],
            CompanyDB = _bancoDaEmpresa, UserName = "manager",
        };
        company.Connect();
        var controle = new Mock<IControleDeTransacao>();
        controle.Setup(x => x.Crie()).Returns(controle.Object);
        controle.Setup(x => x.Company<SAPbobsCOM.ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>())).Returns(company);
        _repositorio = new TodosOsContasAReceberDoSap(Mock.Of<IEmpresaDoSapConectada>(x => x.CompanyDb == _bancoDaEmpresa), controle.Object,
            Mock.Of<IUsuarioConectado>(), Mock.Of<ITiposDeConexaoComBancoDeDados>(), new ConversaoDeContasAReceberEmXml(),
            Mock.Of<ITodosOsParametrosGerais>(x => x.Obter() == new ParametroGeral()), Mock.Of<ITodasAsContaContabilDoSap>(), Mock.Of<ITodosOsLancamentoContabilDoSap>());
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        foreach (var tabela in new[] { "ORCT", "RCT2", "OJDT", "JDT1" })
            _banco.LimparTabelaComDelete(tabela, _bancoDaEmpresa);
    }

    [Fact]
    public void Incluir_sem_meio_de_pagamento_falha_com_o_erro_do_lancamento_e_nao_grava_o_pagamento()
    {
        // No ledger account (a contract without a write-off account): no cash, so the entry has no line.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(contaContabil: null!, notas: [DadosDeContaReceberParaTeste.ObterNota()]);

        var erro = Assert.ThrowsAny<Exception>(() => _repositorio.Incluir(conta));

        Assert.Contains("JournalEntries_Lines.AccountCode", erro.Message);
        Assert.Equal(0, Linhas("ORCT") + Linhas("OJDT"));
    }

    [Fact]
    public void Cancelar_de_novo_um_pagamento_cancelado_falha_sem_lancar_outro_estorno()
    {
        InserirPagamento(706, cancelado: "N");
        _banco.Inserir("OJDT", new Dictionary<string, object?> { ["TransId"] = 9101, ["TransType"] = "24", ["RefDate"] = new DateTime(2026, 12, 14) }, _bancoDaEmpresa);
        _banco.Inserir("JDT1", [
            new Dictionary<string, object?> { ["TransId"] = 9101, ["Line_ID"] = 0, ["Account"] = "1.01.01", ["Debit"] = 100m, ["Credit"] = 0m },
            new Dictionary<string, object?> { ["TransId"] = 9101, ["Line_ID"] = 1, ["Account"] = "C001", ["ShortName"] = "C001", ["Debit"] = 0m, ["Credit"] = 100m }], _bancoDaEmpresa);
        _repositorio.Cancelar(new ContaReceber { DocNumero = 706 });

        Assert.ThrowsAny<Exception>(() => _repositorio.Cancelar(new ContaReceber { DocNumero = 706 }));

        Assert.Equal(2, Linhas("OJDT"));
    }

    [Fact]
    public void Cancelar_um_pagamento_que_a_empresa_tem_cancelado_falha()
    {
        // Another key than the test above's, whose cancelled payment the session (shared by server and company) holds.
        InserirPagamento(707, cancelado: "Y");

        Assert.ThrowsAny<Exception>(() => _repositorio.Cancelar(new ContaReceber { DocNumero = 707 }));
    }

    private void InserirPagamento(int chave, string cancelado) => _banco.Inserir("ORCT", new Dictionary<string, object?>
        { ["DocEntry"] = chave, ["DocNum"] = chave, ["DocType"] = "C", ["CardCode"] = "C001", ["TransId"] = 9101, ["Canceled"] = cancelado }, _bancoDaEmpresa);

    private int Linhas(string tabela) => _banco.ExecutarEscalar<int>($"SELECT COUNT(*) FROM \"{tabela}\"", _bancoDaEmpresa);
}
