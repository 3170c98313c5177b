/*
 * Reads a CNAB 400 return file in the HSBC layout into collection occurrences. A FileHelpers
 * multi-record engine sends each line through RecordSelector, which picks the header, detail or
 * trailer type by the line's prefix. Any other line stops the read with an exception.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then clears
 * ContaCorrenteCobranca.OcorrenciasCobranca and refills it with one occurrence per detail record.
 * Occurrence and reason codes are translated through the TabelasDoBancoBradescoCob400 tables.
 * Generating a file is not supported by this class.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400HSBC.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400HSBC
{
    public class RetornoBancoBradescoCob400Hsbc : BaseLeitorDeArquivosCobranca
    {
        /// <summary>
        /// Expected at offset 76 (three characters) of the header line.
        /// </summary>
        private const string CodigoBancoCorrespodente = "269";

        public RetornoBancoBradescoCob400Hsbc()
        {
            LayoutBancario = new BancoBradescoCob400LayoutHsbc();
        }
        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new FileHelpers.MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(BancoBradescoCob400HeaderRetornoHsbc),
                typeof(BancoBradescoCob400Detalhe1RetornoHsbc),
                typeof(BancoBradescoCob400TrailerRetornoHsbc));
        }

        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            // Header and trailer tests run before the detail test; a line matching none of them
            // aborts the whole read and the message includes the line.
            if (ValidaHeadersTrailers(recordString, out var type))
                return type;
            if (ValidaDetalhes(recordString, out var type1))
                return type1;

            throw new Exception("Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoBradescoCob400HeaderRetornoHsbc);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoBradescoCob400TrailerRetornoHsbc);
                return true;
            }
            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoBradescoCob400Detalhe1RetornoHsbc);
                return true;
            }
            type1 = null;
            return false;
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            // This class only reads, so asking it for records to write throws.
            throw new NotSupportedException();
        }

        private static bool SeForHeaderDoArquivo(string recordString)
        {
            // The header must start with "0", the integer of EnumTipoDeArquivo.Retorno and
            // "RETORNO". Thanks to &&, Substring only runs on lines that pass that test, and it
            // throws if such a line is shorter than 79 characters.
            return recordString.StartsWith(string.Format("{0}{1}{2}", "0", EnumTipoDeArquivo.Retorno.To<int>(),"RETORNO")) &&
                   recordString.Substring(76, 3).Equals(CodigoBancoCorrespodente);
        }

        private static bool SeForTrailerDoArquivo(string recordString)
        {
            // The trailer is recognised by "9" and the return file type alone, with no bank code
            // check.
            return recordString.StartsWith(string.Format("{0}{1}", "9", EnumTipoDeArquivo.Retorno.To<int>()));
        }

        private static bool SeForDetalhe1(string recordString)
        {
            return recordString.StartsWith("101") || recordString.StartsWith("102");
        }

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            // Clearing first keeps repeated reads on the same account from piling up occurrences.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            // Exact type comparison; only the first header found is used.
            var headerInformacao = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoBradescoCob400HeaderRetornoHsbc))
                                                                    .Cast<BancoBradescoCob400HeaderRetornoHsbc>()
                                                                    .FirstOrDefault();

            var detalhes = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoBradescoCob400Detalhe1RetornoHsbc))
                                                             .Cast<BancoBradescoCob400Detalhe1RetornoHsbc>()
                                                             .ToList();
            // Without a header the account's date and bank keep their previous values.
            if (headerInformacao != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = headerInformacao.DataGeracao;
                // Keeps only the file name, dropping any directory part.
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = headerInformacao.Banco;
            }

            var ocorrenciasDeCobranca = new TabelasDoBancoBradescoCob400().OcorrenciaBancarias();

            var totalRegistros = detalhes.Count;
            int numeroCorrente = 0;

            foreach (var detalhe1Retorno in detalhes)
            {
                numeroCorrente++;
                // Progress is reported only on every 500th detail; with 1200 details the callback
                // fires at 500 and 1000, and a null callback is allowed.
                if (numeroCorrente % 500 == 0)
                {
                    var mensagemProgresso = $"Realizando a leitura do arquivo, ocorrências lidas {numeroCorrente} de {totalRegistros}";
                    progresso?.Invoke(numeroCorrente, totalRegistros, mensagemProgresso);
                }

                // The rejection field is taken in groups of two characters, each group being one
                // reason code.
                var motivoRejeicao = detalhe1Retorno.MotivoRejeicao.ListaDeStringsPorGroupDe(2);
                var ocorrenciaCobranca = ocorrenciasDeCobranca.FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

                var motivos = new List<MotivoOcorrencia>();

                foreach (var motivo in motivoRejeicao)
                {
                    var motivoCobranca = ocorrenciaCobranca?.Motivos.FirstOrDefault(m => m.Codigo == motivo);
                    // "00" is dropped only when the table has no such reason. Other unknown codes
                    // are kept with an empty description.
                    if (motivoCobranca == null && motivo == "00") continue;

                    var motivoOcorrencia = new MotivoOcorrencia
                    {
                        Codigo = motivoCobranca?.Codigo ?? motivo,
                        Descricao = motivoCobranca?.Descricao ?? ""
                    };
                    motivos.Add(motivoOcorrencia);
                }

                var dataCredito = detalhe1Retorno.DataCredito.ConverteStringParaData("ddMMyy");
                var dataOcorrencia = detalhe1Retorno.DataOcorrencia.ConverteDataParaString("dd/MM/yyyy");
                // A detail counts as a payment when its credit date is not DateTime.MinValue and
                // the credited value is positive.
                var eUmPagamentoRealizado = dataCredito != DateTime.MinValue && detalhe1Retorno.ValorDoCredito > 0;

                // Fallback: if the occurrence's title status is Baixado and there is a credit but
                // no usable credit date, the occurrence date is used and the record is marked as
                // paid.
                var eUmaBaixaOuLiquidacaoPorSistemaoPorCartorio = (ocorrenciaCobranca?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() && detalhe1Retorno.ValorDoCredito > 0);
                if (!eUmPagamentoRealizado && eUmaBaixaOuLiquidacaoPorSistemaoPorCartorio)
                {
                    dataCredito = detalhe1Retorno.DataOcorrencia;
                    eUmPagamentoRealizado = true;
                }

                OcorrenciaCobranca ocorrencia = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.NossoNumero.RemovaSimbolos().PadLeft(11, '0'),
                    Banco = detalhe1Retorno.Banco,
                    DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    ValorCredito = detalhe1Retorno.ValorDoCredito,
                    Carteira = detalhe1Retorno.Carteira,
                    Agencia = detalhe1Retorno.Agencia,
                    ContaBancaria = detalhe1Retorno.ContaCorrente,
                    DataOcorrencia = dataOcorrencia,
                    MotivosOcorrencia = motivos,
                    NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,
                    ValorPago = detalhe1Retorno.ValorDoTitulo,
                    ValorMultaPaga = detalhe1Retorno.ValorMoraMulta,
                    ValorAbatimento = detalhe1Retorno.ValorAbatimento,
                    ValorIof = detalhe1Retorno.ValorIof,
                    ValorTaxaCobranca = detalhe1Retorno.TarifaCobranca,
                    ValorDesconto = detalhe1Retorno.ValorDesconto,
                    ValorOutrosAcrescimos = detalhe1Retorno.ValorOutroCredito,
                    Pagamento = eUmPagamentoRealizado
                };

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrencia);
            }
        }

        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato,
            Action<int, int, string> progresso)
        {
            // Fills the shared ContaCorrenteCobranca and returns that same instance rather than a
            // new one.
            this.PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);

            return ContaCorrenteCobranca;
        }
    }
}
