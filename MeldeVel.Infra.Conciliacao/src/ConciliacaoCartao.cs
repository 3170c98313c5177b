/*
 * Front object for card reconciliation. It picks one of three injected readers by
 * TipoDeComunicacao: the text-file reader, the web-service reader shared by SOAP and REST, or the
 * JSON-file reader. Each public call first copies this object's settings into the chosen reader
 * and then runs it. Read calls also copy the reader's results back here. Because settings are
 * copied at call time, every property must be set before calling, and a change made afterwards
 * takes effect only on the next call.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System;
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public class ConciliacaoCartao : IConciliacaoCartao
	{
		/// <summary>
		/// Reader used only when TipoDeComunicacao is ArquivoTexto.
		/// </summary>
		private readonly IConciliacaoCartaoArquivo _conciliacaoCartaoArquivo;
		/// <summary>
		/// One reader instance serves both WebServiceSoap and WebServiceRest, and both cases copy
		/// the same set of settings into it.
		/// </summary>
		private readonly IConciliacaoCartaoWebService _conciliacaoCartaoWebService;
		/// <summary>
		/// Reader used only when TipoDeComunicacao is ArquivoJson.
		/// </summary>
		private readonly IConciliacaoCartaoArquivoJson _conciliacaoCartaoArquivoJson;

		public ConciliacaoCartao(IConciliacaoCartaoArquivo conciliacaoCartaoArquivo, IConciliacaoCartaoWebService conciliacaoCartaoWebService, IConciliacaoCartaoArquivoJson conciliacaoCartaoArquivoJson)
		{
			_conciliacaoCartaoArquivo = conciliacaoCartaoArquivo;
			_conciliacaoCartaoWebService = conciliacaoCartaoWebService;
			TransacaoDeCartao = new List<TransacaoDeCartao>();
			ContratosAdquirente = new List<string>();
            JsonRetornoApi = new List<string>();
            ArquivosImportados = new List<string>();
            _conciliacaoCartaoArquivoJson = conciliacaoCartaoArquivoJson;
		}

		public string LayoutDeConciliacaoDeCartao { get; set; }
		public string Operadora { get; set; }
		public string NomeDoArquivo { get; set; }
		/// <summary>
		/// Must be non-empty for the path-based read of ArquivoTexto and ArquivoJson. The stream
		/// overload never checks it.
		/// </summary>
		public string PathArquivo { get; set; }
		public DateTime DataEHoraDoArquivo { get; set; }
		public TipoDeConciliacao TipoDeConciliacao { get; set; }
		/// <summary>
		/// Output. After a read this points to the reader's own list, replacing the empty list
		/// built in the constructor, and is null if the reader's list is null.
		/// </summary>
		public List<TransacaoDeCartao> TransacaoDeCartao { get; set; }
		/// <summary>
		/// Ws* settings, CodigoLoja and ContratosAdquirente reach only the web-service reader,
		/// because file reads never copy them.
		/// </summary>
		public string WsUrl { get; set; }
		public string WsUsuario { get; set; }
		public string WsSenha { get; set; }
		public string WsChaveDeAutorizacao { get; set; }
		public DateTime DataDeOperacao { get; set; }
		/// <summary>
		/// Chooses the reader in every public method. A value outside the four handled cases throws
		/// ArgumentOutOfRangeException from AtribuirPropriedadesParaConciliacao before any reader
		/// runs.
		/// </summary>
		public TipoDeComunicacaoGenerico TipoDeComunicacao { get; set; }
		public TipoDeAutenticacaoGenerico TipoDeAutenticacao { get; set; }
		public string WsAdquirenteId { get; set; }
		public List<string> ContratosAdquirente { get; set; }
		public string CodigoLoja { get; set; }
		public string WsChaveAutorizacaoRawData { get; set; }
		public string WsChaveAutorizacaoEncryptedData { get; set; }
		public bool NaoImportarDetalheDeVenda { get; set; }
		public bool AgruparParcelaLiquidada { get; set; }
		/// <summary>
		/// Sent to the reader only for web-service reads, but copied back after every read, so a
		/// file read overwrites it with the file reader's value.
		/// </summary>
		public TipoDeProcessamentoEnum TipoDeProcessamentoEnum { get; set; }
		public List<string> JsonRetornoApi { get; set; }
        /// <summary>
        /// Input for the web-service reader only. It is not copied back after a read.
        /// </summary>
        public List<string> ArquivosImportados { get; set; }

		/// <summary>
		/// Path- or endpoint-driven read. It copies settings, checks the path for file types, runs
		/// the reader and pulls its results back.
		/// </summary>
		public void LeiaRetornoConciliacao()
		{
			AtribuirPropriedadesParaConciliacao();

			switch (TipoDeComunicacao)
			{
				case TipoDeComunicacaoGenerico.ArquivoTexto:
					// The check runs after the settings were already copied, so an empty path
					// still reaches the reader's properties, but the reader's read is never
					// invoked.
					ValidaPathArquivo();
					_conciliacaoCartaoArquivo.LeiaRetornoConciliacao();
					LeiaPropridadesDaConciliacao(_conciliacaoCartaoArquivo);
					break;

				// SOAP and REST follow identical steps here. Only the reader can tell them apart,
				// through the TipoDeComunicacao copied into it.
				case TipoDeComunicacaoGenerico.WebServiceSoap:
					_conciliacaoCartaoWebService.LeiaRetornoConciliacao();
					LeiaPropridadesDaConciliacao(_conciliacaoCartaoWebService);
					break;

				case TipoDeComunicacaoGenerico.WebServiceRest:
					_conciliacaoCartaoWebService.LeiaRetornoConciliacao();
					LeiaPropridadesDaConciliacao(_conciliacaoCartaoWebService);
					break;

				case TipoDeComunicacaoGenerico.ArquivoJson:
					ValidaPathArquivo();
					_conciliacaoCartaoArquivoJson.LeiaRetornoConciliacao();
					LeiaPropridadesDaConciliacao(_conciliacaoCartaoArquivoJson);
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(TipoDeComunicacao), TipoDeComunicacao, null);
			}
		}

		/// <summary>
		/// Reads from a caller-supplied stream instead of PathArquivo, so no path check is made.
		/// For SOAP or REST the settings are still copied into the web-service reader before
		/// NotSupportedException is thrown.
		/// </summary>
		public void LeiaRetornoConciliacao(string nomeDoArquivo, Stream conteudo)
		{
			AtribuirPropriedadesParaConciliacao();

			switch (TipoDeComunicacao)
			{
				case TipoDeComunicacaoGenerico.ArquivoTexto:
					_conciliacaoCartaoArquivo.LeiaRetornoConciliacao(nomeDoArquivo, conteudo);
					LeiaPropridadesDaConciliacao(_conciliacaoCartaoArquivo);
					break;

				case TipoDeComunicacaoGenerico.ArquivoJson:
					_conciliacaoCartaoArquivoJson.LeiaRetornoConciliacao(nomeDoArquivo, conteudo);
					LeiaPropridadesDaConciliacao(_conciliacaoCartaoArquivoJson);
					break;

				default:
					throw new NotSupportedException("A leitura pelo conteúdo do arquivo só está disponível para consolidadores de arquivo.");
			}
		}

		/// <summary>
		/// Returns the chosen reader's token and copies no results back. ArquivoJson has no case
		/// and throws ArgumentOutOfRangeException after its settings were already copied into the
		/// JSON reader.
		/// </summary>
		public object ObterToken()
		{
			AtribuirPropriedadesParaConciliacao();

			switch (TipoDeComunicacao)
			{
				case TipoDeComunicacaoGenerico.ArquivoTexto:
					return _conciliacaoCartaoArquivo.ObterToken();

				case TipoDeComunicacaoGenerico.WebServiceRest:
					return _conciliacaoCartaoWebService.ObterToken();

				case TipoDeComunicacaoGenerico.WebServiceSoap:
					return _conciliacaoCartaoWebService.ObterToken();

				default:
					throw new ArgumentOutOfRangeException(nameof(TipoDeComunicacao), TipoDeComunicacao, null);
			}
		}

		/// <summary>
		/// Copies output by reference. TransacaoDeCartao and JsonRetornoApi become the reader's own
		/// lists, so later changes the reader makes to them show up here. The other values
		/// overwrite this object's values, even when they are null.
		/// </summary>
		private void LeiaPropridadesDaConciliacao(IConciliacaoCartao conciliacaoCartao)
		{
			TransacaoDeCartao = conciliacaoCartao.TransacaoDeCartao;
			NomeDoArquivo = conciliacaoCartao.NomeDoArquivo;
			DataEHoraDoArquivo = conciliacaoCartao.DataEHoraDoArquivo;
			TipoDeConciliacao = conciliacaoCartao.TipoDeConciliacao;
			TipoDeProcessamentoEnum = conciliacaoCartao.TipoDeProcessamentoEnum;
			LayoutDeConciliacaoDeCartao = conciliacaoCartao.LayoutDeConciliacaoDeCartao;
			JsonRetornoApi = conciliacaoCartao.JsonRetornoApi;
		}

		/// <summary>
		/// Runs at the start of every public method, so the readers are never configured directly.
		/// File readers get a smaller set than the web-service reader: no Ws* credentials,
		/// CodigoLoja, ContratosAdquirente, ArquivosImportados, NomeDoArquivo or
		/// TipoDeProcessamentoEnum.
		/// </summary>
		private void AtribuirPropriedadesParaConciliacao()
		{
			switch (TipoDeComunicacao)
			{
				case TipoDeComunicacaoGenerico.ArquivoTexto:
					_conciliacaoCartaoArquivo.TipoDeComunicacao = TipoDeComunicacao;
					_conciliacaoCartaoArquivo.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao;
					_conciliacaoCartaoArquivo.Operadora = Operadora;
					_conciliacaoCartaoArquivo.PathArquivo = PathArquivo;
					_conciliacaoCartaoArquivo.TipoDeAutenticacao = TipoDeAutenticacao;
					_conciliacaoCartaoArquivo.TipoDeConciliacao = TipoDeConciliacao;
					_conciliacaoCartaoArquivo.DataDeOperacao = DataDeOperacao;
					_conciliacaoCartaoArquivo.NaoImportarDetalheDeVenda = NaoImportarDetalheDeVenda;
					_conciliacaoCartaoArquivo.AgruparParcelaLiquidada = AgruparParcelaLiquidada;
					break;

				case TipoDeComunicacaoGenerico.WebServiceSoap:
					_conciliacaoCartaoWebService.TipoDeComunicacao = TipoDeComunicacao;
					_conciliacaoCartaoWebService.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao;
					_conciliacaoCartaoWebService.Operadora = Operadora;
					_conciliacaoCartaoWebService.TipoDeAutenticacao = TipoDeAutenticacao;
					_conciliacaoCartaoWebService.TipoDeConciliacao = TipoDeConciliacao;
					_conciliacaoCartaoWebService.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum;
					_conciliacaoCartaoWebService.WsChaveDeAutorizacao = WsChaveDeAutorizacao;
					_conciliacaoCartaoWebService.WsSenha = WsSenha;
					_conciliacaoCartaoWebService.WsUsuario = WsUsuario;
					_conciliacaoCartaoWebService.WsChaveAutorizacaoEncryptedData = WsChaveAutorizacaoEncryptedData;
					_conciliacaoCartaoWebService.WsChaveAutorizacaoRawData = WsChaveAutorizacaoRawData;
					_conciliacaoCartaoWebService.WsUrl = WsUrl;
					_conciliacaoCartaoWebService.DataDeOperacao = DataDeOperacao;
					_conciliacaoCartaoWebService.WsAdquirenteId = WsAdquirenteId;
					// The list reference is shared, not copied, so items added through either
					// object are seen by both.
					_conciliacaoCartaoWebService.ContratosAdquirente = ContratosAdquirente;
					_conciliacaoCartaoWebService.CodigoLoja = CodigoLoja;
					_conciliacaoCartaoWebService.NaoImportarDetalheDeVenda = NaoImportarDetalheDeVenda;
					_conciliacaoCartaoWebService.ArquivosImportados = ArquivosImportados;
					_conciliacaoCartaoWebService.NomeDoArquivo = NomeDoArquivo;
					_conciliacaoCartaoWebService.AgruparParcelaLiquidada = AgruparParcelaLiquidada;
					break;

				case TipoDeComunicacaoGenerico.WebServiceRest:
					_conciliacaoCartaoWebService.TipoDeComunicacao = TipoDeComunicacao;
					_conciliacaoCartaoWebService.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao;
					_conciliacaoCartaoWebService.Operadora = Operadora;
					_conciliacaoCartaoWebService.TipoDeAutenticacao = TipoDeAutenticacao;
					_conciliacaoCartaoWebService.TipoDeConciliacao = TipoDeConciliacao;
					_conciliacaoCartaoWebService.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum;
					_conciliacaoCartaoWebService.WsChaveDeAutorizacao = WsChaveDeAutorizacao;
					_conciliacaoCartaoWebService.WsChaveAutorizacaoRawData = WsChaveAutorizacaoRawData;
					_conciliacaoCartaoWebService.WsSenha = WsSenha;
					_conciliacaoCartaoWebService.WsUsuario = WsUsuario;
					_conciliacaoCartaoWebService.WsChaveAutorizacaoEncryptedData = WsChaveAutorizacaoEncryptedData;
					_conciliacaoCartaoWebService.WsUrl = WsUrl;
					_conciliacaoCartaoWebService.DataDeOperacao = DataDeOperacao;
					_conciliacaoCartaoWebService.WsAdquirenteId = WsAdquirenteId;
					_conciliacaoCartaoWebService.ContratosAdquirente = ContratosAdquirente;
					_conciliacaoCartaoWebService.CodigoLoja = CodigoLoja;
					_conciliacaoCartaoWebService.NaoImportarDetalheDeVenda = NaoImportarDetalheDeVenda;
                    _conciliacaoCartaoWebService.ArquivosImportados = ArquivosImportados;
                    _conciliacaoCartaoWebService.NomeDoArquivo = NomeDoArquivo;
                    _conciliacaoCartaoWebService.AgruparParcelaLiquidada = AgruparParcelaLiquidada;
					break;

				case TipoDeComunicacaoGenerico.ArquivoJson:
					_conciliacaoCartaoArquivoJson.TipoDeComunicacao = TipoDeComunicacao;
					_conciliacaoCartaoArquivoJson.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao;
					_conciliacaoCartaoArquivoJson.Operadora = Operadora;
					_conciliacaoCartaoArquivoJson.PathArquivo = PathArquivo;
					_conciliacaoCartaoArquivoJson.TipoDeAutenticacao = TipoDeAutenticacao;
					_conciliacaoCartaoArquivoJson.TipoDeConciliacao = TipoDeConciliacao;
					_conciliacaoCartaoArquivoJson.DataDeOperacao = DataDeOperacao;
					_conciliacaoCartaoArquivoJson.NaoImportarDetalheDeVenda = NaoImportarDetalheDeVenda;
					_conciliacaoCartaoArquivoJson.AgruparParcelaLiquidada = AgruparParcelaLiquidada;
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(TipoDeComunicacao), TipoDeComunicacao, null);
			}
		}

		/// <summary>
		/// Throws a plain Exception when PathArquivo is null or empty for a file type. For
		/// web-service types the condition is false and the call does nothing.
		/// </summary>
		private void ValidaPathArquivo()
		{
			if (string.IsNullOrEmpty(PathArquivo) && (TipoDeComunicacao == TipoDeComunicacaoGenerico.ArquivoTexto || TipoDeComunicacao == TipoDeComunicacaoGenerico.ArquivoJson))
			{
				throw new Exception("Arquivo não informado!");
			}
		}
	}
}
