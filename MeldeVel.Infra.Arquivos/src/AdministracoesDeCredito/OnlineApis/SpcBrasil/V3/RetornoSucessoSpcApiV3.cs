/*
 * Typed model of a successful SpcBrasil V3 reply, filled by a JSON deserializer. The path
 * RetornoSucessoSpcApiV3.result.return_object.resultado leads to Resultado, whose properties are
 * the report sections. The lowercase names and return_object are what get matched to the reply's
 * keys, so renaming a property changes which key fills it. Most sections repeat one pattern: a
 * Resumo with totals plus a list of detail records. Dates are kept as raw long values, and arrays
 * the model does not type are List<object>. A section missing from the reply leaves its property
 * null, so readers must check for null before walking down.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.SpcBrasil.V3
{
	/// <summary>
	/// Root of the success reply. RetornoErroSpcApiV3 uses the same result.return_object.resultado
	/// path, but there it ends in a string rather than an object.
	/// </summary>
	public class RetornoSucessoSpcApiV3
	{
		public ResultSucesso result { get; set; }

		/// <summary>
		/// Sits at the root beside result, outside the Resultado tree.
		/// </summary>
		public string JsonRetorno { get; set; }
	}

	public class Ccf
	{
		public Resumo resumo { get; set; }
		public List<DetalheCcf> detalheCcf { get; set; }
	}

	public class DetalheCcf
	{
		public Motivo motivo { get; set; }
		public UltimoCheque ultimoCheque { get; set; }
		/// <summary>
		/// A raw long, like every date in this model; no class here converts it.
		/// </summary>
		public long dataUltimoCheque { get; set; }
		public string origem { get; set; }
		public int quantidade { get; set; }
	}

	public class Motivo
	{
		public string codigo { get; set; }
		public string descricao { get; set; }
	}

	public class UltimoCheque
	{
		public DadosBancarios dadosBancarios { get; set; }
	}

	/// <summary>
	/// Same section pattern as the others: Resumo totals plus detalheChequeLojista entries.
	/// </summary>
	public class ChequeLojista
	{
		public Resumo resumo { get; set; }
		public List<DetalheChequeLojista> detalheChequeLojista { get; set; }
	}

	public class Alinea
	{
		public int codigo { get; set; }
		public string descricao { get; set; }
	}

	public class Banco
	{
		public int codigo { get; set; }
		public string nome { get; set; }
	}

	public class ChequeFinal
	{
		public int numero { get; set; }
	}

	/// <summary>
	/// Only the starting cheque carries bank data, digit, value and issue date, while ChequeFinal
	/// holds just a number, so a range is read as the start record plus an end number.
	/// </summary>
	public class ChequeInicial
	{
		public DadosBancarios dadosBancarios { get; set; }
		public int numero { get; set; }
		public int digito { get; set; }
		public decimal valor { get; set; }
		public long dataEmissao { get; set; }
	}

	/// <summary>
	/// Same shape as Cidade, OrigemAssociado and Comarca (an Estado plus nome), but a separate
	/// type, so values must be copied field by field to move between them.
	/// </summary>
	public class CidadeAssociado
	{
		public Estado estado { get; set; }
		public string nome { get; set; }
	}

	public class DadosBancarios
	{
		public Banco banco { get; set; }
		public int numeroAgencia { get; set; }
	}

	public class DetalheChequeLojista
	{
		public Alinea alinea { get; set; }
		public ChequeInicial chequeInicial { get; set; }
		public ChequeFinal chequeFinal { get; set; }
		public CidadeAssociado cidadeAssociado { get; set; }
		public TelefoneAssociado telefoneAssociado { get; set; }
		public string nomeAssociado { get; set; }
		/// <summary>
		/// Typed as int here, whereas DetalheSpc declares codigoEntidade as string; code that
		/// handles both must convert.
		/// </summary>
		public int codigoEntidade { get; set; }
		public long dataInclusao { get; set; }
		public string nomeEntidade { get; set; }
	}

	public class TelefoneAssociado
	{
		public string numeroDdd { get; set; }
		public string numero { get; set; }
	}

	public class Cidade
	{
		public Estado estado { get; set; }
		public string nome { get; set; }
	}

	public class Cnpj
	{
		public string numero { get; set; }
	}

	/// <summary>
	/// Adds quantidadeDiasConsultados to the usual resumo and detail list.
	/// </summary>
	public class ConsultaRealizada
	{
		public Resumo resumo { get; set; }
		/// <summary>
		/// The property name detalheConsultaRealizada is what gets matched; the item type name
		/// DetalheConsultaRealizadum plays no part in matching.
		/// </summary>
		public List<DetalheConsultaRealizadum> detalheConsultaRealizada { get; set; }
		public int quantidadeDiasConsultados { get; set; }
	}

	public class Consumidor
	{
		public ConsumidorPessoaJuridica consumidorPessoaJuridica { get; set; }
	}

	/// <summary>
	/// The only consumer variant modelled under Consumidor, so company data is always reached
	/// through consumidorPessoaJuridica.
	/// </summary>
	public class ConsumidorPessoaJuridica
	{
		public Cnpj cnpj { get; set; }
		public SituacaoCnpj situacaoCnpj { get; set; }
		public Endereco endereco { get; set; }
		public Telefone telefone { get; set; }
		public NaturezaJuridica naturezaJuridica { get; set; }
		public AtividadeEconomicaPrincipal atividadeEconomicaPrincipal { get; set; }
		/// <summary>
		/// The principal activity is a single object while secondary activities are a list.
		/// AtividadesEconomicasSecundaria, further down, has the same fields but is a distinct
		/// type.
		/// </summary>
		public List<AtividadeEconomicaSecundaria> atividadeEconomicaSecundaria { get; set; }
		public long dataFundacao { get; set; }
		public string email { get; set; }
		public string nomeComercial { get; set; }
		public string razaoSocial { get; set; }
	}

	public class NaturezaJuridica
	{
		public string descricao { get; set; }
		public int codigo { get; set; }
	}

	public class SituacaoCnpj
	{
		public string descricaoSituacao { get; set; }
		public long dataSituacao { get; set; }
	}

	public class Telefone
	{
		public string numeroDdd { get; set; }
		public string numero { get; set; }
	}

	public class AtividadeEconomicaPrincipal
	{
		public string descricao { get; set; }
		public string codigo { get; set; }
	}

	public class AtividadeEconomicaSecundaria
	{
		public string descricao { get; set; }
		public string codigo { get; set; }
	}

	public class DetalheConsultaRealizadum
	{
		public OrigemAssociado origemAssociado { get; set; }
		public string nomeAssociado { get; set; }
		public long dataConsulta { get; set; }
		public string nomeEntidadeOrigem { get; set; }
	}

	public class DetalheEnderecoCepConsultado
	{
		public Endereco endereco { get; set; }
	}

	public class Endereco
	{
		public Cidade cidade { get; set; }
		public string numero { get; set; }
		public string logradouro { get; set; }
		public string bairro { get; set; }
		public string cep { get; set; }
		public string complemento { get; set; }
	}

	/// <summary>
	/// Unlike most sections it has no Resumo; each detail wraps one Endereco.
	/// </summary>
	public class EnderecoCepConsultado
	{
		public List<DetalheEnderecoCepConsultado> detalheEnderecoCepConsultado { get; set; }
	}

	public class Estado
	{
		public string siglaUf { get; set; }
	}

	public class Operador
	{
		public string codigo { get; set; }
		public string nome { get; set; }
	}

	public class OrigemAssociado
	{
		public Estado estado { get; set; }
		public string nome { get; set; }
	}

	/// <summary>
	/// Follows the usual pattern; in each detail, avalista reads false both when the flag is sent
	/// as false and when it is absent.
	/// </summary>
	public class PendenciaFinanceira
	{
		public Resumo resumo { get; set; }
		public List<DetalhePendenciaFinanceira> detalhePendenciaFinanceira { get; set; }
	}

	public class DetalhePendenciaFinanceira
	{
		public Moeda moeda { get; set; }
		public Cidade cidade { get; set; }
		public bool avalista { get; set; }
		public string contrato { get; set; }
		public long dataOcorrencia { get; set; }
		public string origem { get; set; }
		public string tituloOcorrencia { get; set; }
		public decimal valorPendencia { get; set; }
	}

	public class Moeda
	{
		public string simbolo { get; set; }
	}

	/// <summary>
	/// numero and digito are stored separately, with protocoloFormatado as text; nothing here
	/// derives one from the others.
	/// </summary>
	public class Protocolo
	{
		public long numero { get; set; }
		public int digito { get; set; }
		public string protocoloFormatado { get; set; }
	}

	public class ResultSucesso
	{
		public ReturnObjectSucesso return_object { get; set; }
	}

	/// <summary>
	/// Every report section hangs off this class. Sections the reply omits stay null, while
	/// restricao and data fall back to false and 0.
	/// </summary>
	public class Resultado
	{
		public Protocolo protocolo { get; set; }
		public Operador operador { get; set; }
		/// <summary>
		/// These untyped lists hold whatever the deserializer produces for object, so reading them
		/// needs casts or inspection.
		/// </summary>
		public List<object> mensagemBaseExterna { get; set; }
		public List<object> baseInoperante { get; set; }
		public Consumidor consumidor { get; set; }
		public EnderecoCepConsultado enderecoCepConsultado { get; set; }
		public Spc spc { get; set; }
		public ChequeLojista chequeLojista { get; set; }
		public Ccf ccf { get; set; }
		public ConsultaRealizada consultaRealizada { get; set; }
		public PendenciaFinanceira pendenciaFinanceira { get; set; }
		public List<object> mensagemComplementar { get; set; }
		public bool restricao { get; set; }
		public long data { get; set; }
		public DadosAdicionaisDeContato dadosAdicionaisDeContato { get; set; }
		public AtividadeEmpresa atividadeEmpresa { get; set; }
		public ParticipacaoEmpresa participacaoEmpresa { get; set; }
		public Socio socio { get; set; }
		public Administrador administrador { get; set; }
		public Protesto protesto { get; set; }
		public Acao acao { get; set; }
		public AlertaDocumento alertaDocumento { get; set; }
		public LimiteCreditoPj limiteCreditoPj { get; set; }
		public InsumoScorePJ insumoScorePJ { get; set; }
		public HistoricoPagamentoSumarizado historicoPagamentoSumarizado { get; set; }
	}

	public class CompromissosAtivos
	{
		public List<Indicadores> indicadores { get; set; }
	}

	public class ContratosAtivos
	{
		public List<Indicadores> indicadores { get; set; }
	}

	/// <summary>
	/// A detail row inside Indicadores; its own detalhes list is untyped, so typed nesting stops
	/// here.
	/// </summary>
	public class Detalhe
	{
		public List<object> detalhes { get; set; }
		public string nome { get; set; }
		public decimal valor { get; set; }
	}

	/// <summary>
	/// One item of historicoPagamentoSumarizado. indicadores is a single Indicadores here, whereas
	/// CompromissosAtivos, ContratosAtivos, PontualidadePagamento and VencimentoAberto each hold a
	/// list of them.
	/// </summary>
	public class DetalheInsumoHistoricoPagamentoSumarizado
	{
		public CompromissosAtivos compromissosAtivos { get; set; }
		public ContratosAtivos contratosAtivos { get; set; }
		public Indicadores indicadores { get; set; }
		public PontualidadePagamento pontualidadePagamento { get; set; }
		public PontualidadePagamentoAbertoFinal pontualidadePagamentoAbertoFinal { get; set; }
		public PontualidadePagamentoAbertoInicial pontualidadePagamentoAbertoInicial { get; set; }
		public VencimentoAberto vencimentoAberto { get; set; }
		public VencimentoAbertoFinal vencimentoAbertoFinal { get; set; }
		public VencimentoAbertoInicial vencimentoAbertoInicial { get; set; }
		public long dataUltimaAtualizacao { get; set; }
	}

	public class HistoricoPagamentoSumarizado
	{
		public Resumo resumo { get; set; }
		public List<DetalheInsumoHistoricoPagamentoSumarizado> detalheInsumoHistoricoPagamentoSumarizado { get; set; }
	}

	/// <summary>
	/// Shared by every payment-history group. Fields a group does not send keep their defaults, so
	/// a zero may mean absent rather than an actual zero.
	/// </summary>
	public class Indicadores
	{
		public List<Detalhe> detalhes { get; set; }
		public string nome { get; set; }
		public decimal valor { get; set; }
		public decimal parcelasAberto { get; set; }
		public decimal parcelasPagas { get; set; }
		public decimal parcelasVencer { get; set; }
		public int quantidadeCompromissos { get; set; }
		/// <summary>
		/// A string, while quantidadeCompromissos is an int; convert before comparing or adding
		/// them.
		/// </summary>
		public string quantidadeCredores { get; set; }
		public decimal totalCompromissosFinal { get; set; }
		public decimal totalCompromissosInicial { get; set; }
	}

	public class PontualidadePagamento
	{
		public List<Indicadores> indicadores { get; set; }
	}

	/// <summary>
	/// The four ...AbertoFinal and ...AbertoInicial classes share nome, valor and an untyped
	/// detalhes list, yet each is a separate type.
	/// </summary>
	public class PontualidadePagamentoAbertoFinal
	{
		public List<object> detalhes { get; set; }
		public string nome { get; set; }
		public decimal valor { get; set; }
	}

	public class PontualidadePagamentoAbertoInicial
	{
		public List<object> detalhes { get; set; }
		public string nome { get; set; }
		public decimal valor { get; set; }
	}

	public class VencimentoAberto
	{
		public List<Indicadores> indicadores { get; set; }
	}

	public class VencimentoAbertoFinal
	{
		public List<object> detalhes { get; set; }
		public string nome { get; set; }
		public decimal valor { get; set; }
	}

	public class VencimentoAbertoInicial
	{
		public List<object> detalhes { get; set; }
		public string nome { get; set; }
		public decimal valor { get; set; }
	}

	public class DetalheInsumoScorePJ
	{
		public string classe { get; set; }
		public int horizonte { get; set; }
		public decimal probabilidade { get; set; }
		public int score { get; set; }
		public string tipoClienteScore { get; set; }
		/// <summary>
		/// The matched key is spelled exactly like this property, so correcting the spelling
		/// changes which key fills it.
		/// </summary>
		public string mesagemInterpretativaScore { get; set; }
	}

	public class InsumoScorePJ
	{
		public Resumo resumo { get; set; }
		public List<DetalheInsumoScorePJ> detalheInsumoScorePJ { get; set; }
	}

	public class DetalheLimiteCreditoPj
	{
		public long dataCalculo { get; set; }
		/// <summary>
		/// Typed int, so the limit holds whole units only.
		/// </summary>
		public int valorLimiteCredito { get; set; }
		public string mensagem { get; set; }
	}

	public class LimiteCreditoPj
	{
		public Resumo resumo { get; set; }
		public List<DetalheLimiteCreditoPj> detalheLimiteCreditoPj { get; set; }
	}

	public class AlertaDocumento
	{
		public Resumo resumo { get; set; }
		public List<DetalheAlertaDocumento> detalheAlertaDocumento { get; set; }
	}

	public class DetalheAlertaDocumento
	{
		public List<TipoDocumentoAlerta> tipoDocumentoAlerta { get; set; }
		public long dataInclusao { get; set; }
		public long dataOcorrencia { get; set; }
		public string entidadeOrigem { get; set; }
		public string motivo { get; set; }
		public string observacao { get; set; }
	}

	public class TipoDocumentoAlerta
	{
		public string nome { get; set; }
	}

	public class Acao
	{
		public Resumo resumo { get; set; }
		public List<DetalheAcao> detalheAcao { get; set; }
	}

	public class Comarca
	{
		public Estado estado { get; set; }
		public string nome { get; set; }
	}

	public class DetalheAcao
	{
		public Vara vara { get; set; }
		public TipoAcao tipoAcao { get; set; }
		public long dataAcao { get; set; }
		public decimal valorAcao { get; set; }
	}

	public class TipoAcao
	{
		public string descricao { get; set; }
	}

	public class Vara
	{
		public Comarca comarca { get; set; }
		public string nome { get; set; }
	}

	public class Cartorio
	{
		public Cidade cidade { get; set; }
		public string nome { get; set; }
	}

	public class DetalheProtesto
	{
		public Cartorio cartorio { get; set; }
		public long dataProtesto { get; set; }
		public decimal valor { get; set; }
	}

	public class Protesto
	{
		public Resumo resumo { get; set; }
		public List<DetalheProtesto> detalheProtesto { get; set; }
	}

	/// <summary>
	/// Unlike Socio, it has no resumo. DetalheAdministrador and DetalheSocio carry identical fields
	/// but are distinct types.
	/// </summary>
	public class Administrador
	{
		public List<DetalheAdministrador> detalheAdministrador { get; set; }
	}

	public class DetalheAdministrador
	{
		public string cargoAdministracao { get; set; }
		public long dataEntrada { get; set; }
		public string documento { get; set; }
		public string nome { get; set; }
		public decimal porcentualParticipacao { get; set; }
		public string tipoRelacionamento { get; set; }
	}

	public class Socio
	{
		public Resumo resumo { get; set; }
		public List<DetalheSocio> detalheSocio { get; set; }
	}

	public class DetalheSocio
	{
		public string cargoAdministracao { get; set; }
		public long dataEntrada { get; set; }
		public string documento { get; set; }
		public string nome { get; set; }
		public decimal porcentualParticipacao { get; set; }
		public string tipoRelacionamento { get; set; }
	}

	/// <summary>
	/// Extends the partner fields with situacaoDocumento, indicadorRestricao and an untyped
	/// participante list.
	/// </summary>
	public class DetalheParticipacaoEmpresa
	{
		public string cargoDirecao { get; set; }
		public long dataEntrada { get; set; }
		public string documento { get; set; }
		public string nome { get; set; }
		public decimal porcentualParticipacao { get; set; }
		public string situacaoDocumento { get; set; }
		public string tipoRelacionamento { get; set; }
		public List<object> participante { get; set; }
		public bool indicadorRestricao { get; set; }
	}

	public class ParticipacaoEmpresa
	{
		public Resumo resumo { get; set; }
		public List<DetalheParticipacaoEmpresa> detalheParticipacaoEmpresa { get; set; }
	}

	public class AtividadeEmpresa
	{
		public List<DetalheAtividadeEmpresa> detalheAtividadeEmpresa { get; set; }
	}

	public class AtividadesEconomicasSecundaria
	{
		public string descricao { get; set; }
		public string codigo { get; set; }
	}

	public class DetalheAtividadeEmpresa
	{
		public RamoAtividade ramoAtividade { get; set; }
		public List<AtividadesEconomicasSecundaria> atividadesEconomicasSecundarias { get; set; }
	}

	public class RamoAtividade
	{
		public string descricao { get; set; }
		public string codigo { get; set; }
	}

	public class DadosAdicionaisDeContato
	{
		public List<DetalheDadosAdicionaisDeContato> detalheDadosAdicionaisDeContato { get; set; }
	}

	/// <summary>
	/// celulares, emails, enderecosPJ and telefones are lists of plain strings; enderecosPF is
	/// untyped.
	/// </summary>
	public class DetalheDadosAdicionaisDeContato
	{
		public List<string> celulares { get; set; }
		public List<string> emails { get; set; }
		public List<object> enderecosPF { get; set; }
		public List<string> enderecosPJ { get; set; }
		public List<string> telefones { get; set; }
	}

	/// <summary>
	/// Totals block reused by most sections. Values are kept as sent and never recomputed from the
	/// detail list, so they can differ from its Count or sum.
	/// </summary>
	public class Resumo
	{
		public int quantidadeTotal { get; set; }
		public long dataUltimaOcorrencia { get; set; }
		public long dataPrimeiraOcorrencia { get; set; }
		public decimal valorTotal { get; set; }
	}

	public class ReturnObjectSucesso
	{
		public Resultado resultado { get; set; }
	}

	/// <summary>
	/// The spc section itself: Resumo totals plus one DetalheSpc per record.
	/// </summary>
	public class Spc
	{
		public Resumo resumo { get; set; }

		public List<DetalheSpc> detalheSpc { get; set; }
	}

	public class DetalheSpc
	{
		public CidadeAssociado cidadeAssociado { get; set; }
		public TelefoneAssociado telefoneAssociado { get; set; }
		public string nomeAssociado { get; set; }
		/// <summary>
		/// A string here, while DetalheChequeLojista types codigoEntidade as int.
		/// </summary>
		public string codigoEntidade { get; set; }
		public long dataInclusao { get; set; }
		public long dataVencimento { get; set; }
		public string nomeEntidade { get; set; }
		public string contrato { get; set; }
		public string registroInstituicaoFinanceira { get; set; }
		public string compradorFiadorAvalista { get; set; }
		/// <summary>
		/// Held as decimal, so an amount such as 1234.56 keeps its cents exactly.
		/// </summary>
		public decimal valor { get; set; }
	}
}
