using FileHelpers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab240.Registros
{
    /// <summary>
    /// The single file trailer, 240 columns wide. Its widths add up to 3+4+1+9+6+6+6+205 = 240.
    /// </summary>
    [FixedLengthRecord()]
    public class ExtratoCnab240MilevelTrailerArquivo
    {
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco; // Código do Banco na Compensacão

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico; // Lote de Serviço

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro; // Tipo de Registro = 9

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos1; // Uso Exclusivo FEBRABAN/CNAB

        /// <summary>
        /// These counts are read as int, so FileHelpers must parse six digits here. Blanks in these
        /// columns fail the record instead of giving 0.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public int QuantidadeLotesDoArquivo; // Quantidade de Lotes do Arquivo

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public int QuantidadeRegistrosDoArquivo; // Quantidade de Registros do Arquivo

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public int QuantidadeContasConciliadas; // Quantidade de Contas p/ Conciliação (Lotes)

        [FieldFixedLength(205)]
        [FieldAlign(AlignMode.Left, (char)32)]
        public string Brancos3; // Uso Exclusivo FEBRABAN/CNAB
    }
}
