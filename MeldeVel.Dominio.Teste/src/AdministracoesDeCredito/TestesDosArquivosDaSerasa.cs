/*
 * Writes a PEFIN remittance and reads a reconciliation return through AdministracaoCredito,
 * checking fields at fixed positions. The layout string set on LayoutRemessa selects the file
 * format, and each test deletes its temporary file right after reading it.
 */
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;
using MeldeVel.Infra.Arquivos.Bancos;
using Xunit;

namespace MeldeVel.Dominio.Teste.AdministracoesDeCredito;

/// <summary>
/// The credit bureau's files as the remittance and return services of credit administration
/// write and read them, through the layout that the convenio names.
/// </summary>
public class TestesDosArquivosDaSerasa
{
    [Fact]
    public void Remessa_pefin_informa_filial_e_digito_do_cnpj_da_empresa()
    {
        var sacado = new EntidadeBancaria
        {
            Nome = "Padaria", CnpjCpf = "98765432000110", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj, Endereco = "Rua A",
            NumeroDoEndereco = "10", BairroDoFavorecido = "Centro", Uf = "SP", Cep = "01001000", Telefone = "1133334444"
        };
        var remessa = new AdministracaoCredito
        {
            LayoutRemessa = "90001_CNAB600_PEFIN", DataGeracao = new DateTime(2026, 12, 15), NumeroRemessa = 1,
            Cedente = new EntidadeBancaria { Nome = "Empresa", CnpjCpf = "12.345.678/0001-95", Telefone = "1122223333" },
            TransacoesAnaliseCredito =
            [
                new TransacaoAnaliseCredito
                {
                    Sacado = sacado, NossoNumero = "7001", DocumentoId = "7001", DataVencimento = new DateTime(2026, 11, 30),
                    ValorCompromisso = 150.00m, OcorrenciaCodigo = "01"
                }
            ]
        };
        var arquivo = Path.GetTempFileName();

        remessa.GeraArquivoDeRemessa(arquivo);
        var linhas = File.ReadAllLines(arquivo);
        File.Delete(arquivo);

        // The detail is the second line; its characters 2 to 7 must hold the branch and check
        // digits of the cedent's CNPJ, so "12.345.678/0001-95" yields 0001 followed by 95.
        Assert.Equal("000195", linhas[1].Substring(2, 6));
    }

    [Fact]
    public void Retorno_da_conciliacao_le_o_titulo_longo_sem_a_marca_da_remessa()
    {
        var arquivo = Path.GetTempFileName();
        // The header and one detail are assembled field by field, with padding so each field lands
        // in its fixed column; the detail's title field holds "#D12345678/12".
        File.WriteAllLines(arquivo,
        [
            "00000000000191" + "20261201" + "20261231" + "M" + new string(' ', 15 + 3 + 29 + 26) + "00" + "RELATO COMP NEGOCIOS" + "V." + "01",
            "01234567000189" + new string(' ', 10) + "20261101" + "0000000015000" + "20261130" + new string(' ', 8)
            + "#D12345678/12".PadRight(34) + new string(' ', 31) + "01" + "05"
        ]);
        var retorno = new AdministracaoCredito { LayoutRemessa = "90001_CNAB130_Conciliação" };

        retorno.LeiaArquivoDeRetorno(arquivo);
        File.Delete(arquivo);

        var titulo = Assert.Single(retorno.TransacoesAnaliseCredito);
        // The leading "#D" is dropped from the nosso número, the part before the slash becomes
        // DocumentoId, and the part after becomes Parcela 12.
        Assert.Equal(("12345678/12", "12345678", 12), (titulo.NossoNumero, titulo.DocumentoId, titulo.Parcela));
    }
}
