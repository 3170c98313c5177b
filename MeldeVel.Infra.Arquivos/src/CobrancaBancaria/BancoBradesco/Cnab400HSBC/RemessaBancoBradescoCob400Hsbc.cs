/*
 * Builds an outgoing CNAB 400 collection file in the HSBC layout as a list of FileHelpers records:
 * one header, one detail record per entry in ContaCorrenteCobranca.DocumentosCobranca, then one
 * trailer. The three record types in that list are the ones registered on the engine from
 * CrieEngineDeGeracaoDoArquivo. Every record takes its sequence number from the shared
 * SequencialRegistroArquivo counter at the moment it is built. Because the header is built first
 * and the trailer last, the header gets 1, the details get 2 to n+1 and the trailer gets n+2. The
 * counter is not reset between calls, so a second build on the same instance continues the
 * numbering.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400HSBC.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400HSBC
{
    public class RemessaBancoBradescoCob400Hsbc : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Running record number for the file; it starts at 0 and is only advanced through
        /// ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; } = 0;

        public RemessaBancoBradescoCob400Hsbc()
        {
            LayoutBancario = new BancoBradescoCob400LayoutHsbc();
        }
        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine can only write the header, detail and trailer types listed here, so any
            // new record type added to the list must also be registered.
            return new FileHelpers.MultiRecordEngine(typeof(BancoBradescoCob400HeaderHsbc), typeof(BancoBradescoCob400Detalhe1Hsbc), typeof(BancoBradescoCob400TrailerHsbc));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            List<object> listaDeRegistros = new List<object>();

            // The order of these three calls fixes the sequence numbers: the header must come
            // first to get 1, and the trailer last so that its number equals the total record
            // count.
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
            // With no documents, the file holds only the header (sequence 1) and the trailer
            // (sequence 2).
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

            }
        }

        private BancoBradescoCob400Detalhe1Hsbc ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Fields come from the shared account (company, wallet, agency, agreement code) and
            // from the document and its payer. DataLimiteDesconto is the due date as ddMMyy when
            // there is a discount and empty otherwise. SequencialArquivo advances the counter
            // while this initializer runs.
            BancoBradescoCob400Detalhe1Hsbc registroDetalhe1 = new BancoBradescoCob400Detalhe1Hsbc
            {
                TipoInscricaoEmpresa = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricaoEmpresa = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
                Carteira = ContaCorrenteCobranca.Carteira.Codigo,
                TipoCarteira = ContaCorrenteCobranca.Carteira.Tipo,
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.RemovaSimbolos(),
                CodigoCedente = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos(),
                Aceite = documento.Aceito,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricaoSacador(documento.Sacado.TipoDeInscricao),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado?.Nome?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado?.Cep.RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado?.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = documento.Sacado?.Uf?.RemoverAcentos().EmMaiusculo(),
                Bairro = documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                Intrucao1 = documento.Instrucao1,
                Intrucao2 = documento.Instrucao2,
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa
            };

            // These run after the initializer, so the per-day discount may overwrite
            // DataLimiteDesconto and ValorDesconto set above.
            PreencherDescontoPorDiaDeAntecipacao(registroDetalhe1, documento);
            PreencherJurosDiaDeAtraso(registroDetalhe1, documento);
            PreencherSacadoAvalista(registroDetalhe1, documento);
            return registroDetalhe1;
        }

        private void PreencherSacadoAvalista(BancoBradescoCob400Detalhe1Hsbc registroDetalhe1, DocumentoCobranca documento)
        {
            // Without a guarantor name the SacadorAvalistar field is left unset.
            if (documento.SacadorAvalista?.Nome == null) return;

            // A missing or blank document becomes fifteen zeros; otherwise the cleaned digits are
            // left-padded to 15, so an 11-digit CPF gets four leading zeros.
            var cnpjCpf = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
            // The padded document number and the name share one field, with the number first and
            // no separator.
            var nomeCnpjCpf = cnpjCpf + documento.SacadorAvalista?.Nome;

            registroDetalhe1.SacadorAvalistar = nomeCnpjCpf.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private void PreencherJurosDiaDeAtraso(BancoBradescoCob400Detalhe1Hsbc registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> registroEBoleto = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Takes the first interest message meant for the remittance, either alone or together
            // with the bill; if none matches, ValorJuros keeps its default.
            var jurosDiaAtraso = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && registroEBoleto.Contains(x.DestinoEnum));
            if (jurosDiaAtraso == null) return;

            registroDetalhe1.ValorJuros = jurosDiaAtraso.Valor;
        }

        private string ObterTipoDeInscricaoSacador(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            // Maps CPF to "1", CNPJ to "2" and any other value to "0", which is the same mapping
            // ObterTipoDeInscricao applies to the company.
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";

                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";

                default:
                    return "0";
            }
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // When the bank issues the bill or generates the number, and the remittance action is
            // "01", the field is sent as "0".
            bool eNumeracaoPagadorEJaTemNumeroGerado = (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01";
            // Otherwise the document's number is sent without symbols or leading zeros; for
            // example, "0001234" becomes "1234".
            return eNumeracaoPagadorEJaTemNumeroGerado ? 0.ToString() : documento.NossoNumero.RemovaSimbolos().TrimStart('0');
        }

        private void PreencherDescontoPorDiaDeAntecipacao(BancoBradescoCob400Detalhe1Hsbc registroDetalhe1, DocumentoCobranca documento)
        {
            // Only accounts flagged for a discount per day of early payment are changed here;
            // otherwise the values from the initializer stay.
            if (!ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao) return;
            // Matches messages by comparing the integer of the instruction code with that of
            // DescontoValorPorDiaCorrido. The first match supplies the date and value.
            var mensagenDescontoDia = documento.Mensagens.FirstOrDefault(c => c.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>());
            if (mensagenDescontoDia == null) return;
            registroDetalhe1.DataLimiteDesconto = mensagenDescontoDia.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagenDescontoDia.Valor;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Pieces are joined as type, space, street, comma, number, dash, complement. For
            // example, "RUA", "FLORES", "10" and an empty complement give "RUA FLORES, 10 -" after
            // trimming.
            string[] enderecoSacado =
            {
                documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " ",
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), ", ",
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " - ",
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            var enderecoSacadoCompleto = string.Concat(enderecoSacado).Trim();
            enderecoSacadoCompleto = enderecoSacadoCompleto.TrimStart();

            return enderecoSacadoCompleto;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailer = ObterTrailer();
            listaDeRegistros.Add(trailer);
        }

        private BancoBradescoCob400TrailerHsbc ObterTrailer()
        {
            // The trailer is built after all details, so its sequence number is the total record
            // count including itself.
            var trailer = new BancoBradescoCob400TrailerHsbc
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return trailer;
        }

        private BancoBradescoCob400HeaderHsbc ObterRegistroHeaderArquivo()
        {
            // Literal values and the operation code are fixed. Agencia keeps only the part before
            // the first '-', so "1234-5" is sent as "1234". DataGeracao is today's date as ddMMyy.
            return new BancoBradescoCob400HeaderHsbc
            {
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NomeEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Banco = "269",
                NomeBanco = "HSBC BANCO",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Cedente = ContaCorrenteCobranca.CodigoConvenio.Trim(),
                DataGeracao = DateTime.Today.ToString("ddMMyy")
            };
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first call returns 1 and each later call returns one more.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";

                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";

                default:
                    return "0";
            }
        }
    }
}
