/*
 * Describes the segment N line for a simplified DARF, marked by 03 at positions 18–19. It keeps
 * the normal DARF's layout up to position 46 and from 166 on. Between those points it inserts the
 * accumulated gross revenue and a percentage before the four amounts, so each amount sits 4
 * positions later than in the normal DARF record. All the money fields and the percentage pass
 * through TwoDecimalsConverter.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N de DARF simples do SISPAG CNAB 240 do Itaú.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixDarfSimp
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoTributo = "03";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeReceita;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDoContribuinte;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string PeriodoDeApuracao;
        /// <summary>
        /// Gross revenue at 47–60, 14 positions.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaReceitaBrutaAcumulada;
        /// <summary>
        /// Only 7 positions (61–67), yet it uses the same converter as the money fields, so its
        /// converted form must fit 7.
        /// </summary>
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal PercentualSobreAReceita;
        /// <summary>
        /// Principal 68–81, fine 82–95, interest 96–109, total 110–123; the total is written as
        /// set, not summed here.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPrincipal;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaMulta;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDosJurosEncargos;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorTotal;
        /// <summary>
        /// Due date at 124–131 and payment date at 132–139, as caller-formatted strings.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeVencimento;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        /// <summary>
        /// Blank filler shrinks to 26 positions (140–165) so the name still begins at 166, as in
        /// the other N records.
        /// </summary>
        [FieldFixedLength(26)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoContribuinte;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPeloBanco;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
