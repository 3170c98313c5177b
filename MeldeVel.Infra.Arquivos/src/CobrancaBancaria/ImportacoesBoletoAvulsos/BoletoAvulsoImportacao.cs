using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletoAvulsos
{
    /// <summary>
    /// One line of the standalone slip import file: semicolon-separated, a header line first,
    /// dates as dd/MM/yyyy and amounts with a decimal comma. Field order is the column order.
    /// </summary>
    [DelimitedRecord(";"), IgnoreFirst(1), IgnoreEmptyLines]
    public class BoletoAvulsoImportacao
    {
        public string ParceiroCodigo;
        public int ContratoId;
        public int EmpresaId;
        public string FormaDePagamento;
        [FieldConverter(ConverterKind.Date, "dd/MM/yyyy")]
        public DateTime DataVencimento;
        [FieldConverter(ConverterKind.Decimal, ",")]
        public decimal ValorDaParcela;
        [FieldConverter(ConverterKind.Decimal, ","), FieldNullValue(typeof(decimal), "0")]
        public decimal ValoMulta;
        [FieldConverter(ConverterKind.Decimal, ","), FieldNullValue(typeof(decimal), "0")]
        public decimal JurosContratual;
        [FieldConverter(ConverterKind.Decimal, ","), FieldNullValue(typeof(decimal), "0")]
        public decimal Desconto;
        [FieldOptional]
        public string Observacoes;
    }
}
