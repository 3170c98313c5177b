using System.ComponentModel.DataAnnotations;
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Enumerador que representa o tipo do documento do boleto
    /// </summary>
    public class TipoDeDocumentoDeBoleto : BaseParaEnumerador<TipoDeDocumentoDeBoletoEnum>
    {
    }
}
