/*
 * Lays out record type 7 of a Syverel Santander CNAB400 remittance. It carries the guarantor's
 * address, eight-digit CEP, city and state, then the wallet, branch, account with a separate check
 * digit, and the slip's 12-digit NossoNumero. Fields follow declaration order with widths
 * 1+40+8+15+2+3+5+7+1+12+300+6 = 400, and the last six columns hold the file sequence.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL.Registros
{
    /// <summary>
    /// The numeric fields are strings right-aligned with '0', so a branch given as "123" is written
    /// as "00123". Address, city and state are filled with spaces on the right.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob400Detalhe7Syverel
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "7";

        /// <summary>
        /// 002-041
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoSacadorAvalista;

        /// <summary>
        /// 042-049
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// 050-064
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Cidade;

        /// <summary>
        /// 065-066
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string Uf;

        /// <summary>
        /// 067-069
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>
        /// 070-074
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 075-081
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 082-082
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string DigitoConta;

        /// <summary>
        /// 083-094
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 095-394
        /// </summary>
        [FieldFixedLength(300), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
