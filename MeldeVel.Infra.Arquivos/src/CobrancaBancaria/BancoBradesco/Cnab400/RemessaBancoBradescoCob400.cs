/*
 * Builds a Bradesco CNAB 400 collection remittance as an ordered list of record objects for a
 * FileHelpers MultiRecordEngine. The list holds one header, then for each collection document a
 * type-1 detail optionally followed by a type-2 detail, then a trailer. One counter is incremented
 * whenever a record is built and supplies every record's sequence number, so records must be
 * created in the same order they are added. Type-1 carries amounts, dates, payer, first discount,
 * fine, interest, protest and guarantor. Type-2 carries secondary discounts, free-text messages
 * and an optional invoice key, and both can take a per-document agency and account.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using EnumTipoDeInscricaoGenerico = MeldeVel.Infra.Arquivos.Bancos.EnumTipoDeInscricaoGenerico;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400
{
	public class RemessaBancoBradescoCob400: BaseGerarArquivoRemessaCobranca
	{
		private const int Zero = 0;
		/// <summary>
		/// Width to which the type-2 message is padded before the invoice key is appended, so the
		/// key starts at character 161 when the message fits.
		/// </summary>
		private const int Tamanho160Posicoes = 160;
		/// <summary>
		/// Shared record counter; it starts at 0 and nothing in this class resets it, so the header
		/// built first gets 1.
		/// </summary>
		private int SequencialRegistroArquivo { get; set; }

		public RemessaBancoBradescoCob400()
		{
			LayoutBancario = new BancoBradescoCob400Layout();
		}

		/// <summary>
		/// Every record type that CrieListaDeRegistros can add must be registered here for the
		/// engine to write it.
		/// </summary>
		protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(typeof (BancoBradescoCob400Header),
		                                                                                                     typeof (BancoBradescoCob400Detalhe1),
		                                                                                                     typeof (BancoBradescoCob400Detalhe1444),
																											 typeof (BancoBradescoCob400Detalhe2),
		                                                                                                     typeof (BancoBradescoCob400Trailer));

		/// <summary>
		/// The order is required by the shared counter: for two documents where only the first has
		/// a type-2 record, the numbers run header 1, detail1 2, detail2 3, detail1 4, trailer 5.
		/// </summary>
		protected override IEnumerable CrieListaDeRegistros()
		{
			var listaDeRegistros = new List<object>();
			AdicioneHeader(listaDeRegistros);
			AdicioneRegistros(listaDeRegistros);
			AdicioneTrailler(listaDeRegistros);
			return listaDeRegistros;
		}

		private void AdicioneHeader(List<object> listaDeRegistros)
		{
			var registroHeader = ObterRegistroHeaderArquivo();
			listaDeRegistros.Add(registroHeader);
		}

		private void AdicioneRegistros(List<object> listaDeRegistros)
		{
			foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
			{
				// Detail1 is built before detail2 so its sequence number is lower, matching its
				// position in the list.
				var registroDetalhe1 = ObterRegistroDetalhe1(documento);
				listaDeRegistros.Add(registroDetalhe1);
				var registroDetalhe2 = ObterRegistroDetalhe2(documento);
				if (registroDetalhe2 != null)
					listaDeRegistros.Add(registroDetalhe2);
			}
		}

		private BancoBradescoCob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
		{
			// Fine, interest and protest texts go into the type-2 message, but only when the
			// record is emitted for another reason, because the null check below ignores them.
			List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto };
			List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};

			// The first remittance discount goes to type-1 (PreencherDesconto1), so Skip(1) keeps
			// the rest: with D1, D2, D3, D2 becomes discount 2, D3 becomes discount 3, and a
			// fourth is ignored.
			var mensagensDescontosSecundario = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
			var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x => x.Ordem).ToList();		
			var mensagensOutros = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x => x.Ordem).ToList();

			var chaveNFE = ObterChaveNfeSeNecessario(documento);
			var envioNota = documento.GerarRegistroNotaFiscalNaRemessa && !string.IsNullOrEmpty(chaveNFE);

			// No record is produced unless there is a secondary discount, an "Outras" message or
			// an invoice key to send.
			if (!mensagensDescontosSecundario.Any() && !mensagensOutros.Any() && !envioNota) return null;

			// The sequence number is drawn only after the decision to emit, so skipped documents
			// leave no gap.
			var registroDetalhe2 = new BancoBradescoCob400Detalhe2{SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()};

			var mensagemdesconto2 = mensagensDescontosSecundario.FirstOrDefault();
			if(mensagemdesconto2 != null)
			{
				registroDetalhe2.DataDesconto2 = mensagemdesconto2.Data.ToString("ddMMyy");
				registroDetalhe2.ValorDesconto2 += mensagemdesconto2.Valor;
			}

			var mensagemdesconto3 = mensagensDescontosSecundario.Skip(1).FirstOrDefault();
			if(mensagemdesconto3 != null)
			{
				registroDetalhe2.DataDesconto3 = mensagemdesconto3.Data.ToString("ddMMyy");
				registroDetalhe2.ValorDesconto3 = mensagemdesconto3.Valor;
			}
			
			
			if(documento.BancoEmiteBoleto)
			{
				// May replace mensagensOutros with a filtered list that has the first
				// demonstrativo line at its head.
				PreencherOutrasMensagensComDemonstrativo(documento, ref mensagensOutros);
			}

			// Text order is fine, interest and protest sorted by Ordem, then the "Outras"
			// messages.
			var mensagensSegundoRegistro = new List<IMensagem>();
			mensagensSegundoRegistro.AddRange(mensagens);
			mensagensSegundoRegistro.AddRange(mensagensOutros);
			registroDetalhe2.Mensagem = GerarMensagemFormatada(mensagensSegundoRegistro);
			registroDetalhe2.NossoNumero = ObterNossoNumero(documento);
			// Keeps only the part before '-', so "1234-5" gives "1234".
			registroDetalhe2.Agencia = (ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia).Split('-')[0];
			registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
			registroDetalhe2.ContaCorrente = (ContaCorrenteCobranca.ContaCedente.NumeroDaConta).Split('-')[0];
			registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

			// This checks only the flag, not envioNota, so with an empty key the message is padded
			// to 160 and nothing is appended; a message longer than 160 is not cut, which moves
			// the key further right.
			if (documento.GerarRegistroNotaFiscalNaRemessa)
			{
				var mensagem = registroDetalhe2.Mensagem ?? string.Empty;
				var mensagemSub = mensagem.PadRight(Tamanho160Posicoes, ' ');
				registroDetalhe2.Mensagem = mensagemSub + chaveNFE;
			}

			// Runs last so a per-document agency and account override the account values set
			// above.
			PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

			return registroDetalhe2;
		}

		/// <summary>
		/// Trims each description, drops empty ones, uppercases, strips HTML tags and accents, and
		/// joins with single spaces; a null or empty list gives "". Each Descricao must be non-null
		/// because Trim is called on it.
		/// </summary>
		public static string GerarMensagemFormatada(List<IMensagem> mensagens)
		{
			if (mensagens == null || mensagens.Count == 0) return string.Empty;

			return string.Join(" ", mensagens.Where(m => !string.IsNullOrEmpty(m.Descricao.Trim())).Select(m => m.Descricao.Trim().EmMaiusculo().RemoverTagHtml().RemoverAcentos()));
		}
		
		private static void PreencherOutrasMensagensComDemonstrativo(DocumentoCobranca documento, ref List<IMensagem> outrasMensagens)
		{
			// Removes "Outras" messages holding the uppercase form of this phrase, and does so
			// even when there is no demonstrativo; the match is case-sensitive.
			outrasMensagens = outrasMensagens.Where(x=> !x.Descricao.Contains("Numero(s) da(s) Nota(s) e Parcela".EmMaiusculo())).ToList();
			if (string.IsNullOrEmpty(documento.Demonstrativo)) return;

			// Newlines become '#' so the split yields lines; a '#' already in the text also
			// splits.
			var demonstrativo = documento.Demonstrativo.Replace("\n", "#").RemoverTagHtml().EmMaiusculo().Split('#');
			string demonstrativoEmMensagem = string.Empty;
			if (decimal.Compare(demonstrativo.Length, Zero) > 0)
			{
				demonstrativoEmMensagem = demonstrativo[0];
			}
			// Falls back to the second line when the first is empty, e.g. a demonstrativo that
			// begins with "\n"; only that one line is kept.
			if (string.IsNullOrEmpty(demonstrativoEmMensagem) && decimal.Compare(demonstrativo.Length , 1) > 0)
			{
				demonstrativoEmMensagem = demonstrativo[1];
			}
			if(string.IsNullOrEmpty(demonstrativoEmMensagem))
			{
				return;
			}
			outrasMensagens.Insert(0, (new Mensagem() { Descricao = demonstrativoEmMensagem }));
		}

		private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2 registroDetalhe2)
		{
			// Needs both the flag and a non-empty agency; the account is optional. The account
			// digit is replaced only when the account has a "-" part, otherwise the main account's
			// digit stays.
			if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;

			registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];
			if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;

			var splitConta = documento.ContaCedente.Split('-');
			registroDetalhe2.ContaCorrente = splitConta[0];
			if (decimal.Compare(splitConta.Length , 1) > 0)
			{
				registroDetalhe2.ContaCorrenteDigito = splitConta[1];
			}
		}

		/// <summary>
		/// Fields set first are later overwritten by the Preencher calls: ValorJurosDia by
		/// PreencherJuros and Instrucao1/Instrucao2 by PreencherProtesto when they apply.
		/// </summary>
		private BancoBradescoCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
		{
			var registroDetalhe1 = new BancoBradescoCob400Detalhe1();
			registroDetalhe1.IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento);
			registroDetalhe1.Aceite = documento.Aceito;
			// "1" when the bank issues the boleto, "2" otherwise.
			registroDetalhe1.EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2";
			registroDetalhe1.CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
			registroDetalhe1.Instrucao1 = documento.CodigoInstrucao1;
			registroDetalhe1.Instrucao2 = documento.CodigoInstrucao2;
			registroDetalhe1.SeuNumero = documento.NumeroControle;
			registroDetalhe1.NossoNumero = ObterNossoNumero(documento);
			registroDetalhe1.DataEmissao = documento.DataDocumento;
			registroDetalhe1.DataVencimento = documento.DataVencimento;
			registroDetalhe1.NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_"," ");
			registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
			// The "2"/"1"/"0" code is converted to int for the record.
			registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
			registroDetalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
			registroDetalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
			registroDetalhe1.Endereco = ObterEnderecoCompletoSacado(documento);
			registroDetalhe1.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
			registroDetalhe1.Especie = documento.TipoDocumento;
			registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
			registroDetalhe1.ValorJurosDia = documento.JurosPorDia;
			registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;

			PreencherDesconto1(registroDetalhe1, documento);
			PreencherMulta(registroDetalhe1, documento);
			PreencherJuros(registroDetalhe1, documento);
			PreencherProtesto(registroDetalhe1, documento);
			PreencherSacadorAvalista(registroDetalhe1, documento);
			return registroDetalhe1;
		}

		private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
		{
			// Uses the first invoice's key; no invoices or a null list give "".
			return documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
		}

		private string ObterNossoNumero(DocumentoCobranca documento)
		{
			// With action "01" and either bank flag set, the result is "0". Any other action, or
			// neither flag set, sends the document's own number with symbols removed.
			return (!documento.BancoEmiteBoleto && !documento.BancoGeraNossoNumero) || ContaCorrenteCobranca.AcaoRemessa != "01" 
				? documento.NossoNumero.RemovaSimbolos()
				: Zero.ToString();
		}

		private void PreencherDesconto1(BancoBradescoCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
		{
			List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
			var mensagemDescontoPrincipal = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
			if (mensagemDescontoPrincipal == null) return;

			// A per-day discount is used only when the account enables it and the message's
			// instruction code equals the per-day enum value; otherwise a dated discount with
			// value is written.
			if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && mensagemDescontoPrincipal.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
			{
				registroDetalhe1.DescontoBonificadoDia = mensagemDescontoPrincipal.Valor.ToString("N2").RemovaSimbolos();
			}
			else
			{
				registroDetalhe1.DataLimiteDesconto = mensagemDescontoPrincipal.Data.ToString("ddMMyy");
				registroDetalhe1.ValorDesconto = mensagemDescontoPrincipal.Valor;
			}
		}

		private void PreencherProtesto(BancoBradescoCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
		{
			List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
			var mensagemProtesto = documento.Mensagens.FirstOrDefault(x=> x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
			// Without a protest message the codes become "07" plus DiasProtesto only for
			// Negativar, e.g. 5 days gives "05". Other cases keep the document's instruction
			// codes.
			if(mensagemProtesto == null)
			{
				if(documento.ProtestoNegativacao != TipoProtestoNegativacaoEnum.Negativar) return;
				registroDetalhe1.Instrucao1 = "07";
				registroDetalhe1.Instrucao2 = documento.DiasProtesto.ToString("00");
			}
			else
			{
				// A protest message forces code "06" with its DiasAplicar as two digits.
				registroDetalhe1.Instrucao1 = "06";
				registroDetalhe1.Instrucao2 = mensagemProtesto.DiasAplicar.ToString("00");
			}
		}

		private void PreencherJuros(BancoBradescoCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
		{
			List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
			var mensagemJurosPrincipal = documento.Mensagens.FirstOrDefault(x=> x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
			if(mensagemJurosPrincipal == null) return;
			// Replaces the JurosPorDia value set in ObterRegistroDetalhe1.
			registroDetalhe1.ValorJurosDia = mensagemJurosPrincipal.Valor;
		}

		private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
		{
			// Nothing is written when there is no guarantor or it has no name.
			if (documento.SacadorAvalista?.Nome == null) return;

			var cnpjCpf = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim();
			// The CPF/CNPJ is left-padded to 15 zeros; a missing one becomes fifteen zeros.
			var valorFinal = string.IsNullOrEmpty(cnpjCpf) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
			registroDetalhe1.CpfCnpjSacadorAvalista = valorFinal.RemoverAcentos().RemovaSimbolos();
			registroDetalhe1.NomeSacadorAvalista = documento.SacadorAvalista?.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
		}

		private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
		{
			// Null parts become empty through ?. and concatenation, and only the neighbourhood is
			// trimmed inside the parentheses.
			string enderecoCompletoDoSacado = documento.Sacado?.TipoDeEndereco?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos() +
												" " +
												documento.Sacado?.Endereco?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos() +
												" " +
												documento.Sacado?.NumeroDoEndereco?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos() +
												" - " +
												documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos() +
												" " +
												(documento.Sacado?.BairroDoFavorecido?.EmMaiusculo()?.RemoverAcentos()?.RemovaSimbolos() +
												"").Trim();//o layout do banco Brandesco informa que a concatenação deste campo deve iniciar com o endereço e não com o bairro.
			// With no address type, " RUA A 10 -  CENTRO" becomes "RUA A 10 -  CENTRO".
			enderecoCompletoDoSacado = enderecoCompletoDoSacado.TrimStart();//o layout do banco Brandesco informa que a concatenação deste campo deve iniciar com o endereço e não com o bairro.
			return enderecoCompletoDoSacado;
		}

		private void PreencherMulta(BancoBradescoCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
		{
			const string semMulta = "0";
			const string comMulta = "2";
			List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
			var mensagemMultaPrincipal = documento.Mensagens.FirstOrDefault(x=> x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
			if(mensagemMultaPrincipal == null) return;
			registroDetalhe1.PercentualMulta = mensagemMultaPrincipal.Percentual;
			// Code "2" only for a percentage above zero, else "0".
			registroDetalhe1.CodigoMulta = mensagemMultaPrincipal.Percentual > 0 ? comMulta : semMulta;
		}

		private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
		{
			// Result is "0" + 3-digit carteira + 5-digit agency + 7-digit account + digit:
			// carteira "9", agency "1234-5", account "67890", digit "1" give "00090123400678901".
			var agenciaEncontrada = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
			agenciaEncontrada = agenciaEncontrada.PadLeft(5, '0');
			var carteiraEncontrada = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
			var contaCorrenteEncontrada = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
			var digitoContaCorrenteEncontrada = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();
			// When the document names its own account, the digit is cleared first, so an account
			// without "-" yields no digit here, unlike the type-2 override.
			if (documento.CendenteDifBoleto)
			{
				agenciaEncontrada = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agenciaEncontrada ;
				if(!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
				{
					var conta = documento.ContaCedente.Split('-');
					digitoContaCorrenteEncontrada = string.Empty;
					contaCorrenteEncontrada = conta[0].PadLeft(7, '0');
					
					if (decimal.Compare(conta.Length, decimal.One) > 0)
					{
						digitoContaCorrenteEncontrada = conta[1];
					}
				}
			}
			var identificacaoEmpresaNoBanco = "0" + carteiraEncontrada + agenciaEncontrada + contaCorrenteEncontrada + digitoContaCorrenteEncontrada;
			return identificacaoEmpresaNoBanco;
		}

		private void AdicioneTrailler(List<object> listaDeRegistros)
		{
			var registroTrailler = ObterTrailer();
			listaDeRegistros.Add(registroTrailler);
		}

		private BancoBradescoCob400Trailer ObterTrailer()
		{
			// Built last, so its number equals the total record count including itself.
			var registroTrailler = new BancoBradescoCob400Trailer {SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>() };
			return registroTrailler;
		}

		/// <summary>
		/// Built first in CrieListaDeRegistros, so it gets sequence 1; the generation date is the
		/// current day.
		/// </summary>
		private BancoBradescoCob400Header ObterRegistroHeaderArquivo() => new BancoBradescoCob400Header
			{
				Banco = "237",
				Operacao = ((int) EnumTipoDeArquivo.Remessa).To<int>(),
				LiteralRemessa = "REMESSA",
				LiteralServico = "COBRANCA",
				TipoDeServico = "01",
				Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
				DataGeracao = DateTime.Today,
				NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				NomeDoBanco = "BRADESCO",
				SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
				NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
			};

		private int ObterSequencialRegistroNoArquivo()
		{
			SequencialRegistroArquivo++;
			return SequencialRegistroArquivo;
		}

		private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
		{
			// Maps CNPJ to "2", CPF to "1" and any other type to "0".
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
	}
}
