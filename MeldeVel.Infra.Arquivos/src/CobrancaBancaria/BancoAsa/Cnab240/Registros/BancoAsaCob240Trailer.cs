using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros
{
    /// <summary>
    /// File trailer. Widths 1+3+4+9+6+6+6+205 add up to 240.
    /// </summary>
    [FixedLengthRecord()]
    public class BancoAsaCob240Trailer
    {
        /// <summary>
        /// Registro trailer 
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '9')]
        public string TipoDeRegistro = "9";


        /// <summary>
        /// Código do Banco na compensação
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;


        /// <summary>
        /// Preencher com 9999 para identificar o registro header/trailer
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '9')]
        public string LoteDeServico;


        /// <summary>
        /// Sempre 9 num campo de 09 posições => Campo Inválido
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos;


        /// <summary>
        /// Preencher com 000001
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeLote;


        /// <summary>
        /// Quantidade de Registro do Lote 
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRegistro;


        /// <summary>
        /// Fixed zero-padded block that sits between the counts and the final filler.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string Zeros;


        /// <summary>
        /// Right aligned with spaces, so an empty value becomes 205 spaces.
        /// </summary>
        [FieldFixedLength(205), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos2;
    }
}
