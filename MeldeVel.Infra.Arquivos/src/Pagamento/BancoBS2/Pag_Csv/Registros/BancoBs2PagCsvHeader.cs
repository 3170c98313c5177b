/*
 * Maps the single semicolon-delimited header line of the BS2 payment file, with fields in
 * declaration order and DataDeCriacao as yyyyMMdd. Its total value and payment count are filled in
 * only after the details are built.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBS2.Pag_Csv.Registros
{
    [DelimitedRecord(";")]
    public class BancoBs2PagCsvHeader
    {
        public string IdentificacaoDeLinha;
        public string IdArquivo;
        public string CodigoBancario;
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDeCriacao;
        public int NumeroSequencial;
        public string IdRemetente;
        public string NomeRemetente;
        public decimal ValorTotalDoPagamento;
        public int NumeroTotalDePagamentos;
        public string CodigoDeRetorno;
        [FieldOptional]
        public string Branco;
    }
}
