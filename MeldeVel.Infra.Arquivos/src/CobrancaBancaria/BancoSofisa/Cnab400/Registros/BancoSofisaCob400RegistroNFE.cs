/*
 * Describes one fixed-width line for FileHelpers: record type 4, holding one invoice's number,
 * amount, issue date, 44-digit access key and type, then blank filler and a sequence number.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSofisa.Cnab400.Registros {
    [FixedLengthRecord()]
    public class BancoSofisaCob400RegistroNFE {

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')] public string CodigoRegistro = "4";

        [FieldFixedLength(15)] [FieldAlign(AlignMode.Left, ' ')] public string NotaFiscal1;

        [FieldFixedLength(13)] [FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')] public string ValorNotaFiscal1;

        [FieldFixedLength(8)] [FieldAlign(AlignMode.Right, '0')] public string DataEmissaoNota1;

        [FieldFixedLength(44)] [FieldAlign(AlignMode.Right, '0')] public string ChaveAcessoNota1;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')] public string TipoNota;

        /// <summary>
        /// These 312 blanks bring the field widths to exactly 400 characters, so any change to
        /// another width must be balanced here.
        /// </summary>
        [FieldFixedLength(312)][FieldAlign(AlignMode.Left, ' ')]           public string Brancos;

        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] public string NumeroSequencial;
    }

}
