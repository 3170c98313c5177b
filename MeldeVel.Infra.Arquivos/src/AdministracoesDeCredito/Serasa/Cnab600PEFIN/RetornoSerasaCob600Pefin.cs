/*
 * Reads a Serasa PEFIN CNAB 600 return file. A FileHelpers multi-record engine picks each line's
 * record type from its first character, and the parsed records become credit-analysis transactions
 * on the inherited AdministracaoCredito. The first header supplies the file date. Each detail
 * record becomes one transaction, with its write-off reason and error codes looked up in the PEFIN
 * tables, and progress is reported every 500 details. Complementary and trailer records are
 * parsed, and complementary ones count toward the progress total, but neither feeds the
 * transactions.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN
{
    public class RetornoSerasaCob600Pefin : BaseLeitorDeArquivosAdminCredito
    {
        private const string Inclusao = "I";
        private const string OcorrenciaCodigoNaoInformado = "0";
        private const string DescricaoErroNaoCatalogado = "CODIGO DE ERRO NAO CATALOGADO";
        /// <summary>
        /// Width of each code inside the CodigoErro field, which holds several error codes back to
        /// back once spaces are removed.
        /// </summary>
        private const int TamanhoCodigoErro = 3;

        public RetornoSerasaCob600Pefin()
        {
            // Sets the inherited layout to the PEFIN CNAB 600 description.
            LayoutBancario = new SerasaCob600LayoutPefin();
        }

        /// <summary>
        /// Any type RecordSelector returns must be one of these four, or the engine cannot map the
        /// line.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
            => new(new RecordTypeSelector(RecordSelector),
                typeof(SerasaCob600DetalheComplementarPefin),
                typeof(SerasaCob600DetalhePefin),
                typeof(SerasaCob600HeaderPefin),
                typeof(SerasaCob600TrailerPefin));

        /// <summary>
        /// Header and trailer are tested before the detail types, and a line whose first character
        /// matches none of them throws, stopping the whole read.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeadersTrailers(recordString, out var type1)) return type1;
            if (ValidaDetalhes(recordString, out var type2)) return type2;

            throw new Exception("Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        private bool ValidaDetalhes(string recordString, out Type type2)
        {
            if (SeForDetalhe(recordString))
            {
                type2 = typeof(SerasaCob600DetalhePefin);
                return true;
            }

            if (SeForDetalheComplementar(recordString))
            {
                type2 = typeof(SerasaCob600DetalheComplementarPefin);
                return true;
            }

            type2 = null;
            return false;
        }

        private bool ValidaHeadersTrailers(string recordString, out Type type1)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type1 = typeof(SerasaCob600HeaderPefin);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type1 = typeof(SerasaCob600TrailerPefin);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// The leading character alone decides the record: "0" header, "1" detail, "5"
        /// complementary detail, "9" trailer.
        /// </summary>
        private bool SeForTrailerDoArquivo(string recordString) => recordString.StartsWith("9");
        private bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith("0");
        private bool SeForDetalhe(string recordString) => recordString.StartsWith("1");
        private bool SeForDetalheComplementar(string recordString) => recordString.StartsWith("5");

        protected override AdministracaoCredito ConvertaListaDeRegistrosEmTransacaoAdminCredito(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);

            return AdministracaoCredito;
        }

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Clearing first keeps a second read on the same instance from adding to the previous
            // file's transactions.
            AdministracaoCredito.TransacoesAnaliseCredito.Clear();

            // Only the first header counts, and without one the file date and name are left as
            // they were.
            var headerArquivo = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == typeof(SerasaCob600HeaderPefin))
                .Cast<SerasaCob600HeaderPefin>()
                .FirstOrDefault();


            var titulos = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == typeof(SerasaCob600DetalhePefin))
                .Cast<SerasaCob600DetalhePefin>().ToList();

            var compFinanceiras = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == (typeof(SerasaCob600DetalheComplementarPefin)))
                .Cast<SerasaCob600DetalheComplementarPefin>().ToList();

            if (headerArquivo != null)
            {
                AdministracaoCredito.DataDoArquivo = headerArquivo.DataDaGeracao;
                // Keeps only the file name, dropping any directory part of the stored path.
                AdministracaoCredito.NomeArquivo = Path.GetFileName(AdministracaoCredito.NomeArquivo);
            }

            var qtdeLida = 0;
            // The total also counts complementary records, which the loop never visits. For
            // example, 1000 details and 200 complementary records report at 500 and 1000 of 1200.
            var qtdeTotal = compFinanceiras.Count;
            qtdeTotal += titulos.Count;

            foreach (var titulo in titulos)
            {
                qtdeLida++;

                // Reports only on multiples of 500, so a file with fewer than 500 details reports
                // nothing, and a null callback is skipped.
                if (qtdeLida % 500 == 0)
                {
                    var texto = $"Realizando a leitura do arquivo, ocorrências lidas {qtdeLida} de {qtdeTotal}";
                    progresso?.Invoke(qtdeLida, qtdeTotal, texto);
                }

                var motivoOcorrencia = ObterMotivosOcorrencia(titulo);
                var errosDaOcorrencias = ObterErrosOcorrencia(titulo);


                var dataCompromisso = titulo.DataCompromisso.ConverteStringParaData("yyyyMMdd");
                var dataOcorrencia = titulo.DataOCorrencia.ConverteStringParaData("yyyyMMdd");
                // A positive ValorCompromisso wins, otherwise Valor is used. For example,
                // ValorCompromisso 0 and Valor 150 give 150.
                var valorTitulo = (titulo.ValorCompromisso > 0) ? titulo.ValorCompromisso : titulo.Valor;
                // Paid only when the commitment date is not DateTime.MinValue and the commitment
                // value is above zero.
                var pago = dataCompromisso != DateTime.MinValue && titulo.ValorCompromisso > 0;

                // A blank MotivoBaixa gives code "0". Any operation other than "I" is treated as
                // exclusion. The debtor document falls back to the second coobligor when the first
                // is empty. DocumentoId drops leading zeros, so "000123" becomes "123". ErroCodigo
                // is the first error's code, or empty when there are none.
                var detalhe = new TransacaoAnaliseCredito
                {
                    OcorrenciaCodigo = !string.IsNullOrEmpty(titulo.MotivoBaixa.RemovaEspacos()) ? titulo.MotivoBaixa.RemovaEspacos() : OcorrenciaCodigoNaoInformado,
                    CodigoOperacao = (titulo.CodigoOperacao == Inclusao) ? EnumTipoDeOperacao.Inclusao.To<int>() : EnumTipoDeOperacao.Exclusao.To<int>(),
                    InscricaoSacado = (!string.IsNullOrEmpty(titulo.PrimeiroDocCoobrigado)) ? titulo.PrimeiroDocCoobrigado : titulo.SegundoDocCoobrigado,
                    NossoNumero = titulo.NumContrato.RemovaEspacos(),
                    DataOcorrencia = dataOcorrencia,
                    DocumentoId = titulo.NossoNumero.TrimStart('0'),
                    DataCompromisso = dataCompromisso,
                    DataTerminoContrato = titulo.DataTerminoContrato,
                    DataVencimento = dataCompromisso,
                    ValorCompromisso = valorTitulo,
                    CodigoNaturesa = titulo.CodigoNaturesa,
                    MotivoOcorrencia = motivoOcorrencia,
                    ErroCodigo = errosDaOcorrencias.FirstOrDefault()?.Codigo ?? string.Empty,
                    OcorrenciaErro = errosDaOcorrencias,
                    Pago = pago
                };

                AdministracaoCredito.TransacoesAnaliseCredito.Add(detalhe);
            }
        }

        /// <summary>
        /// Builds the PEFIN error table again on every call, once per detail. Each code keeps its
        /// file order, and a code missing from the table becomes a rejected entry with the generic
        /// description.
        /// </summary>
        private static List<OcorrenciaErroAdminCredito> ObterErrosOcorrencia(SerasaCob600DetalhePefin detalhe)
        {
            var codigosErros = detalhe.CodigoErro.RemovaEspacos().ListaDeStringsPorGroupDe(TamanhoCodigoErro);

            if (!codigosErros.Any()) return new List<OcorrenciaErroAdminCredito>();

            var motivosErros = new TabelasPefin().ErrosPefin();

            return codigosErros.Select(codigoErro => motivosErros.FirstOrDefault(m => m.Codigo == codigoErro) ?? ObterErroNaoCatalogado(codigoErro)).ToList();
        }

        private static OcorrenciaErroAdminCredito ObterErroNaoCatalogado(string codigoErro) => new()
        {
            Codigo = codigoErro,
            Descricao = DescricaoErroNaoCatalogado,
            StatusTitulo = EnumAdminCreditoStatus.Rejeitado.To<int>()
        };

        /// <summary>
        /// A blank write-off reason gives an empty motive object. A reason missing from the table
        /// gives empty Codigo and Descricao and StatusTitulo 0.
        /// </summary>
        private static MotivoOcorrenciaAdminCredito ObterMotivosOcorrencia(SerasaCob600DetalhePefin detalhe)
        {
            var motivoBaixa = detalhe.MotivoBaixa.RemovaEspacos();

            if (string.IsNullOrEmpty(motivoBaixa)) return new MotivoOcorrenciaAdminCredito();

            var ocorrenciaBancariaMotivo = new TabelasPefin().OcorrenciaBancariasMotivos();
            var motivosOcorrenciaBaixa = ocorrenciaBancariaMotivo.FirstOrDefault(m => m.Codigo == motivoBaixa);

            var retorno = new MotivoOcorrenciaAdminCredito
            {
                Codigo = motivosOcorrenciaBaixa?.Codigo ?? string.Empty,
                Descricao = motivosOcorrenciaBaixa?.Descricao ?? string.Empty,
                StatusTitulo = motivosOcorrenciaBaixa?.StatusTitulo.To<int>() ?? default
            };

            return retorno;
        }
    }
}
