/*
 * Maps one 400-column DDA title line of the Safra payment return onto a FileHelpers fixed-length
 * record, with columns set by declaration order and widths summing to 400. Unlike the remittance
 * layouts, it has no separate occurrence code: the three-column operation code spans 108-110, and
 * the due date follows at 111-116. The amount, the issuing bank, the supplier name and the
 * 44-column bar code come after that.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos.Registros
{
    /// <summary>
    /// Detalhe de título de DDA do retorno de pagamentos do Safra em 400 posições: "1" na coluna 90 e "K11" nas
    /// colunas 108-110.
    /// </summary>
    [FixedLengthRecord]
    public class Safra400DetalhePagamentoDda
    {
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoInscricao;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumInscricao;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string CodigoFornecedor;
        [FieldFixedLength(16)][FieldAlign(AlignMode.Left, ' ')] public string NumCompromisso;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDocumento;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string IndicadorDda;
        [FieldFixedLength(17)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        /// <summary>
        /// Three columns wide here, whereas the other Safra detail records use one column for the
        /// operation code and two for the occurrence.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOperacao;
        [FieldFixedLength(6)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataVencimento;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorCompromisso;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoEmissor;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeFornecedor;
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        /// <summary>
        /// 178 filler columns, 217-394, keep the sequence number at 395-400 as in the other
        /// layouts.
        /// </summary>
        [FieldFixedLength(178)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumSequencial;
    }
}
