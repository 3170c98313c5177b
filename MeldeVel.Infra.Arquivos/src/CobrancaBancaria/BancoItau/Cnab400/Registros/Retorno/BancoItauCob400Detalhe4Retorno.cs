using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400.Registros.Retorno
{
    /// <summary>
    /// Credit split of the Detalhe1 before it: up to seven shares, each an agency, an account, the
    /// credit and the charge, which the reader takes by name (Agencia1 to Agencia7 and the
    /// matching fields); a blank agency ends the list.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob400Detalhe4Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "4";

        /// <summary>
        /// Numbered by the reader in file order, after the Detalhe1 it belongs to; not in the file.
        /// </summary>
        [FieldHidden]
        public int Sequencia;

        /// <summary>
        /// 002-011
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 012-015
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia1;

        /// <summary>
        /// 016-021
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string Conta1;

        /// <summary>
        /// 022-034
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorCredito1;

        /// <summary>
        /// 035-047
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorEncargo1;

        /// <summary>
        /// 048-051
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia2;

        /// <summary>
        /// 052-057
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string Conta2;

        /// <summary>
        /// 058-070
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorCredito2;

        /// <summary>
        /// 071-083
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorEncargo2;

        /// <summary>
        /// 084-087
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia3;

        /// <summary>
        /// 088-093
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string Conta3;

        /// <summary>
        /// 094-106
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorCredito3;

        /// <summary>
        /// 107-119
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorEncargo3;

        /// <summary>
        /// 120-123
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia4;

        /// <summary>
        /// 124-129
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string Conta4;

        /// <summary>
        /// 130-142
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorCredito4;

        /// <summary>
        /// 143-155
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorEncargo4;

        /// <summary>
        /// 156-159
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia5;

        /// <summary>
        /// 160-165
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string Conta5;

        /// <summary>
        /// 166-178
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorCredito5;

        /// <summary>
        /// 179-191
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorEncargo5;

        /// <summary>
        /// 192-195
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia6;

        /// <summary>
        /// 196-201
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string Conta6;

        /// <summary>
        /// 202-214
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorCredito6;

        /// <summary>
        /// 215-227
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorEncargo6;

        /// <summary>
        /// 228-231
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia7;

        /// <summary>
        /// 232-237
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string Conta7;

        /// <summary>
        /// 238-250
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorCredito7;

        /// <summary>
        /// 251-263
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorEncargo7;

        /// <summary>
        /// 264-400
        /// </summary>
        [FieldFixedLength(137), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
