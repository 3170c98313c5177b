using MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400;
using MeldeVel.Infra.Arquivos.Layouts;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// The remittance of a billing contract is written by the generator of its layout, which the
/// remittance factory finds among the generators of every layout.
/// </summary>
public class TestesDaRemessaDeCobranca
{
    [Fact]
    public void O_gerador_da_remessa_e_o_do_layout_do_contrato()
    {
        var gerador = RemessaDeCobranca.ObtenhaInstancia().CrieManipuladorDeArquivo(new BancoBradescoCob400Layout());

        Assert.IsType<RemessaBancoBradescoCob400>(gerador);
    }

    /// <summary>The generator of the layout over an account of the bank's contract, with one slip of the own number calculated.</summary>
    private static BaseGerarArquivoRemessaCobranca Gerador(ILayoutBancario leiaute, string banco, string layout, string carteira, string nossoNumero)
    {
        var conta = TestesDosDigitosDoBoleto.Conta(banco, layout, carteira);
        conta.DocumentosCobranca = TestesDosDigitosDoBoleto.Calcular(conta, nossoNumero);
        conta.DocumentosCobranca[0].NumeroDocumento = "7001";
        conta.DocumentosCobranca[0].Sacado = new EntidadeBancaria { Nome = "Padaria", CnpjCpf = "12345678000195", Cep = "01001000" };
        var gerador = RemessaDeCobranca.ObtenhaInstancia().CrieManipuladorDeArquivo(leiaute);
        gerador.ContaCorrenteCobranca = (ContaCorrenteCobranca)conta;
        return gerador;
    }

    [Fact]
    public void Arquivo_de_remessa_comeca_no_header_sem_marca_de_ordem_de_bytes()
    {
        var gerador = Gerador(new BancoBradescoCob400Layout(), "237", "237_CNAB400", "09", "00000000002P");
        // The engine starts with the runtime's default encoding, which under Mono writes a mark.
        gerador.EngineDeGeracaoDoArquivo.Encoding = System.Text.Encoding.UTF8;
        var arquivo = Path.GetTempFileName();

        gerador.GereArquivo(arquivo);
        var conteudo = File.ReadAllBytes(arquivo);
        File.Delete(arquivo);

        Assert.Equal("01REMESSA", System.Text.Encoding.ASCII.GetString(conteudo, 0, 9));
    }

    [Fact]
    public void Remessa_do_santander_segue_o_cnab_400_do_banco()
    {
        var gerador = Gerador(new BancoSantanderCob400Layout(), "033", "033_CNAB400", "101", "0000000000019");
        var arquivo = Path.GetTempFileName();

        gerador.GereArquivo(arquivo);
        var linhas = File.ReadAllLines(arquivo);
        File.Delete(arquivo);

        Assert.All(linhas, l => Assert.Equal(400, l.Length));
        // Header: remittance and service literals at 1-26, bank at 77-79; detail: bank's own number
        // at 63-70, due date, value and bank at 121-142; trailer: 3 lines.
        Assert.StartsWith("01REMESSA01COBRANCA", linhas[0]);
        Assert.Equal("033", linhas[0].Substring(76, 3));
        Assert.Equal("00000019", linhas[1].Substring(62, 8));
        Assert.Equal("311226" + "0000000075000" + "033", linhas[1].Substring(120, 22));
        Assert.StartsWith("9000003", linhas[2]);
    }
}
