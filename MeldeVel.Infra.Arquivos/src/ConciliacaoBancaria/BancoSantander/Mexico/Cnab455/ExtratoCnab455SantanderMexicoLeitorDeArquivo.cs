/*
 * Reads a Santander Mexico statement as fixed-width lines and turns each movement line into an
 * ExtratoTransacao on the inherited ExtratoArquivo. The engine's selector maps each line to the
 * detail record type by the sign character at index 72, and it rejects any other line.
 * ConvertaListaDeRegistrosEmExtratoArquivo then sets file-level fields from the first detail and
 * appends one transaction per detail, in file order.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoSantander.Mexico.Cnab455
{
	using FileHelpers;
    using global::MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoSantander.Mexico.Cnab455.Registros;
    using global::MeldeVel.Infra.Tipos.Extensoes;
    using System;
	using System.Linq;

	public class ExtratoCnab455SantanderMexicoLeitorDeArquivo
		: ExtratoBaseLeitorDeArquivos
	{
        public ExtratoCnab455SantanderMexicoLeitorDeArquivo()
        {
            this.LayoutBancario = new ExtratoCnab455SantanderMexicoLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
		{
			return new MultiRecordEngine(
				new FileHelpers.RecordTypeSelector(this.RecordSelector),
						typeof(ExtratoCnab455SantanderMexicoHeader),
						typeof(ExtratoCnab455SantanderMexicoRegistro1)
				);
		}

		/// <summary>
		/// FileHelpers calls this for each line. A line without "+" or "-" at index 72 stops the
		/// read with an exception, so this selector never returns the header type registered above.
		/// </summary>
		private Type RecordSelector(MultiRecordEngine engine, string recordString)
		{
			if (ValidaDetalhes(recordString, out Type type1))
				return type1;

			throw new Exception(
				"Layout não identificado ou não suportado pelo sistema");
		}

		private static bool ValidaDetalhes(
			string recordString,
			out Type type1)
		{
			if (SeForLancamento(recordString))
			{
				type1 = typeof(ExtratoCnab455SantanderMexicoRegistro1);
				return true;
			}

			type1 = null;
			return false;
		}

        /// <summary>
        /// Index 72 is the Sinal field, because 16 account + 8 date + 4 time + 4 branch + 40
        /// description characters come before it. A line shorter than 73 characters makes Substring
        /// throw.
        /// </summary>
        private static bool SeForLancamento(string recordString)
			=> recordString.Substring(72,1).Equals("-") ||  recordString.Substring(72, 1).Equals("+");

		private void PreencheListaDeExtrato(object[] listaDeRegistrosDoArquivoDeExtrato)
		{
			var transacoes = listaDeRegistrosDoArquivoDeExtrato
					.Where(c => c.GetType() == typeof(ExtratoCnab455SantanderMexicoRegistro1)
					).Cast<ExtratoCnab455SantanderMexicoRegistro1>();

            // If there are no detail lines, DataDoArquivo keeps whatever value it already had.
            var primeiraTransacao = transacoes.FirstOrDefault();
            if (primeiraTransacao != null)
                base.ExtratoArquivo.DataDoArquivo = primeiraTransacao.DataDoMovimento.ConverteStringParaData("ddMMyyyy");
            // Keeps only the file name and drops any directory part.
            base.ExtratoArquivo.NomeArquivo = System.IO.Path.GetFileName(base.ExtratoArquivo.NomeArquivo);
            base.ExtratoArquivo.Banco = "0003";

			foreach (var item in transacoes)
			{
                var data = item.DataDoMovimento.ConverteStringParaData("ddMMyyyy");
                // Only "-" marks a debit; any other sign, such as "+", is taken as a credit.
                var tipoLancamento = item.Sinal.Contains("-") ? ExtratoTipoDebitoCreditoEnum.Debito.To<int>() : ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
    

                // TipoOcorrencia reuses the layout's category keys ("001" for debit, "002" for
                // credit). TipoOperacaoVemDoArquivo is always true, because an int's text is never
                // empty.
                ExtratoTransacao extratoTransacao = new ExtratoTransacao()
				{
					DataLancamento = data,
					DataContabil = data,
					Banco = "0003",
					Conta = item.NumeroDaConta.Trim(),
					TipoInscricao = MeldeVel.Infra.Arquivos.Bancos.EnumTipoDeInscricaoGenerico.Outros.To<int>(),
					Inscricao = string.Empty,
					Documento = item.Filial,
					TipoLancamento = tipoLancamento,
					TipoOperacaoVemDoArquivo = string.IsNullOrEmpty(tipoLancamento.ToString())  ? false : true,
                    NumeroLancamento = item.Referencia.SomenteNumeros(),
					Historico = item.Descricao,
					TipoOcorrencia = tipoLancamento == ExtratoTipoDebitoCreditoEnum.Credito.To<int>() ? "002" : "001",
					Ocorrencia = item.Referencia.SomenteNumeros(),
					ValorLancamento = item.Quantia,
					BancoOrigem = item.NomeDoBancoParticipante,
					ContaOrigem = item.ContaDoPedido,
					SaldoInicial = item.Saldo,
					ComplementoDocumento = item.Conceito,
					Pais = "MX",

                };

				base.ExtratoArquivo.ListaExtratoTransacao.Add(extratoTransacao);
			}
		}

		protected override ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato)
		{
			this.PreencheListaDeExtrato(listaDeRegistrosDoArquivoDeExtrato);
			return this.ExtratoArquivo;
		}

	}
}
