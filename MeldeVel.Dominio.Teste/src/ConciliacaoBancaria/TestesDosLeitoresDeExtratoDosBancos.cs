using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoSantander.Mexico.Cnab455;
using MeldeVel.Infra.Tipos.Extensoes;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoBancaria;

/// <summary>
/// The banks' statement files as the import reads them (ExtratoArquivo.LeiaArquivoDeExtrato with
/// the configuration's layout).
/// </summary>
public class TestesDosLeitoresDeExtratoDosBancos
{
    private static ExtratoArquivo Extrato(string layout, params string[] linhas)
    {
        var arquivo = Path.Combine(Path.GetTempPath(), $"extrato-{Guid.NewGuid():N}.txt");
        try
        {
            File.WriteAllLines(arquivo, linhas);
            var extrato = new ExtratoArquivo { LayoutDeExtrato = layout };
            extrato.LeiaArquivoDeExtrato(arquivo);
            return extrato;
        }
        finally
        {
            File.Delete(arquivo);
        }
    }

    /// <summary>
    /// Each entry gets the category code that the layout's table maps to its debit or credit.
    /// </summary>
    [Fact]
    public void Extrato_santander_mexico_da_a_cada_lancamento_a_categoria_do_seu_tipo()
    {
        string Linha(char sinal) => ("0000001234567890" + "05032024" + "1030" + "0001" + "TRANSFERENCIA".PadRight(40) + sinal
            + "00000000015000" + "00000000100000" + "REF00001").PadRight(451);

        var transacoes = Extrato("0003_EXT_México_455", Linha('+'), Linha('-')).ListaExtratoTransacao;

        var situacoes = new ExtratoCnab455SantanderMexicoLayout().ObterSituacaoDasCategorias();
        Assert.Equal(new[] { ExtratoTipoDebitoCreditoEnum.Credito.To<int>(), ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            transacoes.Select(t => situacoes[t.TipoOcorrencia]));
    }

    /// <summary>
    /// A paid check (CHECK or DSLIP in the first column) is a debit, as the layout maps it.
    /// </summary>
    [Fact]
    public void Extrato_chase_da_o_cheque_pago_como_debito()
    {
        var transacoes = Extrato("10002_EXT_CHASE", "Details,Posting Date,Description,Amount,Type,Balance,Check or Slip #",
            "CHECK,03/05/2024,CHECK 1001,-150.00,CHECK_PAID,850.00,1001,",
            "DSLIP,03/05/2024,DEPOSIT SLIP,-20.00,CHECK_PAID,830.00,1002,",
            "CREDIT,03/05/2024,WIRE IN,500.00,WIRE_INCOMING,1330.00,,").ListaExtratoTransacao;

        var debito = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
        Assert.Equal(new[] { debito, debito, ExtratoTipoDebitoCreditoEnum.Credito.To<int>() }, transacoes.Select(t => t.TipoLancamento));
    }
}
