/*
 * Builds the records of a fixed-layout collection remittance file, which the FileHelpers
 * multi-record engine then writes: a header, one detail record per collection document of the
 * current account, and a trailer, in that order. Every record takes its sequence number from one
 * counter kept on the instance. Building in this order gives the header 1, the details 2 to n+1
 * and the trailer n+2. Detail fields come from each document, its payer and the account settings,
 * with free text upper-cased and stripped of accents and symbols.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab444Trust.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab444Trust
{
    public class BancoItauCob444RemessaLanvaRa : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Compared with ModeloDaNota in PreencherEspecieTitulo to choose between the service and
        /// mercantile duplicate codes.
        /// </summary>
        private const int codNFSe = 46;
        private const int codNFe = 39;
        private const string CodDuplicataDeServico = "14";
        private const string CodDuplicataMercantil = "01";
        /// <summary>
        /// Only documents of this type get a species derived from the invoice model; every other
        /// type is sent unchanged.
        /// </summary>
        private const string TipoDeDocumentoDiversos = "99";

        /// <summary>
        /// Last sequence number handed out; it is 0 on a new instance and only
        /// ObterSequencialRegistroNoArquivo raises it.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        public BancoItauCob444RemessaLanvaRa()
        {
            LayoutBancario = new BancoItauCob444LayoutLanvaRa();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine can only write record objects of these three types, which are the types
            // CrieListaDeRegistros adds.
            return new MultiRecordEngine(typeof(BancoItauCob444HeaderLanvaRa),
                                         typeof(BancoItauCob444DetalheLanvaRa),
                                         typeof(BancoItauCob444TrailerLanvaRa));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // Order matters: each record draws its sequence number as it is built, so reordering
            // these calls would renumber the file.
            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // With no documents the list holds only the header and trailer, numbered 1 and 2.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe);
            }
        }

        private BancoItauCob444DetalheLanvaRa ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Initializer assignments run in written order, so each detail draws exactly one
            // sequence number. AgenciaCobradora uses the document's own agency when
            // CendenteDifBoleto is set, otherwise the account agency before the hyphen, e.g.
            // "1234-5" gives "1234". NossoNumero also keeps only the part before the hyphen, and a
            // null NossoNumero stays null.
            var registroDetalhe1 = new BancoItauCob444DetalheLanvaRa
            {
                TipoPessoaCedente = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                BancoCobranca = ContaCorrenteCobranca.OutrasInformacoes1,

                AgenciaCobradora = documento.CendenteDifBoleto ? documento.AgenciaCedente.RemovaSimbolos().Trim()
                                                               : ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Identificacao = documento.Aceito,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,

                SeuNumero = documento.NumeroControle,
                NossoNumero = documento.NossoNumero?.Split('-')[0],
                DataEmissao = documento.DataDocumento.ConverteDataParaString("ddMMyy"),
                DataVencimento = documento.DataVencimento.ConverteDataParaString("ddMMyy"),
                NumeroDocumento = documento.NumeroDocumento.RemovaSimbolos(),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoDoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                Especie = PreencherEspecieTitulo(documento),

                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                Coobrigacao = CodDuplicataMercantil,
                NumeroDoTermo = ContaCorrenteCobranca.OutrasInformacoes2,
                ValorPresente = documento.ValorDocumento,
                NomeSacadorAvalista = PreencherCedente(documento),
            };

            // Invoice key and number are set after construction because they depend on which
            // invoice lists are non-empty.
            PreencherChaveENumeroNotaFiscal(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private string PreencherEspecieTitulo(DocumentoCobranca documento)
        {
            // E.g. type "01" is returned as is; type "99" with ModeloDaNota equal to codNFSe gives
            // "14", with codNFe gives "01", and any other model gives CodigoModeloDaNota as text.
            if (documento.TipoDocumento != TipoDeDocumentoDiversos)
                return documento.TipoDocumento;

            switch (documento.ModeloDaNota)
            {
                case codNFSe: return CodDuplicataDeServico;
                case codNFe: return CodDuplicataMercantil;
                default: return documento.CodigoModeloDaNota.ToString();
            }
        }

        private void PreencherChaveENumeroNotaFiscal(BancoItauCob444DetalheLanvaRa registroDetalhe1, DocumentoCobranca documento)
        {
            // With no invoices of either kind, ChaveNfe and NumeroNota keep their default values.
            if (!documento.NotasFiscais.Any() && !documento.NotasFiscaisNfse.Any())
                return;

            // Only the first invoice is used; a missing key or number becomes an empty string.
            if (documento.NotasFiscais.Any())
            {
                registroDetalhe1.ChaveNfe = documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
                registroDetalhe1.NumeroNota = documento.NotasFiscais?.FirstOrDefault()?.Numero ?? "";
            }

            // When both lists have items, the NFS-e values below overwrite the ones just set from
            // NotasFiscais.
            if (!documento.NotasFiscaisNfse.Any())
                return;

            registroDetalhe1.ChaveNfe = documento.NotasFiscaisNfse?.FirstOrDefault()?.Chave ?? "";
            registroDetalhe1.NumeroNota = documento.NotasFiscaisNfse?.FirstOrDefault()?.Numero ?? "";
        }

        private string PreencherCedente(DocumentoCobranca documento)
        {
            // A non-blank guarantor text on the account takes precedence over the document's own
            // cedente.
            if (!string.IsNullOrEmpty(ContaCorrenteCobranca.SacadorAvalistaLicenca?.Trim()))
                return ContaCorrenteCobranca.SacadorAvalistaLicenca.RemoverAcentos().RemovaSimbolos().EmMaiusculo();

            // Name is padded or cut to exactly 45 characters, then the CNPJ/CPF digits are
            // left-padded with zeros to 14; e.g. CPF "123.456.789-09" becomes "00012345678909". A
            // missing document number gives fourteen zeros, and a null name adds nothing, since
            // concatenating null yields an empty string.
            var Nome = documento.Cedente?.Nome?.PadRight(45, ' ').Substring(0, 45)
                + (documento.Cedente?.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(14, '0') ?? Zero.ToString().PadLeft(14, '0'));

            return Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
        {
            // Produces "TYPE STREET, NUMBER - COMPLEMENT-DISTRICT"; null parts drop out as empty
            // strings while the separators stay, e.g. a missing complement gives "RUA FLORES, 10 -
            // -CENTRO". Trim applies only to the district part, not to the whole result.
            return documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                   " " +
                   documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                   ", " +
                   documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()+
                   " - " +
                   documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                   "-" +
                   (documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() ?? "")
                                                                                  .Trim();
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailer = ObterTrailer();
            listaDeRegistros.Add(registroTrailer);
        }

        private BancoItauCob444TrailerLanvaRa ObterTrailer()
        {
            // Built last, so its sequence number equals the total record count.
            return new BancoItauCob444TrailerLanvaRa
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>(),
            };
        }

        private BancoItauCob444HeaderLanvaRa ObterRegistroHeaderArquivo()
        {
            // The company name comes from the first document's custom field whose name matches
            // CampoNomeCedenteRemessa, compared after upper-casing both sides; if that field is
            // absent or empty, the account's cedente name is used.
            var meuCampo = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault()?.MeusCampos.FirstOrDefault(x => x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo());

            string nomeCedente;

            if (string.IsNullOrEmpty(meuCampo?.Valor?.ToString()))
                nomeCedente = ContaCorrenteCobranca.Cedente.Nome;
            else
                nomeCedente = meuCampo?.Valor?.ToString()?.EmMaiusculo();

            // Agency before the hyphen; account before the hyphen followed by its check digit,
            // e.g. "12345-6" with digit "6" gives "123456".
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0] + ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            // With no documents an empty DocumentoCobranca is used, so the flag check below still
            // has an object to read.
            var documentoCedente = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault() ?? new DocumentoCobranca();

            // The first document's own agency and account replace the account values for the whole
            // header.
            if (documentoCedente.CendenteDifBoleto)
            {
                agencia = documentoCedente.AgenciaCedente.Split('-')[0];
                conta = documentoCedente.ContaCedente.RemovaSimbolos();
            }

            var registroHeader = new BancoItauCob444HeaderLanvaRa
            {
                CodigoOriginador = ContaCorrenteCobranca.CodigoConvenio,
                DataGeracao = DateTime.Today.ConverteDataParaString("ddMMyy"),
                NomeDaEmpresa = nomeCedente.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                CodigoBanco = ContaCorrenteCobranca.OutrasInformacoes1,
                Agencia = agencia,
                ContaCorrente = conta,
            };

            return registroHeader;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first call returns 1 and each later call returns one more.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(Bancos.EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2", CPF to "1" and any other value to "0"; used for both the cedente
            // and the payer.
            switch (cendenteTipoDeInscricao)
            {
                case Bancos.EnumTipoDeInscricaoGenerico.Cnpj: return "2";
                case Bancos.EnumTipoDeInscricaoGenerico.Cpf: return "1";
                default: return "0";
            }
        }
    }
}
