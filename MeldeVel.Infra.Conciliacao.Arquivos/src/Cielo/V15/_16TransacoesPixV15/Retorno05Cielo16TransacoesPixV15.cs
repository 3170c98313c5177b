/*
 * Reads a Cielo Pix transactions return file through a FileHelpers MultiRecordEngine that maps
 * each line to a header, type-8 detail or trailer record by its leading character. The file is
 * identified by a header of type "16" and version "015". Header data are copied onto the shared
 * ConciliacaoDeCartao first. Then each type-8 record becomes one TransacaoDeCartao on its own,
 * with no pairing between records. Its operation type comes from the record's transaction code and
 * its fee percentage is derived from the fee and gross values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15._16TransacoesPixV15;

public class Retorno05Cielo16TransacoesPixV15 : BaseLeitorDeArquivosConciliacaoDeCartao
{
    private const string Versao015 = "015";

    public Retorno05Cielo16TransacoesPixV15()
    {
        // The layout supplies the code and description for the incompatibility message and the
        // operator and conciliation type copied into the header.
        LayoutDeConciliacaoDeCartao = new LayoutCielo16TransacoesPixV15();
    }

    // Monta a engine do retorno
    protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
    {
        // Only these three record types can be produced, so the selector below must return one of
        // them.
        return new(new RecordTypeSelector(CustomRecordSelector),
            typeof(Registro0HeaderDoArquivoV15),
            typeof(Registro8DetalhePixV15),
            typeof(Registro9TrailerDoArquivoV15));
    }

    /// <summary>
    /// Checks header, then detail, then trailer. Any other leading character throws and stops the
    /// read; a line starting with "A", valid in the negotiation layout, is rejected here.
    /// </summary>
    private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
    {
        if (ValidaHeaders(recordString, out Type? type)) return type;
        if (ValidaDetalhes(recordString, out Type? type1)) return type1;
        if (ValidaTrailer(recordString, out Type? typef)) return typef;
        throw new("Arquivo incompatível com o Layout [" + LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " + LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "]!");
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
        if (SeFor8RegistroPix(recordString))
        {
            type1 = typeof(Registro8DetalhePixV15);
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
    /// The "16" at characters 47–48 is what separates this layout from the negotiation one, which
    /// expects "15". A line starting with "0" but shorter than 73 characters makes Substring throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static bool SeFor0HeaderDoArquivo(string recordString)
    {
        return recordString.StartsWith("0")
               && recordString.Substring(47, 2).Equals("16")
               && recordString.Substring(70, 3).Equals(Versao015);
    }

    /// <summary>
    /// Only the first character is checked; field layout is left to the engine.
    /// </summary>
    private static bool SeFor8RegistroPix(string recordString)
    {
        return recordString.StartsWith("8");
    }

    private static bool SeFor9TrailerDoArquivo(string recordString)
    {
        return recordString.StartsWith("9");
    }

    protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
    {
        // Clearing first keeps transactions from an earlier file on the same ConciliacaoDeCartao
        // out of this result.
        ConciliacaoDeCartao.TransacaoDeCartao.Clear();
        ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
        ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
        return ConciliacaoDeCartao;
    }

    private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
    {
        ObterTransacao8RegistroPix(listaDeRegistrosDoArquivoDeRetorno);
    }


    private void ObterTransacao8RegistroPix(object[] listaDeRegistrosDoArquivoDeRetorno)
    {
        // Exact type matching keeps header and trailer out; records stay in file order.
        List<Registro8DetalhePixV15> registros = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Registro8DetalhePixV15)).Cast<Registro8DetalhePixV15>()
            .ToList();

        foreach (var registro in registros)
        {
            // Fee as a percentage of gross: a fee of 2.50 on a gross of 100.00 gives 2.5. A zero
            // or negative fee gives 0 without dividing.
            decimal percentualTaxaAdm =
                registro.ValorTaxaAdministrativa > 0 ?
                    registro.ValorTaxaAdministrativa / registro.ValorBruto * 100
                    : 0;

            // Payment and transaction dates are both read as yyMMdd. Gross, fee and net
            // values are copied as the record holds them.
            var transacaoCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.ReceitasDespesasCartao,
                TipoDeOperacao = ObterTipoDeLancamentoRegistroPix(registro),
                Operadora = ConciliacaoDeCartao.Operadora,
                DataRvRo = registro.DataPagamento.ConverteStringParaData("yyMMdd"),
                AgenciaCredito = registro.Agencia,
                BancoCredito = registro.Banco,
                ContaCredito = registro.Conta.TrimStart(new char[] { '0' }),
                DataDebitoCredito = registro.DataPagamento.ConverteStringParaData("yyMMdd"),
                DataProcessamento = registro.DataPagamento.ConverteStringParaData("yyMMdd"),
                DataVencimento = registro.DataTransacao.ConverteStringParaData("yyMMdd"),
                DataTransacaoCv = registro.DataTransacao.ConverteStringParaData("yyMMdd"),
                DataCotacaoDoDolar = registro.DataTransacao.ConverteStringParaData("yyMMdd"),
                ValorVenda = registro.ValorBruto,
                ValorTaxaDeDesconto = registro.ValorTaxaAdministrativa,
                ValorLiquido = registro.ValorLiquido,
                ValorAjuste = registro.ValorLiquido,
                StatusTransacao = registro.StatusTransferenciaContaPagamento,
                NumeroFilial = registro.EstabelecimentoSubmissor,
                TipoDeTransacao = registro.TipoTransacao,

                //Informações adicionais
                PercentualTaxaDeDesconto = percentualTaxaAdm,
                ValorLiquidoParcela1 = registro.ValorBruto,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Sequencial,
                ValorBrutoRvOriginal = registro.ValorBruto,
                ValorLiquidoDemaisParcelas = registro.ValorBruto,
                NumeroDocNsu = registro.NsuDoc,
                NumeroCv = registro.NsuDoc
            };

            // One transaction is added per type-8 record, in file order.
            ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoCartao);
        }
    }

    /// <summary>
    /// Every branch assigns a value, so the initial Indefinido is never returned. Any code other
    /// than "01", "02" or "03" maps to the default value, including an unpadded "1" or a blank
    /// field.
    /// </summary>
    private TipoDeOperacao ObterTipoDeLancamentoRegistroPix(Registro8DetalhePixV15 registroResumoDeVenda)
    {
        var tipoDeLancamento = TipoDeOperacao.Indefinido;
        switch (registroResumoDeVenda.TipoTransacao)
        {
            //Crédito de Transação
            case "01":
                tipoDeLancamento = TipoDeOperacao.Financeiro_NotaDeCredito;
                break;
            //Crédito de Reajuste
            case "02":
                tipoDeLancamento = TipoDeOperacao.Financeiro_Ajuste;
                break;
            //Débito de Reajuste
            case "03":
                tipoDeLancamento = TipoDeOperacao.Financeiro_NotaDeDebito;
                break;

            default:
                tipoDeLancamento = TipoDeOperacao.DesconhecidoAtualizadoParaDeuErroNaV17;
                break;
        }

        return tipoDeLancamento;
    }

    /// <summary>
    /// Layout code, operator, file name and conciliation type are set even when no header record
    /// exists. In that case DataEHoraDoArquivo keeps its previous value.
    /// </summary>
    private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
    {
        ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
        ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
        ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
        ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

        var header = (Registro0HeaderDoArquivoV15?)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(Registro0HeaderDoArquivoV15));
        if (header != null) ConciliacaoDeCartao.DataEHoraDoArquivo = header.DataDoProcessamento;

        ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Arquivo;
    }

}
