/*
 * Builds the records of a CNAB 400 bank-collection remittance file for the billing account in
 * ContaCorrenteCobranca, as objects that a FileHelpers MultiRecordEngine writes out.
 * CrieListaDeRegistros produces one header. It then adds, for each billing document, a first
 * detail record, an optional second detail record with extra discounts and messages, and an
 * optional invoice record, and ends with one trailer. Every record takes its sequence number from
 * a single counter on the instance, so numbers follow the order in which records are created,
 * which here is also the order they are added. Several Preencher helpers run after a first detail
 * record is initialised and overwrite some of its fields from the document's messages whose
 * destination is remittance or boleto-and-remittance.
 */
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PIN.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PIN
{
    public class RemessaBancoBradescoCob400Pine : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Running record counter. It starts at 0 on a new instance and is changed only by
        /// ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Pine()
        {
            LayoutBancario = new BancoBradescoCob400LayoutPine();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine knows five record types, and the list from CrieListaDeRegistros holds
            // only instances of these, with Detalhe4 used for the invoice record.
            return new MultiRecordEngine( typeof( BancoBradescoCob400HeaderPine ), 
                                                typeof( BancoBradescoCob400Detalhe1Pine ), 
                                                typeof( BancoBradescoCob400Detalhe2Pine ),
                                                typeof(BancoBradescoCob400Detalhe4Pine),
                                                typeof( BancoBradescoCob400TrailerPine ) );
        }
        /// <summary>
        /// Compared with discount and fine amounts, and rendered as "0" for the nosso número when
        /// the bank supplies it.
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// The order of these three calls is both the order of the records in the file and the
        /// order of their sequence numbers. Example: two documents, each with a second detail
        /// record and no invoice, give header 1, detail 2, second detail 3, detail 4, second detail
        /// 5 and trailer 6, so the trailer's number equals the record count.
        /// </summary>
        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader( List<object> listaDeRegistros)
        {
            var registroDetalheHeader = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(registroDetalheHeader);
        }

        /// <summary>
        /// With no documents, only the header and trailer are produced, numbered 1 and 2. Each
        /// record is created right before it is added, which keeps the sequence numbers in list
        /// order.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);

                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);

                var registroDetalhe2NotaFiscal = ObterRegistroDeltalhe2NotaFiscal(documento);
                if (registroDetalhe2NotaFiscal != null)
                    listaDeRegistros.Add(registroDetalhe2NotaFiscal);
            }
        }

        /// <summary>
        /// Only the document's first invoice is written. With none, null is returned before a
        /// sequence number is taken, so no gap appears in the numbering.
        /// </summary>
        private BancoBradescoCob400Detalhe4Pine ObterRegistroDeltalhe2NotaFiscal(DocumentoCobranca documento)
        {
            var notaFiscal = documento.NotasFiscais.FirstOrDefault();

            if (notaFiscal == null)
                return null;

            var registro = new BancoBradescoCob400Detalhe4Pine()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NotaFiscal = notaFiscal.Numero,
                ValorNota = notaFiscal.ValorNota,
                DataEmissao = notaFiscal.DataEmissao,
                ChaveAcesso = notaFiscal.Chave
            };
            return registro;
        }

        private BancoBradescoCob400Detalhe2Pine ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var listaDescontos = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };

            var listaMensagemCobrancaPermitida = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Skip(1) drops the first qualifying discount because PreencherDesconto1 puts that one
            // in the first detail record, using the same type and destination filter. The next two
            // become discounts 2 and 3, and any further ones are not written.
            var descontos = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && listaMensagemCobrancaPermitida.Contains(x.DestinoEnum)).Skip(1).ToList();
            // Only fine, interest, protest and other messages are kept here; other messages fill
            // Mensagem4 further down.
            var mensagensCobranca = documento.Mensagens.Where(x => listaDescontos.Contains(x.TipoEnum) && listaMensagemCobrancaPermitida.Contains(x.DestinoEnum)).ToList();

            // No record is built when there is nothing to carry. Returning here, before the
            // counter is read, keeps the numbering contiguous.
            if (!descontos.Any() && !mensagensCobranca.Any())
                return null;

            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Pine()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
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

            // Each message slot takes the first message of its type, upper-cased and with HTML
            // tags removed; later messages of the same type are dropped.
            var multa = mensagensCobranca.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && listaMensagemCobrancaPermitida.Contains(x.DestinoEnum));
            if (multa != null)
            {
                registroDetalhe2.Mensagem1 = multa.Descricao.EmMaiusculo().RemoverTagHtml();
            }
            var juros = mensagensCobranca.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && listaMensagemCobrancaPermitida.Contains(x.DestinoEnum));
            if (juros != null)
            {
                registroDetalhe2.Mensagem2 = juros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var protesto = mensagensCobranca.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && listaMensagemCobrancaPermitida.Contains(x.DestinoEnum));
            if (protesto != null)
            {
                registroDetalhe2.Mensagem3 = protesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var outrasMesagens = mensagensCobranca.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && listaMensagemCobrancaPermitida.Contains(x.DestinoEnum));
            if (outrasMesagens != null)
            {
                registroDetalhe2.Mensagem4 = outrasMesagens.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Only the part before the first '-' is kept, so "1234-5" gives "1234"; a value
            // without '-' is used whole.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split( '-' )[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split( '-' )[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Must run after the account fields above are set, because it may overwrite the
            // agency, account and digit.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);


            return registroDetalhe2;
        }

        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Pine registroDetalhe2)
        {
            // Acts only when the document is flagged with a different account holder and has its
            // own agency. The agency is replaced first, and the account only if ContaCedente is
            // not blank.
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente))
                return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))            
                return;

            var dadosConta = documento.ContaCedente.Split('-');

            registroDetalhe2.ContaCorrente = dadosConta[0];

            // With "4567-8" the account becomes "4567" and the digit "8". With "4567" the digit
            // set earlier from the billing account stays. Unlike in
            // ObterIdentificacaoDaEmpresaNoBanco, these values are not zero-padded here.
            if (dadosConta.Length > 1) {
                registroDetalhe2.ContaCorrenteDigito = dadosConta[1];
            }
        }

        private BancoBradescoCob400Detalhe1Pine ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Pine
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
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_"," "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento
            };

            // These calls must run after the initialiser because they overwrite fields it set:
            // discount date and value, daily interest, the two instruction codes and the guarantor
            // field.
            PreencherDesconto1(registroDetalhe1, documento);

            PreencherMulta(registroDetalhe1, documento);

            PreencherJuros(registroDetalhe1, documento);

            PreencherProtesto(registroDetalhe1, documento);

            PreencherSacadorAvalista( registroDetalhe1, documento);


            return registroDetalhe1;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // Because && binds tighter than ||, "0" is returned exactly when the bank issues the
            // slip or generates the number and the action code is "01". Otherwise the document's
            // nosso número without symbols is sent. Example: the bank issues the slip and the
            // action is "02", so the document's number is used.
            return !(!documento.BancoEmiteBoleto && !documento.BancoGeraNossoNumero || ContaCorrenteCobranca.AcaoRemessa != "01") ? Zero.ToString() : documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Pine registroDetalhe1, DocumentoCobranca documento)
        {
            var listaMensagemCobrancaPermitida = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var desconto =
                documento.Mensagens.FirstOrDefault(
                    m => m.TipoEnum == TipoMensagemEnum.Desconto && listaMensagemCobrancaPermitida.Contains(m.DestinoEnum));
            if (desconto == null)
                return;

            // The per-day bonus field is filled only when the billing account allows a per-day
            // early-payment discount and the message's instruction code equals
            // DescontoValorPorDiaCorrido. The "N2" format follows the current culture before
            // RemovaSimbolos is applied.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
                desconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto.Valor.ToString("N2").RemovaSimbolos();
            }

            // Once a discount message exists, the date and value are set in every case, including
            // the per-day case.
            registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Pine registroDetalhe1, DocumentoCobranca documento)
        {
            var listaMensagemCobrancaPermitida = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && listaMensagemCobrancaPermitida.Contains(x.DestinoEnum));
            if (protesto == null)
                return;

            // A protest message forces instruction code "06" and puts the number of days in the
            // second instruction, replacing the document's own codes. The "00" format pads to at
            // least two digits, so 5 days gives "05" and 120 gives "120".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Pine registroDetalhe1, DocumentoCobranca documento)
        {
            var listaMensagemCobrancaPermitida = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && listaMensagemCobrancaPermitida.Contains(x.DestinoEnum));
            if (juros == null)
                return;

            // Replaces the JurosPorDia value set in the initialiser.
            registroDetalhe1.ValorJurosDia = juros.Valor;

        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Pine registroDetalhe1,
            DocumentoCobranca documento)
        {
            // Without a guarantor, or without its name, the field stays unset.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            // The stripped, trimmed document number is left-padded with zeros to 15 characters, so
            // 11 digits gain four zeros; an empty or missing number becomes fifteen zeros. PadLeft
            // never truncates, so a longer value is kept as it is.
            var cnpjCpf = !string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                ? documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0')
                : 0.ToString().PadLeft(15, '0');

            // The name follows the 15-character number directly, with no separator.
            var sacardoAvalista = cnpjCpf + documento.SacadorAvalista?.Nome?.EmMaiusculo();
            registroDetalhe1.SacadorAvalistaEComplemento = sacardoAvalista;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Parts are joined as type, street, number, complement and district with fixed
            // separators. For type "Rua", street "Flores", number "10", no complement and district
            // "Centro", the text is "RUA FLORES, 10 - ,CENTRO" if the helpers only change case.
            // Empty parts leave their separators behind.
            var enderecoCompletoSacado =
                    $"{documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                    $"{documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " +
                    $"{documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - " +
                    $"{documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}," +
                    $"{documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}";

            // Only leading and trailing whitespace is removed; the separators of empty parts stay.
            return enderecoCompletoSacado.Trim().TrimStart();
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Pine registroDetalhe1, DocumentoCobranca documento)
        {

            var codigoSemMulta = 0.ToString();
            var codigoComMulta = "2";

            var listaMensagemCobrancaPermitida = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && listaMensagemCobrancaPermitida.Contains(x.DestinoEnum));
            if (multa == null)
                return;

            registroDetalhe1.PercentualMulta = multa.Percentual;

            // "2" for a positive percentage, otherwise "0". Both fields are left unset when no
            // fine message exists.
            registroDetalhe1.CodigoMulta = multa.Percentual > Zero ? codigoComMulta : codigoSemMulta;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5,'0');

            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            // A null account or digit on the billing account yields null, which adds nothing to
            // the concatenated result.
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // A document flagged with a different account holder supplies its own agency and
            // account, and each is used only when it is not blank.
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {

                    var dadosConta = documento.ContaCedente.Split('-');
                    // The digit is cleared first, so an account without '-', such as "4567",
                    // yields "0004567" and no digit. On this path the parts are not passed through
                    // RemovaSimbolos.
                    digito = string.Empty;
                    conta = dadosConta[0].PadLeft(7, '0');

                    if (dadosConta.Length > 1)
                    {
                        digito = dadosConta[1];
                    }
                }
            }

            // Layout is "0" + 3-digit portfolio + 5-digit agency + 7-digit account + check digit.
            // For example, portfolio 9, agency 123 and account 4567-8 give "0009001230004567" +
            // "8". An account taken from the document is zero-padded the same way.
            return "0" + carteira + agencia + conta + digito;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroDetalheTrailler = ObterTrailer();

            listaDeRegistros.Add(registroDetalheTrailler);
        }

        private BancoBradescoCob400TrailerPine ObterTrailer()
        {
            var trailler = new BancoBradescoCob400TrailerPine
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return trailler;
        }

        private BancoBradescoCob400HeaderPine ObterRegistroHeaderArquivo()
        {
            // The bank code, literals and service type are fixed. The convenio loses spaces and
            // symbols, and the generation date is the current date.
            return new BancoBradescoCob400HeaderPine
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = System.DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Increments and then returns the new value, so the first call returns 1; each record
            // asks once, so no two records share a number.
            return SequencialRegistroArquivo = SequencialRegistroArquivo + 1;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2", CPF to "1" and any other value to "0"; the caller converts the
            // string to an int.
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case  EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }
            return "0";
        }
    }
}
