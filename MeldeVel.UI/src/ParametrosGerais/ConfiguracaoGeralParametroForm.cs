using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.ParametrosGerais;

/// <summary>
/// The screen of TortaRia > Configurações > Parâmetros Gerais: the add-on's general parameters (a single
/// record: logs kept in the database, titles of the user's branches only, tries at processing a return,
/// which name a branch shows, how the partner's phone fields are read, ...), shown and saved through
/// ServicoDeParametrosGerais. Some take effect at the next start (the log menu entry is built then).
/// </summary>
public partial class ConfiguracaoGeralParametroForm : Nampula.UI.Form
{
    private readonly IServicoDeParametrosGerais _servicoDeParametrosGerais;
    private readonly IFormulario<ParametroGeral> _formulario;

    public ConfiguracaoGeralParametroForm(IServicoDeParametrosGerais servicoDeParametrosGerais, ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _servicoDeParametrosGerais = servicoDeParametrosGerais;
        todosOsEnumeradores.ObterTodos<OrigemNomeFilialEnum>().ForEach(o => cbOrigemNomeFilial.ValidValues.Add((int)o.ID, o.Description));
        todosOsEnumeradores.ObterTodos<ConfiguracaoDeTelefoneNoParceiroEnum>().ForEach(c => cbTelefoneNoParceiro.ValidValues.Add((int)c.ID, c.Description));
        _formulario = this.DefinirControlesPara<ParametroGeral>()
            .Para(p => p.SalvaLogNoBanco, chkSalvaLogNoBanco)
            .Para(p => p.AjustarDpiNoPdf, chkAjustarDpiNoPdf)
            .Para(p => p.ExibirSomenteTituloFilialUsuario, chkExibirSomenteTituloFilialUsuario)
            .Para(p => p.HabilitarPropriedadeDados, chkHabilitarPropriedadeDados)
            .Para(p => p.IgnorarAvisoDeOrcamentoDoSap, chkIgnorarAvisoDeOrcamentoDoSap)
            .Para(p => p.NrTentativaProcessamentoRetorno, txtNrTentativaProcessamentoRetorno)
            .Para(p => p.OrigemNomeFilial, cbOrigemNomeFilial)
            .Para(p => p.ConfigTelefoneNoParceiro, cbTelefoneNoParceiro);
        _formulario.PreencherTela(_servicoDeParametrosGerais.Obter() ?? new ParametroGeral());
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            var parametroGeral = _servicoDeParametrosGerais.Obter() ?? new ParametroGeral();
            _formulario.PreencherPropriedades(parametroGeral);
            _servicoDeParametrosGerais.Salvar(parametroGeral);
            ShowSucessfullMessage("Parâmetros salvos com sucesso!");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
