/*
 * Reads a 400-column bank return file and turns it into a ContaCorrenteCobranca with one
 * OcorrenciaCobranca per type 1 detail line. FileHelpers' MultiRecordEngine calls RecordSelector
 * for every line; the selector picks the header, trailer, detail 1 or detail 3 type from the
 * line's leading characters and throws on anything else.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then hands the parsed objects to
 * PreencheListaDeRegistro. That method takes the file date and bank from the first header, clears
 * the shared occurrence list and rebuilds it from the type 1 details. Each detail's occurrence
 * code and reason codes are resolved against the bank's table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400.Registros.Retorno;
using MeldeVel.Infra.Arquivos.Conversores;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400
{
    public class RetornoBancoArttaCob400 : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoArttaCob400()
        {
            LayoutBancario = new BancoArttaCob400Layout();
        }

        /// <summary>
        /// RecordSelector may only return types registered in this list. Adding a new record kind
        /// needs both a type here and a matching test in the selector.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof (BancoArttaCob400HeaderRetorno),
                typeof (BancoArttaCob400Detalhe1Retorno),
                typeof (BancoArttaCob400Detalhe3Retorno),
                typeof (BancoArttaCob400TrailerRetorno));
        }

        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type type;
            if (ValidaHeadersTrailers(recordString, out type))
                return type;

            Type type1;
            if (ValidaDetalhes(recordString, out type1))
                return type1;

            // No match aborts the whole read, and the message carries the offending line. For
            // example, a line starting "103" reaches this point because the detail test accepts
            // only "101" and "102".
            throw (new Exception($"Não foi possível identificar o registro do arquivo para a linha [{recordString}]"));
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoArttaCob400HeaderRetorno);
                return true;
            }
            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoArttaCob400TrailerRetorno);
                return true;
            }
            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoArttaCob400Detalhe1Retorno);
                return true;
            }
            if (SeForDetalhe3(recordString))
            {
                type1 = typeof(BancoArttaCob400Detalhe3Retorno);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// A header must begin with "0", then the integer value of EnumTipoDeArquivo.Retorno, then
        /// the literal "RETORNO".
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) { return recordString.StartsWith($"{"0"}{Arquivos.EnumTipoDeArquivo.Retorno.To<int>()}{"RETORNO"}"); }

        private static bool SeForTrailerDoArquivo(string recordString) { return recordString.StartsWith("9"); }

        /// <summary>
        /// The first column alone does not identify a type 1 detail, because the next two
        /// characters must be "01" or "02".
        /// </summary>
        private static bool SeForDetalhe1(string recordString) { return recordString.StartsWith("101") || recordString.StartsWith("102"); }

        private static bool SeForDetalhe3(string recordString) { return recordString.StartsWith("3"); }

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            // The list is cleared first, so converting twice on the same instance does not
            // duplicate occurrences.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
            // Only the first header counts. If there is none, the file date, name and bank keep
            // whatever values they already had.
            var header = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoArttaCob400HeaderRetorno)).Cast<BancoArttaCob400HeaderRetorno>().FirstOrDefault();
            var detalhe = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoArttaCob400Detalhe1Retorno)).Cast<BancoArttaCob400Detalhe1Retorno>().ToList();
            if (header != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = header.DataGeracao.ConverteStringParaData();
                // Keeps only the final path segment, so a full path is reduced to the bare file
                // name.
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = header.Banco;
            }
            var ocorrenciaBancarias = new TabelasDoBancoArtta().OcorrenciaBancarias();
            var registros = 0;
            var totalRegitsros = detalhe.Count;
            foreach (var detalhe1Retorno in detalhe)
            {
                registros++;
                // Progress is reported only on multiples of 500, so 1200 details report at 500 and
                // 1000, with no final call. A null callback is skipped.
                if (registros % 500 == 0)
                {
                    var msg = $"Realizando a leitura do arquivo, ocorrências lidas {registros} de {totalRegitsros}";
                    progresso?.Invoke(registros, totalRegitsros, msg);
                }

                // Rejection reasons are handled as two-character codes, which are then matched
                // against the occurrence's reason table.
                var motivos = detalhe1Retorno.MotivosRejeicao.ListaDeStringsPorGroupDe(2);

                // An unknown occurrence code leaves ocorrencia null. Every reason then keeps its
                // raw code with an empty description.
                var ocorrencia = ocorrenciaBancarias.FirstOrDefault(x => x.Codigo == detalhe1Retorno.CodigoOcorrencia);

                var motivosOcorrencia = new List<MotivoOcorrencia>();
                foreach (var motivo in motivos)
                {
                    var motivoBancario = ocorrencia?.Motivos.FirstOrDefault(m => m.Codigo == motivo);
                    // "00" is dropped as filler only when the table has no entry for it. A listed
                    // "00" is kept.
                    if (motivoBancario == null && motivo == "00")
                        continue;

                    var motivoOcorrencia = new MotivoOcorrencia
                    {
                        Codigo = motivoBancario?.Codigo ?? motivo,
                        Descricao = motivoBancario?.Descricao ?? ""
                    };
                    motivosOcorrencia.Add(motivoOcorrencia);
                }

                var dataCredito = detalhe1Retorno.DataCredito.ConverteStringParaData("ddMMyy");
                var dataOcorrenciaBanco = detalhe1Retorno.DataOcorrenciaBanco.ConverteStringParaData("ddMMyy");
                // A dataCredito equal to DateTime.MinValue counts as no credit date. A line is
                // paid when it has both a credit date and a positive ValorPago. For a Baixado
                // status, a positive ValorPago alone suffices and takes the occurrence date as its
                // credit date; a credit date alone also suffices, and that date is kept.
                var pago = dataCredito != DateTime.MinValue && detalhe1Retorno.ValorPago > 0;
                if (!pago && ocorrencia?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() && detalhe1Retorno.ValorPago > 0)
                {
                    dataCredito = dataOcorrenciaBanco;
                    pago = true;
                }
                else if (!pago && ocorrencia?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() && dataCredito != DateTime.MinValue)
                    pago = true;

                var valorDesconto = detalhe1Retorno.DescontoConcedido;
                // When the bank reports no discount and an amount was paid, any shortfall of paid
                // against face value is treated as discount, e.g. 100.00 face and 95.00 paid gives 5.00.
                if (detalhe1Retorno.DescontoConcedido == 0 && detalhe1Retorno.ValorPago > 0 && detalhe1Retorno.ValorTitulo > detalhe1Retorno.ValorPago)
                    valorDesconto = detalhe1Retorno.ValorTitulo - detalhe1Retorno.ValorPago;

                OcorrenciaCobranca ocorrenciaCobranca = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.IdentificacaoTituloNoBanco.Trim().TrimStart('0').PadLeft(11, '0'),
                    Banco = "482",
                    DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.CodigoOcorrencia,
                    ValorCredito = detalhe1Retorno.ValorPago,
                    DataOcorrencia = dataOcorrenciaBanco.ConverteDataParaString("dd/MM/yyyy"),
                    MotivosOcorrencia = motivosOcorrencia,
                    NumeroControle = detalhe1Retorno.NumeroControleParticipante?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,
                    ValorPago = detalhe1Retorno.ValorTitulo,
                    ValorAbatimento = detalhe1Retorno.AbatimentoConcedido,
                    ValorDesconto = valorDesconto,
                    Pagamento = pago,
                    Agencia = detalhe1Retorno.AgenciaCobradora.Trim(),
                    ValorMultaPaga = detalhe1Retorno.JurosDeMora,
                    ValorOutrasDespesas = detalhe1Retorno.DespesasCobranca,
                };

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
            }
        }

        /// <summary>
        /// Returns the same shared ContaCorrenteCobranca instance that PreencheListaDeRegistro just
        /// cleared and refilled.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
