/*
 * Maps a user's permission rows in USR3, keyed by user link and permission id. It translates the
 * one-letter Permission column to TipoDePermissaoEnum and back. "V", "F", "R" and "U" each map to
 * their own member. Every other value, including "N", null or an unknown letter, reads as Nenhuma.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    [Table("USR3")]
    public class AutorizacaoDeUsuario
    {
        private const string Nenhuma = "N";
        private const string Varias = "V";
        private const string Completa = "F";
        private const string SomenteLeitura = "R";
        private const string Indefinida = "U";

        [Column("UserLink", IsPrimaryKey = true)]
        public int Usuario { get; set; }

        [Column("PermId", IsPrimaryKey = true)]
        public string PermissaoId { get; set; }

        [Column("Permission")]
        public string TipoPermissao { get; set; }

        [NotColumn]
        public TipoDePermissaoEnum TipoPermissaoEnum
        {
            get
            {
                // The getter has no case for "N" because the default branch covers it. For
                // example, "R" gives SomenteLeitura and "X" gives Nenhuma.
                switch (TipoPermissao)
                {
                    case Varias:
                        return TipoDePermissaoEnum.Varias;
                    case Completa:
                        return TipoDePermissaoEnum.Completa;
                    case SomenteLeitura:
                        return TipoDePermissaoEnum.SomenteLeitura;
                    case Indefinida:
                        return TipoDePermissaoEnum.Indefinida;

                    default:
                        return TipoDePermissaoEnum.Nenhuma;
                }
            }
            set
            {
                // Both the Nenhuma case and an enum value outside the defined members write "N",
                // so such a value reads back as Nenhuma.
                switch (value)
                {
                    case TipoDePermissaoEnum.Varias:
                        TipoPermissao = Varias;
                        break;
                    case TipoDePermissaoEnum.Completa:
                        TipoPermissao = Completa;
                        break;
                    case TipoDePermissaoEnum.SomenteLeitura:
                        TipoPermissao = SomenteLeitura;
                        break;
                    case TipoDePermissaoEnum.Indefinida:
                        TipoPermissao = Indefinida;
                        break;
                    case TipoDePermissaoEnum.Nenhuma:
                        TipoPermissao = Nenhuma;
                        break;
                    default:
                        TipoPermissao = Nenhuma;
                        break;
                }
            }
        }
    }
}
