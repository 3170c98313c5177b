/*
 * Reloads the administration grids from viewAdministracoesScore each time the focused row in that
 * view changes.
 */
using System;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using Nampula.UI;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace MeldeVel.UI.AdministracoesDeCredito.Scores;

public partial class FormAdministracaoDeCreditoScores : Form
{

    private void ViewAdministracoesScoreOnFocusedRowChanged(object s, FocusedRowChangedEventArgs e)
    {
        try
        {
            PreencherGridsDeAdministracao(viewAdministracoesScore);
        }
        catch (Exception ex)
        {
            // A failed reload is shown as an error message instead of escaping the grid event.
            ShowMessageError(ex);
        }
    }

}
