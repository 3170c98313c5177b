/*
 * Reads a return file by having the FileHelpers engine ask RecordSelector for each line's record
 * type: header, trailer or detail. A line that matches none of these makes the read throw.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then empties
 * ContaCorrenteCobranca.OcorrenciasCobranca and takes the file date from the first header. It
 * turns each detail into an OcorrenciaCobranca with reason codes resolved against the bank's
 * occurrence table. It also reports progress every 500 details.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT.Layout;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT
{
    public class RetornoBancoBradescoCob400NT : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoBradescoCob400NT()
        {
            LayoutBancario = new BancoBradescoCob400LayoutNT();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var engine = new MultiRecordEngine(RecordSelector
                , typeof(BancoBradescoCob400HeaderRetornoNT)
                , typeof(BancoBradescoCob400Detalhe1RetornoNT)
                , typeof(BancoBradescoCob400TrailerRetornoNT));

            return engine;
        }

        /// <summary>
        /// Header and trailer are tested before detail, so a line matching the header pattern never
        /// reaches the detail test.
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
                type = typeof(BancoBradescoCob400HeaderRetornoNT);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoBradescoCob400TrailerRetornoNT);
                return true;
            }
            
            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            var isDetalhe1 = SeForDetalhe1(recordString);
            if (isDetalhe1)
            {
                type1 = typeof(BancoBradescoCob400Detalhe1RetornoNT);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// The line must start with "0", the integer value of EnumTipoDeArquivo.Retorno and
        /// "RETORNO". The ten characters from index 9 must also be "01COBRANCA". Substring needs at
        /// least 19 characters, so a shorter line with that prefix throws here.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith($"{"0"}{EnumTipoDeArquivo.Retorno.To<int>()}RETORNO") && recordString.Substring(9, 10).Equals("01COBRANCA");
        private static bool SeForTrailerDoArquivo(string recordString) => recordString.StartsWith("9");
        /// <summary>
        /// Lines starting with "1" and lines starting with "2" are both read with the same detail
        /// record type.
        /// </summary>
        private static bool SeForDetalhe1(string recordString) => recordString.StartsWith("1") || recordString.StartsWith("2");

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            // Clearing first means a second read replaces the previous occurrences instead of
            // appending to them.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
            var headerArquivo = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoBradescoCob400HeaderRetornoNT)).Cast<BancoBradescoCob400HeaderRetornoNT>().FirstOrDefault();
            var detalhes = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoBradescoCob400Detalhe1RetornoNT)).Cast<BancoBradescoCob400Detalhe1RetornoNT>().ToList();
            
            // Only the first header is used. Without one, DataDoArquivo and NomeArquivo keep their
            // earlier values.
            if (headerArquivo != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = headerArquivo.DataGravacao;
                // Strips any directory part, leaving only the file name.
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
            }

            var ocorreciasBancarias = new TabelasDoBancoBradescoCob400().OcorrenciaBancarias();
            var linhasLidas = 0;
            var numeroTotalDeLinhas = detalhes.Count;

            foreach (var detalhe1Retorno in detalhes)
            {
                linhasLidas++;

                // Progress fires only at exact multiples of 500. With 1200 details it reports at
                // 500 and 1000 and never at 1200; a null callback is skipped.
                if (linhasLidas % 500 == 0)
                {
                    var menssagem = $"Realizando a leitura do arquivo, ocorrências lidas {linhasLidas} de {numeroTotalDeLinhas}";
                    progresso?.Invoke(linhasLidas, numeroTotalDeLinhas, menssagem);
                }

                var motivosOcorrenciaBanrcaria = detalhe1Retorno.MotivoRejeicoes.ListaDeStringsPorGroupDe(2);

                var ocorrenciaBancaria = ocorreciasBancarias.FirstOrDefault(x => x.Codigo == detalhe1Retorno.identificacaoOcorrencia);

                var motivos = new List<MotivoOcorrencia>();
                foreach (var motivo in motivosOcorrenciaBanrcaria)
                {
                    var motivoBancario = ocorrenciaBancaria?.Motivos.FirstOrDefault(m => m.Codigo == motivo);
                    // A "00" code not found in the table is dropped as empty. Any other unknown
                    // code is kept with an empty description, including every non-"00" code when
                    // the occurrence itself is not in the table.
                    if (motivoBancario == null && motivo == "00") continue;

                    var motivoOcorrencia = new MotivoOcorrencia
                    {
                        Codigo = motivoBancario?.Codigo ?? motivo,
                        Descricao = motivoBancario?.Descricao ?? ""
                    };

                    motivos.Add(motivoOcorrencia);
                }

                var dataPagamento = detalhe1Retorno.DataPagamento.ConverteStringParaData("ddMMyy");
                var dataOcorrencia = detalhe1Retorno.DataOcorrencia.ConverteStringParaData("ddMMyy");
                // A detail counts as paid when its payment date parses to a real date and the paid
                // value is positive.
                var pagamento = dataPagamento != DateTime.MinValue
                                && detalhe1Retorno.ValorPago > 0;
                // A title whose occurrence status is Baixado and that has a positive paid value is
                // also treated as paid, using the occurrence date as the payment date.
                var baixadoComValorPago = !pagamento
                                && ocorrenciaBancaria?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() && detalhe1Retorno.ValorPago > 0;

                if (baixadoComValorPago)
                {
                    dataPagamento = detalhe1Retorno.DataOcorrencia.ConverteStringParaData("ddMMyy");
                    pagamento = true;
                }

                var oc = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.IdentificacaoTitulo,
                    OcorrenciaCodigo = detalhe1Retorno.identificacaoOcorrencia,
                    ValorCredito = detalhe1Retorno.ValorPago,
                    DataOcorrencia = dataOcorrencia.ToString("dd/MM/yyyy"),
                    MotivosOcorrencia = motivos,
                    NumeroControle = detalhe1Retorno.ControleEmpresa?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroTitulo,
                    ValorPago = detalhe1Retorno.ValorPago,
                    ValorMultaPaga = detalhe1Retorno.ValorJuros,
                    ValorAbatimento = detalhe1Retorno.ValorAbatimento,
                    ValorDesconto = detalhe1Retorno.ValorDesconto,
                    Pagamento = pagamento,
                    Banco = "237"
                };

                // DataCredito is filled only for payments and otherwise keeps the default of
                // OcorrenciaCobranca.
                if (pagamento)
                    oc.DataCredito = dataPagamento.ToString("dd/MM/yyyy");

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(oc);
            }
        }

        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
