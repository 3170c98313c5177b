using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using System;


namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab240.Registros
{
    /// <summary>
    /// One detail entry of the 240-column statement. The widths add up to exactly 240, and this
    /// class shares its first 102 columns with the batch header, from Banco through NomeEmpresa.
    /// </summary>
    [FixedLengthRecord()]
    public class ExtratoCnab240MilevelSegmentoE
    {
        /// <summary>
        /// Hidden from FileHelpers, so it is not taken from the file and defaults to 0.
        /// </summary>
        [FieldHidden()]
        public int Sequencia;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco; // Código do Banco na Compensacão

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteServico; // Lote de Serviço

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoRegistro; // Tipo de Registro = 3

        /// <summary>
        /// This is left-aligned with a zero pad, so FileHelpers pads on the right when it writes.
        /// It is kept as text, so no numeric check is made on read.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, '0')]
        public string NumeroRegistro; // Número do Registro do Lote

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Segmento; // Cód. Segmento do Registro Detalhe = “E”

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Lancamento; // Lancamento

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos; // Uso Exclusivo FEBRABAN/CNAB

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeInscricao; // Tipo de Inscrição do Cliente

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao; // Número de Inscrição do Cliente

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos2; // Uso Exclusivo FEBRABAN/CNAB

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Convenio; // Nº do Convênio no Banco

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros1; // Zeros

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia; // Agência Mantenedora da Conta

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string DigitoAgencia; // Dígito Verificador da Agência

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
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

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string NomeEmpresa; // Nome da Empresa 

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Reservado; // Reservado (Uso Banco)

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string NaturezaLancamento; // Natureza do Lançamento(Uso Banco)

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoComplemento; // Tipo de Complemento(Uso Banco)

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string BancoOrigem; // Banco da Conta de Origem(Uso Banco)

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string AgenciaOrigem; // Agência da Conta de Origem(Uso Banco)

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string ContaOrigem; // Número da Conta de Origem(Uso Banco)

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string CpmfIsento; // CPMF Isento(Uso Banco)

        /// <summary>
        /// This is kept as raw text, so no date check is made. DataLancamento below is parsed and
        /// must be a valid ddMMyyyy date, or the record fails.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataContabil; // Data Contábil(Uso Banco)

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataLancamento; // Data Lançamento(Uso Banco)

        /// <summary>
        /// The value is parsed by TwoDecimalsConverter over 18 columns. Whether an entry is a debit
        /// or a credit comes from TipoLancamento, not from this amount.
        /// </summary>
        [FieldFixedLength(18)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLancamento; // Valor do Lançamento(Uso Banco)

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string TipoLancamento; // Tipo de Lançamento(Uso Banco)

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CategoriaLancamento; // Categoria de Lançamento(Uso Banco)

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string CodigoHistorico; // Código do Histórico(Uso Banco)

        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string DescricaoHistorico; // Descrição do Histórico(Uso Banco)

        /// <summary>
        /// This field and NumeroDocumento take the last 39 columns, 201 to 240. Both come after the
        /// bank's history text.
        /// </summary>
        [FieldFixedLength(33)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string ComplementoRegistro;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string NumeroDocumento;
    }
}
