using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SIF.Registros
{
    /// <summary>
    /// Detail "2" of the slip: eight messages of 40 columns, the second and third discounts and the
    /// slip's identification in the bank.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Detalhe2Sifra
    {
        /// <summary>
        /// 001-001 Identificação do registro
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-041 Mensagem 1
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem1;

        /// <summary>
        /// 042-081 Mensagem 2
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem2;

        /// <summary>
        /// 082-121 Mensagem 3
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem3;

        /// <summary>
        /// 122-161 Mensagem 4
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem4;

        /// <summary>
        /// 162-201 Mensagem 5
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem5;

        /// <summary>
        /// 202-241 Mensagem 6
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem6;

        /// <summary>
        /// 242-281 Mensagem 7
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem7;

        /// <summary>
        /// 282-321 Mensagem 8
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem8;

        /// <summary>
        /// 322-327 Data limite do segundo desconto
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto2;

        /// <summary>
        /// 328-340 Valor do segundo desconto
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto2;

        /// <summary>
        /// 341-346 Data limite do terceiro desconto
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto3;

        /// <summary>
        /// 347-359 Valor do terceiro desconto
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto3;

        /// <summary>
        /// 360-366 Reserva
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string Reserva;

        /// <summary>
        /// 367-369 Carteira
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string NumeroCarteira;

        /// <summary>
        /// 370-374 Agência
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 375-381 Conta corrente
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 382-382 Dígito da conta corrente
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrenteDigito;

        /// <summary>
        /// 383-394 Nosso número com o dígito
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 395-400 Número sequencial do registro no arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
