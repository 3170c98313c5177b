/*
 * Maps the type-1 detail line of a Banco Finaxis CNAB 400 return file. For one bill it reports the
 * occurrence code, dates, amounts paid and nominal, charges, NossoNumero and rejection reasons.
 * FileHelpers reads the fields in declaration order at fixed widths that total 400. Six money
 * fields in a row go through TwoDecimalsConverter. Unlike the remittance records, this one has no
 * SequencialArquivo field, because Brancos runs to position 400 and so takes in positions 395-400.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400.Registros.Retorno
{
    /// <summary>
    /// DataDoCredito and DataDaOcorrencia are kept as raw six-character strings, not converted
    /// dates, so no date converter runs on them and callers must parse them. MotivosDasRejeicoes is
    /// read as one 10-character string; this record does not split it into separate codes.
    /// NumeroDoTitulo and ControleDoParticipante are left-aligned text.
    /// </summary>
    [FixedLengthRecord]
    public class BancoFinaxisCob400Detalhe1Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        /// <summary>
        /// 004-009
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDoCredito;

        /// <summary>
        /// 010-022
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        /// <summary>
        /// 023-028
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDaOcorrencia;

        /// <summary>
        /// 029-031
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoCobrador;

        /// <summary>
        /// 032-034
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>
        /// 035-039
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDeCobranca;

        /// <summary>
        /// 040-049
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoTitulo;

        /// <summary>
        /// 050-074
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string ControleDoParticipante;

        /// <summary>
        /// 075-087
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNominal;

        /// <summary>
        /// 088-100
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorJuros;

        /// <summary>
        /// 101-113
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 114-126
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 127-139
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorIof;

        /// <summary>
        /// 140-152
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal DespesasDeCobranca;

        /// <summary>
        /// 153-164
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 165-174
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string MotivosDasRejeicoes;

        /// <summary>
        /// 175-400
        /// </summary>
        [FieldFixedLength(226), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
