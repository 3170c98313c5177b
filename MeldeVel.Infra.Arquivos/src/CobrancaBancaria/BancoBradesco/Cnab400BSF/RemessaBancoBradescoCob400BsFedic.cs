/*
 * Builds the records of a Bradesco CNAB 400 collection remittance file, which the base class
 * writes with a FileHelpers MultiRecordEngine set up for four record types. CrieListaDeRegistros
 * produces a header, then for each collection document a detail 1 record and, when its messages
 * call for one, a detail 2 record, then a trailer. Record fields come from the shared
 * ContaCorrenteCobranca account and from each DocumentoCobranca, with text upper-cased and
 * stripped before it is stored. Every record takes its sequence number from one counter that rises
 * on each request, so the order in which records are built fixes their numbering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BSF.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BSF;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BSF
{
    /// <summary>
    ///     Implementação de um arquivo de remessa do banco bradesco no padrão cnab400.
    /// </summary>
    public class RemessaBancoBradescoCob400BsFedic : BaseGerarArquivoRemessaCobranca
    {
        #region Propriedades

        private const int Zero = 0;

        /// <summary>
        ///     Representa o número do sequencial de registros de um arquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        #endregion

        #region Construtor

        /// <inheritdoc />
        public RemessaBancoBradescoCob400BsFedic()
        {
            // Sets the layout in the constructor so it is in place before any generation method on
            // the base class runs.
            LayoutBancario = new BancoBradescoCob400LayoutBsFedic();
        }

        #endregion

        #region Métodos Construtor Arquivo

        /// <inheritdoc />
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderBsFedic),
                typeof(BancoBradescoCob400Detalhe1BsFedic),
                typeof(BancoBradescoCob400Detalhe2BsFedic),
                typeof(BancoBradescoCob400TrailerBsFedic));

        /// <inheritdoc />
        protected override IEnumerable CrieListaDeRegistros()
        {
            // Records are added in the order they will be written; because each builder draws the
            // next sequence number, changing the order of these three calls changes the numbering.
            var listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        /// <summary>
        ///     Preenche o header de lote.
        /// </summary>
        /// <param name="listaDeRegistros"></param>
        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        /// <summary>
        ///     Adiciona os resgistros de detalhe.
        /// </summary>
        /// <param name="listaDeRegistros"></param>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Each document's detail 2, when present, follows its own detail 1 directly, and each
            // takes its number in that order.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        ///     Obtém o registro de detalhe 2.
        /// </summary>
        /// <param name="documento"></param>
        /// <returns></returns>
        private BancoBradescoCob400Detalhe2BsFedic ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // Only fine, interest, protest and other messages count toward creating detail 2. Messages
            // must be addressed to the remittance, alone or together with the slip.
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };

            // Only messages meant for the remittance, alone or together with the slip, are
            // considered; messages for the slip only are left out here and in every Preencher
            // helper.
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Skip(1) drops the first remittance discount, which PreencherDesconto1 puts on detail
            // 1 with the same filter. With three discount messages, the second becomes discount 2
            // here and the third discount 3. Any after the third are not written.
            var descontos = documento.Mensagens.Where(x =>
                x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // Returning null before a sequence number is taken means a document without detail 2
            // leaves no gap in the file numbering.
            if (!descontos.Any() && !mensagens.Any())
                return null;

            var registroDetalhe2 = new BancoBradescoCob400Detalhe2BsFedic()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
            };

            var desconto2 = descontos.FirstOrDefault();
            if (desconto2 != null)
            {
                registroDetalhe2.DataDesconto2 = desconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += desconto2.Valor;
            }
            
            var desconto3 = descontos.Skip(1).FirstOrDefault();
            if (desconto3 != null)
            {
                registroDetalhe2.DataDesconto3 = desconto3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = desconto3.Valor;
            }

            // Only the first message of each type is used; multa, juros, protesto and outras fill
            // message slots 1 to 4 in that fixed order, and a slot with no message stays unset.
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
            
            var outros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (outros != null)
            {
                registroDetalhe2.Mensagem4 = outros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Only the part before the '-' is kept, so an agency "1234-5" is written as "1234";
            // the account number is split the same way.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito =
                ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Runs last so that a differing cedente on the document can replace the agency and
            // account just copied from the configured account.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento,
                registroDetalhe2);

            return registroDetalhe2;
        }

        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento,
            BancoBradescoCob400Detalhe2BsFedic registroDetalhe2)
        {
            // Leaves the configured agency and account in place when the document does not flag a
            // differing cedente or gives no agency.
            if (documento.CendenteDifBoleto == false || string.IsNullOrEmpty(documento.AgenciaCedente)) return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            // A blank or missing account keeps the configured account and digit, although the
            // agency was already replaced.
            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;

            var infos = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = infos[0];

            // With "98765-4" the account becomes "98765" and the digit "4"; with "98765" only the
            // account changes and the configured digit remains.
            if (infos.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = infos[1];
            }
        }

        /// <summary>
        ///     Obtém o registro de detalhe 1.
        /// </summary>
        /// <param name="documento"></param>
        /// <returns></returns>
        private BancoBradescoCob400Detalhe1BsFedic ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Fields are first filled from the document, then the Preencher calls below overwrite
            // some of them: the first remittance discount replaces the discount date and value, a
            // juros message replaces the daily interest, and a protest message replaces both
            // instructions. The sequence number is taken here, before detail 2 is built, so detail
            // 1 always gets the lower number.
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1BsFedic()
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
                TipoInscricaoPagador = ObterTipoDeInscricao(
                    documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador =
                    documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo()
                    .RemoverAcentos()
                    .RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia =
                    documento
                        .JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento
            };

            PreencherDesconto1(registroDetalhe1, documento);

            PreencherMulta(registroDetalhe1, documento);

            PreencherJuros(registroDetalhe1, documento);

            PreencherProtesto(registroDetalhe1, documento);

            PreencherTelefoneSacado(registroDetalhe1, documento);

            PreencherChaveNfeSeNecessaio(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private void PreencherChaveNfeSeNecessaio(BancoBradescoCob400Detalhe1BsFedic registroDetalhe1,
            DocumentoCobranca documento)
        {
            // Only the first invoice is used; with no invoice or an empty key, ChaveNfe is left
            // unset.
            var notaFiscal = documento.NotasFiscais.FirstOrDefault();

            if (notaFiscal != null && !string.IsNullOrEmpty(notaFiscal.Chave))
                registroDetalhe1.ChaveNfe = notaFiscal.Chave;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // Sends "0" only when the bank emits the slip or generates the number and the action
            // code is "01"; in every other case the document's own number, without symbols, is
            // sent. With BancoEmiteBoleto true and action "02", the document's number is sent.
            return !(documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) ||
                   ContaCorrenteCobranca.AcaoRemessa != "01" ? documento.NossoNumero.RemovaSimbolos() : 0.ToString();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1BsFedic registroDetalhe1,
            DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Picks the same first discount that ObterRegistroDetalhe2 skips, so the two record
            // types never repeat a discount.
            var desconto =
                documento.Mensagens.FirstOrDefault(m =>
                    m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (desconto == null)
                return;

            // The per-day bonus field is set only when the account allows discounts per day of
            // early payment and this message's instruction code matches the per-calendar-day value
            // type; the amount is formatted with two decimals before symbols are removed.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
                desconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto.Valor.ToString("N2").RemovaSimbolos();
            }

            // Replaces the due-date default set in the initializer with the message's own date and
            // value.
            registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto.Valor;
        }


        private void PreencherProtesto(BancoBradescoCob400Detalhe1BsFedic registroDetalhe1,
            DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem =
                documento.Mensagens.FirstOrDefault(x =>
                    x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null)
                return;

            // A protest message overrides the document's instruction codes; the days are written
            // with at least two digits, so 5 days gives "05".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagem.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1BsFedic registroDetalhe1,
            DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem =
                documento.Mensagens.FirstOrDefault(x =>
                    x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null)
                return;

            // Replaces the JurosPorDia value set in the initializer; with no juros message that
            // value stays.
            registroDetalhe1.ValorJurosDia = mensagem.Valor;
        }

        private void PreencherTelefoneSacado(BancoBradescoCob400Detalhe1BsFedic registroDetalhe1,
            DocumentoCobranca documento)
        {
            // Returns only when both phone numbers are null or blank.
            if (string.IsNullOrEmpty(documento.Sacado.Telefone?.Trim())
                && string.IsNullOrEmpty(documento.Sacado.Telefone2?.Trim()))
                return;

            // Telefone is used whenever it is not null, and Telefone2 only when Telefone is null.
            registroDetalhe1.SacadorAvalistaEComplemento =
                (documento.Sacado.Telefone ?? documento.Sacado.Telefone2)
                .RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Joins the parts as "TYPE STREET, NUMBER - COMPLEMENT,DISTRICT"; with type "RUA",
            // street "FLORES", number "10", no complement and district "CENTRO" the result is "RUA
            // FLORES, 10 - ,CENTRO". Empty parts leave their separators in place.
            var enderecoCompleto = (documento.Sacado.TipoDeEndereco.EmMaiusculo()
                                       .RemoverAcentos()
                                       .RemovaSimbolos() + " " + documento.Sacado?.Endereco.EmMaiusculo()
                                       .RemoverAcentos()
                                       .RemovaSimbolos() +
                                   ", " + documento.Sacado?.NumeroDoEndereco.EmMaiusculo()
                                       .RemoverAcentos()
                                       .RemovaSimbolos() + " - " +
                                   documento.Sacado?.ComplementoDoEndereco.EmMaiusculo()
                                       .RemoverAcentos()
                                       .RemovaSimbolos()
                                   + "," + documento.Sacado?.BairroDoFavorecido
                                       .EmMaiusculo()
                                       .RemoverAcentos()
                                       .RemovaSimbolos()).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart();
            return enderecoCompleto;
        }


        private void PreencherMulta(BancoBradescoCob400Detalhe1BsFedic registroDetalhe1,
            DocumentoCobranca documento)
        {
            // A multa message with a percentage above zero gives code "2"; one with zero gives
            // "0". With no multa message neither field is set.
            const string semMulta = "0";
            const string comMulta = "2";

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var multa =
                documento.Mensagens.FirstOrDefault(x =>
                    x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa == null)
                return;

            registroDetalhe1.PercentualMulta = multa.Percentual;
            registroDetalhe1.CodigoMulta = multa.Percentual > 0 ? comMulta : semMulta;
        }

        /// <summary>
        ///     Obter a identificação da empresa.
        /// </summary>
        /// <param name="documento"></param>
        /// <returns></returns>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            // Dados do cedente
            var agenciaDoCedente = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            // Fixed widths: agency 5 digits, carteira 3 and account 7, all padded with leading
            // zeros.
            agenciaDoCedente = agenciaDoCedente.PadLeft(5, '0');

            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            // Unlike the agency, the configured account and digit have symbols removed rather than
            // being split at '-'.
            var contaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digitoDaContaCorrente = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // A differing cedente replaces the agency and account. Its account is padded to 7
            // as well, and its digit is empty when there is no '-'.
            if (documento.CendenteDifBoleto == true)
            {
                // The document's agency is taken only when present; otherwise the configured
                // agency stays.
                agenciaDoCedente = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agenciaDoCedente;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var infos = documento.ContaCedente.Split('-');
                    digitoDaContaCorrente = string.Empty;
                    contaCorrente = infos[0].PadLeft(7, '0');

                    if (infos.Length > 1)
                    {
                        digitoDaContaCorrente = infos[1];
                    }
                }
            }

            // Worked example: carteira "9", agency "1234-5", account "12345" and digit "6" give
            // "0" + "009" + "01234" + "0012345" + "6" = "00090123400123456", 17 characters when
            // the digit is a single character.
            var identificacao = "0" + carteira + agenciaDoCedente +
                                contaCorrente + digitoDaContaCorrente;
            return identificacao;
        }

        /// <summary>
        /// Adicione o Trailler de Lote.
        /// </summary>
        /// <param name="listaDeRegistros"></param>
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            // Must be called after all details so the trailer takes the last sequence number,
            // which then equals the number of records in the file.
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// Obtém o registro de trailler de lote.
        /// </summary>
        /// <returns></returns>
        private BancoBradescoCob400TrailerBsFedic ObterTrailer()
        {
            // Trailler Final

            var trailler = new BancoBradescoCob400TrailerBsFedic
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return trailler;
        }

        /// <summary>
        /// Fixed literals fill the bank, service and name fields; the generation date is today's
        /// date. On a new instance this is the first call to the counter, so the header gets
        /// sequence 1.
        /// </summary>
        private BancoBradescoCob400HeaderBsFedic ObterRegistroHeaderArquivo() =>
            new BancoBradescoCob400HeaderBsFedic
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

        /// <summary>
        ///     Obtém o próximo sequencial do registro no arquivo. Incrementado sempre que o método
        ///     é chamado.
        /// </summary>
        /// <returns></returns>
        private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

        /// <summary>
        /// CNPJ maps to "2", CPF to "1" and any other type to "0"; ObterRegistroDetalhe1 converts
        /// the result to int for the payer type field.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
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

        #endregion
    }
}
