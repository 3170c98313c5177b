/*
 * Builds a bank-collection remittance file as a header record, one detail record per billing
 * document of the current account, and a trailer, in that order, and hands them to a FileHelpers
 * MultiRecordEngine that knows those three record types. One instance counter numbers the records
 * across header, details and trailer, so the build order fixes every sequence number; nothing in
 * the class resets it. Field values come from ContaCorrenteCobranca and each DocumentoCobranca,
 * with most text upper-cased and stripped of accents and symbols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400BRL.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400BRL
{
    public class RemessaBancoItauCob444BrlTrust : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Espécie codes for detail records; type "99" is remapped to one of these by comparing the
        /// document's ModeloDaNota with codNFSe.
        /// </summary>
        private const string CodDuplicataDeServico = "14";
        private const string CodDuplicataMercantil = "01";
        private const int codNFSe = 46;
        private const string TipoDeDocumentoDiversos = "99";

        /// <summary>
        /// Starts at 0 and is pre-incremented on each use, so the first record built gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoItauCob444BrlTrust()
        {
            LayoutBancario = new BancoItauCob444LayoutBrlTrust();
        }

        /// <summary>
        /// The engine can only write objects of these three types, matching what
        /// CrieListaDeRegistros adds.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(
                typeof(BancoItauCob444HeaderBrlTrust),
                typeof(BancoItauCob444Detalhe1BrlTrust),
                typeof(BancoItauCob444TrailerBrlTrust));

        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // The order sets the numbering: with 3 documents the header gets 1, the details 2, 3
            // and 4, and the trailer 5.
            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);

                listaDeRegistros.Add(registroDetalhe1);
            }
        }

        private BancoItauCob444Detalhe1BrlTrust ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Keeps only the part before the first hyphen, e.g. "1234-5" gives "1234"; a document
            // flagged CendenteDifBoleto uses its own agency instead.
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            if (documento.CendenteDifBoleto)
            {
                agencia = documento.AgenciaCedente.RemovaSimbolos().Trim();
            }

            // Drawing SequencialArquivo here makes detail numbers follow the DocumentosCobranca
            // order. NossoNumero drops everything from the first hyphen and is "" when missing.
            // Coobrigacao is always "01", and ValorPresente repeats the document value.
            var registroDetalhe1 = new BancoItauCob444Detalhe1BrlTrust
            {
                TipoPessoaCedente = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                BancoCobranca = ContaCorrenteCobranca.OutrasInformacoes1,
                AgenciaCobradora = agencia,
                Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Identificacao = documento.Aceito,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                NossoNumero = string.IsNullOrEmpty(documento.NossoNumero) ? "" : documento.NossoNumero.Split('-')[0],
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDocumento = documento.NumeroDocumento.RemovaSimbolos(),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoDoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                Coobrigacao = CodDuplicataMercantil,
                NumeroDoTermo = ContaCorrenteCobranca.OutrasInformacoes2,
                ValorPresente = documento.ValorDocumento,
            };

            // Especie keeps TipoDocumento unless it is "99". Then model 46 gives "14" and any
            // other model gives "01".
            if (documento.TipoDocumento == TipoDeDocumentoDiversos)
            {
                registroDetalhe1.Especie = documento.ModeloDaNota == codNFSe
                    ? CodDuplicataDeServico
                    : CodDuplicataMercantil;
            }

            PreencherChaveENumeroNotaFiscal(registroDetalhe1, documento);
            PreencherCedente(registroDetalhe1, documento);
            return registroDetalhe1;
        }

        private void PreencherChaveENumeroNotaFiscal(BancoItauCob444Detalhe1BrlTrust registroDetalhe1,
            DocumentoCobranca documento)
        {
            // With no NF-e and no NFS-e, ChaveNfe and NumeroNota are left as the record
            // initialized them.
            if (!documento.NotasFiscais.Any() && !documento.NotasFiscaisNfse.Any())
                return;

            // Only the first note of each list is used.
            if (documento.NotasFiscais.Any())
            {
                registroDetalhe1.ChaveNfe = documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
                registroDetalhe1.NumeroNota = documento.NotasFiscais?.FirstOrDefault()?.Numero ?? "";
            }

            // When both lists have entries, the NFS-e values written below replace the NF-e values
            // set above.
            if (!documento.NotasFiscaisNfse.Any())
                return;

            registroDetalhe1.ChaveNfe = documento.NotasFiscaisNfse?.FirstOrDefault()?.Chave ?? "";
            registroDetalhe1.NumeroNota = documento.NotasFiscaisNfse?.FirstOrDefault()?.Numero ?? "";
        }

        private void PreencherCedente(BancoItauCob444Detalhe1BrlTrust registroDetalhe1, DocumentoCobranca documento)
        {
            // A non-blank licence guarantor name fills the field on its own, and the document's
            // guarantor is then ignored.
            if (!string.IsNullOrEmpty(ContaCorrenteCobranca.SacadorAvalistaLicenca?.Trim()))
            {
                registroDetalhe1.NomeSacadorAvalista = ContaCorrenteCobranca.SacadorAvalistaLicenca.RemoverAcentos().RemovaSimbolos().EmMaiusculo();
            }
            else
            {
                // The guarantor's CNPJ/CPF digits are left-padded with zeros to 14, or become 14
                // zeros when absent.
                var cnpjCedente = string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.Trim())
                    ? 0.ToString().PadLeft(14, '0')
                    : documento.SacadorAvalista.CnpjCpf.RemovaSimbolos().Trim().PadLeft(14, '0');

                // The name is left-padded with spaces to 45 characters and cut to the first 45, so
                // "ACME" becomes 41 spaces plus "ACME" and a longer name loses its end. The
                // 14-digit document follows. A null name makes the concatenation yield only the
                // digits.
                cnpjCedente = documento.SacadorAvalista?.Nome?.EmMaiusculo().PadLeft(45, ' ')
                                  .Substring(0, 45) + cnpjCedente;

                registroDetalhe1.NomeSacadorAvalista = cnpjCedente.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            }
        }

        /// <summary>
        /// Parts are joined with fixed separators, and string.Concat treats null parts as empty
        /// while keeping the separators. For example, "RUA", "X", "10", no complement and "CENTRO"
        /// give "RUA X, 10 - -CENTRO". Trim only removes outer whitespace.
        /// </summary>
        private static string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
        {
            string[] endereco =
            {
                documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                "-",
                documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            };

            var enderecoConcatenado = string.Concat(endereco).Trim();
            return enderecoConcatenado;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();

            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// Built last, the trailer's sequence number equals the total record count, which is the
        /// document count plus 2.
        /// </summary>
        private BancoItauCob444TrailerBrlTrust ObterTrailer()
        {
            var trailler = new BancoItauCob444TrailerBrlTrust
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return trailler;
        }

        private BancoItauCob444HeaderBrlTrust ObterRegistroHeaderArquivo()
        {
            // Looks in the first document's MeusCampos for a field whose name matches
            // CampoNomeCedenteRemessa, ignoring case. A non-empty value there replaces the
            // cedente's name. With no documents this yields null and the name is used.
            var meusCampos = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault()?.MeusCampos.FirstOrDefault(x =>
                x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo());

            var nomeEmpresa = string.IsNullOrEmpty(meusCampos?.Valor?.ToString())
                ? ContaCorrenteCobranca.Cedente.Nome
                : meusCampos?.Valor?.ToString()?.EmMaiusculo();

            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            // The account part before the hyphen is joined with DigitoVerificadorDaConta, e.g.
            // "12345-6" and "6" give "123456".
            var numeroDaContaSemDigitoDeConfirmacao =
                ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0] +
                ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // The header follows the first document's CendenteDifBoleto flag. An empty
            // DocumentoCobranca avoids a null check when there are no documents.
            var primeiroElemento = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault() ?? new DocumentoCobranca();
            if (primeiroElemento.CendenteDifBoleto)
            {
                agencia = primeiroElemento.AgenciaCedente.Split('-')[0];
                numeroDaContaSemDigitoDeConfirmacao = primeiroElemento.ContaCedente.RemovaSimbolos();
            }

            // On a fresh instance the header is the first record built, so its SequencialArquivo
            // is 1.
            var headerArquivo = new BancoItauCob444HeaderBrlTrust
            {
                Banco = "173",
                CodigoRemessa = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = CodDuplicataMercantil,
                CodigoOriginador = ContaCorrenteCobranca.CodigoConvenio,
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = nomeEmpresa.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRLTRUST",
                NumeroRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                CodigoBanco = ContaCorrenteCobranca.OutrasInformacoes1,
                Agencia = agencia,
                ContaCorrente = numeroDaContaSemDigitoDeConfirmacao
            };

            return headerArquivo;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment returns the updated value, so no number is repeated within one
            // instance.
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// CNPJ maps to "2", CPF to "1", and any other value to "0".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }

            return "0";
        }
    }
}
