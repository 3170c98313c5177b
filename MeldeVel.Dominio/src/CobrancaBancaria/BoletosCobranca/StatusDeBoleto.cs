using System.ComponentModel.DataAnnotations;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Enumerador que representa o tipo do status do boleto
    /// </summary>
    public class StatusDeBoleto : BaseParaEnumerador<StatusDeBoletoEnum>
    {
    }
}
