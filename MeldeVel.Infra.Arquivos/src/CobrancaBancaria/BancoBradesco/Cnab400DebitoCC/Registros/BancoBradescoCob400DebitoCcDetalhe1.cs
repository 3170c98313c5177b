/*
 * Maps one 400-column type-1 detail line of the current-account debit file to and from an object
 * through FileHelpers. The fields follow one another in declaration order, and each summary gives
 * its inclusive column range counted from 1. Alongside the title data, the line carries the debit
 * account: agency, account and their check digits. The header and type-2 records in this document
 * share the same 400-column width and the six-digit sequence at the end.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400DebitoCC.Registros
{
    /// <summary>
    /// FileHelpers lays the fields out exactly in declaration order, so each width must match its
    /// column range (268-394 gives 127 for Brancos), and the widths here add up to 400. Fields
    /// aligned right with '0' get leading zeros: an Instrucao1 of "5" becomes "05". Fields aligned
    /// left with ' ' get trailing spaces. TipoDeRegistro starts as "1". TipoInscricaoPagador is an
    /// int, not a string, so 2 is written as "02", and reading expects digits it can parse as a
    /// number. DataEmissao and DataVencimento are DateTime values written as ddMMyy with a
    /// two-digit year. DataLimiteDesconto stays a string the caller formats. DataEmissao is
    /// followed by the ten-column EnderecamentoDebitoAutomatico before DataVencimento, so the two
    /// dates are not adjacent. In this record ValorJurosDia (242-254) comes before ValorAbatimento
    /// (255-267), the reverse of the Daycoval detail. All four amounts take 13 zero-filled columns,
    /// and their text comes from TwoDecimalsConverter.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400DebitoCcDetalhe1
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-004
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        /// <summary>
        /// 005-009
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDebito;

        /// <summary>
        /// 010-010
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDebitoDigito;

        /// <summary>
        /// 011-017
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaDebito;

        /// <summary>
        /// 018-024
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string RazaoDaContaDebito;

        /// <summary>
        /// 025-025
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string ContaDebitoDigito;

        /// <summary>
        /// 026-026
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoDaEmpresaNoBanco;

        /// <summary>
        /// 027-027
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Aceite;

        /// <summary>
        /// 028-028
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string EmitenteBoleto;

        /// <summary>
        /// 029-030
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOcorrencia;

        /// <summary>
        /// 031-032
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao1;

        /// <summary>
        /// 033-034
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao2;

        /// <summary>
        /// 035-059
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 060-071
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 072-077
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 078-087
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecamentoDebitoAutomatico;

        /// <summary>
        /// 088-093
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 094-103
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDocumento;

        /// <summary>
        /// 104-116
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 117-118
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public int TipoInscricaoPagador;

        /// <summary>
        /// 119-132
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoPagador;

        /// <summary>
        /// 133-172
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        /// <summary>
        /// 173-212
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Endereco;

        /// <summary>
        /// 213-220
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// 221-226
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto;

        /// <summary>
        /// 227-239
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 240-241
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Especie;

        /// <summary>
        /// 242-254
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorJurosDia;

        /// <summary>
        /// 255-267
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 268-394
        /// </summary>
        [FieldFixedLength(127), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
