/*
 * Reads a CNAB 150 return file for direct debit into the shared ContaCorrenteCobranca that the
 * base reader holds. The selector sends each line to a record type by its first letter (F, B, A or
 * Z), and the engine built here parses the file with those types. The parsed records then go to
 * PreencheListaDeRegistro. It takes file data from the first header and makes one
 * OcorrenciaCobranca for each F segment. Each occurrence gets reason codes and a payment flag,
 * both looked up in the bank's occurrence table.
 */
using FileHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab150.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab150
{
    public class RetornoCaixaCob150DebitoCc : BaseLeitorDeArquivosCobranca
    {
        public RetornoCaixaCob150DebitoCc()
        {
            // The layout is set here, so every read by this reader uses the Caixa CNAB 150 layout.
            LayoutBancario = new BancoCaixaCob150Layout();
        }
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);
            return ContaCorrenteCobranca;
        }
        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Clearing first means a second conversion with the same instance replaces the old
            // occurrences rather than adding to them.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
            var registroDeHeader = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoCaixaCob150SegmentoAHeader)).Cast<BancoCaixaCob150SegmentoAHeader>().FirstOrDefault();
            // Only F segments become occurrences; B, E and trailer records are parsed but not used
            // here.
            var registrosValidos = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoCaixaCob150SegmentoF)).Cast<BancoCaixaCob150SegmentoF>().ToList();
            // With no header, the file date, bank and name stay as they were, and each occurrence
            // copies whatever Banco already holds.
            if (registroDeHeader != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = registroDeHeader.DataGeracao;
                // Keeps only the file name, so a path such as "C:\ret\deb.txt" is stored as
                // "deb.txt".
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = registroDeHeader.Banco;
            }
            var tabelaBancaria = new TabelasDoBancoCaixaCnab150().OcorrenciaBancarias();
            var contadorDeLeituras = 0;
            var totalDeDetalhes = registrosValidos.Count();
            foreach (var detalhe1Retorno in registrosValidos)
            {
                contadorDeLeituras++;
                // Progress is reported only at multiples of 500. A file with 1,200 F records
                // reports at 500 and 1,000, and one with fewer than 500 reports nothing.
                if (contadorDeLeituras % 500 == 0)
                {
                    var mensagemDeProgresso = string.Format("Realizando a leitura do arquivo, ocorrências lidas {0} de {1}", contadorDeLeituras, totalDeDetalhes);
                    progresso?.Invoke(contadorDeLeituras, totalDeDetalhes, mensagemDeProgresso);
                }
                // The same return code is matched whole against the table below and also split
                // into the reason codes read by the inner loop.
                var codigosDeMotivo = detalhe1Retorno.CodigoDeRetorno.ListaDeStringsPorGroupDe(2);
                var tabelaBancaria1 = tabelaBancaria.FirstOrDefault(x => x.Codigo == detalhe1Retorno.CodigoDeRetorno);

                var motivosOcorrencia = new List<MotivoOcorrencia>();

                foreach (var motivo in codigosDeMotivo)
                {
                    var motivoBancario = tabelaBancaria1 != null ? tabelaBancaria1.Motivos.FirstOrDefault(m => m.Codigo == motivo) : null;
                    // An unknown "00" is dropped. Other codes missing from the table are still
                    // kept, with an empty description.
                    if (motivoBancario == null && motivo == "00") continue;
                    var next = new MotivoOcorrencia
                    {
                        Codigo = motivoBancario?.Codigo ?? motivo,
                        Descricao = motivoBancario?.Descricao ?? ""
                    };

                    motivosOcorrencia.Add(next);
                }

                // The due date field, read as yyyyMMdd, is used as the occurrence date.
                var dataPagamento = detalhe1Retorno.DataVencimento.ConverteStringParaData("yyyyMMdd");
                // Status 4 in the bank table marks a payment; a return code missing from the table
                // counts as not paid.
                var pagamento = tabelaBancaria1?.StatusTitulo == 4;
                // For unpaid records DataCredito holds DateTime.MinValue formatted as dd/MM/yyyy,
                // not an empty value.
                var creditFixedDate = DateTime.MinValue;
                if (pagamento)
                {
                    creditFixedDate = dataPagamento;
                }

                var ocorrencia = new OcorrenciaCobranca
                {
                    DataOcorrencia = dataPagamento.ConverteDataParaString("dd/MM/yyyy"),
                    DataCredito = creditFixedDate.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.CodigoDeRetorno,
                    ValorCredito = detalhe1Retorno.ValorOriginalDebitado,
                    Agencia = detalhe1Retorno.AgenciaDebito,
                    MotivosOcorrencia = motivosOcorrencia,
                    NumeroControle = detalhe1Retorno.UsoDaEmpresa?.TrimStart(new []{'0'}).Trim(),
                    Banco = ContaCorrenteCobranca.Banco,
                    Pagamento = pagamento
                };

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrencia);
            }
        }


        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(RecordSelector,
                typeof(BancoCaixaCob150SegmentoAHeader),
                typeof(BancoCaixaCob150SegmentoB),
                typeof(BancoCaixaCob150SegmentoE),
                typeof(BancoCaixaCob150SegmentoF),
                typeof(BancoCaixaCob150SegmentoZTrailer));
        }
        /// <summary>
        /// Detail letters are tested before header and trailer letters. A line starting with any
        /// other letter throws, which stops the whole read.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaDetalhes(recordString, out Type type2)) return type2;
            if (ValidaHeadersTrailers(recordString, out Type type1)) return type1;
            throw new Exception("Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        private bool ValidaDetalhes(string recordString, out Type type2)
        {
            if (SeForSegmentoF(recordString))
            {
                type2 = typeof(BancoCaixaCob150SegmentoF);
                return true;
            }
            if (SeForSegmentoB(recordString))
            {
                type2 = typeof(BancoCaixaCob150SegmentoB);
                return true;
            }

            type2 = null;
            return false;
        }


        private bool SeForSegmentoB(string recordString)
        {
            return recordString.StartsWith("B");
        }

        private bool SeForSegmentoF(string recordString)
        {
            return recordString.StartsWith("F");
        }

        private bool ValidaHeadersTrailers(string recordString, out Type type1)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type1 = typeof(BancoCaixaCob150SegmentoAHeader);
                return true;
            }
            if (SeForTrailerDoArquivo(recordString))
            {
                type1 = typeof(BancoCaixaCob150SegmentoZTrailer);
                return true;
            }

            type1 = null;
            return false;
        }

        private bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("Z");
        }

        private bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("A");
        }
    }
}
