/*
 * Builds a Bradesco CNAB 400 billing remittance file as an ordered list of record objects, which a
 * FileHelpers MultiRecordEngine writes using the four record classes it is given. The list holds
 * one header, then for each billing document a type-1 detail and an optional type-2 detail, then a
 * trailer. Every record draws its sequence number from one counter kept on the instance, so
 * records have to be created in the same order they appear in the file. Account data comes from
 * ContaCorrenteCobranca unless the document carries its own cedente agency and account, and
 * messages meant for the remittance drive the discount, fine, interest, protest and free-text
 * fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400KSF.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using StringExtentions = MeldeVel.Infra.Tipos.Extensoes.StringExtentions;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400KSF
{
    public class RemessaBancoBradescoCob400Ksf : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Used both for numeric comparisons and, through ToString, as the "0" text written into
        /// several fields.
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// Last sequence number handed out; it is 0 on a new instance until the first record asks
        /// for a number.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Ksf()
        {
            LayoutBancario = new BancoBradescoCob400LayoutKsf();
        }
        /// <summary>
        /// Each record class added by CrieListaDeRegistros is listed here, and it should stay that
        /// way, because the engine only knows how to write the types it was built with.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderKsf),
                typeof(BancoBradescoCob400Detalhe1Ksf),
                typeof(BancoBradescoCob400Detalhe2Ksf),
                typeof(BancoBradescoCob400TrailerKsf));

        /// <summary>
        /// The call order fixes both record order and numbering. For example, with two documents
        /// where only the first has a type-2 detail, the header gets 1, detail 1 gets 2, detail 2
        /// gets 3, the next detail 1 gets 4 and the trailer gets 5.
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
            // Detail 1 is built before detail 2 for the same document, so detail 2 always gets the
            // next number right after its detail 1.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);

                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Collects the second and third remittance discount messages, the first fine, interest,
        /// protest and other-type message, and the account fields for the second detail record. It
        /// returns null, without using a sequence number, when none of these messages exist.
        /// </summary>
        private BancoBradescoCob400Detalhe2Ksf ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras,
            };

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Skip(1) leaves out the first discount message because PreencherDesconto1 writes that
            // one into detail 1 using the same filter. With three discount messages, the second
            // becomes discount 2 here and the third becomes discount 3, and any fourth is ignored.
            var mensagemDesconto =
                documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto &&
                                               destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();

            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) &&
                                                           destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // This check comes before the sequence number is taken, so a document with no type-2
            // detail leaves no gap in the numbering.
            if (!mensagemDesconto.Any() &&
                !mensagens.Any())
                return null;

            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Ksf
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            var descontoBonificado2 = mensagemDesconto.FirstOrDefault();

            if (descontoBonificado2 != null)
            {
                registroDetalhe2.DataDesconto2 = descontoBonificado2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += descontoBonificado2.Valor;
            }

            var descontoBonificado3 = mensagemDesconto.Skip(1).FirstOrDefault();

            if (descontoBonificado3 != null)
            {
                registroDetalhe2.DataDesconto3 = descontoBonificado3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = descontoBonificado3.Valor;
            }

            // Only the first fine message is used; later ones of the same type are ignored. Its
            // text is upper-cased and stripped of HTML tags. Interest, protest and other-type
            // messages below follow the same pattern.
            var registroMulta = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa &&
                                                              destinoMensagenm.Contains(x.DestinoEnum));

            if (registroMulta != null)
            {
                registroDetalhe2.Mensagem1 = registroMulta.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var registroJuros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros &&
                                                              destinoMensagenm.Contains(x.DestinoEnum));

            if (registroJuros != null)
            {
                registroDetalhe2.Mensagem2 = registroJuros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var registroProtesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto &&
                                                                 destinoMensagenm.Contains(x.DestinoEnum));

            if (registroProtesto != null)
            {
                registroDetalhe2.Mensagem3 = registroProtesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            // The list above includes the "Outras" type, so a matching message fills Mensagem4.
            var mensagemOutras = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras &&
                                                               destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemOutras != null)
            {
                registroDetalhe2.Mensagem4 = mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero = ObterNossoNumero(documento);

            // Split('-')[0] removes a trailing check digit, so "1234-5" becomes "1234", while a
            // value with no hyphen is used unchanged.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];

            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;

            registroDetalhe2.ContaCorrente =
                ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];

            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // This has to run after the default agency and account are set, so the document's own
            // cedente values replace them.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Quando o cedente do boleto() for diferente do cedente do arquivo() as informações de conta e agência do registro 2
        /// que estão baseadas no cedente do arquivo() precisam ser substituídas pelas do cedente do boleto()
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento,
            BancoBradescoCob400Detalhe2Ksf registroDetalhe2)
        {
            // The agency is replaced only when the flag is set and the document has an agency. The
            // account is replaced only when the account is also non-blank. For example, "98765-4"
            // gives account "98765" and digit "4", while "98765" replaces only the account and
            // keeps the check digit of the file's account.
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;

            var endConta = documento.ContaCedente.Split('-');

            //a conta não veio split(sem digito)
            registroDetalhe2.ContaCorrente = endConta[0];

            //caso venha a conta com o digito
            if (endConta.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = endConta[1];
            }
        }


        /// <summary>
        /// The initializer fills detail 1 from the document and takes the next sequence number. The
        /// Preencher calls that follow run afterwards, so a matching message overwrites the
        /// discount date and value, interest per day and instruction codes set here.
        /// </summary>
        private BancoBradescoCob400Detalhe1Ksf ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Ksf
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
                NomePagador = StringExtentions.RemoverAcentos(documento.Sacado.Nome.EmMaiusculo()).RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = StringExtentions.RemoverAcentos(documento.Sacado.Cep).RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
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

            return registroDetalhe1;
        }

        /// <summary>
        /// Returns "0" when the bank issues the slip or generates the number and the remittance
        /// action is "01". Otherwise it returns the document's number with symbols removed, so a
        /// bank-generated document sent with action "02" still sends its own number.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01"
                ? Zero.ToString()
                : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Uses the first remittance discount message. The per-day bonus field is filled only when
        /// the account allows a discount per day of early payment and the message's instruction
        /// code matches the per-calendar-day type; the value is formatted with two decimals before
        /// symbols are removed.
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Ksf registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemDesconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto &&
                                                                          destinoMensagenm.Contains(m.DestinoEnum));

            if (mensagemDesconto == null) return;

            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
                mensagemDesconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagemDesconto.Valor.ToString("N2").RemovaSimbolos();
            }

            registroDetalhe1.DataLimiteDesconto = mensagemDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDesconto.Valor;
        }

        /// <summary>
        /// A protest message replaces any instruction codes from the document. Instrucao1 becomes
        /// "06" and Instrucao2 holds the day count in at least two digits, so 5 days gives "05".
        /// </summary>
        private void PreencherProtesto(BancoBradescoCob400Detalhe1Ksf registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagemProtesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto &&
                                                                           destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemProtesto == null) return;

            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagemProtesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Ksf registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros &&
                                                                        destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemJuros == null) return;

            // Replaces the interest per day that the initializer copied from the document.
            registroDetalhe1.ValorJurosDia = mensagemJuros.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Ksf registroDetalhe1, DocumentoCobranca documento)
        {
            // Nothing is written when there is no guarantor name.
            if (documento.SacadorAvalista?.Nome == null) return;

            // The CPF/CNPJ is left-padded with zeros to 15 characters, and a blank one becomes 15
            // zeros. For example, digits "12345678901" become "000012345678901", followed directly
            // by the name.
            var cnpjCpf = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                ? Zero.ToString().PadLeft(15, '0')
                : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');

            var nomeMaisCpfCnpjSacadorAvalista = cnpjCpf + documento.SacadorAvalista?.Nome;
            registroDetalhe1.SacadorAvalistaEComplemento = StringExtentions.RemoverAcentos(nomeMaisCpfCnpjSacadorAvalista.EmMaiusculo()).RemovaSimbolos();

        }

        /// <summary>
        /// Joins address type, street, number, complement and district with fixed separators, each
        /// part upper-cased with accents and symbols removed. An empty part leaves its separators
        /// in place: "RUA", "FLORES", "10", "", "CENTRO" gives "RUA FLORES, 10 - ,CENTRO".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompleto = new[]
            {
                 documento.Sacado == null ? null : StringExtentions.RemoverAcentos(documento.Sacado.TipoDeEndereco.EmMaiusculo()).RemovaSimbolos(),
                 " ",
                 documento.Sacado == null ? null : StringExtentions.RemoverAcentos(documento.Sacado.Endereco.EmMaiusculo()).RemovaSimbolos(),
                 ", ",
                 documento.Sacado == null ? null : StringExtentions.RemoverAcentos(documento.Sacado.NumeroDoEndereco.EmMaiusculo()).RemovaSimbolos(),
                 " - ",
                 documento.Sacado == null ? null : StringExtentions.RemoverAcentos(documento.Sacado.ComplementoDoEndereco.EmMaiusculo()).RemovaSimbolos(),
                 ",",
                 documento.Sacado == null ? null : StringExtentions.RemoverAcentos(documento.Sacado.BairroDoFavorecido.EmMaiusculo()).RemovaSimbolos()
            };

            // string.Concat treats null parts as empty, so a missing part drops out while its
            // separators stay.
            var endereco = string.Concat(enderecoCompleto).Trim();
            endereco = endereco.TrimStart();

            return endereco;
        }

        /// <summary>
        /// Without a remittance fine message, the fine fields stay at their defaults.
        /// </summary>
        private void PreencherMulta(BancoBradescoCob400Detalhe1Ksf registroDetalhe1, DocumentoCobranca documento)
        {
            var codigoSemMulta = Zero.ToString();
            const string umaPercentual = "2";

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemMulta = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa &&
                                                                        destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemMulta == null) return;

            registroDetalhe1.PercentualMulta = mensagemMulta.Percentual;
            // Any positive percentage sets code "2", and zero sets "0". For example, 2.00 gives
            // "2" with PercentualMulta 2.00.
            registroDetalhe1.CodigoMulta = mensagemMulta.Percentual > decimal.Zero ? umaPercentual : codigoSemMulta;
        }

        /// <summary>
        /// Builds "0" followed by the wallet padded to 3 digits, the agency to 5, the account to 7,
        /// and then the check digit. For example, wallet "9", agency "1234-5", account "56789",
        /// digit "0" gives "00090123400567890".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var dvConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // When the document's cedente differs, its agency and account replace the file's.
            // Unlike detail 2, an account without a hyphen clears the check digit here instead of
            // keeping the file's.
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente)
                    ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0')
                    : agencia;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var endConta = documento.ContaCedente.Split('-');

                    dvConta = string.Empty;
                    //a conta não veio split(sem digito)
                    conta = endConta[0].PadLeft(7, '0');

                    //caso venha a conta com o digito
                    if (endConta.Length > 1)
                    {
                        dvConta = endConta[1];
                    }
                }
            }

            var identificacaoDaEmpresaNoBanco = "0" + carteira + agencia + conta + dvConta;

            return identificacaoDaEmpresaNoBanco;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// The trailer is built after all details, so its sequence number equals the total record
        /// count, header and trailer included.
        /// </summary>
        private BancoBradescoCob400TrailerKsf ObterTrailer()
        {
            var trailler = new BancoBradescoCob400TrailerKsf
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return trailler;
        }


        /// <summary>
        /// Fixed bank code and literals, plus today's date. As the first record created, it takes
        /// sequence number 1.
        /// </summary>
        private BancoBradescoCob400HeaderKsf ObterRegistroHeaderArquivo() =>
            new BancoBradescoCob400HeaderKsf
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = System.DateTime.Today,
                NomeDaEmpresa = StringExtentions.RemoverAcentos(ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo()).RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

        /// <summary>
        /// Increments first and then returns, so the first call gives 1 and each later call gives
        /// one more.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            var sequencialRegistroArquivo = SequencialRegistroArquivo + 1;

            SequencialRegistroArquivo = sequencialRegistroArquivo;

            return sequencialRegistroArquivo;
        }

        /// <summary>
        /// Maps CNPJ to "2", CPF to "1" and any other type to "0". The caller converts the result
        /// to int.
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
    }
}
