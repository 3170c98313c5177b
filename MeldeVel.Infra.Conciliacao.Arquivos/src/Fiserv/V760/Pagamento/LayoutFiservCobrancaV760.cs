/*
 * Turns a fixed 166-character client block into a ClienteFiservV760 and back. Reading pads short
 * input to 166 characters, cuts it at 15 and 152 and trims each part. Writing pads or cuts each
 * part to its width and joins them, so the output is always 166 characters.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    /// <summary>
    /// Pieces shared by the fixed-width records of the Fiserv 7.6.0 payment trailers.
    /// </summary>
    public static class LayoutFiservCobrancaV760
    {
        /// <summary>
        /// Reads a 166-character client block: the client code (15), the name (137) and the
        /// document (14); a blank block gives null.
        /// </summary>
        public class ClienteFiservConverter : ConverterBase
        {
            /// <summary>
            /// Widths of the three parts; their sum, 166, is both the padded read length and the
            /// written length, so changing one moves every later part.
            /// </summary>
            private const int TamanhoDoCodigo = 15;
            private const int TamanhoDoNome = 137;
            private const int TamanhoDoDocumento = 14;

            public override object StringToField(string from)
            {
                // A null, empty or all-blank block gives null rather than an object with empty
                // parts.
                if (string.IsNullOrWhiteSpace(from))
                    return null;

                // Padding to 166 keeps the Substring calls in range for short input: a
                // 20-character block gets 146 spaces, yielding a 15-character code, a name from
                // its last 5 characters and an empty document. Characters past 166 are ignored.
                var bloco = from.PadRight(TamanhoDoCodigo + TamanhoDoNome + TamanhoDoDocumento);
                return new ClienteFiservV760
                {
                    code = bloco.Substring(0, TamanhoDoCodigo).Trim(),
                    name = bloco.Substring(TamanhoDoCodigo, TamanhoDoNome).Trim(),
                    document = bloco.Substring(TamanhoDoCodigo + TamanhoDoNome, TamanhoDoDocumento).Trim()
                };
            }

            /// <summary>
            /// A null value, or one that is not a ClienteFiservV760, is written as 166 spaces,
            /// which reads back as null.
            /// </summary>
            public override string FieldToString(object from)
            {
                var cliente = from as ClienteFiservV760;
                if (cliente == null)
                    return new string(' ', TamanhoDoCodigo + TamanhoDoNome + TamanhoDoDocumento);

                // Each part is padded and then cut to its width, so a null part becomes blanks and
                // a 140-character name keeps only its first 137 characters; leading spaces trimmed
                // away on read are not restored.
                return (cliente.code ?? string.Empty).PadRight(TamanhoDoCodigo).Substring(0, TamanhoDoCodigo)
                       + (cliente.name ?? string.Empty).PadRight(TamanhoDoNome).Substring(0, TamanhoDoNome)
                       + (cliente.document ?? string.Empty).PadRight(TamanhoDoDocumento).Substring(0, TamanhoDoDocumento);
            }
        }
    }
}
