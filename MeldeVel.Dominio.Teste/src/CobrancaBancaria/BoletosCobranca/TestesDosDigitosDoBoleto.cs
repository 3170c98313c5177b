using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;

/// <summary>
/// A slip is calculated by the account of its contract, as generation, remittance and printing
/// do: the own number that generation stores (with its digit, without symbols) stands in the
/// barcode's free field, so slips of one contract get lines of their own.
/// </summary>
public class TestesDosDigitosDoBoleto
{
    internal static IContaCorrenteCobranca Conta(string banco, string layout, string carteira)
    {
        var filial = new Mock<IServicoDeFilial>();
        filial.Setup(x => x.ObterEntidadeFilial(1, null, false)).Returns(new EntidadeBancaria { Nome = "Tortaria", CnpjCpf = "12345678000195" });
        var contrato = new ContratoBancario
        {
            Codigo = 1, EmpresaId = 1, Descricao = "Cobrança", BancoNumero = banco, LayoutDeRemessa = layout, Agencia = "1234", Conta = "0012345-6", Convenio = "7654321",
            ModalidadeId = 1, EmpresaLocal = new EmpresaLocal { Codigo = 1, CodigoDaFilial = 1 },
            Licencas = new List<ContratoBancarioLicenca> { new() { ModalidadeId = 1, OrigemBanco = true, BancoCodigo = banco, CarteiraCodigo = carteira, LayoutRemessa = layout } }
        };
        return new ServicoDeContaCorrente(new Mock<ITodasAsImagensCobranca>().Object, filial.Object).ObterContaCorrente(contrato, 1, ehGeracao: true);
    }

    internal static List<DocumentoCobranca> Calcular(IContaCorrenteCobranca conta, params string[] nossosNumeros)
    {
        var documentos = nossosNumeros.Select(n => new DocumentoCobranca { NossoNumero = n, ValorDocumento = 750m, DataVencimento = new DateTime(2026, 12, 31) }).ToList();
        conta.CalcularBoleto(documentos);
        return documentos;
    }

    [Fact]
    public void Boleto_do_bradesco_le_o_nosso_numero_gravado_sem_o_seu_digito()
    {
        var documento = Calcular(Conta("237", "237_CNAB400", "09"), "00000000002P").Single();

        Assert.Equal(44, documento.CodigoDeBarras.Length);
        // Free field: agency, wallet, the 11-digit own number, account and 0.
        Assert.Equal("1234" + "09" + "00000000002" + "0012345" + "0", documento.CodigoDeBarras.Substring(19));
        Assert.StartsWith("23791.23405 90000.000001 02001.234505 ", documento.LinhaDigitavel);
    }

    [Fact]
    public void Boletos_do_santander_tem_o_nosso_numero_no_campo_livre()
    {
        var documentos = Calcular(Conta("033", "033_CNAB400", "101"), "0000000000019", "0000000000027");

        // Free field: 9, the 7-digit agreement, the 13-digit own number, 0 and the wallet.
        Assert.All(documentos, d => Assert.Equal(44, d.CodigoDeBarras.Length));
        Assert.Equal(new[] { "976543210000000000019" + "0101", "976543210000000000027" + "0101" }, documentos.Select(d => d.CodigoDeBarras.Substring(19)));
        Assert.NotEqual(documentos[0].LinhaDigitavel.Substring(0, 36), documentos[1].LinhaDigitavel.Substring(0, 36));
    }
}
