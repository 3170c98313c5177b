/*
 * Builds the ordered records of a 400-column collection remittance file for bank code 633 and the
 * FileHelpers multi-record engine that writes them. The list holds a header, then for each
 * collection document a transaction detail followed by optional drawer/guarantor, message and
 * electronic-invoice records, then a trailer. Every record takes its sequence number from one
 * counter held on the instance, so numbers follow the order in which records are created, and that
 * order matches their position in the list.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnab400
{
	internal class RemessaBancoRendimentoCob400 : BaseGerarArquivoRemessaCobranca
	{
		/// <summary>
		/// Sent as "0" in place of the nosso número when the bank is the one to assign it.
		/// </summary>
		private const int Zero = 0;
		/// <summary>
		/// Starts at zero for each instance and is only advanced by ObterSequenciaRegistro.
		/// </summary>
		private int SequencialRegistroArquivo { get; set; }

		public RemessaBancoRendimentoCob400()
		{
			LayoutBancario = new BancoRendimentoCob400Layout();
		}

		protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
		{
			// Registers the six record classes the list may contain; every object added by
			// CrieListaDeRegistros is an instance of one of them.
			var retorno = new MultiRecordEngine(
				typeof(BancoRendimentoCob400Header),
				typeof(BancoRendimentoCob400RegistroNFE),
				typeof(BancoRendimentoCob400Detalhe1),
				typeof(BancoRendimentoCob400RegistroMensagem),
				typeof(BancoRendimentoCob400RegistroSacador),
				typeof(BancoRendimentoCob400Trailler)
			);
			return retorno;
		}

		protected override IEnumerable CrieListaDeRegistros()
		{
			var listaDeRegistros = new List<object>();

			// The order matters: the header is created first and gets sequence 1, and the trailer
			// is created last, so its sequence equals the total record count. With one document
			// that has a detail and a message: header 1, detail 2, message 3, trailer 4.
			AdicioneHeader(listaDeRegistros);
			AdicioneRegistros(listaDeRegistros);
			AdicioneTrailer(listaDeRegistros);

			return listaDeRegistros;
		}

		private void AdicioneHeader(List<object> listaDeRegistros)
		{
			var registroHeader = ObterRegistroHeaderArquivo();
			listaDeRegistros.Add(registroHeader);
		}

		private void AdicioneRegistros(List<object> listaDeRegistros)
		{
			// Per document the order is detail, drawer/guarantor, message, invoice. Each optional
			// builder returns null before taking a sequence number, so skipped records leave no
			// gaps in the numbering.
			foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
			{
				var registroTransacao = ObterRegistroTransacao(documento);

				listaDeRegistros.Add(registroTransacao);

				var registroSacadorAvalista = ObterRegistroSacador(documento);
				if (registroSacadorAvalista is not null)
					listaDeRegistros.Add(registroSacadorAvalista);

				var registroMensagem = ObterRegistroMensagem(documento);
				if (registroMensagem is not null)
					listaDeRegistros.Add(registroMensagem);

				var registroNotaFiscalEletronica = ObterRegistroNotaFiscalEletronica(documento);
				if (registroNotaFiscalEletronica is not null)
					listaDeRegistros.Add(registroNotaFiscalEletronica);
			}
		}

		private void AdicioneTrailer(List<object> listaDeRegistros)
		{
			// The trailer's sequence is simply the next counter value, which counts every record
			// already in the list plus the trailer itself.
			var registroTrailler = ObterTrailer(listaDeRegistros);
			listaDeRegistros.Add(registroTrailler);
		}

		private BancoRendimentoCob400Header ObterRegistroHeaderArquivo()
		{
			// Fixed service, remittance and bank literals; the company name is upper-cased with
			// accents and symbols removed. On a fresh instance this takes sequence 1.
			var registroHeader = new BancoRendimentoCob400Header
			{
				CodigoServico = "01",
				LiteralServico = "COBRANCA",
				CodigoDeRegistro = "0",

				CodigoDeRemessa = "1".To<int>(),
				LiteralRemessa = "REMESSA",

				CodigoDaEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos(),
				NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome
					.EmMaiusculo()
					.RemoverAcentos()
					.RemovaSimbolos(),

				Banco = "633",
				NomeDoBanco = "Banco Rendimento S.A".RemoverAcentos().EmMaiusculo(),
				DataGravacao = DateTime.Today,
				SequencialArquivo = ObterSequenciaRegistro()
			};
			return registroHeader;
		}

		/// <summary>
		/// A message record is written only when the company, not the bank, prints the slip, and
		/// only if a fine, interest, protest or other message goes to the remittance. Otherwise it is null
		/// and no sequence number is consumed.
		/// </summary>
		private object ObterRegistroMensagem(DocumentoCobranca documento)
		{
			if (documento.BancoEmiteBoleto)
				return null;

			var tipoDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
			var destinoMensagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
			var mensagens = documento.Mensagens
				.Where(x => tipoDeMensagens.Contains(x.TipoEnum) && destinoMensagem.Contains(x.DestinoEnum))
				.ToList();

			if (!mensagens.Any())
				return null;

			var registroDeMensagens = new BancoRendimentoCob400RegistroMensagem
			{
				NumeroSequencial = ObterSequenciaRegistro()
			};

			// Each of the four slots takes the first message of one type: fine goes to slot 1,
			// interest to 2, protest to 3 and other to 4. A slot stays unset when its type is
			// absent, and further messages of the same type are not written.
			var mensagem1 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagem.Contains(x.DestinoEnum));
			if (mensagem1 is not null)
				registroDeMensagens.Mensagem1 = mensagem1.Descricao.EmMaiusculo().RemoverTagHtml();

			var mensagem2 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagem.Contains(x.DestinoEnum));
			if (mensagem2 is not null)
				registroDeMensagens.Mensagem2 = mensagem2.Descricao.EmMaiusculo().RemoverTagHtml();

			var mensagem3 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagem.Contains(x.DestinoEnum));
			if (mensagem3 is not null)
				registroDeMensagens.Mensagem3 = mensagem3.Descricao.EmMaiusculo().RemoverTagHtml();

			var mensagem4 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagem.Contains(x.DestinoEnum));
			if (mensagem4 is not null)
				registroDeMensagens.Mensagem4 = mensagem4.Descricao.EmMaiusculo().RemoverTagHtml();

			return registroDeMensagens;
		}

		private object ObterRegistroNotaFiscalEletronica(DocumentoCobranca documento)
		{
			// Returns null, consuming no sequence number, unless the document asks for the invoice
			// record and has at least one invoice.
			if (!documento.GerarRegistroNotaFiscalNaRemessa)
				return null;

			BancoRendimentoCob400RegistroNFE registroDeNotaFiscaisEletronica;

			var notaFiscal1 = documento.NotasFiscais.FirstOrDefault();
			// The first invoice fills number, value, issue date and access key; the sequence
			// number is only taken once a first invoice is known to exist.
			if (notaFiscal1 is not null)
				registroDeNotaFiscaisEletronica = new()
				{
					CodigoRegistro = "4",
					NumeroSequencial = ObterSequenciaRegistro(),
					NotaFiscal1 = notaFiscal1.Numero,
					ValorNotaFiscal1 = notaFiscal1.ValorNota.ToString(),
					DataEmissaoNota1 = notaFiscal1.DataEmissao,
					ChaveAcessoNota1 = notaFiscal1.Chave
				};
			else
				return null;


			// The second and third invoices contribute only their numbers; any invoices after the
			// third are not written.
			var notaFiscal2 = documento.NotasFiscais.Skip(1).FirstOrDefault();
			if (notaFiscal2 is not null)
			{
				registroDeNotaFiscaisEletronica.NotaFiscal2 = notaFiscal2.Numero;
			}
			else
			{
				return registroDeNotaFiscaisEletronica;
			}

			var notaFiscal3 = documento.NotasFiscais.Skip(2).FirstOrDefault();
			if (notaFiscal3 is not null)
			{
				registroDeNotaFiscaisEletronica.NotaFiscal3 = notaFiscal3.Numero;
			}
			else
			{
				return registroDeNotaFiscaisEletronica;
			}

			return registroDeNotaFiscaisEletronica;
		}

		private BancoRendimentoCob400Detalhe1 ObterRegistroTransacao(DocumentoCobranca documento)
		{
			// The company inscription type falls back to the cedente code (1 or 2) when the
			// drawer's CNPJ/CPF is null, empty or made only of zeros, since Trim('0') turns "000"
			// into an empty string; otherwise the drawer code (3 or 4) is used. The discount date
			// is the due date as day, month and two-digit year only when the discount is above
			// zero. Moeda defaults to "0" when OutrasInformacoes2 is null.
			var registroTransacao = new BancoRendimentoCob400Detalhe1
			{
				CodigoEmpresa = documento.CodigoConvenio.RemovaEspacos(),

				Aceite = documento.Aceito,
				IdentificaoInscricaoEmpresa = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.Trim('0'))
					? ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao)
					: ObterTipoDeInscricaoSacador(documento.SacadorAvalista.TipoDeInscricao),

				NumeroInscricaoEmpresa = documento.Cedente.CnpjCpf?.RemovaSimbolos(),
				CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,

				Instrucao1 = documento.CodigoInstrucao1,
				Instrucao2 = documento.CodigoInstrucao2,

				SeuNumero = documento.NumeroControle,
				NossoNumero = ObterNossoNumero(documento),

				DataEmissao = documento.DataDocumento,
				DataVencimento = documento.DataVencimento,

				ValorDoTitulo = documento.ValorDocumento,
				IdentificacaoInscricaoSacado = ObterTipoDeInscricao((documento.Sacado.TipoDeInscricao)),
				NumeroInscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
				NomeSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				Logradouro = ObterEnderecoCompletoSacado(documento),

				Cep = documento.Sacado.Cep?.RemoverAcentos().RemovaSimbolos(),
				Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				Estado = documento.Sacado.Uf?.EmMaiusculo(),

				DataDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : string.Empty,
				ValorDesconto = documento.ValorDesconto,
				Especie = documento.TipoDocumento,

				NumeroSequencial = ObterSequenciaRegistro(),
				JurosDia = documento.JurosPorDia,
				Abatimento = documento.ValorAbatimento,
				Carteira = documento.Carteira,
				CodigoBanco = "633",
				Moeda = ContaCorrenteCobranca.OutrasInformacoes2 ?? 0.ToString()
			};

			// These run after the initializer and overwrite its values: a discount message
			// replaces the discount date and value, an interest message replaces JurosDia, and the
			// protest step reads Instrucao1 and Instrucao2 as already copied from the document.
			PreencherDesconto1(registroTransacao, documento);
			PreencherMulta(registroTransacao, documento);
			PreencherJuros(registroTransacao, documento);
			PreencherProtesto(registroTransacao, documento);
			PreencherSacadorAvalista(registroTransacao, documento);

			return registroTransacao;
		}

		private void PreencherDesconto1(BancoRendimentoCob400Detalhe1 registroTransacao, DocumentoCobranca documento)
		{
			var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

			// Only the first discount message aimed at the remittance is used; without one, the
			// discount set from the document stays.
			var desconto1 = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
			if (desconto1 is null)
				return;

			registroTransacao.DataDesconto = desconto1.Data.ToString("ddMMyy");
			registroTransacao.ValorDesconto = desconto1.Valor;
		}

		private void PreencherMulta(BancoRendimentoCob400Detalhe1 registroTransacao, DocumentoCobranca documento)
		{
			var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

			var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
			if (multa is null)
			{
				// Without a fine message the code of NaoTemMulta is sent as its integer text, and
				// the fine value and days stay unset.
				registroTransacao.CodigoMulta = TipoMultaEnum.NaoTemMulta.To<int>().ToString();
			}
			else
			{
				registroTransacao.CodigoMulta = multa.CodigoInstrucao;
				// When the message's instruction code equals the percentual code the percentage is
				// formatted with four decimals (N4), otherwise the value with two (N2), and
				// symbols are stripped from either result.
				registroTransacao.ValorOuTaxaDeMulta = multa.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>()
					? multa.Percentual.ToString("N4").RemovaSimbolos()
					: multa.Valor.ToString("N2").RemovaSimbolos();
				// Padded to two digits, so 5 days becomes "05".
				registroTransacao.DiasParaAplicarMulta = multa.DiasAplicar.ToString("00");
			}
		}

		private void PreencherJuros(BancoRendimentoCob400Detalhe1 registroTransacao, DocumentoCobranca documento)
		{
			var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

			var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

			if (juros is null)
				return;

			registroTransacao.JurosDia = juros.Valor;
		}

		private void PreencherProtesto(BancoRendimentoCob400Detalhe1 registroTransacao, DocumentoCobranca documento)
		{
			var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
			// "94" is placed when a protest message exists and "10" otherwise. Instrucao1 is
			// filled when empty; otherwise Instrucao2 is filled only when it is empty and
			// Instrucao1 is not already "10" or "94". For example, Instrucao1 "05", an empty
			// Instrucao2 and no protest message give Instrucao2 "10"; Instrucao1 "94" leaves both
			// unchanged.
			var instrucao1 = "94";
			var protestoAutomatico = "10";
			var instrucoesDeProtesto = new List<string> { protestoAutomatico, instrucao1 };

			var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
			if (protesto is null)
			{
				if (string.IsNullOrEmpty(registroTransacao.Instrucao1))
				{
					registroTransacao.Instrucao1 = protestoAutomatico;
				}
				else if (string.IsNullOrEmpty(registroTransacao.Instrucao2) && !instrucoesDeProtesto.Contains(registroTransacao.Instrucao1))
				{
					registroTransacao.Instrucao2 = protestoAutomatico;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(registroTransacao.Instrucao1))
				{
					registroTransacao.Instrucao1 = instrucao1;
				}
				else if (string.IsNullOrEmpty(registroTransacao.Instrucao2) && !instrucoesDeProtesto.Contains(registroTransacao.Instrucao1))
				{
					registroTransacao.Instrucao2 = instrucao1;
				}
				// Protest days are only set when a protest message exists, padded to two digits.
				registroTransacao.DiasParaProtesto = protesto.DiasAplicar.ToString("00");
			}
		}

		private void PreencherSacadorAvalista(BancoRendimentoCob400Detalhe1 registroTransacao, DocumentoCobranca documento)
		{
			// With no drawer/guarantor name the field is left as the initializer left it.
			if (documento.SacadorAvalista?.Nome is null)
				return;

			registroTransacao.SacadorOuAvalista = documento.SacadorAvalista?.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
		}

		/// <summary>
		/// Maps CNPJ to "2", CPF to "1" and any other type to "0"; used for the cedente, the payer
		/// and the drawer's own record.
		/// </summary>
		private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
		{
			switch (cendenteTipoDeInscricao)
			{
				case EnumTipoDeInscricaoGenerico.Cnpj:
					return "2";
				case EnumTipoDeInscricaoGenerico.Cpf:
					return "1";
				default:
					return "0";
			}
		}
		/// <summary>
		/// Same mapping shifted to "4" and "3", used only for the company inscription type in the
		/// detail when a drawer is present.
		/// </summary>
		private string ObterTipoDeInscricaoSacador(EnumTipoDeInscricaoGenerico sacadorTipoDeInscricao)
		{
			switch (sacadorTipoDeInscricao)
			{
				case EnumTipoDeInscricaoGenerico.Cnpj:
					return "4";
				case EnumTipoDeInscricaoGenerico.Cpf:
					return "3";
				default:
					return "0";
			}
		}

		private string ObterNossoNumero(DocumentoCobranca documento)
		{
			// The condition holds when the bank issues the slip or the bank generates the nosso
			// número, and the action is "01"; then "0" is sent. For example, BancoEmiteBoleto
			// false, BancoGeraNossoNumero true and action "01" give "0", while action "02" sends
			// the document's number without symbols.
			return !(!documento.BancoEmiteBoleto && !documento.BancoGeraNossoNumero)
				&& (ContaCorrenteCobranca.AcaoRemessa == "01")
				? Zero.ToString()
				: documento.NossoNumero.RemovaSimbolos();
		}

		private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
		{
			// Null parts become empty in string.Concat, but the separators stay. With only street
			// "RUA A" and number "10" the text is " RUA A, 10 - ", which Trim turns into "RUA A,
			// 10 -", because Trim removes only whitespace.
			var enderecoFull = new[]
			{
				documento.Sacado?.TipoDeEndereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
				" ",
				documento.Sacado?.Endereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
				", ",
				documento.Sacado?.NumeroDoEndereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
				" - ",
				documento.Sacado?.ComplementoDoEndereco?.RemoverAcentos().RemovaSimbolos().EmMaiusculo()
			};

			var textoEnderecoFull = string.Concat(enderecoFull).Trim();
			textoEnderecoFull = textoEnderecoFull.TrimStart();
			return textoEnderecoFull;
		}

		private BancoRendimentoCob400RegistroSacador ObterRegistroSacador(DocumentoCobranca documento)
		{
			// A drawer record is written whenever the CNPJ/CPF is non-empty, even if it is all
			// zeros. Its address, CEP, district, city and state are taken from the payer (Sacado)
			// data.
			if (string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf))
				return null;

			var registroSacador = new BancoRendimentoCob400RegistroSacador()
			{
				CodigoInscricao = ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao),
				NumeroInscricao = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos(),
				Logradouro = ObterEnderecoCompletoSacado(documento),
				Cep = documento.Sacado.Cep?.RemoverAcentos().RemovaSimbolos(),
				Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),

				Cidade = documento.Sacado.Cidade?.RemovaSimbolos().EmMaiusculo(),
				Estado = documento.Sacado.Uf?.EmMaiusculo(),
				NumeroSequencial = ObterSequenciaRegistro()
			};

			return registroSacador;
		}

		private BancoRendimentoCob400Trailler ObterTrailer(List<object> listaDeRegistro)
		{
			var registroTrailler = new BancoRendimentoCob400Trailler()
			{
				SequencialArquivo = ObterSequenciaRegistro()
			};

			return registroTrailler;
		}

		/// <summary>
		/// Increments before reading, so the first call on an instance returns "1".
		/// </summary>
		private string ObterSequenciaRegistro()
		{
			SequencialRegistroArquivo++;
			return SequencialRegistroArquivo.ToString();
		}
	}
}
