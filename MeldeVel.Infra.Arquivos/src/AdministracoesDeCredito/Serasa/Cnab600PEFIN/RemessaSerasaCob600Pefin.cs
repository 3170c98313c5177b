/*
 * Turns a credit-administration batch into an ordered list of record objects for a FileHelpers
 * multi-record engine: a header built from the creditor data, debtor detail lines with optional
 * contact lines, and a trailer. CrieListaDeRegistros drives the sequence. Each builder reads the
 * shared AdministracaoCredito and stamps the next value of one running counter, so record numbers
 * follow the order in which builders run. Text is passed through extension helpers that strip
 * symbols, spaces or accents before it is assigned to record fields.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN.Registros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN
{
    /// <summary>
    /// Builds the outgoing file as one header, then one detail line per transaction (each followed
    /// by a contact line when complementary records are enabled), then one trailer.
    /// </summary>
    public class RemessaSerasaCob600Pefin : BaseGerarArquivoRemessaAdminCredito
    {
        /// <summary>
        /// Fixed file-sending code written into the header.
        /// </summary>
        private const string FixoEntrada = "E";
        /// <summary>
        /// Flag written into each detail's GerarRegistroComplementar field when contact lines are
        /// generated.
        /// </summary>
        private const string CodRegistroCompl = "S";
        /// <summary>
        /// Splits the creditor's digit-only document number: the header takes the first 8
        /// characters and the detail takes everything after them, so a 14-digit CNPJ gives an
        /// 8-digit root to the header and the remaining 6 digits to each detail.
        /// </summary>
        private const int TamanhoRaizCnpj = 8;

        /// <summary>
        /// Running line counter shared by every record builder; each builder pre-increments it, so
        /// the header gets 1 and the trailer ends up equal to the total line count.
        /// </summary>
        private int SequencialRegistros { get; set; }

        public RemessaSerasaCob600Pefin()
        {
            LayoutBancario = new SerasaCob600LayoutPefin();
        }

        /// <summary>
        /// The engine receives all four record classes, so it can write the mixed list returned by
        /// CrieListaDeRegistros, where each object is one of these types.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
            => new(typeof(SerasaCob600TrailerPefin),
                typeof(SerasaCob600HeaderPefin),
                typeof(SerasaCob600DetalhePefin), 
                typeof(SerasaCob600DetalheComplementarPefin));

        /// <summary>
        /// Order matters: header, details and trailer each take the next sequence number, so
        /// reordering these calls renumbers the file.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            List<object> listaDeRegistros = new();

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
            // Transactions are written in list order. With contact lines on, two transactions
            // number as header 1, detail 2, contact 3, detail 4, contact 5, trailer 6; with them
            // off, the numbers are header 1, details 2 and 3, trailer 4.
            foreach (var titulo in AdministracaoCredito.TransacoesAnaliseCredito)
            {
                var registroDetalhe = ObterRegistroDetalhe(titulo);
                listaDeRegistros.Add(registroDetalhe);

                // With complementary records disabled, only detail lines are written and the
                // detail's flag field is left null.
                if (!AdministracaoCredito.GerarRegistroComplementar)
                    continue;

                var registroDetalheComplementar = ObterRegistroDetalheComplementar(titulo);
                listaDeRegistros.Add(registroDetalheComplementar);
            }
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// Header fields come from the creditor (Cedente), not from any debtor. OutrasInformacoes1
        /// fills the extension field. A null creditor document yields a null CNPJ through the
        /// null-conditional chain, but phone and name are read without that guard.
        /// </summary>
        private SerasaCob600HeaderPefin ObterRegistroHeaderArquivo() => new()
        {
            CnpjEmpresa = AdministracaoCredito.Cedente.CnpjCpf?.RemovaSimbolos()?.Substring(0, TamanhoRaizCnpj),
            DataDaGeracao = AdministracaoCredito.DataGeracao,
            TelefoneInstituicao = AdministracaoCredito.Cedente.Telefone.RemovaSimbolos().RemovaEspacos(),
            RamalTelefone = AdministracaoCredito.OutrasInformacoes1,
            NomeDoContato = AdministracaoCredito.Cedente.Nome.EmMaiusculo().RemovaSimbolos().RemoverAcentos(),
            NumeroDaRemessa = AdministracaoCredito.NumeroRemessa,
            CodigoDeEnvioDeArquivo = FixoEntrada,
            SequencialDoArquivo = ++SequencialRegistros
        };

        /// <summary>
        /// The contact line passes the debtor email through unchanged and strips the mobile number;
        /// a null mobile stays null. Because it is built right after its detail, it takes the next
        /// sequence number.
        /// </summary>
        private object ObterRegistroDetalheComplementar(TransacaoAnaliseCredito documento) => new SerasaCob600DetalheComplementarPefin
        {
            EmailDevedor = documento.Sacado.EnderecoDeEmail,
            NumeroCelular = documento.Sacado.Celular?.RemovaSimbolos().RemovaEspacos(),
            SequencialDoArquivo = ++SequencialRegistros
        };

        private SerasaCob600DetalhePefin ObterRegistroDetalhe(TransacaoAnaliseCredito documento)
        {
            var nossoNumero = documento.NossoNumero;
            // Contract numbers longer than 16 characters keep their last 16, e.g. a 20-character
            // value drops its first four.
            if (nossoNumero.Length > 16)
            {
                nossoNumero = nossoNumero.Substring(nossoNumero.Length - 16);
            }

            // Occurrence, contract-end and commitment dates are all the due date in yyyyMMdd form.
            // The transaction's NossoNumero, after trimming, fills NumContrato, and the record's
            // NossoNumero field takes DocumentoId. The debtor phone is left-padded with zeros to
            // 13 characters, so a 10-digit number gains three leading zeros. CodigoOperacao is "I"
            // only when the code equals the integer value of Inclusao, and "E" for every other
            // value.
            SerasaCob600DetalhePefin registro = new SerasaCob600DetalhePefin
            {
                FilialEDvCnpjEmpresa = AdministracaoCredito.Cedente.CnpjCpf?.RemovaSimbolos()?.Substring(TamanhoRaizCnpj),
                DataOCorrencia = documento.DataVencimento.ToString("yyyyMMdd"),
                DataTerminoContrato = documento.DataVencimento.ToString("yyyyMMdd"),
                CodigoNaturesa = "NF",
                TipoPessoa = ObterTipoPessoa(documento.Sacado.TipoDeInscricao).RemovaSimbolos(),
                TipoPrimeiroDocto = ObterTipoDocumento(documento.Sacado.TipoDeInscricao),
                PrimeiroDocPrincipal = documento.Sacado.CnpjCpf?.RemovaSimbolos(),
                MotivoBaixa = documento.OcorrenciaCodigo,
                NomeDevedor = documento.Sacado.Nome?.RemovaSimbolos().RemoverAcentos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Bairro = documento.Sacado.BairroDoFavorecido.RemovaSimbolos().RemoverAcentos(),
                SiglaUf = documento.Sacado.Uf.RemovaSimbolos().RemoverAcentos(),
                CodigoPostal = documento.Sacado.Cep.RemovaSimbolos(),
                Valor = documento.ValorCompromisso,
                NumContrato = nossoNumero,
                NossoNumero = documento.DocumentoId,
                TelefoneDevedor = documento.Sacado.Telefone?.RemovaSimbolos().RemovaEspacos().PadLeft(13, '0'),
                SequencialDoArquivo = ++SequencialRegistros,
                CodigoOperacao = (documento.CodigoOperacao == EnumTipoDeOperacao.Inclusao.To<int>())
                    ? "I" : "E",
                DataCompromisso = documento.DataVencimento.ToString("yyyyMMdd"),
                GerarRegistroComplementar = AdministracaoCredito.GerarRegistroComplementar ? CodRegistroCompl : null,
            };

            return registro;
        }

        /// <summary>
        /// Produces "type street, number - complement"; missing parts become empty text, so the
        /// separators always appear.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(TransacaoAnaliseCredito documento) =>
            $"{documento.Sacado.TipoDeEndereco?.RemoverAcentos()} " +
            $"{documento.Sacado?.Endereco?.RemoverAcentos()}, " +
            $"{documento.Sacado?.NumeroDoEndereco?.RemoverAcentos()} - " +
            $"{(documento.Sacado?.ComplementoDoEndereco?.RemoverAcentos() ?? "").Trim().RemovaSimbolos().RemoverAcentos()}";

        /// <summary>
        /// Unknown inscription types map to "0" here and to an empty person type below.
        /// </summary>
        private string ObterTipoDocumento(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao) =>
            cendenteTipoDeInscricao switch
            {
                EnumTipoDeInscricaoGenerico.Cnpj => "1",
                EnumTipoDeInscricaoGenerico.Cpf => "2",
                _ => "0"
            };

        private string ObterTipoPessoa(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao) =>
            cendenteTipoDeInscricao switch
            {
                EnumTipoDeInscricaoGenerico.Cnpj => "J",
                EnumTipoDeInscricaoGenerico.Cpf => "F",
                _ => string.Empty
            };

        /// <summary>
        /// The trailer carries no totals of its own; its only field is the final sequence number.
        /// </summary>
        private SerasaCob600TrailerPefin ObterTrailer() => new()
        {
            SequencialDoArquivo = ++SequencialRegistros
        };
    }
}
