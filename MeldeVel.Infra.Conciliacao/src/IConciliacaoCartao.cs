/*
 * Shared contract for card reconciliation readers and for the ConciliacaoCartao front that wraps
 * them. It holds input settings (layout, operadora, path, web-service credentials, dates and
 * flags), a read in two forms, token retrieval, and output properties carrying the transactions
 * read and the raw API JSON.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public interface IConciliacaoCartao
	{
		string LayoutDeConciliacaoDeCartao { get; set; }
		string Operadora { get; set; }
		string NomeDoArquivo { get; set; }
        string PathArquivo { get; set; }
        DateTime DataEHoraDoArquivo { get; set; }
		TipoDeConciliacao TipoDeConciliacao { get; set; }
		TipoDeProcessamentoEnum TipoDeProcessamentoEnum { get; set; }
		List<TransacaoDeCartao> TransacaoDeCartao { get; set; }
		string WsUrl { get; set; }
		string WsUsuario { get; set; }
		string WsSenha { get; set; }
		string WsChaveDeAutorizacao { get; set; }
		DateTime DataDeOperacao { get; set; }
		TipoDeComunicacaoGenerico TipoDeComunicacao { get; set; }
		TipoDeAutenticacaoGenerico TipoDeAutenticacao { get; set; }
		string WsAdquirenteId { get; set; }
		List<string> ContratosAdquirente { get; set; }
		string CodigoLoja { get; set; }
		string WsChaveAutorizacaoRawData { get; set; }
		string WsChaveAutorizacaoEncryptedData { get; set; }
		bool NaoImportarDetalheDeVenda { get; set; }
        bool AgruparParcelaLiquidada { get; set; }

        void LeiaRetornoConciliacao();

		/// <summary>
		/// Stream form of the read. ConciliacaoCartao accepts it only for the two file
		/// communication types.
		/// </summary>
		void LeiaRetornoConciliacao(string nomeDoArquivo, System.IO.Stream conteudo);

		object ObterToken();

        List<string> JsonRetornoApi { get; set; }

        List<string> ArquivosImportados { get; set; }
    }
}
