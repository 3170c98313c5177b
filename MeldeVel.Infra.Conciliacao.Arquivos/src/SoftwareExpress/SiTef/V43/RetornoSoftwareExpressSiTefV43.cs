/*
 * Reads a semicolon-delimited card reconciliation return file and turns its records into card
 * transactions on the inherited ConciliacaoDeCartao result. A FileHelpers MultiRecordEngine parses
 * each line, and CustomRecordSelector picks the record class from the line's leading type code
 * after removing double quotes. ConvertaListaDeRegistrosEmTransacaoCartao then empties the
 * transaction list and reads the header into _headerDoArquivo. After that it maps sale,
 * adjustment, credit and anticipated records, in that order, into TransacaoDeCartao objects. The
 * header step must come first because the sale, credit and adjustment builders take their batch
 * date from _headerDoArquivo.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Linq;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.SiTef.V43
{
    public class RetornoSoftwareExpressSiTefV43: BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// Header record of the file being converted, assigned by ObtemHeaderDaConciliacao on each
        /// conversion. The sale, credit and adjustment builders read its DataDaCriacao for
        /// DataRvRo, and the sale builder also reads it for DataProcessamento. It is null when the
        /// file has no line starting with "0;".
        /// </summary>
        private SoftwareExpressSiTefHeaderV43 _headerDoArquivo;
        /// <summary>
        /// Written into Operadora of every transaction built by ObterTransacao,
        /// ObterTransacaoDetalheDeCredito, ObterTransacaoAjuste and ObterTransacaoAntecipada.
        /// </summary>
        private const string CodigoOperadoraSiTef  = "006";


        /// <summary>
        /// The layout set here supplies the code and description used in the error for unrecognised
        /// lines, and the metadata copied into the result by ObtemHeaderDaConciliacao.
        /// </summary>
        public RetornoSoftwareExpressSiTefV43() => LayoutDeConciliacaoDeCartao =  new LayoutSoftwareExpressSiTefV43();

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every class CustomRecordSelector can return must be registered here so the engine
            // can parse a line into it; this list and the selector's prefix checks have to change
            // together.
            return new MultiRecordEngine(new RecordTypeSelector(CustomRecordSelector),
                typeof(SoftwareExpressSiTefHeaderV43),
                typeof(SoftwareExpressSiTefDetalhesCreditoV43),
                typeof(SoftwareExpressSiTefDetalhesVendaV43),
                typeof(SoftwareExpressSiTefDetalhesRejeitadoV43),
                typeof(SoftwareExpressSiTefAjustesV43),
                typeof(SoftwareExpressSiTefLoteAntecipacaoV43),
                typeof(SoftwareExpressSiTefTransacoesAntecipadasV43),
                typeof(SoftwareExpressSiTefTrailerV43));
        }

        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            // Only this local copy loses its quotes, so a line such as "1";... still matches the
            // "1;" prefix. The parsed fields keep their quotes until RemoverAspasDuplas strips
            // them during conversion.
            recordString = recordString.Replace("\"", "");
            Type type;

            if (ValidaHeaders(recordString, out type))
                return type;

            if (ValidaDetalhes(recordString, out type))
                return type;

            if (ValidaTrailer(recordString, out type))
                return type;

            // A line that matches none of the eight prefixes aborts the whole read, and the
            // message names the layout code and description.
            throw new Exception($"Arquivo incompatível com o Layout [{LayoutDeConciliacaoDeCartao.CodigoDoLayout} - {LayoutDeConciliacaoDeCartao.DescricaoDoLayout}]!");
        }

        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(SoftwareExpressSiTefHeaderV43);
                return true;
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Each prefix ends with the delimiter, so the tests can't overlap. A line starting "10;"
        /// fails the "1;" test because its second character is '0'. The order of these checks
        /// therefore doesn't change which type is chosen.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalheDeVenda(recordString))
            {
                type1 = typeof(SoftwareExpressSiTefDetalhesVendaV43);
                return true;
            }

            if (SeForDetalheDeCredito(recordString))
            {
                type1 = typeof(SoftwareExpressSiTefDetalhesCreditoV43);
                return true;
            }

            if (SeForDetalheDeRejeicao(recordString))
            {
                type1 = typeof(SoftwareExpressSiTefDetalhesRejeitadoV43);
                return true;
            }

            if (SeForLoteAntecipacao(recordString))
            {
                type1 = typeof(SoftwareExpressSiTefLoteAntecipacaoV43);
                return true;
            }

            if (SeForAjuste(recordString))
            {
                type1 = typeof(SoftwareExpressSiTefAjustesV43);
                return true;
            }

            if (SeForTransacaoAntecipada(recordString))
            {
                type1 = typeof(SoftwareExpressSiTefTransacoesAntecipadasV43);
                return true;
            }

            type1 = null;
            return false;
        }

        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeForTrailer(recordString))
            {
                typef = typeof(SoftwareExpressSiTefTrailerV43);
                return true;
            }

            typef = null;
            return false;
        }

        /// <summary>
        /// The record type is the text of the first column followed by ';'. For example, "100;..."
        /// matches only SeForLoteAntecipacao, and "9;..." matches only SeForTrailer.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith("0;");
        private static bool SeForDetalheDeVenda(string recordString) => recordString.StartsWith("1;");
        private static bool SeForDetalheDeCredito(string recordString) => recordString.StartsWith("10;");
        private static bool SeForDetalheDeRejeicao(string recordString) => recordString.StartsWith("8;");
        private static bool SeForLoteAntecipacao(string recordString) => recordString.StartsWith("100;");
        private static bool SeForAjuste(string recordString) => recordString.StartsWith("2;");
        private static bool SeForTransacaoAntecipada(string recordString) => recordString.StartsWith("200;");
        private static bool SeForTrailer(string recordString) => recordString.StartsWith("9;");

        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Clears the list first so transactions already present are discarded before this
            // file's records are added.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            // Must run before the transaction builders, which dereference _headerDoArquivo for
            // their batch dates.
            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
            
            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }

        /// <summary>
        /// The call order sets the order of the resulting list: sales, then adjustments, credits
        /// and anticipated transactions.
        /// </summary>
        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ObterTransacaoDetalheDaVenda(listaDeRegistrosDoArquivoDeRetorno);
            ObterTransacoesAjuste(listaDeRegistrosDoArquivoDeRetorno);
            ObterTransacoesDetalheDeCredito(listaDeRegistrosDoArquivoDeRetorno);
            ObterTransacoesAntecipada(listaDeRegistrosDoArquivoDeRetorno);
        }

        private void ObterTransacoesAntecipada(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // GetType equality keeps only instances of exactly this record class; the other record
            // types in the array are passed over.
            var listaDeComprovantesAntecipados = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(SoftwareExpressSiTefTransacoesAntecipadasV43))
                .Cast<SoftwareExpressSiTefTransacoesAntecipadasV43>().ToList();

            foreach (var comprovante in listaDeComprovantesAntecipados)
            {
                var transacaoDeCartao = ObterTransacaoAntecipada(comprovante);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }
        /// <summary>
        /// Uses reflection over the object's public fields, which is how FileHelpers record classes
        /// hold their columns. It overwrites each string field in place with the same text minus
        /// every double quote.
        /// </summary>
        private static void RemoverAspasDuplas(object objeto)
        {
            var campos = objeto.GetType().GetFields();
            foreach (var campo in campos)
            {
                if (campo.FieldType == typeof(string))
                {
                    var totalParcelas = (string) campo.GetValue(objeto);
                    campo.SetValue(objeto, totalParcelas.Replace("\"", ""));
                }
            }
        }

        private TransacaoDeCartao ObterTransacaoAntecipada(SoftwareExpressSiTefTransacoesAntecipadasV43 comprovante)
        {
            // Quotes are stripped before mapping so the trimmed NSU, the dates and the amounts are
            // read without surrounding quotes.
            RemoverAspasDuplas(comprovante);

            // Both TipoDeConciliacao and TipoDeOperacao are Ajuste, and SubtipoDaTransacao fills
            // both StatusTransacao and TipoDeTransacao. The NSU with leading zeros removed fills
            // every identifier: "000456" becomes "456", and an all-zero NSU becomes an empty
            // string.
            return new TransacaoDeCartao
                   {
                       Operadora            = CodigoOperadoraSiTef,
                       TipoDeConciliacao    = TipoDeConciliacao.Ajuste,
                       NumeroFilial         = comprovante.CodigoLojaSiTef,
                       TipoDeOperacao       = TipoDeOperacao.Ajuste,
                       NumeroRvRo           = comprovante.NsuSiTef.TrimStart('0'),
                       NumeroCv             = comprovante.NsuSiTef.TrimStart('0'),
                       NumeroDocNsu         = comprovante.NsuSiTef.TrimStart('0'),
                       DataProcessamento    = comprovante.DataVenda.ConverteStringParaData("yyyyMMdd"),
                       ValorVenda           = comprovante.ValorBruto.ToDecimal(2),
                       StatusTransacao      = comprovante.SubtipoDaTransacao,
                       NumeroAutorizacao    = comprovante.CodigoAutorizacao,
                       NumeroDoCartao       = comprovante.NumeroCartao,
                       Produto              = comprovante.TipoProduto,
                       TipoDeCaptura        = comprovante.MeioCaptura,
                       TipoDeTransacao      = comprovante.SubtipoDaTransacao,
                       HoraDaTransacaoCv    = comprovante.HoraVenda,
                       NumeroDoTerminalCv   = string.Empty,
                       NumeroDoBilhete1     = string.Empty,
                       ResumoId             = comprovante.NsuSiTef.TrimStart('0'),
                       TransacaoId          = comprovante.NsuSiTef.TrimStart('0'),
                       NumeroPedido         = string.Empty,
                       Tid                  = string.Empty,
                       IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NumeroCv
                };
        }

        private void ObterTransacoesDetalheDeCredito(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Collects the records parsed from lines starting "10;".
            var listaDeComprovantesDeCredito = listaDeRegistrosDoArquivoDeRetorno
                                                .Where(x => x.GetType() == typeof(SoftwareExpressSiTefDetalhesCreditoV43))
                                                .Cast<SoftwareExpressSiTefDetalhesCreditoV43>().ToList();
            foreach (var comprovante in listaDeComprovantesDeCredito)
            {
                var transacaoDeCartao = ObterTransacaoDetalheDeCredito(comprovante);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        private TransacaoDeCartao ObterTransacaoDetalheDeCredito(SoftwareExpressSiTefDetalhesCreditoV43 comprovante)
        {
            RemoverAspasDuplas(comprovante);

            // ValorVenda is the absolute gross value, so -50.00 is stored as 50.00, while
            // ValorLiquido keeps its sign. ValorTaxaDeDesconto falls back to zero when
            // ValorComissao is null. Both DataDebitoCredito and DataVencimento come from
            // DataCredito. NumeroDeParcelas is always zero.
            return new TransacaoDeCartao
                   {
                       Operadora = CodigoOperadoraSiTef,
                       TipoDeConciliacao = ObterTipoDeConciliacaoCredito(comprovante),
                       TipoDeOperacao = ObterTipoDeOperacao(comprovante),
                       NumeroFilial = comprovante.CodLojaSiTef.Trim(),
                       Bandeira = "CS",
                       NumeroRvRo  = comprovante.NsuSiTef,
                       DataRvRo = _headerDoArquivo.DataDaCriacao.ConverteStringParaData("yyyyMMdd"),
                       PercentualTaxaDeDesconto = comprovante.ValorTaxaServico.ToDecimal(2),
                       ValorTaxaDeDesconto      = comprovante.ValorComissao?.ToDecimal(2) ?? decimal.Zero,
                       BancoCredito             = comprovante.Banco,
                       AgenciaCredito           = comprovante.Agencia,
                       ContaCredito             = comprovante.ContaCorrente,
                       DataProcessamento = comprovante.DataVenda.ConverteStringParaData("yyyyMMdd"),
                       DataDebitoCredito = comprovante.DataCredito.ConverteStringParaData("yyyyMMdd"),
                       DataVencimento = comprovante.DataCredito.ConverteStringParaData("yyyyMMdd"),
                       ValorVenda = Math.Abs(comprovante.ValorBruto.ToDecimal(2)),
                       NumeroDeParcelas = decimal.Zero.To<int>(),
                       ValorLiquido = comprovante.ValorLiquido.ToDecimal(2),
                       StatusTransacao = comprovante.TipoLancamento,
                       Produto = string.Empty,
                       TipoDeTransacao = comprovante.TipoLancamento,
                       ResumoId =  string.Empty,
                       NumeroDoPvAjustado = comprovante.Pdv,

                       NumeroDocNsu = comprovante.NsuSiTef,
                       NumeroCv = comprovante.NsuSiTef
                   };
        }
        /// <summary>
        /// Exact, case-sensitive text comparisons on quote-stripped but untrimmed fields. With
        /// launch type "0", product "C" and parcel "3" the result is VdBxParcelado. With "0", "C"
        /// and parcel "0" it is VendaParcelada. With "0" and any other product it is VendaAvista.
        /// Type "1" with "C" gives Cancelamento, and "1" with any other product gives
        /// CancelamentoCarneParcelado. Type "2" gives Ajuste, and every other value gives
        /// Cancelamento.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacao(SoftwareExpressSiTefDetalhesCreditoV43 comprovante)
        {
            if (comprovante.TipoLancamento.Equals("0")) //Normal
            {
                return comprovante.TipoProduto.Equals("C")
                           ? comprovante.NumeroDaParcela.To<int>() > decimal.Zero
                                 ? TipoDeOperacao.VdBxParcelado
                                 : TipoDeOperacao.VendaParcelada
                           : TipoDeOperacao.VendaAvista;
            }
            if (comprovante.TipoLancamento.Equals("1")) //Estorno
            {
                return comprovante.TipoProduto.Equals("C")
                           ? TipoDeOperacao.Cancelamento
                           : TipoDeOperacao.CancelamentoCarneParcelado;
            }

            return comprovante.TipoLancamento.Equals("2") ? TipoDeOperacao.Ajuste : TipoDeOperacao.Cancelamento;
        }
        private TipoDeConciliacao ObterTipoDeConciliacaoCredito(SoftwareExpressSiTefDetalhesCreditoV43 comprovante)
        {
            // Only launch type "0" counts as Conciliacao, so a "1" reversal and a "2" adjustment
            // are both classified as Ajuste.
            return comprovante.TipoLancamento == "0" ? TipoDeConciliacao.Conciliacao : TipoDeConciliacao.Ajuste;
        }
        private void ObterTransacoesAjuste(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Collects the records parsed from lines starting "2;".
            var listaDeComprovantesDeAjuste = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(SoftwareExpressSiTefAjustesV43))
                .Cast<SoftwareExpressSiTefAjustesV43>().ToList();

            foreach (var comprovante in listaDeComprovantesDeAjuste)
            {
                var transacaoDeCartao = ObterTransacaoAjuste(comprovante);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }
        private TransacaoDeCartao ObterTransacaoAjuste(SoftwareExpressSiTefAjustesV43 comprovante)
        {
            RemoverAspasDuplas(comprovante);

            // The net amount keeps its sign for ValorLiquido, while ValorAjuste below stores its
            // absolute value.
            var valorLiquido = comprovante.ValorLiquidoAjuste;

            // DataDebitoCredito and DataProcessamento come from the sale date and DataVencimento
            // from the adjustment date. Unlike the sale and anticipated records, these are matched
            // by RvRo rather than NumeroCv.
            return new TransacaoDeCartao
                   {
                       Operadora             = CodigoOperadoraSiTef,
                       TipoDeOperacao        = ObterTipoDeOperacaoAjuste(comprovante),
                       NumeroFilial          = comprovante.CodLojaSiTef,
                       DataRvRo = _headerDoArquivo.DataDaCriacao.ConverteStringParaData("yyyyMMdd"),
                       DataVencimento = comprovante.DataAjuste.ConverteStringParaData("yyyyMMdd"),
                       BancoCredito = comprovante.Banco,
                       AgenciaCredito = comprovante.Agencia,
                       ContaCredito = comprovante.ContaCorrente,
                       DataDebitoCredito = comprovante.DataVenda.ConverteStringParaData("yyyyMMdd"),
                       DataProcessamento = comprovante.DataVenda.ConverteStringParaData("yyyyMMdd"),
                       ValorVenda            = Math.Abs(comprovante.ValorAjuste.ToDecimal(2)),
                       ValorTaxaDeDesconto   = comprovante.ValorComissao.ToDecimal(2),
                       PercentualTaxaDeDesconto = comprovante.ValorTaxaServico.ToDecimal(2),
                       NumeroDeParcelas      = decimal.Zero.To<int>(),
                       ValorLiquido = valorLiquido.ToDecimal(2),
                       MotivoAjuste          = comprovante.CodigoMotivoAjuste,
                       TipoDeAjuste          = comprovante.CodigoMotivoAjuste,
                       TipoDeConciliacao     = TipoDeConciliacao.Ajuste,
                       ValorAjuste           = Math.Abs(comprovante.ValorLiquidoAjuste.ToDecimal(2)),
                       Produto               = string.Empty,
                       NumeroRvRo = comprovante.NumeroDoResumo,
                       NumeroAutorizacao     = comprovante.NumeroDoComprovante,
                       NumeroDocNsu          = comprovante.NumeroDoResumo,
                       NumeroCv = comprovante.NumeroDoComprovante,
                       ResumoId              = string.Empty,
                       IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Rvro
                };
        }
        private TipoDeOperacao ObterTipoDeOperacaoAjuste(SoftwareExpressSiTefAjustesV43 comprovante)
        {
            // Ajustes a Débito = 2
            // Ajustes a Crédito = 1
            return comprovante.CodigoMotivoAjuste == "1" ? TipoDeOperacao.AjusteCredito : TipoDeOperacao.AjusteDebito;
        }
        private void ObterTransacaoDetalheDaVenda(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Collects the records parsed from lines starting "1;".
            var listaDeComprovantes = listaDeRegistrosDoArquivoDeRetorno
                                    .Where(x => x.GetType() == typeof(SoftwareExpressSiTefDetalhesVendaV43))
                                    .Cast<SoftwareExpressSiTefDetalhesVendaV43>().ToList();
            foreach (var comprovante in listaDeComprovantes)
            {
                var transacaoDeCartao = ObterTransacao(comprovante);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }
        private TransacaoDeCartao ObterTransacao(SoftwareExpressSiTefDetalhesVendaV43 comprovante)
        {
            RemoverAspasDuplas(comprovante);
            // Compared with the raw TotalParcelas text to choose between VendaParcelada and
            // VendaAvista.
            var parcelaAVista = "00";

            // A zero parcel total forces parcel number 1. For example, TotalParcelas "00" gives
            // parcel 1, written as "01". TotalParcelas "03" with NumeroDaParcela "2" gives 2,
            // written as "02".
            var numeroDaParcela = comprovante.TotalParcelas.To<int>() == decimal.Zero
                                      ? decimal.One.To<int>()
                                      : comprovante.NumeroDaParcela.To<int>();

            // A zero total becomes 1 parcel, so cash sales report NumeroDeParcelas 1 and "03"
            // reports 3.
            var numeroDeParcelas = Convert.ToInt32(comprovante.TotalParcelas) == decimal.Zero
                                       ? decimal.One.To<int>()
                                       : Convert.ToInt32(comprovante.TotalParcelas);

            // DataProcessamento takes the header's creation date while DataTransacaoCv takes the
            // sale date. The NSU is trimmed for NumeroRvRo, NumeroCv and NumeroDocNsu but used
            // untrimmed for ResumoId and TransacaoId.
            return new TransacaoDeCartao
                   {
                       Operadora = CodigoOperadoraSiTef,
                       TipoDeConciliacao = TipoDeConciliacao.Conciliacao,
                       TipoDeOperacao =
                           comprovante.TotalParcelas != parcelaAVista
                               ? TipoDeOperacao.VendaParcelada
                               : TipoDeOperacao.VendaAvista,
                       NumeroRvRo = comprovante.NsuSiTef.Trim(),
                       DataRvRo = _headerDoArquivo.DataDaCriacao.ConverteStringParaData("yyyyMMdd"),
                       DataVencimento = comprovante.DataCredito.ConverteStringParaData("yyyyMMdd"),
                       NumeroFilial = comprovante.CodLojaSiTef,
                       BancoCredito = comprovante.Banco,
                       AgenciaCredito = comprovante.Agencia,
                       ContaCredito = comprovante.ContaCorrente,
                       DataTransacaoCv = comprovante.DataVenda.ConverteStringParaData("yyyyMMdd"),
                       NumeroCv = comprovante.NsuSiTef.Trim(),
                       NumeroDocNsu = comprovante.NsuSiTef.Trim(),
                       DataProcessamento = _headerDoArquivo.DataDaCriacao.ConverteStringParaData("yyyyMMdd"),
                       ValorVenda = comprovante.ValorBruto.ToDecimal(2),
                       ValorLiquido = comprovante.ValorLiquido.ToDecimal(2),
                       PercentualTaxaDeDesconto = comprovante.ValorTaxaServico.ToDecimal(2),
                       ValorTaxaDeDesconto = comprovante.ValorComissao.ToDecimal(2),
                       StatusTransacao = comprovante.IdentificadorTransacao,
                       NumeroAutorizacao = comprovante.CodigoAutorizacao,
                       NumeroDoCartao = comprovante.NumeroCartao,
                       Produto = comprovante.TipoProduto,
                       TipoDeCaptura = comprovante.MeioCaptura,
                       TipoDeTransacao = comprovante.SubtipoDaTransacao,
                       NumeroDaParacelaRv = numeroDaParcela.ToString("00"),
                       NumeroDoTerminalCv = string.Empty,
                       NumeroDoBilhete1 = string.Empty,
                       NumeroDeParcelas = numeroDeParcelas,
                       ResumoId = comprovante.NsuSiTef,
                       TransacaoId = comprovante.NsuSiTef,
                       NumeroPedido = string.Empty,
                       Tid = string.Empty,
                       IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NumeroCv
                   };

        }

        private void ObtemHeaderDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // The layout metadata is copied even when the file has no header line.
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            // Only the first header line is used; any later header lines are ignored.
            _headerDoArquivo = (SoftwareExpressSiTefHeaderV43)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(SoftwareExpressSiTefHeaderV43));
            if (_headerDoArquivo != null)
            {
                RemoverAspasDuplas(_headerDoArquivo);
                // IdentificacaoArquivo is read as a yyyyMMddHHmmss timestamp. The file date and
                // processing type are set only when a header was found.
                ConciliacaoDeCartao.DataEHoraDoArquivo = _headerDoArquivo.IdentificacaoArquivo.ConverteStringParaData("yyyyMMddHHmmss");
                ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Arquivo;
            }
        }
    }
}
