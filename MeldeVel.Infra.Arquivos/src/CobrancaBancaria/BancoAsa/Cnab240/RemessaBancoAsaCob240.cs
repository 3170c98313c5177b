/*
 * Builds a CNAB 240 billing remittance file for bank code 594 as an ordered list of FileHelpers
 * record objects. The base class asks for the engine and the record list. The list holds a file
 * header, one batch header, and for each billing document a P and a Q segment. When the action is
 * "01", each document can also get R, S3, Y3 and Y52 segments. A batch trailer and a file trailer
 * close the list. Three instance counters are shared by all builders: the record sequence, the
 * batch number and the batch record count. The trailers read both the finished list and the batch
 * count, so they must be built last.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240
{
	public class RemessaBancoAsaCob240 : BaseGerarArquivoRemessaCobranca
	{
		#region Const.

        /// <summary>
        /// Action code for title entry. Only this action gets the optional segments, and it is also
        /// sent as the batch service type.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";
        /// <summary>
        /// Discount code thresholds. Code 1 goes in the P segment, and codes 2 and 3 go in the R
        /// segment.
        /// </summary>
        private const int ValorUm = 1;
        private const int ValorDois = 2;

        #endregion Const.

        #region Local Declaration.

		/// <summary>
		/// Incremented once per P, Q, R, S3, Y3 or Y52 record actually built. Each value becomes
		/// that record's SequencialRegistroLote. Two documents with only P and Q get 1, 2, 3 and 4.
		/// </summary>
		private int SequencialRegistroArquivo { get; set; }
		/// <summary>
		/// Last batch number handed out. On a new instance, the first call to ObterLoteDeServico
		/// returns 1.
		/// </summary>
		private int LoteDeRegistro { get; set; }
		/// <summary>
		/// Counts every record inside the batch, including the batch header and the batch trailer.
		/// Two documents with only P and Q give 1 + 4 + 1 = 6.
		/// </summary>
		private int TotalRegistroLote { get; set; }

		#endregion Local Declaration.

		#region Construtores

        public RemessaBancoAsaCob240()
        {
            LayoutBancario = new BancoAsaCob240Layout();
        }

		#endregion Construtores

		#region Override Protected Methods

		/// <summary>
		/// The engine writes each object in the list using the layout of its runtime type, so the
		/// list order is the file order.
		/// </summary>
		protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
		{
			return new MultiRecordEngine(
				typeof(BancoAsaCob240Header),
				typeof(BancoAsaCob240HeaderLote),
				typeof(BancoAsaCob240SegmentoP),
				typeof(BancoAsaCob240SegmentoQ),
				typeof(BancoAsaCob240SegmentoR),
				typeof(BancoAsaCob240SegmentoS3),
				typeof(BancoAsaCob240SegmentoY1),
				typeof(BancoAsaCob240SegmentoY3),
				typeof(BancoAsaCob240SegmentoY52),
				typeof(BancoAsaCob240SegmentoY53),
				typeof(BancoAsaCob240TrailerLote),
				typeof(BancoAsaCob240Trailer));
		}

		/// <summary>
		/// Order matters: the trailers are computed from the records already in the list.
		/// </summary>
		protected override IEnumerable CrieListaDeRegistros()
		{
			var listaDeRegistros = new List<object>();

			AdicioneHeader(listaDeRegistros);
			AdicioneRegistros(listaDeRegistros);
			AdicioneTrailler(listaDeRegistros);

			return listaDeRegistros;
		}

		#endregion Override Protected Methods

		#region Private Methods

		private void AdicioneHeader(List<object> listaDeRegistros)
		{
			var headerDoArquivo = ObterRegistroHeaderArquivo();
			listaDeRegistros.Add(headerDoArquivo);
		}

		/// <summary>
		/// A single batch is opened, and every document in the account goes into it, in enumeration
		/// order.
		/// </summary>
		private void AdicioneRegistros(List<object> listaDeRegistros)
        {
			var headerLote = ObterHeaderLote();
			listaDeRegistros.Add(headerLote);

			foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
			{
				var segmentoP = ObterSegmentoP(documento, headerLote.LoteDeServico);
				segmentoP.LoteDeServico = headerLote.LoteDeServico;
				listaDeRegistros.Add(segmentoP);

				var segmentoQ = ObterSegmentoQ(documento, headerLote.LoteDeServico);
				segmentoQ.LoteDeServico = headerLote.LoteDeServico;
				listaDeRegistros.Add(segmentoQ);

				// Other actions, such as changes, send only P and Q for each document.
				if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo)
				    continue;

				// Each optional builder returns null when it has nothing to send. In that case it
				// has not touched the sequence or the batch count, so no numbers are skipped.
				var segmentoR = ObterSegmentoR(documento, headerLote.LoteDeServico);
				if (segmentoR != null)
				{
					listaDeRegistros.Add(segmentoR);
				}

				var segmentoS3 = ObterSegmentoS3(documento, headerLote.LoteDeServico);
				if (segmentoS3 != null)
				{
					listaDeRegistros.Add(segmentoS3);
				}

				var segmentoY3 = ObterSegmentoY3(documento, headerLote.LoteDeServico);
				if (segmentoY3 != null)
				{
					listaDeRegistros.Add(segmentoY3);
				}

				var segmentoY52 = ObterSegmentoY52(documento, headerLote.LoteDeServico);
				if (segmentoY52 != null)
				{
					listaDeRegistros.Add(segmentoY52);
				}
            }
        }

		/// <summary>
		/// Returns null when the document has no fine, interest, protest or "other" message aimed
		/// at the remittance. Demonstrativo lines alone never create this segment.
		/// </summary>
		private BancoAsaCob240SegmentoS3 ObterSegmentoS3(DocumentoCobranca documento, string loteServico)
		{
			var tiposDeMensagens = new List<TipoMensagemEnum>
			{
				TipoMensagemEnum.Multa,
				TipoMensagemEnum.Juros,
				TipoMensagemEnum.Protesto,
				TipoMensagemEnum.Outras
			};

			var destinoMensagenm = new List<DestinoMensagenEnum>
			{
				DestinoMensagenEnum.BoletoERemessa,
				DestinoMensagenEnum.Remessa
			};

			var mensagem = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

			// The counters are incremented only after the null check, so a skipped segment
			// consumes no sequence number.
			if (mensagem.Count() == 0)
				return null;

			TotalRegistroLote++;
			var segmentoS3 = new BancoAsaCob240SegmentoS3
			{
				Banco = ContaCorrenteCobranca.Banco,
				LoteDeServico = loteServico,
				CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
				SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
				TipoImpressao = "3"
			};

			// Splits the demonstrative text on newlines and '|'. Each non-empty line is added as
			// an "Other" message unless the uppercase text of an existing message already contains
			// it. This avoids repeating, for example, a fine line already present.
			if (!string.IsNullOrEmpty(documento.Demonstrativo.Trim()))
			{
				var m = documento.Demonstrativo.Replace("\n", "|").Split('|');

				for (int i = 0; i < m.Length; i++)
				{
					var mensagemStr = m[i].Trim().EmMaiusculo();
					if (string.IsNullOrEmpty(mensagemStr))
						continue;

					mensagemStr = mensagemStr.Replace("\r", "").Replace("\n", "");
					IMensagem item = mensagem.FirstOrDefault(x => x.Descricao.EmMaiusculo().Contains(mensagemStr));
					if (item == null)
					{
						mensagem.Add(new Mensagem { Descricao = mensagemStr, DestinoEnum = DestinoMensagenEnum.BoletoERemessa, TipoEnum = TipoMensagemEnum.Outras });
					}
				}
			}

			// Only the first six messages are written, into fields Mensagem5 to Mensagem10. They
			// are located by name through reflection. If the record type has no field with a given
			// name, the null-conditional SetValue skips it.
			for (int i = 0; i < mensagem.Count; i++)
			{
				if (i > 5)
					continue;

				// Accents and HTML tags are removed and the text is uppercased before
				// abbreviation. This lets the uppercase patterns in AjustarMensagemJurosOuMulta
				// match.
				var mensagemStr = mensagem[i].Descricao.RemoverAcentos().EmMaiusculo().RemoverTagHtml();
				mensagemStr = AjustarMensagemJurosOuMulta(mensagemStr);

				var fieldName = $"Mensagem{i + 5}";
				FieldInfo fieldInfo = segmentoS3.GetType().GetField(fieldName);
				fieldInfo?.SetValue(segmentoS3, mensagemStr);
			}

			return segmentoS3;
		}

		/// <summary>
		/// Shortens common phrases so the messages take less space. "COBRAR JUROS DE R$ 1,00 AO
		/// DIA" becomes "COBR. JUROS R$1,00 DIA". The double-space replacement runs once, so three
		/// spaces become two.
		/// </summary>
		private string AjustarMensagemJurosOuMulta(string mensagemStr)
		{
			var m = mensagemStr
				.Replace("COBRAR","COBR.")
				.Replace("JUROS DE", "JUROS")
				.Replace("MULTA DE", "MULTA")
				.Replace("VENCIMENTO", "VENCTO")
				.Replace("R$ ","R$")
				.Replace("  ", " ")
				.Replace("AO MES", "MES")
				.Replace("AO DIA", "DIA");

			return m;
		}

		/// <summary>
		/// Carries up to two invoices, taken by Ordem 1 and 2. Invoices with any other Ordem are
		/// ignored, and an invoice with an empty number leaves its slot blank.
		/// </summary>
		private BancoAsaCob240SegmentoY52 ObterSegmentoY52(DocumentoCobranca documento, string loteServico)
		{
			if (!documento.NotasFiscais.Any())
				return null;

			TotalRegistroLote++;
			var notaFiscal1 = documento.NotasFiscais.FirstOrDefault(n=>n.Ordem == 1);
			var notaFiscal2 = documento.NotasFiscais.FirstOrDefault(n => n.Ordem == 2);
			var segmentoY52 = new BancoAsaCob240SegmentoY52
			{
				Banco = ContaCorrenteCobranca.Banco,
				LoteDeServico = loteServico,
				CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
				CodigoRegistroOpcional = "52",
				SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>()
			};

			if (!string.IsNullOrEmpty(notaFiscal1?.Numero))
			{
				segmentoY52.NotaFiscal1 = notaFiscal1.Numero;
				segmentoY52.DataNotaFiscal1 = notaFiscal1.DataEmissao.ToString("ddMMyyyy");
				segmentoY52.ChaveNotaFiscal1 = notaFiscal1.Chave;
			}

			if (string.IsNullOrEmpty(notaFiscal2?.Numero))
				return segmentoY52;

			segmentoY52.NotaFiscal2 = notaFiscal2.Numero;
			segmentoY52.DataNotaFiscal2 = notaFiscal2.DataEmissao.ToString("ddMMyyyy");
			segmentoY52.ChaveNotaFiscal2 = notaFiscal2.Chave;

			return segmentoY52;
		}

		/// <summary>
		/// Sent only when the bank emails the slip and the payer has an email address.
		/// </summary>
		private BancoAsaCob240SegmentoY3 ObterSegmentoY3(DocumentoCobranca documento, string loteServico)
		{
			if (!documento.BancoEnviaBoletoPorEmail)
				return null;

			if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail))
				return null;

			TotalRegistroLote++;
			var segmentoY3 = new BancoAsaCob240SegmentoY3
			{
				Banco = ContaCorrenteCobranca.Banco,
				LoteDeServico = loteServico,
				CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
				CodigoRegistroOpcional = "03",
				SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
				Email = documento.Sacado.EnderecoDeEmail
			};

			return segmentoY3;
		}

		/// <summary>
		/// Builds the optional record with the second and third discounts and the fine. It
		/// considers only Multa and Desconto messages aimed at the remittance.
		/// </summary>
		private BancoAsaCob240SegmentoR ObterSegmentoR(DocumentoCobranca documento, string loteServico)
		{
			var tiposDeMensagens = new List<TipoMensagemEnum>
			{
				TipoMensagemEnum.Multa,
				TipoMensagemEnum.Desconto
			};
			var destinoMensagenm = new List<DestinoMensagenEnum>
			{
				DestinoMensagenEnum.BoletoERemessa,
				DestinoMensagenEnum.Remessa
			};
			var mensagem = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

			if (mensagem.Count() == 0)
				return null;

			// Code 1 discounts are left out here because PreencherDesconto1 puts them in the P
			// segment.
			var descontos = mensagem.Where(x=> x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > ValorUm).OrderBy(x=> x.Codigo).ToList();
			var multa = mensagem.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);

			if (!descontos.Any() && multa?.Valor == 0)
				return null;

            TotalRegistroLote++;
            var segmentoR = new BancoAsaCob240SegmentoR
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                AcaoRemessa = ContaCorrenteCobranca.AcaoRemessa
            };

            // Only codes 2 and 3 are mapped. Discounts with higher codes are filtered in but never
            // written.
            var desconto2 = descontos.FirstOrDefault(x => x.Codigo == ValorDois);
            if (desconto2?.Codigo > 0)
            {
                segmentoR.ValorDesconto2 = desconto2.Valor;
                segmentoR.DataDesconto2 = desconto2.Data.ToString("ddMMyyyy");
            }

			var desconto3 = descontos.FirstOrDefault(x => x.Codigo == 3);
            if (desconto3?.Codigo > 0)
            {
                segmentoR.ValorDesconto3 = desconto3.Valor;
                segmentoR.DataDesconto3 = desconto3.Data.ToString("ddMMyyyy");
            }

            // The fine fields stay empty unless the fine has a positive value.
            if (!(multa?.Valor > 0))
				return segmentoR;

            segmentoR.CodigoMulta = multa.CodigoInstrucao;
            segmentoR.DataMulta = multa.Data.ToString("ddMMyyyy");

            // When the instruction code equals the numeric value of TipoMultaEnum.Percentual, the
            // percentage is sent; otherwise the amount is sent. The value is formatted with two
            // decimals, stripped of symbols and left-padded to 15 characters, so 2.5 is sent as
            // 000000000000250.
            var valorMulta = multa.CodigoInstrucao == TipoMultaEnum.Percentual.To<int>().ToString() ? multa.Percentual : multa.Valor;
            segmentoR.ValorMulta = valorMulta.ToString("N2").RemovaSimbolos().PadLeft(15, '0');

            return segmentoR;
		}

		/// <summary>
		/// Agency and account keep only the part before the first '-', and their check digits come
		/// from separate fields. Each call takes a new batch number and counts itself in
		/// TotalRegistroLote.
		/// </summary>
		private BancoAsaCob240HeaderLote ObterHeaderLote()
		{
            var headerLote = new BancoAsaCob240HeaderLote
			{
				Banco = ContaCorrenteCobranca.Banco,
				Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
				AgenciaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
				Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
				ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
				DataGeracao = DateTime.Now.Date,
				LayoutLote = "030",
				TipoOperacao = "R",
                TipoServico = AcaoRemessaEntradaTitulo,
				LoteDeServico = ObterLoteDeServico().ToString(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                NumeroRemessa = ContaCorrenteCobranca.NumeroRemessa.To<string>()
            };

            TotalRegistroLote++;
			// A carteira code containing "C" switches to layout version 045 and sends the
			// agreement code. Any other code keeps 030 and sends no agreement code.
			if (!ContaCorrenteCobranca.Carteira.Codigo.Contains("C"))
				return headerLote;

            headerLote.LayoutLote = "045";
            headerLote.CodigoConvenio = ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos().RemovaEspacos();

			return headerLote;
		}

		/// <summary>
		/// Base record for each title. It is always emitted first for a document, so it takes the
		/// lower sequence number of the P/Q pair.
		/// </summary>
		private BancoAsaCob240SegmentoP ObterSegmentoP(DocumentoCobranca documento, string codigoDoLote)
		{
			TotalRegistroLote++;
			// The title value is sent in full, and the rebate is sent on its own.
			// The batch trailer total sums these title values.
			var vlrCobrado = documento.ValorDocumento;

			var segmentoP = new BancoAsaCob240SegmentoP
			{
				NossoNumeroComDigito = documento.NossoNumero.RemoverAcentos().RemovaSimbolos(),
				Banco = "594",
				Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-').First(),
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-').First(),
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                DataVencimento = documento.DataVencimento.To<DateTime>(),
                Aceito = documento.Aceito,
                AcaoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                NumeroDocumento = documento.NumeroDocumento,
                SeuNumero = documento.NumeroControle,
                DataEmissao = documento.DataDocumento.To<DateTime>(),
                ValorDoTitulo = vlrCobrado.ArredondaPara2Decimal(),
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                EspecieTitulo = documento.TipoDocumento,
                LoteDeServico = codigoDoLote,
                ValorAbatimento = documento.ValorAbatimento
            };

            // These helpers only add fields. Their order does not matter because each writes
            // different properties.
            PreencherDesconto1(documento, segmentoP);
            PreencherJuros(documento, segmentoP);
            PreencherProtesto(documento, segmentoP);

			// The collecting agency is sent only when the document's assignor differs from the one
			// on the slip.
			if (!documento.CendenteDifBoleto)
	            return segmentoP;

            segmentoP.AgenciaCobranca = documento.AgenciaCedente.RemovaSimbolos();

			return segmentoP;
		}

		/// <summary>
		/// Also fills the write-off/return instruction, but only when its code is positive. Only
		/// the first code 1 discount aimed at the remittance is used.
		/// </summary>
		private static void PreencherDesconto1(DocumentoCobranca documento, BancoAsaCob240SegmentoP segmentoP)
		{
			var destinoMensagenm = new List<DestinoMensagenEnum>
			{
				DestinoMensagenEnum.BoletoERemessa,
				DestinoMensagenEnum.Remessa
			};

            if (documento.CodigoBaixaDevolucao > 0)
			{
				segmentoP.CodigoBaixaDevolucao = documento.CodigoBaixaDevolucao.ToString();
                segmentoP.DiasParaBaixaDevolucao = documento.DiasParaBaixaDevolucao.ToString();
			}

            var desconto = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(d.DestinoEnum) && d.Codigo == 1);
			if (desconto == null)
				return;

            segmentoP.DataDesconto1 = desconto.Data.ToString("ddMMyyyy");
            segmentoP.ValorDesconto1 = desconto.Valor;
		}

		/// <summary>
		/// The first interest message aimed at the remittance wins, and any later ones are ignored.
		/// </summary>
		private static void PreencherJuros(DocumentoCobranca documento, BancoAsaCob240SegmentoP segmentoP)
		{
			var juros = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Juros && (d.DestinoEnum == DestinoMensagenEnum.Remessa || d.DestinoEnum == DestinoMensagenEnum.BoletoERemessa));
			if (juros == null)
				return;

            segmentoP.DataJuros = juros.Data.ToString("ddMMyyyy");
            segmentoP.JurosDia = juros.Valor;
        }

		/// <summary>
		/// Credit negativation takes precedence. It sends code "7" with the document's own day
		/// count, and any protest message is ignored.
		/// </summary>
		private static void PreencherProtesto(DocumentoCobranca documento, BancoAsaCob240SegmentoP segmentoP)
		{
			var destinoMensagenm = new List<DestinoMensagenEnum>
			{
				DestinoMensagenEnum.BoletoERemessa,
				DestinoMensagenEnum.Remessa
			};
			var protesto = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(d.DestinoEnum));

			if(documento.ProtestoNegativacao == TipoProtestoNegativacaoEnum.Negativar)
			{
				segmentoP.CodigoProtesto = "7";
				segmentoP.DiasProtesto = documento.DiasProtesto.To<string>();
				return;
			}

			if (protesto == null)
				return;

            segmentoP.CodigoProtesto = protesto.CodigoInstrucao;
            segmentoP.DiasProtesto = protesto.DiasAplicar.To<string>();
        }

		/// <summary>
		/// Payer and guarantor data. The text fields are uppercased and stripped of accents and
		/// symbols.
		/// </summary>
		private BancoAsaCob240SegmentoQ ObterSegmentoQ(DocumentoCobranca documento, string codigoDoLote)
		{
			TotalRegistroLote++;
			var segmentoQ = new BancoAsaCob240SegmentoQ
			{
				Banco = "594",
				TipoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
				InscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
				NomeDoSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				EnderecoDoSacado = ObterEnderecoCompletoSacado(documento),
				BairroSacado = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				CepSacado = documento.Sacado.Cep.RemovaSimbolos(),
				CidadeSacado = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				UfSacado = documento.Sacado.Uf.EmMaiusculo(),
                AcaoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                TipoInscricaoSacador = ObterTipoDeInscricaoSacador(documento),
                InscricaoSacador = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos(),
                NomeDoSacador = documento.SacadorAvalista.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                LoteDeServico = codigoDoLote
            };

            return segmentoQ;
		}

		/// <summary>
		/// String.Concat treats null parts as empty, but the separators are always kept. For
		/// example, type "RUA", street "A", number "10" and no complement give "RUA A, 10 - ",
		/// which trims to "RUA A, 10 -".
		/// </summary>
		private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
		{
			var enderecoCompleto = new[]
			{
				documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				" ",
				documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				", ",
				documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
				" - ",
				documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
			}.Aggregate(string.Concat);

			var enderecoCompletoLimpo = enderecoCompleto.Trim();

			enderecoCompletoLimpo = enderecoCompletoLimpo.TrimStart();

			return enderecoCompletoLimpo;
		}

		/// <summary>
		/// Without a guarantor CPF/CNPJ, the inscription type is sent blank rather than coded.
		/// </summary>
		private string ObterTipoDeInscricaoSacador(DocumentoCobranca documento)
		{
			return string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf?.Trim())
				? ""
				: ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao);
		}

		private int ObterLoteDeServico()
		{
			return ++LoteDeRegistro;
		}

		/// <summary>
		/// The batch trailer must be added before the file trailer is built, so that it is counted
		/// in the file record total.
		/// </summary>
		private void AdicioneTrailler(List<object> listaDeRegistros)
		{
			var segmentoYTrailler = ObterTrailerDoLote(listaDeRegistros);
			listaDeRegistros.Add(segmentoYTrailler);

			var trailler = ObterTrailer(listaDeRegistros);
			listaDeRegistros.Add(trailler);
		}

		/// <summary>
		/// The record total is the list count plus one, because the file trailer is included in it.
		/// For header, batch header, four segments and batch trailer, that is 7 + 1 = 8.
		/// </summary>
		private BancoAsaCob240Trailer ObterTrailer(List<object> listaDeRegistros)
		{
			var headersLote = listaDeRegistros.Where(x => x.GetType() == typeof(BancoAsaCob240HeaderLote)).Cast<BancoAsaCob240HeaderLote>().Count();
			var trailler = new BancoAsaCob240Trailer
			{
				Banco = "594",
				QuantidadeLote = headersLote.To<string>(),
				QuantidadeRegistro = (listaDeRegistros.Count + 1).To<string>()
			};

			return trailler;
		}

		/// <summary>
		/// Counts itself in TotalRegistroLote before the value is read. The title count and total
		/// include P segments only, and the total sums their two-decimal rounded values.
		/// </summary>
		private BancoAsaCob240TrailerLote ObterTrailerDoLote(List<object> listaDeRegistros)
		{
			TotalRegistroLote++;
			var headerLote = listaDeRegistros.FirstOrDefault(x => x.GetType() == typeof(BancoAsaCob240HeaderLote));
			var cont = listaDeRegistros.Count(x => x.GetType() == typeof(BancoAsaCob240SegmentoP));
			var segmentos = listaDeRegistros.Where(x => x.GetType() == typeof(BancoAsaCob240SegmentoP)).Cast<BancoAsaCob240SegmentoP>();
			var vlrTotal = segmentos.Sum(x => x.ValorDoTitulo);

			var tipoTrailler = new BancoAsaCob240TrailerLote
			{
				Banco = "594",
				LoteDeServico = (headerLote as BancoAsaCob240HeaderLote)?.LoteDeServico,
				QuantidadeRegistroLote = TotalRegistroLote.ToString(),
				QuantidadeTituloCobrancaSimples = cont.ToString(),
				ValorTituloCobrancaSimples = vlrTotal
			};

			return tipoTrailler;
		}

        /// <summary>
        /// The company name comes first from the first document's custom field whose name matches
        /// CampoNomeCedenteRemessa, compared in uppercase. If no document or no such field exists,
        /// the assignor's name is used.
        /// </summary>
        private BancoAsaCob240Header ObterRegistroHeaderArquivo()
        {
            var docCobranca = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault();

            var campo = docCobranca?.MeusCampos.FirstOrDefault(x => x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa
                                                                    .EmMaiusculo())?.Valor?.ToString().EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            if (campo == null)
                campo = ContaCorrenteCobranca.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            var headerDoArquivo = new BancoAsaCob240Header
            {
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Banco = "594",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-').First(),
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-').First(),
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                CodigoRemessaRetorno = Arquivos.EnumTipoDeArquivo.Remessa.To<int>(),
                DataGeracao = DateTime.Today,
                HoraGeracao = DateTime.Now.ToString("HHmmss"),
                NomeDaEmpresa = campo,
                NomeDoBanco = "ASA SOCIEDADE DE CRÉDITO DIRETO S.A.",
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                LayoutArquivo = "040"
            };

            return headerDoArquivo;
        }

        /// <summary>
        /// Pre-increment: the first record numbered gets 1.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
		{
			return ++SequencialRegistroArquivo;
		}

		/// <summary>
		/// Maps the generic inscription type to the file code: CPF is 1, CNPJ is 2, Outros is 9,
		/// and any other value is 0.
		/// </summary>
		private string ObterTipoDeInscricao(Bancos.EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case Bancos.EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";

                case Bancos.EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";

				case Bancos.EnumTipoDeInscricaoGenerico.Outros:
					return "9";

				default:
                    return "0";
            }
        }

		#endregion Private Methods
	}
}
