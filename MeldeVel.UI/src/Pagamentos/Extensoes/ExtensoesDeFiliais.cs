using System.Collections.Generic;
using MeldeVel.Dominio.Filiais;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    /// <summary>
    /// Fills a branch combo, each entry "code - company name" under the branch's code.
    /// </summary>
    public static class ExtensoesDeFiliais
    {
        public static void PreencherComboDeFilial(this ComboBoxSimple comboDeFilial, IEnumerable<Filial> filiais) =>
            comboDeFilial.PreencherComboCom(filiais, f => f.Codigo, f => $"{f.Codigo} - {f.NomeDaEmpresa}");

        public static void PreencherComboDeFilial(this ComboBoxSimple comboDeFilial, ITodasAsFiliais todasAsFiliais) =>
            comboDeFilial.PreencherComboDeFilial(todasAsFiliais.ObterTodas());
    }
}
