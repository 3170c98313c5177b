/*
 * Lays out the file header line of a Caixa CNAB 240 payment file as a FileHelpers fixed-length
 * record. The fields map to columns in declaration order and add up to exactly 240. Record type
 * "0" and lote "0000" mark it as the line outside every lote. Constant defaults fill the bank
 * code, environment, layout version and density, and the caller supplies company, account,
 * generation time and sequence. Generation date and time are two DateTime fields written through
 * FileHelpers date converters, one giving only the date part and the other only the time of day.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros
{
    /// <summary>
    /// Header de arquivo do CNAB 240 de pagamentos da Caixa: a primeira linha do arquivo, com a empresa,
    /// a conta e a data e hora da geração. Cada campo ocupa a sua posição fixa nas 240 colunas.
    /// </summary>
    [FixedLengthRecord]
    public class Caixa240HeaderArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "104";
        /// <summary>
        /// Defaults to zero, written as "0000". The lote header, details and trailer classes carry
        /// their own lote number in these same columns 4 to 7.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico = 0;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "0";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDaEmpresa;
        /// <summary>
        /// Fourteen columns, zero-padded on the left, so an 11-digit CPF is written with three
        /// leading zeros and a 14-digit CNPJ fills the field.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaooDaEmpresa;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoConvenioNoBanco;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string ParametroTransmissao;
        /// <summary>
        /// The initializers on this and the other constant fields only serve records built in code.
        /// When FileHelpers reads a line, it overwrites them with what the line holds.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoAmbiente = "P";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string AmbienteDoBanco;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string OrigemDoAplicativo;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string VersaoDoAplicativo;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos4;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string AgenciaDigito;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacAgenciaConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBanco;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int CodigoDaRemessaOuRetorno;
        /// <summary>
        /// Written as day, month and four-digit year with no separators, eight columns (144 to
        /// 151).
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDeGeracao;
        /// <summary>
        /// Only hours, minutes and seconds of this DateTime reach the line (columns 152 to 157).
        /// The date is carried separately in DataDeGeracao, so a caller should set both from the
        /// same moment.
        /// </summary>
        [FieldFixedLength(6)][FieldConverter(ConverterKind.Date, "HHmmss")] public DateTime HoraDaGeracao;
        /// <summary>
        /// Six zero-padded columns hold sequence numbers from 0 to 999999 only.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoArquivo;
        /// <summary>
        /// Default layout version "089" and density "01600" are literal strings already at full
        /// width, so no padding is applied to them.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string VersaoDoLayoutDoArquivo = "089";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string DensidadeDoArquivo = "01600";
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string UsoReservadoAoBanco;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoEmpresa;
        [FieldFixedLength(19)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOcorrencia;
    }
}
