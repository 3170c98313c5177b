using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400.Registros
{
    /// <summary>
    /// Type 2 detail; 1 + 393 + 6 columns make up the 400-column line, with the type digit first.
    /// </summary>
    [FixedLengthRecord]
    public class BancoArttaCob400Detalhe2
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        [FieldFixedLength(393)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EmailPagador;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
