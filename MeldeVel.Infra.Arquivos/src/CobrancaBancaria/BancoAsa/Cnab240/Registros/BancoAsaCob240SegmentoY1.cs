/*
 * Describes the Y line that carries the sacador's registration, name and address as 240 fixed
 * columns mapped by FileHelpers in field order: the 17 leading columns shared with the other
 * segment records, two 2-column codes, the sacador data, then an 84-column space filler (19 + 137
 * + 84 = 240).
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros
{
    [FixedLengthRecord()]
    public class BancoAsaCob240SegmentoY1
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";


        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;


        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;


        /// <summary>
        /// Y1, Y3, Y52 and Y53 all preset Segmento to "Y" and declare the same fields over columns
        /// 1 to 19, so this value alone does not tell which Y layout a line follows.
        /// </summary>
        [FieldFixedLength(1)]
        public string Segmento = "Y";


        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;


        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistroOpcional;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoSacador;


        /// <summary>
        /// Fifteen columns zero-filled on the left, so a shorter registration number gains leading
        /// zeros when written.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoSacador;


        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoSacador;


        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoDoSacador;


        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string BairroSacador;


        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CepSacador;


        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string CidadeSacador;


        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string UfSacador;


        [FieldFixedLength(84), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
