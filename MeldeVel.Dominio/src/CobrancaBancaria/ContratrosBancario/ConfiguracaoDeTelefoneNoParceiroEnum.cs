/*
 * Ways to split area code and number across the partner's two phone fields: both fields hold area
 * code plus number (0), or field 1 holds the area code and field 2 the number (1), or the reverse
 * (2).
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum ConfiguracaoDeTelefoneNoParceiroEnum
    {
        [Description("Ambos os campos como DDD + Telefone")]
        AmbosCamposDddMaisTelefone = 0,
        [Description("Campo Telefone 1 como DDD / Campo Telefone 2 como Telefone")]
        Telefone1MaisTelefone2 = 1,
        [Description("Campo Telefone 2 como DDD / Campo Telefone 1 como Telefone")]
        Telefone2MaisTelefone1 = 2
    }
}
