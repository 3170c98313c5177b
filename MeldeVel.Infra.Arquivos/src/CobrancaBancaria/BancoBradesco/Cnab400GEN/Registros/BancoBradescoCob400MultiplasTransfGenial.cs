using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN.Registros
{
    /// <summary>
    /// Record type "6", for multiple debit or credit operations tied to one title. Widths total
    /// 400: 1+3+5+7+12+1+1+1+25+8+330+6. The field named Brancos is not filler: it holds the
    /// 330-character notification text sent to the payer.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400MultiplasTransfGenial
    {
        #region ============================ PROPRIEDADES =======================================

        /// <summary>Código do registro 6 - Múltiplas Operações de Débito ou Crédito</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistro = "6";

        /// <summary>Copiado dos registros de remessa do próprio título</summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>Copiado dos registros de remessa do próprio título</summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>Conta Corrente cadastrada no BDN, sem dígito</summary>
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>Inserir nosso número - sem dígito</summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>0 = Débito, 1 = Crédito</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string TipoOperacao;

        /// <summary>S = Sim, N = Não</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, 'N')]
        public string UtilizacaoChequeEspecial;

        /// <summary>S = Sim, N = Não</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, 'N')]
        public string ConsultarSaldoAposVencimento;

        /// <summary>Número que será apresentado nos torpedos enviados ao sacado
        ///  - Somente enviar se a operação necessite ter um número específico.
        ///    Caso contrário, não enviar - será calculado pelo Banco.
        ///  - Não poderá ter o mesmo número de documentos já enviados. Nesse caso, será rejeitado.
        /// </summary>
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')]
        public string NumeroOperacao;

        /// <summary>Número de dias que o aviso será reenviado caso a operação venha a ser negada.
        ///  - 00 = indica 15 dias
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')]
        public string PrazoValidade;

        /// <summary>Mensagem em português correto na forma de notificação ao sacado.
        ///  - Ex. "A empresa X autorizou hoje um débito no
        ///    valor de R$ 0,03. O lançamento será efetivado
        ///    no primeiro dia útil com saldo disponível.
        ///    Observação: Esta operação não será reapresentada."
        ///  - Se necessitar pular linha inserir o caractere '@'
        /// </summary>
        [FieldFixedLength(330)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>Código sequencial do registro</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;

        #endregion ===========================================================================
    }
}
