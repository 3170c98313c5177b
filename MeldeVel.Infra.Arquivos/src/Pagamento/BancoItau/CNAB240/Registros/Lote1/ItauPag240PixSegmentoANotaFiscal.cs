/*
 * Describes the nota fiscal form of the 240-character segment A line for FileHelpers. It has the
 * same segment letter and total length as the other segment A record, and the same positions for
 * most fields, but it presets the clearing code and the beneficiary bank. Where the other record
 * splits positions 105–119 into ISPB and zeros, and 150–154 into blanks and a Pix account type,
 * this one uses single filler fields. Code reading a segment A line must therefore already know
 * which of the two shapes it holds.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento A de pagamento de nota fiscal do SISPAG CNAB 240 do Itaú: crédito em conta no próprio banco,
    /// identificado pela nota.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoANotaFiscal
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "A";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        /// <summary>
        /// Preset to 000 for the clearing code and 341 for the beneficiary bank, the same value as
        /// CodigoDoBanco, unless the caller overwrites them.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Camara = "000";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoFavorecido = "341";
        /// <summary>
        /// Named Agencia but 20 positions wide (24–43), the same slot the other segment A record
        /// calls AgenciaConta.
        /// </summary>
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Agencia;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDaMoeda = "REA";
        /// <summary>
        /// One 15-position zero field at 105–119, where the other segment A record has ISPB
        /// followed by seven zeros.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string Zeros1;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataEfetiva;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorEfetivo;
        [FieldFixedLength(18)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeDetalhe;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumento;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricao;
        /// <summary>
        /// Right-aligned with zero fill, whereas the field at the same positions 218–219 in the
        /// other segment A record is space-filled on the right.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDeIdentificacao;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeTed;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Aviso = "0";
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
