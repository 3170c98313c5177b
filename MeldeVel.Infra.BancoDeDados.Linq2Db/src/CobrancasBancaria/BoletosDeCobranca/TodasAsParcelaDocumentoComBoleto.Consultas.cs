/*
 * Builds, for one document type, a query of every instalment row with the details of the slip that
 * bills it, limited to slips that are not cancelled and whose company shares the logged company's
 * database. The slip query is composed once and used in two outer joins: one finds a slip issued
 * for the instalment alone, the other goes through the grouped-instalment table to a slip that
 * bundles several instalments. Nothing runs here; the returned IQueryable is executed by whoever
 * enumerates it.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca
{
    public partial class TodasAsParcelaDocumentoComBoleto
    {
        /// <summary>
        /// Texts written to the yes/no columns of the result.
        /// </summary>
        private const string Sim = "Sim";
        private const string Nao = "Não";

        /// <summary>
        /// The instalments of the documents of one type (the "...6" table of its header table), each
        /// with the slip of the logged company issued for it: the slip of the instalment itself, else
        /// the grouped slip that holds it. Cancelled slips are not linked.
        /// </summary>
        private IQueryable<ParcelaDocumentoComBoleto> ObterQueryDocumentosComParcela(DataConnection db, int tipoDocumento)
        {
            // The instalment table is named from the header table by dropping its first letter and
            // adding 6; a header named OABC gives ABC6.
            var tabelaDeParcelas = TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(tipoDocumento).Substring(1) + "6";
            var cancelado = (int)StatusDeBoletoEnum.Cancelado;
            // Slips are matched to companies by database name, so every company row sharing the
            // logged company's database counts.
            var bancoDaEmpresa = _empresaLocalLogada.BancoDeDados;

            var boletos =
                from boleto in ObterTabela<BoletoDeCobranca>(db, _bancoDeDadosAddon.BancoDeDados)
                join empresa in ObterTabela<EmpresaLocal>(db, _bancoDeDadosAddon.BancoDeDados) on boleto.EmpresaId equals empresa.Codigo
                where empresa.BancoDeDados == bancoDaEmpresa && boleto.Status != cancelado
                select boleto;
            var parcelasAgrupadas = ObterTabela<BoletoDeCobrancaParcela>(db, _bancoDeDadosAddon.BancoDeDados);

            // An instalment with no slip still yields a row with empty slip columns; when both
            // joins match, the direct slip's values are used.
            return
                from parcela in ObterTabela<ParcelaDoDocumentoDoSap>(db).TableName(tabelaDeParcelas)
                from direto in boletos.Where(b => !b.ParcelasAgrupadas && b.TipoDeDocumento == tipoDocumento
                                                  && b.DocumentoId == parcela.DocEntry && b.ParcelaId == parcela.InstlmntID).DefaultIfEmpty()
                from agrupado in (from p in parcelasAgrupadas
                                  join b in boletos on p.BoletoId equals b.Codigo
                                  where p.TipoDocumento == tipoDocumento && p.DocumentoId == parcela.DocEntry && p.Parcela == parcela.InstlmntID
                                  select b).DefaultIfEmpty()
                let temDireto = direto != null
                let temBoleto = direto != null || agrupado != null
                select new ParcelaDocumentoComBoleto
                {
                    // Plain columns read straight from the unmatched side, which is null in SQL;
                    // the ToString columns test temBoleto first so a missing slip gives null text.
                    // GerarBoleto is Não only for '0' and Sim for any other value.
                    DocumentoId = parcela.DocEntry,
                    TipoDocumento = tipoDocumento,
                    ParcelaId = parcela.InstlmntID,
                    Vencimento = parcela.DueDate,
                    VencimentoBoleto = temDireto ? (DateTime?)direto.DataVencimento : (DateTime?)agrupado.DataVencimento,
                    BoletoId = temDireto ? direto.Codigo.ToString() : temBoleto ? agrupado.Codigo.ToString() : null,
                    NossoNumero = temDireto ? direto.NossoNumero : agrupado.NossoNumero,
                    DataGeracaoBoleto = temDireto ? (DateTime?)direto.DataGeracaoBoleto : (DateTime?)agrupado.DataGeracaoBoleto,
                    StatusId = temDireto ? direto.Status.ToString() : temBoleto ? agrupado.Status.ToString() : null,
                    ModalidadeId = temDireto ? direto.ModalidadeId.ToString() : temBoleto ? agrupado.ModalidadeId.ToString() : null,
                    SituacaoId = temDireto ? direto.Situacao.ToString() : temBoleto ? agrupado.Situacao.ToString() : null,
                    Observacao = temDireto ? direto.Observacoes : agrupado.Observacoes,
                    NumeroControle = temDireto ? direto.NumeroDeControle : agrupado.NumeroDeControle,
                    ContratoId = temDireto ? direto.ContratoId.ToString() : temBoleto ? agrupado.ContratoId.ToString() : null,
                    ParcelaAgrupada = temDireto ? Nao : temBoleto ? Sim : null,
                    GerarBoleto = parcela.GerarBoleto == '0' ? Nao : Sim,
                    FormaDePagamento = parcela.FormaDePagamento,
                    ValorParcela = parcela.InsTotal
                };
        }
    }
}
