using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Templates;
using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    /// <summary>
    /// Edits the company's custom query that gives a slip's phone numbers for WhatsApp messages, as
    /// FormEmpresaLocalEmailQuery does for e-mail addresses.
    /// </summary>
    public class FormEmpresaLocalTelefoneQuery : FormEmpresaLocalEmailQuery
    {
        public FormEmpresaLocalTelefoneQuery(IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca, IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            ITodasAsTemplateDeString todasAsTemplateDeString, EmpresaLocal empresaLocal, BoFormMode formMode)
            : base(servicoDeBoletoDeCobranca, todasAsTemplateDeString, empresaLocal, formMode, "Query Customizada de Telefone",
                e => e.TelefoneQueryCustomizada, (e, query) => e.TelefoneQueryCustomizada = query)
        {
        }
    }
}
