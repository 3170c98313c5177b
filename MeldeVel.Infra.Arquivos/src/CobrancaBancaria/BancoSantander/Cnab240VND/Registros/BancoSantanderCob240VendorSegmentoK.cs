/*
 * Describes the 240-character K segment detail line of the vendor return for the FileHelpers
 * fixed-length engine. TipoDeRegistro sits at offset 7 and Segmento at offset 13 (3+4+1+5), the
 * two places the reader tests for "3" and "K". The reader makes one occurrence from each K that
 * has a matching M segment. It takes Banco, NossoNumero and CodigoMovimentoRemessa from the K and
 * the amounts from the M and N segments that follow it.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND.Registros
{
    [FixedLengthRecord]
    public class BancoSantanderCob240VendorSegmentoK
    {
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        /// <summary>
        /// Sequence within the batch. The reader expects the matching M at this number plus 1 and
        /// the N at plus 2, for example K at 00001, M at 00002 and N at 00003.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;

        [FieldFixedLength(1)]
        public string Segmento = "K";

        /// <summary>
        /// Code "06" marks the occurrence as a payment, and the raw code is stored as
        /// OcorrenciaCodigo.
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;

        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string Ocorrencia;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricao;

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeComprador;

        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoComprador;

        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string BairroComprador;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CepComprador;

        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string CidadeComprador;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string UfComprador;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoDebito;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDebito;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string DigitoAgenciaDebito;

        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrenteDebito;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string DigitoContaCorrenteDebito;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, ' ')]
        public string DigitoAgenciaContaDebito;

        /// <summary>
        /// Twenty digits. The reader trims them, strips the leading zeros and pads back to 13
        /// digits, so "00000000001234567890" becomes "0001234567890".
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string RamoDeAtividade;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOperacional;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, ' ')]
        public string Mensagem;

        [FieldFixedLength(27), FieldAlign(AlignMode.Right, ' ')]
        public string UsoDoBanco;

    }
}
