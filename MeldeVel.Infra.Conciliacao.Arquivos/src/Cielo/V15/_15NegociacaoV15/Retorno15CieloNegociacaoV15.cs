/*
 * Reads a Cielo fixed-width return file of receivable negotiations through a FileHelpers
 * MultiRecordEngine, whose selector maps each line to a record class by its leading character. The
 * file is identified by a header of type "15" and version "015". After parsing, A, B and C records
 * are numbered in file order with one shared counter. Header data are then copied onto the shared
 * ConciliacaoDeCartao object, and each B record becomes one TransacaoDeCartao. Each B is paired
 * with an A and a C record by those sequence numbers, so the numbering has to run before the
 * transactions are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15._15NegociacaoV15;

public class Retorno15CieloNegociacaoV15 : BaseLeitorDeArquivosConciliacaoDeCartao
{
    private const string Versao015 = "015";
    /// <summary>
    /// Running position given to A, B and C records. It starts at 1 and is not reset between calls,
    /// so numbers keep rising across files read by the same instance. Only their relative order
    /// within one file matters to the pairing below.
    /// </summary>
    private int sequencia = 1;

    public Retorno15CieloNegociacaoV15()
    {
        // The layout supplies the code and description used in the incompatibility message, plus
        // the operator and conciliation type copied in ObtemHeaderDaConciliacao.
        LayoutDeConciliacaoDeCartao = new LayoutCielo15NegociacaoV15();
    }

    // Monta a engine do retorno
    protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
    {
        // The selector may only return one of these five types, because the engine builds each
        // parsed line as the type it receives.
        return new(new RecordTypeSelector(CustomRecordSelector),
            typeof(Registro0HeaderDoArquivoV15),
            typeof(RegistroADetalheOperacaoRecebiveisV15),
            typeof(RegistroBDetalheNegociacaoRecebiveisV15),
            typeof(RegistroCDetalheContaDeRecebimentoV15),
            typeof(Registro9TrailerDoArquivoV15)
);
    }

    /// <summary>
    /// Checks run header first, then details, then trailer. Any other line throws, which aborts the
    /// whole read; for example, a line starting with "D" produces the message with the layout code
    /// and description.
    /// </summary>
    private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
    {
        if (ValidaHeaders(recordString, out Type? type)) return type;
        if (ValidaDetalhes(recordString, out Type? type1)) return type1;
        if (ValidaTrailer(recordString, out Type? typef)) return typef;
        throw new Exception($"Arquivo incompatível com o Layout [{LayoutDeConciliacaoDeCartao.CodigoDoLayout} - {LayoutDeConciliacaoDeCartao.DescricaoDoLayout}]!");
    }

    private bool ValidaHeaders(string recordString, out Type? type)
    {
        if (SeFor0HeaderDoArquivo(recordString))
        {
            type = typeof(Registro0HeaderDoArquivoV15);
            return true;
        }

        type = null;
        return false;
    }

    private static bool ValidaDetalhes(string recordString, out Type? type1)
    {
        if (SeForADetalheOperacao(recordString))
        {
            type1 = typeof(RegistroADetalheOperacaoRecebiveisV15);
            return true;
        }

        if (SeForBDetalheNegociacao(recordString))
        {
            type1 = typeof(RegistroBDetalheNegociacaoRecebiveisV15);
            return true;
        }

        if (SeForCDetalheConta(recordString))
        {
            type1 = typeof(RegistroCDetalheContaDeRecebimentoV15);
            return true;
        }

        type1 = null;
        return false;
    }

    private bool ValidaTrailer(string recordString, out Type? typef)
    {
        if (SeFor9TrailerDoArquivo(recordString))
        {
            typef = typeof(Registro9TrailerDoArquivoV15);
            return true;
        }

        typef = null;
        return false;
    }


    /// <summary>
    /// Substring is only reached for lines starting with "0". Such a line needs at least 73
    /// characters, or Substring throws ArgumentOutOfRangeException instead of the layout message.
    /// Characters 47–48 hold the file type and 70–72 the version.
    /// </summary>
    private static bool SeFor0HeaderDoArquivo(string recordString)
    {
        return recordString.StartsWith("0")
               && recordString.Substring(47, 2).Equals("15")
               && recordString.Substring(70, 3).Equals(Versao015);
    }

    /// <summary>
    /// Only the first character is checked, so any line starting with "A" is accepted whatever its
    /// length or content.
    /// </summary>
    private static bool SeForADetalheOperacao(string recordString)
    {
        return recordString.StartsWith("A");
    }

    private static bool SeForBDetalheNegociacao(string recordString)
    {
        return recordString.StartsWith("B");
    }

    private static bool SeForCDetalheConta(string recordString)
    {
        return recordString.StartsWith("C");
    }

    private static bool SeFor9TrailerDoArquivo(string recordString)
    {
        return recordString.StartsWith("9");
    }

    protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
    {
        // Emptying the list first keeps the result limited to this file's transactions when the
        // same ConciliacaoDeCartao is reused.
        ConciliacaoDeCartao.TransacaoDeCartao.Clear();
        foreach (var registro in listaDeRegistrosDoArquivoDeRetorno)
        {
            if (registro is RegistroADetalheOperacaoRecebiveisV15 registroA)
            {
                registroA.Sequencia = sequencia;
                sequencia++;
            }
            else if (registro is RegistroBDetalheNegociacaoRecebiveisV15 registroB)
            {
                registroB.Sequencia = sequencia;
                sequencia++;
            }
            else if (registro is RegistroCDetalheContaDeRecebimentoV15 registroC)
            {
                registroC.Sequencia = sequencia;
                sequencia++;
            }
        }
        // Runs after numbering because ObtemTransacoesDaConciliacao compares the Sequencia values
        // just assigned.
        ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
        ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
        return ConciliacaoDeCartao;
    }
    private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
    {
        ObterTransacaoRegistroBDetalheNegociacaoRecebiveisV15(listaDeRegistrosDoArquivoDeRetorno);
    }

    private void ObterTransacaoRegistroBDetalheNegociacaoRecebiveisV15(object[] listaDeRegistrosDoArquivoDeRetorno)
    {
        // The exact type comparison skips subclasses, so only plain B records yield transactions.
        List<RegistroBDetalheNegociacaoRecebiveisV15> registros = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(RegistroBDetalheNegociacaoRecebiveisV15)).Cast<RegistroBDetalheNegociacaoRecebiveisV15>().ToList();

        foreach (var transacao in registros)
        {
            // Both lists are rebuilt for every B record, but their content stays the same in each
            // pass, in file order with ascending Sequencia.
            var SegA = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(RegistroADetalheOperacaoRecebiveisV15)).Cast<RegistroADetalheOperacaoRecebiveisV15>().ToList();
            var SegC = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(RegistroCDetalheContaDeRecebimentoV15)).Cast<RegistroCDetalheContaDeRecebimentoV15>().ToList();
            // Because SegA is in ascending order, the first A with a higher number is the next A
            // in the file. The value 0 means no A follows and is used below as "no upper limit".
            var SegAProximo = SegA.FirstOrDefault(a => a.Sequencia > transacao.Sequencia);
            int sequenciaProximoSegA = SegAProximo != null ? SegAProximo.Sequencia : 0.To<int>();
            // Picks the closest A before this B that has the same DataNegociacao; an A with a
            // different date is skipped even if it is nearer.
            var registroASegundaLinha =
                SegA
                    .OrderByDescending(a => a.Sequencia)
                    .FirstOrDefault(a => a.DataNegociacao == transacao.DataNegociacao && a.Sequencia < transacao.Sequencia);

            // A lógica de cálculo para C é o mesmo de "A", onde não pode pegar nenhuma C de Sequencia com valor maior que "A".
            var registroC = SegC
                .OrderByDescending(c => c.Sequencia)
                .FirstOrDefault(c =>
                    c.Sequencia > transacao.Sequencia &&
                    (c.Sequencia < sequenciaProximoSegA || sequenciaProximoSegA == 0));

            // With A1 B2 C3 B4 C5 A6 B7 C8, the next A for B2 and B4 is 6, so both take C5, the
            // highest C below 6. B7 has no next A and takes C8. B2 and B4 take A1 only if its
            // DataNegociacao matches theirs.
            var transacaoCartao = ObterDetalheNegociacaoRecebiveis(transacao, registroASegundaLinha, registroC);
            ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoCartao);
        }
    }
    /// <summary>
    /// B supplies brand, values, establishment and settlement type. A supplies payment form,
    /// operation code (used as both CV and NSU) and the percentage rate. C supplies the bank
    /// account, with leading zeros trimmed, so "0012345" becomes "12345". Every date except
    /// DataVencimento comes from DataNegociacao read as yyMMdd.
    /// </summary>
    private TransacaoDeCartao ObterDetalheNegociacaoRecebiveis(RegistroBDetalheNegociacaoRecebiveisV15 transacao, RegistroADetalheOperacaoRecebiveisV15 registroResumoDeRecebiveis, RegistroCDetalheContaDeRecebimentoV15 contaRecebimento)
    {
        var conciliacaoTransacao = new TransacaoDeCartao
        {
            TipoDeConciliacao = TipoDeConciliacao.ReceitasDespesasCartao,
            Operadora = ConciliacaoDeCartao.Operadora,
            Bandeira = transacao.Bandeira,
            Produto = registroResumoDeRecebiveis.FormaPagamento,
            AgenciaCredito = contaRecebimento.Agencia,
            BancoCredito = contaRecebimento.Banco,
            ContaCredito = contaRecebimento.Conta.TrimStart(new char[] { '0' }),
            DataRvRo = transacao.DataNegociacao.ConverteStringParaData("yyMMdd"),
            DataDebitoCredito = transacao.DataNegociacao.ConverteStringParaData("yyMMdd"),
            DataVencimento = transacao.DataVencimentoOriginal.ConverteStringParaData("yyMMdd"),
            DataTransacaoCv = transacao.DataNegociacao.ConverteStringParaData("yyMMdd"),
            DataProcessamento = transacao.DataNegociacao.ConverteStringParaData("yyMMdd"),
            NumeroCv = registroResumoDeRecebiveis.CodigoOperacaoContrato,
            NumeroDocNsu = registroResumoDeRecebiveis.CodigoOperacaoContrato,
            NumeroFilial = transacao.NumeroEstabelecimento,
            ValorVenda = transacao.ValorBruto,
            ValorLiquido = transacao.ValorLiquido,
            IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Sequencial,
            ValorTaxaDeDesconto = transacao.TaxaEfetiva,
            PercentualTaxaDeDesconto = registroResumoDeRecebiveis.TaxaEfetivaNegociacao,
            TipoDeOperacao = TipoDeOperacao.Recebivel,
            StatusTransacao = transacao.TipoLiquidacao,
            TipoDeTransacao = transacao.TipoLiquidacao
        };
        return conciliacaoTransacao;
    }

    /// <summary>
    /// Layout code, operator, file name and conciliation type are set even when the file has no
    /// header record.
    /// </summary>
    private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
    {
        ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
        ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
        ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
        ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

        var header = (Registro0HeaderDoArquivoV15?)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(Registro0HeaderDoArquivoV15));
        // Without a header record, DataEHoraDoArquivo keeps whatever value it already had.
        if (header != null) ConciliacaoDeCartao.DataEHoraDoArquivo = header.DataDoProcessamento;

        ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Arquivo;
    }
}
