/*
 * Carries search text, a bank and a partner code for filtering partner bank accounts. The
 * constructor sets nothing, so all three strings start null.
 */
namespace TortaRia.Web.API.ViewModels.ContasBancariasParceiros
{
    public class ContaBancariaParceiroFiltroDto
    {
        public string ValorPesquisar { get; set; }
        public string Banco { get; set; }
        public string CodigoParceiro { get; set; }

        public ContaBancariaParceiroFiltroDto()
        {
        }
    }
}
