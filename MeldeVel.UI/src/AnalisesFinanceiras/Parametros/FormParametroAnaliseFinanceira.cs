using MeldeVel.Dominio.AnalisesFinanceiras.Parametros;

namespace MeldeVel.UI.AnalisesFinanceiras.Parametros;

/// <summary>
/// The screen of TortaRia > Análises Financeiras > Configurações > Parâmetros: the single parameter record
/// of the financial analyses (since when it is set) and the SAP user table of financial categories with
/// the partners' category field, which the analyses and the partner links need.
/// </summary>
public partial class FormParametroAnaliseFinanceira : Nampula.UI.Form
{
    private readonly IServicoParametroAnaliseFinanceira _servicoParametroAnaliseFinanceira;

    public FormParametroAnaliseFinanceira(IServicoParametroAnaliseFinanceira servicoParametroAnaliseFinanceira)
    {
        InitializeComponent();
        _servicoParametroAnaliseFinanceira = servicoParametroAnaliseFinanceira;
        PreencherTela();
    }

    private void PreencherTela() =>
        txtDataCriacao.EditValue = _servicoParametroAnaliseFinanceira.Obter()?.DataCriacao;

    private void btCriarTabelas_Click(object sender, EventArgs e)
    {
        try
        {
            _servicoParametroAnaliseFinanceira.CriarTabelasECamposDeUsuario();
            ShowSucessfullMessage("Tabelas e campos de usuário criados com sucesso!");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            _servicoParametroAnaliseFinanceira.Salvar(_servicoParametroAnaliseFinanceira.Obter() ?? new ParametroAnaliseFinanceira());
            PreencherTela();
            ShowSucessfullMessage("Parâmetros salvos com sucesso!");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
