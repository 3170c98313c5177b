/*
 * Builds one slip document and, through Remessa, a contract account for a given layout and bank.
 * The layout's generator then writes a remittance file to a temporary path, and its lines are read
 * back. Tests check the Itaú DDP e-mail record, the CNAB240 title value and rebate for Itaú and
 * ASA, the Itaú cheque batch numbering and trailer count, and the Itaú LSI fine and Negativar
 * instruction.
 */
using MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240Febraban;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.CNAB400LSI;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400DDP;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.Layouts;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// A remittance of a contract's layout, written by its generator for one new slip (action 01), as
/// the remittance job does; positions are those of the layout's record classes.
/// </summary>
public class TestesDasRemessasDoItauEDoAsa
{
    /// <summary>
    /// Value 750.00, due 31 December 2026; the payer's e-mail feeds the DDP record.
    /// </summary>
    private static DocumentoCobranca Documento() => new()
    {
        NossoNumero = "00000121-5", NumeroDocumento = "7001", NumeroControle = "7001", TipoDocumento = "01", Aceito = "N",
        ValorDocumento = 750m, DataVencimento = new DateTime(2026, 12, 31), DataDocumento = new DateTime(2026, 12, 1),
        Cedente = new EntidadeBancaria { Nome = "Tortaria", CnpjCpf = "12345678000195" },
        Sacado = new EntidadeBancaria { Nome = "Padaria", CnpjCpf = "12345678000195", Cep = "01001000", Uf = "SP", EnderecoDeEmail = "padaria@exemplo.com" },
        SacadorAvalista = new EntidadeBancaria()
    };

    private static string[] Remessa(ILayoutDeCobranca leiaute, string banco, DocumentoCobranca documento, string especie = null)
    {
        // The account takes the layout's code and its first Carteiras entry.
        var conta = (ContaCorrenteCobranca)TestesDosDigitosDoBoleto.Conta(banco, leiaute.CodigoDoLayout, leiaute.Carteiras.First().Codigo);
        conta.AcaoRemessa = "01";
        // especie, when given, travels in OutrasInformacoes1.
        conta.OutrasInformacoes1 = especie;
        conta.DocumentosCobranca = new List<DocumentoCobranca> { documento };
        // RemessaDeCobranca chooses the generator for the layout; the account is set on it before
        // GereArquivo writes.
        var gerador = RemessaDeCobranca.ObtenhaInstancia().CrieManipuladorDeArquivo(leiaute);
        gerador.ContaCorrenteCobranca = conta;
        var arquivo = Path.GetTempFileName();
        gerador.GereArquivo(arquivo);
        var linhas = File.ReadAllLines(arquivo);
        File.Delete(arquivo);
        return linhas;
    }

    [Fact]
    public void Remessa_cnab400_ddp_do_itau_escreve_o_registro_de_email_do_pagador()
    {
        var documento = Documento();
        documento.BancoEnviaBoletoPorEmail = true;

        var linhas = Remessa(new BancoItauCob400DdpLayout(), "341", documento);

        // Header, detail, the e-mail record starting with 5, and trailer.
        Assert.Equal(4, linhas.Length);
        Assert.StartsWith("5", linhas[2]);
        Assert.Contains("padaria@exemplo.com", linhas[2]);
    }

    /// <summary>
    /// The same CNAB240 assertions run for Itaú 341 and ASA 594.
    /// </summary>
    public static TheoryData<ILayoutDeCobranca, string> LeiautesCnab240 => new() { { new BancoItauCob240Layout(), "341" }, { new BancoAsaCob240Layout(), "594" } };

    [Theory, MemberData(nameof(LeiautesCnab240))]
    public void Remessa_cnab240_envia_o_valor_inteiro_do_titulo_e_o_abatimento_a_parte(ILayoutDeCobranca leiaute, string banco)
    {
        var documento = Documento();
        documento.ValorAbatimento = 50m;

        // Substring(13, 1) is column 14, the segment letter.
        var segmentoP = Remessa(leiaute, banco, documento).Single(l => l.Substring(13, 1) == "P");

        // Segment P: title value at 86-100, rebate at 181-195.
        Assert.Equal("000000000075000", segmentoP.Substring(85, 15));
        // 750.00 and 50.00 appear as 15 digits with two decimals, 75000 and 5000, so the rebate is
        // not taken off the title value.
        Assert.Equal("000000000005000", segmentoP.Substring(180, 15));
    }

    [Fact]
    public void Remessa_de_cheques_do_itau_numera_o_lote_desde_1_e_conta_todas_as_linhas_no_trailer()
    {
        var documento = Documento();
        documento.AgenciaCedente = "1234";
        documento.ContaCedente = "0012345-6";
        documento.ChequeCodigoDeBarra = "<34112345<0180012345>123456789012:";

        // In the lines returned, index 2 is the first segment D after the file and batch headers,
        // so its batch sequence must be 00001.
        var linhas = Remessa(new BancoItauCobCheque240Layout(), "341", documento);

        // Segment D: sequence in the batch at 9-13; file trailer: record count at 24-29.
        Assert.Equal("00001", linhas[2].Substring(8, 5));
        // The trailer counts every line of the file, itself included.
        Assert.Equal(linhas.Length.ToString("000000"), linhas[^1].Substring(23, 6));
    }

    [Fact]
    public void Remessa_lsi_do_itau_envia_a_multa_percentual_e_a_instrucao_de_negativar()
    {
        var documento = Documento();
        documento.ProtestoNegativacao = TipoProtestoNegativacaoEnum.Negativar;
        documento.DiasProtesto = 5;
        // A 2% fine sent to the remittance, dated on the due date.
        documento.Mensagens.Add(new Mensagem { TipoEnum = TipoMensagemEnum.Multa, DestinoEnum = DestinoMensagenEnum.Remessa, CodigoInstrucao = "2", Percentual = 2m, Data = documento.DataVencimento });

        var linhas = Remessa(new BancoItauCob400LayoutLsInt(), "341", documento, especie: "01");

        // Detail 1: instruction 1 at 267-268; detail 2: fine code at 2-3 and rate at 10-22.
        Assert.Equal("66", linhas[1].Substring(266, 2));
        // Detail 2 starts with record type 2 and fine code 02, and the 2% rate shows as
        // 0000000000200, with two decimals.
        Assert.StartsWith("202", linhas[2]);
        Assert.Equal("0000000000200", linhas[2].Substring(9, 13));
    }
}
