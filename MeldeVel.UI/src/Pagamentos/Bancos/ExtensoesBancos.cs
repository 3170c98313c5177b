/*
 * Extension methods fill a simple combo box or a set of grid columns with banks, keyed by bank
 * code; the column version fetches every bank from the UI's dependency container.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Bancos;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Bancos;

public static class ExtensoesBancos
{
    public static void PreencherComboDeBancos(this ComboBoxSimple comboDeBanco, List<Banco> bancos)
    {
        // The code is left-aligned in a 15-character field, so "001" gets 12 trailing spaces
        // before " - Name".
        Func<Banco, string> descricaoDoCombo = e => $"{e.Codigo,-15} - {e.Nome}";
        comboDeBanco.PreencherComboCom(bancos, c => c.Codigo, descricaoDoCombo);
    }

    public static IColumnOrColumns<TSource> ComoboComboDeBancos<TSource>(this IColumnOrColumns<TSource> columns)
    {
        // The bank list is fetched once, when the columns are configured.
        var todosOsBancos = InjecaoDependenciaInfraUi.Resolve<ITodosOsBancos>(columns).ObterTodos();
        columns.ComoCombo(todosOsBancos, c=>c.Codigo, e => $"{e.Nome} ( {e.Codigo} )");
        return columns;
    }
}
