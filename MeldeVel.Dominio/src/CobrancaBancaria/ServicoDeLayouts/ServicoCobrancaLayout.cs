/*
 * Looks layouts up in the full list of a new LayoutsDeCobranca on every call. The first lookup
 * matches an exact code and returns null when none matches. The second keeps layouts that have one
 * of the given types and list the bank number among their bank codes.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts
{
    public class ServicoCobrancaLayout : IServicoCobrancaLayout
    {
        public ILayoutDeCobranca ObterPor(string codigoDoLayout) =>
            new LayoutsDeCobranca().ObterTodosOsLayouts().FirstOrDefault(l => l.CodigoDoLayout == codigoDoLayout);

        public List<ILayoutDeCobranca> ObterPor(List<int> tiposDeLayout, string bancoNumero) =>
            new LayoutsDeCobranca().ObterTodosOsLayouts()
                .Where(l => tiposDeLayout.Contains(l.TipoLayout) && l.CodigosDeBanco.Contains(bancoNumero))
                .ToList();
    }
}
