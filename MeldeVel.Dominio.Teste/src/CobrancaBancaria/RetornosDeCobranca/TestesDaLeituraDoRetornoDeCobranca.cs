/*
 * Builds fixed-width return files in memory, writes them to a temporary file and reads them
 * through a ContaCorrenteCobranca set to a layout code. It then checks the file date and bank
 * taken from the header and the occurrences taken from the detail lines. Linha places texts at
 * 1-based columns over a padded line, and Leia owns the temporary file. The tests cover 400-column
 * layouts, CBR641 and 240-column segment files.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.RetornosDeCobranca;

/// <summary>
/// A billing return file is read by the reader of the account's layout, through the account as the
/// return import reads it.
/// </summary>
public class TestesDaLeituraDoRetornoDeCobranca
{
    /// <summary>
    /// The 400-column, space-padded form used by most headers, details and trailers. Zero-padded
    /// CBR641 details and 240-column lines call the other overload.
    /// </summary>
    internal static string Linha(params (int Coluna, string Texto)[] campos) => Linha(400, ' ', campos);

    private static string Linha(int tamanho, char preenchimento, params (int Coluna, string Texto)[] campos)
    {
        var linha = new string(preenchimento, tamanho).ToCharArray();
        // Columns are 1-based, so column 77 writes from index 76. A later tuple overwrites an
        // earlier one where they overlap, and a text running past tamanho makes CopyTo throw
        // ArgumentOutOfRangeException.
        foreach (var (coluna, texto) in campos)
            texto.CopyTo(0, linha, coluna - 1, texto.Length);
        return new string(linha);
    }

    /// <summary>The account of the layout, after it has read the lines as a return file (removed after).</summary>
    internal static ContaCorrenteCobranca Leia(string layout, params string[] linhas)
    {
        var arquivo = Path.GetTempFileName();
        try
        {
            File.WriteAllLines(arquivo, linhas);
            // LayoutDeCobranca is set before LeiaArquivoDeRetorno because it picks the reader. The
            // image repository is only a loose mock handed to the constructor.
            var conta = new ContaCorrenteCobranca(new Mock<ITodasAsImagensCobranca>().Object) { LayoutDeCobranca = layout };
            conta.LeiaArquivoDeRetorno(arquivo);
            return conta;
        }
        finally
        {
            // Deleting in finally removes the file even when reading throws. The account keeps
            // what it read, so it can be returned after the file is gone.
            File.Delete(arquivo);
        }
    }

    [Fact]
    public void Retorno_cnab400_do_vortx_e_lido_nas_posicoes_do_header_e_do_detalhe()
    {
        // Thirteen zeros fill one 13-digit amount field. Runs of them push the one non-zero run
        // into place: from column 228, two runs put the 750.00 at 254-266, which becomes
        // ValorPago.
        var zeros = new string('0', 13);
        var conta = Leia("310_Cnab400",
            Linha((1, "02RETORNO01COBRANCA"), (77, "310VORTX"), (95, "141226"), (395, "000001")),
            Linha((1, "1"), (21, "00210091201234560"), (38, "7"), (71, "000000000071"), (109, "06141226"), (117, "5001-1"),
                  (147, "0801270000000075000310"), (176, "0000000000250"), (228, zeros + zeros + "0000000075000" + zeros + zeros),
                  (296, "141226"), (395, "000002")),
            Linha((1, "9201310"), (395, "000003")));

        // The six digits at header column 95 become DataDoArquivo.
        var ocorrencia = Assert.Single(conta.OcorrenciasCobranca);
        Assert.Equal(new DateTime(2026, 12, 14), conta.DataDoArquivo);
        Assert.Equal(("06", "7", "000000000071", "21"), (ocorrencia.OcorrenciaCodigo, ocorrencia.NumeroControle, ocorrencia.NossoNumero, ocorrencia.Carteira));
        // Amounts carry two implied decimals, so "0000000000250" at 176-188 gives the 2.50 fee.
        Assert.Equal((750.00m, 2.50m, "14/12/2026"), (ocorrencia.ValorPago, ocorrencia.ValorTaxaCobranca, ocorrencia.DataCredito));
    }

    [Fact]
    public void Retorno_cnab400_do_itau_e_lido_nas_posicoes_que_o_seletor_confere()
    {
        var zeros = new string('0', 13);
        // Here the amount runs start at 215, and three runs again put 1250.00 at 254-266. The
        // assertions show it landing in both ValorPago and ValorCredito.
        var conta = Leia("341_CNAB400",
            Linha((1, "02RETORNO01COBRANCA"), (27, "091200456789"), (77, "341BANCO ITAU SA"), (95, "141226"), (395, "000001")),
            Linha((1, "10211222333000181091200456789"), (38, "1501-1"), (83, "109000001215"), (108, "I06141226"), (117, "1501-1"),
                  (147, "0801270000000125000341"), (176, "0000000000250"), (215, zeros + zeros + zeros + "0000000125000" + zeros + zeros),
                  (296, "151226"), (395, "000002")),
            Linha((1, "9201341"), (395, "000003")));

        var ocorrencia = Assert.Single(conta.OcorrenciasCobranca);
        Assert.Equal((new DateTime(2026, 12, 14), "341"), (conta.DataDoArquivo, conta.Banco));
        Assert.Equal(("06", "000001215", "109", "0912", "456789", "1501-1"), (ocorrencia.OcorrenciaCodigo, ocorrencia.NossoNumero, ocorrencia.Carteira, ocorrencia.Agencia, ocorrencia.ContaBancaria, ocorrencia.NumeroControle));
        Assert.Equal((1250.00m, 1250.00m, 2.50m, "15/12/2026", true), (ocorrencia.ValorCredito, ocorrencia.ValorPago, ocorrencia.ValorTaxaCobranca, ocorrencia.DataCredito, ocorrencia.Pagamento));
    }

    [Fact]
    public void Retorno_cbr641_do_convenio_7_da_a_data_e_o_banco_do_header_ao_arquivo_e_as_ocorrencias()
    {
        // The detail is padded with '0', not spaces. The bank at header columns 77-79 reaches both
        // the account and the occurrence.
        var conta = Leia("001_CBR641_7",
            Linha((1, "02RETORNO01COBRANCA"), (77, "001BANCO"), (95, "141226"), (395, "000001")),
            Linha(400, '0', (1, "7006"), (64, "000000000071"), (395, "000002")),
            Linha((1, "9201001"), (395, "000003")));

        var ocorrencia = Assert.Single(conta.OcorrenciasCobranca);
        Assert.Equal((new DateTime(2026, 12, 14), "001", "001"), (conta.DataDoArquivo, conta.Banco, ocorrencia.Banco));
    }

    [Fact]
    public void Retorno_cbr641_do_convenio_7_so_da_o_desconto_pelo_layout_ao_titulo_descontado_com_credito_abaixo_do_pago()
    {
        // Occurrence 72 at 4-5, credit at 6-18, discount interest 5.00 at 211-223, face value 750.00 at 234-246.
        string Detalhe(string credito, string sequencial) =>
            Linha(400, '0', (1, "70072" + credito), (211, "0000000000500"), (234, "0000000075000"), (395, sequencial));
        // The two details differ only in the credit at 6-18: 740.00, below the 750.00 face value,
        // and 750.00, equal to it. Only the first gets ValoresDescontoDuplicataVemDoLayout true
        // and ModalidadeId 2. The second gets false and 0.
        var conta = Leia("001_CBR641_7",
            Linha((1, "02RETORNO01COBRANCA"), (77, "001BANCO"), (95, "141226"), (395, "000001")),
            Detalhe("0000000074000", "000002"), Detalhe("0000000075000", "000003"),
            Linha((1, "9201001"), (395, "000004")));

        Assert.Equal(new[] { (true, 2), (false, 0) }, conta.OcorrenciasCobranca.Select(o => (o.ValoresDescontoDuplicataVemDoLayout, o.ModalidadeId)));
    }

    [Fact]
    public void Retorno_cnab240_do_santander_da_o_nosso_numero_do_segmento_t_como_o_boleto_o_guarda_e_o_credito_do_segmento_u()
    {
        string Linha240(params (int Coluna, string Texto)[] campos) => Linha(240, '0', campos);
        // The file runs header, batch header, T and U segments, batch trailer and file trailer.
        // NossoNumero is kept with its 13 digits, leading zeros included, from T columns 41-53.
        // DataCredito takes the U date at 146, not the one at 138.
        var conta = Leia("033_CNAB240",
            Linha240((1, "03300000"), (144, "14122026"), (152, "      ")),
            Linha240((1, "03300011T01"), (192, "14122026"), (200, "        ")),
            Linha240((1, "0330001300001T 06"), (18, "3456"), (41, "0000000001001"), (54, "1"), (70, "31122026"), (78, "000000000075000"), (101, "7001")),
            Linha240((1, "0330001300002U 06"), (78, "000000000075000"), (93, "000000000075000"), (138, "14122026"), (146, "15122026")),
            Linha240((1, "03300015")),
            Linha240((1, "03399999")));

        var ocorrencia = Assert.Single(conta.OcorrenciasCobranca);
        Assert.Equal(("0000000001001", "1", "06", 750.00m, "15/12/2026"), (ocorrencia.NossoNumero, ocorrencia.Carteira, ocorrencia.OcorrenciaCodigo, ocorrencia.ValorPago, ocorrencia.DataCredito));
    }

    [Fact]
    public void Retorno_cnab400_do_fundo_do_bradesco_da_o_valor_pago_e_nao_o_do_titulo()
    {
        // The face value 750.00 sits at 153-165, inside the text placed at 147.
        var zeros = new string('0', 13);
        // Face value 750.00 at 153-165; fees to abatement 176-240, discount 10.00, paid 740.00
        // at 254-266, fine and other credit 267-292.
        var conta = Leia("237_CNAB400_CAN",
            Linha((1, "02RETORNO01COBRANCA"), (77, "237BRADESCO"), (95, "141226"), (395, "000001")),
            Linha((1, "102"), (71, "000000000071"), (109, "06141226"), (147, "3112260000000075000237"),
                  (176, zeros + zeros + zeros + zeros + zeros + "0000000001000" + "0000000074000" + zeros + zeros),
                  (296, "151226"), (395, "000002")),
            Linha((1, "9201237"), (395, "000003")));

        var ocorrencia = Assert.Single(conta.OcorrenciasCobranca);
        Assert.Equal((740.00m, 740.00m, true), (ocorrencia.ValorPago, ocorrencia.ValorCredito, ocorrencia.Pagamento));
    }

    [Fact]
    public void Retorno_cnab240_do_santander_da_o_pix_do_segmento_y_so_ao_boleto_que_ele_segue()
    {
        string Linha240(params (int Coluna, string Texto)[] campos) => Linha(240, '0', campos);
        // There are two T/U pairs, and the Y segment comes only after the second. Its 35-column id
        // at 98 is space-padded, and the assertion expects it trimmed to "TX1002".
        var conta = Leia("033_CNAB240",
            Linha240((1, "03300000"), (144, "14122026"), (152, "      ")),
            Linha240((1, "03300011T01"), (192, "14122026"), (200, "        ")),
            Linha240((1, "0330001300001T 02"), (41, "0000000001001")),
            Linha240((1, "0330001300002U 02")),
            Linha240((1, "0330001300003T 02"), (41, "0000000001002")),
            Linha240((1, "0330001300004U 02")),
            Linha240((1, "0330001300005Y 0203"), (21, "pix.example/qr/1002".PadRight(77)), (98, "TX1002".PadRight(35))),
            Linha240((1, "03300015")),
            Linha240((1, "03399999")));

        // The (string)null cast gives the first tuple a string element, so both tuples share one
        // type.
        Assert.Equal(new[] { ("0000000001001", (string)null), ("0000000001002", "TX1002") }, conta.OcorrenciasCobranca.Select(o => (o.NossoNumero, o.TxIdPix)));
    }
}
