/*
 * Tests that generate a one-slip remittance for various bank layouts and check the optional
 * records written after the slip's record, at fixed columns. Remessa builds the assignor, the
 * account identification and the slip from fixed data, then lets each case change the slip through
 * a callback before the account is built. It takes the bank from the first three characters of the
 * layout code, writes the file through the layout's handler and returns its lines. Mensagem builds
 * a message with instruction code "1", code 1 and a fixed date, so cases differ only in type,
 * destination, value and text.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// The records a remittance writes after a slip's transaction record (guarantor, messages,
/// invoices, further discounts) carry that slip's own data, in the positions of the bank's record.
/// </summary>
public class TestesDosRegistrosOpcionaisDaRemessa
{
    /// <summary>The lines of the layout's remittance of one slip, filled in by the case (file removed after).</summary>
    private static string[] Remessa(string layout, Action<DocumentoCobranca> preencher, string acaoRemessa = null)
    {
        // For "633_CNAB400" this gives "633"; every layout code used in these cases begins with
        // its three-digit bank code.
        var banco = layout.Substring(0, 3);
        var cedente = new EntidadeBancaria { Nome = "Tortaria", CnpjCpf = "12345678000195", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj };
        var contaCedente = new IdentificacaoDaContaCorrente { CodigoDoBanco = banco, NumeroDaAgencia = "1234", NumeroDaConta = "12345", DigitoVerificadorDaConta = "6" };
        var documento = new DocumentoCobranca
        {
            NumeroBanco = banco, NossoNumero = "00000000011", NumeroDocumento = "7001", TipoDocumento = "01", DataVencimento = new DateTime(2026, 12, 31), ValorDocumento = 750m,
            Cedente = cedente, ContaCorrenteCedente = contaCedente,
            Sacado = new EntidadeBancaria { Nome = "Padaria", CnpjCpf = "11222333000181", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj, Cep = "01001000" }
        };
        // The callback runs before the account is built, so whatever it changes is part of the
        // slip that the handler writes.
        preencher(documento);
        var conta = new ContaCorrenteCobranca(new Mock<ITodasAsImagensCobranca>().Object)
        {
            LayoutDeCobranca = layout, EhRemessa = true, AcaoRemessa = acaoRemessa, Carteira = new Carteira { Codigo = "1" }, Cedente = cedente, ContaCedente = contaCedente,
            DocumentosCobranca = new List<DocumentoCobranca> { documento }
        };
        conta.AtribuirBanco(banco, banco, "Banco");
        var gerador = RemessaDeCobranca.ObtenhaInstancia().CrieManipuladorDeArquivo(new LayoutsDeCobranca().ObterTodosOsLayouts().Single(l => l.CodigoDoLayout == layout));
        gerador.ContaCorrenteCobranca = conta;
        var arquivo = Path.GetTempFileName();
        // try/finally removes the temporary file even when generation throws.
        try
        {
            gerador.GereArquivo(arquivo);
            // The lines are read fully before the finally block deletes the file.
            return File.ReadAllLines(arquivo);
        }
        finally
        {
            File.Delete(arquivo);
        }
    }

    private static Mensagem Mensagem(TipoMensagemEnum tipo, DestinoMensagenEnum destino, decimal valor = 0, string descricao = "") =>
        new() { TipoEnum = tipo, DestinoEnum = destino, Valor = valor, Descricao = descricao, CodigoInstrucao = "1", Codigo = 1, Data = new DateTime(2026, 12, 20) };

    [Theory]
    [InlineData("633_CNAB400")]
    [InlineData("637_CNAB400")]
    [InlineData("741_CNAB400")]
    public void Registro_do_sacador_avalista_leva_o_tipo_e_o_documento_do_avalista(string layout)
    {
        // The CPF "987.654.321-00" is given with punctuation and is expected as digits only,
        // left-padded to 14 as "00098765432100".
        var linhas = Remessa(layout, d => d.SacadorAvalista = new EntidadeBancaria { Nome = "Avalista", CnpjCpf = "987.654.321-00", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cpf });

        // Exactly one line may start with 5, the guarantor's record.
        var sacador = Assert.Single(linhas, l => l.StartsWith('5'));
        // Inscription type at 2-3 and number at 4-17.
        Assert.Equal("01" + "00098765432100", sacador.Substring(1, 16));
    }

    [Theory]
    [InlineData("329_CNAB400")]
    [InlineData("633_CNAB400")]
    [InlineData("741_CNAB400")]
    public void Outra_mensagem_da_remessa_vai_para_o_registro_de_mensagens(string layout)
    {
        // The message is given in mixed case and is expected upper-cased somewhere in the file.
        var linhas = Remessa(layout, d => d.Mensagens.Add(Mensagem(TipoMensagemEnum.Outras, DestinoMensagenEnum.Remessa, descricao: "Nao receber apos o vencimento")));

        Assert.Contains(linhas, l => l.Contains("NAO RECEBER APOS O VENCIMENTO"));
    }

    [Theory]
    [InlineData("633_CNAB400")]
    [InlineData("741_CNAB400")]
    public void Registro_de_notas_fiscais_leva_o_numero_da_segunda_e_da_terceira_nota(string layout)
    {
        // Every note has the same value, date and a 44-character key, so the notes differ only by
        // number.
        NotaFiscal Nota(string numero) => new() { Numero = numero, ValorNota = 250m, DataEmissao = new DateTime(2026, 12, 1), Chave = new string('3', 44) };
        var linhas = Remessa(layout, d =>
        {
            d.GerarRegistroNotaFiscalNaRemessa = true;
            d.NotasFiscais = new List<INotaFiscal> { Nota("501"), Nota("502"), Nota("503") };
        });

        // Only the second and third numbers are checked: "502" and "503", each zero-padded to 15
        // digits, which makes the 30 characters at offset 83.
        var notas = Assert.Single(linhas, l => l.StartsWith('4'));
        // Second note's number at 84-98, third's at 99-113.
        Assert.Equal("000000000000502" + "000000000000503", notas.Substring(83, 30));
    }

    [Fact]
    public void Registros_2_e_3_do_artta_comecam_pelo_tipo_e_terminam_no_sequencial()
    {
        // The tuple assignment sets both flags at once: sending the slip by e-mail, and the
        // payer's address.
        var linhas = Remessa("482_Cnab400", d => (d.BancoEnviaBoletoPorEmail, d.Sacado.EnderecoDeEmail) = (true, "padaria@exemplo.com.br"), acaoRemessa: "01");

        // Type at 1, the payer's e-mail (record 2) or the company at the bank (record 3) from 2, sequence at 395-400.
        Assert.Equal(("2padaria@exemplo.com.br", "000003"), (linhas[2].Substring(0, 23), linhas[2].Substring(394)));
        // The sequence follows the line's position: the third line (index 2) ends in "000003" and
        // the fourth in "000004".
        Assert.Equal(("30", "000004"), (linhas[3].Substring(0, 2), linhas[3].Substring(394)));
    }

    [Fact]
    public void Registro_de_mensagens_do_itau_sofisa_tem_400_colunas()
    {
        var linhas = Remessa("341_CNAB400_SOF", d =>
        {
            // The wallet is set on the slip itself, not only on the account.
            d.Carteira = "109";
            d.Mensagens.Add(Mensagem(TipoMensagemEnum.Outras, DestinoMensagenEnum.Remessa, descricao: "Nao receber apos o vencimento"));
        }, acaoRemessa: "01");

        // Type at 1, message 1 from 2, sequence at 395-400.
        Assert.Equal((400, "1NAO RECEBER APOS O VENCIMENTO", "000003"), (linhas[2].Length, linhas[2].Substring(0, 30), linhas[2].Substring(394)));
    }

    [Fact]
    public void Registro_6_do_safra_leva_o_segundo_desconto_da_remessa()
    {
        // The first discount goes to the slip only, the second to the remittance only and the
        // third to both. Once the slip-only 10 is dropped, the remittance's discounts are 20 and
        // 30, so record 6 is expected to carry 30.00 as "0000000003000".
        var linhas = Remessa("422_CNAB400", d => d.Mensagens.AddRange(new[]
        {
            Mensagem(TipoMensagemEnum.Desconto, DestinoMensagenEnum.Boleto, 10m),
            Mensagem(TipoMensagemEnum.Desconto, DestinoMensagenEnum.Remessa, 20m),
            Mensagem(TipoMensagemEnum.Desconto, DestinoMensagenEnum.BoletoERemessa, 30m)
        }));

        var detalhe6 = Assert.Single(linhas, l => l.StartsWith('6'));
        // Discount 2 value at 25-37.
        Assert.Equal("0000000003000", detalhe6.Substring(24, 13));
    }

    [Fact]
    public void Remessa_da_id_leva_o_tipo_na_coluna_1_e_o_cnpj_do_cedente_depois_do_nome_de_46_posicoes()
    {
        // "Tortaria Ltda." is expected as "TORTARIA LTDA" padded to 46 columns and followed by the
        // 14-digit CNPJ, 60 characters from offset 334. These lines are 444 columns long, so the
        // sequence starts at offset 438.
        var linhas = Remessa("439_Cnab444", d => d.Cedente.Nome = "Tortaria Ltda.");

        // Detail: type at 1, name at 335-380, CNPJ at 381-394, sequence at 439-444; trailer: type at 1, sequence at 439-444.
        Assert.Equal(("1", "TORTARIA LTDA".PadRight(46) + "12345678000195", "000002"), (linhas[1].Substring(0, 1), linhas[1].Substring(334, 60), linhas[1].Substring(438)));
        // The trailer is the third line, and its sequence "000003" matches its position.
        Assert.Equal(("9", "000003"), (linhas[2].Substring(0, 1), linhas[2].Substring(438)));
    }
}
