/*
 * Builds the records of a Bradesco CNAB 400 collection remittance file: one header, then each
 * collection document's detail record 1 and optional detail record 2, then one trailer. The
 * records are returned as an ordered list for the multi-record engine created here. All records
 * draw their sequence number from one counter on the instance, which only ever increases. The
 * numbers therefore follow creation order. On a fresh instance the header gets 1 and the trailer
 * gets the total record count. Account, agency and wallet data come from ContaCorrenteCobranca
 * unless a document carries its own assignor account.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RNX.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RNX
{
    public class RemessaBancoBradescoCob400Rnx : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Running record counter, starting at 0 on a new instance; only
        /// ObterSequencialRegistroNoArquivo changes it.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        private const int Zero = 0;

        public RemessaBancoBradescoCob400Rnx()
        {
            // Sets the layout before any generation, so the base class sees this Bradesco layout
            // from construction on.
            LayoutBancario = new BancoBradescoCob400LayoutRnx();
        }
        /// <summary>
        /// Every object placed in the record list must be one of these four types, or the engine
        /// cannot map it to a layout.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(typeof(BancoBradescoCob400HeaderRnx), typeof(BancoBradescoCob400Detalhe1Rnx),
                typeof(BancoBradescoCob400Detalhe2Rnx), typeof(BancoBradescoCob400TrailerRnx));

        /// <summary>
        /// The call order fixes the sequence numbers: header first, then documents in collection
        /// order, then trailer, since each record takes the next number as it is built.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            List<object> listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);


            AdicioneTrailler(listaDeRegistros);


            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoBradescoCob400HeaderRnx cob400Header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(cob400Header);
        }

        /// <summary>
        /// Each slip yields detail record 1, then detail record 2 only when it has a second
        /// discount or a fine, interest, protest or other message.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Detail 1 is built, and so numbered, before detail 2, so the numbering matches the
            // list order.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);

                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);

                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// The first remittance discount goes into detail record 1, so this record carries
        /// discounts two and three plus up to four uppercase messages. Each message is the first
        /// fine, interest, protest or other message sent to the remittance.
        /// </summary>
        private BancoBradescoCob400Detalhe2Rnx ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };

            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Skip(1) drops the first qualifying discount. With three discount messages, the
            // second becomes discount 2 and the third becomes discount 3; any further ones are
            // ignored.
            var mensagensDesconto = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();

            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // Returning before the sequence number is taken means a document without a detail 2
            // leaves no gap in the numbering.
            if (!mensagensDesconto.Any() && !mensagens.Any()) return null;

            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Rnx
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            var descontoDois = mensagensDesconto.FirstOrDefault();

            if (descontoDois != null)
            {
                registroDetalhe2.DataDesconto2 = descontoDois.Data.ToString("ddMMyy");
                // The discount value is added to whatever ValorDesconto2 holds on a new record,
                // not assigned.
                registroDetalhe2.ValorDesconto2 += descontoDois.Valor;
            }

            var descontoTres = mensagensDesconto.Skip(1).FirstOrDefault();

            if (descontoTres != null)
            {
                registroDetalhe2.DataDesconto3 = descontoTres.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = descontoTres.Valor;
            }

            var multa = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));

            if (multa != null)
            {
                registroDetalhe2.Mensagem1 = multa.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var juros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (juros != null)
            {
                registroDetalhe2.Mensagem2 = juros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var protesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            if (protesto != null)
            {
                registroDetalhe2.Mensagem3 = protesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var outrasMensagens = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));

            if (outrasMensagens != null)
            {
                registroDetalhe2.Mensagem4 = outrasMensagens.Descricao.EmMaiusculo().RemoverTagHtml();
            }


            // Symbols are stripped from the document's own "nosso número" here, regardless of the
            // zero rule ObterNossoNumero applies to detail 1.
            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Only the text before the first hyphen is kept, so an agency "1234-5" becomes "1234";
            // unlike the company identification, it is not zero-padded.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito =
                ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Runs last so a document-level assignor account can overwrite the agency and account
            // just taken from the collection account.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Rnx registroDetalhe2)
        {
            // Nothing is overridden unless the document is flagged with a different assignor and
            // has an agency. The account is replaced only when it is non-blank. Its check digit is
            // replaced only when a hyphen is present; otherwise the collection account's digit
            // stays.
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];
            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;
            var split = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = split[0];
            if (split.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = split[1];
            }

        }


        /// <summary>
        /// The initializer sets baseline values from the document. The Preencher helpers then run
        /// in this order and may overwrite them from the document's messages.
        /// </summary>
        private BancoBradescoCob400Detalhe1Rnx ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Rnx
            {
                IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
                Aceite = documento.Aceito,
                EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento
            };

            PreencherDesconto1(registroDetalhe1, documento);

            PreencherMulta(registroDetalhe1, documento);

            PreencherJuros(registroDetalhe1, documento);

            PreencherProtesto(registroDetalhe1, documento);

            PreencherSacadorAvalista(registroDetalhe1, documento);

            PreencherChaveNfeSeNecessaio(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        /// <summary>
        /// Only the first invoice is consulted; its key is copied only when it is non-empty,
        /// otherwise ChaveNfe is left as the record created it.
        /// </summary>
        private void PreencherChaveNfeSeNecessaio(BancoBradescoCob400Detalhe1Rnx registroDetalhe1, DocumentoCobranca documento)
        {
            INotaFiscal notaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (notaFiscal != null && !string.IsNullOrEmpty(notaFiscal.Chave))
                registroDetalhe1.ChaveNfe = notaFiscal.Chave;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // For a new entry (action "01") where the bank issues the slip or generates the
            // number, "0" is sent. For any other action, or when the company supplies the number,
            // the document's number is sent without symbols.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01"
                ? Zero.ToString()
                : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Uses only the first discount message sent to the remittance; ObterRegistroDetalhe2 skips
        /// that same message.
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Rnx registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemEncontrada = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));

            if (mensagemEncontrada == null) return;

            // A per-day bonus discount is filled only when the account allows discount per day of
            // early payment and the message's instruction code equals the per-calendar-day
            // discount type.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && mensagemEncontrada.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                // The value is formatted with two decimals before symbols are removed, so the
                // field carries the value in cents as digits.
                registroDetalhe1.DescontoBonificadoDia = mensagemEncontrada.Valor.ToString("N2").RemovaSimbolos();
            }

            // These overwrite the due-date deadline and document discount set in the initializer.
            registroDetalhe1.DataLimiteDesconto = mensagemEncontrada.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemEncontrada.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Rnx registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // A protest message replaces both instruction codes set from the document.
            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            if (protesto == null) return;

            registroDetalhe1.Instrucao1 = "06";
            // The days are formatted as two digits, so 5 days becomes "05".
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Rnx registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var jurosEncontrado = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (jurosEncontrado == null) return;

            // Replaces the per-day interest taken from JurosPorDia when an interest message is
            // present.
            registroDetalhe1.ValorJurosDia = jurosEncontrado.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Rnx registroDetalhe1, DocumentoCobranca documento)
        {
            // Without a guarantor name nothing is written.
            if (documento.SacadorAvalista?.Nome == null) return;

            // The guarantor's CPF/CNPJ, after symbol removal and trimming, is left-padded to 15
            // digits. For example, 11 digits "12345678909" become "000012345678909". A missing or
            // empty number becomes fifteen zeros.
            var cnpjCpfAlz = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim() == null || documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().Length == 0 ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');

            // The name follows the 15-digit number directly, with no separator.
            var sacador = cnpjCpfAlz + documento.SacadorAvalista?.Nome;

            registroDetalhe1.SacadorAvalistaEComplemento = sacador.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Parts are joined with fixed separators even when empty, so an address without a
            // complement still carries " - " before the comma and district.
            var enderecoCompleto = (documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + " " +
                                    documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                                    ", " + documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                                    " - " + documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                                    "," + documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()).Trim();

            enderecoCompleto = enderecoCompleto.TrimStart();

            return enderecoCompleto;
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Rnx registroDetalhe1, DocumentoCobranca documento)
        {
            // These two strings are the fine code choices: "2" when the fine percentage is
            // positive, "0" otherwise.
            string percentualMulta = 0.ToString();
            string codigoMulta = "2";

            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };


            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));

            // With no fine message, PercentualMulta and CodigoMulta keep the values the record was
            // created with.
            if (multa == null) return;

            registroDetalhe1.PercentualMulta = multa.Percentual;

            registroDetalhe1.CodigoMulta = multa.Percentual > 0 ? codigoMulta : percentualMulta;

        }

        /// <summary>
        /// Builds "0" + wallet(3) + agency(5) + account(7) + check digit. For example, wallet "9",
        /// agency "1234-5", account "12345" and digit "6" give "0" + "009" + "01234" + "0012345" +
        /// "6" = "00090123400123456".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            string dac = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            if (documento.CendenteDifBoleto)
            {
                // A document-level agency replaces the account's agency, again cut at the first
                // hyphen and padded to 5.
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente)
                    ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0')
                    : agencia;
                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var split = documento.ContaCedente.Split('-');
                    // The digit is cleared first, so a document account without a hyphen
                    // contributes no check digit at all.
                    dac = string.Empty;
                    // Like the account-record path, this account number is padded to 7, but
                    // its symbols are not removed.
                    conta = split[0].PadLeft(7, '0');
                    if (split.Length > 1)
                    {
                        dac = split[1];
                    }
                }
            }

            var identificacaoDaEmpresaNoBanco = "0" + carteira + agencia + conta + dac;
            return identificacaoDaEmpresaNoBanco;
        }



        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var cob400Trailler = ObterTrailer();
            listaDeRegistros.Add(cob400Trailler);
        }



        /// <summary>
        /// Built after all documents, so on a fresh instance its sequence number equals the number
        /// of records in the file.
        /// </summary>
        private BancoBradescoCob400TrailerRnx ObterTrailer()
        {
            BancoBradescoCob400TrailerRnx registroHeader = new BancoBradescoCob400TrailerRnx
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return registroHeader;
        }

        /// <summary>
        /// The bank code, literals, service type and bank name are fixed; the company name is
        /// uppercased with accents and symbols removed. DataGeracao is the current local date.
        /// </summary>
        private BancoBradescoCob400HeaderRnx ObterRegistroHeaderArquivo() =>
            new BancoBradescoCob400HeaderRnx
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa =
                    ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment: the first call on a new instance returns 1, and every record built
            // takes the next value.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2" and CPF to "1"; any other type maps to "0". The caller converts the
            // result to int.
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
