/*
 * Reads a CNAB 400 return file through a FileHelpers MultiRecordEngine and turns it into the
 * ContaCorrenteCobranca held by the base reader. RecordSelector maps each raw line to a header,
 * trailer or detail record type, and throws on any line it cannot classify. Conversion then
 * numbers the detail records in file order, copies header data onto the account, and builds one
 * OcorrenciaCobranca per Detalhe1 record. The type 3 and type 4 records that follow a Detalhe1, up
 * to the next Detalhe1, are attached to it as Pix data and credit split entries. That matching
 * depends on the Sequencia numbers being assigned before it runs.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400
{
    /// <summary>
    /// Overrides the two hooks of BaseLeitorDeArquivosCobranca that build the parsing engine and
    /// convert the parsed records into occurrences.
    /// </summary>
    public class RetornoBancoItauCob400 : BaseLeitorDeArquivosCobranca
    {
        /// <summary>
        /// Occurrence codes whose credit is treated as a fee: the conversion moves ValorDoCredito
        /// into ValorTaxaCobranca and sets ValorCredito to 0.
        /// </summary>
        const string ocorrenciaTarifa80 = "80";
        const string ocorrenciaTarifa83 = "83";

        public RetornoBancoItauCob400()
        {
            LayoutBancario = new BancoItauCob400Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The selector must return one of these five types, because the engine builds each
            // line as the type the selector returns.
            var engine = new MultiRecordEngine
                (
                    new RecordTypeSelector(RecordSelector),
                    typeof(BancoItauCob400HeaderRetorno),
                    typeof(BancoItauCob400Detalhe1Retorno),
                    typeof(BancoItauCob400Detalhe3Retorno),
                    typeof(BancoItauCob400Detalhe4Retorno),
                    typeof(BancoItauCob400TrailerRetorno)
                );
            return engine;
        }

        private Type RecordSelector(MultiRecordEngine engine, string recordString)

        {
            // Header and trailer are tested before the detail patterns, so a line matching both is
            // taken as header or trailer. Any unrecognised line aborts the whole read with an
            // exception that quotes the line.
            if (ValidaHeadersTrailers(recordString, out Type type)) return type;
            if (ValidaDetalhes(recordString, out Type type1)) return type1;
            throw new Exception("Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            var strEmprestimo = "EMPRESTIMO";

            if (SeForHeaderDoArquivo(recordString))
            {
                // Characters 11 to 25 of the header are searched for EMPRESTIMO, and such a file
                // is rejected outright instead of being parsed.
                if (recordString.Substring(11, 15).Contains(strEmprestimo))
                    throw new Exception("Arquivo incompatível com o layout! Não permitido arquivo de desconto");

                type = typeof(BancoItauCob400HeaderRetorno);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoItauCob400TrailerRetorno);
                return true;
            }
            type = null;
            return false;
        }
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoItauCob400Detalhe1Retorno);
                return true;
            }

            if (SeForDetalhe3(recordString))
            {
                type1 = typeof(BancoItauCob400Detalhe3Retorno);
                return true;
            }

            if (SeForDetalhe4(recordString))
            {
                type1 = typeof(BancoItauCob400Detalhe4Retorno);
                return true;
            }

            type1 = null;
            return false;
        }
        /// <summary>
        /// Types 3 and 4 are told apart by the first character alone.
        /// </summary>
        private static bool SeForDetalhe3(string recordString) => recordString.StartsWith("3");
        private static bool SeForDetalhe4(string recordString) => recordString.StartsWith("4");

        /// <summary>
        /// A header starts with 0, the integer value of EnumTipoDeArquivo.Retorno and RETORNO, and
        /// has 341 in the three characters from offset 76.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith($"{"0"}{Arquivos.EnumTipoDeArquivo.Retorno.To<int>()}{"RETORNO"}") && recordString.Substring(76, 3).Equals("341");
        /// <summary>
        /// A trailer starts with 9 plus the same enum value and has 341 in the three characters
        /// from offset 4.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString) => recordString.StartsWith($"{"9"}{Arquivos.EnumTipoDeArquivo.Retorno.To<int>()}") && recordString.Substring(4, 3).Equals("341");
        /// <summary>
        /// Type 1 lines must start with 101 or 102 and have 00 at offsets 21 and 22; any other type
        /// 1 line falls through and the selector throws.
        /// </summary>
        private static bool SeForDetalhe1(string recordString) => (recordString.StartsWith("101") || recordString.StartsWith("102")) && recordString.Substring(21, 2).Equals("00");

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso = null)
        {
            // Clearing first keeps a second conversion on the same instance from appending to the
            // occurrences of an earlier file.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            // Sequencia must be set before the loop, because the windows that pair type 3 and 4
            // records with their Detalhe1 compare these numbers.
            PreencherSequenciaSeNecessario(listaDeRegistrosDoArquivo);

            // Records are split by exact runtime type. Only the first header is used; without one,
            // DataDoArquivo, NomeArquivo and Banco keep whatever the account already held.
            var arquivosHeader = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCob400HeaderRetorno)).Cast<BancoItauCob400HeaderRetorno>().FirstOrDefault();
            var arquivosDetalhe1 = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCob400Detalhe1Retorno)).Cast<BancoItauCob400Detalhe1Retorno>().ToList();
            var arquivosDetalhe3 = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCob400Detalhe3Retorno)).Cast<BancoItauCob400Detalhe3Retorno>().ToList();
            var arquivosDetalhe4 = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoItauCob400Detalhe4Retorno)).Cast<BancoItauCob400Detalhe4Retorno>().ToList();

            PreencherSequenciaSeNecessario(listaDeRegistrosDoArquivo);

            if (arquivosHeader != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = arquivosHeader.DataGeracao;
                // Any directory part of the stored name is dropped, leaving only the file name.
                ContaCorrenteCobranca.NomeArquivo = System.IO.Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = arquivosHeader.Banco;
            }

            List<OcorrenciaBancaria> listaOcorrenciaBancariaDoBancoItau = new TabelasDoBancoItau().OcorrenciaBancarias();
            var i = 0;
            var quantidadeDeDetalhes1 = arquivosDetalhe1.Count();
            foreach (var detalhe1Retorno in arquivosDetalhe1)
            {
                i++;
                // Progress is reported only on every 500th record: with 1200 records the callback
                // fires at 500 and 1000, not at the end.
                if (i % 500 == 0)
                {
                    var msg = $"Realizando a leitura do arquivo, ocorrências lidas {i} de {quantidadeDeDetalhes1}";
                    progresso?.Invoke(i, quantidadeDeDetalhes1, msg);
                }

                // Pegando o próximo Detalhe1 do arquivo para fazer comparação da sequencia
                var proximoDetalhe1 = arquivosDetalhe1.FirstOrDefault(l => l.Sequencia > detalhe1Retorno.Sequencia);
                // Since the list keeps file order, this is the Detalhe1 right after the current
                // one; 0 marks the last record and means no upper bound in the windows below.
                var sequenciaProximoDetalhe1 = proximoDetalhe1?.Sequencia ?? 0;

                // Each code in the rejection field is looked up in the motives of the occurrence
                // found by code; with no matching occurrence every lookup yields null.
                var listaMotivos = detalhe1Retorno.MotivoRejeicao.ListaDeStringsPorGroupDe(2);
                OcorrenciaBancaria ocorrenciaBancaria = listaOcorrenciaBancariaDoBancoItau.FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

                var ListaMotivosOcorrencia = new List<MotivoOcorrencia>();

                foreach (string motivo in listaMotivos)
                {
                    // A code missing from the table is still kept with an empty description,
                    // except 00, which is dropped.
                    OcorrenciaBancariaMotivo menssageMotivo = ocorrenciaBancaria?.Motivos.FirstOrDefault(m => m.Codigo == motivo);

                    if (menssageMotivo == null && motivo == "00") // motivo 00 = Indica que o arquivo foi processado corretamente com sucesso
                        continue;

                    var motivoOcorrencia = new MotivoOcorrencia { Codigo = menssageMotivo?.Codigo ?? motivo, Descricao = menssageMotivo?.Descricao ?? "" };

                    ListaMotivosOcorrencia.Add(motivoOcorrencia);
                }

                // When the credit date converts to DateTime.MinValue, the occurrence date is used
                // instead.
                var dataCredito = detalhe1Retorno.DataCredito.ConverteStringParaData("ddMMyy");
                if (dataCredito == DateTime.MinValue)
                {
                    //descontado em caixa
                    dataCredito = detalhe1Retorno.DataOcorrencia;
                }

                var dataOcorrenciaStr = detalhe1Retorno.DataOcorrencia.ConverteDataParaString("dd/MM/yyyy");
                // Pagamento is true only with a usable date and a credit above zero, so a credit
                // of 0 is never a payment.
                var recebimento = dataCredito != DateTime.MinValue && detalhe1Retorno.ValorDoCredito > 0;

                // ListaMotivosOcorrencia is assigned by reference, so Pix motives added further
                // down still reach MotivosOcorrencia. Occurrence 04 sets both
                // NaoAtualizarDadosCobranca and AtualizaDataDeVencimento.
                var ocorrenciaCobranca = new OcorrenciaCobranca
                {
                    NossoNumero = detalhe1Retorno.NossoNumero,
                    Banco = ContaCorrenteCobranca.Banco,
                    DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    ValorCredito = detalhe1Retorno.ValorDoCredito,
                    Carteira = detalhe1Retorno.NumeroCarteira,
                    Agencia = detalhe1Retorno.Agencia,
                    ContaBancaria = detalhe1Retorno.Conta + detalhe1Retorno.ContaDigito,
                    DataOcorrencia = dataOcorrenciaStr,
                    MotivosOcorrencia = ListaMotivosOcorrencia,
                    NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,
                    ValorPago = detalhe1Retorno.ValorDoTitulo,
                    ValorMultaPaga = detalhe1Retorno.ValorMoraMulta,
                    ValorAbatimento = detalhe1Retorno.ValorAbatimento.Trim().ConvertTo2Decimal(),
                    ValorIof = detalhe1Retorno.ValorIof,
                    ValorTaxaCobranca = detalhe1Retorno.TarifaCobranca,
                    ValorDesconto = detalhe1Retorno.ValorDesconto,
                    ValorOutrosAcrescimos = detalhe1Retorno.ValorOutroCredito,
                    JurosDoDesconto = detalhe1Retorno.JurosDoDesconto.ConvertTo2Decimal(),
                    Pagamento = recebimento,
                    NaoAtualizarDadosCobranca = detalhe1Retorno.Ocorrencia.Equals("04"),
                    DataVencimentoTitulo = (detalhe1Retorno.DataVencimento.ConverteStringParaData("ddMMyy")).ConverteDataParaString("dd/MM/yyyy"),
                    AtualizaDataDeVencimento = detalhe1Retorno.Ocorrencia.Equals("04")
                };

                var ocorrenciasTarifa = new List<string> { ocorrenciaTarifa80, ocorrenciaTarifa83 };

                // For codes 80 and 83 the credit is reported as a fee, overriding the
                // TarifaCobranca value set above.
                if (ocorrenciasTarifa.Contains(detalhe1Retorno?.Ocorrencia))
                {
                    ocorrenciaCobranca.ValorCredito = 0;
                    ocorrenciaCobranca.ValorTaxaCobranca = detalhe1Retorno.ValorDoCredito;
                }

                // The window holds records numbered after this Detalhe1 and before the next one.
                // Example: D1=1, D3=2, D4=3, D1=4 pairs 2 and 3 with the first D1; for the last D1
                // (4) any later record counts. Only the first type 3 in the window is used.
                var detalheRegistro3 = arquivosDetalhe3.FirstOrDefault(x => x.Sequencia > detalhe1Retorno.Sequencia && (x.Sequencia < sequenciaProximoDetalhe1 || sequenciaProximoDetalhe1 == 0));

                if (detalheRegistro3 != null)
                {
                    // A Pix error code becomes an extra motive only when the table knows it;
                    // unknown codes are ignored here, unlike the rejection codes above.
                    if (!string.IsNullOrEmpty(detalheRegistro3.CodigoErroPix?.Trim()))
                    {
                        OcorrenciaBancariaMotivo messageMotivo = ocorrenciaBancaria?.Motivos.FirstOrDefault(m => m.Codigo == detalheRegistro3.CodigoErroPix);
                        if (messageMotivo != null)
                        {
                            var motivoOcorrencia = new MotivoOcorrencia { Codigo = messageMotivo?.Codigo, Descricao = messageMotivo?.Descricao ?? "" };

                            ListaMotivosOcorrencia.Add(motivoOcorrencia);
                        }
                    }
                    ocorrenciaCobranca.QrCodePix = detalheRegistro3.QrCodePix.Trim();
                }

                // Every type 4 record in the same window contributes split entries, not just the
                // first.
                var detalhes4 = arquivosDetalhe4.Where(x => x.Sequencia > detalhe1Retorno.Sequencia && (x.Sequencia < sequenciaProximoDetalhe1 || sequenciaProximoDetalhe1 == 0)).ToList();

                detalhes4?.ForEach((detalhe4) =>
                {
                    var indice = 0;
                    // Each type 4 record has up to seven numbered slots, read by reflection from
                    // fields Agencia1 to Agencia7 and the matching Conta, ValorCredito and
                    // ValorEncargo fields.
                    while (indice < 7)
                    {
                        indice++;
                        var agencia = detalhe4.GetType().GetField($"Agencia{indice}").GetValue(detalhe4);
                        // A blank or all-zero agency ends the current record: the return leaves
                        // only this lambda, so later slots of the same record are skipped and
                        // ForEach moves to the next record.
                        if (string.IsNullOrEmpty(agencia?.ToString().TrimStart('0')))
                            return; /*pular para o próximo registro, continue não funciona*/

                        var conta = detalhe4.GetType().GetField($"Conta{indice}").GetValue(detalhe4);
                        var valorCredito = detalhe4.GetType().GetField($"ValorCredito{indice}").GetValue(detalhe4);
                        var valorEncargo = detalhe4.GetType().GetField($"ValorEncargo{indice}").GetValue(detalhe4);
                        // A null value becomes 0 instead of failing the conversion.
                        var valorCreditoDecimal = valorCredito != null ? valorCredito.To<decimal>() : 0;

                        // Each filled slot becomes one split entry that carries the parent
                        // occurrence's NossoNumero, NumeroControle and Banco.
                        var rateioCredito = new OcorrenciaRateioCredito
                        {
                            NossoNumero = ocorrenciaCobranca.NossoNumero,
                            NumeroControle = ocorrenciaCobranca.NumeroControle,
                            Banco = ocorrenciaCobranca.Banco,
                            Agencia = agencia.ToString(),
                            Conta = conta?.ToString(),
                            ValorCredito = valorCreditoDecimal,
                            ValorEncargo = valorEncargo != null ? valorEncargo.To<decimal>() : 0
                        };

                        ocorrenciaCobranca.OcorrenciasRateioCredito.Add(rateioCredito);
                    }
                });

                // The occurrence is added only after its motives and split entries are complete.
                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
            }
        }

        private void PreencherSequenciaSeNecessario(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Only detail records are numbered, from 1 in array order: header, D1, D3, D1, trailer
            // gives 1, 2, 3, and header and trailer get no number.
            var seq = 1;
            foreach (var registro in listaDeRegistrosDoArquivoDeRetorno)
            {
                switch (registro)
                {
                    case BancoItauCob400Detalhe1Retorno detalhe1Retorno:
                        detalhe1Retorno.Sequencia = seq;
                        seq++;
                        break;

                    case BancoItauCob400Detalhe3Retorno detalhe3Retorno:
                        detalhe3Retorno.Sequencia = seq;
                        seq++;
                        break;

                    case BancoItauCob400Detalhe4Retorno detalhe4Retorno:
                        detalhe4Retorno.Sequencia = seq;
                        seq++;
                        break;
                }
            }
        }

        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // The result is the same ContaCorrenteCobranca instance the reader holds, filled in
            // place.
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);

            return ContaCorrenteCobranca;
        }
    }
}
