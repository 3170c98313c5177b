using System.Xml.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.ArquivosDePagamento;

/// <summary>
/// The payment remittance of a contract's layout, written from the account as the remittance job
/// builds it (ServicoDeGeracaoDeArquivoDeRemessa), and the return read back through the account as
/// the return import reads it.
/// </summary>
public class TestesDosArquivosDePagamentoDosBancos
{
    private static TransacaoDePagamento Pagamento(EnumModalidadesDePagamentoGenerico modalidade) => new()
    {
        ModalidadeDePagamento = modalidade, TipoDePagamento = EnumTipoDePagamentoGenerico.Fornecedores,
        TipoDeMovimento = EnumTiposDeMovimentoGenerico.Inclusao, CodigoDeInstrucaoDeMovimento = EnumCodigosDoMovimentoGenerico.InclusaoDePagamento,
        SeuNumero = "OP1001", NumeroDoDocumento = "1001", FinalidadeDocTedTransferenciaPorBanco = "01", NomeDoFavorecido = "Fornecedor Beta SA",
        DataDePagamento = new DateTime(2026, 12, 16), DataDeVencimento = new DateTime(2026, 12, 16), ValorDoPagamento = 820.35m, ValorDoDocumento = 820.35m,
        Cedente = new EntidadeBancaria { Nome = "Fornecedor Beta SA", CnpjCpf = "44555666000181", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj,
            Endereco = "Rua B", NumeroDoEndereco = "20", ComplementoDoEndereco = "", Cidade = "Sao Paulo", Uf = "SP", Cep = "01002000" },
        ContaFavorecido = new IdentificacaoDaContaCorrente { CodigoDoBanco = "237", NumeroDaAgencia = "3210", DigitoVerificadorDaAgencia = "0",
            NumeroDaConta = "55443", DigitoVerificadorDaConta = "1" }
    };

    private static ContaCorrente Conta(string layout, string banco, params TransacaoDePagamento[] pagamentos)
    {
        var conta = new ContaCorrente
        {
            LayoutDePagamento = layout, CodigoDoBanco = banco, NomeDoBanco = "BANCO", NumeroDoConvenio = "123456789012", NumeroDaRemessa = 1,
            SequencialDiarioDaRemessa = 1, DataEHoraDaRemessa = new DateTime(2026, 12, 15, 10, 0, 0), ParametroTransmissao = " ",
            Sacado = new EntidadeBancaria { Nome = "Tortaria Matriz", CnpjCpf = "12345678000190", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj,
                Endereco = "Rua A", NumeroDoEndereco = "10", ComplementoDoEndereco = "", Cidade = "Sao Paulo", Uf = "SP", Cep = "01001000" },
            NumeroDaConta = new IdentificacaoDaContaCorrente { CodigoDoBanco = banco, NumeroDaAgencia = "1500", DigitoVerificadorDaAgencia = "0",
                NumeroDaConta = "12345", DigitoVerificadorDaConta = "6" }
        };
        conta.ListaDePagamentos.AddRange(pagamentos);
        return conta;
    }

    private static string[] Remessa(string layout, string banco, params TransacaoDePagamento[] pagamentos)
    {
        var arquivo = Path.GetTempFileName();
        try
        {
            Conta(layout, banco, pagamentos).GereArquivoDeRemessaParaPagamento(arquivo);
            return File.ReadAllLines(arquivo);
        }
        finally
        {
            File.Delete(arquivo);
        }
    }

    private static ContaCorrente Retorno(string layout, string banco, params string[] linhas)
    {
        var arquivo = Path.GetTempFileName();
        try
        {
            File.WriteAllLines(arquivo, linhas);
            var conta = Conta(layout, banco);
            conta.LeiaArquivoDeRetornoDePagamento(arquivo);
            return conta;
        }
        finally
        {
            File.Delete(arquivo);
        }
    }

    /// <summary>
    /// A credit to an account of a contract that credits in real time, which the credit batch of
    /// these layouts selects: its segment A carries the clearing code of a credit in account.
    /// </summary>
    [Theory]
    [InlineData("594_PAG240", "594")]
    [InlineData("001_PAG240PIX", "001")]
    [InlineData("104_CNAB240", "104")]
    public void Remessa_de_credito_em_conta_em_tempo_real_escreve_o_segmento_a(string layout, string banco)
    {
        var linhas = Remessa(layout, banco, Pagamento(EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime));

        var segmentoA = Assert.Single(linhas, l => l[7] == '3' && l[13] == 'A');
        Assert.Equal("000", segmentoA.Substring(17, 3));
    }

    /// <summary>
    /// A GPS without bar code, a tax payment the contract consolidates as GPS, gets its lot with
    /// the GPS form of payment and its segment N.
    /// </summary>
    [Fact]
    public void Remessa_do_industrial_escreve_o_lote_da_gps_sem_codigo_de_barras()
    {
        var gps = Pagamento(EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts);
        gps.FormaDePagamentoBancoPadraoConsolidado = EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps;
        (gps.CodigoDaReceita, gps.IdentificacaoContribuite, gps.ValorPrincipal, gps.DataReferencia) = ("2100", -2, 820.35m, new DateTime(2026, 11, 1));

        var linhas = Remessa("604_CNAB240", "604", gps);

        Assert.Equal(new[] { "1", "3N", "5" }, linhas[1..^1].Select(l => l[7] == '3' ? "3" + l[13] : l[7].ToString()));
        Assert.Equal("17", linhas[1].Substring(11, 2));
    }

    /// <summary>
    /// A GARE-SP DR without bar code, one of the three GARE forms the Banco do Brasil GARE lot
    /// selects, gets its lot with the GARE form of payment.
    /// </summary>
    [Fact]
    public void Remessa_do_banco_do_brasil_escreve_o_lote_da_gare_dr()
    {
        var gare = Pagamento(EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts);
        gare.FormaDePagamentoBancoPadraoConsolidado = EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpDr;
        (gare.CodigoDaReceita, gare.IdentificacaoContribuite, gare.ValorPrincipal, gare.DataReferencia) = ("0460", -2, 820.35m, new DateTime(2026, 11, 1));

        var linhas = Remessa("001_PAG240PIX", "001", gare);

        Assert.Equal(new[] { "1", "3N", "5" }, linhas[1..^1].Select(l => l[7] == '3' ? "3" + l[13] : l[7].ToString()));
        Assert.Equal("22", linhas[1].Substring(11, 2));
    }

    /// <summary>
    /// An IPVA paid by its bar code joins the Caixa lot of taxes with bar code, as segment O.
    /// </summary>
    [Fact]
    public void Remessa_da_caixa_escreve_o_ipva_no_lote_de_tributos_com_codigo_de_barras()
    {
        var ipva = Pagamento(EnumModalidadesDePagamentoGenerico.Ipva);
        ipva.CodigoDeBarras = "85890000008203500001234567890123456789012345";

        var linhas = Remessa("104_CNAB240", "104", ipva);

        Assert.Equal(new[] { "1", "3O", "5" }, linhas[1..^1].Select(l => l[7] == '3' ? "3" + l[13] : l[7].ToString()));
    }

    /// <summary>
    /// The return of a credit batch sent without segment B (the contract's NaoGerarSegmentoB)
    /// gives the payment of its segment A.
    /// </summary>
    [Fact]
    public void Retorno_do_asa_de_segmento_a_sem_segmento_b_da_o_pagamento()
    {
        var credito = Pagamento(EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente);
        credito.NaoGerarSegmentoB = true;

        var conta = Retorno("594_PAG240", "594", Remessa("594_PAG240", "594", credito));

        var pagamento = Assert.Single(conta.ListaDePagamentos);
        Assert.Equal(("OP1001", 820.35m), (pagamento.SeuNumero.Trim(), pagamento.ValorDoPagamento));
    }

    /// <summary>
    /// The Caixa return of a slip followed by its segment Z gives the payment the authentication
    /// of the Z (columns 15-78) and its protocol (columns 79-103).
    /// </summary>
    [Fact]
    public void Retorno_da_caixa_da_ao_boleto_a_autenticacao_do_segmento_z()
    {
        var boleto = Pagamento(EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros);
        (boleto.CodigoDeBarras, boleto.NaoGerarSegmentoJ52) = ("23791166200000820353210090012345678901055440", true);
        var linhas = Remessa("104_CNAB240", "104", boleto).ToList();
        var segmentoJ = linhas.Single(l => l[7] == '3' && l[13] == 'J');
        var segmentoZ = (segmentoJ[..8] + "00002Z" + "AUTENTICACAO123".PadRight(64) + "PROTOCOLO456".PadRight(25)).PadRight(240);
        linhas.Insert(linhas.IndexOf(segmentoJ) + 1, segmentoZ);
        // The bank returns the lot with version 030 at columns 14-16, the one the reader takes.
        linhas[1] = linhas[1][..13] + "030" + linhas[1][16..];

        var pagamento = Assert.Single(Retorno("104_CNAB240", "104", linhas.ToArray()).ListaDePagamentos);
        Assert.Equal(("AUTENTICACAO123", "PROTOCOLO456"), (pagamento.AutenticacaoDoPagamento?.Trim(), pagamento.ProtocoloDoPagamento?.Trim()));
    }

    /// <summary>
    /// The Industrial return of its tax lots (GPS and GARE in segments N, FGTS in O with its W)
    /// gives a payment per tax, each GARE with the authentication of the segment Z after it.
    /// </summary>
    [Fact]
    public void Retorno_do_industrial_da_os_pagamentos_dos_tributos()
    {
        TransacaoDePagamento Tributo(EnumModalidadesDePagamentoGenerico modalidade, EnumFormaDePagamentoBancoPadraoConsolidado forma, string seuNumero)
        {
            var tributo = Pagamento(modalidade);
            (tributo.FormaDePagamentoBancoPadraoConsolidado, tributo.SeuNumero, tributo.CodigoDaReceita, tributo.IdentificacaoContribuite, tributo.ValorPrincipal,
                tributo.DataReferencia, tributo.CodigoDeBarras) = (forma, seuNumero, "2100", -2, 820.35m, new DateTime(2026, 11, 1), "85890000008203500001234567890123456789012345");
            return tributo;
        }
        var semCodigoDeBarras = EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts;
        var remessa = Remessa("604_CNAB240", "604", Tributo(semCodigoDeBarras, EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps, "GPS1"),
            Tributo(EnumModalidadesDePagamentoGenerico.Fgts, default, "FGTS1"),
            Tributo(semCodigoDeBarras, EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms, "GARE1"),
            Tributo(semCodigoDeBarras, EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms, "GARE2"));
        // The bank returns its code in columns 1-3 of each segment, the GARE-SP ICMS code (22) at
        // columns 133-134, and a segment Z after each GARE.
        var linhas = remessa.SelectMany(l => l[7] != '3' ? new[] { l } : l[13] == 'N' && l[132..134] == "00"
            ? new[] { "604" + l[3..132] + "22" + l[134..], ("604" + l[3..8] + "00000Z" + "AUT" + l[17..37].Trim()).PadRight(240) }
            : new[] { "604" + l[3..] });

        var conta = Retorno("604_CNAB240", "604", linhas.ToArray());

        Assert.Equal(new[] { ("FGTS1", ""), ("GPS1", ""), ("GARE1", "AUTGARE1"), ("GARE2", "AUTGARE2") },
            conta.ListaDePagamentos.Select(p => (p.SeuNumero.Trim(), p.AutenticacaoDoPagamento.Trim())));
    }

    /// <summary>
    /// A Citibank EMEA payee with an IBAN is identified by the IBAN alone: the account id is a
    /// choice of IBAN or Othr.
    /// </summary>
    [Fact]
    public void Remessa_emea_do_citibank_identifica_a_conta_do_favorecido_so_pelo_iban()
    {
        var credito = Pagamento(EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente);
        credito.ContaFavorecido.IBAN = "GB29NWBK60161331926819";

        var xml = XDocument.Parse(string.Join("\n", Remessa("EMEA_XMLV3", "999", credito)));

        var conta = xml.Descendants().Single(e => e.Name.LocalName == "CdtrAcct").Elements().Single();
        Assert.Equal(new[] { "IBAN" }, conta.Elements().Select(e => e.Name.LocalName));
    }

    /// <summary>
    /// The receipt of a payee whose name has a slash ("S/A") goes to the folder the user gives,
    /// under a name without the slash.
    /// </summary>
    [Fact]
    public void Comprovante_de_favorecido_s_a_vai_para_a_pasta_dada()
    {
        var pasta = Path.Combine(Path.GetTempPath(), "comprovantes");
        var comprovante = new ComprovantePagamento { NomeFavorecido = "Padaria S/A", NumeroBoleto = 1001 };

        var caminho = new ImpressaoDeComprovante(new Mock<ITodasAsImagensCobranca>().Object).FormatarONomeDoArquivoDePdf(comprovante, pasta);

        Directory.Delete(pasta);
        Assert.Equal(pasta, Path.GetDirectoryName(caminho));
    }
}
