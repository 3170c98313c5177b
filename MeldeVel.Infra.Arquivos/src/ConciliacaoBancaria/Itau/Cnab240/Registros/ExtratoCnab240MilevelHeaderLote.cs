using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using System;


namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab240.Registros
{
    /// <summary>
    /// One 240-column batch header of the statement. The widths below add up to exactly 240, so
    /// changing one width shifts every later field.
    /// </summary>
    [FixedLengthRecord()]
    public class ExtratoCnab240MilevelHeaderLote
    {
        /// <summary>
        /// FileHelpers skips hidden fields, so this is never read from the line and stays 0 unless
        /// set in code.
        /// </summary>
        [FieldHidden()]
        public int Sequencia;
        
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco; // Código do Banco na Compensação
        
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteServico; // Lote de Serviço

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoRegistro; // Tipo de Registro = 1

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string TipoOperacao; // Tipo de Operação = “E”

        /// <summary>
        /// This is padded with zeros on the left, unlike the right-aligned numeric fields around
        /// it.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, '0')]
        public string TipoServico; // Tipo de Serviço = “20”

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string FormaLancamento; // Forma de Lançamento = “25”

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, '0')]
        public string VersaoLote; // Nº da Versão do Leiaute do Lote = “040”

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos; // Uso Exclusivo FEBRABAN/CNAB

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeInscricao; // Tipo de Inscrição da Empresa = “2”

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao; // Número de Inscrição da Empresa

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string TipoConta; // Tipo de Conta a ser Debitado

        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos2; // Uso Exclusivo FEBRABAN/CNAB

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Convenio; // Nº do Convênio no Banco

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ComplementoRegistro; // Complemento de Registro = “0”

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia; // Agência Mantenedora da Conta

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string DigitoAgencia; // Dígito Verificador da Agência

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros; // Zeros

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Conta; // Número da Conta Corrente

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos3; // Uso Exclusivo FEBRABAN/CNAB

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string DacAgenciaConta; // DAC da Ag/Conta

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string NomeEmpresa; // Nome da Empresa 

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos4; // Uso Exclusivo FEBRABAN/CNAB

        /// <summary>
        /// The date converter needs eight digits that form a real date in day-month-year order. An
        /// all-zero or blank value fails the read of the whole record.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataSaldo; // Data do Saldo

        /// <summary>
        /// The amount is parsed by TwoDecimalsConverter from the raw 18 columns, not by the default
        /// decimal parser.
        /// </summary>
        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorSaldo; // Valor do Saldo

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string SituacaoSaldo; // Situação do Saldo

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string PosicaoSaldo; // Posição do Saldo

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string TipoMoeda; // Tipo de Moeda do Saldo

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string SequenciaExtrato; // Seqüência do Extrato

        /// <summary>
        /// This filler closes the record at column 240. It must shrink if any earlier field grows.
        /// </summary>
        [FieldFixedLength(62)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos5; // Uso Exclusivo FEBRABAN/CNAB
    }
}
