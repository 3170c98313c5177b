/*
 * Builds test data for bank return reason configurations. One method returns a
 * RetornoBancoConfiguracaoMotivo entity whose fields can each be overridden through optional
 * parameters. The other returns three fixed rows as name-to-value dictionaries.
 */
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

public static class DadosDeRetornoBancoConfiguracaoMotivoParaTeste
{
	/// <summary>
	/// Any argument left out takes its default, so a call with no arguments gives configuration 9,
	/// priority 1 and reason code "10". Tests pass only the fields they want to change.
	/// </summary>
	public static RetornoBancoConfiguracaoMotivo ObterRetornoBancoConfiguracaoMotivo(int configuracaoId = 9,
	int prioridade = 1,
	string motivoCodigo = "10",
	string motivoDescricao = "Novo motivo",
	int situacao = 1,
	int modalidadeId = 1,
	int boletoStatus = 2)
	=> new RetornoBancoConfiguracaoMotivo
	{
		ConfiguracaoId = configuracaoId,
		Prioridade = prioridade,
		MotivoCodigo = motivoCodigo,
		MotivoDescricao = motivoDescricao,
		Situacao = situacao,
		ModalidadeId = modalidadeId,
		BoletoStatus = boletoStatus
	};

	/// <summary>
	/// Each dictionary is one row, keyed by names that differ from the entity's property names
	/// (ReasonId against MotivoCodigo). Configuration 1 holds two rows, with priorities 1 and 2,
	/// and configuration 2 holds one row.
	/// </summary>
	public static List<Dictionary<string, object>> ObterMotivosDeConfiguracaoParaTeste()
	{
		return
		[
			new Dictionary<string,object>
			{
				{"ReturnConfigId" ,  1},
				{"Priority"       ,  1},
				{"ReasonId"       , "01"},
				{"ReasonName"     , "Código inválido"},
				{"SituationId"    ,  1},
				{"ModeId"         ,  1},
				{"StatusId"       ,  2}
			},
			new Dictionary<string,object>
			{
				{"ReturnConfigId" ,  1},
				{"Priority"       ,  2},
				{"ReasonId"       , "02"},
				{"ReasonName"     , "Agência inválida"},
				{"SituationId"    ,  2},
				{"ModeId"         ,  1},
				{"StatusId"       ,  7}
			},
			new Dictionary<string,object>
			{
				{"ReturnConfigId" ,  2},
				{"Priority"       ,  1},
				{"ReasonId"       , "03"},
				{"ReasonName"     , "Conta inválida"},
				{"SituationId"    ,  3},
				{"ModeId"         ,  2},
				{"StatusId"       ,  7}
			}
		];
	}
}
