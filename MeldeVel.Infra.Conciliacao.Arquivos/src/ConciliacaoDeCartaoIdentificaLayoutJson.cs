/*
 * Chooses the card reconciliation layout for a JSON file in two steps: the third dash-separated
 * part of the file name picks payment ("P") or sale ("S"), and the file's header must then declare
 * layout version 7.6.0. Both public overloads only obtain the JSON text, from a path or from a
 * stream, and pass it with the name to one shared dispatch method. The matching layout is fetched
 * by code from the injected layout service, so that service must hold the codes this class asks
 * for.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Linq;
using System.Text;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao
{
	/// <summary>
	/// Responsável por identificar o layout de uma determinada operadora em um arquivo Json
	/// </summary>
	public class ConciliacaoDeCartaoIdentificaLayoutJson : IConciliacaoDeCartaoIdentificaLayoutJson
	{
		private const string LAYOUT_VERSION_760 = "7.6.0";
		private const string IDENTIFICADOR_PAGAMENTO = "P";
		private const string IDENTIFICADOR_VENDA = "S";
		private const int POSICAO_DO_IDENTIFICADOR = 2;
		private readonly IServicoDeLayoutDeConciliacaoDeCartao _servicoDeLayoutDeConciliacaoDeCartao;

		public ConciliacaoDeCartaoIdentificaLayoutJson(IServicoDeLayoutDeConciliacaoDeCartao servicoDeLayoutDeConciliacaoDeCartao)
		{
			_servicoDeLayoutDeConciliacaoDeCartao = servicoDeLayoutDeConciliacaoDeCartao;
		}

		/// <summary>
		/// Identifica o Layout de Conciliação de Cartão baseado no arquivo passado.
		/// </summary>
		/// <param name="nomeELocalDoArquivo">Caminho do Arquivo</param>
		/// <returns>Um layout de Conciliação de Cartão.</returns>
		public ILayoutDeConciliacaoDeCartao IdentiLayoutDeConciliacaoDeCartao(string nomeELocalDoArquivo)
		{
			var json = File.ReadAllText(nomeELocalDoArquivo);
			return IdentificarLayoutDoJson(nomeELocalDoArquivo, json);
		}

		public ILayoutDeConciliacaoDeCartao IdentiLayoutDeConciliacaoDeCartao(
			string nomeDoArquivo,
			Stream conteudo
		)
		{
			// The final argument leaves the stream open, so the caller keeps ownership and must
			// dispose it. Reading starts at the stream's current position, and a byte order mark,
			// if present, overrides UTF-8.
			using (var reader = new StreamReader(conteudo, Encoding.UTF8, true, 1024, true))
			{
				var json = reader.ReadToEnd();

				return IdentificarLayoutDoJson(nomeDoArquivo, json);
			}
		}

		private ILayoutDeConciliacaoDeCartao IdentificarLayoutDoJson(string nomeDoArquivo, string json)
		{
			var tipoDeComunicacao = ObterTipoDeArquivoPeloNome(nomeDoArquivo);

			switch (tipoDeComunicacao)
			{
				case IDENTIFICADOR_PAGAMENTO: return IdentificaLayoutDePagamentoFIserv(json);
				case IDENTIFICADOR_VENDA: return IdentificaLayoutDeVendaFiserv(json);
				// Names with fewer than three dash-separated parts, or with a third part other
				// than exactly "P" or "S" (case matters), end here.
				default: throw new Exception("Arquivo JSON não identificado.");
			}
		}

		private ILayoutDeConciliacaoDeCartao IdentificaLayoutDePagamentoFIserv(string json)
		{
			var arquivoPagamento = JsonConvert.DeserializeObject<ArquivoFiservPagamentoV760>(json);

			// Empty or "null" content deserializes to null, and the null-conditional check turns
			// that into the exception below instead of a null reference. Malformed JSON throws
			// from Newtonsoft before this point.
			if (arquivoPagamento?.fileHeader != null && arquivoPagamento.fileHeader.fileLayoutVersion == LAYOUT_VERSION_760)
			{
				// First throws if the service holds no layout with this code.
				return _servicoDeLayoutDeConciliacaoDeCartao.ObterTodosLayouts().First(x => x.CodigoDoLayout == "V7.6.0P");
			}

			throw new Exception("Arquivo JSON não identificado.");
		}

		private ILayoutDeConciliacaoDeCartao IdentificaLayoutDeVendaFiserv(string json)
		{
			var arquivoVenda = JsonConvert.DeserializeObject<ArquivoFiservVendaV760>(json);

			if (arquivoVenda?.fileHeader != null && arquivoVenda.fileHeader.fileLayoutVersion == LAYOUT_VERSION_760)
			{
				return _servicoDeLayoutDeConciliacaoDeCartao.ObterTodosLayouts().First(x => x.CodigoDoLayout == "V7.6.0V");
			}

			throw new Exception("Arquivo JSON não identificado.");
		}

		private static string ObterTipoDeArquivoPeloNome(string nomeELocalDoArquivo)
		{
			// Example: "C:\in\x-y-S-2.json" becomes "x-y-S-2", which splits into four parts, and
			// index 2 yields "S". Directory names are dropped first, so dashes in them never
			// count.
			var nomeSemExtensao = Path.GetFileNameWithoutExtension(nomeELocalDoArquivo);
			var nomeDoArquivoSeparado = nomeSemExtensao.Split('-');

			return nomeDoArquivoSeparado.Length > POSICAO_DO_IDENTIFICADOR 
				? nomeDoArquivoSeparado[POSICAO_DO_IDENTIFICADOR] 
				: string.Empty;
		}
	}
}
