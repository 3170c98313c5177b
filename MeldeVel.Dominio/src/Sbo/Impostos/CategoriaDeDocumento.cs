/*
 * Converts between CategoriaDocumentoEnum and the one-letter codes stored in the Category column
 * of tax rows.
 */
using System;

namespace MeldeVel.Dominio.Sbo.Impostos
{
    public static class CategoriaDeDocumento
    {
        public const string Pagamento = "P";
        public const string NotaFiscal = "I";

        /// <summary>
        /// Any value other than NotaFiscal, including an undefined cast number, maps to "P".
        /// </summary>
        public static string ParaCategoriaString(this CategoriaDocumentoEnum categoria)
        {
            return categoria == CategoriaDocumentoEnum.NotaFiscal
                ? CategoriaDeDocumento.NotaFiscal
                : CategoriaDeDocumento.Pagamento;
        }

        /// <summary>
        /// Exact, case-sensitive match; null, lowercase or any other text reaches default and
        /// throws NotSupportedException.
        /// </summary>
        public static CategoriaDocumentoEnum ParaCategoriaEnum(this string categoria)
        {
            switch (categoria)
            {
                case CategoriaDeDocumento.Pagamento: return CategoriaDocumentoEnum.Pagamento;
                case CategoriaDeDocumento.NotaFiscal: return CategoriaDocumentoEnum.NotaFiscal;
                default: throw new NotSupportedException();
            }
        }
    }
}
