/*
 * Builds the CNAB 400 collection remittance for BancoOurinvest as a list of FileHelpers records,
 * which the base class writes through the engine returned here. The list holds one header, then
 * each collection document's first detail record and, when needed, a second detail record, then
 * one trailer. Data is read from the base class's ContaCorrenteCobranca and its
 * DocumentosCobranca. Every record takes its SequencialArquivo from one shared counter at the
 * moment it is built. So the order of calls in CrieListaDeRegistros, and inside AdicioneRegistros,
 * fixes the numbering. The trailer ends up holding the count of records written before it, plus
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest.Cnab400
{
    public class RemessaBancoOurinvestCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Shared record counter; it starts at 0 and only ObterSequencialRegistroNoArquivo advances
        /// it, so the header gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Used both as a numeric threshold for discount and fine values and, through ToString, as
        /// the literal "0" written to fields.
        /// </summary>
        private const int Zero = 0;

        public RemessaBancoOurinvestCob400()
        {
            // Hands the bank-specific layout to the base class, which stores it in LayoutBancario.
            LayoutBancario = new BancoOurinvestCob400Layout();
        }

        /// <summary>
        /// Registers every record class the engine may write. The list built below only contains
        /// header, Detalhe1, Detalhe2 and trailer instances.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(
                typeof(BancoOurinvestCob400Header),
                typeof(BancoOurinvestCob400Detalhe1),
                typeof(BancoOurinvestCob400Detalhe2),
                typeof(BancoOurinvestCob400Detalhe3),
                typeof(BancoOurinvestCob400Detalhe6),
                typeof(BancoOurinvestCob400Detalhe7),
                typeof(BancoOurinvestCob400Trailer)
                );

        /// <summary>
        /// Header, details and trailer must be added in this order, because each builder takes the
        /// next sequence number. For example, with two documents where only the first needs a
        /// second detail, the numbers are: header 1, detail1 2, detail2 3, detail1 4, trailer 5.
        /// </summary>
        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            List<object> listaDeRegistros = new List<object>();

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
            // Detalhe1 is built before Detalhe2, so within one document the first detail always
            // takes the lower sequence number.
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                // A null return means the document needs no second detail, and no sequence number
                // was consumed for it.
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Returns null unless there is an extra discount, an "Outras" message, or a nota fiscal
        /// key to send. Multa, juros or protesto messages alone never cause a second detail.
        /// </summary>
        private BancoOurinvestCob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto
            };
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Skips the first discount message because PreencherDesconto1 puts it in Detalhe1
            // using the same type and destination filter. Only the second and third discounts are
            // used here; any further ones are dropped.
            var descontosAdicionais = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            var mesagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x => x.Ordem).ToList();
            var outrasMensagens = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum) && x.GerarMensagem).OrderBy(x => x.Ordem).ToList();
            var chaveNfSeNecessario = ObterChaveNfeSeNecessario(documento);
            var enviarChaveNF = documento.GerarRegistroNotaFiscalNaRemessa && !string.IsNullOrEmpty(chaveNfSeNecessario);
            // Returns before the record is created, so no sequence number is taken for documents
            // without a second detail.
            if (!descontosAdicionais.Any() && !outrasMensagens.Any() && !enviarChaveNF) return null;
            var registroDetalhe2 = new BancoOurinvestCob400Detalhe2
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            //Desconto 2
            var descontos2 = descontosAdicionais.FirstOrDefault();
            if (descontos2 != null)
            {
                registroDetalhe2.DataLimiteDesconto2 = descontos2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += descontos2.Valor;
            }
            //desconto 3
            var descontos3 = (descontosAdicionais.Skip(1)).FirstOrDefault();
            if (descontos3 != null)
            {
                registroDetalhe2.DataLimiteDesconto3 = descontos3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = descontos3.Valor;
            }

           
            // When the bank prints the boleto, the first usable demonstrativo line goes ahead of
            // the other messages.
            if (documento.BancoEmiteBoleto)
            {
                PreencherOutrasMensagensComDemonstrativo(documento, ref outrasMensagens);
            }

            // Fine, interest and protest messages come first, each group in Ordem, then the other
            // messages. Only the first four items reach Mensagem1 to Mensagem4.
            var listaMensagens = new List<IMensagem>();
            listaMensagens.AddRange(mesagens);
            listaMensagens.AddRange(outrasMensagens);

            for (var i = 0; i < listaMensagens.Count; i++)
            {
                if (i > 3)
                    continue;
                var nomeDaPropriedade = $"Mensagem{i + 1}";
                // GetField finds only public fields. If the record has no field with that name,
                // the null-conditional skips the assignment.
                var propriedade = registroDetalhe2.GetType().GetField(nomeDaPropriedade);
                propriedade?.SetValue(registroDetalhe2, listaMensagens[i].Descricao.EmMaiusculo().RemoverTagHtml());

            }

            registroDetalhe2.NossoNumero = ObterNossoNumero(documento);
            // Split('-')[0] keeps only the part before any hyphen, so an agency "1234-5" is
            // written as "1234". The account number is handled the same way, and its digit comes
            // from DigitoVerificadorDaConta.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // When the document asks for the nota fiscal record, the key replaces whatever message
            // the loop above put in Mensagem3.
            if (documento.GerarRegistroNotaFiscalNaRemessa) registroDetalhe2.Mensagem3 = chaveNfSeNecessario;
            // Runs last so that a document-specific cedente agency and account override the
            // account defaults set just above.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// The parameter is passed by ref because the Where call creates a new list, and the caller
        /// must see both the filtering and the inserted demonstrativo.
        /// </summary>
        private static void PreencherOutrasMensagensComDemonstrativo(DocumentoCobranca documento, ref List<IMensagem> outrasMensagens)
        {
            // Drops messages whose Descricao contains the invoice and installment phrase, after
            // that phrase is passed through EmMaiusculo.
            outrasMensagens = outrasMensagens.Where(x => !x.Descricao.Contains("Numero(s) da(s) Nota(s) e Parcela".EmMaiusculo())).ToList();
            if (string.IsNullOrEmpty(documento.Demonstrativo)) return;
            // Newlines become '#' separators, so a demonstrativo "\nABC\nDEF" splits into "",
            // "ABC" and "DEF". The empty first segment makes the check below pick "ABC". Any '#'
            // already present in the text also splits it.
            var split = documento.Demonstrativo.Replace("\n", "#").RemoverTagHtml().EmMaiusculo().Split('#');
            string demosntraivotivo = string.Empty;
            if (split.Length > 0)
            {
                demosntraivotivo = split[0];
            }
            if (string.IsNullOrEmpty(demosntraivotivo) && split.Length > 1)
            {
                demosntraivotivo = split[1];
            }

            if (string.IsNullOrEmpty(demosntraivotivo))
                return;
            // Inserted at index 0 so the demonstrativo line is the first of the other messages.
            outrasMensagens.Insert(0, new Mensagem { Descricao = demosntraivotivo });
        }

        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoOurinvestCob400Detalhe2 registroDetalhe2)
        {
            // Applies only when the document's cedente differs and it carries its own agency; only
            // the part before the hyphen is kept.
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;
            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];
            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;
            var arr = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = arr[0];
            // Without a hyphen the account keeps the digit already taken from the collection
            // account.
            if (arr.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = arr[1];
            }
        }

        /// <summary>
        /// Fields first get the document's own values. The Preencher calls below then override
        /// discount, fine, interest, protest instructions and guarantor from matching messages, so
        /// their order after the initializer matters. Exactly one sequence number is taken here.
        /// </summary>
        private BancoOurinvestCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoOurinvestCob400Detalhe1
            {
                IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
                Aceite = documento.Aceito,
                CondicaoEmissaoPapeladaCobranca = documento.BancoEmiteBoleto ? "1" : "2",
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                IdentificacaoEmiteBoletoDebitoAutomatico = "N",
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = documento.Sacado.Uf.RemoverAcentos().RemovaSimbolos(),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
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
        /// Uses only the first nota fiscal's key. It yields an empty string when there are no notas
        /// or no key.
        /// </summary>
        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            return documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
        }

        /// <summary>
        /// For a new entry (action "01") where the bank prints the boleto or generates the number,
        /// "0" is sent so the bank assigns it. Otherwise the document's number is sent with symbols
        /// removed.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01") ? Zero.ToString() : documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoOurinvestCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagemDesconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (mensagemDesconto == null) return;
            // The per-day bonus field is filled only when the account uses discount per day of
            // anticipation and the message code matches DescontoValorPorDiaCorrido. The value is
            // formatted with two decimals before RemovaSimbolos.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && mensagemDesconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagemDesconto.Valor.ToString("N2").RemovaSimbolos();
            }
            // The first discount message's date and value replace the document's ValorDesconto and
            // due-date limit set in the initializer.
            registroDetalhe1.DataLimiteDesconto = mensagemDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDesconto.Valor;
        }

        private void PreencherProtesto(BancoOurinvestCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            // The first protest message sets instruction "06" with its DiasAplicar as two digits,
            // so 5 days becomes "05". With no message and Negativar selected, "07" is sent with
            // DiasProtesto. Otherwise the document's own instruction codes stay.
            var mensagemProtesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto == null)
            {
                if (documento.ProtestoNegativacao != TipoProtestoNegativacaoEnum.Negativar) return;
                registroDetalhe1.Instrucao1 = "07";
                registroDetalhe1.Instrucao2 = documento.DiasProtesto.ToString("00");
            }
            else
            {
                registroDetalhe1.Instrucao1 = "06";
                registroDetalhe1.Instrucao2 = mensagemProtesto.DiasAplicar.ToString("00");
            }
        }

        private void PreencherJuros(BancoOurinvestCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            // The first interest message replaces the document's JurosPorDia; without one, the
            // initializer value stays.
            var mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros == null) return;
            registroDetalhe1.ValorJurosDia = mensagemJuros.Valor;
        }

        private void PreencherSacadorAvalista(BancoOurinvestCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // A guarantor without a name leaves the field unset. Otherwise the document number is
            // left-padded to 15 digits, or is 15 zeros when empty, followed by the name. For
            // example, "12345678901" becomes "000012345678901" followed by the name.
            if (documento.SacadorAvalista?.Nome == null) return;
            var cpf = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()) ? Zero.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
            var str = cpf + documento.SacadorAvalista?.Nome?.EmMaiusculo();
            registroDetalhe1.SacadorAvalistaEComplemento = str.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Parts are joined with fixed separators, and null parts contribute nothing. For
            // example, cleaned parts "RUA", "A", "10", an empty complement and "CENTRO" give "RUA
            // A 10 -  CENTRO". The outer Trim only removes leading and trailing spaces.
            string[] endereco = new string[9];
            endereco[0] = documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[1] = " ";
            endereco[2] = documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[3] = " ";
            endereco[4] = documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[5] = " - ";
            endereco[6] = documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[7] = " ";
            endereco[8] = documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            var nomeCompleto = string.Concat(endereco).Trim();
            nomeCompleto = nomeCompleto.TrimStart();

            return nomeCompleto;
        }

        private void PreencherMulta(BancoOurinvestCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Fine code "2" means a percentage is sent; "0" is written when the fine message's
            // percentage is zero or less.
            var codigoMultaDispensar = 0.ToString();
            var codigoMultaPercentual = "2";
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagemMulta = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            // Without a fine message, PercentualMulta and CodigoMulta keep their defaults.
            if (mensagemMulta == null) return;
            registroDetalhe1.PercentualMulta = mensagemMulta.Percentual;
            registroDetalhe1.CodigoMulta = mensagemMulta.Percentual > Zero ? codigoMultaPercentual : codigoMultaDispensar;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var cendenteAgencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            cendenteAgencia = cendenteAgencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var cendenteConta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var cendenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();
            // For a different cedente, a document agency replaces the account agency. A non-blank
            // document account replaces the account and clears the digit, which is then set only
            // from a part after a hyphen.
            if (documento.CendenteDifBoleto)
            {
                cendenteAgencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : cendenteAgencia;
                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var cedenteSplit = documento.ContaCedente.Split('-');
                    cendenteDigito = string.Empty;
                    cendenteConta = cedenteSplit[0].RemovaSimbolos().PadLeft(7, '0');
                    if (cedenteSplit.Length > 1)
                    {
                        cendenteDigito = cedenteSplit[1];
                    }
                }
            }

            // The company identifier is "0" + 3-digit portfolio + 5-digit agency + 7-digit account
            // + digit. For example, portfolio "9", agency "123-4" and account "4567", digit "8"
            // give "0009001230004567" + "8". An account that comes from the document is padded
            // and stripped of symbols the same way.
            var identificacaoDaEmpresaNoBanco = "0" + carteira + cendenteAgencia + cendenteConta + cendenteDigito;
            return identificacaoDaEmpresaNoBanco;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// Built last, so the number it takes equals the total record count including itself.
        /// </summary>
        private BancoOurinvestCob400Trailer ObterTrailer()
        {
            var registroTrailler = new BancoOurinvestCob400Trailer()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return registroTrailler;
        }

        /// <summary>
        /// The header must be built first to take sequence number 1; DataGeracao is the current
        /// local date.
        /// </summary>
        private BancoOurinvestCob400Header ObterRegistroHeaderArquivo() => new BancoOurinvestCob400Header
        {
            CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
            DataGeracao = DateTime.Today,
            NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
            NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
        };

        /// <summary>
        /// Pre-increment returns the new value, so successive calls yield 1, 2, 3 and so on.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

        /// <summary>
        /// Maps the payer's inscription type to the file code: CNPJ is "2", CPF is "1", and any
        /// other value is "0".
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
