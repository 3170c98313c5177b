using MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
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

    [Fact]
    public void Arquivo_de_remessa_comeca_no_header_sem_marca_de_ordem_de_bytes()
    {
        var conta = TestesDosDigitosDoBoleto.Conta("237", "237_CNAB400", "09");
        conta.DocumentosCobranca = TestesDosDigitosDoBoleto.Calcular(conta, "00000000002P");
        conta.DocumentosCobranca[0].NumeroDocumento = "7001";
        conta.DocumentosCobranca[0].Sacado = new EntidadeBancaria { Nome = "Padaria", CnpjCpf = "12345678000195", Cep = "01001000" };
        var gerador = RemessaDeCobranca.ObtenhaInstancia().CrieManipuladorDeArquivo(new BancoBradescoCob400Layout());
        gerador.ContaCorrenteCobranca = (ContaCorrenteCobranca)conta;
        // The engine starts with the runtime's default encoding, which under Mono writes a mark.
        gerador.EngineDeGeracaoDoArquivo.Encoding = System.Text.Encoding.UTF8;
        var arquivo = Path.GetTempFileName();

        gerador.GereArquivo(arquivo);

        Assert.Equal("01REMESSA", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(arquivo), 0, 9));
    }
}
