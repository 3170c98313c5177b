/*
 * Maps the single 240-column file header line for FileHelpers, whose fixed-length engine writes
 * the fields in declaration order with the padding each one declares. The widths add up to 240.
 * The bank code, record type, layout version and density default to constants. The caller fills in
 * the company, the account, the generation moment and the file sequence number.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros
{
    /// <summary>
    /// Header de arquivo do CNAB 240 de pagamentos do Banco do Brasil: a primeira linha do arquivo, com a empresa,
    /// a conta e a data e hora da geração. Cada campo ocupa a sua posição fixa nas 240 colunas.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBrasilPag240PixHeaderArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "001";
        /// <summary>
        /// Set explicitly to zero, so columns 4 to 7 are written as 0000 unless the caller changes
        /// the value.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico = 0;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "0";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroConvenio;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaMantenedoraDaConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoVerificadorDaAgencia;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaContaCorrente;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoVerificadorConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacAgenciaConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBanco;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int CodigoDaRemessaOuRetorno;
        /// <summary>
        /// The FileHelpers date converter writes day, month and four-digit year in columns 144 to
        /// 151. Only the date part of the DateTime is written.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDeGeracaoDoArquivo;
        /// <summary>
        /// A separate DateTime, of which only the 24-hour hours, minutes and seconds go to columns
        /// 152 to 157. Its date part is ignored on write.
        /// </summary>
        [FieldFixedLength(6)][FieldConverter(ConverterKind.Date, "HHmmss")] public DateTime HoraDeGeracaoDoArquivo;
        /// <summary>
        /// Zero-padded to six columns, so 42 becomes 000042.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoArquivo;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string VersaoDoLayoutDoArquivo = "089";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string DensidadeDoArquivo = "01600";
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string HeaderIdPix;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoEmpresa;
        [FieldFixedLength(19)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOcorrencia;
    }
}
