/*
 * Builds a Bradesco CNAB 400 collection remittance file by overriding two hooks of the base class:
 * one supplies a FileHelpers MultiRecordEngine and the other supplies the ordered list of records
 * to write. The list is a header, then, for each collection document, a detail 1 record (or its
 * NF-e key variant), optionally followed by a detail 2 record, and finally a trailer. Account,
 * portfolio and remittance data come from the inherited ContaCorrenteCobranca. Every record takes
 * its sequence number from one private counter, so the numbers follow the order in which the
 * records are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400M7.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400M7
{
    public class RemessaBancoBradescoCob400M7 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Source of the "0" text used for the nosso número sent to the bank and for the no-fine
        /// code.
        /// </summary>
        private const int Zero = 0;
        /// <summary>
        /// Starts at 0 and is only ever incremented, so the first record built gets 1. Nothing
        /// resets it, so a second list built on the same instance continues the count.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400M7()
        {
            // Sets the inherited LayoutBancario to the M7 layout for this remittance.
            LayoutBancario = new BancoBradescoCob400LayoutM7();
        }

        /// <summary>
        /// The engine must be given every record type the list can hold, including the 444 detail
        /// variant used when an NF-e key is sent.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()  => new MultiRecordEngine(typeof(BancoBradescoCob400HeaderM7), typeof(BancoBradescoCob400Detalhe1M7),
                    typeof(BancoBradescoCob444Detalhe144M7), typeof(BancoBradescoCob400Detalhe2M7), typeof(BancoBradescoCob400TrailerM7));

        /// <summary>
        /// The call order fixes the numbering. Example: with two documents where only the first has
        /// a detail 2, the header gets 1, its detail 1 gets 2, its detail 2 gets 3, the second
        /// detail 1 gets 4 and the trailer gets 5.
        /// </summary>
        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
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
            // Documents are written in collection order. Detail 1 is built before detail 2, so it
            // always takes the lower sequence number of the pair.
            foreach(var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var detalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalhe1);
                var detalhe2 = ObterRegistroDetalhe2(documento);
                if (detalhe2 != null)
                    listaDeRegistros.Add(detalhe2);
            }
        }
        
        /// <summary>
        /// Returns null when the document has no second or third discount and no fine, interest,
        /// protest or other message meant for the remittance; the caller then writes nothing.
        /// </summary>
        private BancoBradescoCob400Detalhe2M7 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };

            // Only messages whose destination is the remittance, alone or together with the
            // boleto, are used. The same filter is repeated in each Preencher method.
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // The first discount message goes into detail 1 (PreencherDesconto1), so it is skipped
            // here; the second and third become discounts 2 and 3. With one discount and no fine,
            // interest, protest or other message, no detail 2 record is written.
            var descontos = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum))
                .Skip(1).ToList();
            
            var outrasMensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();
            
            // The sequence number is taken only after this check, so a skipped detail 2 leaves no
            // gap in the numbering.
            if (!descontos.Any() && !outrasMensagens.Any())
                return null;
            
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2M7
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            // The first item of descontos is the document's second discount message. A fourth or
            // later discount is never written.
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

            // For each message type only the first matching message is used. Fine, interest,
            // protest and other texts go to messages 1 to 4, uppercased with HTML tags removed.
            var multa = outrasMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa != null)
            {
                registroDetalhe2.Mensagem1 = multa.Descricao.EmMaiusculo().RemoverTagHtml(); 
            }

            var juros = outrasMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros != null)
            {
                registroDetalhe2.Mensagem2 = juros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var protesto = outrasMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto != null)
            {
                registroDetalhe2.Mensagem3 = protesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var outras = outrasMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (outras != null)
            {
                registroDetalhe2.Mensagem4 = outras.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            // Unlike detail 1, this record always carries the document's own nosso número, with
            // symbols removed.
            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            
            // Agency and account keep only the text before the first hyphen, e.g. "1234-5" becomes
            // "1234". The account digit comes from its own field.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            
            // Must run after the defaults above so that document-level data can overwrite them.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Replaces the agency only when CendenteDifBoleto is set and AgenciaCedente is not empty.
        /// The account is replaced only when ContaCedente is not blank. Example: "98765-4" gives
        /// account "98765" and digit "4". For "98765" with no hyphen, the account becomes "98765"
        /// and the digit stays the one from the collection account.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2M7 registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente))
                return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];
            
            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;

            var dadosConta = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = dadosConta[0];
            // Means the text had at least one hyphen, so a digit part exists.
            if (dadosConta.Length > decimal.One)
            {
                registroDetalhe2.ContaCorrenteDigito = dadosConta[1];
            }
        }
        
        private BancoBradescoCob400Detalhe1M7 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // When the document asks for its invoice in the remittance, the 444 record is used
            // through the detail 1 type, carrying the first NF-e key.
            var registroDetalhe1 = !documento.GerarRegistroNotaFiscalNaRemessa
                ? new BancoBradescoCob400Detalhe1M7()
                : new BancoBradescoCob444Detalhe144M7
                {
                    ChaveNfe = ObterChaveNfeSeNecessario(documento)
                };
            registroDetalhe1.IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento);
            registroDetalhe1.Aceite = documento.Aceito;
            registroDetalhe1.EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2";
            // The occurrence code is the account-level action, shared by every document in the
            // file.
            registroDetalhe1.CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
            // These instruction codes are overwritten by PreencherProtesto when a protest message
            // exists.
            registroDetalhe1.Instrucao1 = documento.CodigoInstrucao1;
            registroDetalhe1.Instrucao2 = documento.CodigoInstrucao2;
            registroDetalhe1.SeuNumero = documento.NumeroControle;
            registroDetalhe1.NossoNumero = ObterNossoNumero(documento);
            registroDetalhe1.DataEmissao = documento.DataDocumento;
            registroDetalhe1.DataVencimento = documento.DataVencimento;
            registroDetalhe1.NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_"," ");
            registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
            registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
            registroDetalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            registroDetalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Endereco = ObterEnderecoCompletoSacado(documento);
            registroDetalhe1.Mensagem1 = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Uf = documento.Sacado.Uf?.RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Telefone = documento.Sacado.Telefone?.RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Email = documento.Sacado.EnderecoDeEmail;
            // Default discount deadline: the due date when ValorDesconto is positive, otherwise
            // empty. PreencherDesconto1 may later replace both this and the value.
            registroDetalhe1.DataLimiteDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : "";
            registroDetalhe1.ValorDesconto = documento.ValorDesconto;
            registroDetalhe1.Especie = documento.TipoDocumento;
            // The number is taken here, before ObterRegistroDetalhe2 is called for the same
            // document.
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            registroDetalhe1.ValorJurosDia = documento.JurosPorDia;
            registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;
            // These run last so that values from messages win over the document fields set above,
            // e.g. a juros message replaces JurosPorDia.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            return registroDetalhe1;
        }

        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            // Empty string when NotasFiscais is null or empty, or when the first note's key is
            // null.
            return documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // Sends "0" only for action "01" when the bank issues the boleto or generates the
            // nosso número. Any other action, e.g. "02", sends the document's number with symbols
            // removed.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01"
                ? Zero.ToString()
                : documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1M7 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var desconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            
            if (desconto == null)
                return;

            // The per-day bonus is filled only when the account enables per-day early-payment
            // discount and the message's instruction code equals DescontoValorPorDiaCorrido. The
            // value is formatted with two decimals and then passed through RemovaSimbolos. The
            // date and value below are set in every case.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
                desconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto.Valor.ToString("N2").RemovaSimbolos();
            }
            registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1M7 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto == null)
                return;

            // A protest message forces instruction 1 to "06" and puts its days, as two digits, in
            // instruction 2. For example, 5 days becomes "05".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1M7 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (juros == null)
                return;

            // Only the daily interest value is replaced; no other field depends on the interest
            // message.
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Joins type, street, number, complement and neighborhood as "TYPE STREET, NUMBER -
            // COMPLEMENT,NEIGHBORHOOD", each part uppercased with accents and symbols removed. The
            // separators stay even when a part is empty, e.g. "RUA FLORES, 10 - ,CENTRO".
            var enderecoCompleto = 
                $"{documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " + 
                $"{documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " + 
                $"{documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - " + 
                $"{documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}," +
                $"{documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}";

            // Removes the leading space left when the address type is empty.
            enderecoCompleto = enderecoCompleto.Trim().TrimStart();
            
            return enderecoCompleto;
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1M7 registroDetalhe1, DocumentoCobranca documento)
        {
            var codigoMultaSemMulta = Zero.ToString();
            var codigoMulta = "2";
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa == null)
                return;
            registroDetalhe1.PercentualMulta = multa.Percentual;
            // Code "2" when the percentage is positive, otherwise "0". Without a fine message
            // neither field is touched.
            registroDetalhe1.CodigoMulta = multa.Percentual > decimal.Zero ? codigoMulta : codigoMultaSemMulta;
        }
         
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');

            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');

            // A null account gives null here, which adds nothing to the concatenated
            // identification.
            var numeroDaContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');

            var digitoCorrente = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();
            
            // Document-level agency and account replace the collection account's values only when
            // CendenteDifBoleto is set, and each only when it is not empty.
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente)
                    ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0')
                    : agencia;
                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var dadosConta = documento.ContaCedente.Split('-');
                    digitoCorrente = string.Empty;
                    numeroDaContaCorrente = dadosConta[0].RemovaSimbolos().PadLeft(7, '0');
                    if (dadosConta.Length > decimal.One)
                    {
                        digitoCorrente = dadosConta[1].RemovaSimbolos();
                    }
                }
            }
            
            // The layout is "0", then the 3-digit portfolio, the 5-digit branch, the account and
            // its digit. Example: portfolio "9", branch "123-4", account "4567", digit "8" gives
            // "0" + "009" + "00123" + "0004567" + "8". An account taken from the document is
            // cleaned and padded the same way, and its digit is empty when it has no hyphen.
            var identificacaoDaEmpresaNoBanco = "0" + carteira + agencia + numeroDaContaCorrente + digitoCorrente;
            return identificacaoDaEmpresaNoBanco;

        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        private BancoBradescoCob400TrailerM7 ObterTrailer()
        {
            // Because the header and every detail record each took one number, the trailer's
            // number equals the total count of records in the file.
            var bradescoTrailler = new BancoBradescoCob400TrailerM7
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return bradescoTrailler;
        }

        private BancoBradescoCob400HeaderM7 ObterRegistroHeaderArquivo()
        {
            // Fixed literals identify bank 237, a remittance of the collection service, and the
            // generation date is today's date. On the first list built this is the first record,
            // numbered 1.
            return new BancoBradescoCob400HeaderM7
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
        }
        
        
       private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment: the counter is advanced first, and the new value is returned.
            return ++SequencialRegistroArquivo;
        }
       private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2" and CPF to "1". Any other value maps to "0", which the caller
            // converts to an int.
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                default :
                    return "0";
            }
        }
    }
}
