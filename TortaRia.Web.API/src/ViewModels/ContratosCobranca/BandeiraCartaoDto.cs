/*
 * Pairs a card brand name with a numeric card identifier.
 */
namespace TortaRia.Web.API.ViewModels.ContratosCobranca
{
    public class BandeiraCartaoDto
    {
        public string Bandeira { get; set; }
        public int CartaoId { get; set; }
    }
}
