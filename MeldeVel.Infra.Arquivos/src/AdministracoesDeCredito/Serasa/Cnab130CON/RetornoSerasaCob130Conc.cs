/*
 * Reads a reconciliation file back into AdministracaoCredito. A record selector types each line as
 * header, trailer or title detail from its first two characters, and FileHelpers parses each line
 * into the matching record. Existing transactions are then cleared, and the header sets the period
 * end and file name. Each detail becomes a TransacaoAnaliseCredito carrying the header's reserved
 * values, with the title number split back into serial or document id and instalment.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130CON.Registros;
using SerasaCob130HeaderConc = MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC.Registros.SerasaCob130HeaderRec;
using SerasaCob130TrailerConc = MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC.Registros.SerasaCob130TrailerRec;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130CON
{
    public class RetornoSerasaCob130Conc : BaseLeitorDeArquivosAdminCredito
    {
        public RetornoSerasaCob130Conc()
        {
            LayoutBancario = new SerasaCob130LayoutConc();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var engine = new MultiRecordEngine(RecordSelector, typeof(SerasaCob130DetalheTituloConc),
                typeof(SerasaCob130HeaderConc),
                typeof(SerasaCob130TrailerConc));

            return engine;
        }

        /// <summary>
        /// Header and trailer are tested before detail. A line whose second character is '0' is
        /// taken as a header even when its first is not, for example "10…". A line that matches
        /// nothing throws, with the line's text in the message.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type type1;
            if (ValidaHeadersTrailers(recordString, out type1)) return type1;
            Type type2;
            if (ValidaDetalhes(recordString, out type2)) return type2;
            throw new Exception("Não foi possível identificar o registro do arquivo para a linha [" + recordString +
                                "]");
        }

        private bool ValidaDetalhes(string recordString, out Type type2)
        {
            if (SeForDetalheTitulo(recordString))
            {
                type2 = typeof(SerasaCob130DetalheTituloConc);
                return true;
            }
            type2 = null;
            return false;
        }

        private bool ValidaHeadersTrailers(string recordString, out Type type1)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type1 = typeof(SerasaCob130HeaderConc);
                return true;
            }
            if (SeForTrailerDoArquivo(recordString))
            {
                type1 = typeof(SerasaCob130TrailerConc);
                return true;
            }
            type1 = null;
            return false;
        }

        /// <summary>
        /// Substring(1, 1) throws for a line shorter than two characters, so such a line never
        /// reaches the detail test.
        /// </summary>
        private bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.Substring(1, 1).Equals("9");
        }

        private bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.Substring(1, 1).Equals("0");
        }

        /// <summary>
        /// "01…" fails both earlier tests because its second character is '1', so it only matches
        /// here.
        /// </summary>
        private bool SeForDetalheTitulo(string recordString)
        {
            return recordString.StartsWith("01");
        }

        protected override AdministracaoCredito ConvertaListaDeRegistrosEmTransacaoAdminCredito(
            object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);

            return AdministracaoCredito;
        }

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Clearing first means each read replaces any transactions left in
            // AdministracaoCredito instead of appending to them.
            AdministracaoCredito.TransacoesAnaliseCredito.Clear();

            // Exact type comparison picks the first record parsed as the header type; derived
            // types would not match.
            var header = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == typeof(SerasaCob130HeaderConc))
                .Cast<SerasaCob130HeaderConc>()
                .FirstOrDefault();

            var detalhesTituloRetorno = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == typeof(SerasaCob130DetalheTituloConc))
                .Cast<SerasaCob130DetalheTituloConc>()
                .ToList();


            if (header != null)
            {
                // Path.GetFileName keeps only the file name and drops any directory part of the
                // stored path.
                AdministracaoCredito.NomeArquivo = Path.GetFileName(AdministracaoCredito.NomeArquivo);
                AdministracaoCredito.DataFimPeriodo = header.DataFinalPeriodo.ConverteStringParaData("yyyyMMdd");
            }
            PreencherOcorrenciaRetorno(progresso, detalhesTituloRetorno, header);
        }

        private void PreencherOcorrenciaRetorno(Action<int, int, string> progresso, System.Collections.Generic.List<SerasaCob130DetalheTituloConc> detalhesTituloRetorno, SerasaCob130HeaderConc header)
        {
            int linhasLidas = 0;
            var linhasTotais = detalhesTituloRetorno.Count;

            foreach (var detalheTitulo in detalhesTituloRetorno)
            {
                linhasLidas++;
                // Progress is reported only on every 500th detail. With 1200 details it fires at
                // 500 and 1000, and a file with fewer than 500 reports nothing. A null callback is
                // skipped.
                if (linhasLidas % 500 == 0)
                {
                    var data = string.Format("Realizando a leitura do arquivo, ocorrências lidas {0} de {1}", linhasLidas, linhasTotais);
                    progresso?.Invoke(linhasLidas, linhasTotais, data);
                }

                var dataPagamento = detalheTitulo.DataPagamento.ConverteStringParaData();
                // A title counts as paid only when the parsed payment date is not
                // DateTime.MinValue and its value is above zero.
                var pago = dataPagamento != DateTime.MinValue && detalheTitulo.ValorTitulo > 0;
                var ocorrenciaCobranca = new TransacaoAnaliseCredito
                {
                    DataEmissao = detalheTitulo.DataEmissaoTitulo,
                    DataVencimento = detalheTitulo.DataVencimento,
                    DataPagamento = dataPagamento,
                    DataOcorrencia = detalheTitulo.DataEmissaoTitulo,
                    DataCompromisso = detalheTitulo.DataEmissaoTitulo,
                    ValorCompromisso = detalheTitulo.ValorTitulo,
                    InscricaoSacado = detalheTitulo.CnpjSacado,
                    ReservadoSerasa1 = header.ReservadoSerasa,
                    ReservadoSerasa2 = detalheTitulo.ReservadoSerasa,
                    ReservadoSerasa3 = header.DataFinalPeriodo,
                    Pago = pago
                };
                PreencherDetalhesTitulo(detalheTitulo, ocorrenciaCobranca);
                AdministracaoCredito.TransacoesAnaliseCredito.Add(ocorrenciaCobranca);
            }
        }

        private void PreencherDetalhesTitulo(SerasaCob130DetalheTituloConc detalheTitulo,
                                                                                                        TransacaoAnaliseCredito ocorrenciaCobranca)
        {
            // The long field wins when it is not blank. Spaces are removed and the first two
            // characters dropped, so "#D12345678/12" becomes "12345678/12", which reverses what
            // the sender writes.
            var numeroTituloCompleto = string.IsNullOrWhiteSpace(detalheTitulo.NumTituloMaisQueDezPos)
                ? detalheTitulo.NumTituloAteDezPos.RemovaEspacos()
                : detalheTitulo.NumTituloMaisQueDezPos.RemovaEspacos().Substring(2);

            // Whatever precedes the first '/' fills both SerialDaNf and DocumentoId, because the
            // line does not say which of the two the sender used.
            var serieEDocumentoSeparados = numeroTituloCompleto.Split('/');

            ocorrenciaCobranca.NossoNumero = numeroTituloCompleto;
            ocorrenciaCobranca.SerialDaNf = serieEDocumentoSeparados[0];
            ocorrenciaCobranca.DocumentoId = serieEDocumentoSeparados[0];
            // "12345678/12" gives instalment 12. A number with no '/' defaults to instalment 1.
            ocorrenciaCobranca.Parcela = serieEDocumentoSeparados.Length > 1 ? serieEDocumentoSeparados[1].To<int>() : 1.To<int>();
        }
    }
}
