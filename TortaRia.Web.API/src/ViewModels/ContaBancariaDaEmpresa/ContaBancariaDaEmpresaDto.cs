/*
 * Carries search text and a bank code for looking up company bank accounts.
 */
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace TortaRia.Web.API.ViewModels.ContaBancariaDaEmpresa
{
    public class ContaBancariaDaEmpresaDto
    {
        public string DadosPesquisa { get; set;}
        public string CodigoDoBanco { get; set; }
    }
}
