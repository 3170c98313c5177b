/*
 * Statement file reader: LeiaArquivoDeExtrato takes a path, while transactions, file date, name
 * and bank are get-only and the layout, contract bank, opening balance and account flag are
 * settable.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
	public interface IExtratoArquivo
	{
		DateTime DataDoArquivo { get; }
		string LayoutDeExtrato { get; set; }
		List<ExtratoTransacao> ListaExtratoTransacao { get; }
		string NomeArquivo { get; }
		string Banco { get; }
		void LeiaArquivoDeExtrato(string nomeELocalDoArquivo);
		string BancoDoContrato { get; set; }
		decimal SaldoInicial { get; set; }
		bool ConsideraCodigoOperacaoAoIdentificarConta { get; set; }
	}
}
