using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ContextoDaAplicacao;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.BoletosSap;

public class TestesDeBoletoReceberDoSapDiApi
{
    /// <summary>
    /// Every test reads or sets up this mocked transaction, mainly its Add count and its StatusFrom
    /// and StatusTo.
    /// </summary>
    private readonly Mock<BillOfExchangeTransaction> _boeTransactionMock;
    private readonly Mock<BillOfExchangeTransaction_Lines> _linesMock;
    /// <summary>
    /// Deposit part of the transaction, whose bank fields are checked when the target status is
    /// deposit.
    /// </summary>
    private readonly Mock<BillOfExchangeTrans_Deposits> _depositsMock;
    private readonly Mock<ICompany> _companyMock;
    private readonly TodosOsBoletoReceberDoSap _todosOsBoletoReceberDoSap;

    /// <summary>
    /// Nonzero return that the failure tests make Add give. The matching description is expected
    /// inside the thrown message.
    /// </summary>
    private const int CodigoDeErroSimulado = 1;
    private const string DescricaoDeErroSimulado = "Erro simulado do SAP";
    /// <summary>
    /// The tests expect Baixar to return this key as the int 999.
    /// </summary>
    private const string NovaChaveDeObjeto = "999";

    /// <summary>
    /// Same boleto in every test, varying only the status. ParceiroCodigo is set because the
    /// failure tests look for it in the message.
    /// </summary>
    private static BoletoDoSap ObterBoletoParaTeste(string statusId) => new()
    {
        BoletoId = 1,
        Numero = 981,
        StatusId = statusId,
        DataDePagamento = DateTime.Today,
        Banco = "341",
        Agencia = "0001",
        ContaCorrente = "123456",
        Pais = "BR",
        ParceiroCodigo = "C000001",
        ParceiroNome = "Cliente Teste"
    };

    [Fact]
    public void Baixar_a_partir_de_gerado_deve_depositar_e_pagar_e_retornar_a_nova_chave_de_objeto()
    {
        // From G, Baixar runs two Adds, deposit then payment. StatusTo is read after both, and the
        // boleto ends as D.
        var boleto = ObterBoletoParaTeste("G");
        var retorno = _todosOsBoletoReceberDoSap.Baixar(boleto);
        Assert.Equal(999, retorno);
        Assert.Equal("D", boleto.StatusId);
        _boeTransactionMock.Verify(x => x.Add(), Times.Exactly(2));
        Assert.Equal(BoBOTToStatus.btts_Paid, _boeTransactionMock.Object.StatusTo);
    }

    [Fact]
    public void Baixar_a_partir_de_confirmado_deve_apenas_pagar()
    {
        // From D the deposit step is skipped, so there is one Add and the status stays D.
        var boleto = ObterBoletoParaTeste("D");
        var retorno = _todosOsBoletoReceberDoSap.Baixar(boleto);
        Assert.Equal(999, retorno);
        Assert.Equal("D", boleto.StatusId);
        _boeTransactionMock.Verify(x => x.Add(), Times.Once);
        Assert.Equal(BoBOTToStatus.btts_Paid, _boeTransactionMock.Object.StatusTo);
    }

    [Fact]
    public void Baixar_com_status_desconhecido_deve_usar_o_destino_e_origem_padrao()
    {
        // P matches neither G nor D, so one Add goes from Generated to Deposit.
        var boleto = ObterBoletoParaTeste("P");
        _todosOsBoletoReceberDoSap.Baixar(boleto);
        _boeTransactionMock.Verify(x => x.Add(), Times.Once);
        Assert.Equal(BoBOTFromStatus.btfs_Generated, _boeTransactionMock.Object.StatusFrom);
        Assert.Equal(BoBOTToStatus.btts_Deposit, _boeTransactionMock.Object.StatusTo);
    }

    [Fact]
    public void Baixar_deve_preencher_o_deposito_apenas_quando_o_destino_e_deposito()
    {
        var boleto = ObterBoletoParaTeste("G");
        _todosOsBoletoReceberDoSap.Baixar(boleto);
        // Bank fields cross over by name: Agencia to BankBranch, Banco to BankAccount,
        // ContaCorrente to BankDepositAccount.
        Assert.Equal(boleto.Agencia, _depositsMock.Object.BankBranch);
        Assert.Equal(boleto.Banco, _depositsMock.Object.BankAccount);
        Assert.Equal(boleto.ContaCorrente, _depositsMock.Object.BankDepositAccount);
        Assert.Equal(boleto.Pais, _depositsMock.Object.BankCountry);
        Assert.Equal(BoYesNoEnum.tYES, _boeTransactionMock.Object.IsBoeReconciled);
    }

    [Fact]
    public void Baixar_deve_lancar_excecao_quando_sap_recusa_a_transacao()
    {
        _boeTransactionMock.Setup(x => x.Add()).Returns(CodigoDeErroSimulado);
        var boleto = ObterBoletoParaTeste("D");
        var excecao = Assert.Throws<Exception>(() => _todosOsBoletoReceberDoSap.Baixar(boleto));
        Assert.Contains(DescricaoDeErroSimulado, excecao.Message);
        Assert.Contains(boleto.ParceiroCodigo, excecao.Message);
    }

    [Fact]
    public void Cancelar_a_partir_de_confirmado_deve_reverter_para_gerado_e_depois_cancelar()
    {
        // From D, Cancelar first moves back to G with one Add, then cancels with a second Add. The
        // boleto keeps G.
        var boleto = ObterBoletoParaTeste("D");
        _todosOsBoletoReceberDoSap.Cancelar(boleto);
        Assert.Equal("G", boleto.StatusId);
        _boeTransactionMock.Verify(x => x.Add(), Times.Exactly(2));
        Assert.Equal(BoBOTToStatus.btts_Canceled, _boeTransactionMock.Object.StatusTo);
    }

    [Fact]
    public void Cancelar_a_partir_de_gerado_deve_cancelar_diretamente()
    {
        var boleto = ObterBoletoParaTeste("G");
        _todosOsBoletoReceberDoSap.Cancelar(boleto);
        Assert.Equal("G", boleto.StatusId);
        _boeTransactionMock.Verify(x => x.Add(), Times.Once);
        Assert.Equal(BoBOTToStatus.btts_Canceled, _boeTransactionMock.Object.StatusTo);
    }

    [Fact]
    public void Cancelar_deve_lancar_excecao_quando_sap_recusa_a_transacao()
    {
        _boeTransactionMock.Setup(x => x.Add()).Returns(CodigoDeErroSimulado);
        var boleto = ObterBoletoParaTeste("G");
        var excecao = Assert.Throws<Exception>(() => _todosOsBoletoReceberDoSap.Cancelar(boleto));
        Assert.Contains(DescricaoDeErroSimulado, excecao.Message);
        Assert.Contains(boleto.ParceiroCodigo, excecao.Message);
    }
}
