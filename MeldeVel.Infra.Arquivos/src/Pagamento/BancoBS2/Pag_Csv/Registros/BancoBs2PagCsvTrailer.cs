/*
 * Maps the closing line of the BS2 payment file, whose count and value are recomputed from the
 * detail records. Fields go out in declaration order, with the date as yyyyMMdd.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBS2.Pag_Csv.Registros
{
    [DelimitedRecord(";")]
    public class BancoBs2PagCsvTrailer
    {
        public string IdentificacaoDeLinha;
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDeCriacao;
        public decimal ValorPagamento;
        public int NumeroDePagamentos;
        [FieldOptional]
        public string Branco;
    }
}
