/*
 * Converts between the address type enum and its one-letter codes, "B" for payment and "S" for
 * delivery. TipoDeEndereco maps a code table, and TipoEndereco wraps the enum in the shared
 * enumerator base.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.TiposDeEndereco
{
    [Table("IV_IB_TipoDeEndereco")]
    public class TipoDeEndereco
    {
        [Column(IsPrimaryKey = true)]
        public int Codigo { get; set; }

        [Column]
        public string Descricao { get; set; }
    }

    public class TipoEndereco : Comum.Enumeradores.BaseParaEnumerador<TipoDeEnderecoEnum>
    {
    }

    public static class TipoEnderecoExtension
    {
        public const string Pagamento = "B";
        public const string Entrega = "S";
        public const string NaoInformado = "";

        /// <summary>
        /// Any enum value other than Entrega and Pagamento, including unnamed casts, yields the
        /// empty NaoInformado.
        /// </summary>
        public static string ParaTipoEnderecoString(this TipoDeEnderecoEnum tipoEndereco)
        {
            switch (tipoEndereco)
            {
                case TipoDeEnderecoEnum.Entrega:
                    return Entrega;
                case TipoDeEnderecoEnum.Pagamento:
                    return Pagamento;
                default:
                    return NaoInformado;
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive: only "B" and "S" convert. The empty string, "b"
        /// and null all throw NotSupportedException, so NaoInformado cannot be converted back.
        /// </summary>
        public static TipoDeEnderecoEnum ParaTipoEnderecoEnum(this string categoria)
        {
            switch (categoria)
            {
                case Pagamento:
                    return TipoDeEnderecoEnum.Pagamento;
                case Entrega:
                    return TipoDeEnderecoEnum.Entrega;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
