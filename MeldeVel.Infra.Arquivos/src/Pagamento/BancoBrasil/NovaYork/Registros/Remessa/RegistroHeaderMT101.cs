/*
 * Describes a header line of exactly 35 characters (3+11+9+9+3): indicator, SWIFT code, MCI code,
 * account and file-type identifier, while FieldHidden keeps Sequencia out of the text.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork.Registros.Remessa
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RegistroHeaderMT101
    {
        [FieldFixedLength(3)]
        public string Indicador;

        [FieldFixedLength(11)]
        public string CodigoSwiftBB;

        [FieldFixedLength(9)]
        public string CodigoMci;

        [FieldFixedLength(9)]
        public string ContaCorrente;

        [FieldFixedLength(3)]
        public string IdentificadorTipoArquivo;

        [FieldHidden]
        public int Sequencia;
    }
}
