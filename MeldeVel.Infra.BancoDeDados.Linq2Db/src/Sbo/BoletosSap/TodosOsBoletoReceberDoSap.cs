/*
 * Reports whether the boleto table in the logged company's database holds any row with a fixed
 * status and type pair.
 */
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap
{
    public partial class TodosOsBoletoReceberDoSap : Repositorio<BoletoDoSap>, ITodosOsBoletoReceberDoSap
    {
        public bool ExisteBoletosEmAberto()
        {
            // Counts rows with StatusId "G" and Tipo "O"; a count of one or more returns true.
            return ExecutarComBancoETabela(_empresaLogada.CompanyDb, (sap, table) => table.Count(x => x.StatusId == "G" && x.Tipo == "O") > 0);
        }
    }
}
