/*
 * Builds the CNAB400 remittance for Banco Guanabara carteira 041 as an ordered list: a header, one
 * detail-1 record per document in ContaCorrenteCobranca.DocumentosCobranca, then a trailer. Every
 * record draws its sequence number from one counter on the instance, so build order fixes the
 * numbering: with three documents the header gets 1, the details 2 to 4 and the trailer 5. Each
 * detail is filled from the document and the account. It is then adjusted by interest, fine and
 * protest messages aimed at the remittance, and by the document's own bank data when
 * CendenteDifBoleto is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoGuanabara.Cnab400.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoGuanabara.Cnab400.Carteira041
{
    public class RemessaBancoGuanabaraCob400Carteira041 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Zero.ToString() gives "0", the fine code written when a fine message has neither a
        /// percentage nor a value.
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// Starts at 0 and is pre-incremented on each read through
        /// ObterSequencialRegistroNoArquivo, so the first record gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoGuanabaraCob400Carteira041()
        {
            LayoutBancario = new BancoGuanabaraCob400Carteira041Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(typeof(BancoGuanabaraCob400Header),
            typeof(BancoGuanabaraCob400Detalhe1),
            typeof(BancoGuanabaraCob400Detalhe5),
            typeof(BancoGuanabaraCob400Trailer));

        /// <summary>
        /// The order of these three calls matters: each takes the next sequence number, so the
        /// trailer's number equals the total record count.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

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
            // An empty document list yields just the header and trailer, numbered 1 and 2.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
            }
        }

        private BancoGuanabaraCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // The company's inscription number, occurrence code and movement parameter come from
            // ContaCorrenteCobranca and so repeat on every detail, while the company's inscription
            // type is read from the document's own Cedente. DataLimiteDesconto is the due date as
            // ddMMyy only when ValorDesconto is positive, otherwise empty.
            var registroDetalhe1 = new BancoGuanabaraCob400Detalhe1
            {
                TipoInscricaoEmpresa = ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao).To<int>(),
                InscricaoEmpresa = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
                Aceite = documento.Aceito,
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Bairro = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = documento.Sacado.Uf.EmMaiusculo(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento,
                NumeroDaCarteira = documento.Carteira,
                ParametroMovimento = ContaCorrenteCobranca.OutrasInformacoes1,
                NossoNumeroCorrespondente = documento.NossoNumero.RemovaSimbolos(),
            };

            // These run after the initializer and can overwrite it: an interest message replaces
            // ValorJurosDia, and a protest message replaces Instrucao1 and Instrucao2 taken from
            // the document.
            PreencherJuros(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreeencherProtesto(registroDetalhe1, documento);

            if (!documento.CendenteDifBoleto)
                return registroDetalhe1;

            registroDetalhe1.BancoCobranca = ContaCorrenteCobranca.Banco;
            registroDetalhe1.AgenciaCobradora = documento.AgenciaCedente.RemovaSimbolos();
            registroDetalhe1.Conta = documento.ContaCedente.RemovaSimbolos();
            // Keeps the text before the first hyphen, so "1234-5" gives "1234", while
            // AgenciaCobradora above keeps the whole value after RemovaSimbolos.
            registroDetalhe1.Agencia = documento.AgenciaCedente.Split('-')[0];

            return registroDetalhe1;
        }

        private void PreeencherProtesto(BancoGuanabaraCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Only the first protest message aimed at the remittance, alone or together with the
            // boleto, counts; later ones are ignored.
            var destinos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var protesto =
                documento.Mensagens.FirstOrDefault(x =>
                    x.TipoEnum == TipoMensagemEnum.Protesto && destinos.Contains(x.DestinoEnum));

            if (protesto == null)
                return;

            // With DiasAplicar 5 this writes "09" and "05".
            registroDetalhe1.Instrucao1 = "09"; //Prostestar após X dias corridos
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00"); //Qtde de dias
        }

        private void PreencherJuros(BancoGuanabaraCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var juros =
                documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinos.Contains(x.DestinoEnum));

            if (juros == null)
                return;

            // The message's Valor replaces documento.JurosPorDia set in the initializer.
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Parts are joined as type, street, ", number - complement", for example "RUA DAS
            // FLORES, 10 - APTO 2"; a null TipoDeEndereco becomes empty through ?. and the leading
            // space left behind is trimmed.
            var endereco = ($"{documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                           $"{documento.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " +
                           $"{documento.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - " +
                           $"{documento.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}").Trim();

            endereco = endereco.TrimStart();

            return endereco;
        }

        private void PreencherMulta(BancoGuanabaraCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var semMulta = Zero.ToString();
            var informarPercentual = "2";
            var informarValor = "1";

            var destinos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinos.Contains(x.DestinoEnum));

            if (multa == null)
                return;

            // A percentage takes precedence over a value: Percentual 2 gives code "2" and amount
            // 2, Percentual 0 with Valor 15 gives "1" and 15, and both zero give "0" and 0.
            // Without a fine message both fields keep their initial values.
            var multaENaoZero = multa.Percentual > 0 ? informarPercentual : multa.Valor > 0 ? informarValor : semMulta;
            var mora = multa.Percentual > 0 ? multa.Percentual : multa.Valor > 0 ? multa.Valor : 0;

            registroDetalhe1.ValorOuPercentualMulta = mora;
            registroDetalhe1.CodigoMulta = multaENaoZero;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        private BancoGuanabaraCob400Trailer ObterTrailer()
        {
            return new BancoGuanabaraCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
        }

        private BancoGuanabaraCob400Header ObterRegistroHeaderArquivo()
        {
            var registroHeader = new BancoGuanabaraCob400Header
            {
                Banco = "612",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01", //Cobrança de títulos
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia,
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta,
                DataGeracao = System.DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "GUANABARA",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };


            // Only the first document decides: an empty list, or a first document without
            // CendenteDifBoleto, keeps the account's agency and account and bank "612".
            var docComCedenteDifUltimo = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault();
            if (docComCedenteDifUltimo == null || !docComCedenteDifUltimo.CendenteDifBoleto)
                return registroHeader;

            registroHeader.Agencia = docComCedenteDifUltimo.AgenciaCedente.RemovaSimbolos();
            registroHeader.Conta = docComCedenteDifUltimo.ContaCedente.RemovaSimbolos();
            registroHeader.Banco = ContaCorrenteCobranca.Banco;

            return registroHeader;
        }


        /// <summary>
        /// Every call advances the counter, so calling it outside the record builders would shift
        /// the numbering of all later records.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2", CPF to "1" and any other value to "0"; callers turn the string
            // into an int with To<int>().
            switch (cendenteTipoDeInscricao)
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
