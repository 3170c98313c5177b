using System.Collections.Generic;
using MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// An account of Itaú's plain CNAB400 layout (or of Rendimento's) loads its licence and calculates its
/// slips through its bank's slip processor, as the generation does.
/// </summary>
public class TestesDoProcessadorDeBoleto
{
    [Fact]
    public void Boleto_do_itau_cnab400_recebe_nosso_numero_codigo_de_barras_e_linha_digitavel()
    {
        var conta = new ContaCorrenteCobranca(new Mock<ITodasAsImagensCobranca>().Object)
        {
            LayoutDeCobranca = "341_CNAB400", EhGeracao = true, Carteira = new Carteira { Codigo = "109" }, UltimoNossoNumero = "00000120",
            Cedente = new EntidadeBancaria { Nome = "Tortaria" },
            ContaCedente = new IdentificacaoDaContaCorrente { CodigoDoBanco = "341", NumeroDaAgencia = "0912", NumeroDaConta = "45678-9" }
        };
        conta.AtribuirBanco("341", "341", "Itaú");
        var documento = new DocumentoCobranca { DataVencimento = new DateTime(2027, 1, 8), ValorDocumento = 1250.00m };

        conta.CarregarLicenca();
        conta.CalcularBoleto(new List<DocumentoCobranca> { documento });

        Assert.Equal("00000121-5", documento.NossoNumero);
        Assert.Equal("34199168500001250001090000012150912456789000", documento.CodigoDeBarras);
        Assert.Equal("34191.09008 00012.150918 24567.890009 9 16850000125000", documento.LinhaDigitavel);
    }

    [Fact]
    public void Boleto_do_rendimento_sem_operacao_no_contrato_leva_a_operacao_zerada_no_campo_livre()
    {
        var documento = TestesDosDigitosDoBoleto.Calcular(TestesDosDigitosDoBoleto.Conta("633", "633_CNAB400", "1"), "0000000001-9").Single();

        // Free field: agency, wallet, the 7-digit operation and the own number with its digit.
        Assert.Equal("1234" + "001" + "0000000" + "00000000019", documento.CodigoDeBarras.Substring(19));
        Assert.Equal(54, documento.LinhaDigitavel.Length);
    }
}
