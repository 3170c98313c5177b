using MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT.Layout;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BMA;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400C6;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SARF;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400TKM;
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

    /// <summary>The lines that the generator writes to a file (removed after).</summary>
    internal static string[] Linhas(BaseGerarArquivoRemessaCobranca gerador)
    {
        var arquivo = Path.GetTempFileName();
        gerador.GereArquivo(arquivo);
        var linhas = File.ReadAllLines(arquivo);
        File.Delete(arquivo);
        return linhas;
    }

    /// <summary>The generator of one of the bank's 400-column layouts, with its one slip.</summary>
    private static BaseGerarArquivoRemessaCobranca GeradorDoBradesco(Type tipoDoLeiaute, out DocumentoCobranca documento)
    {
        var leiaute = (ILayoutDeCobranca)Activator.CreateInstance(tipoDoLeiaute)!;
        var gerador = Gerador(leiaute, "237", leiaute.CodigoDoLayout, "09", "00000000002P");
        documento = gerador.ContaCorrenteCobranca.DocumentosCobranca[0];
        return gerador;
    }

    [Theory]
    [InlineData(typeof(BancoBradescoCob400Layout))]
    [InlineData(typeof(BancoBradescoCob400LayoutTkm))]
    [InlineData(typeof(BancoBradescoCob400LayoutFdic))]
    public void Conta_do_cedente_do_boleto_vai_com_sete_digitos_na_identificacao_da_empresa(Type leiaute)
    {
        var gerador = GeradorDoBradesco(leiaute, out var documento);
        (documento.CendenteDifBoleto, documento.AgenciaCedente, documento.ContaCedente) = (true, "4321", "98765-4");

        // Columns 21-37: "0", wallet (3), agency (5), account (7) and its digit.
        Assert.Equal("0" + "009" + "04321" + "0098765" + "4", Linhas(gerador)[1].Substring(20, 17));
    }

    [Theory]
    [InlineData(typeof(BancoBradescoCob400LayoutBma))]
    [InlineData(typeof(BancoBradescoCob400LayoutSarf))]
    [InlineData(typeof(BancoBradescoCob400LayoutC6))]
    public void Mensagem_de_outras_instrucoes_vai_na_quarta_mensagem_do_detalhe_2(Type leiaute)
    {
        var gerador = GeradorDoBradesco(leiaute, out var documento);
        documento.Mensagens.Add(new Mensagem { TipoEnum = TipoMensagemEnum.Outras, DestinoEnum = DestinoMensagenEnum.Remessa, Descricao = "Nao receber apos 30 dias" });

        // The slip's only message makes the detail 2 record, whose message 4 is at columns 242-321.
        var detalhe2 = Assert.Single(Linhas(gerador), l => l.StartsWith("2"));
        Assert.Equal("NAO RECEBER APOS 30 DIAS", detalhe2.Substring(241, 80).TrimEnd());
    }

    [Fact]
    public void Remessa_nt_do_bradesco_da_o_desconto_do_boleto_e_o_desconto_financeiro_como_abatimento()
    {
        var gerador = GeradorDoBradesco(typeof(BancoBradescoCob400LayoutNT), out var documento);
        (documento.ValorDesconto, documento.DescontoFinanceiro) = (5m, 10m);

        // Face value 67-79 (gross), discount date and value 197-215, abatement 248-260.
        var detalhe = Linhas(gerador)[1];
        Assert.Equal("0000000076000", detalhe.Substring(66, 13));
        Assert.Equal("311226" + "0000000000500", detalhe.Substring(196, 19));
        Assert.Equal("0000000001000", detalhe.Substring(247, 13));
    }

    [Fact]
    public void Remessa_nt_do_bradesco_da_o_tipo_de_inscricao_do_pagador()
    {
        var gerador = GeradorDoBradesco(typeof(BancoBradescoCob400LayoutNT), out var documento);
        gerador.ContaCorrenteCobranca.Cedente.TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj;
        documento.Sacado = new EntidadeBancaria { Nome = "Maria", CnpjCpf = "987.654.321-00", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cpf, Cep = "01001000" };

        // The payer's inscription type (01, CPF) at 2-3 and number at 4-17, under a CNPJ holder.
        Assert.Equal("01" + "00098765432100", Linhas(gerador)[1].Substring(1, 16));
    }

    [Fact]
    public void Header_da_remessa_genial_tem_o_sistema_antes_do_sequencial_da_remessa()
    {
        var gerador = GeradorDoBradesco(typeof(BancoBradescoCob400LayoutGenial), out _);
        gerador.ContaCorrenteCobranca.NumeroRemessa = 42;

        // System "MX" at 109-110, remittance number at 111-117, blanks at 118-394.
        Assert.Equal("MX" + "0000042" + new string(' ', 277), Linhas(gerador)[0].Substring(108, 286));
    }

    [Fact]
    public void Registro_7_da_remessa_genial_tem_a_cidade_do_beneficiario()
    {
        var gerador = GeradorDoBradesco(typeof(BancoBradescoCob400LayoutGenial), out var documento);
        documento.Cedente = new EntidadeBancaria { Endereco = "Rua Um", Cep = "13010000", Cidade = "Campinas", Uf = "SP" };
        documento.Sacado.Cidade = "Santos";

        // Address 2-46, postal code 47-54, city 55-74 and state 75-76.
        var registro7 = Assert.Single(Linhas(gerador), l => l.StartsWith("7"));
        Assert.Equal("CAMPINAS            SP", registro7.Substring(54, 22));
    }
}
