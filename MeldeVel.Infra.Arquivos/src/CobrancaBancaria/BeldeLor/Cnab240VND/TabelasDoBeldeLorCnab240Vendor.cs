/*
 * Supplies the lookup tables that turn two-character occurrence codes, three-digit reason codes,
 * document species and remittance action codes into descriptions and boleto statuses, by
 * overriding the TabelasDoBanco methods. OcorrenciaBancarias builds each occurrence through
 * ObterOcorrencia. For occurrences that carry reasons, it attaches a list that ConverterEmMotivos
 * builds from one of two shared description dictionaries, giving every reason the occurrence's own
 * status. Every method builds new collections on each call and keeps no state, so callers can
 * change what they receive without affecting later calls.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND
{
	public class TabelasDoBeldeLorCnab240Vendor : TabelasDoBanco
	{
		/// <summary>
		/// Named codes reused across the tables below. ObterAcoesDaRemessa also uses
		/// EspecieDuplicataDeServico and OcorrenciaLiquidacao as keys, so changing a value here
		/// changes entries in more than one table.
		/// </summary>
		public const string EspecieDuplicataMercantil = "02";
		public const string EspecieDuplicataDeServico = "04";
		public const string OcorrenciaEntradaConfirmada = "02";
		public const string OcorrenciaLiquidacao = "06";
		public const string OcorrenciaBaixa = "09";

		/// <summary>
		/// Of the seventeen occurrences, only 02, 03, 06 and 09 move the boleto to a definite
		/// status (Confirmado, Rejeitado, Baixado, Cancelado); the others map to NaoAlterar. Codes
		/// 03, 26 and 30 carry the rejection reasons, and 06, 09 and 17 carry the liquidation/baixa
		/// reasons. For example, code 03 gets 127 reasons, each with Rejeitado, while 26 gets the
		/// same 127 descriptions with NaoAlterar. Occurrences without reasons get an empty list.
		/// </summary>
		public override List<OcorrenciaBancaria> OcorrenciaBancarias()
		{
			return new List<OcorrenciaBancaria>
			{
				ObterOcorrencia(OcorrenciaEntradaConfirmada, "Entrada Confirmada", StatusDeBoletoEnum.Confirmado),
				ObterOcorrencia("03", "Entrada Rejeitada", StatusDeBoletoEnum.Rejeitado, ObterMotivosDeRejeicao(StatusDeBoletoEnum.Rejeitado)),
				ObterOcorrencia(OcorrenciaLiquidacao, "Liquidação", StatusDeBoletoEnum.Baixado, ObterMotivosDeLiquidacaoEBaixa(StatusDeBoletoEnum.Baixado)),
				ObterOcorrencia("07", "Confirmação do Recebimento da Instrução de Desconto", StatusDeBoletoEnum.NaoAlterar),
				ObterOcorrencia("08", "Confirmação do Recebimento do Cancelamento da Instrução de Desconto", StatusDeBoletoEnum.NaoAlterar),
				ObterOcorrencia(OcorrenciaBaixa, "Baixa", StatusDeBoletoEnum.Cancelado, ObterMotivosDeLiquidacaoEBaixa(StatusDeBoletoEnum.Cancelado)),
				ObterOcorrencia("10", "Confirmação do Recebimento da Instrução de Repactuação", StatusDeBoletoEnum.NaoAlterar),
				ObterOcorrencia("12", "Confirmação do Recebimento da Instrução de Abatimento", StatusDeBoletoEnum.NaoAlterar),
				ObterOcorrencia("13", "Confirmação do Recebimento do Cancelamento da Instrução de Abatimento", StatusDeBoletoEnum.NaoAlterar),
				ObterOcorrencia("14", "Confirmação do Recebimento da Instrução de Alteração de Vencimento", StatusDeBoletoEnum.NaoAlterar),
				ObterOcorrencia("17", "Liquidação após Baixa ou Liquidação Título não Registrado", StatusDeBoletoEnum.NaoAlterar, ObterMotivosDeLiquidacaoEBaixa(StatusDeBoletoEnum.NaoAlterar)),
				ObterOcorrencia("26", "Instrução Rejeitada", StatusDeBoletoEnum.NaoAlterar, ObterMotivosDeRejeicao(StatusDeBoletoEnum.NaoAlterar)),
				ObterOcorrencia("27", "Confirmação do Pedido de Alteração de Outros Dados", StatusDeBoletoEnum.NaoAlterar),
				ObterOcorrencia("30", "Alteração de Dados Rejeitada", StatusDeBoletoEnum.NaoAlterar, ObterMotivosDeRejeicao(StatusDeBoletoEnum.NaoAlterar)),
				ObterOcorrencia("36", "Concentração", StatusDeBoletoEnum.NaoAlterar),
				ObterOcorrencia("37", "Títulos debitados a Empresa após o término da carência", StatusDeBoletoEnum.NaoAlterar),
				ObterOcorrencia("38", "Títulos pagos em atraso creditados a Empresa", StatusDeBoletoEnum.NaoAlterar)
			};
		}

		/// <summary>
		/// Uses the same two keys as ObterSiglaEspeciesDeDocumentos, so each species code has both
		/// a full name and an abbreviation; a new species has to be added to both.
		/// </summary>
		public override Dictionary<string, string> ObterEspeciesDeDocumentos()
		{
			return new Dictionary<string, string>
			{
				{ EspecieDuplicataMercantil, "Duplicata Mercantil" },
				{ EspecieDuplicataDeServico, "Duplicata de Serviço" }
			};
		}

		public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
		{
			return new Dictionary<string, string>
			{
				{ EspecieDuplicataMercantil, "DM" },
				{ EspecieDuplicataDeServico, "DS" }
			};
		}

		/// <summary>
		/// The keys here are remittance action codes, a separate code space from the occurrences
		/// above. The entries for "04" and "06" take their keys from the constants by value only,
		/// so their meanings here stay "Concessão de Abatimento" and "Alteração de Vencimento".
		/// </summary>
		public override Dictionary<string, string> ObterAcoesDaRemessa()
		{
			return new Dictionary<string, string>
			{
				{ "01", "Entrada de Títulos" },
				{ "02", "Pedido de Baixa" },
				{ EspecieDuplicataDeServico, "Concessão de Abatimento" },
				{ "05", "Cancelamento de Abatimento" },
				{ OcorrenciaLiquidacao, "Alteração de Vencimento" },
				{ "07", "Concessão de Desconto" },
				{ "08", "Cancelamento de Desconto" },
				{ "12", "Confirmação de Repactuação" },
				{ "31", "Alteração de Outros Dados" },
				{ "41", "Alteração de Dados do Comprador" },
				{ "42", "Alteração de Dados do Título" }
			};
		}

		/// <summary>
		/// Replaces a null motivos argument with an empty list, so Motivos is never null for
		/// callers. StatusTitulo stores the enum converted with the To&lt;int&gt; extension, not
		/// the enum itself.
		/// </summary>
		private static OcorrenciaBancaria ObterOcorrencia(string codigo, string descricao, StatusDeBoletoEnum status, List<OcorrenciaBancariaMotivo> motivos = null)
		{
			return new OcorrenciaBancaria
			{
				Codigo = codigo,
				Descricao = descricao,
				StatusTitulo = status.To<int>(),
				Motivos = motivos ?? new List<OcorrenciaBancariaMotivo>()
			};
		}

		/// <summary>
		/// Wraps the shared rejection table with the status passed in: Rejeitado for occurrence 03,
		/// NaoAlterar for 26 and 30.
		/// </summary>
		private static List<OcorrenciaBancariaMotivo> ObterMotivosDeRejeicao(StatusDeBoletoEnum status)
		{
			return ConverterEmMotivos(ObterDescricoesDosMotivosDeRejeicao(), status);
		}

		/// <summary>
		/// Wraps the shared liquidation/baixa table with the status passed in: Baixado for 06,
		/// Cancelado for 09, NaoAlterar for 17.
		/// </summary>
		private static List<OcorrenciaBancariaMotivo> ObterMotivosDeLiquidacaoEBaixa(StatusDeBoletoEnum status)
		{
			return ConverterEmMotivos(ObterDescricoesDosMotivosDeLiquidacaoEBaixa(), status);
		}

		/// <summary>
		/// Projects each dictionary entry into a reason whose code is the key and whose description
		/// is the value, and copies the same status to every reason. For example, ("009", "Baixa
		/// Comandada Banco") under occurrence 09 becomes a reason with Cancelado. The order of the
		/// reasons follows the dictionary's enumeration.
		/// </summary>
		private static List<OcorrenciaBancariaMotivo> ConverterEmMotivos(Dictionary<string, string> descricoes, StatusDeBoletoEnum status)
		{
			return descricoes.Select(motivo => new OcorrenciaBancariaMotivo
			{
				Codigo = motivo.Key,
				Descricao = motivo.Value,
				StatusTitulo = status.To<int>()
			}).ToList();
		}

		/// <summary>
		/// Fifteen zero-padded three-digit codes: 001–008 are liquidations and 009–015 are baixas.
		/// </summary>
		private static Dictionary<string, string> ObterDescricoesDosMotivosDeLiquidacaoEBaixa()
		{
			return new Dictionary<string, string>
			{
				{ "001", "Liquidação Por Saldo" },
				{ "002", "Liquidação Por Conta" },
				{ "003", "Liquidação No Próprio Banco" },
				{ "004", "Liquidação Compensação Eletrônica" },
				{ "005", "Liquidação Compensação Convencional" },
				{ "006", "Liquidação Por Meio Eletrônico" },
				{ "007", "Liquidação Após Feriado Local" },
				{ "008", "Liquidação Em Cartório" },
				{ "009", "Baixa Comandada Banco" },
				{ "010", "Baixa Comandada Cliente Arquivo" },
				{ "011", "Baixa Comandada Cliente On-line" },
				{ "012", "Baixa Decurso Prazo - Cliente" },
				{ "013", "Baixa Decurso Prazo - Banco" },
				{ "014", "Baixa Protestado" },
				{ "015", "Baixa Título Excluído" }
			};
		}

		/// <summary>
		/// Codes run from 001 through 127 with no gaps. Some descriptions repeat under different
		/// codes (018 and 105, 083 and 113, 086 and 114), which is allowed because only the keys
		/// must be unique. A repeated key would make the collection initializer throw
		/// ArgumentException when the method runs.
		/// </summary>
		private static Dictionary<string, string> ObterDescricoesDosMotivosDeRejeicao()
		{
			return new Dictionary<string, string>
			{
				{ "001", "Código do Banco Inválido" },
				{ "002", "Código do Registro Detalhe Inválido" },
				{ "003", "Código do Segmento Inválido" },
				{ "004", "Código de Movimento Não Permitido para Carteira" },
				{ "005", "Código de Movimento Inválido" },
				{ "006", "Tipo/Número de Inscrição do Beneficiário Inválidos" },
				{ "007", "Agência/Conta/DV Inválido" },
				{ "008", "Nosso Número Inválido" },
				{ "009", "Nosso Número Duplicado" },
				{ "010", "Carteira Inválida" },
				{ "011", "Forma de Cadastramento do Título Inválido" },
				{ "012", "Tipo de Documento Inválido" },
				{ "013", "Identificação da Emissão do Boleto de Pagamento Inválida" },
				{ "014", "Identificação da Distribuição do Boleto de Pagamento Inválida" },
				{ "015", "Características da Cobrança Incompatíveis" },
				{ "016", "Data de Vencimento Inválida" },
				{ "017", "Data de Vencimento Anterior a Data de Emissão" },
				{ "018", "Vencimento Fora do Prazo de Operação" },
				{ "019", "Título a Cargo de Bancos Correspondentes com Vencimento Inferior a XX Dias" },
				{ "020", "Valor do Título Inválido" },
				{ "021", "Espécie do Título Inválida" },
				{ "022", "Espécie do Título Não Permitida para a Carteira" },
				{ "023", "Aceite Inválido" },
				{ "024", "Data da Emissão Inválida" },
				{ "025", "Data da Emissão Posterior a Data de Entrada" },
				{ "026", "Código de Juros de Mora Inválido" },
				{ "027", "Valor/Taxa de Juros de Mora Inválido" },
				{ "028", "Código do Desconto Inválido" },
				{ "029", "Valor do Desconto Maior ou Igual ao Valor do Título" },
				{ "030", "Desconto a Conceder Não Confere" },
				{ "031", "Concessão de Desconto - Já Existe Desconto Anterior" },
				{ "032", "Valor do IOF Inválido" },
				{ "033", "Valor do Abatimento Inválido" },
				{ "034", "Valor do Abatimento Maior ou Igual ao Valor do Título" },
				{ "035", "Valor a Conceder Não Confere" },
				{ "036", "Concessão de Abatimento - Já Existe Abatimento Anterior" },
				{ "037", "Código para Protesto Inválido" },
				{ "038", "Prazo para Protesto Inválido" },
				{ "039", "Pedido de Protesto Não Permitido para o Título" },
				{ "040", "Título com Ordem de Protesto Emitida" },
				{ "041", "Pedido de Cancelamento/Sustação para Títulos sem Instrução de Protesto" },
				{ "042", "Código para Baixa/Devolução Inválido" },
				{ "043", "Prazo para Baixa/Devolução Inválido" },
				{ "044", "Código da Moeda Inválido" },
				{ "045", "Nome do Pagador Não Informado" },
				{ "046", "Tipo/Número de Inscrição do Pagador Inválidos" },
				{ "047", "Endereço do Pagador Não Informado" },
				{ "048", "CEP Inválido" },
				{ "049", "CEP Sem Praça de Cobrança (Não Localizado)" },
				{ "050", "CEP Referente a um Banco Correspondente" },
				{ "051", "CEP incompatível com a Unidade da Federação" },
				{ "052", "Unidade da Federação Inválida" },
				{ "053", "Tipo/Número de Inscrição do Sacador/Avalista Inválidos" },
				{ "054", "Sacador/Avalista Não Informado" },
				{ "055", "Nosso número no Banco Correspondente Não Informado" },
				{ "056", "Código do Banco Correspondente Não Informado" },
				{ "057", "Código da Multa Inválido" },
				{ "058", "Data da Multa Inválida" },
				{ "059", "Valor/Percentual da Multa Inválido" },
				{ "060", "Movimento para Título Não Cadastrado" },
				{ "061", "Alteração da Agência Cobradora/DV Inválida" },
				{ "062", "Tipo de Impressão Inválido" },
				{ "063", "Entrada para Título já Cadastrado" },
				{ "064", "Número da Linha Inválido" },
				{ "065", "Código do Banco para Débito Inválido" },
				{ "066", "Agência/Conta/DV para Débito Inválido" },
				{ "067", "Dados para Débito incompatível com a Identificação da Emissão do Boleto de Pagamento" },
				{ "068", "Débito Automático Agendado" },
				{ "069", "Débito Não Agendado - Erro nos Dados da Remessa" },
				{ "070", "Débito Não Agendado - Pagador Não Consta do Cadastro de Autorizante" },
				{ "071", "Débito Não Agendado - Beneficiário Não Autorizado pelo Pagador" },
				{ "072", "Débito Não Agendado - Beneficiário Não Participa da Modalidade Débito" },
				{ "073", "Débito Não Agendado - Código de Moeda Diferente de Real (R$)" },
				{ "074", "Débito Não Agendado - Data Vencimento Inválida" },
				{ "075", "Débito Não Agendado, Conforme seu Pedido, Título Não Registrado" },
				{ "076", "Débito Não Agendado, Tipo/Num. Inscrição do Debitado, Inválido" },
				{ "077", "Transferência para Desconto Não Permitida para a Carteira do Título" },
				{ "078", "Data Inferior ou Igual ao Vencimento para Débito Automático" },
				{ "079", "Data Juros de Mora Inválido" },
				{ "080", "Data do Desconto Inválida" },
				{ "081", "Tentativas de Débito Esgotadas - Baixado" },
				{ "082", "Tentativas de Débito Esgotadas - Pendente" },
				{ "083", "Limite Excedido" },
				{ "084", "Número Autorização Inexistente" },
				{ "085", "Título com Pagamento Vinculado" },
				{ "086", "Seu Número Inválido" },
				{ "087", "Quantidade Total Inf. Zerada" },
				{ "088", "Tipo de Registro Inválido" },
				{ "089", "Tipo de Serviço Inválido" },
				{ "090", "Valor Total Inf. Zerado" },
				{ "091", "Comprador Impedido de Operar" },
				{ "092", "Data Financiamento Inválida" },
				{ "093", "Equalização Inválida" },
				{ "094", "Financiamento IOF Inválido" },
				{ "095", "Indexador Inválido" },
				{ "096", "Negociação Bloqueada" },
				{ "097", "Parcela Inválida" },
				{ "098", "Prazo não Negociado" },
				{ "099", "Negociação sem Movimento Transmitido" },
				{ "100", "Taxa do Cliente Inválido" },
				{ "101", "Tipo de Comprador Inválido" },
				{ "102", "Tipo de Operação Inválido" },
				{ "103", "Valor Excedeu o Valor Negociado" },
				{ "104", "Outros" },
				{ "105", "Vencimento Fora do Prazo de Operação" },
				{ "106", "CEP não Cadastrado" },
				{ "107", "Nome do Comprador Inválido" },
				{ "108", "Endereço do Comprador Inválido" },
				{ "109", "Cidade do Comprador Inválido" },
				{ "110", "Estado do Comprador Inválido" },
				{ "111", "Agência Cobradora Inválida" },
				{ "112", "Praça Cobradora Inválida" },
				{ "113", "Limite Excedido" },
				{ "114", "Seu Número Inválido" },
				{ "115", "Seqüência de Registro Inválida" },
				{ "116", "Data de Vencimento - Título Vencido" },
				{ "117", "Registro Entrada em Duplicidade" },
				{ "118", "Intrução de Título Bloqueado" },
				{ "119", "Registro sem Correspondente" },
				{ "120", "Inválido para Vendor Eletrônico" },
				{ "121", "Falta Header" },
				{ "122", "Código da Ocorrência Inválido" },
				{ "123", "Campo não Númerico" },
				{ "124", "CNPJ zerado ou não númerico" },
				{ "125", "Data de Gravação Inválida" },
				{ "126", "Falta Sequência" },
				{ "127", "ID Remessa Inválida" }
			};
		}
	}
}
