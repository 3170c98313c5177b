/*
 * Carries the logged-in company's code, database name and branch code for both implemented
 * interfaces.
 */
using MeldeVel.Infra.Conciliacao;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public class EmpresaLocalLogada : IEmpresaLocalLogada, IEmpresa
    {
        public int Codigo { get ; set; }
        public string BancoDeDados { get; set; }
        public int CodigoDaFilial { get ; set ; }
    }
}
