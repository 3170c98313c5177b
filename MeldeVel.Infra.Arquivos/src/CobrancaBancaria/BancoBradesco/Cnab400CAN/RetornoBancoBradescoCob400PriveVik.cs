/*
 * Reads a CNAB 400 return file and turns its records into occurrences on ContaCorrenteCobranca. A
 * record selector classifies each line by its prefix as header, trailer or type-1 detail, and
 * stops the read on any other line. The parsed records are split by exact type. Header data is
 * copied onto the account, and each detail becomes an OcorrenciaCobranca. Its reason codes are
 * resolved against the bank's occurrence table, and a set of rules on dates, amounts and status
 * decides whether it counts as a payment. Writing is not supported by this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CAN.Regsitros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CAN.Regsitros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CAN
{
    public class RetornoBancoBradescoCob400PriveVik : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoBradescoCob400PriveVik()
        {
            LayoutBancario = new BancoBradescoCob400LayoutPriveVik();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(RecordSelector,
                typeof(BancoBradescoCob400HeaderRetornoPriveVik),
                typeof(BancoBradescoCob400Detalhe1RetornoPriveVik), typeof(BancoBradescoCob400TrailerPriveVik));
        }

        /// <summary>
        /// Header and trailer are tested before details. A line matching none of them throws, which
        /// aborts the whole read instead of skipping the line.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeadersTrailers(recordString, out var type))
                return type;

            if (ValidaDetalhes(recordString, out var type1))
                return type1;

            throw new Exception($"Não foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoBradescoCob400HeaderRetornoPriveVik);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoBradescoCob400TrailerPriveVik);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoBradescoCob400Detalhe1RetornoPriveVik);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// Only reading is implemented, so asking for records to write always throws.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            throw new NotSupportedException();
        }

        private static bool SeForHeaderDoArquivo(string recordString)
        {
            // A header starts with "0" followed by the integer value of EnumTipoDeArquivo.Retorno,
            // and has "RETORNO" (case-insensitive) in the 7 characters from index 2.
            return recordString.StartsWith(string.Format("{0}{1}", "0", EnumTipoDeArquivo.Retorno.To<int>())) &&
                   recordString.Substring(2, 7).ToUpper().Equals("RETORNO");
        }

        private static bool SeForTrailerDoArquivo(string recordString)
        {
            // A trailer is recognised only by "9" plus the Retorno value, with no further check.
            return recordString.StartsWith(string.Format("{0}{1}", "9", EnumTipoDeArquivo.Retorno.To<int>()));
        }

        private static bool SeForDetalhe1(string recordString)
        {
            // Only lines starting with "101" or "102" are accepted as details.
            return recordString.StartsWith("101") ||
                   recordString.StartsWith("102");
        }

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato,
            Action<int, int, string> progresso)
        {
            // Cleared first so that reading again on the same account replaces occurrences instead
            // of adding to them.
            this.ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            // Types are matched exactly, so subclasses of these record types would be ignored.
            // Only the first header is used.
            var header = listaDeRegistrosDoArquivoDeExtrato
                .Where(c => c.GetType() == typeof(BancoBradescoCob400HeaderRetornoPriveVik))
                .Cast<BancoBradescoCob400HeaderRetornoPriveVik>().FirstOrDefault();

            var detalhes = listaDeRegistrosDoArquivoDeExtrato
                .Where(c => c.GetType() == typeof(BancoBradescoCob400Detalhe1RetornoPriveVik))
                .Cast<BancoBradescoCob400Detalhe1RetornoPriveVik>()
                .ToList();

            // Without a header the account's date, name and bank are left unchanged, and each
            // occurrence falls back to bank "237".
            if (header != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = header.DataGeracao;
                // Keeps only the file name, dropping any directory part.
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = header.Banco;
            }

            var tabelas = new TabelasDoBancoBradescoCob400();
            var ocorrenciaBancarias = tabelas.OcorrenciaBancarias();

            var count = 0;
            var total = detalhes.Count;
            foreach (var detalhe1Retorno in detalhes)
            {
                count++;

                // Progress is reported on every 500th detail only: 1200 details report at 500 and
                // 1000, and nothing is reported at the end.
                if (count % 500 == 0)
                {
                    var mensagem = string.Format("Realizando a leitura do arquivo, ocorrências lidas {0} de {1}",
                        count, total);
                    progresso?.Invoke(count, total, mensagem);
                }

                // The occurrence field is cut into 2-character groups, and each group is looked up
                // as a reason code. The whole field is used to find the occurrence itself.
                var ocorrencias = detalhe1Retorno.Ocorrencia.ListaDeStringsPorGroupDe(2);
                var ocorrenciaBancaria =
                    ocorrenciaBancarias.FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

                var motivosOcorrencia = new List<MotivoOcorrencia>();
                foreach (var motivo in ocorrencias)
                {
                    var ocorrenciaBancariaMotivo =
                        ocorrenciaBancaria?.Motivos.FirstOrDefault(m => m.Codigo == motivo);
                    // A "00" group is dropped only when the table doesn't define it. Other unknown
                    // codes are kept with an empty description.
                    if (ocorrenciaBancariaMotivo == null && motivo == "00")
                        continue;

                    var motivoOcorrencia = new MotivoOcorrencia()
                    {
                        Codigo = ocorrenciaBancariaMotivo?.Codigo ?? motivo,
                        Descricao = ocorrenciaBancariaMotivo?.Descricao ?? ""
                    };
                    motivosOcorrencia.Add(motivoOcorrencia);
                }

                var dataPagamento =
                    detalhe1Retorno.DataPagamento.ConverteStringParaData("ddMMyy");
                var dataOcorrencia =
                    detalhe1Retorno.DataOcorrencia.ConverteStringParaData("ddMMyy");

                // The basic rule is that a detail counts as a payment when it has a parsed payment
                // date and a paid amount above zero.
                var isPagamento = dataPagamento != DateTime.MinValue && detalhe1Retorno.ValorPago > 0;

                // For an occurrence whose table status is Baixado, a positive amount without a
                // payment date still counts as a payment. Its date is then taken from
                // DataOcorrencia, parsed without the "ddMMyy" format.
                if (!isPagamento
                    && ocorrenciaBancaria?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>()
                    && detalhe1Retorno.ValorPago > 0)
                {
                    dataPagamento = detalhe1Retorno.DataOcorrencia.ConverteStringParaData();
                    isPagamento = true;
                }
                else if (!isPagamento && ocorrenciaBancaria?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>()
                                      && dataPagamento != DateTime.MinValue)
                {
                    isPagamento = true;
                }

                var ocorrenciaCobranca = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.NossoNumero,
                    Banco = header?.Banco ?? "237",
                    DataCredito = dataPagamento.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    ValorCredito = detalhe1Retorno.ValorPago,
                    DataOcorrencia = dataOcorrencia.ConverteDataParaString("dd/MM/yyyy"),
                    MotivosOcorrencia = motivosOcorrencia,
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,
                    ValorPago = detalhe1Retorno.ValorPago,
                    Pagamento = isPagamento
                };

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
            }
        }

        /// <summary>
        /// Fills the account's occurrence list in place and returns that same account object.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(
            object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
