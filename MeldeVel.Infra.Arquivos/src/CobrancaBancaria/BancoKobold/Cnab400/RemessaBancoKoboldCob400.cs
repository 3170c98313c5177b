/*
 * Builds a Banco Kobold CNAB400 remittance. CrieListaDeRegistros assembles a header, one detail
 * per entry in ContaCorrenteCobranca.DocumentosCobranca and a trailer, and the FileHelpers engine
 * writes them in that order. Each record takes its next number from a per-instance counter that is
 * pre-incremented. With three documents, the header is 1, the details are 2 to 4 and the trailer
 * is 5.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoKobold.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoKobold.Cnab400.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoKobold.Cnab400
{
    public class RemessaBancoKoboldCob400 : BaseGerarArquivoRemessaCobranca
    {
        #region Constructor

        public RemessaBancoKoboldCob400()
        {
            LayoutBancario = new BancoKoboldCob400Layout();
        }

        #endregion

        #region Base Methods

        /// <summary>
        /// No record selector is passed; when writing, each object in the list is formatted with
        /// the layout of its own type.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(typeof(Registros.BancoKoboldCob400Header), 
                typeof(Registros.BancoKoboldCob400Detalhe1), 
                typeof(Registros.BancoKoboldCob400Trailer));

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // Keep these three calls in this order: sequence numbers are drawn while each record
            // is built, and the trailer's number equals the line count only because it is built
            // last.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var headerDeRegistro = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerDeRegistro);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var detalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalhe1);
            }
        }

        private BancoKoboldCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Every detail takes Ocorrencia from the account's AcaoRemessa, the same value the
            // header uses as TipoDeServico. When the bank issues the boleto, NossoNumero is "0",
            // which pads to "0000000000". DataLimiteDesconto defaults to the due date when
            // ValorDesconto is above zero, otherwise to empty.
            var detalhe1 = new BancoKoboldCob400Detalhe1
            {
                Convenio = ContaCorrenteCobranca.CodigoConvenio,
                CodigoEndosso = ContaCorrenteCobranca.OutrasInformacoes1,

                Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
                SeuNumero = documento.NumeroControle,
                NossoNumero = documento.BancoEmiteBoleto ? 0.ToString() : documento.NossoNumero.RemovaSimbolos(),

                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                ValorDoTitulo = documento.ValorDocumento,

                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDoDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorAbatimento = documento.ValorAbatimento,

                Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Bairro = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), 
                Uf = documento.Sacado.Uf.EmMaiusculo()
            };

            // Campo tem 10 posições
            var numerdoDocumentoAuxiliar = documento.NumeroDocumento.Replace(" ", "#").Replace("_", "#");
            // Spaces and underscores are now '#'. For "123 45", the first segment gives
            // NumeroNotaFiscal "0000000123", and turning each '#' into '0' gives NumeroDoDocumento
            // "0000123045".
            var primeiroNumeroDocumento = numerdoDocumentoAuxiliar.Split('#')[0].PadLeft(10, '0');
            detalhe1.NumeroDoDocumento = numerdoDocumentoAuxiliar.Replace("#", "0").PadLeft(10,'0');
            detalhe1.NumeroNotaFiscal = primeiroNumeroDocumento;

            // Runs after the initializer so that a matching discount message overrides the default
            // discount date and value.
            PreencherDescontos(detalhe1, documento);

            return detalhe1;
        }

        /// <summary>
        /// Takes Desconto messages addressed to Remessa or BoletoERemessa and uses only the first
        /// one with Codigo 1. Without such a message, the record keeps the values derived from
        /// ValorDesconto.
        /// </summary>
        private void PreencherDescontos(BancoKoboldCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Desconto };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa,  DestinoMensagenEnum.Remessa };
            var mensagensDeDesconto = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();
            
            if (mensagensDeDesconto.Count() == 0) return;

            var desconto1 = mensagensDeDesconto.FirstOrDefault(x => x.Codigo == 1);
            if (desconto1 == null || desconto1.Codigo <= 0) return;

            registroDetalhe1.DataLimiteDesconto = desconto1.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDoDesconto = desconto1.Valor;
        }

        /// <summary>
        /// Joins the address parts with fixed separators, then trims and upper-cases the result. A
        /// null part adds nothing, but its separators remain, so an address without a complement
        /// ends in " -".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var partesDoEndereco = new[]
            {
                documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            var enderecoCompleto = string.Concat(partesDoEndereco).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart().EmMaiusculo();
            return enderecoCompleto;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        #endregion

        #region Methods

        private const int Zero = 0;

        /// <summary>
        /// Starts at 0 on each new instance; only ObterSequencialRegistroNoArquivo changes it.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        private BancoKoboldCob400Trailer ObterTrailer()
        {
            var trailer = new BancoKoboldCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return trailer;
        }

        /// <summary>
        /// Built before any detail, so on a fresh instance the header takes sequence number 1.
        /// DataGeracao is the machine's current local date.
        /// </summary>
        private BancoKoboldCob400Header ObterRegistroHeaderArquivo() => new BancoKoboldCob400Header
        {
            Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
            LiteralRemessa = "REMESSA",

            LiteralServico = "COBRANCA",
            TipoDeServico = ContaCorrenteCobranca.AcaoRemessa,
            Convenio = ContaCorrenteCobranca.CodigoConvenio,

            DataGeracao = System.DateTime.Today,

            //Dados da Empresa
            NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),

            //Cria um contador para contar a quantidade de registros para ser usada no rodapé
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
        };

        /// <summary>
        /// The pre-increment returns the new value, so the first call yields 1, not 0.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

        #endregion
    }
}
