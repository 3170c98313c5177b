using System.ComponentModel.DataAnnotations;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Enumerador que representa o tipo do cobrança
    /// </summary>
    public class TipoCobranca : BaseParaEnumerador<TipoCobrancaEnum>
    {
    }
}
