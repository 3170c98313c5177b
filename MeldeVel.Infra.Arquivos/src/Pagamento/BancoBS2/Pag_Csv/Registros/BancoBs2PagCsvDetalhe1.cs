/*
 * Maps one semicolon-delimited detail line of the BS2 payment file, one per payment. FileHelpers
 * writes the fields in declaration order, so reordering them moves columns. DataDeOperacao is
 * written as yyyyMMdd.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBS2.Pag_Csv.Registros
{
    [DelimitedRecord(";")]
    public class BancoBs2PagCsvDetalhe1
    {
        public string IdentificacaoDeLinha;
        public int NumeroInicioDetalhe;
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDeOperacao;
        public string OrigemRemetente;
        public string CodigoAgenciaDebito;
        public string NumeroContaDebito;
        public decimal ValorPagamento;
        public string CodigoBanco;
        public string AgenciaCredito;
        public string NumeroContaCredito;
        public string IdBeneficiario;
        public string NomeBeneficiario;
        public string CodigoFinalidade;
        public string CodigoRetorno;
        public int NumeroFinalDetalhe;
        public string CodigoCredenciadora;
        public string NumeroDeAutenticacaoDoPagamento;
        public string TipoConta;
        public string TipoDeChave;
        public string ChavePix;
        public string Filler;
        /// <summary>
        /// Optional, so a line read back that ends before this last column still parses.
        /// </summary>
        [FieldOptional]
        public string Branco;
    }
}
