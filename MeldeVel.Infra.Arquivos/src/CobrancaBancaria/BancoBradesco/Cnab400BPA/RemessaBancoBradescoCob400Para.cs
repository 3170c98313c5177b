/*
 * Builds the records of a bank collection remittance file as a list for the FileHelpers engine:
 * one header, then for each collection document a first detail record and sometimes a second, then
 * one trailer. The engine created here knows the same four record types the list holds. Account,
 * wallet, agreement and action data come from ContaCorrenteCobranca. Per-document data comes from
 * the document and from its messages, kept only when their destination is BoletoERemessa or
 * Remessa. Every record takes its sequence number from one shared counter when it is built, so
 * build order is file order.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BPA.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BPA
{
    public class RemessaBancoBradescoCob400Para : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;

        /// <summary>
        /// Counter behind every record's SequencialArquivo. It starts at 0 and is pre-incremented,
        /// so the first record built, the header, gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Para()
        {
            // Sets the inherited layout to the layout type that matches these record classes.
            LayoutBancario = new BancoBradescoCob400LayoutPara();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The types given here are the four kinds of object CrieListaDeRegistros adds, so
            // every record in the list has a matching layout in the engine.
            return new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderPara),
                typeof(BancoBradescoCob400Detalhe1Para),
                typeof(BancoBradescoCob400Detalhe2Para),
                typeof(BancoBradescoCob400TrailerPara));
        }

        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            // The order of these calls decides sequence numbers. Example with two documents, only
            // the first having a second record: header 1, detail 1 is 2, detail 2 is 3, next
            // detail 1 is 4, trailer 5.
            List<object> listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoBradescoCob400HeaderPara registroHeaderArquivo = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(registroHeaderArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                // Detail 1 is built before detail 2, so it takes the lower sequence number. Detail
                // 2 returns null before taking a number, which leaves no gap when it is omitted.
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);

                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);

                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Builds the optional second record of a slip, with the extra discounts 2 and 3 and up to
        /// four message lines. Returns null when there are no extra discounts and no fine, interest,
        /// protest or other messages for the file.
        /// </summary>
        private BancoBradescoCob400Detalhe2Para ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // Fine, interest, protest and other messages fill Mensagem1 to Mensagem4 of the second
            // record, one slot per type.
            var tiposDeMensagens = new List<TipoMensagemEnum>()
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };

            var destinoMensagem = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // The first discount goes to the first detail record through PreencherDesconto1, so
            // here the list starts at the second. Example: three discounts give discount 2 and
            // discount 3 here, and a fourth would be ignored.
            var mensagensDescontos = documento.Mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagem.Contains(x.DestinoEnum))
                .Skip(1) // Desconsiderar o primeiro desconto
                .ToList();

            var mensagens = documento.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagem.Contains(x.DestinoEnum))
                .ToList();

            // Returning before the record is created keeps the sequence counter unchanged for
            // documents that need no second record.
            if (!mensagensDescontos.Any() && !mensagens.Any())
                return null;

            BancoBradescoCob400Detalhe2Para registroDetalhe2 = new BancoBradescoCob400Detalhe2Para()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            // Discount fields stay unset when there is no second or third discount, for example
            // when only messages caused the record.
            var mensagemDesconto2 = mensagensDescontos.FirstOrDefault();
            if (mensagemDesconto2 != null)
            {
                registroDetalhe2.DataDesconto2 = mensagemDesconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += mensagemDesconto2.Valor;
            }

            // Skip(1) on the already shortened list picks the document's third discount.
            var mensagemDesconto3 = mensagensDescontos.Skip(1).FirstOrDefault();

            if (mensagemDesconto3 != null)
            {
                registroDetalhe2.DataDesconto3 = mensagemDesconto3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = mensagemDesconto3.Valor;
            }

            // Only the first message of each type is used, and later messages of the same type are
            // dropped. Text is upper-cased and stripped of HTML tags before it goes in the record.
            var mensagem = mensagens.FirstOrDefault(
                    x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagem.Contains(x.DestinoEnum)
            );

            if (mensagem != null)
            {
                registroDetalhe2.Mensagem1 =
                    mensagem.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            mensagem = mensagens.FirstOrDefault(
                x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagem.Contains(x.DestinoEnum)
            );

            if (mensagem != null)
            {
                registroDetalhe2.Mensagem2 =
                    mensagem.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            mensagem = mensagens.FirstOrDefault(
                x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagem.Contains(x.DestinoEnum)
            );

            if (mensagem != null)
            {
                registroDetalhe2.Mensagem3 =
                    mensagem.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            mensagem = mensagens.FirstOrDefault(
                x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagem.Contains(x.DestinoEnum)
            );

            if (mensagem != null)
            {
                registroDetalhe2.Mensagem4 =
                    mensagem.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            // Agency and account keep only the part before '-'. For example "1234-5" becomes
            // "1234", and the digit comes from its own field.
            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Runs last so a per-document account can replace the file account's values set just
            // above.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Nothing is replaced unless the document flags a different account and has an agency.
        /// Then the account is replaced only if non-blank, and its digit only if a '-' suffix
        /// exists. For example "98765-4" gives account 98765 and digit 4, while "98765" keeps the
        /// file account's digit. ObterIdentificacaoDaEmpresaNoBanco clears the digit in that case.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento,
            BancoBradescoCob400Detalhe2Para registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto ||
                string.IsNullOrEmpty(documento.AgenciaCedente))
                return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;

            var contaCedente = documento.ContaCedente.Split('-');

            registroDetalhe2.ContaCorrente = contaCedente[0];

            if (contaCedente.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = contaCedente[1];
            }
        }

        private BancoBradescoCob400Detalhe1Para ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // EmitenteBoleto is "1" when the bank issues the slip and "2" otherwise. Instructions,
            // discount date and value, and daily interest set here are defaults. The Preencher
            // calls below overwrite them when matching messages exist.
            BancoBradescoCob400Detalhe1Para registroDetalhe1 = new BancoBradescoCob400Detalhe1Para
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
                DataLimiteDesconto =
                    documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento,
            };

            // These run after the initializer, so message values take precedence over the
            // document's own fields. The sacador and invoice key fields are filled only by these
            // calls.
            PreencherDesconto1(registroDetalhe1, documento);

            PreencherMulta(registroDetalhe1, documento);

            PreencherJuros(registroDetalhe1, documento);

            PreencherProtesto(registroDetalhe1, documento);

            PreencherSacadorAvalista(registroDetalhe1, documento);

            PreencherChaveNfeSeNecessaio(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private void PreencherChaveNfeSeNecessaio(BancoBradescoCob400Detalhe1Para registroDetalhe1,
            DocumentoCobranca documento)
        {
            // Only the first invoice's key is sent. With no invoice, or an empty key, ChaveNfe
            // keeps its initial value.
            INotaFiscal notaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (notaFiscal != null && !string.IsNullOrEmpty(notaFiscal.Chave))
                registroDetalhe1.ChaveNfe = notaFiscal.Chave;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // For action "01", when the bank issues the slip or generates the number, the field is
            // sent as "0". Every other case sends the document's number after RemovaSimbolos.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) &&
                   (ContaCorrenteCobranca.AcaoRemessa == "01")
                ? 0.ToString()
                : documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Para registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Takes the first discount message. ObterRegistroDetalhe2 skips this same one so it is
            // not sent twice.
            IMensagem mensagem = documento.Mensagens.FirstOrDefault(
                m => m.TipoEnum == TipoMensagemEnum.Desconto &&
                     destinoMensagenm.Contains(m.DestinoEnum)
            );

            if (mensagem == null)
                return;

            // The per-day bonus field is filled only when the account enables discount per day of
            // anticipation and the message's instruction code equals the per-day-discount enum
            // value. Its value is formatted with two decimals (N2) before RemovaSimbolos.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
                mensagem.CodigoInstrucao.To<int>() ==
                TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagem.Valor.ToString("N2").RemovaSimbolos();
            }

            // Replaces the initializer's due-date-based limit with the message's own date and
            // value, even when the document's ValorDesconto was 0.
            registroDetalhe1.DataLimiteDesconto = mensagem.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagem.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Para registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            IMensagem mensagem = documento.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagem == null)
                return;

            // A protest message overrides both document instruction codes. Instrucao1 becomes "06"
            // and Instrucao2 the days, at least two digits: 5 gives "05", and 120 gives "120".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagem.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Para registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            IMensagem mensagem = documento.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagem == null)
                return;

            // Replaces the document's JurosPorDia set in the initializer.
            registroDetalhe1.ValorJurosDia = mensagem.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Para registroDetalhe1,
            DocumentoCobranca documento)
        {
            // Without a sacador, or with a null name, SacadorAvalistaEComplemento stays unset.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            // The CNPJ/CPF is zero-padded to 15 characters: an 11-digit CPF gets four leading
            // zeros, and a missing or blank one becomes fifteen zeros. The name follows directly,
            // with no separator.
            string cnpj = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                ? 0.ToString().PadLeft(15, '0')
                : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');

            string sacadorAvalistaEComplemento = cnpj + documento.SacadorAvalista?.Nome;

            registroDetalhe1.SacadorAvalistaEComplemento =
                sacadorAvalistaEComplemento.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Produces "TYPE STREET, NUMBER - COMPLEMENT,DISTRICT", for example "RUA FLORES, 10 -
            // APTO 2,CENTRO". An empty complement still leaves its separators, as in "10 -
            // ,CENTRO".
            string enderecoCompleto = $"{documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                                      $"{documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " +
                                      $"{documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - " +
                                      $"{documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}," +
                                      $"{documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}";

            return enderecoCompleto.Trim().TrimStart();
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Para registroDetalhe1, DocumentoCobranca documento)
        {
            // CodigoMulta is "2" when the fine percentage is above zero and "0" otherwise.
            // PercentualMulta is copied either way, but only when a fine message exists.
            string codigoMultaNaoCobrar = 0.ToString();
            string codigoMultaCobrar = "2";

            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            IMensagem mensagem = documento.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagem == null)
                return;

            registroDetalhe1.PercentualMulta = mensagem.Percentual;

            registroDetalhe1.CodigoMulta =
                mensagem.Percentual > 0
                    ? codigoMultaCobrar
                    : codigoMultaNaoCobrar;
        }

        /// <summary>
        /// Concatenates "0", the wallet padded to 3, the agency before '-' padded to 5, the account
        /// padded to 7 and the check digit. Example: wallet "9", agency "1234-5", account "12345",
        /// digit "6" give "0"+"009"+"01234"+"0012345"+"6" = "00090123400123456".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            string agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            string numeroDaConta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            string digitoVerificador = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            if (documento.CendenteDifBoleto)
            {
                // The agency override here does not depend on the account. The account below is
                // replaced whenever ContaCedente is non-blank.
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente)
                    ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0')
                    : agencia;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contaCedente = documento.ContaCedente.Split('-');

                    // The file account's digit is cleared, because a per-slip account without a
                    // '-' suffix has no digit. That account number is padded to 7 like the file's.
                    digitoVerificador = string.Empty;
                    numeroDaConta = contaCedente[0].PadLeft(7, '0');

                    if (contaCedente.Length > 1)
                    {
                        digitoVerificador = contaCedente[1];
                    }
                }
            }

            string dadosEmpresaResumido = "0" + carteira + agencia + numeroDaConta + digitoVerificador;

            return dadosEmpresaResumido;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            BancoBradescoCob400TrailerPara registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        private BancoBradescoCob400TrailerPara ObterTrailer()
        {
            // Built last, the trailer takes the highest number. On a fresh instance that number
            // equals the count of records in the file, trailer included.
            BancoBradescoCob400TrailerPara registroTrailler = new BancoBradescoCob400TrailerPara
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return registroTrailler;
        }

        private BancoBradescoCob400HeaderPara ObterRegistroHeaderArquivo()
        {
            // Fixed literals identify the bank, the remittance operation and the collection
            // service. DataGeracao is the current date, and the header is the first record to take
            // a sequence number.
            BancoBradescoCob400HeaderPara registroRemessaArquivoHeader = new BancoBradescoCob400HeaderPara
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
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            };
            return registroRemessaArquivoHeader;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment: each call returns one more than the last, starting at 1.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2" and CPF to "1". Any other registration type maps to "0", which the
            // caller converts to int.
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
