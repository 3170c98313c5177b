using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoItauCob400Detalhe4Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "4";

        /// <summary>
        /// 002-011
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public int Sequencia;

        /// <summary>
        /// 012-400
        /// </summary>
        [FieldFixedLength(389), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
