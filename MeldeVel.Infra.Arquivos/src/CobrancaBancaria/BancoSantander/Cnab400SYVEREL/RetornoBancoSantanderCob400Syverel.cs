/*
 * Reads a bank collection return file in a 400-column layout and turns it into a collection
 * account holding one occurrence per detail line. The file engine asks RecordSelector for the type
 * of each line, testing header, then trailer, then detail prefixes, and throws on any other line.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then hands the parsed records to
 * PreencheListaDeRegistro. That method fills the inherited ContaCorrenteCobranca with header data,
 * mapped detail fields and reason codes looked up in the bank's occurrence table. It returns that
 * same shared object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL
{
    public class RetornoBancoSantanderCob400Syverel : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoSantanderCob400Syverel()
        {
            // The layout object is set once here, so every read by this instance uses this
            // 400-column layout.
            LayoutBancario = new BancoSantanderCob400LayoutSyverel();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var record = new RecordTypeSelector(RecordSelector);
            // Only these three record types can come out of the engine, so the selector must
            // return one of them.
            return new MultiRecordEngine(record, typeof(BancoSantanderCob400HeaderRetornoSyverel), typeof(BancoSantanderCob400Detalhe1RetornoSyverel), typeof(BancoSantanderCob400TrailerRetornoSyverel));
        }

        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            // Header and trailer are tested before detail, so a line matching both kinds is typed
            // as header or trailer.
            if (ValidaHeadersTrailers(recordString, out var type)) return type;
            if (ValidaDetalhes(recordString, out var type1)) return type1;
            throw new Exception($"Não foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoSantanderCob400HeaderRetornoSyverel);
                return true;
            }
            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoSantanderCob400TrailerRetornoSyverel);
                return true;
            }
            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoSantanderCob400Detalhe1RetornoSyverel);
                return true;
            }
            type1 = null;
            return false;
        }

        /// <summary>
        /// The Substring call runs only after the prefix matches, because &amp;&amp;
        /// short-circuits. A matching line shorter than 79 characters would make it throw.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => (recordString.StartsWith($"{"0"}{EnumTipoDeArquivo.Retorno.To<int>()}RETORNO")) && (recordString.Substring(76, 3).Equals("107"));

        /// <summary>
        /// Any line that starts with "9" followed by the integer value of EnumTipoDeArquivo.Retorno
        /// counts as a trailer, whatever comes after.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString) => (recordString.StartsWith($"{"9"}{EnumTipoDeArquivo.Retorno.To<int>()}"));

        /// <summary>
        /// Both the "101" and "102" prefixes map to the same detail type.
        /// </summary>
        private static bool SeForDetalhe1(string recordString) => (recordString.StartsWith("101") || recordString.StartsWith("102"));

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso = null)
        {
            // The shared occurrence list is emptied first. Without this, a second read would
            // append to the first one's occurrences.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
            var headerRetorno = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoSantanderCob400HeaderRetornoSyverel)).Cast<BancoSantanderCob400HeaderRetornoSyverel>().FirstOrDefault();
            var listaDeDetalhes1 = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoSantanderCob400Detalhe1RetornoSyverel)).Cast<BancoSantanderCob400Detalhe1RetornoSyverel>().ToList();
 
            // When no header is found, the file date, name and bank keep whatever values they
            // already held.
            if (headerRetorno != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = headerRetorno.DataMovimento.ConverteStringParaData("ddMMyy");
                // This keeps only the file name. For example, "C:\ret\arq.ret" becomes "arq.ret".
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = headerRetorno.Banco;
            }

            var tabelas = new TabelasDoBancoSantander400Syverel();
            var ocorrenciasBancarias = tabelas.OcorrenciaBancarias();
            
            int cont = 0, contTotal = listaDeDetalhes1.Count;

            foreach (var detalhe1Retorno in listaDeDetalhes1)
            {
                cont++;
                // Progress is reported on every 500th detail only. With 1200 details it fires at
                // 500 and 1000, and never at 1200.
                if (cont % 500 == 0)
                {
                    var msg = $"Realizando a leitura do arquivo, ocorrências lidas {cont} de {contTotal}";

                    progresso?.Invoke(cont, contTotal, msg);
                }

                var motivo1 = detalhe1Retorno.MotivoRejeicao;
                var listaDeMotivos = motivo1.ListaDeStringsPorGroupDe(2);

                // If the occurrence code is not in the table, ocorrencia is null, so every reason
                // below is kept with an empty description.
                var ocorrencia = ocorrenciasBancarias.FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

                var listaMotivosOcorrencia = new List<MotivoOcorrencia>();
                foreach (var motivo in listaDeMotivos)
                {
                    var motivoOcorrencia = ocorrencia?.Motivos.FirstOrDefault(m => m.Codigo == motivo);
                    // A "00" piece is dropped only when the table has no entry for it. Other
                    // unknown codes are still recorded, with an empty description.
                    if (motivoOcorrencia == null && motivo == "00")
                        continue;

                    var motivoOcorrenciaDb = new MotivoOcorrencia
                    {
                        Codigo = motivoOcorrencia?.Codigo ?? motivo,
                        Descricao = motivoOcorrencia?.Descricao ?? ""
                    };
                    listaMotivosOcorrencia.Add(motivoOcorrenciaDb);
                }

                var dataCredito = detalhe1Retorno.DataDoCredito.ConverteStringParaData("ddMMyy");
                var dataOcorrenciaString = detalhe1Retorno.DataOcorrencia.ConverteDataParaString("dd/MM/yyyy");
                // A line counts as a payment only when its credit date differs from
                // DateTime.MinValue and the paid amount is positive.
                bool pagamento = dataCredito != DateTime.MinValue && detalhe1Retorno.ValorPago > 0;

                var novaOcorrencia = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.IdentificacaoTitulo?.Trim(),
                    Banco = detalhe1Retorno.Banco,
                    DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    ValorCredito = detalhe1Retorno.ValorPago,
                    Carteira = detalhe1Retorno.CodigoCarteira,
                    Agencia = detalhe1Retorno.AgenciaCobradora,
                    DataOcorrencia = dataOcorrenciaString,
                    MotivosOcorrencia = listaMotivosOcorrencia,
                    NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,
                    ValorPago = detalhe1Retorno.ValorDoTitulo,
                    ValorJurosPago = detalhe1Retorno.JurosMora,
                    ValorAbatimento = detalhe1Retorno.ValorAbatimento,
                    ValorIof = detalhe1Retorno.ValorIof,
                    ValorTaxaCobranca = detalhe1Retorno.ValorDespesa,
                    ValorDesconto = detalhe1Retorno.ValorDesconto,
                    Pagamento = pagamento
                };

                this.ContaCorrenteCobranca.OcorrenciasCobranca.Add(novaOcorrencia);
            }
        }

        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // The list is filled in place, and the same inherited object is returned afterwards.
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
