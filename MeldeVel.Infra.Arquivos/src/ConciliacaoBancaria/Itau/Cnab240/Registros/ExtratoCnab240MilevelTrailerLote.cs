using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using System;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab240.Registros
{
    /// <summary>
    /// The batch trailer, with the balances and totals for one account. Its widths add up to
    /// exactly 240, and columns 1 to 72 match the batch header.
    /// </summary>
    [FixedLengthRecord()]
    public class ExtratoCnab240MilevelTrailerLote
    {
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco; // Código do Banco na Compensacão

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteServico; // Lote de Serviço
        
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoRegistro; // Tipo de Registro = 5

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos; // Uso Exclusivo FEBRABAN/CNAB

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeInscricao; // Tipo de Inscrição da Empresa

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao; // Número de Inscrição da Empresa

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos2; // Uso Exclusivo FEBRABAN/CNAB

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Convenio; // Nº do Convênio no Banco

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, '0')]
        public string Zeros; // Zeros

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia; // Agência Mantenedora da Conta

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string DigitoAgencia; // Dígito Verificador da Agência

        /// <summary>
        /// Left alignment with a zero pad only affects writing. On read the seven columns are taken
        /// as raw text.
        /// </summary>
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Left, '0')]
        public string Zeros2; // Zeros

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Conta; // Número da Conta Corrente

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos3; // Uso Exclusivo FEBRABAN/CNAB

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string DacAgenciaConta; // DAC da Ag/Conta

        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos4; // Uso Exclusivo FEBRABAN/CNAB

        /// <summary>
        /// Each 18-column amount here goes through TwoDecimalsConverter. The whole record fails to
        /// read if any one of them is not numeric.
        /// </summary>
        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorBloqueadoAcima24; // Valor do Saldo Atual Bloqueado Acima de 24 horas 

        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLimiteConta; // Valor do Saldo de Limite de Conta

        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorBloqueadoAte24; // Valor do Saldo Atual Bloqueado Até 24 Horas

        /// <summary>
        /// This must be a valid ddMMyyyy date, so zeros or blanks here stop the batch trailer from
        /// being read.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataSaldo; // Data do Saldo

        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorSaldo; // Valor do Saldo Atual

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string SituacaoSaldo; // Situação do Saldo

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string StatusSaldo; // Posição do Saldo

        /// <summary>
        /// This count is kept as text, so it can be compared only after conversion. It is not
        /// checked against the detail records read.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QtdeRegistro; // Quantidade de lançamentos

        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTotalDebito; // Valor total de débitos

        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTotalCredito; // Valor total de créditos

        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTotalLancamentoFututo; // Valor total de lançamentos filtrados pela data do saldo

        /// <summary>
        /// The closing filler ends the record at column 240.
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos5; // Uso Exclusivo FEBRABAN/CNAB
    }
}
