/*
 * Builds the CNAB 240 vendor charge remittance as an ordered list of record objects that the
 * FileHelpers multi-record engine writes out. CrieListaDeRegistros first rejects any document
 * without a payer name, then emits the file header, splits the documents into lots of up to 48,
 * and emits for each lot a lot header, a K and L segment pair per document, and a lot trailer,
 * followed by the file trailer. The lot counter, the per-lot record sequence and the per-lot
 * record total are instance state shared by the builder methods. These methods must run in this
 * order for the counts and sequence numbers to come out right.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND
{
    public class RemessaBeldeLorCob240Vendor : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Fixed codes sent in the header, lot header and L segment. AcaoRemessaEntradaDeTitulos is
        /// compared with the account's remittance action in ObterNossoNumero rather than written
        /// directly.
        /// </summary>
        private const string CobrancaCedentePadrao = "0014";
        private const string TipoDeVencimentoVariavel = "2";
        private const string QuantidadeDeParcelaUnica = "1";
        private const string FormaDePagamentoBoleto = "0";
        private const string SemEqualizacao = "0";
        private const string ModalidadeDeEqualizacaoPreFixada = "1";
        private const string NaoProtestar = "3";
        private const string AcaoRemessaEntradaDeTitulos = "01";

        /// <summary>
        /// Each document produces two detail records, so a full lot holds 48 × 2 + 2 = 98 records.
        /// </summary>
        private const int QuantidadeMaximaDeTitulosPorLote = 48;

        /// <summary>
        /// Reset to zero at the start of each lot; only K and L segments consume numbers from it.
        /// </summary>
        private int SequencialRegistroLote { get; set; }
        /// <summary>
        /// Counts every record of the current lot, header and trailer included, and becomes the lot
        /// trailer's record count.
        /// </summary>
        private int TotalRegistroLote { get; set; }
        /// <summary>
        /// Doubles as the current lot's number, because it is incremented before the lot header
        /// reads it.
        /// </summary>
        private int QuantidadeDeLotes { get; set; }

        /// <summary>
        /// Captured once per generation so the file header, every lot header and every
        /// DataFinanciamento carry the same date; HoraGeracao reads the clock separately.
        /// </summary>
        private DateTime DataDaGeracao { get; set; }

        public RemessaBeldeLorCob240Vendor()
        {
            LayoutBancario = new BeldeLorCob240VendorLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine needs every record type that the list from CrieListaDeRegistros can
            // contain.
            return new MultiRecordEngine(
                   typeof(BeldeLorCob240Header),
                   typeof(BeldeLorCob240VendorHeaderLote),
                   typeof(BeldeLorCob240VendorSegmentoK),
                   typeof(BeldeLorCob240VendorSegmentoL),
                   typeof(BeldeLorCob240VendorTrailerLote),
                   typeof(BeldeLorCob240Trailer));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            // The lot counter is reset here so that a second generation on the same instance
            // numbers its lots from 1 again.
            DataDaGeracao = DateTime.Today;

            QuantidadeDeLotes = 0;

            // Validation runs before any record is built, so a missing name aborts the whole
            // remittance instead of yielding a partial list.
            ValidarNomeDosCompradores();

            var registros = new List<object> { ObterHeaderDoArquivo() };

            var documentos = ContaCorrenteCobranca.DocumentosCobranca;

            // The index advances in steps of 48. With 100 documents, i takes 0, 48 and 96, giving
            // lots of 48, 48 and 4 documents and QuantidadeDeLotes = 3.
            for (int i = 0; i < documentos.Count; i += QuantidadeMaximaDeTitulosPorLote)
            {
                var documentosDoLote = documentos.Skip(i).Take(QuantidadeMaximaDeTitulosPorLote);

                registros.AddRange(ObterRegistrosDoLote(documentosDoLote));
            }

            // Count + 1 includes the trailer itself. One lot of 2 documents gives 1 file header +
            // 1 lot header + 4 segments + 1 lot trailer = 7 records, so the trailer reports 8.
            registros.Add(ObterTrailerDoArquivo(registros.Count + 1));

            return registros;
        }

        private void ValidarNomeDosCompradores()
        {
            // A null Sacado also counts as a missing name, because the null-conditional makes
            // IsNullOrWhiteSpace see null.
            var documentoSemNomeDoPagador = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault(documento => string.IsNullOrWhiteSpace(documento.Sacado?.Nome));

            if (documentoSemNomeDoPagador == null) return;

            throw new Exception($"Nome do comprador do título [{documentoSemNomeDoPagador.NumeroDocumento}] está vazio. Verifique a razão social do pagador do boleto no cadastro do PN com CPF/CNPJ [{documentoSemNomeDoPagador.Sacado?.CnpjCpf}].");
        }

        private IEnumerable<object> ObterRegistrosDoLote(IEnumerable<DocumentoCobranca> documentosDoLote)
        {
            // The increment must precede ObterHeaderDoLote, which turns the counter into the lot
            // number (1 for the first lot).
            QuantidadeDeLotes++;

            SequencialRegistroLote = 0;
            TotalRegistroLote = 0;

            var headerDeLote = ObterHeaderDoLote();
            var registros = new List<object> { headerDeLote };

            // The lot number is read back from the header so that every detail record and the lot
            // trailer carry the same value.
            registros.AddRange(ObterDetalhes(documentosDoLote, headerDeLote.LoteDeServico));

            registros.Add(ObterTrailerDoLote(headerDeLote.LoteDeServico));

            return registros;
        }

        private IEnumerable<object> ObterDetalhes(IEnumerable<DocumentoCobranca> documentosDoLote, string loteDeServico)
        {
            // Each document yields K then L in that order. ToList forces the deferred Skip/Take
            // and the counter side effects to run now, before ObterTrailerDoLote reads
            // TotalRegistroLote.
            return documentosDoLote
                .SelectMany(documento => new object[] { ObterSegmentoK(documento, loteDeServico), ObterSegmentoL(documento, loteDeServico) })
                .ToList();
        }

        private BeldeLorCob240Header ObterHeaderDoArquivo()
        {
            return new BeldeLorCob240Header
            {
                Banco = ContaCorrenteCobranca.Banco,
                Agencia = ObterAgencia(),
                AgenciaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ObterConta(),
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                CodigoConvenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos().RemovaEspacos(),
                CobrancaCedente = CobrancaCedentePadrao,
                NumeroDaCarteira = ContaCorrenteCobranca.Carteira.Codigo,
                VariacaoDaCarteira = ContaCorrenteCobranca.OutrasInformacoes1,
                CodigoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataGeracao = DataDaGeracao,
                HoraGeracao = DateTime.Now.ToString("HHmmss"),
                NomeDaEmpresa = ObterNomeDoVendedor(),
                NomeDoBanco = "BELDELOR S.A",
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };
        }

        private BeldeLorCob240VendorHeaderLote ObterHeaderDoLote()
        {
            // Counts the lot header toward the lot total but takes no sequence number.
            TotalRegistroLote++;

            return new BeldeLorCob240VendorHeaderLote
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = QuantidadeDeLotes.ToString(),
                TipoOperacao = "R",
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                CodigoConvenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos().RemovaEspacos(),
                CobrancaCedente = CobrancaCedentePadrao,
                NumeroDaCarteira = ContaCorrenteCobranca.Carteira.Codigo,
                VariacaoDaCarteira = ContaCorrenteCobranca.OutrasInformacoes1,
                Agencia = ObterAgencia(),
                AgenciaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ObterConta(),
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                NomeDaEmpresa = ObterNomeDoVendedor(),
                NumeroRemessaRetorno = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                DataGravacao = DataDaGeracao.ToString("ddMMyyyy")
            };
        }

        private BeldeLorCob240VendorSegmentoK ObterSegmentoK(DocumentoCobranca documento, string loteDeServico)
        {
            // In a lot with two documents, the segments get the sequence numbers K=1, L=2, K=3,
            // L=4.
            TotalRegistroLote++;

            return new BeldeLorCob240VendorSegmentoK
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteDeServico,
                SequencialRegistroLote = ObterProximoSequencialDoLote().ToString(),
                CodigoMovimento = ContaCorrenteCobranca.AcaoRemessa,
                TipoInscricao = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                NumeroInscricao = documento.Sacado.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                NomeComprador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoComprador = ObterEnderecoDoComprador(documento.Sacado),
                BairroComprador = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepComprador = documento.Sacado.Cep.RemovaSimbolos(),
                CidadeComprador = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                UfComprador = documento.Sacado.Uf.EmMaiusculo(),
                NossoNumero = ObterNossoNumero(documento),
                CodigoDoProgramaOperacional = ObterSomenteDigitos(ContaCorrenteCobranca.OutrasInformacoes2),
                UsoEmpresaBeneficiario = documento.NumeroControle
            };
        }

        private BeldeLorCob240VendorSegmentoL ObterSegmentoL(DocumentoCobranca documento, string loteDeServico)
        {
            TotalRegistroLote++;

            return new BeldeLorCob240VendorSegmentoL
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteDeServico,
                SequencialRegistroLote = ObterProximoSequencialDoLote().ToString(),
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                NumeroDoDocumento = ObterSomenteDigitos(documento.NumeroDocumento),
                NumeroDoContrato = ObterNumeroDoContrato(),
                DataEmissaoTitulo = documento.DataDocumento,
                DataFinanciamento = DataDaGeracao,
                ValorNominal = documento.ValorDocumento,
                TaxaVendedor = ContaCorrenteCobranca.TaxaVendedor,
                TaxaComprador = ContaCorrenteCobranca.TaxaComprador,
                MoedaDoVendedor = 9.ToString(),
                MoedaDoComprador = 9.ToString(),
                DataPrimeiroVencimento = documento.DataVencimento,
                DataVencimentoFinal = documento.DataVencimento,
                TipoDeVencimento = TipoDeVencimentoVariavel,
                QuantidadeDeParcelas = QuantidadeDeParcelaUnica,
                FormaDePagamento = FormaDePagamentoBoleto,
                TipoDeEqualizacao = SemEqualizacao,
                ModalidadeDaEqualizacao = ModalidadeDeEqualizacaoPreFixada,
                FormaDePagamentoDoIof = ContaCorrenteCobranca.FormaPagamentoIofVendor.To<int>().ToString(),
                CodigoParaProtesto = NaoProtestar,
                ValorDeAbatimento = documento.ValorAbatimento,
                EspecieDoTitulo = documento.TipoDocumento
            };
        }

        private BeldeLorCob240VendorTrailerLote ObterTrailerDoLote(string loteDeServico)
        {
            // With 3 documents, the total is 1 header + 6 segments + this trailer = 8.
            TotalRegistroLote++;

            return new BeldeLorCob240VendorTrailerLote
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteDeServico,
                QuantidadeRegistroLote = TotalRegistroLote.ToString()
            };
        }

        private BeldeLorCob240Trailer ObterTrailerDoArquivo(int quantidadeDeRegistros)
        {
            return new BeldeLorCob240Trailer
            {
                Banco = ContaCorrenteCobranca.Banco,
                QuantidadeLote = QuantidadeDeLotes.ToString(),
                QuantidadeRegistro = quantidadeDeRegistros.ToString()
            };
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // The number is left empty only when the bank generates it and the action is entry of
            // titles ("01"). In every other case the document's own number is sent.
            bool bancoGeraNossoNumero = documento.BancoGeraNossoNumero && ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaEntradaDeTitulos;

            if (bancoGeraNossoNumero) return string.Empty;

            // Hyphens are removed, so "12345-6" becomes "123456"; a null NossoNumero stays null.
            return documento.NossoNumero?.RemoveCharacter("-");
        }

        private string ObterNumeroDoContrato()
        {
            // The vendor contract number takes precedence, and OutrasInformacoes3 is used only
            // when it is null or blank. Either way only its digits are kept.
            if (!string.IsNullOrWhiteSpace(ContaCorrenteCobranca.NumeroDoContratoVendor)) return ObterSomenteDigitos(ContaCorrenteCobranca.NumeroDoContratoVendor);

            return ObterSomenteDigitos(ContaCorrenteCobranca.OutrasInformacoes3);
        }

        private static string ObterSomenteDigitos(string valor)
        {
            // Null becomes an empty string, and "12.345/6-7" becomes "1234567".
            return new string((valor ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        private string ObterAgencia()
        {
            // Keeps the text before the first hyphen, so "1234-5" gives "1234"; a value without a
            // hyphen is returned whole.
            return ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
        }

        private string ObterConta()
        {
            return ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
        }

        private string ObterNomeDoVendedor()
        {
            return ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoDoComprador(IEntidadeBancaria comprador)
        {
            // Missing parts interpolate as empty text. Trim then removes the trailing space left
            // when the complement is empty, after the text has been uppercased and stripped of
            // accents and symbols.
            return $"{comprador.TipoDeEndereco} {comprador.Endereco}, {comprador.NumeroDoEndereco} {comprador.ComplementoDoEndereco}"
                       .EmMaiusculo()
                       .RemoverAcentos()
                       .RemovaSimbolos()
                       .Trim();
        }

        private int ObterProximoSequencialDoLote()
        {
            // Pre-increment, so after the reset the first call in a lot returns 1.
            return ++SequencialRegistroLote;
        }

        private static string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            // CNPJ maps to "2" and CPF to "1"; any other inscription type is sent as "0".
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                default:
                    return "0";
            }
        }
    }
}
