/*
 * Writes an outgoing MT101 payment file for the payments on ContaCorrente as plain text lines
 * rather than FileHelpers records. CorrigirArquivosQuandoNecessario gathers the lines through
 * AdicionaRegistroMT101, which keeps only supported modalities, emits one header block taken from
 * the first payment, one body block per payment in modality/type groups, and a closing "}". The
 * text then overwrites the whole file. CrieListaDeRegistros returns an empty list, so the content
 * comes from that rewrite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork.Registros.Remessa;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork
{
    public class RemessaBeldeLorNovaYork : BaseGeradorDeArquivoDeRemessa
    {
        public RemessaBeldeLorNovaYork()
        {
            this.LayoutBancario = new BeldeLorNovaYorkLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                typeof(RegistroHeaderMT101),
                typeof(RegistroLinhaMT101));
        }

        /// <summary>
        /// Returns an empty list because the records are produced as text in
        /// CorrigirArquivosQuandoNecessario.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            return new List<object>();
        }

        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            var listaDeRegistros = new List<object>();
            this.AdicionaRegistros(listaDeRegistros);

            // Passing false overwrites the file. ASCII encoding turns non-ASCII characters into
            // '?', which is why names and addresses pass through RemoverAcentos first.
            using (StreamWriter fileStreamWriter = new StreamWriter(caminhoENomeDoArquivo, false, Encoding.ASCII))
            {
                // Every item is a string, so WriteLine writes each one as a full line.
                listaDeRegistros.ForEach(registro => fileStreamWriter.WriteLine(registro));
            }
        }

        private void AdicionaRegistros(List<object> listaDeRegistros)
        {
            this.AdicionaRegistroMT101(listaDeRegistros);
        }
        private void AdicionaRegistroMT101(List<object> listaDeRegistros)
        {
            var tiposTransacoesSuportadas = new[]
            {
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
            };
            var transacoesParaEnviar = this.FiltrarModalidadeDeTransacoesDePagamento(tiposTransacoesSuportadas);
            // With no supported payment nothing is added, and the file is rewritten empty.
            if (!transacoesParaEnviar.Any()) return;

            // GroupBy keeps groups in order of first appearance and items in their original order.
            // For payments TedCip A, TedStr B, TedCip C, the output order is A, C, B. Grouping
            // only reorders the bodies and adds no per-group header.
            var grupoDeTransacoesPorTipo =
                transacoesParaEnviar.GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento
                }).ToList();
            // The header comes from the first filtered payment only, so its date applies to the
            // whole file.
            listaDeRegistros.AddRange(this.ObterCabecalhoMT(transacoesParaEnviar.FirstOrDefault()));
            foreach (var grupo in grupoDeTransacoesPorTipo)
            {
                foreach (var transacaoDePagamento in grupo.ToList())
                {
                    listaDeRegistros.AddRange(this.ObtemCorpoMT(transacaoDePagamento));
                }
            }
            // The closing brace follows the last body and ends the block.
            listaDeRegistros.Add("}");
        }

        private List<string> ObterCabecalhoMT(TransacaoDePagamento transacaoDePagamento)
        {
            // An unset payment date (DateTime.MinValue) falls back to the due date. The date is
            // then written as yyMMdd in tag 30.
            var dataDePagamento = transacaoDePagamento.DataDePagamento == DateTime.MinValue
                ? transacaoDePagamento.DataDeVencimento
                : transacaoDePagamento.DataDePagamento;

            // Tag 20 is the daily remittance sequence padded to 10 digits, so 7 becomes
            // "0000000007". Tag 50H prefixes the debit account with "/".
            return new ConstrutorDeLinhasMT101()
                .AbraLote()
                .AdicioneLinhaFixa("BRASUS33XXX")
                .AdicioneLinhaFixa("101")
                .AdicioneTagObrigatoria("20", this.ContaCorrente.SequencialDiarioDaRemessa.ToString().PadLeft(10, '0'),
                    10, "Sender's Reference")
                .AdicioneTag("50L", this.ContaCorrente.Sacado?.Nome?.RemoverAcentos(), 35)
                .AdicioneTagObrigatoria("50H", "/" + this.ContaCorrente.NumeroDaConta.NumeroDaConta, 34,
                    "Conta de débito")
                .AdicioneLinhaFixa(":52A:BRASUS33XXX")
                .AdicioneTagObrigatoria("30", dataDePagamento.ToString("yyMMdd"), 6, "Data de execução")
                .Construa();
        }

        private List<string> ObtemCorpoMT(TransacaoDePagamento transacaoDePagamento)
        {
            var moedaConvertida = this.ConverterSiglaMoedaParaTipo(transacaoDePagamento.Moeda);
            var enderecoDoCedente = this.ObterEnderecoCedente(transacaoDePagamento.Cedente);
            // Tag 21 is "99" plus SeuNumero padded to 10 digits, so "123" becomes "990000000123".
            var builderMt = new ConstrutorDeLinhasMT101()
                .AdicioneTagObrigatoria("21", "99" + transacaoDePagamento.SeuNumero.PadLeft(10, '0'), 12,
                    "Referência da transação")
                .AdicioneTag("21F", transacaoDePagamento.NumeroDoDocumento, 16)
                .AdicioneTagObrigatoria("32B", moedaConvertida + this.FormataValorMt101(transacaoDePagamento.ValorDoPagamento),
                    18, "Moeda/Valor");

            // CAD transfers add tag 56A with the payee's company SWIFT code before 57A.
            if (moedaConvertida == "CAD")
                builderMt.AdicioneTagObrigatoria("56A", transacaoDePagamento.ContaFavorecido.CodigoSwiftContaEmpresa,
                    11, "Banco intermediário (obrigatório para transferências em CAD)");

            // Tag 57A joins the fixed BIC with the partner SWIFT code. The name lines that follow
            // tag 59 come from Cedente, not from the payee account.
            builderMt.AdicioneTagObrigatoria("57A",
                    "BRASUS33XXX" + transacaoDePagamento.ContaFavorecido.CodigoSwiftContaParceiro, 34,
                    "Instrução da conta")
                .AdicioneTagObrigatoria("59", "/" + transacaoDePagamento.ContaFavorecido?.NumeroDaConta, 34,
                    "Conta do beneficiário")
                .AdicioneLinhaDeContinuacao(transacaoDePagamento.Cedente?.Nome?.RemoverAcentos(), 35);

            // Adds at most two address lines of up to 35 characters each.
            enderecoDoCedente.ForEach(endereco => builderMt.AdicioneLinhaDeContinuacao(endereco, 35));
            // Only a null Observacoes falls back to the document number. An empty one yields an
            // empty value.
            builderMt.AdicioneTag("70", transacaoDePagamento.Observacoes?.Trim().RemoverAcentos() ?? transacaoDePagamento.NumeroDoDocumento, 35);

            return builderMt.Construa();
        }

        /// <summary>
        /// Blank input gives USD, "$" gives USD and "R$" gives BRL. The symbols match only exactly,
        /// so " $" passes through trimmed as "$".
        /// </summary>
        private string ConverterSiglaMoedaParaTipo(string moeda)
        {
            return string.IsNullOrWhiteSpace(moeda)
                ? "USD"
                : moeda switch
                {
                    "$" => "USD",
                    "R$" => "BRL",
                    _ => moeda.Trim()
                };
        }

        private List<string> ObterEnderecoCedente(Bancos.EntidadeBancaria cedente)
        {
            // Produces text such as "Rua X, 10 - Apto 2". With an empty complement, trimming
            // leaves a trailing " -".
            var enderecoCompleto = (cedente.TipoDeEndereco.RemoverAcentos() + " " + cedente.Endereco.RemoverAcentos()
                                                                               + ", " +
                                                                               cedente.NumeroDoEndereco.RemoverAcentos() + " - " +
                                                                               cedente.ComplementoDoEndereco
                                                                                   .RemoverAcentos())
                .Trim();

            // Splits the address into 35-character pieces and keeps the first two. An 80-character
            // address yields 35, 35 and 10, and the last piece is dropped. An empty address gives
            // no lines.
            return Enumerable.Range(0, (int)Math.Ceiling(enderecoCompleto.Length / (double)35))
                .Select(i => enderecoCompleto.Substring(i * 35, Math.Min(35, enderecoCompleto.Length - i * 35)))
                .Take(2)
                .ToList();
        }

        private string FormataValorMt101(decimal valor)
        {
            // Rounds half away from zero, so 0.005 becomes 0.01.
            var valorArredondado = Math.Round(valor, 2, MidpointRounding.AwayFromZero);

            // Whole amounts get a trailing comma and fractions use a comma without thousands
            // separators: 1500 gives "1500,", 1234.5 gives "1234,5" and 1234.567 gives "1234,57".
            return valorArredondado == Math.Truncate(valorArredondado)
                ? valorArredondado.ToString("0", CultureInfo.InvariantCulture) + ","
                : valorArredondado.ToString("0.##", CultureInfo.InvariantCulture).Replace(".", ",");
        }

        /// <summary>
        /// Keeps the order of ListaDePagamentos, which in turn sets the header payment and the
        /// grouping order.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro) =>
            this.ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento))
                .ToList();
    }
}
