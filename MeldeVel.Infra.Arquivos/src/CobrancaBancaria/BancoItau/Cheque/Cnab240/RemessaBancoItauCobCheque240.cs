/*
 * Builds an Itaú CNAB 240 cheque remittance as a list of records for a FileHelpers multi-record
 * engine, in this order: a file header, one batch header, one D segment per cheque in
 * ContaCorrenteCobranca.DocumentosCobranca, a batch trailer and a file trailer. The batch count
 * TotalRegistroLote and the running total TotalValor are instance state. The detail loop fills
 * them and the trailers then read them, so the batch header must be created before the cheques and
 * the trailers after them. Headers and trailers take cedente data from ContaCorrenteCobranca,
 * while each D segment takes emitter and cheque data from its own document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240
{
    public class RemessaBancoItauCobCheque240 : BaseGerarArquivoRemessaCobranca
    {
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Batch number, raised from 0 to 1 by ObterHeaderLote, written as LoteDeServico on the
        /// batch header and copied to every D segment.
        /// </summary>
        private int LoteDeRegistro { get; set; }
        /// <summary>
        /// Records in the batch: 1 after the batch header, plus one per cheque, plus one for the
        /// batch trailer.
        /// </summary>
        private int TotalRegistroLote {get;set;}
        /// <summary>
        /// Sum of ValorDocumento over all cheques, written to both trailers; for example, cheques
        /// of 100.00 and 250.50 give 350.50.
        /// </summary>
        private decimal TotalValor { get; set; } = 0;

        public RemessaBancoItauCobCheque240()
        {
            LayoutBancario = new BancoItauCobCheque240Layout();
        }

        private const string TipoOperacao = "C";
        private const string TipoServico = "06";
        private const string FormaDeLancamento = "01";
        /// <summary>
        /// Written as TipoDeposito on the batch header; because it is not "1", ObterDataBoa fills
        /// DataBoa on every D segment.
        /// </summary>
        private const string DepositoAPrazo = "2";
        private const string EntradaDigitacao = "2";

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine is built from these five record classes, one for each kind of object that
            // CrieListaDeRegistros adds.
            var recordTypeArray = new[]
            {
                typeof(BancoItauCobCheque240Header),
                typeof(BancoItauCobCheque240HeaderLote),
                typeof(BancoItauCobCheque240SegmentoD),
                typeof(BancoItauCobCheque240TrailerLote),
                typeof(BancoItauCobCheque240Trailer),
            };
            return new MultiRecordEngine(recordTypeArray);
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            // The trailers read TotalValor and TotalRegistroLote, which only hold their final
            // values after AdicioneRegistros has gone through all cheques.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailerTrailerLote = ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(trailerTrailerLote);

            var trailer = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailer);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            var headerLote = ObterHeaderLote();
            listaDeRegistros.Add(headerLote);

            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                TotalValor += documento.ValorDocumento;
                // Each cheque advances the file sequence and the batch count before its detail is
                // built, so its SequencialRegistroLote is the batch count less the batch header.
                SequencialRegistroArquivo++;
                TotalRegistroLote++;

                var segmentoD = ObterSegmentoD(documento, headerLote);
                // Ties each detail to batch 1, the number the batch header was given.
                segmentoD.LoteDeServico = headerLote.LoteDeServico;

                listaDeRegistros.Add(segmentoD);
            }

        }
        /// <summary>
        /// Agency and account keep only the part before the first hyphen, so "1234-5" becomes
        /// "1234", while the check digit comes from the cedente account rather than from the
        /// document. With three cheques, TotalRegistroLote is 2, 3 and 4 when each segment is
        /// built, giving SequencialRegistroLote values 1, 2 and 3. The emitter name is upper-cased
        /// and has its accents and symbols removed.
        /// </summary>
        private BancoItauCobCheque240SegmentoD ObterSegmentoD(DocumentoCobranca documento, BancoItauCobCheque240HeaderLote headerLote)
        {
            return new BancoItauCobCheque240SegmentoD
            {
                TipoInscricao = ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao),
                NumeroInscricao = documento.Cedente.CnpjCpf.RemovaSimbolos(),
                ValorCheque = documento.ValorDocumento,
                Cmc7 = documento.ChequeCodigoDeBarra.RetornaSomenteNumeros(),
                SequencialRegistroLote = (TotalRegistroLote - 1).ToString(),
                Agencia = documento.AgenciaCedente.Split('-')[0],
                Conta = documento.ContaCedente.Split('-')[0],
                DigitoAgenciaEConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta,
                NomeEmitente = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoInscricaoEmitente = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                NumInscricaoEmitente = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                DataMovimento = documento.DataDocumento.ConverteDataParaString("ddMMyyyy"),
                DataBoa = ObterDataBoa(documento, headerLote),
                SeuNumero = documento.NumeroControle,
                FormaEntradaDeDados = EntradaDigitacao,
            };
        }

        /// <summary>
        /// Returns the document date as ddMMyyyy unless the batch deposit type is "1", in which
        /// case DataBoa is empty; the batch header built in this class always uses "2".
        /// </summary>
        private string ObterDataBoa(DocumentoCobranca documento, BancoItauCobCheque240HeaderLote headerLote)
        {
            return headerLote.TipoDeposito != "1" ? documento.DataDocumento.ConverteDataParaString("ddMMyyyy") : string.Empty;
        }

        /// <summary>
        /// Opens the single batch: LoteDeRegistro becomes 1 and the batch header becomes the first
        /// record counted in TotalRegistroLote.
        /// </summary>
        private BancoItauCobCheque240HeaderLote ObterHeaderLote()
        {
            LoteDeRegistro++;
            TotalRegistroLote++;
            SequencialRegistroArquivo++;
            
            return new BancoItauCobCheque240HeaderLote
            {
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                DigitoAgenciaEConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta,
                TipoOperacao = TipoOperacao,
                TipoServico = TipoServico,
                LoteDeServico = LoteDeRegistro.ToString(),
                FormaLancamento = FormaDeLancamento,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                TipoDeposito = DepositoAPrazo,
            };
        }

        private BancoItauCobCheque240Trailer ObterTrailer(List<object> listaDeRegistros)
        {
            // This counts batch trailers already added, which is 1 for the single batch.
            // QuantidadeRegistro counts every record in the file, file header and file trailer
            // included. With 3 cheques that gives 7.
            var listaDeTrailerLote = listaDeRegistros.Where(x => x.GetType() == typeof(BancoItauCobCheque240TrailerLote)).Cast<BancoItauCobCheque240TrailerLote>().ToList();
            var trailer = new BancoItauCobCheque240Trailer
            {
                TotalValor = TotalValor,
                QuantidadeLote = listaDeTrailerLote.Count().To<string>(),
                QuantidadeRegistro = (listaDeRegistros.Count + 1).ToString()
            };

            return trailer;
        }

        private BancoItauCobCheque240Header ObterRegistroHeaderArquivo()
        {
            var header = new BancoItauCobCheque240Header
            {
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                DigitoAgenciaEConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta,
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                DataGeracao = DateTime.Today,
                HoraGeracao = DateTime.Now.ToString("HHmmss"),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BANCO ITAU SA",
            };
            return header;
        }

        /// <summary>
        /// The trailer counts itself, so with three cheques QuantidadeRegistros is 5: batch header,
        /// three D segments and this trailer. LoteDeServico comes from the batch header already in
        /// the list and would be null only if no batch header had been added.
        /// </summary>
        private BancoItauCobCheque240TrailerLote ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            TotalRegistroLote++;
            SequencialRegistroArquivo++;

            var headerLote = (BancoItauCobCheque240HeaderLote)listaDeRegistros.FirstOrDefault(x => x.GetType() == typeof(BancoItauCobCheque240HeaderLote));
            var trailerLote = new BancoItauCobCheque240TrailerLote
            {
                TotalValor = TotalValor,
                LoteDeServico = headerLote?.LoteDeServico,
                Banco = ContaCorrenteCobranca.Banco,
                QuantidadeRegistros = TotalRegistroLote.ToString(),
                TipoDeInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia,
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta,
                DigitoAgenciaEConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta
            };

            return trailerLote;
        }
        /// <summary>
        /// Maps the inscription type to its code: CNPJ gives "2", CPF gives "1" and any other value
        /// gives "0".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj: return "2";
                case EnumTipoDeInscricaoGenerico.Cpf: return "1";
                default: return "0";
            }
        }
    }
}
