/*
 * Builds a CNAB 400 remittance file for bank code 237 as a list of FileHelpers records: one
 * header, then for each collection document a first detail record and an optional second one, then
 * a trailer. Account, wallet, agreement, remittance number and action come from
 * ContaCorrenteCobranca. Every record takes its sequence number from one shared counter at the
 * moment it is built. Call order therefore fixes the numbering, and the trailer ends up holding
 * the total record count. The counter is only ever incremented here, so a second build on the same
 * instance continues from the previous last number.
 */
using System.Linq;
using FileHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400TKM.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400TKM
{
    public class RemessaBancoBradescoCob400Tkm : BaseGerarArquivoRemessaCobranca
    {
        #region Propriedades
        const int Zero = 0;
        /// <summary>
        /// Starts at 0 and is only pre-incremented, so the first record built gets sequence 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        public RemessaBancoBradescoCob400Tkm()
        {
            LayoutBancario = new BancoBradescoCob400LayoutTkm();
        }
        #endregion

        #region Métodos de Controle -------------------
        /// <summary>
        /// The engine can only write objects of these four record types, so every object added by
        /// CrieListaDeRegistros must be one of them.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
            typeof(BancoBradescoCob400HeaderTkm),
            typeof(BancoBradescoCob400Detalhe1Tkm),
            typeof(BancoBradescoCob400Detalhe2Tkm),
            typeof(BancoBradescoCob400TrailerTkm)
        );


        /// <summary>
        /// Numbers are assigned when each record is built, so this order matters. For example, with
        /// two documents where only the first needs a second detail, the sequences are: header 1,
        /// first detail of doc 1 = 2, its second detail = 3, first detail of doc 2 = 4, trailer 5.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<Object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }
        #endregion

        #region Métodos do Header -------------------
        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
        }
        #endregion

        #region Métodos do Detalhe -------------------
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // The first detail is built and numbered before the second detail is decided, so a
            // document's second detail always directly follows its first.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Returns null when the document has no second or third discount and no fine, interest,
        /// protest or other message, so no sequence number is used.
        /// </summary>
        private BancoBradescoCob400Detalhe2Tkm ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // Only messages meant for the remittance, alone or together with the boleto, are
            // considered. Boleto-only messages never reach the file.
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,DestinoMensagenEnum.Remessa   
            };

            var tiposDeMensagens = new List<TipoMensagemEnum>()
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };

            // Skip(1) drops the first discount message, because PreencherDesconto1 places it in
            // the first detail. With three discount messages, the second becomes discount 2 and
            // the third becomes discount 3. A fourth is not written.
            var mensagensDesconto2 = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto &&
                                                                    destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();

            var mensagensDoDocumento = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum)&&
                                                               destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // The sequence number is taken only after this check. A document with nothing for the
            // second record therefore leaves no gap in the numbering.
            if (!mensagensDesconto2.Any() && !mensagensDoDocumento.Any())
                return null;

            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Tkm()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            var mensagemDesconto2 = mensagensDesconto2.FirstOrDefault();
            if (mensagemDesconto2 != null)
            {
                // Dates are written as day, month and two-digit year with no separators.
                registroDetalhe2.DataDesconto2 = mensagemDesconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += mensagemDesconto2.Valor;
            }

            var mensagemDesconto3 = mensagensDesconto2.Skip(1).FirstOrDefault();
            if (mensagemDesconto3 != null)
            {
                registroDetalhe2.DataDesconto3 = mensagemDesconto3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = mensagemDesconto3.Valor;
            }

            // The four message slots are fixed by type: fine to Mensagem1, interest to Mensagem2,
            // protest to Mensagem3, other to Mensagem4. Only the first message of each type is
            // used, upper-cased and with HTML tags removed.
            var mensagemMulta = mensagensDoDocumento.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa &&
                                                                         destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemMulta != null)
            {
                registroDetalhe2.Mensagem1 = mensagemMulta.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagemJuros = mensagensDoDocumento.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros &&
                                                           destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros != null)
            {
                registroDetalhe2.Mensagem2 = mensagemJuros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagemProtesto = mensagensDoDocumento.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto &&
                                                                     destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
            {
                registroDetalhe2.Mensagem3 = mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            // Outras is among the types kept in mensagensDoDocumento, so its first message fills
            // Mensagem4.
            var mensagemOutras = mensagensDoDocumento.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras &&
                                                                       destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemOutras != null)
            {
                registroDetalhe2.Mensagem4 = mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Only the part before the first '-' is kept, so "1234-5" becomes "1234". This value
            // may be replaced by the next step when the document has its own assignor.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Must run after the file account is written, because it overwrites agency, account
            // and digit only when the document supplies them.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Does nothing unless the document is flagged with a different assignor and has an agency.
        /// The account is replaced only when non-blank. Its check digit is replaced only when the
        /// account contains '-'; otherwise the file account's digit stays.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Tkm registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;

            var arrayConta = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = arrayConta[0];
            if (arrayConta.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = arrayConta[1];
            }
        }

        /// <summary>
        /// The initializer fills defaults from the document, and the Preencher steps below then
        /// overwrite some of them from messages. Discount date and value, instructions, interest
        /// and fine come from the first matching message when one exists. The sequence number is
        /// taken inside the initializer, before any second detail is built.
        /// </summary>
        private BancoBradescoCob400Detalhe1Tkm ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Tkm()
            {
                IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
                Aceite = documento.Aceito,
                EmitenteBoleto = documento.BancoEmiteBoleto ? "6" : "8",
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
                DataLimiteDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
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

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // For action "01", when the bank issues the boleto or generates the number, "0" is
            // sent instead of the document's number. Any other case sends the document's number
            // without symbols.
            if ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01")
            {
                return 0.ToString();
            }
            return documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Tkm registroDetalhe1, DocumentoCobranca documento)
        {

            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa
            };
            var mensagem = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto &&
                                                                   destinoMensagenm.Contains(m.DestinoEnum));

            if (mensagem == null) return;

            // The per-day bonus is set only when the account allows a discount per day of
            // anticipation and the message's instruction code equals the per-calendar-day discount
            // code. The value is formatted with two decimals in the current culture before symbols
            // are removed.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && mensagem.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagem.Valor.ToString("N2").RemovaSimbolos();
            }

            registroDetalhe1.DataLimiteDesconto = mensagem.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagem.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Tkm registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,DestinoMensagenEnum.Remessa   
            };
            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto &&
                                                                      destinoMensagenm.Contains(x.DestinoEnum));
            if(mensagem == null) return;

            // A protest message overrides the document's own instruction codes. Instruction 1
            // becomes "06" and instruction 2 the protest days as two digits, so 5 days gives "05".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagem.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Tkm registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,DestinoMensagenEnum.Remessa   
            };
            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros &&
                                                                   destinoMensagenm.Contains(x.DestinoEnum));
            if(mensagem== null) return;

            // Replaces the per-day interest that came from the document's JurosPorDia.
            registroDetalhe1.ValorJurosDia = mensagem.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Tkm registroDetalhe1, DocumentoCobranca documento)
        {
            // No guarantor or a guarantor without a name leaves the field untouched.
            if (documento.SacadorAvalista?.Nome is null)
                return;
            
            var cnpj = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim();
            // The first 15 characters hold the guarantor's inscription left-padded with zeros, or
            // 15 zeros when it is empty, so an 11-digit inscription gains four leading zeros. The
            // name is appended right after.
            string sacadorAvalistaTexto = (string.IsNullOrEmpty(cnpj) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0'));
            sacadorAvalistaTexto += documento.SacadorAvalista?.Nome;
            registroDetalhe1.SacadorAvalistaEComplemento = sacadorAvalistaTexto.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {

            // string.Concat treats null pieces as empty, but the separators are always written. An
            // empty complement still leaves " - ," between number and district; Trim removes only
            // whitespace at the ends.
            var endereco = new string[]
            {
                documento?.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento?.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento?.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento?.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ",",
                documento?.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };
            var enderecoCompleto = string.Concat(endereco).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart();
            return enderecoCompleto;
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Tkm registroDetalhe1, DocumentoCobranca documento)
        {

            var codigoComMulta = "2";
            var codigoSemMulta = 0.ToString();
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,DestinoMensagenEnum.Remessa   
            };
            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa &&
                                                                           destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem is null)
                return;

            registroDetalhe1.PercentualMulta = mensagem.Percentual;
            // A fine message with a zero percentage still writes the percentage but sets code "0".
            // A positive one sets "2". Without a fine message both fields stay as built.
            registroDetalhe1.CodigoMulta = mensagem.Percentual > 0 ? codigoComMulta : codigoSemMulta;
        }

        /// <summary>
        /// Builds "0" + wallet padded to 3 + agency padded to 5 + account padded to 7 + check
        /// digit. For example, wallet "09", agency "1234-5", account "12345" and digit "6" give "0"
        /// "009" "01234" "0012345" "6" = "00090123400123456".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            if (documento.CendenteDifBoleto)
            {
                agencia = (!string.IsNullOrEmpty(documento.AgenciaCedente))
                    ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0')
                    : agencia;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var arrayConta = documento.ContaCedente.Split('-');
                    // When the document supplies an account, the digit is cleared first, so an
                    // account without '-' yields no digit here. The second detail's fill keeps the
                    // file account's digit in that case.
                    digito = string.Empty;
                    // Account taken from the document is padded to seven digits, like the file
                    // account.
                    conta = arrayConta[0].PadLeft(7, '0');
                    if (arrayConta.Length > 1)
                    {
                        digito = arrayConta[1];
                    }
                }
            }

            var identificacaoRetorno = "0" + carteira + agencia + conta + digito;
            return identificacaoRetorno;
        }

        #endregion
        #region Métodos do Trailler -------------------
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        private BancoBradescoCob400TrailerTkm ObterTrailer()
        {
            // Built last, so its sequence number equals the total number of records in the list,
            // trailer included.
            var trailler = new BancoBradescoCob400TrailerTkm()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return trailler;
        }
        #endregion
        #region Métodos Auxiliares ---------------------
        /// <summary>
        /// Built first by CrieListaDeRegistros, so it takes sequence 1. The generation date is the
        /// current day, and the agreement code has spaces and symbols removed.
        /// </summary>
        private BancoBradescoCob400HeaderTkm ObterRegistroHeaderArquivo() =>
            new BancoBradescoCob400HeaderTkm()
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
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            };

        /// <summary>
        /// Pre-increment returns the new value, so numbering starts at 1 with no repeats within one
        /// build.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

        /// <summary>
        /// CNPJ maps to "2" and CPF to "1"; any other inscription type maps to "0". The caller
        /// converts the result to int.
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
