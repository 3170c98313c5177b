/*
 * Describes the file header record of an outgoing remittance file as one fixed-width line for
 * FileHelpers. Each public field, in declaration order, becomes one slice of the line, and the
 * widths add up to 240 characters. Fields with initializers carry the constant parts: bank code
 * 341, record type 0, bank name, remittance code and layout. All other fields start as null or the
 * type default.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros
{
    /// <summary>
    /// ExactLength makes FileHelpers reject, on reading, any line whose length differs from the
    /// 240-character sum of the field widths.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobCheque240Header
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Banco = "341";
        /// <summary>
        /// Right alignment with '0' pads on the left, so "12" in this four-character field is
        /// written as "0012". Left alignment with ' ' pads text on the right.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "0";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoInscricao;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricao;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Convenio;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Zeros;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public string Zeros2;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string DigitoAgenciaEConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBanco = "BANCO ITAU SA";
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos4;
        /// <summary>
        /// The enum value goes through the To&lt;int&gt; extension when the instance is created and
        /// is written as a single zero-padded digit.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int CodigoRemessa = EnumTipoDeArquivo.Remessa.To<int>();
        /// <summary>
        /// Written as day, month and four-digit year with no separators, filling all eight
        /// characters.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataGeracao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string HoraGeracao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string SequencialArquivo;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Zeros3;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string LayoutArquivo = "040";
        /// <summary>
        /// Right-aligned with spaces, so a short value gets leading blanks, unlike the other
        /// blank-filled text fields.
        /// </summary>
        [FieldFixedLength(20)][FieldAlign(AlignMode.Right, ' ')] public string ReservadoBanco;
        [FieldFixedLength(49)][FieldAlign(AlignMode.Left, ' ')] public string Brancos5;
    }
}
