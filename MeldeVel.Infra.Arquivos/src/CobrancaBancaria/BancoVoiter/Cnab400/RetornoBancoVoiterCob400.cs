/*
 * Reads a CNAB 400 return file for cobrança and turns its detail lines into OcorrenciaCobranca
 * entries on the shared ContaCorrenteCobranca. The FileHelpers engine sends each line to
 * RecordSelector, which picks the header, detail or trailer type from the line's first characters,
 * and any other line stops the read with an exception.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then hands the parsed records to
 * PreencheListaDeRegistro. That method replaces the account's occurrence list, copies header data
 * onto the account, and resolves each detail's occurrence code and reason codes through the table
 * in TabelasDoBancoVoiterCob400.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVoiter.Cnab400
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using MeldeVel.Infra.Arquivos.Arquivos;
    using MeldeVel.Infra.Arquivos.Bancos;
    using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVoiter.Cnab400.Registros.Retorno;
    using MeldeVel.Infra.Tipos.Extensoes;

    using FileHelpers;

    public class RetornoBancoVoiterCob400 : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoVoiterCob400()
        {
            LayoutBancario = new BancoVoiterCob400Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(RecordSelector, typeof(BancoVoiterCob400HeaderRetorno), typeof(BancoVoiterCob400Detalhe1Retorno), typeof(BancoVoiterCob400TrailerRetorno));

        /// <summary>
        /// Header and trailer are tested before the detail, so a line that matches a header or
        /// trailer pattern is never read as a detail.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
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
                type = typeof(BancoVoiterCob400HeaderRetorno);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoVoiterCob400TrailerRetorno);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoVoiterCob400Detalhe1Retorno);
                return true;
            }

            type1 = null;
            return false;
        }


        /// <summary>
        /// The header must start with "0", the integer value of EnumTipoDeArquivo.Retorno and
        /// "RETORNO", and must carry "653" in the three characters from index 76. A line with that
        /// prefix but shorter than 79 characters makes Substring throw. Any line starting with "9"
        /// is a trailer, and a detail must start with "101" or "102".
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith($"0{EnumTipoDeArquivo.Retorno.To<int>()}RETORNO") && recordString.Substring(76, 3).Equals("653");
        private static bool SeForTrailerDoArquivo(string recordString) => recordString.StartsWith("9");
        private static bool SeForDetalhe1(string recordString) => recordString.StartsWith("101") || recordString.StartsWith("102");

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            // Clearing the list first means each read replaces the earlier occurrences instead of
            // adding to them.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
            // Only the first header is used. If there is none, the account keeps its earlier date,
            // name and bank, and each occurrence falls back to bank "653".
            var headerRetorno = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoVoiterCob400HeaderRetorno)).Cast<BancoVoiterCob400HeaderRetorno>().FirstOrDefault();
            var detalhes = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoVoiterCob400Detalhe1Retorno)).Cast<BancoVoiterCob400Detalhe1Retorno>().ToList();

            if (headerRetorno != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = headerRetorno.DataGeracao;
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = headerRetorno.Banco;
            }

            var ocorrenciasBancarias = new TabelasDoBancoVoiterCob400().OcorrenciaBancarias();

            var index = 0;
            var total = detalhes.Count;

            foreach (var detalhe1Retorno in detalhes)
            {
                index++;
                // Progress is reported only at every 500th detail, so a file with 499 details or
                // fewer never reports progress.
                if (index % 500 == 0)
                    progresso?.Invoke(index, total, $"Realizando a leitura do arquivo, ocorrências lidas {index} de {total}");

                // The rejection field is broken into two-character codes, and each one is looked
                // up among the reasons of the matching occurrence. A code of "00" that is not in
                // the table is dropped. Any other unknown code is kept with an empty description.
                var motivos = detalhe1Retorno.IdentificacaoRejeitados.ListaDeStringsPorGroupDe(2);
                var ocorrenciaBancaria = ocorrenciasBancarias.FirstOrDefault(x => x.Codigo == detalhe1Retorno.CodigoOcorrencia);

                var motivosOcorrencia = new List<MotivoOcorrencia>();

                foreach (var motivo in motivos)
                {
                    var manto = ocorrenciaBancaria?.Motivos.FirstOrDefault(m => m.Codigo == motivo);
                    if (manto == null && motivo == "00")
                        continue;

                    var motivoOcorrencia = new MotivoOcorrencia
                    {
                        Codigo = manto?.Codigo ?? motivo,
                        Descricao = manto?.Descricao ?? ""
                    };

                    motivosOcorrencia.Add(motivoOcorrencia);
                }

                var ddMMyy = detalhe1Retorno.DataCredito.ConverteStringParaData("ddMMyy");


                var dataDaRemessa = detalhe1Retorno.DataOcorrencia.ConverteDataParaString("dd/MM/yyyy");
                // A DateTime.MinValue result stands for "no credit date". A detail counts as a
                // payment when it has a credit date and a paid value above zero. An occurrence
                // whose table status is Baixado also counts: with a paid value above zero the
                // occurrence date becomes the credit date, and with only a credit date the flag
                // alone is set.
                var pagamento = ddMMyy != DateTime.MinValue && detalhe1Retorno.ValorPago > decimal.Zero;

                if (!pagamento && ocorrenciaBancaria?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() && detalhe1Retorno.ValorPago > decimal.Zero)
                {
                    ddMMyy = detalhe1Retorno.DataOcorrencia;
                    pagamento = true;
                }
                else if (!pagamento && ocorrenciaBancaria?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() && ddMMyy != DateTime.MinValue)
                {
                    pagamento = true;
                }

                var ocorrenciaCobranca = new OcorrenciaCobranca();

                ocorrenciaCobranca.NossoNumero = detalhe1Retorno.NossoNumero.Trim();
                ocorrenciaCobranca.Banco = headerRetorno?.Banco ?? "653";
                ocorrenciaCobranca.DataCredito = ddMMyy.ConverteDataParaString("dd/MM/yyyy");
                ocorrenciaCobranca.OcorrenciaCodigo = detalhe1Retorno.CodigoOcorrencia;
                // ValorCredito takes the detail's ValorPago, while ValorPago takes the detail's
                // ValorDoTitulo.
                ocorrenciaCobranca.ValorCredito = detalhe1Retorno.ValorPago;
                ocorrenciaCobranca.Carteira = detalhe1Retorno.CodigoDaCarteira;
                ocorrenciaCobranca.Agencia = detalhe1Retorno.AgenciaCobradora;
                ocorrenciaCobranca.DataOcorrencia = dataDaRemessa;
                ocorrenciaCobranca.MotivosOcorrencia = motivosOcorrencia;
                // Leading zeros are stripped and the result is trimmed, so "000123 " becomes "123"
                // and an all-zero field becomes empty.
                ocorrenciaCobranca.NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim();
                ocorrenciaCobranca.NumeroDocumento = detalhe1Retorno.NumeroDocumento;
                ocorrenciaCobranca.ValorPago = detalhe1Retorno.ValorDoTitulo;
                ocorrenciaCobranca.ValorMultaPaga = detalhe1Retorno.ValorJuros;
                ocorrenciaCobranca.ValorAbatimento = detalhe1Retorno.ValorAbatimento;
                ocorrenciaCobranca.ValorIof = detalhe1Retorno.ValorIof;
                ocorrenciaCobranca.ValorTaxaCobranca = detalhe1Retorno.ValorDespesas;
                ocorrenciaCobranca.ValorDesconto = detalhe1Retorno.ValorDesconto;
                ocorrenciaCobranca.DataVencimentoTitulo = detalhe1Retorno.DataVencimento.ConverteStringParaData("ddMMyy").ConverteDataParaString("dd/MM/yyyy");
                ocorrenciaCobranca.Pagamento = pagamento;
                // Occurrence code "14" marks the entry as one whose due date must be updated.
                ocorrenciaCobranca.AtualizaDataDeVencimento = "14".Equals(detalhe1Retorno.CodigoOcorrencia);

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
            }
        }

        /// <summary>
        /// Fills the account this instance already holds and returns that same object, not a new
        /// one.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);

            return ContaCorrenteCobranca;
        }
    }
}
