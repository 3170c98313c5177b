/*
 * Reads a Banco Kobold CNAB400 return file. RecordSelector picks a record class for each line, and
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca turns the parsed detail records into
 * OcorrenciaCobranca entries on the shared ContaCorrenteCobranca. Header data is applied before
 * the details, because each occurrence copies the account's Banco. Occurrence and reason codes are
 * resolved against the table from TabelasDoBancoKobold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoKobold.Cnab400.Registros.Retorno;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoKobold.Cnab400
{
    public class RetornoBancoKoboldCob400 : BaseLeitorDeArquivosCobranca
    {
        #region Constructor

        public RetornoBancoKoboldCob400()
        {
            LayoutBancario = new BancoKoboldCob400Layout();
        }

        #endregion

        #region Base Methods

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(
                RecordSelector,
                typeof(Registros.BancoKoboldCob400Header),
                typeof(BancoKoboldCob400Detalhe1Retorno),
                typeof(Registros.BancoKoboldCob400Trailer));

        /// <summary>
        /// The header and trailer tests run before the detail test. A line that matches none of
        /// them stops the read with an exception quoting that line.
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
                type = typeof(Registros.BancoKoboldCob400Header);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(Registros.BancoKoboldCob400Trailer);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoKoboldCob400Detalhe1Retorno);
                return true;
            }

            type1 = null;
            return false;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// A header must start with "0", then the integer value of EnumTipoDeArquivo.Retorno, then
        /// "RETORNO", and must hold "KOBOLD" in the six characters from index 101. Trailers and
        /// details are recognised only by their first character, "9" or "1".
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith($"{"0"}{EnumTipoDeArquivo.Retorno.To<int>()}RETORNO") && recordString.Substring(101, 6).Equals("KOBOLD");
        private static bool SeForTrailerDoArquivo(string recordString) => recordString.StartsWith("9");
        private static bool SeForDetalhe1(string recordString) => recordString.StartsWith("1");

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            // Cleared first, so afterwards the account holds only this file's occurrences.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            // Records are picked by exact runtime type, and only the first header is used.
            var header = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(Registros.BancoKoboldCob400Header)).Cast<Registros.BancoKoboldCob400Header>().FirstOrDefault();
            var retornoRegistros = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoKoboldCob400Detalhe1Retorno)).Cast<BancoKoboldCob400Detalhe1Retorno>().ToList();

            // Without a header, DataDoArquivo, NomeArquivo and Banco keep their earlier values,
            // and each occurrence copies that Banco.
            if (header != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = header.DataGeracao;
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = LayoutModelos.Modelo10001;
            }

            var ocorrenciaBancaria = new TabelasDoBancoKobold().OcorrenciaBancarias();

            int quantidadeProcessada = 0;
            var quantidadeRegistrosProcessar = retornoRegistros.Count;
            foreach (var detalhe1Retorno in retornoRegistros)
            {
                quantidadeProcessada += 1;
                // Progress is reported on every 500th record: 1,200 records report at 500 and
                // 1,000, and fewer than 500 report nothing.
                if (quantidadeProcessada % 500 == 0)
                {
                    var informativo = $"Realizando a leitura do arquivo, ocorrências lidas {quantidadeProcessada} de {quantidadeRegistrosProcessar}";
                    progresso?.Invoke(quantidadeProcessada, quantidadeRegistrosProcessar, informativo);
                }
                // The rejection field is split into groups of 2 characters, and each group is
                // matched as one reason code.
                var motivoList = detalhe1Retorno.MotivoRejeicao.ListaDeStringsPorGroupDe(2);

                // An unknown occurrence code leaves ocorrencia null, so each reason keeps its raw
                // code and an empty description.
                var ocorrencia = ocorrenciaBancaria.FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);
                var motivos = new List<MotivoOcorrencia>();
                foreach (var motivo in motivoList)
                {
                    var motivoObjeto = ocorrencia?.Motivos.FirstOrDefault(m => m.Codigo == motivo);
                    // A "00" group with no table entry is skipped; any other unknown code is kept.
                    // For "00A1", "00" is dropped unless the table lists it, and "A1" is added.
                    if (motivoObjeto == null && motivo == "00")
                    {
                        continue;
                    }

                    var motivoOcorrencia = new MotivoOcorrencia
                    {
                        Codigo = motivoObjeto?.Codigo ?? motivo,
                        Descricao = motivoObjeto?.Descricao ?? ""
                    };
                    motivos.Add(motivoOcorrencia);
                }
                
                var dataPagamento = detalhe1Retorno.DataPagamento.ConverteStringParaData("ddMMyy");
                var dataOcorrencia = detalhe1Retorno.DataOcorrencia.ConverteStringParaData("ddMMyy").ToString("dd/MM/yyyy");

                // Counts as a payment only when the parsed payment date is not DateTime.MinValue
                // and the title value is above zero.
                var seEhRegistroDePagamento = (dataPagamento != DateTime.MinValue && detalhe1Retorno.ValorDoTitulo > 0);

                // ValorCredito and ValorPago are both ValorDoTitulo minus ValorAbatimento: 100.00
                // minus 5.00 gives 95.00. Interest, discount, fine and fee are set to 0.
                // NumeroControle drops leading zeros and then surrounding spaces, so "000123  "
                // becomes "123".
                var ocorrenciaCobranca = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.NossoNumero,
                    Banco = ContaCorrenteCobranca.Banco,
                    DataCredito = dataPagamento.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    ValorCredito = detalhe1Retorno.ValorDoTitulo - detalhe1Retorno.ValorAbatimento,
                    ContaBancaria = detalhe1Retorno.Convenio,
                    DataOcorrencia = dataOcorrencia,
                    MotivosOcorrencia = motivos,
                    NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,

                    ValorPago = detalhe1Retorno.ValorDoTitulo - detalhe1Retorno.ValorAbatimento,
                    ValorAbatimento = detalhe1Retorno.ValorAbatimento,
                    ValorJurosPago = 0,
                    ValorDesconto = 0,
                    ValorMultaPaga = 0,
                    ValorTaxaCobranca = 0,

                    Pagamento = seEhRegistroDePagamento
                };

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
            }
        }

        /// <summary>
        /// Called by the base reader; it returns the same ContaCorrenteCobranca instance it has
        /// just filled.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);

            return ContaCorrenteCobranca;
        }

        #endregion
    }
}
