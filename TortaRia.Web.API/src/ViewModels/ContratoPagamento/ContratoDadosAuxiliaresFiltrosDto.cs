/*
 * Holds the bank options for the contract filter. The list is created empty, and its internal
 * setter means only this assembly can replace it.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace TortaRia.Web.API.ViewModels.ContratoPagamento
{
    public class ContratoDadosAuxiliaresFiltrosDto
    {
        public ContratoDadosAuxiliaresFiltrosDto()
        {
            this.Bancos = new List<DadosParaCombo>();
        }

        public List<DadosParaCombo> Bancos { get;  internal set; }
    }
}
