/*
 * Reads a CNAB 400 Bradesco/Cresol return file and turns it into OcorrenciaCobranca entries on
 * ContaCorrenteCobranca. RecordSelector classifies each line by its prefix and the bank code "237"
 * so the engine can parse it as a header, a detail or a trailer, and an unrecognised line aborts
 * the read. ConvertaListaDeRegistrosEmOcorrenciaCobranca then clears existing occurrences, copies
 * header data into the account, and maps every detail into one occurrence. Reason codes are
 * resolved against the bank's occurrence table, and the credit date and payment flag are derived
 * from the detail values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CRE.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CRE.Registros.Retorno;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CRE
{
    public class RetornoBancoBradescoCob400Cresol : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoBradescoCob400Cresol()
        {
            LayoutBancario = new BancoBradescoCob400LayoutCresol();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var engineRetorno = new MultiRecordEngine(
                RecordSelector,
                typeof(BancoBradescoCob400HeaderCresol),
                typeof(BancoBradescoCob400Detalhe1RetornoCresol),
                typeof(BancoBradescoCob400TrailerRetornoCresol));

            return engineRetorno;
        }

        /// <summary>
        /// Header and trailer checks run before the detail check. Any line matching none of them
        /// throws with the line text, which stops the whole read.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeadersTrailers(recordString, out var type))
                return type;

            if (ValidaDetalhes(recordString, out var type1))
                return type1;

            throw new System.Exception(
                "Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoBradescoCob400HeaderCresol);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoBradescoCob400TrailerRetornoCresol);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoBradescoCob400Detalhe1RetornoCresol);
                return true;
            }

            type1 = null;
            return false;
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            //método apenas para geração de arquivo
            throw new NotImplementedException();
        }

        private static bool SeForHeaderDoArquivo(string recordString) =>
            recordString.StartsWith($"{0}{EnumTipoDeArquivo.Retorno.To<int>()}RETORNO") &&
            recordString.Substring(76, 3).Equals("237");

        private static bool SeForTrailerDoArquivo(string recordString) =>
            recordString.StartsWith($"{9}{EnumTipoDeArquivo.Retorno.To<int>()}") && 
            recordString.Substring(4, 3).Equals("237");

        private static bool SeForDetalhe1(string recordString) =>
            recordString.StartsWith("101") || recordString.StartsWith("102");

        /// <summary>
        /// The account's occurrence list is cleared first, so the result holds only this file's
        /// details. Only the first header is used, and file data is left unchanged when no header
        /// was parsed.
        /// </summary>
        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            var headerDeArquivo =
                listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() ==
                                typeof(BancoBradescoCob400HeaderCresol))
                                .Cast<BancoBradescoCob400HeaderCresol>().FirstOrDefault();

            var detalhes = listaDeRegistrosDoArquivoDeExtrato
                .Where(c => c.GetType() ==
                            typeof(BancoBradescoCob400Detalhe1RetornoCresol)).Cast<BancoBradescoCob400Detalhe1RetornoCresol>()
                .ToList();

            if (headerDeArquivo != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = headerDeArquivo.DataGeracao;
                // The stored file name is reduced to its last path segment.
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = headerDeArquivo.Banco;
            }

            var ocorrenciasBanco = new TabelasDoBancoBradescoCob400Cresol().OcorrenciaBancarias();

            var contador = 0;
            var total = detalhes.Count;
            foreach (var detalhe1Retorno in detalhes)
            {
                contador++;

                // Progress is reported every 500 details, so with 1200 details it is reported at
                // 500 and 1000 only.
                if (contador % 500 == 0)
                {
                    var mensagem = $"Realizando a leitura do arquivo, " +
                                   $"ocorrências lidas {contador} de {total}";
                    progresso?.Invoke(contador, total, mensagem);
                }

                // The rejection field is split into two-character reason codes. Each code is
                // looked up among the reasons of the matching bank occurrence.
                var motivosOcorrenciaLidos = detalhe1Retorno.MotivoRejeicao.ListaDeStringsPorGroupDe(2);

                var ocorrencia = ocorrenciasBanco.FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

                var motivosOcorrencia = new List<MotivoOcorrencia>();

                foreach (var motivo in motivosOcorrenciaLidos)
                {
                    var motivoEncontrado = ocorrencia?.Motivos
                        .FirstOrDefault(m => m.Codigo == motivo);

                    // An unknown "00" is treated as empty and dropped. Any other unknown code is
                    // kept with an empty description.
                    if (motivoEncontrado == null && motivo == "00") continue;

                    var motivoOcorrencia = new MotivoOcorrencia
                    {
                        Codigo = motivoEncontrado?.Codigo ?? motivo,
                        Descricao = motivoEncontrado?.Descricao ?? ""
                    };
                    motivosOcorrencia.Add(motivoOcorrencia);
                }

                var dataCredito = detalhe1Retorno.DataCredito.ConverteStringParaData("ddMMyy");
                var dataOcorrencia = detalhe1Retorno.DataOcorrencia.ConverteDataParaString("dd/MM/yyyy");

                // Payment is assumed only when a credit date was parsed and an amount was paid.
                var houveCredito = dataCredito != DateTime.MinValue && detalhe1Retorno.ValorPago > 0;

                // Fallback: an occurrence whose status is "Baixado" with a paid amount counts as
                // payment even without a credit date, and its occurrence date is used as the
                // credit date.
                if (!houveCredito &&
                    ocorrencia?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() &&
                    detalhe1Retorno.ValorPago > 0)
                {
                    dataCredito = detalhe1Retorno.DataOcorrencia;
                    houveCredito = true;
                }

                var ocorrenciaCobranca = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.NossoNumero,
                    Banco = detalhe1Retorno.BancoCobrador,
                    DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    ValorCredito = detalhe1Retorno.ValorPago,
                    Carteira = detalhe1Retorno.Carteira,
                    Agencia = detalhe1Retorno.AgenciaCobradora,
                    DataOcorrencia = dataOcorrencia,
                    MotivosOcorrencia = motivosOcorrencia,
                    NumeroControle = detalhe1Retorno.NumeroControle?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,
                    ValorPago = detalhe1Retorno.ValorPago,
                    ValorMultaPaga = detalhe1Retorno.ValorMulta,
                    ValorAbatimento = detalhe1Retorno.ValorAbatimento,
                    ValorIof = detalhe1Retorno.ValorIof,
                    ValorTaxaCobranca = detalhe1Retorno.ValorTarifa,
                    ValorDesconto = detalhe1Retorno.ValorDesconto,
                    ValorOutrosAcrescimos = detalhe1Retorno.ValorOutroCredito,
                    Pagamento = houveCredito
                };

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
            }
        }

        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            // Fills and returns the same ContaCorrenteCobranca instance held by the reader.
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
