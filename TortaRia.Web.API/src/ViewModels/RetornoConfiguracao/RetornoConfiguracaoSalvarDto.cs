/*
 * Pairs a bank id with that bank's return configurations. The list starts empty.
 */
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;

namespace TortaRia.Web.API.ViewModels.RetornoConfiguracao
{
    public class RetornoConfiguracaoSalvarDto
    {
        public RetornoConfiguracaoSalvarDto()
        {
            RetornosBancoConfiguracoes = new List<RetornoBancoConfiguracao>();
        }

        public int BancoId { get; set; }
        public List<RetornoBancoConfiguracao> RetornosBancoConfiguracoes { get; set; }
    }
}
