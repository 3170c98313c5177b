/*
 * Tests that several banks' CNAB remittance and return files put each field at the expected
 * column. Remittance cases build a collection account, pick the layout by its code from
 * LayoutsDeCobranca, and pass it to the file handler that RemessaDeCobranca creates. The account
 * must be set on that handler before the file is written, and the written lines are then read
 * back. Return cases feed built fixed-width lines either to the return reader or straight to
 * FileHelpers engines over the record classes, and one case writes a record to check its column
 * order. Positions in the comments count from 1, while Substring offsets count from 0, so column n
 * is offset n-1.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoGuanabara.Cnab400.Registros.Retorno;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoMaster.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest.Cnab400.Registros.Retorno;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.Teste.CobrancaBancaria.RetornosDeCobranca;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// Luso's remittance and Artta's return, written and read through the account of the contract as
/// the remittance and the return import do.
/// </summary>
public class TestesDosArquivosCnabDeOutrosBancos
{
    [Fact]
    public void Registro_do_sacador_avalista_do_luso_leva_a_inscricao_do_avalista()
    {
        // The account is used as a ContaCorrenteCobranca so that its contract fields and its
        // document list can be set before the file is generated.
        var conta = (ContaCorrenteCobranca)TestesDosDigitosDoBoleto.Conta("600", "600_CNAB400", "1");
        // The contract's operation (Outras informações 1) stands in the slip's free field.
        conta.OutrasInformacoes1 = "0001234";
        // The slips are calculated only after OutrasInformacoes1 is set, so they are built with
        // that operation. The result becomes the account's document list, which the generator
        // writes.
        conta.DocumentosCobranca = TestesDosDigitosDoBoleto.Calcular(conta, "00000000019");
        conta.DocumentosCobranca[0].NumeroDocumento = "7001";
        conta.DocumentosCobranca[0].Sacado = new EntidadeBancaria { Nome = "Padaria", CnpjCpf = "12345678000195", Cep = "01001000" };
        // The CPF "98765432100" has 11 digits; the record is expected to left-pad it with zeros to
        // 14 digits, giving "00098765432100".
        conta.DocumentosCobranca[0].SacadorAvalista =
            new EntidadeBancaria { Nome = "Avalista", CnpjCpf = "98765432100", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cpf };
        // Single throws when no layout, or more than one, carries the code 600_CNAB400, so a
        // layout that is missing or registered twice fails here instead of producing a wrong file.
        var gerador = RemessaDeCobranca.ObtenhaInstancia().CrieManipuladorDeArquivo(
            new LayoutsDeCobranca().ObterTodosOsLayouts().Single(l => l.CodigoDoLayout == "600_CNAB400"));
        // The handler writes from this account, so the account has to be assigned before
        // GereArquivo runs.
        gerador.ContaCorrenteCobranca = conta;

        // GetTempFileName creates an empty file and returns its path; the generator then writes
        // into that file.
        var arquivo = Path.GetTempFileName();
        gerador.GereArquivo(arquivo);
        // All lines are read into memory before the file is deleted. The assertion expects the
        // guarantor's record 5 as the third line, right after the slip's own record.
        var linhas = File.ReadAllLines(arquivo);
        File.Delete(arquivo);

        // Record 5, 1-17: record type, CPF type "01" and the guarantor's CPF.
        Assert.Equal("5" + "01" + "00098765432100", linhas[2].Substring(0, 17));
    }

    [Fact]
    public void Retorno_cnab400_do_artta_sem_pagamento_nao_da_desconto()
    {
        // The detail line is written as text at set columns, and runs of 13 zeros fill fields that
        // must read as zero.
        var zeros = new string('0', 13);
        var conta = TestesDaLeituraDoRetornoDeCobranca.Leia("482_Cnab400",
            TestesDaLeituraDoRetornoDeCobranca.Linha((1, "1010000000002000000141226" + zeros + zeros + "0000000075000" + "7"),
                  (101, zeros), (119, zeros + zeros)),
            TestesDaLeituraDoRetornoDeCobranca.Linha((1, "9")));

        // Assert.Single fails unless exactly one occurrence is read, so the closing line starting
        // with 9 must add none. The face value text "0000000075000" carries two implied decimals:
        // 75000 cents reads as 750.00.
        var ocorrencia = Assert.Single(conta.OcorrenciasCobranca);
        // Entry confirmed: face value 750.00, nothing paid, so no shortfall counts as discount.
        Assert.Equal(("02", 750.00m, 0m, 0m), (ocorrencia.OcorrenciaCodigo, ocorrencia.ValorPago, ocorrencia.ValorCredito, ocorrencia.ValorDesconto));
    }

    /// <summary>The lines of the layout's remittance for the account (file removed after).</summary>
    private static string[] Remessa(ContaCorrenteCobranca conta, string layout)
    {
        // The layout is looked up the same way as in the first test.
        // TestesDaRemessaDeCobranca.Linhas does the writing and reading once the account is set.
        var gerador = RemessaDeCobranca.ObtenhaInstancia().CrieManipuladorDeArquivo(
            new LayoutsDeCobranca().ObterTodosOsLayouts().Single(l => l.CodigoDoLayout == layout));
        gerador.ContaCorrenteCobranca = conta;
        return TestesDaRemessaDeCobranca.Linhas(gerador);
    }

    [Fact]
    public void Registro_7_do_finaxis_leva_o_endereco_do_sacador_avalista()
    {
        var conta = (ContaCorrenteCobranca)TestesDosDigitosDoBoleto.Conta("094", "094_Cnab400", "10");
        conta.DocumentosCobranca = TestesDosDigitosDoBoleto.Calcular(conta, "0000000001");
        conta.DocumentosCobranca[0].NumeroDocumento = "7001";
        conta.DocumentosCobranca[0].Sacado = new EntidadeBancaria { Nome = "Padaria", CnpjCpf = "12345678000195", Cep = "01001000" };
        // The guarantor's data is given in mixed case, with an accent and a dashed CEP. The
        // expected record holds it upper-cased and without the accent ("SAO PAULO"), with street
        // and number joined as "RUA DIREITA, 10 -", and with the CEP "01002-000" split into
        // "01002" and "000".
        conta.DocumentosCobranca[0].SacadorAvalista = new EntidadeBancaria
            { Nome = "Avalista", Endereco = "Rua Direita", NumeroDoEndereco = "10", Cep = "01002-000", Cidade = "São Paulo", Uf = "SP" };

        // Exactly one remittance line may start with 7. Substring(1, 75) covers columns 2 to 76,
        // which is 45 + 5 + 3 + 20 + 2 = 75 characters.
        var detalhe7 = Assert.Single(Remessa(conta, "094_Cnab400"), l => l.StartsWith('7'));
        // Address at 2-46, CEP at 47-51 and its suffix at 52-54, city at 55-74, state at 75-76.
        Assert.Equal("RUA DIREITA, 10 -".PadRight(45) + "01002" + "000" + "SAO PAULO".PadRight(20) + "SP", detalhe7.Substring(1, 75));
    }

    /// <summary>The lines of the Sicoob remittance of one slip with the messages; no slip processor serves 756, so the account is built here as the account service would.</summary>
    private static string[] RemessaDoSicoob(params Mensagem[] mensagens)
    {
        // The same assignor and account identification objects are given to both the slip and the
        // account.
        var cedente = new EntidadeBancaria { Nome = "Tortaria", CnpjCpf = "12345678000195", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj };
        var contaCedente = new IdentificacaoDaContaCorrente { CodigoDoBanco = "756", NumeroDaAgencia = "1234", NumeroDaConta = "12345", DigitoVerificadorDaConta = "6" };
        // The own number is filled in directly, because no slip processor runs for bank 756 in
        // this builder.
        var documento = new DocumentoCobranca
        {
            NossoNumero = "0000001", NumeroDocumento = "7001", TipoDocumento = "02", DataVencimento = new DateTime(2026, 12, 31), ValorDocumento = 0.20m, Demonstrativo = "",
            Cedente = cedente, ContaCorrenteCedente = contaCedente, Sacado = new EntidadeBancaria { Nome = "Padaria", CnpjCpf = "11222333000181", Cep = "01001000" }
        };
        // Each case's messages go onto the slip's own list; the layout reads them there to fill
        // the fine and discount fields.
        documento.Mensagens.AddRange(mensagens);
        var conta = new ContaCorrenteCobranca(new Mock<ITodasAsImagensCobranca>().Object)
        {
            LayoutDeCobranca = "756_CNAB240", EhRemessa = true, AcaoRemessa = "01", Carteira = new Carteira { Codigo = "1" }, Cedente = cedente, ContaCedente = contaCedente,
            DocumentosCobranca = new List<DocumentoCobranca> { documento }
        };
        conta.AtribuirBanco("756", "756", "Sicoob");
        // Uses the shared Remessa helper, so layout lookup, generation and file removal work the
        // same as for the other banks.
        return Remessa(conta, "756_CNAB240");
    }

    [Fact]
    public void Multa_percentual_sem_valor_vai_no_segmento_r_do_sicoob()
    {
        // The single line whose 14th character (offset 13) is 'R' is segment R. Percentual 2m is
        // written as "000000000000200", that is 2.00 with two implied decimals in 15 digits. The
        // date 2027-01-01 is written day first as "01012027". Substring(65, 24) covers 1 + 8 + 15
        // characters.
        var segmentoR = Assert.Single(RemessaDoSicoob(new Mensagem
        {
            TipoEnum = TipoMensagemEnum.Multa, DestinoEnum = DestinoMensagenEnum.BoletoERemessa, CodigoInstrucao = "2", Percentual = 2m, Data = new DateTime(2027, 1, 1), Descricao = "Multa de 2%"
        }), l => l[13] == 'R');
        // Fine code at 66, its date at 67-74 and the 2.00% at 75-89.
        Assert.Equal("2" + "01012027" + "000000000000200", segmentoR.Substring(65, 24));
    }

    [Fact]
    public void Descontos_do_sicoob_vao_em_ordem_de_codigo_o_primeiro_no_segmento_p_e_o_segundo_no_r()
    {
        // Builds a discount message for the remittance with the given code and value. Only these
        // two fields differ between the two discounts.
        Mensagem Desconto(int codigo, decimal valor) =>
            new() { TipoEnum = TipoMensagemEnum.Desconto, DestinoEnum = DestinoMensagenEnum.Remessa, Codigo = codigo, CodigoInstrucao = "1", Valor = valor, Data = new DateTime(2026, 12, 20) };
        // The discounts are passed with code 2 first, so the result shows that the layout orders
        // them by Codigo, not by list order. 10m is expected as "000000000001000" and 20m as
        // "000000000002000".
        var linhas = RemessaDoSicoob(Desconto(2, 20m), Desconto(1, 10m));

        // Discount 1 value at 151-165 of segment P, discount 2 value at 27-41 of segment R.
        Assert.Equal(("000000000001000", "000000000002000"), (linhas.Single(l => l[13] == 'P').Substring(150, 15), linhas.Single(l => l[13] == 'R').Substring(26, 15)));
    }

    [Fact]
    public void Registros_de_retorno_cnab400_do_guanabara_e_do_ouribank_leem_o_tipo_na_coluna_1()
    {
        // The trailer is 394 columns plus a 6-digit sequence, 400 in all. In "9201041", columns 5
        // to 7 hold "041", which is read as the bank.
        var trailer = new FileHelperEngine<BancoGuanabaraCob400TrailerRetorno>().ReadString("9201041".PadRight(394) + "000009").Single();
        // "02RETORNO01" fills 11 columns, then 15 + 20 + 30 more bring the text to column 76.
        // "712" therefore lands at columns 77 to 79 and "311226" at 95 to 100, which is read day
        // first as 31/12/2026.
        var header = new FileHelperEngine<BancoOuribankCob400HeaderRetorno>().ReadString(("02RETORNO01" + "COBRANCA".PadRight(15) + "1".PadLeft(20, '0')
            + "TORTARIA".PadRight(30) + "712" + "OURIBANK".PadRight(15) + "311226").PadRight(394) + "000001").Single();
        // "9201712" puts "712" at columns 5 to 7. The 10 blanks fill columns 8 to 17, so
        // "00000003" sits at 18 to 25.
        var trailerOuribank = new FileHelperEngine<BancoOuribankCob400TrailerRetorno>().ReadString(("9201712" + new string(' ', 10) + "00000003").PadRight(394) + "000005").Single();

        // Trailer: bank at 5-7, sequence at 395-400; header: bank at 77-79, generation date at 95-100;
        // Ouribank's trailer: bank at 5-7, count of simple-collection titles at 18-25.
        Assert.Equal(("041", "000009"), (trailer.Banco, trailer.SequencialRegistro));
        Assert.Equal(("712", new DateTime(2026, 12, 31)), (header.Banco, header.DataGeracao));
        Assert.Equal(("712", "00000003", "000005"), (trailerOuribank.Banco, trailerOuribank.TitulosCobrancaSimples, trailerOuribank.SequencialRegistro));
    }

    [Fact]
    public void Segmento_s_do_banco_master_leva_o_tipo_na_posicao_8_e_o_segmento_na_14()
    {
        // WriteString pads the numeric fields to their widths: LoteDeServico "1" becomes "0001"
        // and SequencialRegistroLote "3" becomes "00003". The record type 3 and the segment letter
        // S are not set here, so they come from the record class. The asserted 47 characters are
        // 3+4+1+5+1+1+2+1 plus the 29-character message.
        var linha = new FileHelperEngine<BancoMasterCob240SegmentoS3>().WriteString(new[]
        {
            new BancoMasterCob240SegmentoS3 { Banco = "243", LoteDeServico = "1", SequencialRegistroLote = "3", CodigoMovimentoRemessa = "01", TipoImpressao = "3", Mensagem5 = "NAO RECEBER APOS O VENCIMENTO" }
        });

        // Bank, batch, type 3, sequence, segment S, blank, movement, print type, then message 5 at 19-58.
        Assert.Equal("243" + "0001" + "3" + "00003" + "S" + " " + "01" + "3" + "NAO RECEBER APOS O VENCIMENTO", linha.Substring(0, 47));
    }
}
