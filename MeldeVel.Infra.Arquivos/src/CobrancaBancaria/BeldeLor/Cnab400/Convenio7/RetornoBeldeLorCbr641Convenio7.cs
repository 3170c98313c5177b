/*
 * Reads a CNAB400 return file for bank code 001 and turns each type-7 detail line into an
 * OcorrenciaCobranca on the inherited ContaCorrenteCobranca. CrieEngineDeGeracaoDoArquivo supplies
 * a FileHelpers MultiRecordEngine. Its selector classifies each line by prefix as a header, a
 * trailer or one of four detail types, and throws on any line it cannot classify.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then runs PreencheListaDeRegistro over the parsed
 * records. That method clears earlier occurrences and copies file data from the header. For each
 * detail it resolves reason descriptions, paid and credit values and liquidation state, and
 * attaches PIX data from the type-5 line that follows it.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Convenio7
{
    public class RetornoBeldeLorCbr641Convenio7 : BaseLeitorDeArquivosCobranca
    {
        /// <summary>
        /// Occurrence codes compared with each detail's Ocorrencia. "72" triggers the
        /// discount-modality check, and "02" is the only code that leaves ValorCredito unset.
        /// </summary>
        private const string OcorrenciaDescontada72 = "72";
        private const string OcorrenciaConfirmada = "02";
        /// <summary>
        /// TipoCobranca value that, like IndicadorDebitoCredito "1", lets ObterValorPago prefer
        /// ValorDoLancamento over the face value.
        /// </summary>
        private const string CobrancaSimplesSemValorDoLancamento = "1";

        public RetornoBeldeLorCbr641Convenio7()
        {
            LayoutBancario = new BeldeLorCbr641Convenio7Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // FileHelpers needs every type the selector can return to be registered here. The
            // email and cedente-number type-5 records are parsed but never read by
            // PreencheListaDeRegistro.
            var engine = new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(BeldeLorCbr641HeaderRetorno),
                typeof(BeldeLorCbr641Detalhe7Retorno),
                typeof(BeldeLorCbr641Detalhe5EmailRetorno),
                typeof(BeldeLorCbr641TrailerRetorno),
                typeof(BeldeLorCbr641Detalhe5BoletoPixRetorno),
                typeof(BeldeLorCbr641Detalhe5NumeroBoletoCedente));

            return engine;
        }

        /// <summary>
        /// Headers and trailers are tested before details. A line matching none of the prefixes
        /// throws, which stops the read and puts the line's text in the message.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeadersTrailers(recordString, out Type type))
                return type;

            if (ValidaDetalhes(recordString, out Type type1))
                return type1;

            throw new Exception($"Não foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BeldeLorCbr641HeaderRetorno);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BeldeLorCbr641TrailerRetorno);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe7(recordString))
            {
                type1 = typeof(BeldeLorCbr641Detalhe7Retorno);
                return true;
            }

            if (SeForDetalhe5(recordString))
            {
                type1 = typeof(BeldeLorCbr641Detalhe5EmailRetorno);
                return true;
            }

            if (SeForDetalhe5BoletoComPix(recordString))
            {
                type1 = typeof(BeldeLorCbr641Detalhe5BoletoPixRetorno);
                return true;
            }

            if (SeForDetalhe5BoletoCedente(recordString))
            {
                type1 = typeof(BeldeLorCbr641Detalhe5NumeroBoletoCedente);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// A header starts with '0', the return file type number and "RETORNO", and carries "001"
        /// at offset 76, which is characters 77 to 79. The Substring runs only after the prefix
        /// matches, so a matching line shorter than 79 characters throws.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) =>
            recordString.StartsWith($"{'0'}{EnumTipoDeArquivo.Retorno.To<int>()}{"RETORNO"}") &&
            recordString.Substring(76, 3).Equals("001");

        /// <summary>
        /// A trailer starts with '9' and the return file type number, and has the bank code "001"
        /// at offset 4.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString) =>
            recordString.StartsWith($"{'9'}{EnumTipoDeArquivo.Retorno.To<int>()}") &&
            recordString.Substring(4, 3).Equals("001");

        /// <summary>
        /// "70" marks a type-7 detail, and "501", "510" and "506" tell the type-5 variants apart.
        /// These prefixes never overlap, so the order of the checks does not change the result.
        /// </summary>
        private static bool SeForDetalhe7(string recordString) => recordString.StartsWith("70");

        private static bool SeForDetalhe5(string recordString) => recordString.StartsWith("501");

        private static bool SeForDetalhe5BoletoComPix(string recordString) => recordString.StartsWith("510");

        private static bool SeForDetalhe5BoletoCedente(string recordString) => recordString.StartsWith("506");

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso = null)
        {
            // Clearing first keeps a reused reader from carrying occurrences from an earlier file
            // into this one.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            // The return header is the type the selector chose for the header line; without one,
            // header stays null and the file date, name and bank are left unchanged.
            var header = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == typeof(BeldeLorCbr641HeaderRetorno))
                .Cast<BeldeLorCbr641HeaderRetorno>()
                .FirstOrDefault();

            // Exact GetType comparison, so only records of exactly this type are kept. Where keeps
            // their file order.
            var registrosDetalhe = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == typeof(BeldeLorCbr641Detalhe7Retorno))
                .Cast<BeldeLorCbr641Detalhe7Retorno>()
                .ToList();

            var detalhe5PixEmail = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == typeof(BeldeLorCbr641Detalhe5BoletoPixRetorno))
                .Cast<BeldeLorCbr641Detalhe5BoletoPixRetorno>()
                .ToList();

            if (header != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = header.DataGeracao.ConverteStringParaData("ddMMyy");
                // Keeps only the file-name part of whatever path was already set on the account.
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = header.Banco;
            }

            var tiposDeOcorrencia = new TabelasDoBeldeLorCnab400().OcorrenciaBancarias();

            var contador = 0;
            var total = registrosDetalhe.Count;

            foreach (var detalhe1Retorno in registrosDetalhe)
            {
                contador++;

                // Progress is reported only on every 500th detail. For example, 1,234 details
                // report at 500 and 1000, and a file with fewer than 500 reports nothing.
                if (contador % 500 == 0)
                    progresso?.Invoke(contador, total, $"Realizando a leitura do arquivo, ocorrências lidas {contador} de {total}");

                // The next detail is the first one in the list with a higher sequence number. This
                // scans the whole list for every detail.
                var proximoRegistro = registrosDetalhe
                    .FirstOrDefault(l => l.SequencialArquivo.To<int>() > detalhe1Retorno.SequencialArquivo.To<int>());

                // 0 means no later detail exists, which opens the PIX search window to the end of
                // the file.
                var sequenciaProximoRegistro = proximoRegistro?.SequencialArquivo.To<int>() ?? 0;

                // A PIX line belongs to this detail when its sequence lies strictly between this
                // detail and the next one. For example, details at sequences 2 and 5 give the
                // first detail the earliest PIX line at 3 or 4.
                var dadosRetornoEmailPix = detalhe5PixEmail.FirstOrDefault(x => x.SequencialArquivo.To<int>() >
                    detalhe1Retorno.SequencialArquivo.To<int>() &&
                    (x.SequencialArquivo.To<int>() < sequenciaProximoRegistro || sequenciaProximoRegistro == 0));

                // Reason codes are matched against the resolved occurrence's Motivos. If the
                // occurrence code is not in the table, ocorrenciaBancaria is null and every code
                // counts as unknown.
                var codigosMotivos = detalhe1Retorno.MotivoOcorrencia.ListaDeStringsPorGroupDe(2);

                var ocorrenciaBancaria = tiposDeOcorrencia
                    .FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

                var motivosOcorrencia = new List<MotivoOcorrencia>();

                foreach (var motivo in codigosMotivos)
                {
                    var motivoBancario = ocorrenciaBancaria?.Motivos
                        .FirstOrDefault(m => m.Codigo == motivo);

                    // An unknown "00" is skipped as an empty slot. Any other unknown code is kept
                    // with an empty description so it still reaches the caller.
                    if (motivoBancario == null &&
                        motivo == "00") continue;

                    var motivoOcorrencia = new MotivoOcorrencia
                    {
                        Codigo = motivoBancario?.Codigo ?? motivo,
                        Descricao = motivoBancario?.Descricao ?? ""
                    };

                    motivosOcorrencia.Add(motivoOcorrencia);
                }

                var valorPago = ObterValorPago(detalhe1Retorno);
                // Credit prefers a positive ValorDoLancamento and otherwise uses ValorRecebito.
                // For example, a lançamento of 0 and a received value of 98.50 give 98.50.
                var valorCredito = detalhe1Retorno.ValorDoLancamento > decimal.Zero
                    ? detalhe1Retorno.ValorDoLancamento
                    : detalhe1Retorno.ValorRecebito;

                var dataCredito = detalhe1Retorno.DataDoCredito.ConverteStringParaData("ddMMyy");
                var dataLiquidacao = detalhe1Retorno.DataLiquidacao.ConverteStringParaData("ddMMyy");

                // Liquidated only when the credit date is not DateTime.MinValue and the paid value
                // is positive.
                var boletoLiquidado = dataCredito != DateTime.MinValue && valorPago > decimal.Zero;

                // Fallback: an occurrence whose status is Baixado and whose paid value is positive
                // still counts as paid, with the liquidation date taken as the credit date.
                if (!boletoLiquidado &&
                    ocorrenciaBancaria?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() &&
                    valorPago > decimal.Zero)
                {
                    dataCredito = dataLiquidacao;
                    boletoLiquidado = true;
                }

                // Occurrences 85 and 86 never carry other additions, and the next check zeroes
                // them for any occurrence that is not liquidated.
                var valorOutrosAcrescimos = detalhe1Retorno.Ocorrencia == "85" || detalhe1Retorno.Ocorrencia == "86"
                    ? decimal.Zero
                    : detalhe1Retorno.OutrosRecebimento;

                if (!boletoLiquidado)
                    valorOutrosAcrescimos = 0;

                var valorTarifa = detalhe1Retorno.ValorDaTarifa;

                // Leading zeros are stripped from the account and the control number. For example,
                // SeuNumero "000123 " becomes "123", and an all-zero value becomes an empty
                // string.
                var ocorrenciaCobranca = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.NossoNumero.Trim(),
                    Banco = ContaCorrenteCobranca.Banco,
                    DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    Carteira = detalhe1Retorno.Carteira,
                    Agencia = detalhe1Retorno.Agencia,
                    ContaBancaria = detalhe1Retorno.Conta?.TrimStart('0'),
                    DataOcorrencia = dataLiquidacao.ConverteDataParaString("dd/MM/yyyy"),
                    MotivosOcorrencia = motivosOcorrencia,
                    NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,
                    ValorPago = valorPago,
                    ValorAbatimento = detalhe1Retorno.ValorAbatimento,
                    ValorIof = detalhe1Retorno.IofDoDesconto,
                    ValorTaxaCobranca = valorTarifa,
                    ValorDesconto = detalhe1Retorno.ValorDesconto,
                    ValorOutrosAcrescimos = valorOutrosAcrescimos.To<decimal>(),
                    Pagamento = boletoLiquidado,
                    TipoDeCobranca = detalhe1Retorno.TipoCobranca,
                    TipoDeCobrancaAnterior = detalhe1Retorno.TipoCobrancaAnterior,
                    ValorJurosPago = detalhe1Retorno.ValorJurosMora,
                    ValorOutrasDespesas = detalhe1Retorno.OutrasDespesas,
                    LinkUrlPix = dadosRetornoEmailPix?.LinkUrlPix,
                    TxIdPix = dadosRetornoEmailPix?.TxIdPix,
                    JurosDoDesconto = detalhe1Retorno.JurosDoDesconto
                };

                // A discounted title (72) whose credit is below the paid amount and has discount
                // interest takes its discount values from the layout and gets modality 2.
                if (detalhe1Retorno.Ocorrencia == OcorrenciaDescontada72)
                {
                    if (valorCredito < ocorrenciaCobranca.ValorPago &&
                        ocorrenciaCobranca.JurosDoDesconto > decimal.Zero)
                    {
                        ocorrenciaCobranca.ValoresDescontoDuplicataVemDoLayout = true;

                        ocorrenciaCobranca.ModalidadeId = 2;
                    }
                }

                // For "02" occurrences ValorCredito keeps its default instead of the computed
                // credit.
                if (detalhe1Retorno.Ocorrencia != OcorrenciaConfirmada)
                    ocorrenciaCobranca.ValorCredito = valorCredito;

                // For occurrences with StatusTitulo 13, the fee falls back to OutrasDespesas when
                // ValorDaTarifa is zero or less.
                if (ocorrenciaBancaria?.StatusTitulo == 13)
                {
                    ocorrenciaCobranca.ValorTaxaCobranca = detalhe1Retorno.ValorDaTarifa > decimal.Zero
                        ? detalhe1Retorno.ValorDaTarifa
                        : detalhe1Retorno.OutrasDespesas;
                }

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
            }
        }

        /// <summary>
        /// Returns a positive ValorDoLancamento when the collection type is "1" or the debit/credit
        /// indicator is "1", and otherwise the title's face value. For example, type "1" with a
        /// lançamento of 0 yields ValorDoTitulo.
        /// </summary>
        private static decimal ObterValorPago(BeldeLorCbr641Detalhe7Retorno detalhe1Retorno)
        {
            if ((detalhe1Retorno.TipoCobranca == CobrancaSimplesSemValorDoLancamento ||
                 detalhe1Retorno.IndicadorDebitoCredito == "1") &&
                detalhe1Retorno.ValorDoLancamento > decimal.Zero)
                return detalhe1Retorno.ValorDoLancamento;

            return detalhe1Retorno.ValorDoTitulo;
        }

        /// <summary>
        /// Fills the inherited ContaCorrenteCobranca in place and returns that same instance.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
