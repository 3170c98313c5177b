/*
 * Bundles a credit-score query result: one list per score section, the related partners and an
 * agreement code. The constructor initialises every list, so a section with no data reads as an
 * empty list rather than null. AdministracaoCreditoScoreCadastro is a single object and stays null
 * until it is assigned, and Convenio defaults to zero.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.Parceiros;

namespace TortaRia.Web.API.ViewModels.AdministracoesDeCredito.Scores;

public class AdministracaoDeCreditoScoresDto
{
    public AdministracaoDeCreditoScoresDto()
    {
        AdministracaoCreditoScores = [];
        AdministracaoCreditoScoreCobrancaEmAbertos = [];
        AdministracaoCreditoScoreProtestos = [];
        AdministracaoCreditoScoreDebitos = [];
        AdministracaoCreditoScoreAtividades = [];
        AdministracaoCreditoScoreEmpresas = [];
        AdministracaoCreditoScoreSocios = [];
        AdministracaoCreditoScoreEnderecos = [];
        AdministracaoCreditoScoreContatos = [];
        AdministracaoCreditoScoreUltimaConsultas = [];
        Parceiros = [];
    }

    public List<MeldeVel.Dominio.AdministracoesDeCredito.Scores.AdministracaoCreditoScore> AdministracaoCreditoScores { get; set; }
    /// <summary>
    /// Unlike the list members, this single record is not created by the constructor.
    /// </summary>
    public AdministracaoCreditoScoreCadastro AdministracaoCreditoScoreCadastro { get; set; }
    public List<AdministracaoCreditoScoreCobrancaEmAberto> AdministracaoCreditoScoreCobrancaEmAbertos { get; set; }
    public List<AdministracaoCreditoScoreProtesto> AdministracaoCreditoScoreProtestos { get; set; }
    public List<AdministracaoCreditoScoreDebito> AdministracaoCreditoScoreDebitos { get; set; }
    public List<AdministracaoCreditoScoreAtividade> AdministracaoCreditoScoreAtividades { get; set; }
    public List<AdministracaoCreditoScoreEmpresa> AdministracaoCreditoScoreEmpresas { get; set; }
    public List<AdministracaoCreditoScoreSocio> AdministracaoCreditoScoreSocios {get; set;}
    public List<AdministracaoCreditoScoreEndereco> AdministracaoCreditoScoreEnderecos { get; set; }
    public List<AdministracaoCreditoScoreContato> AdministracaoCreditoScoreContatos { get; set; }
    public List<AdministracaoCreditoScoreUltimaConsulta> AdministracaoCreditoScoreUltimaConsultas { get; set; }
    public List<Parceiro> Parceiros { get; set; }
    public int Convenio { get; set; }
}
