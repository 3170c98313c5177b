/*
 * Reads a Bradesco CNAB 240 statement file into the inherited ExtratoArquivo. A FileHelpers
 * MultiRecordEngine calls RecordSelector once per line, in file order, to pick the record type.
 * The file header stores the layout version in _versaoLayout, and later entry lines are typed as
 * version 030 or 050 segments from it. After the read, ConvertaListaDeRegistrosEmExtratoArquivo
 * copies header data and turns each segment into an ExtratoTransacao. The version-specific branch
 * it takes depends on the same _versaoLayout, so both steps must run on the same instance, with
 * the read first.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bradesco.Cnab240.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bradesco.Cnab240
{
	public class ExtratoCnab240BradescoLeitorDeArquivo : ExtratoBaseLeitorDeArquivos
	{
		/// <summary>
		/// Holds the version of the file header of the current read on this instance; entry
		/// records are typed from it, which relies on the file header being read before any entry.
		/// </summary>
		private string _versaoLayout;
		private const string Versao030 = "030";
		private const string Versao050 = "050";

		public ExtratoCnab240BradescoLeitorDeArquivo()
		{
			// Selects the Bradesco layout metadata for the base reader.
			LayoutBancario = new ExtratoCnab240BradescoLayout();
		}

		protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
		{
			// Clears the version left from an earlier file, so entries in this file are typed only
			// by this file's own header.
			_versaoLayout = null;
			return new MultiRecordEngine(RecordSelector,
							typeof(ExtratoCnab240BradescoHeaderArquivo),
							typeof(ExtratoCnab240BradescoHeaderLote),
							typeof(ExtratoCnab240BradescoSegmentoEV30),
							typeof(ExtratoCnab240BradescoSegmentoEV50),
							typeof(ExtratoCnab240BradescoTrailerLote),
							typeof(ExtratoCnab240BradescoTrailerArquivo),
							typeof(ExtratoCnab240BradescoErroPosTraller));
		}

		private Type RecordSelector(MultiRecordEngine engine, string recordString)
		{
			// Header and trailer checks run first. Short or empty lines are caught there, before
			// ValidaDetalhes calls Substring at index 13, which would throw on a line shorter than
			// 14 characters.
			if (ValidaHeadersTrailers(recordString, out var type))
				return type;

			if (ValidaDetalhes(recordString, out Type type1))
				return type1;

			// A full-length line that matches no known record stops the whole read with this
			// exception.
			throw new Exception("Layout não identificado ou não suportado pelo sistema");
		}

		private bool ValidaHeadersTrailers(string recordString, out Type type)
		{
			if (SeForHeaderDoArquivo(recordString))
			{
				// Characters 164 to 166 of the file header hold the version. For example, "050"
				// there makes later segment lines, with '3' at index 7 and 'E' at index 13, become
				// SegmentoEV50 records.
				_versaoLayout = recordString.Substring(163, 3).ToString();
				type = typeof(ExtratoCnab240BradescoHeaderArquivo);
				return true;
			}
			if (SeForTrailerDoArquivo(recordString))
			{
				type = typeof(ExtratoCnab240BradescoTrailerArquivo);
				return true;
			}
			if (SeForErroPosTrailerDoArquivo(recordString))
			{
				type = typeof(ExtratoCnab240BradescoErroPosTraller);
				return true;
			}
			type = null;
			return false;
		}

		private bool ValidaDetalhes(string recordString, out Type type1)
		{
			if (SeForHeaderDoLote(recordString))
			{
				type1 = typeof(ExtratoCnab240BradescoHeaderLote);
				return true;
			}
			if (SeForLancamentoV30(recordString))
			{
				type1 = typeof(ExtratoCnab240BradescoSegmentoEV30);
				return true;
			}
			if (SeForLancamentoV50(recordString))
			{
				type1 = typeof(ExtratoCnab240BradescoSegmentoEV50);
				return true;
			}
			if (SeForTrailerDoLote(recordString))
			{
				type1 = typeof(ExtratoCnab240BradescoTrailerLote);
				return true;
			}
			type1 = null;
			return false;
		}

		private static bool SeForHeaderDoArquivo(string recordString)
		{
			return recordString.StartsWith("23700000");
		}

		private static bool SeForTrailerDoArquivo(string recordString)
		{
			return recordString.StartsWith("23799999");
		}

		private static bool SeForErroPosTrailerDoArquivo(string recordString)
		{
			// Any empty line or line under 240 characters becomes the permissive ErroPosTraller
			// record instead of failing the read.
			return recordString.IsEmpty() || recordString?.Length < 240;
		}

		private static bool SeForHeaderDoLote(string recordString)
		{
			// A lot header needs '1' at index 7, 'E' at index 8 and "04" at indexes 9 and 10.
			return recordString.StartsWith("237") && recordString.Substring(7, 1).Equals("1") && recordString.Substring(8, 1).Equals("E") && recordString.Substring(9, 2).Equals("04");
		}

		private bool SeForLancamentoV30(string recordString)
		{
			// This also requires the file header to have set version 030. With any other version,
			// an entry line matches neither segment type and RecordSelector throws.
			return recordString.StartsWith("237") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("E") && Versao030.Equals(_versaoLayout);
		}

		private bool SeForLancamentoV50(string recordString)
		{
			return recordString.StartsWith("237") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("E") && Versao050.Equals(_versaoLayout);
		}

		private static bool SeForTrailerDoLote(string recordString)
		{
			// Lot trailers are identified only by '5' at index 7.
			return recordString.StartsWith("237") && recordString.Substring(7, 1).Equals("5");
		}

		private void PreencheListaDeExtrato(object[] listaDeRegistrosDoArquivoDeExtrato)
		{
			// Only the first file header is used. If there is none, header stays null and each
			// transaction gets a null CnpjExtrato and Convenio.
			var header = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoCnab240BradescoHeaderArquivo)).Cast<ExtratoCnab240BradescoHeaderArquivo>().FirstOrDefault();

			if (header != null)
			{
				ExtratoArquivo.DataDoArquivo = header.DataGeracao;
				// Keeps only the file name, removing any directory path already stored in
				// NomeArquivo.
				ExtratoArquivo.NomeArquivo = Path.GetFileName(ExtratoArquivo.NomeArquivo);
				ExtratoArquivo.Banco = header.Banco;
			}

			// Any version other than 030, including null, goes to the 050 path.
			if (Versao030.Equals(_versaoLayout))
				PreencherTransacaoV30(listaDeRegistrosDoArquivoDeExtrato, header);
			else
				PreencherTransacaoV50(listaDeRegistrosDoArquivoDeExtrato, header);
		}

		private void PreencherTransacaoV30(object[] listaDeRegistrosDoArquivoDeExtrato, ExtratoCnab240BradescoHeaderArquivo header)
		{
			var result = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoCnab240BradescoSegmentoEV30)).Cast<ExtratoCnab240BradescoSegmentoEV30>();

			foreach (var lancamento in result)
			{
				// Version 030 segments have a single date, used as both the entry date and the
				// accounting date.
				var data = lancamento.DataLancamento.ConverteStringParaData("ddMMyyyy");

				var transacao = new ExtratoTransacao
				{
					CnpjExtrato = header?.NumeroInscricao,
					Convenio = header?.Convenio,
					DataLancamento = data,
					DataContabil = data,
					Banco = lancamento.Banco,
					Agencia = lancamento.Agencia,
					Conta = lancamento.Conta,
					TipoInscricao = lancamento.TipoDeInscricao.To<int>(),
					Inscricao = lancamento.NumeroInscricao,
					Documento = lancamento.NumeroDocumento.TrimStart('0').SomenteNumeros(),
					ComplementoDocumento = lancamento.UsoFebraban,
					NumeroLancamento = lancamento.CodigoHistorico,
					TipoOcorrencia = lancamento.CategoriaLancamento,
					Historico = lancamento.DescricaoHistorico,
					Ocorrencia = lancamento.DescricaoHistorico,
					ValorLancamento = lancamento.ValorLancamento,
					TipoLancamento = lancamento.TipoDoLancamento.Equals("D")
						? ExtratoTipoDebitoCreditoEnum.Debito.To<int>()
						: ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
				};

				ExtratoArquivo.ListaExtratoTransacao.Add(transacao);
			}
		}

		private void PreencherTransacaoV50(object[] listaDeRegistrosDoArquivoDeExtrato, ExtratoCnab240BradescoHeaderArquivo header)
		{
			var result = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoCnab240BradescoSegmentoEV50)).Cast<ExtratoCnab240BradescoSegmentoEV50>();

			foreach (var lancamento in result)
			{
				var dataLancamentoContabil = lancamento.DataContabil.ConverteStringParaData();
				var dataLancamento = lancamento.DataLancamento.ConverteStringParaData("ddMMyyyy");

				// When the accounting date converts to DateTime.MinValue, the entry date is used
				// in its place.
				dataLancamentoContabil = dataLancamentoContabil == DateTime.MinValue ? dataLancamento : dataLancamentoContabil;

				var transacao = new ExtratoTransacao
				{
					CnpjExtrato = header?.NumeroInscricao,
					Convenio = header?.Convenio,
					DataLancamento = dataLancamento,
					DataContabil = dataLancamentoContabil,
					Banco = lancamento.Banco,
					Agencia = lancamento.Agencia,
					Conta = lancamento.Conta,
					TipoInscricao = lancamento.TipoDeInscricao.To<int>(),
					Inscricao = lancamento.NumeroInscricao,
					Documento = lancamento.NumeroDocumento.SomenteNumeros(),
					ComplementoDocumento = ObterComplemento(lancamento),
					NumeroLancamento = lancamento.CodigoHistorico,
					TipoOcorrencia = lancamento.CategoriaLancamento,
					Historico = lancamento.DescricaoHistorico,
					Ocorrencia = lancamento.DescricaoHistorico,
					ValorLancamento = lancamento.ValorLancamento
				};

				// The debit or credit type is set after the object is built, because a simulated
				// entry also needs TipoOperacaoVemDoArquivo set.
				PreencherTipoLancamento(transacao, lancamento);

				ExtratoArquivo.ListaExtratoTransacao.Add(transacao);
			}
		}

		private void PreencherTipoLancamento(ExtratoTransacao transacao, ExtratoCnab240BradescoSegmentoEV50 lancamento)
		{
			// A blank or all-space type is recorded as not informed.
			if (string.IsNullOrEmpty(lancamento.TipoLancamento.Trim()))
			{
				transacao.TipoLancamento = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
			}
			else if (lancamento.TipoLancamentoRealSimulado == "1")
			{
				// An entry whose TipoLancamentoRealSimulado is "1" is not informed, whatever its D
				// or C value, and is flagged with TipoOperacaoVemDoArquivo.
				transacao.TipoLancamento = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
				transacao.TipoOperacaoVemDoArquivo = true;
			}
			else
				transacao.TipoLancamento = lancamento.TipoLancamento.Equals("D")
						? ExtratoTipoDebitoCreditoEnum.Debito.To<int>()
						: ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
		}

		private static string ObterComplemento(ExtratoCnab240BradescoSegmentoEV50 lancamento)
		{
			// If Complemento has nothing left after spaces are removed and leading zeros are
			// trimmed, SegundaLinhaExtrato is used instead. For example, "0000" falls back to the
			// second line, while "0012" is returned as the raw, untrimmed Complemento.
			return string.IsNullOrEmpty(lancamento.Complemento.RemovaEspacos().TrimStart('0')) ? lancamento.SegundaLinhaExtrato : lancamento.Complemento;
		}

		protected override ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato)
		{
			// Fills the inherited ExtratoArquivo and returns that same instance rather than a new
			// one.
			PreencheListaDeExtrato(listaDeRegistrosDoArquivoDeExtrato);

			return ExtratoArquivo;
		}
	}
}
