/*
 * Reads a Santander CNAB 400 return file in the Sofisa layout into the inherited
 * ContaCorrenteCobranca. A FileHelpers MultiRecordEngine sends each line through RecordSelector,
 * which maps it to a header, detail or trailer record type. The conversion override then takes the
 * parsed records: the header fills the file date, file name and bank. Each detail becomes one
 * OcorrenciaCobranca whose reason codes are looked up in the Santander 400 occurrence table.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SOF.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SOF
{
    public class RetornoBancoSantanderCob400Sofisa : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoSantanderCob400Sofisa()
        {
            // The layout is set at construction, so it is in place before any read.
            LayoutBancario = new BancoSantanderCob400LayoutSofisa();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Only these three record types can come out of a parse, and RecordSelector must
            // return one of them for every line.
            return new MultiRecordEngine(new RecordTypeSelector(RecordSelector),
                typeof(BancoSantanderCob400HeaderRetornoSofisa),
                typeof(BancoSantanderCob400Detalhe1RetornoSofisa),
                typeof(BancoSantanderCob400TrailerRetornoSofisa));
        }

        /// <summary>
        /// Header and trailer are tested before details. A line that matches none of the checks
        /// throws, showing the offending line in the message.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {

            Type type;
            if (ValidaHeadersTrailers(recordString, out type)) return type;
            Type type1;
            if (ValidaDetalhes(recordString, out type1)) return type1;

            throw new Exception($"Não foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoSantanderCob400HeaderRetornoSofisa);
                return true;
            }
            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoSantanderCob400TrailerRetornoSofisa);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString,  out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoSantanderCob400Detalhe1RetornoSofisa);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// A header starts with "0", then the integer value of EnumTipoDeArquivo.Retorno, then
        /// "RETORNO", and has "637" at positions 76 to 78. Because of &amp;&amp;, Substring runs
        /// only once the prefix matches.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith($@"{0}{EnumTipoDeArquivo.Retorno.To<int>()}RETORNO") && recordString.Substring(76, 3).Equals("637");

        /// <summary>
        /// A trailer starts with "9" followed by the Retorno value, and has "637" at positions 4 to
        /// 6.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString) => recordString.StartsWith($@"{9}{EnumTipoDeArquivo.Retorno.To<int>()}") && recordString.Substring(4, 3).Equals("637");

        /// <summary>
        /// Details are picked by their first three characters alone, with no bank code check.
        /// </summary>
        private static bool SeForDetalhe1(string recordString) => recordString.StartsWith("101") || recordString.StartsWith("102");

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso = null)
        {
            // Clearing first keeps a second conversion from adding to the occurrences of an
            // earlier one.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            // Types are compared exactly, and only the first header is used. Trailer records are
            // read but not used here.
            var header = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoSantanderCob400HeaderRetornoSofisa)).Cast<BancoSantanderCob400HeaderRetornoSofisa>().FirstOrDefault();
            var detalhes = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoSantanderCob400Detalhe1RetornoSofisa)).Cast<BancoSantanderCob400Detalhe1RetornoSofisa>().ToList();

            if (header != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = header.DataMovimento.ConverteStringParaData("ddMMyy");
                // Only the name part of the existing NomeArquivo is kept. Without a header, the
                // date, name and bank keep whatever values they already had.
                ContaCorrenteCobranca.NomeArquivo = System.IO.Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = header.Banco;
            }

            var tabela = new TabelasDoBancoSantander400();
            var ocorrencias = tabela.OcorrenciaBancarias();

            var i = 0;
            var numeroLinhas = detalhes.Count;

            foreach (var detalhe1Retorno in detalhes)
            {
                i += 1;

                // Progress is reported every 500 details. For example, 1200 details report at 500
                // and 1000, with no report at 1200.
                if (i % 500 == 0)
                    progresso?.Invoke(i, numeroLinhas, $"Realizando a leitura do arquivo, ocorrências lidas {i} de {numeroLinhas}");

                var motivoOcorrenciasOriginais = detalhe1Retorno.MotivoRejeicao;
                // The reason field is split into groups of two characters. Each group is treated
                // as one reason code.
                var motivos = motivoOcorrenciasOriginais.ListaDeStringsPorGroupDe(2);
                // If the occurrence code is not in the table, ocorrenciaRetorno is null. Every
                // reason then keeps its raw code and gets an empty description.
                var ocorrenciaRetorno = ocorrencias.FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

                var motivosOcorrencias = new List<MotivoOcorrencia>();

                foreach (var motivo in motivos)
                {
                    var motivoOcorrenciaRetorno =
                        ocorrenciaRetorno?.Motivos.FirstOrDefault(m => m.Codigo == motivo);

                    // "00" is dropped only when the table has no such reason for this occurrence.
                    // A "00" that the table lists is kept.
                    if (motivoOcorrenciaRetorno == null && motivo == "00") continue;

                    var motivoOcorrencia = new MotivoOcorrencia
                    {
                        Codigo = motivoOcorrenciaRetorno?.Codigo ?? motivo,
                        Descricao = motivoOcorrenciaRetorno?.Descricao ?? ""
                    };

                    motivosOcorrencias.Add(motivoOcorrencia);
                }

                // Pagamento is true only when the credit date does not convert to
                // DateTime.MinValue and ValorPago is above zero.
                var dataCredito = detalhe1Retorno.DataDoCredito.ConverteStringParaData("ddMMyy");
                var dataOcorrencia = detalhe1Retorno.DataOcorrencia.ConverteDataParaString("dd/MM/yyyy");
                var registroValido = dataCredito != DateTime.MinValue && detalhe1Retorno.ValorPago > 0;

                var ocorrenciaCobranca = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.NossoNumero.PadLeft(13,'0'),
                    Banco = ContaCorrenteCobranca.Banco,
                    DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    ValorCredito = detalhe1Retorno.ValorPago,
                    Carteira = detalhe1Retorno.CodigoCarteira,
                    Agencia = detalhe1Retorno.IdentEmpresaAgencia,
                    ContaBancaria = detalhe1Retorno.IdentEmpresaConta.TrimStart('0'),
                    DataOcorrencia = dataOcorrencia,
                    MotivosOcorrencia = motivosOcorrencias,
                    NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,
                    ValorPago = detalhe1Retorno.ValorDoTitulo,
                    ValorJurosPago = detalhe1Retorno.ValorJurosMora,
                    ValorAbatimento = detalhe1Retorno.ValorAbatimento,
                    ValorIof = detalhe1Retorno.ValorIof,
                    ValorTaxaCobranca = detalhe1Retorno.ValorTarifa,
                    ValorDesconto = detalhe1Retorno.ValorDesconto,
                    Pagamento = registroValido,
                    NossoNumeroCorrespondente = detalhe1Retorno.NossoNumeroCorrespondente.Trim()
                };

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
                
            }
        }

        /// <summary>
        /// This returns the same inherited ContaCorrenteCobranca instance that
        /// PreencheListaDeRegistro fills.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
